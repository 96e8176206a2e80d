/*
 * Checks MainScene's HUD, settings panel, end screens and sound effects by driving simulated
 * mouse, keyboard and button input, stepping frames with Engine, then reading back label text,
 * slider values, images and the AudioSource.Played log. Each test starts from Play.Alone, with
 * waves and enemies hidden, so only the player's actions change the HUD.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The HUD, the settings panel, the end screens and the sound effects of MainScene.</summary>
public class HudTests
{
    /// <summary>
    /// Play.Find also searches inactive objects and takes the first object with that name.
    /// </summary>
    static Text Label(string name) => Play.Find<Text>(name);
    static Slider Bar(string name) => Play.Find<Slider>(name);
    /// <summary>
    /// The shared singleton that holds SoundVolumn and the Play method for clips.
    /// </summary>
    static BackGroundManager.BackGroundManager Background => BackGroundManager.BackGroundManager.Instance;

    [Fact]
    public void HudFollowsHpDiceNextDieAndTheSoundSlider()
    {
        var player = Play.Alone();
        // With a maximum of 10, HP 7 should show as 7/10 and as a slider value of 0.7.
        player.HP = 7;
        // Aim at (0,4), which maps to pixel (960, 540+5.5*60=870); the click throws one of ten
        // dice, so the counter reads 9/10 and the slider 0.9.
        Play.Aim(0, 4);
        Play.Click();
        Engine.Frame();
        Assert.Equal("7/10", Label("hpText").text);
        Assert.Equal(0.7f, Bar("hpSlider").value, 3);
        Assert.Equal("9/10", Label("bulletAmount").text);
        Assert.Equal(0.9f, Bar("bulletSlider").value, 3);
        var next = Play.Find<Image>("nextBullet");
        // The next die is the list's last node, and character index 5 of its name is taken as its
        // face; the HUD sprite must be Dice_ plus that character.
        string face = player.Link_Dice.Last.Value.name.Substring(5, 1);
        Assert.Equal("Dice_" + face, next.sprite.name);
        // A green channel of 1 means the next-die image is drawn at full colour; with an empty
        // list it drops to 0.
        Assert.Equal(1, next.color.g);

        player.Link_Dice.Clear();
        Engine.Frame();
        Assert.Equal(0, next.color.g);
        Assert.Equal("0/10", Label("bulletAmount").text);

        // The paced 0.7 s lets the earlier click's 0.3 s real-time cooldown run out, so the next
        // click reaches the empty-hand path.
        Bar("soundSlider").value = 0.3f;
        Engine.Run(0.7f, paced: true);
        // Cleared so that Single sees only this click's sound.
        AudioSource.Played.Clear();
        Play.Click();
        Assert.Equal(0.3f, Background.SoundVolumn);
        Assert.Equal(0.3f, Play.Find<AudioSource>("Canvas").volume);
        // With no dice, one NoBullets clip plays at the slider's volume, and the same volume
        // reaches the background AudioSource.
        Assert.Equal(("NoBullets", 0.3f), AudioSource.Played.Select(p => (p.clip.name, p.volume)).Single());
    }

    [Fact]
    public void SettingsPausesResumesReloadsAndExits()
    {
        var player = Play.Alone();
        // Opening settings pauses the game by setting timeScale to 0.
        Game.Click("settingBtn");
        Assert.True(Play.Find("settingBg").activeSelf);
        Assert.Equal(0, Time.timeScale);
        // While paused, a held D key and a click change nothing: all 10 dice stay in the list and
        // x stays 0.
        Keyboard.current["d"].Set(true);
        Play.Aim(0, 4);
        Play.Click();
        Engine.Run(0.5f);
        Assert.Equal(10, player.Link_Dice.Count);
        Assert.Equal(0, player.transform.position.x);

        // continueBtn hides the panel and restarts time; 0.5 s at speed 5 moves the player 2.5
        // units right.
        Game.Click("continueBtn");
        Assert.False(Play.Find("settingBg").activeSelf);
        Engine.Run(0.5f);
        Assert.Equal(2.5f, player.transform.position.x, 1);
        Keyboard.current["d"].Set(false);
        Play.Click();
        Assert.Equal(9, player.Link_Dice.Count);

        // resumeBtn reloads the scene: two frames later the PlayerManager singleton is a new
        // object, time runs at 1 and the dice count is back to 10/10.
        Game.Click("settingBtn");
        Game.Click("resumeBtn");
        Engine.Frame();
        Engine.Frame();
        Assert.NotSame(player, PlayerManager.PlayerManager.Instance);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("10/10", Label("bulletAmount").text);

        Game.Click("settingBtn");
        Game.Click("exitBtn");
        Engine.Frame();
        Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
        // After exiting, StartScene is registered in SceneControl and the UIRoot's UIManager is
        // the current UIManager singleton.
        Assert.True(UIManager.SceneControl.Instance.Dic_Scene.ContainsKey("StartScene"));
        Assert.Same(UIManager.UIRoot.Instance.UIManager, UIManager.UIManager.Instance);
    }

    [Fact]
    public void HpZeroStopsThePlayerAndShowsGameOverWhileAClearedLastWaveShowsTheWin()
    {
        var player = Play.Alone();
        Keyboard.current["d"].Set(true);
        Engine.Run(0.2f);
        // The position is sampled 0.2 s after HP reaches 0 and must not change over the next 0.2
        // s, which shows that movement stopped even though D is still held.
        player.HP = 0;
        Engine.Run(0.2f);
        float x = player.transform.position.x;
        Engine.Run(0.2f);
        Assert.Equal(x, player.transform.position.x);
        Assert.False(player.enabled);
        Assert.Contains("Death", player.GetComponent<Animator>().State);
        Assert.True(Play.Find("gameOver").activeInHierarchy);
        Assert.False(Play.Find("youWin").activeInHierarchy);
        // newGameBtn reloads the scene; after two frames HP is full again and the game over
        // background is hidden.
        Game.Click("newGameBtn");
        Engine.Frame();
        Engine.Frame();
        Assert.Equal("10/10", Label("hpText").text);
        Assert.False(Play.Find("gameOverBg").activeSelf);

        // Setting the static flag directly makes the win screen show within 0.1 s instead of the
        // game over screen.
        Wave.isGameOver = true;
        Engine.Run(0.1f);
        Assert.True(Play.Find("youWin").activeInHierarchy);
        Assert.False(Play.Find("gameOver").activeInHierarchy);
        Game.Click("exitButton");
        Engine.Frame();
        Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PlayLoadsEachClipOnceAndPlaysItAtTheCurrentVolume()
    {
        Play.Alone();
        var click = Resources.Load<AudioClip>("AudioClips/Click");
        Background.Play("AudioClips/Click");
        // The resource is swapped after the first Play, yet the second Play must still use the
        // first clip, which shows that each path's clip is loaded once and then kept.
        Resources.Add("AudioClips/Click", new AudioClip { name = "Other" });
        Background.SoundVolumn = 0.5f;
        Engine.Frame();
        Background.Play("AudioClips/Click");
        // Each record is a (clip, volume) pair: the first is played at volume 1, the second at 0.5
        // after SoundVolumn changed.
        Assert.Equal(new[] { (click, 1f), (click, 0.5f) }, AudioSource.Played.ToArray());
    }
}
