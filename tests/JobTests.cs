/*
 * Checks the game through the commands the example accepts. Most tests call Program.Start and
 * Program.Command in this process and read Engine.world, the scripts' fields and PlayerPrefs. Two
 * also launch the built example as a dotnet process in a fresh temporary folder and read its
 * screen and stored file. All tests share one static world, one PlayerPrefs cache and one
 * playerprefs.txt in the working directory, so parallel runs are off and each test loads the menu
 * before using the world. Objects kept across scene loads, such as the two managers, carry over
 * from one test to the next.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of ../shared/JOBS.md, through the scripts as the example joins them, then the
/// rules that the jobs rest on.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Runs once before any test, so in-process PlayerPrefs start with no stored values.
    /// </summary>
    static JobTests() => File.Delete(PlayerPrefs.file);

    static GameObject Find(string name) => GameObject.Find(name);
    static T Script<T>() where T : Component => GameObject.FindObjectOfType<T>();
    static Vector3 At(string name) => Find(name).transform.position;

    static void Run(params string[] commands)
    {
        foreach (var command in commands) Program.Command(command);
    }

    static void StartGame()
    {
        Program.Start();
        Run("StartGame");
    }

    /// <summary>
    /// Runs the example's program in the folder with the typed input and returns its screen.
    /// </summary>
    static string Example(string folder, string input)
    {
        // Runs Program's own assembly. Closing stdin ends its input loop, so the screen holds the
        // first print plus one print per input line.
        var start = new ProcessStartInfo("dotnet", typeof(Program).Assembly.Location)
            { WorkingDirectory = folder, RedirectStandardInput = true, RedirectStandardOutput = true };
        using var process = Process.Start(start);
        process.StandardInput.Write(input);
        process.StandardInput.Close();
        var screen = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return screen;
    }

    /// <summary>
    /// Degrees between where the arrow tip points from the frog and where the pad lies.
    /// </summary>
    static double Miss(string pad)
    {
        Vector3 frog = At("Frog"), tip = At("Arrow"), target = At(pad);
        // Wrapping the difference of the two atan2 bearings with IEEERemainder gives the shorter
        // way round: a tip at -170 degrees and a pad at 170 differ by -340, which wraps to 20.
        var radians = Math.Atan2(tip.y - frog.y, tip.x - frog.x) - Math.Atan2(target.y - frog.y, target.x - frog.x);
        return Math.Abs(Math.IEEERemainder(radians, 2 * Math.PI)) * 180 / Math.PI;
    }

    /// <summary>
    /// Waits for the first successor pad, on the left, and for the arrow to swing onto or well off it.
    /// </summary>
    static void AimAtLeftPad(bool onto)
    {
        // Gives up silently after 600 frames. With onto, it stops at a miss of at most 2 degrees;
        // otherwise it stops at a miss of at least 30.
        for (var frame = 0; frame < 600 && (Find("LilyPadLeft") == null || (onto ? Miss("LilyPadLeft") > 2 : Miss("LilyPadLeft") < 30)); frame++)
            Run("1");
    }

    [Fact]
    public void MenuOpensWithStoredValues()
    {
        var folder = Directory.CreateTempSubdirectory().FullName;
        // Empty input prints only the start screen. The folder holds no stored values, so the 0.75
        // and both file lines come from the scripts' own defaults.
        var screen = Example(folder, "");
        Assert.StartsWith("scene 0, volume 0.75", screen);
        Assert.Contains("MenuMusic (0.00, 0.00) 0.0deg playing", screen);
        Assert.Contains("GameMusic (0.00, 0.00) 0.0deg stopped", screen);
        Assert.Equal(new[] { "HighScore=0", "Volume=0.75" }, File.ReadAllLines(Path.Combine(folder, PlayerPrefs.file)));

        Program.Start();
        Assert.NotNull(Find("MainMenu"));
        Assert.Null(Find("HowToPlay"));
        Assert.Null(Find("Settings"));
        var gameManager = Script<GameManager>();
        var music = Script<MusicManager>();
        Assert.Equal(PlayerPrefs.GetInt("HighScore"), gameManager.highScore);
        Assert.Equal(PlayerPrefs.GetFloat("Volume"), AudioListener.volume);
        Assert.True(music.AUTO_Music[0].isPlaying);
        Run("StartGame");
        // The same instances after scene 1 loads show that the managers survive the change rather
        // than being rebuilt.
        Assert.Same(gameManager, Script<GameManager>());
        Assert.Same(music, Script<MusicManager>());
    }

    [Fact]
    public void HowToPlayAndBack()
    {
        Program.Start();
        Run("HowToPlay");
        Assert.NotNull(Find("HowToPlay"));
        Assert.Null(Find("MainMenu"));
        Run("BackToMainMenu");
        Assert.NotNull(Find("MainMenu"));
        Assert.Null(Find("HowToPlay"));
    }

    [Fact]
    public void SettingsShowAndStoreTheVolume()
    {
        Program.Start();
        Run("Settings");
        Assert.Null(Find("MainMenu"));
        Assert.Equal(PlayerPrefs.GetFloat("Volume"), Script<Slider>().value);
        Run("slider 0.3");
        Assert.Equal(0.3f, AudioListener.volume);
        Assert.Contains("Volume=0.3", File.ReadAllLines(PlayerPrefs.file));

        var folder = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(folder, PlayerPrefs.file), "Volume=0.3");
        Assert.StartsWith("scene 0, volume 0.30", Example(folder, ""));
    }

    [Fact]
    public void StartGameZeroesTheScoreAndSwitchesTrack()
    {
        Program.Start();
        Script<GameManager>().score = 5;
        Run("StartGame");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(0, Script<GameManager>().score);
        Assert.NotNull(Find("Frog"));
        var tracks = Script<MusicManager>().AUTO_Music;
        Assert.False(tracks[0].isPlaying);
        Assert.True(tracks[1].isPlaying);
    }

    [Fact]
    public void ArrowSwingsWithinTheBandOfTheFrogsSide()
    {
        float[] Swing(int frames) => Enumerable.Range(0, frames).Select(_ =>
        {
            Run("1");
            return Find("ArrowPivot").transform.rotation.eulerAngles.z;
        }).ToArray();

        StartGame();
        // Each band spans about 112 degrees: 169 to 281 from the right pad and 79 to 191 from the
        // left. They are centred on 225 and 135, mirror images about the vertical.
        var right = Swing(170);
        Assert.InRange(right.Min(), 168, 170);
        Assert.InRange(right.Max(), 280, 282);
        AimAtLeftPad(onto: true);
        Run("tap");
        // The frog crosses x = 0 within the first 100 frames and the arrow is back in its band.
        var left = Swing(330).Skip(100).ToArray();
        Assert.True(At("Frog").x < 0);
        Assert.InRange(left.Min(), 78, 80);
        Assert.InRange(left.Max(), 190, 192);
    }

    [Fact]
    public void ArrowTintShowsTheCooldown()
    {
        StartGame();
        Assert.Equal(new Color(0, 1, 0, 1), Find("Arrow").GetComponent<SpriteRenderer>().color);
        Run("tap");
        Assert.Equal(new Color(1, 0, 0, 0.1f), Find("Arrow").GetComponent<SpriteRenderer>().color);
        // 30 frames of 1/60 s make the 0.5 s jumpCooldown that Program.Game sets.
        Run("30");
        Assert.Equal(new Color(0, 1, 0, 1), Find("Arrow").GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void JumpLandsOnThePadAndScores()
    {
        StartGame();
        AimAtLeftPad(onto: true);
        var pad = Find("LilyPadLeft");
        // The pad's angle from the vertical as seen from the frog: a pad 1 left and 2 up gives
        // atan(-0.5), about -26.6 degrees.
        var lean = Math.Atan((At("LilyPadLeft").x - At("Frog").x) / (At("LilyPadLeft").y - At("Frog").y)) * 180 / Math.PI;
        Run("tap");
        Assert.Equal(1, Script<GameManager>().score);
        Assert.False(pad.GetComponent<CircleCollider2D>().enabled);
        Assert.Same(pad.transform, Script<Frog>().onLilyPadTransform);

        // The hop sprite shows exactly on the frames that move the frog more than 0.02 sideways.
        var x = At("Frog").x;
        for (var frame = 0; frame < 90; frame++)
        {
            Run("1");
            var hopping = Math.Abs(At("Frog").x - x) > 0.02f;
            x = At("Frog").x;
            Assert.Equal(hopping, Find("FrogHop_Graphics").GetComponent<SpriteRenderer>().enabled);
            Assert.Equal(!hopping, Find("Frog_Graphics").GetComponent<SpriteRenderer>().enabled);
        }
        Assert.InRange(At("Frog").x - At("LilyPadLeft").x, -0.01f, 0.01f);
        Assert.Equal("1", Find("Score").GetComponent<Text>().text);
        // The hop sprite ends turned by minus the lean, within 1 degree mod 360: a lean of -26.6
        // leaves it near 26.6.
        Assert.InRange(Math.IEEERemainder(Find("FrogHop_Graphics").transform.rotation.eulerAngles.z + lean, 360), -1, 1);
    }

    [Fact]
    public void TapDuringCooldownOrOffThePadChangesNothing()
    {
        StartGame();
        AimAtLeftPad(onto: false);
        Run("tap");
        AimAtLeftPad(onto: true);
        Script<Frog>().jumpCooldownCounter = 1;
        Run("tap");
        Assert.Equal(0, Script<GameManager>().score);
        Assert.Equal("LilyPad", Script<Frog>().onLilyPadTransform.gameObject.name);
        Assert.True(Find("LilyPadLeft").GetComponent<CircleCollider2D>().enabled);
    }

    [Fact]
    public void LilyPadsDriftSpawnAlternatingSuccessorsAndGo()
    {
        StartGame();
        var y = At("LilyPad").y;
        // After these frames the first pad has sunk, the frog rides less than 0.2 above it, and no
        // successor exists yet; two frames later one does.
        Run("119");
        Assert.True(At("LilyPad").y < y);
        Assert.InRange(At("Frog").y - At("LilyPad").y, 0, 0.2f);
        Assert.Null(Find("LilyPadLeft"));
        Run("2");
        var left = Find("LilyPadLeft");
        Assert.InRange(left.transform.position.x, -2.5f, -0.1f);
        Assert.InRange(left.transform.position.y, 1.5f, 2.5f);
        // Shifting by 180 keeps a spin within the plus or minus 0.5 degrees set in Program.Game
        // clear of the wrap at 0: 359.7 gives 539.7 % 360 = 179.7, and 0.3 gives 180.3.
        Assert.InRange((left.transform.rotation.eulerAngles.z + 180) % 360, 179.5f, 180.5f);
        Assert.True(left.GetComponent<CircleCollider2D>().enabled);
        Run("440");
        Assert.Null(Find("LilyPad"));
        Assert.InRange(At("LilyPadRight").x, 0.1f, 2.5f);
        Assert.Single(Engine.world, g => g.name == "LilyPadLeft");
        Run("430");
        Assert.InRange(At("LilyPadLeft").x, -2.5f, -0.1f);
    }

    [Fact]
    public void GameOverShowsAndStoresABeatenHighScore()
    {
        StartGame();
        var gameManager = Script<GameManager>();
        gameManager.score = gameManager.highScore + 1;
        // 480 frames leave the frog alive and 20 more remove it, so the game ends within that
        // window.
        Run("480");
        Assert.NotNull(Find("Frog"));
        Run("20");
        Assert.Null(Find("Frog"));
        Assert.Equal("High Score: " + gameManager.score, Find("HighScore_Text").GetComponent<Text>().text);
        Assert.Equal(gameManager.score, PlayerPrefs.GetInt("HighScore"));
    }

    [Fact]
    public void GameOverRules()
    {
        StartGame();
        var gameManager = Script<GameManager>();
        // The score only equals the high score and the stored value is 7 higher, so GameOver must
        // leave the stored high score as it is.
        gameManager.score = gameManager.highScore;
        PlayerPrefs.SetInt("HighScore", gameManager.highScore + 7);
        PlayerPrefs.SetInt("NextAdCounter", 1);
        // The query is lazy: GameOver runs four times only when Assert.Equal enumerates it, each
        // call followed by a read of the counter.
        var counters = Enumerable.Range(0, 4).Select(_ =>
        {
            Script<Game_SceneManager>().GameOver();
            return PlayerPrefs.GetInt("NextAdCounter");
        });
        // From 1 the counter jumps to 3, then counts down through 2 and 1 and wraps to 3 again, a
        // cycle of three game overs.
        Assert.Equal(new[] { 3, 2, 1, 3 }, counters);
        Assert.Equal(gameManager.highScore + 7, PlayerPrefs.GetInt("HighScore"));
        // Puts the stored value back to the kept GameManager's highScore, since later tests share
        // the file and the cache.
        PlayerPrefs.SetInt("HighScore", gameManager.highScore);
    }

    [Fact]
    public void RestartZeroesTheScoreAndReloads()
    {
        StartGame();
        Run("500");
        Script<GameManager>().score = 3;
        Run("RestartGame");
        Assert.Equal(0, Script<GameManager>().score);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Null(Find("GameOver_Panel"));
        // The frog is back within 0.1 below the start height of 0 that Program.Game sets.
        Assert.InRange(At("Frog").y, -0.1f, 0);
    }

    [Fact]
    public void BackToMenuKeepsOneOfEachManager()
    {
        StartGame();
        Run("BackToMainMenu");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(Find("MainMenu"));
        var tracks = Script<MusicManager>().AUTO_Music;
        Assert.True(tracks[0].isPlaying);
        Assert.False(tracks[1].isPlaying);
        // Menu builds a new GameManager and MusicManager on each load, so one of each means the
        // kept pair and the new pair do not both remain.
        Assert.Single(Engine.world, g => g.name == "GameManager");
        Assert.Single(Engine.world, g => g.name == "MusicManager");
    }
}
