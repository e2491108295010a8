// Plays the engine's part: builds the two scenes as the engine's scene files would, runs frames
// and takes typed commands.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game's scripts from the console. Start registers Menu as build index 0 and Game as 1,
/// loads the menu and runs one frame. Main then prints the world and, for each input line, runs a
/// command and prints again. Command turns a line into frames, a mouse tap, a slider move or a call
/// of a parameterless public method on the active menu or game script, and follows each of these
/// except a frame count with one Engine.Frame. Print lists every active object in creation order
/// with its world position, z angle and the state of its components.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Invariant culture gives a point as the decimal separator both to Print's 0.00 formats
        // and to float.TryParse, so "slider 0.3" reads the same on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Start();
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Command(line);
            Print();
        }
    }

    /// <summary>
    /// Loads the menu scene and runs its first frame.
    /// </summary>
    public static void Start()
    {
        Engine.scenes = new Action[] { Menu, Game };
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    /// <summary>
    /// A number runs that many frames; tap, a button's method or slider V is followed by one frame.
    /// </summary>
    public static void Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        if (int.TryParse(words[0], out var frames))
        {
            for (var i = 0; i < frames; i++) Engine.Frame();
            return;
        }
        var slider = GameObject.FindObjectOfType<Slider>();
        // FindObjectOfType only sees active objects, so MainMenu wins whenever one is active; the
        // cast gives ?? a common type.
        var script = (MonoBehaviour)GameObject.FindObjectOfType<MainMenu>() ?? GameObject.FindObjectOfType<Game_SceneManager>();
        // A method matches only if it is declared on the script's own type, is public and
        // non-static, and takes no parameters.
        var button = script?.GetType().GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
        // tap only marks the button. The Frame below turns the mark into the state
        // GetMouseButtonDown reads, so scripts see the press during that frame's Updates only.
        if (words[0] == "tap") Input.PressMouseButton();
        else if (words[0] == "slider" && slider != null && words.Length == 2 && float.TryParse(words[1], out var value))
        {
            slider.value = value;
            // Slider.value is a plain field that notifies nothing, so Volume is called directly.
            GameObject.FindObjectOfType<MainMenu>().Volume();
        }
        else if (button != null) button.Invoke(script, null);
        else
        {
            Console.WriteLine("unknown command: " + line);
            return;
        }
        Engine.Frame();
    }

    public static void Print()
    {
        Console.WriteLine($"scene {SceneManager.GetActiveScene().buildIndex}, volume {AudioListener.volume:0.00}");
        foreach (var gameObject in Engine.world.Where(g => g.activeInHierarchy))
        {
            var position = gameObject.transform.position;
            var line = $"  {gameObject.name} ({position.x:0.00}, {position.y:0.00}) {gameObject.transform.rotation.eulerAngles.z:0.0}deg";
            if (gameObject.GetComponent<Text>() is Text text) line += $" text \"{text.text}\"";
            if (gameObject.GetComponent<Slider>() is Slider slider) line += $" slider {slider.value:0.00}";
            if (gameObject.GetComponent<SpriteRenderer>() is SpriteRenderer sprite)
                line += sprite.enabled ? $" sprite shown, colour ({sprite.color.r}, {sprite.color.g}, {sprite.color.b}, {sprite.color.a})" : " sprite hidden";
            if (gameObject.GetComponent<CircleCollider2D>() is CircleCollider2D collider) line += collider.enabled ? " collider on" : " collider off";
            if (gameObject.GetComponent<AudioSource>() is AudioSource track) line += track.isPlaying ? " playing" : " stopped";
            Console.WriteLine(line);
        }
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var gameObject = new GameObject(name);
        // Parent is set before position so that the setter turns the given world coordinates into
        // local ones: ArrowPivot at (2, 0) under the frog at (2, 0) is stored as (0, 0).
        gameObject.transform.parent = parent?.transform;
        gameObject.transform.position = new Vector3(x, y, 0);
        return gameObject;
    }

    static void Menu()
    {
        Make("GameManager").AddComponent<GameManager>();
        var music = Make("MusicManager");
        music.AddComponent<MusicManager>();
        Make("MenuMusic", music).AddComponent<AudioSource>();
        Make("GameMusic", music).AddComponent<AudioSource>();
        Make("MainMenu");
        Make("HowToPlay");
        Make("VolumeSlider", Make("Settings")).AddComponent<Slider>();
        Make("Canvas").AddComponent<MainMenu>();
    }

    static void Game()
    {
        var pad = Make("LilyPad", null, 2, 0);
        // Layer 8 is the only bit of the frog's whatToHit mask (1 << 8 = 256), so ray casts with
        // that mask see lily pads. This pad's collider starts off, so rays pass through it.
        pad.layer = 8;
        pad.AddComponent<CircleCollider2D>().enabled = false;
        var lilyPad = pad.AddComponent<LilyPad>();
        // In any clone of this pad, Object.Instantiate redirects this field to the clone, so each
        // successor refers to itself.
        lilyPad.lilyPad = pad;
        lilyPad.movespeed = 0.5f;
        lilyPad.yCordSpawnpoint = 2;
        lilyPad.yCordOfNextSpawn = -1;
        lilyPad.yCordForLilyPadDestroy = -4.5f;
        lilyPad.xCordLeftSpawnBound = -2.5f;
        lilyPad.xCordRightSpawnBound = 2.5f;
        lilyPad.yCordSpawnRandomRange = 0.5f;
        var spin = pad.AddComponent<RandomSpawnRotation>();
        spin.rotationMinimumDeg = -0.5f;
        spin.rotationMaximumDeg = 0.5f;

        var frog = Make("Frog", null, 2, 0);
        var script = frog.AddComponent<Frog>();
        script.movespeed = 5;
        script.yCordForGameOver = -4;
        script.jumpCooldown = 0.5f;
        script.onLilyPadTransform = pad.transform;
        script.whatToHit = new LayerMask { value = 1 << 8 };
        var pivot = Make("ArrowPivot", frog, 2, 0);
        var arrow = Make("Arrow", pivot, 2, -1.5f);
        // Turning the pivot after the arrow is parented swings the arrow with it: its local offset
        // (0, -1.5) turned by 225 degrees puts it near (0.94, 1.06), up and to the left of the
        // frog.
        pivot.transform.rotation = Quaternion.Euler(0, 0, 225);
        pivot.AddComponent<Rigidbody2D>();
        pivot.AddComponent<ArrowRotation>().rotationSpeed = 60;
        arrow.tag = "Arrow";
        arrow.AddComponent<SpriteRenderer>();
        arrow.AddComponent<ArrowTimeOut>();
        Make("FrogHop_Graphics", frog, 2, 0).AddComponent<SpriteRenderer>();
        Make("Frog_Graphics", null, 2, 0).AddComponent<SpriteRenderer>();
        Make("Score", null, 0, 4).AddComponent<Text>();
        Make("HighScore_Text", Make("GameOver_Panel")).AddComponent<Text>();
        Make("GameSceneManager").AddComponent<Game_SceneManager>();
    }
}
