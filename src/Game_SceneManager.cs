/*
 * Handles the end of a run and scene changes. GameOver shows an ad every few game overs, saves a
 * new high score, hides the frog and shows the game-over panel with the high score. The restart
 * and menu methods reload scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Game_SceneManager : MonoBehaviour
{
    public GameObject AUTO_GameOverPanel;
    public GameManager AUTO_GameManager;
    public GameObject AUTO_HighScoreText;
    public GameObject AUTO_TheFrog;

    /// <summary>
    /// These are looked up in Awake while still active, because GameObject.Find skips inactive
    /// objects and Start hides the panel right after.
    /// </summary>
    void Awake() {
        AUTO_GameOverPanel = GameObject.Find("GameOver_Panel");
        AUTO_HighScoreText = GameObject.Find("HighScore_Text");
        AUTO_TheFrog = GameObject.Find("Frog");
    }

    // Start is called before the first frame update
    void Start()
    {
        AUTO_GameOverPanel.gameObject.SetActive(false);

        if(!PlayerPrefs.HasKey("NextAdCounter"))
        {
            PlayerPrefs.SetInt("NextAdCounter", 1);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(AUTO_GameManager == null)
        {
            AUTO_GameManager = FindObjectOfType<GameManager>();
        }
    }

    public void GameOver() {
        Debug.Log("Game Over");

        // The counter starts at 1, so the first game over shows an ad and sets it to 3. The next
        // two game overs lower it to 2 and then 1, and the third shows the next ad.
        if(PlayerPrefs.GetInt("NextAdCounter") <= 1)
        {
            FindObjectOfType<GameManager>().ShowAd();           //Shows AD and resets countdown
            PlayerPrefs.SetInt("NextAdCounter", 3);
        }
        else
        {
            PlayerPrefs.SetInt("NextAdCounter", PlayerPrefs.GetInt("NextAdCounter") - 1);               //Countdown to next Ad
        }

        if(AUTO_GameManager.highScore < AUTO_GameManager.score)   //New HighScore
        {
            AUTO_GameManager.highScore = AUTO_GameManager.score;
            PlayerPrefs.SetInt("HighScore", AUTO_GameManager.highScore);                //Save HighScore
        }

        AUTO_TheFrog.SetActive(false);
        AUTO_GameOverPanel.gameObject.SetActive(true);
        AUTO_HighScoreText.GetComponent<Text>().text = "High Score: " + AUTO_GameManager.highScore;
    }
    public void RestartGame() {
        // The score lives on the persistent GameManager, so it must be cleared here before the
        // current scene is reloaded.
        AUTO_GameManager.score = 0;                                                             //Reset Score
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);                       //Reset Scene
    }

    public void BackToMainMenu() {
        SceneManager.LoadScene(0);                                                              //Main Menu Scene
    }


}
