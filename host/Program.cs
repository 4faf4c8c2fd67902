using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds the main scene, runs the player loop at 60 frames a second and plays the commands read
/// from standard input until quit, the end of input or Application.Quit.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        int data = Array.IndexOf(args, "--data");
        PlayerLoop.Reset(data >= 0 && data + 1 < args.Length ? args[data + 1] : "save");
        MainScene.Build();
        var player = new Player();
        player.Frames(1);
        string line;
        while (!PlayerLoop.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.WriteLine("> " + line);
            Console.Write(player.Run(line));
        }
        PlayerPrefs.Save();
        return 0;
    }
}

/// <summary>What a player does to the running scene: each command, then the frames it takes.</summary>
public class Player
{
    public string Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        switch (w.FirstOrDefault())
        {
            case "tap": Tap(F(1), F(2)); return "";
            case "drag": Drag(F(1), F(2), F(3), F(4)); return "";
            case "click": return Click(string.Join(" ", w.Skip(1))) ? "" : "no active button named " + string.Join(" ", w.Skip(1)) + "\n";
            case "key": Key(w[1]); return "";
            case "send": return Send(w[1].Replace('_', ' '), w[2], w.Length > 3 ? w[3] : null) ? "" : "no active object named " + w[1] + "\n";
            case "wait": Wait(F(1)); return "";
            case "show": return Show();
            default: return "commands: tap X Y, drag X1 Y1 X2 Y2, click NAME, key escape, send NAME METHOD [ARG], wait SECONDS, show, quit\n";
        }
    }

    public void Frames(int count)
    {
        for (int i = 0; i < count && !PlayerLoop.quitRequested; i++)
            PlayerLoop.Frame();
    }

    public void Wait(float seconds) => Frames((int)Math.Round(seconds / PlayerLoop.FrameTime));

    public void Tap(float x, float y)
    {
        Touch(TouchPhase.Began, x, y, 0, 0);
        Touch(TouchPhase.Ended, x, y, 0, 0);
    }

    public void Drag(float x1, float y1, float x2, float y2)
    {
        Touch(TouchPhase.Began, x1, y1, 0, 0);
        Touch(TouchPhase.Moved, x2, y2, x2 - x1, y2 - y1);
        Touch(TouchPhase.Ended, x2, y2, 0, 0);
    }

    /// <summary>Each phase is held for one frame, as on a device.</summary>
    void Touch(TouchPhase phase, float x, float y, float dx, float dy)
    {
        Input.touches = new[] { new UnityEngine.Touch { phase = phase, position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy) } };
        Frames(1);
    }

    /// <summary>Clicks the topmost (last made) active, interactable button of that name.</summary>
    public bool Click(string name)
    {
        Button button = UnityEngine.Object.FindObjectsOfType<Button>().LastOrDefault(b => b.name == name && b.interactable && b.enabled);
        bool found = button != null;
        button?.onClick.Invoke();
        Frames(1);
        return found;
    }

    public void Key(string key)
    {
        Input.keysDown.Add(key.ToLowerInvariant());
        Frames(1);
    }

    /// <summary>The last made active object of that name, or null.</summary>
    public static GameObject Named(string name) => ActiveObjects().LastOrDefault(g => g.name == name);

    static System.Collections.Generic.IEnumerable<GameObject> ActiveObjects() =>
        UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject);

    /// <summary>SendMessage to the last made active object of that name, with an int, float or text argument.</summary>
    public bool Send(string name, string method, string arg)
    {
        GameObject target = Named(name);
        object value = int.TryParse(arg, out int i) ? i : float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : arg;
        bool found = target != null;
        target?.SendMessage(method, value);
        Frames(1);
        return found;
    }

    /// <summary>The screen as text: each active button, each shown text, each visible sprite with its position.</summary>
    public string Show()
    {
        var screen = new StringBuilder();
        foreach (GameObject go in ActiveObjects())
        {
            if (go.GetComponent<Button>() is Button button)
                screen.AppendLine("[" + go.name + "]" + (button.interactable ? "" : " (disabled)"));
            if (go.GetComponent<Text>() is Text text && text.enabled)
                screen.AppendLine(go.name + ": " + text.text);
            if (go.GetComponent<SpriteRenderer>() is SpriteRenderer sprite && sprite.enabled && sprite.sprite != null)
                screen.AppendLine(go.name + " at " + (Vector2)go.transform.position);
        }
        return screen.ToString();
    }
}
