// The start: loads the game scene (GameScene) and runs the stand-in's frame loop, turning each
// command read from standard input (one a line, as shared/scene.md lists them) into what the
// scene's buttons, pad, toggle and keys would do. One frame runs after each command; then the
// screen is printed.
using System;
using System.Globalization;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
    /// <summary>
    /// Reads commands until input ends or a quit sets Engine.quit; every command but run and an
    /// unknown one is followed by exactly one frame and a printout, while run prints after its own
    /// frames.
    /// </summary>
    public static void Main()
    {
        GameScene scene = GameScene.Build();
        GameManager gm = scene.gameManager;
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            // Blank or space-only lines give no words and are skipped without an echo.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            // Argument checks come before the switch, so the parses below only see well-formed
            // run, move and keys lines; a malformed one prints what it needs and runs no frame.
            string expected = Expected(words);
            if (expected != null)
            {
                Console.WriteLine("expected: " + expected);
                continue;
            }
            switch (words[0])
            {
                // S seconds are rounded to whole 1/60 s frames, e.g. run 0.5 gives 30 frames;
                // continue skips the extra frame at the end of the loop.
                case "run": Engine.RunSeconds(float.Parse(words[1], CultureInfo.InvariantCulture)); Print(scene); continue;
                case "start": gm.StartGame(); break;
                case "pause": gm.tog.isOn = true; break;
                case "resume": gm.Resume(); break;
                case "intro": gm.OpenIntroduce(); break;
                case "close": gm.CloseIntroduce(); break;
                case "move":
                    // The touch is the pad's centre plus each clamped axis times the radius: with
                    // the pad at (150, 150) and radius 100, move 1 0 touches (250, 150), read by
                    // the pad as (1, 0).
                    Vector2 centre = scene.pad.transform.position;
                    var touch = new PointerEventData { position = new Vector2(centre.x + Axis(words[1]) * scene.pad.radius, centre.y + Axis(words[2]) * scene.pad.radius) };
                    scene.pad.OnPointerDown(touch);
                    scene.pad.OnDrag(touch);
                    break;
                case "release": scene.pad.OnPointerUp(new PointerEventData()); break;
                case "fire": scene.fireButton.OnPointerDown(new PointerEventData()); break;
                case "stop": scene.fireButton.OnPointerUp(new PointerEventData()); break;
                case "revive": scene.rewardAds.ShowAds(); break;
                case "request": scene.rewardAds.Request(); break;
                case "retry": gm.Retry(); scene.summoner.GameReset(); break;
                case "reset": gm.ShowResetQuestion(); break;
                case "yes": gm.ResetQuestion_YES(); break;
                case "no": gm.ResetQuestion_NO(); break;
                case "resetlevel": gm.ResetLevel(); break;
                case "mute": gm.Vocal(true); break;
                case "unmute": gm.Vocal(false); break;
                case "share": gm.ShareOnFacebook(); break;
                case "quit": gm.OnApplicationQuit(); break;
                case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
                case "offline": Application.internetReachability = NetworkReachability.NotReachable; break;
                // The keys are held only for the frame that follows; the engine clears them at the
                // end of each frame.
                case "keys": Engine.Press(words.Skip(1).Select(k => Enum.Parse<KeyCode>(k, true)).ToArray()); break;
                // An unknown word runs no frame and prints no screen.
                default: Console.WriteLine("unknown command: " + words[0]); continue;
            }
            Engine.RunFrames(1);
            Print(scene);
        }
    }

    /// <summary>What a run, move or keys line lacks to be read, or null when it reads.</summary>
    static string Expected(string[] words)
    {
        switch (words[0])
        {
            case "run": return words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out _) ? null : "run S, S seconds";
            case "move": return words.Length == 3 && words.Skip(1).All(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out _)) ? null : "move X Y, each a number from -1 to 1";
            case "keys": return words.Length > 1 && words.Skip(1).All(k => Enum.GetNames<KeyCode>().Contains(k, StringComparer.OrdinalIgnoreCase)) ? null : "keys K ..., each K one of " + string.Join(" ", Enum.GetNames<KeyCode>());
            default: return null;
        }
    }

    static float Axis(string word)
    {
        // Out-of-range numbers are clamped, so move 3 -2 acts as move 1 -1.
        return Math.Clamp(float.Parse(word, CultureInfo.InvariantCulture), -1f, 1f);
    }

    /// <summary>
    /// Objects with these tags are left out of the board count; every other active object is
    /// counted by tag.
    /// </summary>
    static readonly string[] fixtures = { "Untagged", "Player", "Protector", "GameController", "MainCamera", "TheWarner", "Text_Level" };

    static void Print(GameScene scene)
    {
        GameManager gm = scene.gameManager;
        ThePlayerScript player = scene.player;
        Console.WriteLine("  " + gm.mainScoreText.text + " | " + gm.highScoreText.text + " | " + gm.levelText.text + " | HP " + player.TheHPText.text);
        Console.WriteLine("  tip: " + scene.tips.text);
        Console.WriteLine("  showing: " + string.Join(", ", scene.panels.Where(p => p.activeInHierarchy).Select(p => p.name)));
        Console.WriteLine("  ship: " + player.transform.position + (player.isDead ? " dead" : " alive") + (player.protector.activeInHierarchy ? ", shield" : ""));
        // Engine.Scene holds only active objects, so inactive prefabs and hidden children are not
        // counted; two live enemy shots and a meteor print as EnemyBullet 2 and Meteor 1.
        var board = Engine.Scene.Where(o => !fixtures.Contains(o.tag)).GroupBy(o => o.tag).Select(g => g.Key + " " + g.Count());
        Console.WriteLine("  board: " + string.Join(", ", board));
        AudioSource music = gm.GetComponent<AudioSource>();
        // clip?.name prints nothing when the manager's AudioSource has no clip yet.
        Console.WriteLine("  banner: " + (BannerView.onScreen != null ? "showing" : "hidden") + " | music: " + music.clip?.name + (music.isPlaying ? " playing" : " paused") + ", volume " + AudioListener.volume);
    }
}
