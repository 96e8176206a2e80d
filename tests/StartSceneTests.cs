/*
 * Checks StartScene's menu through button clicks: music playing, the Start, Enter and Load routes
 * into MainScene, the sound slider setting the music volume, Quit ending the loop, and the start
 * panel's Back button. Game.Click's result shows whether a button took the click, which the tests
 * use to check that hidden or popped panels ignore input.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartSceneTests
{
    static AudioSource Music => Play.Find<AudioSource>("Canvas");

    [Fact]
    public void MenuPlaysItsMusicAndStartLoadsMainScene()
    {
        Play.Start();
        Assert.True(Music.isPlaying);
        Assert.True(Game.Click("StartButton"));
        Engine.Run(0.1f);
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void InstructionPanelShowsHidesAndEntersTheGame()
    {
        Play.Start();
        var panel = Play.Find<CanvasGroup>("InstructionBg");
        Assert.Equal(0, panel.alpha);
        // Enter takes no click while the instruction panel's alpha is 0, including after Back
        // hides it again.
        Assert.False(Game.Click("EnterButton"));
        Game.Click("InstructionButton");
        Assert.Equal(1, panel.alpha);
        Game.Click("BackButton");
        Assert.Equal(0, panel.alpha);
        Assert.False(Game.Click("EnterButton"));
        Game.Click("InstructionButton");
        Game.Click("EnterButton");
        Engine.Run(0.1f);
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SoundSliderSetsTheMusicVolume()
    {
        Play.Start();
        Play.Find<Slider>("SoundSlider").value = 0.4f;
        Engine.Run(0.1f);
        Assert.Equal(0.4f, Music.volume);
    }

    [Fact]
    public void QuitEndsTheLoop()
    {
        Play.Start();
        Game.Click("QuitButton");
        float before = Time.time;
        // After Quit, a 1 s run leaves Time.time unchanged and sets Engine.quit.
        Engine.Run(1);
        Assert.True(Engine.quit);
        Assert.Equal(before, Time.time);
    }

    [Fact]
    public void StartPanelBackPopsItAndLoadGoesToMainScene()
    {
        Play.Start();
        var menu = Play.Find("StartMenu");
        Assert.Same(Play.Find("Canvas").transform, menu.transform.parent);
        // Back pops the start panel, logs a message and hides it, so Load no longer takes clicks
        // until a fresh Start.
        Assert.True(Game.Click("Back"));
        Assert.Contains("StartPanel Back!", Play.Log.ToString());
        Assert.False(menu.activeSelf);
        Assert.False(Game.Click("Load"));

        Play.Start();
        Assert.True(Game.Click("Load"));
        Engine.Run(0.1f);
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        // MainScene reached through Load starts with full HP.
        Assert.Equal("10/10", Play.Find<Text>("hpText").text);
    }
}
