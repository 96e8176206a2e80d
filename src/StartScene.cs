/*
 * Start-menu scene entry for SceneBase; its enter and exit hooks do nothing.
 */
using UnityEngine;
using UIManager;
public class StartScene : SceneBase
{
    public string SceneName = "StartScene";
    public override void EnterScene()
    {
    }


    public override void ExitScene()
    {
    }
}
