using System.Collections.Generic;
using UnityEngine;

namespace UIManager
{
    /// <summary>
    /// Stack of open panels. Push and Pop call the BasePanel hooks. A panel's object is loaded once from
    /// UIType.Path, cached by UIType.Name, and only hidden when popped, never destroyed.
    /// </summary>
    public class UIManager
    {
        private static UIManager _Instance;
        /// <summary>
        /// Replaced by each construction, as SceneControl's.
        /// </summary>
        public static UIManager Instance
        {
            get { return _Instance; }
        }

        //打开的面板
        private Stack<BasePanel> _Stack_UI = new Stack<BasePanel>();
        //面板物体缓存
        private Dictionary<string, GameObject> _Dic_UIObject = new Dictionary<string, GameObject>();

        public UIManager()
        {
            _Instance = this;
        }

        /// <summary>
        /// The panel below only gets UIOnDisable; it stays shown.
        /// </summary>
        public void Push(BasePanel basePanel)
        {
            if (_Stack_UI.Count > 0)
            {
                _Stack_UI.Peek().UIOnDisable();
            }

            GameObject panelObject;
            bool isCached = _Dic_UIObject.TryGetValue(basePanel.UIType.Name, out panelObject);
            if (!isCached)
            {
                panelObject = GameObject.Instantiate(Resources.Load<GameObject>(basePanel.UIType.Path));
                panelObject.transform.SetParent(UIMethods.Instance.FindCanvas().transform);
                panelObject.name = basePanel.UIType.Name;
                _Dic_UIObject.Add(basePanel.UIType.Name, panelObject);
            }
            panelObject.SetActive(true);
            basePanel.ActiveObj = panelObject;
            _Stack_UI.Push(basePanel);

            if (isCached)
            {
                basePanel.UIOnEnable();
            }
            else
            {
                basePanel.UIOnStart();
            }
        }

        /// <summary>
        /// With isClear, every panel is closed through UIOnDestroy and the cache is emptied.
        /// </summary>
        public void Pop(bool isClear)
        {
            if (isClear)
            {
                while (_Stack_UI.Count > 0)
                {
                    BasePanel basePanel = _Stack_UI.Pop();
                    basePanel.UIOnDestroy();
                    basePanel.ActiveObj.SetActive(false);
                }
                _Dic_UIObject.Clear();
                return;
            }

            BasePanel topPanel = _Stack_UI.Pop();
            topPanel.UIOnDisable();
            topPanel.ActiveObj.SetActive(false);
            if (_Stack_UI.Count > 0)
            {
                _Stack_UI.Peek().UIOnEnable();
            }
        }
    }
}
