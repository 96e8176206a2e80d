/*
 * The start menu panel: it describes its prefab, wires its Back and Load buttons when started, and
 * loads the main scene when Load is pressed.
 */
using UnityEngine.UI;
using UIManager;
using UnityEngine;
namespace UIPanel
{
    public class StartPanel : BasePanel
    {
        private static string _PrefebName = "StartMenu";
        private static string _PrefebPath = "UIPrefab/StartMenu";
        /// <summary>
        /// Declared after the two strings so that static initialization has already set them when
        /// this shared UIType is built.
        /// </summary>
        private static UIType _UIType = new UIType(_PrefebPath, _PrefebName);
        public StartPanel() : base(_UIType)
        {
            //Implemented in BasePanel, do not re-implement the code.
        }

        public override void UIOnStart()
        {
            base.UIOnStart();
            //backBtn
            UIMethods.Instance.GetOrAddSingleComponentInChildren<Button>(ActiveObj, "Back").onClick.AddListener(() => {
                UIManager.UIManager.Instance.Pop(false);
                return;
            });

            UIMethods.Instance.GetOrAddSingleComponentInChildren<Button>(ActiveObj, "Load").onClick.AddListener(Load);

        }
        public override void UIOnEnable()
        {
            base.UIOnEnable();
        }

        public override void UIOnDisable()
        {
            UnityEngine.Debug.Log("StartPanel Back!");
            base.UIOnDisable();
        }

        public override void UIOnDestroy()
        {
            base.UIOnDestroy(); 
        }
        private void Load()
        {
            MainScene mainScene = new MainScene();
            // SceneControl.Instance is the object that UIRoot created in Awake.
            SceneControl.Instance.LoadScene(mainScene.SceneName,mainScene);
        }
       
    }
}
