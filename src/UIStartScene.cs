using BackGroundManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Start menu. The children are found by name, so renaming them in the hierarchy breaks Start.
/// </summary>
public class UIStartScene : MonoBehaviour
{

    Button StartButton;
    Button InstructionButton;
    Button QuitButton;

    Slider SoundSlider;

    GameObject InstructionBg;
    Button EnterButton;
    Button BackButton;
    private AudioSource BackGroundMusic;
    /// <summary>
    /// Read from SoundSlider every frame and applied to the music.
    /// </summary>
    float SoundVolumn = 1.0f;

    // Start is called before the first frame update
    void Start()
    {
        BackGroundMusic = GetComponent<AudioSource>();
        BackGroundMusic.Play();
        StartButton = transform.Find("StartButton").GetComponent<Button>();
        StartButton.onClick.AddListener(OnClickStartButton);
        InstructionButton = transform.Find("InstructionButton").GetComponent<Button>();
        InstructionButton.onClick.AddListener(OnClickInstructionButton);
        QuitButton = transform.Find("QuitButton").GetComponent<Button>();
        QuitButton.onClick.AddListener(OnClickQuitButton);

        SoundSlider = transform.Find("SoundSlider").GetComponent<Slider>();

        InstructionBg = transform.Find("InstructionBg").gameObject;
        // The instruction panel is hidden through alpha, and blocksRaycasts keeps the hidden panel
        // from taking clicks; it stays active in the hierarchy.
        InstructionBg.GetComponent<CanvasGroup>().alpha = 0;
        InstructionBg.GetComponent<CanvasGroup>().blocksRaycasts = false;
        EnterButton = InstructionBg.transform.Find("EnterButton").GetComponent<Button>();
        // Enter on the instruction panel starts the game, the same as the Start button.
        EnterButton.onClick.AddListener(OnClickStartButton);
        BackButton = InstructionBg.transform.Find("BackButton").GetComponent<Button>();
        BackButton.onClick.AddListener(OnClickBackButton);
    }

    // Update is called once per frame
    void Update()
    {
        SoundVolumn = SoundSlider.value;
        BackGroundMusic.volume = SoundVolumn;

    }

    void OnClickStartButton()
    {
        SceneManager.LoadScene("MainScene");
    }
    void OnClickInstructionButton()
    {
        InstructionBg.GetComponent<CanvasGroup>().alpha = 1;
        InstructionBg.GetComponent<CanvasGroup>().blocksRaycasts = true;
    }
    void OnClickQuitButton()
    {
        Application.Quit();
    }
    void OnClickBackButton()
    {
        InstructionBg.GetComponent<CanvasGroup>().alpha = 0;
        InstructionBg.GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

}
