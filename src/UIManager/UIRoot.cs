/*
 * Scene-persistent entry object for the UI. In Awake the first instance becomes the singleton and
 * creates the UI and scene managers, and any later copy destroys itself. Start keeps the root
 * across scene loads, registers the start scene and pushes the start panel.
 */
using UIPanel;
using UnityEngine;

namespace UIManager
{
    public class UIRoot : MonoBehaviour
    {
        private UIManager _UIManager;
        public UIManager UIManager
        {
            get { return _UIManager; }
        }

        private SceneControl _SceneControl;
        public SceneControl SceneControl 
        {
            get { return _SceneControl; }
        }

        private static UIRoot _Instance; // 声明一个单例对象
        public static UIRoot Instance
        {
            get 
            {
                return _Instance;
            }

        }


        private void Awake()
        {
            InitializeComponents();
            
        }

        private void Start()
        {
            DontDestroyOnLoad(this.gameObject);
            //初始化UI，初始场景之类的
            StartScene startScene = new StartScene();
            // Registering the start scene lets the first LoadScene call find it and run its exit
            // hook; Dictionary.Add throws if the name is already present.
            _SceneControl.Dic_Scene.Add(startScene.SceneName, startScene);
            //路径已经在类中确定，加载UIManager中的对应Panel
            _UIManager.Push(new StartPanel());
            
        }

        private void InitializeComponents() 
        {
            if(_Instance == null) 
            {
                _Instance = this;
                // Only the kept root makes the managers, so a duplicate leaves the global ones alone.
                _UIManager = new UIManager();
                _SceneControl = new SceneControl();
            }// 当单例对象为空时，执行if代码块
            else {
                Destroy(this.gameObject); // 当单例对象被赋值后，销毁该对象
            
            }
        }

    }

}
