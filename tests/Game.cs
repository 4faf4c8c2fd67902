using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One launch of the game for a test: its own save folder, the main scene as the host builds it, and the
/// player driving it; what the game prints is kept.
/// </summary>
public sealed class Game : IDisposable
{
    public readonly string Save = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    public readonly Player Player = new Player();
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    /// <summary>Launches; with closePopup, the new-update popup of the first launch is closed as a player would.</summary>
    public Game(bool closePopup = true)
    {
        Console.SetOut(output);
        Launch();
        if (closePopup)
            Click("Close");
    }

    /// <summary>Quits, saving the prefs as the host does, and launches again on the same save folder.</summary>
    public void Relaunch()
    {
        PlayerPrefs.Save();
        Launch();
    }

    public void Launch()
    {
        PlayerLoop.Reset(Save);
        MainScene.Build();
        Player.Frames(1);
    }

    public string Output => output.ToString();

    public string Show() => Player.Show();

    public void Click(string name) => Assert.True(Player.Click(name), "no button " + name);

    public void Wait(float seconds) => Player.Wait(seconds);

    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    /// <summary>Runs frames until the condition holds; false if it did not within the time.</summary>
    public bool WaitUntil(Func<bool> condition, float seconds = 10)
    {
        for (int i = 0; i < seconds * 60 && !condition(); i++)
            Player.Frames(1);
        return condition();
    }

    /// <summary>Taps the screen pixel under a world x.</summary>
    public void TapAt(float worldX) => Player.Tap((worldX * Screen.height / Screen.width / 5 + 1) / 2 * Screen.width, 300);

    /// <summary>The falling ball nearest the platform line once it is within one unit of it, else null.</summary>
    public static Ball FallingBall() => UnityEngine.Object.FindObjectsOfType<Ball>().Where(b => !b.rigidbody2d.isKinematic && b.rigidbody2d.velocity.y < 0
        && b.transform.position.y < MainScene.PlatformY + 1).OrderBy(b => b.transform.position.y).FirstOrDefault();

    /// <summary>Taps under the falling ball nearest the platform line, as soon as it is within one unit of it.</summary>
    public bool TapUnderFallingBall(float seconds = 5)
    {
        Ball ball = null;
        if (!WaitUntil(() => (ball = FallingBall()) != null, seconds))
            return false;
        TapAt(ball.transform.position.x);
        return true;
    }

    /// <summary>Starts a round with the tutorial passed and keeps the balls up for the given bounces.</summary>
    public void PlayRound(int bounces)
    {
        Prefs.SetBool(Prefs.TutorialPassed, true);
        Click("Play");
        while (GameController.instance.GetScore() < bounces && TapUnderFallingBall())
            Wait(0.3f);
    }

    /// <summary>Has the game's own countdown fetch an interstitial that is not loaded yet, with none due.</summary>
    public void LoadInterstitial()
    {
        Prefs.SetInt(Prefs.GamesToVideo, 5);
        Prefs.SetInt(Prefs.GamesToInterstitial, 10);
        AdsController.instance.HandleInterstitial();
    }

    /// <summary>Runs the host program itself, as a player at a terminal would, with these lines as input.</summary>
    public string RunHost(params string[] lines)
    {
        var start = new ProcessStartInfo("dotnet", new[] { typeof(Program).Assembly.Location, "--data", Save })
            { RedirectStandardInput = true, RedirectStandardOutput = true };
        using Process host = Process.Start(start);
        host.StandardInput.Write(string.Join("\n", lines) + "\n");
        host.StandardInput.Close();
        string text = host.StandardOutput.ReadToEnd();
        host.WaitForExit();
        return text;
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(Save, true);
    }
}
