/*
 * Drives the gameplay HUD and menus. Each frame it copies player HP, dice-link count and skill
 * count from PlayerManager into sliders and texts, syncs music volume with BackGroundManager, and
 * picks the next-bullet sprite. It shows the end panel once HP reaches zero or the static win flag
 * in Wave is set. Pausing and resuming change Time.timeScale and PlayerManager.CanFire together,
 * and replay and exit load scenes through SceneManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using BackGroundManager;
using PlayerManager;
public class UIMainScene : MonoBehaviour
{

    //游戏暂停菜单
    bool isGamePaused;
    //游戏结束菜单
    bool isGameOver;
    bool isWin;
    public GameObject gameOverBg;
    public GameObject gameOver;
    public GameObject youWin;

    //游戏主界面设置组件
    public GameObject settingBg;
    public Button resumeBtn;
    public Button exitBtn;
    public Button settingBtn;

    //游戏总界面组件
    public Slider hpSlider;
    public Slider soundSlider;
    public Text hpText;

    //游戏结束菜单组件
    public Button continueBtn;  //游戏结束时从上一次状态继续游戏
    public Button newGameBtn;   //游戏结束时重新游戏
    public Button exitButton;   //退出

    //游戏开启
    public Slider bulletSlider;
    public Text bulletAmount;
    public Text skillAmount;
    public Text scoreText;
    public Image nextBullet;
    public List<Sprite> bulletImgs;

    private AudioSource BackGroundMusic;
    // Start is called before the first frame update
    void Start()
    {
        BackGroundMusic = GetComponent<AudioSource>();
        BackGroundMusic.Play();
        //初始化界面和按钮
        gameOverBg.SetActive(false);
        settingBg.SetActive(false);
        gameOver.SetActive(false);
        youWin.SetActive(false);
        // Time.timeScale is global and survives scene loads, so a scene reloaded from the paused
        // settings panel would stay frozen unless it is reset to 1 here along with CanFire.
        ResumeGame();
        settingBtn.onClick.AddListener(SettingPanel);
        resumeBtn.onClick.AddListener(Resume);
        exitBtn.onClick.AddListener(ExitGame);
        continueBtn.onClick.AddListener(ContinueGame);
        // Replay from the end panel reuses Resume, which reloads the active scene.
        newGameBtn.onClick.AddListener(Resume);
        exitButton.onClick.AddListener(ExitGame);
    }

    //Update每帧执行一次
    void Update()
    {

        // The music takes the shared volume before the slider value is written back below, so a
        // slider change reaches the music one frame later.
        BackGroundMusic.volume = BackGroundManager.BackGroundManager.Instance.SoundVolumn;

        //游戏结束
        if(isGameOver||isWin )
        {
            // Both flags are set only further down in this method and are never cleared here, so
            // the panel appears on the frame after the end and stays until a scene load.
            gameOverBg.SetActive(true);
            // If both flags are set, only the loss banner is shown.
            if(isGameOver)
            {
                gameOver.SetActive(true);
            }
            else if(isWin)
            {
                youWin.SetActive(true);
            }
        }

        // Dividing by 10.0f keeps the fraction: HP 7 gives a slider value of 0.7 and the text
        // "7/10", while integer division by 10 would give 0.
        hpSlider.value = PlayerManager.PlayerManager.Instance.HP/10.0f;
        hpText.text = PlayerManager.PlayerManager.Instance.HP+"/10";
        bulletAmount.text = PlayerManager.PlayerManager.Instance.Link_Dice.Count+"/10";
        bulletSlider.value = PlayerManager.PlayerManager.Instance.Link_Dice.Count/10.0f;//似乎会自动转化为float
        skillAmount.text = PlayerManager.PlayerManager.Instance.RemainingSkillCount.ToString();
        BackGroundManager.BackGroundManager.Instance.SoundVolumn = soundSlider.value;
        // Death is checked first, so the win flag from Wave is taken only while HP is above zero.
        if (PlayerManager.PlayerManager.Instance.HP <= 0)
            isGameOver = true;
        else if (Wave.isGameOver)
            isWin = true;    //死亡和获胜都会触发游戏结束
        UpdataBulletImg();


    }

    //游戏暂停界面中重玩按钮执行
    void Resume()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        ResumeGame();
    }
    //游戏暂停界面退出游戏
    void ExitGame()
    {
        SceneManager.LoadScene("StartScene");

    }
    //游戏暂停界面打开设置
    void SettingPanel()
    {
        settingBg.SetActive(true);
        PauseGame();
    }

    //隐藏设置，继续游戏
    void ContinueGame()
    {
        settingBg.SetActive(false);
        ResumeGame();
    }

    //游戏暂停
    void PauseGame()
    {
        // A zero timeScale also halts the WaitForSeconds delays in Wave, so spawning freezes while
        // the settings panel is open.
        Time.timeScale = 0;
        isGamePaused = true;
        PlayerManager.PlayerManager.Instance.CanFire = false;
    }
    //游戏继续
    void ResumeGame()
    {
        Time.timeScale = 1;
        isGamePaused = false;
        PlayerManager.PlayerManager.Instance.CanFire = true;
    }

    /// <summary>
    /// Shows the bullet at the tail of Link_Dice. Character index 5 of its name, '1' to '6',
    /// selects bulletImgs[0] to [5]; for example '3' selects bulletImgs[2]. Any other character
    /// keeps the previous sprite but still tints it white, and an empty list tints the image black.
    /// </summary>
    void UpdataBulletImg()
    {
        if (PlayerManager.PlayerManager.Instance.Link_Dice.Count != 0)
        {
            char el = PlayerManager.PlayerManager.Instance.Link_Dice.Last.Value.name[5];
            nextBullet.color = Color.white;
            if (el == '1')
                nextBullet.sprite = bulletImgs[0];
            else if (el == '2')
                nextBullet.sprite = bulletImgs[1];
            else if (el == '3')
                nextBullet.sprite = bulletImgs[2];
            else if (el == '4')
                nextBullet.sprite = bulletImgs[3];
            else if (el == '5')
                nextBullet.sprite = bulletImgs[4];
            else if (el == '6')
                nextBullet.sprite = bulletImgs[5];
        }
        else
        {
            nextBullet.color = Color.black;
        }
    }


}
