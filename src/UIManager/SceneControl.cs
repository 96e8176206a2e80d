/*
 * Keeps scene handlers by scene name and switches scenes. The current scene's exit hook runs, then
 * open panels are popped, then the new scene starts loading asynchronously and its enter hook is
 * called. The first handler registered for a name is kept; a later handler with the same name is
 * still entered but is not stored. LoadSceneAsync returns before loading finishes, so EnterScene
 * runs while the old scene is still active. A scene whose name was never registered gets no exit
 * call, only a warning.
 */
using System.Collections.Generic;
using UIManager;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UIManager
{
    public abstract class SceneBase
    {
        // 进入场景的钩子函数
        public abstract void EnterScene();
        // 退出场景的钩子函数
        public abstract void ExitScene();
    }

    public  class SceneControl
    {

        private static SceneControl _Instance;

        /// <summary>
        /// 单例类
        /// </summary>
        public static SceneControl Instance 
        {
            get { return _Instance; }

        }

        //场景脚本字典
        public Dictionary<string, SceneBase> Dic_Scene;

        /// <summary>
        /// 构造函数
        /// </summary>
        public SceneControl() 
        {
            // Each construction replaces the static instance, so Instance returns the SceneControl
            // created most recently.
            _Instance = this;

            //初始化场景字典
            Dic_Scene = new Dictionary<string, SceneBase>();

        }
        /// <summary>
        /// 加载场景
        /// </summary>
        /// <param name="sceneName">即将要加载的场景名称</param>
        /// <param name="sceneBase"> 场景脚本的基类对象 </param>
        public void LoadScene(string sceneName,SceneBase sceneBase) 
        {
            //判断字典中是否存在即将加载的场景名称
            if (!Dic_Scene.ContainsKey(sceneName))
            {
                //不存在则添加
                Dic_Scene.Add(sceneName, sceneBase);
            }

            //得到当前场景名称
            string currentSceneName = SceneManager.GetActiveScene().name;

            //判断当前场景名称是否在字典中
            if (Dic_Scene.ContainsKey(currentSceneName)) 
            {
                Dic_Scene[currentSceneName].ExitScene();
            }
            else
            {
                //当前场景名称不在当前容器中
                Debug.LogWarning("SceneControl的字典中不包含" + currentSceneName + "!");
            }

            //清空panel
            UIManager.Instance.Pop(true);

            //加载场景
            SceneManager.LoadSceneAsync(sceneName);

            //执行即将加载的场景的进入钩子函数
            sceneBase.EnterScene();
        }
    }
}
