using System.Collections.Generic;
using UnityEngine;

namespace UIManager
{
    /// <summary>
    /// UI面板栈。Push 与 Pop 调用 BasePanel 的钩子；面板物体按 UIType.Path 加载一次后以 UIType.Name 缓存，
    /// 出栈时只隐藏，不销毁。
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
        /// 打开面板：栈顶面板只执行UIOnDisable，不隐藏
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
        /// 关闭面板：isClear 为 true 时关闭全部面板并清空缓存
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
