/*
 * Drives the game without a real player: Main picks a seed and calls Load, then feeds each line
 * from standard input to Run until input ends or Player.quit is set. Load must come first, because
 * it resets Player, installs a fresh Contacts.Check as the contact step and registers the scene
 * builders before scene 0 loads and scene 1 is added. Run turns a command into held input over
 * some Player.Frame calls, a message to a named object, or the text snapshot that Look builds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the Unity player's part for this game. It loads the two scenes, then runs
/// frames and turns typed commands into input until the input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // A number given as the first argument fixes the seed, so the same commands replay the
        // same game; otherwise the tick count gives a different seed each run.
        Load(args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount);
        string line;
        // Quit is tested before the read, so no line is consumed once the game has quit.
        while (!Player.quit && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public static void Load(int seed)
    {
        Player.Reset();
        UnityEngine.Random.InitState(seed);
        // A new Contacts on each load starts with no cached ball, so its first Check finds Ball
        // and takes that ball's height as the last height.
        Player.contactCheck = new Contacts().Check;
        Scenes.Register();
        SceneManager.LoadScene(0);
        SceneManager.LoadScene(1, LoadSceneMode.Additive);
    }

    /// <summary>
    /// One command: frames N, key A N, key D N, swipe DX N, back, click OBJECT METHOD [ARG], look.
    /// </summary>
    public static void Run(string command)
    {
        // Repeated spaces are dropped, and a blank line gives no words and is ignored.
        string[] words = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "frames":
                Frames(int.Parse(words[1]));
                break;
            case "key":
                // Any word other than A means D.
                KeyCode key = words[1] == "A" ? KeyCode.A : KeyCode.D;
                Input.Press(key);
                Frames(int.Parse(words[2]));
                Input.Release(key);
                break;
            case "swipe":
                // The touch stays in the list for the whole count, so every frame sees the same
                // Moved delta: "swipe -12.5 3" gives three frames, each with x delta -12.5.
                // Invariant culture makes '.' the decimal point.
                Input.touches.Add(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), 0) });
                Frames(int.Parse(words[2]));
                Input.touches.Clear();
                break;
            case "back":
                Input.Press(KeyCode.Escape);
                Frames(1);
                Input.Release(KeyCode.Escape);
                break;
            case "click":
                Click(words);
                break;
            case "look":
                Console.Write(Look());
                break;
            default:
                Console.WriteLine("unknown command: " + command);
                break;
        }
    }

    static void Frames(int count)
    {
        // Stops early once the game quits, so a large count runs no frames after quitting.
        for (int i = 0; i < count && !Player.quit; i++)
        {
            Player.Frame();
        }
    }

    static void Click(string[] words)
    {
        GameObject target = GameObject.Find(words[1]);
        if (target == null)
        {
            Console.WriteLine("no active object " + words[1]);
        }
        else if (words.Length > 3)
        {
            int number;
            // A fourth word that parses as an int is sent as an int, otherwise as the string.
            // Words past the fourth are dropped.
            target.SendMessage(words[2], int.TryParse(words[3], out number) ? (object)number : words[3]);
        }
        else
        {
            target.SendMessage(words[2]);
        }
    }

    /// <summary>
    /// The screen as text: panels, texts, the FPS label, the camera, the ball and the next three
    /// rings below it as 12 slots with the slot under the ball in brackets.
    /// </summary>
    public static string Look()
    {
        var screen = new StringBuilder();
        screen.Append("panels:");
        foreach (string panel in new[] { "StartPanel", "SecondChancePanel", "GameOverPanel" })
        {
            GameObject shown = GameObject.Find(panel);
            if (shown != null)
            {
                screen.Append(" " + panel);
            }
            // Countdown is child 4 of SecondChancePanel, and its Ring/Fill image is reached by
            // that path, as Scenes builds it.
            if (shown != null && panel == "SecondChancePanel")
            {
                screen.AppendFormat(" (countdown {0:0.00})", shown.transform.GetChild(4).GetChild(0).GetChild(0).GetComponent<Image>().fillAmount);
            }
        }
        screen.AppendLine();
        GameObject play = GameObject.Find("ScenePlay");
        Texts(play.transform, screen);
        screen.AppendLine("fps: " + GUI.label);
        screen.AppendLine("field of view: " + GameObject.Find("Camera").GetComponent<Camera>().fieldOfView.ToString("0.#"));
        Transform ball = GameObject.Find("Ball").transform;
        screen.AppendLine("ball height: " + ball.position.y.ToString("0.00"));
        KeyPre key = play.GetComponent<KeyPre>();
        double angle = Contacts.Angle(ball);
        int shownRings = 0;
        foreach (Transform ring in Contacts.Children(ball.parent.GetChild(0)))
        {
            // The && short-circuits, so only rings at or below the ball, with 0.001 slack for a
            // ball resting on one, count toward the three. They are printed in tower child order.
            if (ring.position.y <= ball.position.y + 0.001f && shownRings++ < 3)
            {
                screen.AppendLine(Ring(ring, angle, key));
            }
        }
        return screen.ToString();
    }

    static void Texts(Transform t, StringBuilder screen)
    {
        // Recursion stops at any object that is itself inactive, so nothing under a hidden object
        // is printed.
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        Text text = t.GetComponent<Text>();
        if (text != null && text.text != "")
        {
            screen.AppendLine(t.gameObject.name + ": " + text.text);
        }
        foreach (Transform child in Contacts.Children(t))
        {
            Texts(child, screen);
        }
    }

    /// <summary>
    /// Slot 6 is under the ball. '#' solid, '.' open, 'X' deadly colour, 'W' wall, 'M' moving
    /// piece; a pickup is noted after the slots.
    /// </summary>
    static string Ring(Transform ring, double ballAngle, KeyPre key)
    {
        var line = new StringBuilder("ring at " + ring.position.y.ToString("0.0") + ":");
        var notes = new List<string>();
        for (int slot = 0; slot < 12; slot++)
        {
            // Slots are 30 degrees apart, with slot 6 at the ball's own angle: for a ball at 180,
            // slot 0 samples 0 and slot 11 samples 330. Under normalises any angle.
            double angle = ballAngle + 30 * (slot - 6);
            List<Transform> hits = Contacts.Hits(ring, angle);
            char mark = '.';
            if (hits.Count > 0)
            {
                // Only the first hit, in Hits order (wall, moving piece, wing), sets the mark. A
                // wing shows X when its mesh colour equals the default death colour.
                Transform piece = hits[0].parent;
                mark = piece == ring.GetChild(1) ? 'W' : piece.parent == ring.GetChild(3) ? 'M'
                    : piece.GetChild(0).GetComponent<MeshRenderer>().material.color == key.defaultDeathColor ? 'X' : '#';
            }
            if (ring.GetChild(4).gameObject.activeInHierarchy && Contacts.Under(ring.GetChild(4), angle))
            {
                notes.Add("pickup at slot " + slot);
            }
            line.Append(slot == 6 ? " [" + mark + "]" : "  " + mark);
        }
        foreach (string note in notes)
        {
            line.Append("  " + note);
        }
        return line.ToString();
    }
}
