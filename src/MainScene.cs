/*
 * Gameplay scene entry for SceneBase; its enter and exit hooks do nothing.
 */
using UnityEngine;
using UIManager;
public class MainScene : SceneBase
{
    public string SceneName = "MainScene";
    public override void EnterScene()
    {
    }


    public override void ExitScene()
    {
    }

}
