using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persistent music player that plays track 0 in scene 0 and track 1 in scene 1.
/// </summary>
public class MusicManager : MonoBehaviour
{
    public static bool musicManagerExists;
    public float volume;
    public AudioSource[] AUTO_Music;

    void Start()
    {
        if (!musicManagerExists)
        {
            musicManagerExists = true;
            DontDestroyOnLoad(this);            //Keeps the GameObject MusicManager from Destroying itself on Scene Switches
        }
        else
        {
            Destroy(gameObject);                //Destroys GameObject if there is already one on a switched Scene
        }

        if(PlayerPrefs.HasKey("Volume"))
        {
            volume = PlayerPrefs.GetFloat("Volume");
        }
        else
        {
            // A 0.75 default is stored on first run so the settings slider has a value to read.
            volume = 0.75f;
            PlayerPrefs.SetFloat("Volume", volume);
        }

        // Relies on at least two child AudioSources, in order: menu music first, game music
        // second.
        AUTO_Music = GetComponentsInChildren<AudioSource>();
        AudioListener.volume = volume;
    }

    // Update is called once per frame
    void Update()
    {
        if(SceneManager.GetActiveScene().buildIndex == 0)
        {
            // Checking isPlaying stops the track from restarting every frame.
            if (!AUTO_Music[0].isPlaying)
            {
                AUTO_Music[0].Play();
                AUTO_Music[1].Stop();
            }
        }
        if(SceneManager.GetActiveScene().buildIndex == 1)
        {
            if(!AUTO_Music[1].isPlaying)
            {
                AUTO_Music[0].Stop();
                AUTO_Music[1].Play();
            }

        }
    }
}
