/*
 * Base for UI panels: it holds the panel's prefab description and the live object, and switches
 * input on that object through its CanvasGroup as the lifecycle hooks run. Start and enable make
 * the panel interactable; disable and destroy make it non-interactable. Subclasses override the
 * hooks and call the base version to keep this behavior.
 */
using UnityEngine;

namespace UIManager
{
    /// <summary>
    /// UI界面的基类
    /// </summary>
    public class BasePanel
    {
        //引用对应的UIType配置文件
        private UIType _UIType;
        /// <summary>
        /// Must be assigned before any hook runs, because each hook reads the CanvasGroup from this
        /// object.
        /// </summary>
        public GameObject ActiveObj;

        /// <summary>
        /// 获取，存储对应的UIType配置文件的字段
        /// 存储在_CachePanelDict中的为BasePanel基类
        /// </summary>
        public UIType UIType 
        {
            get 
            {
                return _UIType;
            }
        }

        /// <summary>
        /// 构造函数，传入UIType配置文件
        /// </summary>
        /// <param name="uitype"></param>
        public BasePanel(UIType uitype) 
        {
            _UIType = uitype;
        }

        /// <summary>
        /// Unity初始时执行
        /// </summary>
        public virtual void UIOnStart() 
        {
            // A CanvasGroup is added if the object has none, so the hooks work on any panel
            // prefab.
            UIMethods.Instance.GetOrAddComponent<CanvasGroup>(ActiveObj).interactable = true;        
        }
        /// <summary>
        /// Unity每次激活脚本所在物体时执行
        /// </summary>
        public virtual void UIOnEnable()
        {
            UIMethods.Instance.GetOrAddComponent<CanvasGroup>(ActiveObj).interactable = true;
        }

        /// <summary>
        /// Unity每次关闭脚本所在物体时执行
        /// </summary>
        public virtual void UIOnDisable()
        {
            UIMethods.Instance.GetOrAddComponent<CanvasGroup>(ActiveObj).interactable = false;
        }
        /// <summary>
        /// Unity在脚本所在物体被销毁时执行
        /// 注：脚本所在物体的程序逻辑是不能删除的，应使SetActive(false)
        /// </summary>
        public virtual void UIOnDestroy()
        {
            UIMethods.Instance.GetOrAddComponent<CanvasGroup>(ActiveObj).interactable = false;
        }

    }

}
