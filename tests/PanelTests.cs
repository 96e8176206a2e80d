/*
 * Exercises the UIManager panel stack and SceneControl on StartScene's root, using two recording
 * subclasses: OtherPanel logs its lifecycle hooks, and RecordingScene logs its enter and exit
 * calls. Push and Pop are checked against StartMenu's active state and CanvasGroup
 * interactability, against which GameObject a panel receives, and against the order of the hooks.
 * LoadScene is checked both with and without the current scene registered in Dic_Scene.
 */
using System.Collections.Generic;
using UIManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The panel stack and SceneControl, on the start scene's root.</summary>
public class PanelTests
{
    /// <summary>A second panel from the same prefab, which records its hooks.</summary>
    class OtherPanel : BasePanel
    {
        /// <summary>
        /// Hook names in call order, each added before the base hook runs.
        /// </summary>
        public readonly List<string> Calls = new List<string>();
        /// <summary>
        /// Uses StartMenu's prefab under the type name Other, so its instance is named Other.
        /// </summary>
        public OtherPanel() : base(new UIType("UIPrefab/StartMenu", "Other")) { }
        public override void UIOnStart() { Calls.Add("start"); base.UIOnStart(); }
        public override void UIOnEnable() { Calls.Add("enable"); base.UIOnEnable(); }
        public override void UIOnDisable() { Calls.Add("disable"); base.UIOnDisable(); }
        public override void UIOnDestroy() { Calls.Add("destroy"); base.UIOnDestroy(); }
    }

    /// <summary>
    /// Records EnterScene and ExitScene calls and does no scene work.
    /// </summary>
    class RecordingScene : SceneBase
    {
        public readonly List<string> Calls = new List<string>();
        public override void EnterScene() => Calls.Add("enter");
        public override void ExitScene() => Calls.Add("exit");
    }

    static CanvasGroup Group(GameObject panel) => panel.GetComponent<CanvasGroup>();

    [Fact]
    public void PushDisablesTheTopAndPopReenablesIt()
    {
        Play.Start();
        var start = Play.Find("StartMenu");
        var other = new OtherPanel();
        // Push keeps the panel below visible but not interactable, so a click on its Back button
        // returns false.
        UIManager.UIManager.Instance.Push(other);
        Assert.Equal("Other", other.ActiveObj.name);
        Assert.True(start.activeSelf);
        Assert.False(Group(start).interactable);
        Assert.False(start.transform.Find("Back").GetComponent<UnityEngine.UI.Button>().Click());

        // Pop(false) hides the top panel and makes the one below interactable again, while the
        // hidden object stays cached.
        UIManager.UIManager.Instance.Pop(false);
        Assert.False(other.ActiveObj.activeSelf);
        Assert.True(Group(start).interactable);

        var cached = other.ActiveObj;
        // A new panel of the same type receives the cached object and gets only the enable hook,
        // not start; the first panel's record ends with the disable hook from the Pop.
        var again = new OtherPanel();
        UIManager.UIManager.Instance.Push(again);
        Assert.Same(cached, again.ActiveObj);
        Assert.True(cached.activeSelf);
        Assert.Equal(new[] { "enable" }, again.Calls);
        Assert.Equal(new[] { "start", "disable" }, other.Calls);
    }

    [Fact]
    public void PopAllHidesEveryPanelAndEmptiesTheCache()
    {
        Play.Start();
        var start = Play.Find("StartMenu");
        var other = new OtherPanel();
        UIManager.UIManager.Instance.Push(other);
        var first = other.ActiveObj;
        // Pop(true) hides every panel, StartMenu included, and calls destroy instead of disable;
        // because the cache is emptied, the next push builds a new object and runs start.
        UIManager.UIManager.Instance.Pop(true);
        Assert.False(first.activeSelf);
        Assert.False(start.activeSelf);
        Assert.Equal(new[] { "start", "destroy" }, other.Calls);

        var fresh = new OtherPanel();
        UIManager.UIManager.Instance.Push(fresh);
        Assert.NotSame(first, fresh.ActiveObj);
        Assert.Equal(new[] { "start" }, fresh.Calls);
    }

    [Fact]
    public void LoadSceneRunsTheHooksWhenTheCurrentSceneIsRegistered()
    {
        Play.Start();
        var current = new RecordingScene();
        var next = new RecordingScene();
        // With the current scene registered, LoadScene calls ExitScene on it, then EnterScene on
        // the new one, and hides StartMenu at once; the new scene becomes active a frame later and
        // is stored under its name.
        SceneControl.Instance.Dic_Scene["StartScene"] = current;
        SceneControl.Instance.LoadScene("MainScene", next);
        Assert.Equal(new[] { "exit" }, current.Calls);
        Assert.Equal(new[] { "enter" }, next.Calls);
        Assert.False(Play.Find("StartMenu").activeSelf);
        Engine.Frame();
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        Assert.Same(next, SceneControl.Instance.Dic_Scene["MainScene"]);
    }

    [Fact]
    public void LoadSceneWarnsWhenTheCurrentSceneIsNotRegistered()
    {
        Play.Start();
        // Without an entry for StartScene, LoadScene writes a message naming it to the error log
        // that Play.Start captures, and still enters the next scene.
        SceneControl.Instance.Dic_Scene.Remove("StartScene");
        var next = new RecordingScene();
        SceneControl.Instance.LoadScene("MainScene", next);
        Assert.Contains("StartScene", Play.Log.ToString());
        Assert.Equal(new[] { "enter" }, next.Calls);
        Engine.Frame();
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
    }
}
