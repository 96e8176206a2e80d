/*
 * Shared UI helpers reached through a lazily created singleton. They fetch a component or add it
 * when missing, either on an object or on a named descendant, and they find the scene's Canvas.
 * Each helper logs a warning or error when it falls back or fails.
 */
using UnityEngine;
using UnityEngine.UI;
using UIManager;
namespace UIManager
{
    public class UIMethods
    {
        private static UIMethods _Instance;
        public static UIMethods Instance
        {

            get 
            {
                if (_Instance == null)
                {
                    _Instance = new UIMethods();
                }
                return _Instance;
            }
        }

        public T GetOrAddComponent<T>(GameObject gameObject) where T : Component
        {
            T g = gameObject.GetComponent<T>();

            if (g != null)
                return g;

            // Reached only when the component is missing; after the warning a new one is attached,
            // so the caller gets a component either way.
            Debug.LogWarning("物体上不存在目标组件!");

            
            g = gameObject.AddComponent<T>();

            return g;
        }
        //新添加的按钮组件无法使用Find获取
        public T GetOrAddSingleComponentInChildren<T>(GameObject Panel,string ChildComponentName) where T : Component
        {
            // Without an includeInactive argument this covers Panel itself and its active
            // descendants; the first object named ChildComponentName in that order wins.
            Transform[] componentsInChildren = Panel.GetComponentsInChildren<Transform>();

            foreach (var item in componentsInChildren)
            {
                if (item.gameObject.name == ChildComponentName)
                {
                    T g = item.gameObject.GetComponent<T>();
                    if (g != null)
                    {
                        return g;
                    }
                    else 
                    {
                            g = item.gameObject.AddComponent<T>();
                            return g;
                    }
                        
                }
            }
            //遍历完成后未找到相应的组件
            Debug.LogWarning("未找到相应组件");
            // No object had the name, so the caller gets null.
            return default(T);
        }

        public GameObject FindCanvas()
        {
            // With several canvases in the scene, this returns one of them.
            var canvas = GameObject.FindObjectOfType<Canvas>();
            if (canvas == null)
            {
                Debug.LogError("场景中不存在Canvas");
                return null;
            }
            
            return canvas.gameObject;

        }
    }
   

}
