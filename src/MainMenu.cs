/*
 * Switches between the main menu, how-to-play and settings canvases. It also loads build index 1
 * with the score cleared, and applies the volume slider and saves it to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public GameObject AUTO_MainMenuCanvas;
    public GameObject AUTO_HowToPlayCanvas;
    public GameObject AUTO_SettingsCanvas;
    /// <summary>
    /// Found in Awake because GameObject.Find skips inactive objects, and Start then deactivates
    /// two of them.
    /// </summary>
    void Awake()
    {
        AUTO_MainMenuCanvas = GameObject.Find("MainMenu");
        AUTO_HowToPlayCanvas = GameObject.Find("HowToPlay");
        AUTO_SettingsCanvas = GameObject.Find("Settings");
    }

    // Start is called before the first frame update
    void Start()
    {
        AUTO_MainMenuCanvas.gameObject.SetActive(true);
        AUTO_HowToPlayCanvas.gameObject.SetActive(false);
        AUTO_SettingsCanvas.gameObject.SetActive(false);

    }
    
    public void BackToMainMenu()
    {
        AUTO_MainMenuCanvas.gameObject.SetActive(true);
        AUTO_HowToPlayCanvas.gameObject.SetActive(false);
        AUTO_SettingsCanvas.gameObject.SetActive(false);
    }
    public void StartGame()
    {
        FindObjectOfType<GameManager>().score = 0;
        SceneManager.LoadScene(1);
    }
    public void HowToPlay()
    {
        AUTO_MainMenuCanvas.gameObject.SetActive(false);
        AUTO_HowToPlayCanvas.gameObject.SetActive(true);

    }
    public void Settings()
    {
        AUTO_MainMenuCanvas.gameObject.SetActive(false);
        AUTO_SettingsCanvas.gameObject.SetActive(true);

        // Runs after the settings canvas is activated, because FindObjectOfType skips inactive
        // objects.
        FindObjectOfType<Slider>().value = PlayerPrefs.GetFloat("Volume");
    }

    public void Volume()
    {
        Slider VolumeSlider = FindObjectOfType<Slider>();
        // Applies the volume globally and stores it under the key MusicManager reads at startup.
        AudioListener.volume = VolumeSlider.value;
        PlayerPrefs.SetFloat("Volume", VolumeSlider.value);
    }
}
