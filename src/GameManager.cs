/*
 * Keeps score and high score in a single GameManager that lives across scene loads. It loads the
 * saved high score from PlayerPrefs, or stores 0 if none exists, and redraws the score text
 * whenever one is bound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Being static, the flag survives scene loads, so any GameManager started after the first one
    /// destroys its own object.
    /// </summary>
    private static bool gameManagerExists;
    public int score;
    public int highScore;
    public GameObject AUTO_DisplayedScore;
    

    void Start()
    {
        if (!gameManagerExists)
        {
            gameManagerExists = true;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }

        if(PlayerPrefs.HasKey("HighScore"))
        {
            highScore = PlayerPrefs.GetInt("HighScore");
        }
        else
        {
            highScore = 0;
            PlayerPrefs.SetInt("HighScore", highScore);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(AUTO_DisplayedScore != null)
        {
            AUTO_DisplayedScore.GetComponent<Text>().text = "" + score;
        }
    }
    
    public void ShowAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();        
        }
    }
}
