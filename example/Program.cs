// Example host: the game's window as a console. It starts the start scene, reads one command a
// line from standard input, runs a few seconds of game time after each, and prints what the
// screen shows on "look". End of input closes the window.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

static class Program
{
    /// <summary>
    /// Frames run after the start scene loads and after every command, failed ones included, so
    /// whatever a command set going plays out before the next line is read.
    /// </summary>
    const int FramesAfterCommand = 180;
    const int DragFrames = 10;

    static int Main()
    {
        // Seeding UnityEngine.Random makes runs repeat; a value that is not an integer throws
        // here, outside the command handler, and ends the program.
        string seed = Environment.GetEnvironmentVariable("WORDGAME_SEED");
        if (!string.IsNullOrEmpty(seed))
            UnityEngine.Random.InitState(int.Parse(seed));
        Scenes.Register();
        Engine.LoadScene("Intro");
        Run(FramesAfterCommand);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries drops extra spaces; a blank line gives no words and is skipped
            // without running any frames.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            if (words[0] == "quit")
                break;
            // Only format, index and argument errors, such as a missing argument or an unknown key
            // name, become a "?" line; any other exception leaves Main.
            try
            {
                Command(words, line.Trim());
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("? " + line.Trim() + " (" + e.Message + ")");
            }
            Run(FramesAfterCommand);
        }
        Engine.Quit();
        return 0;
    }

    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
            Engine.Frame();
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>Board-cell units (world position / tile size) to a screen point.</summary>
    static Vector3 Screen(float x, float y) => Camera.main.WorldToScreenPoint(new Vector3(x * GameConfig.tileSize, 0, y * GameConfig.tileSize));

    static void Command(string[] w, string line)
    {
        switch (w[0])
        {
            case "look": Look(); break;
            case "click": GUI.Click(int.Parse(w[1])); break;
            // The text is whatever follows the second single space, so inner spaces survive: "type
            // 4 red fox" gives "red fox" and "type 4" gives "".
            case "type": GUI.Type(int.Parse(w[1]), line.Split(' ', 3).Length > 2 ? line.Split(' ', 3)[2] : ""); break;
            case "slide": GUI.Slide(int.Parse(w[1]), Number(w[2])); break;
            // Seconds become whole frames by dividing by the frame time and truncating toward
            // zero.
            case "wait": Run((int)(Number(w[1]) / Time.deltaTime)); break;
            case "key":
                // Key names match regardless of case.
                Input.ReleaseKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                break;
            case "rclick":
                Input.Mouse(Screen(Number(w[1]), Number(w[2])), 1, true);
                Engine.Frame();
                Input.Mouse(Screen(Number(w[1]), Number(w[2])), 1, false);
                break;
            case "drag":
                Vector3 from = Screen(Number(w[1]), Number(w[2])), to = Screen(Number(w[3]), Number(w[4]));
                Input.Mouse(from, 0, true);
                Engine.Frame();
                // Starting at i = 1 skips the press point and ends at t = 1, exactly on the target
                // where the button is then released.
                for (int i = 1; i <= DragFrames; i++)
                {
                    Input.Mouse(Vector3.Lerp(from, to, (float)i / DragFrames));
                    Engine.Frame();
                }
                Input.Mouse(to, 0, false);
                break;
            default:
                Console.WriteLine("? " + line + " (commands: look, click N, type N TEXT, slide N VALUE, key NAME, drag X Y X2 Y2, rclick X Y, wait SECONDS, quit)");
                break;
        }
    }

    /// <summary>
    /// At most two decimals with no trailing zeros: 3 gives "3", 0.333 gives "0.33".
    /// </summary>
    static string Cell(float v) => v.ToString("0.##", CultureInfo.InvariantCulture);

    static void Look()
    {
        Console.WriteLine("scene: " + Application.loadedLevelName);
        foreach (string item in GUI.Listing)
            Console.WriteLine(item);
        foreach (GUIText text in Engine.FindAll<GUIText>())
            if (!string.IsNullOrEmpty(text.text))
                Console.WriteLine("text \"" + text.text + "\"");
        Camera camera = Camera.main;
        // With no main camera no tile is kept, so nothing after the texts is printed.
        List<CTile> tiles = Engine.FindAll<CTile>().Where(t => camera && camera.Sees(t.transform.position)).ToList();
        if (tiles.Count == 0)
            return;
        // Adding 7 turns board coordinates -7..7 into indexes 0..14, so the cell (-7, 7) lands at
        // [0, 14].
        char[,] board = new char[15, 15];
        List<string> rack = new List<string>();
        foreach (CTile tile in tiles.OrderBy(t => t.transform.position.x))
        {
            Vector3 p = tile.transform.position;
            string letter = tile.transform.Find("letter").GetComponent<TextMesh>().text;
            if (Helpers.Coordinates.IsTileInBoard(p))
            {
                Vector2 c = Helpers.Coordinates.PosToBoardCoord(p);
                // Only the first character goes on the board; an empty letter text throws
                // IndexOutOfRangeException, which Main reports.
                board[(int)c.x + 7, (int)c.y + 7] = letter[0];
            }
            else
                rack.Add("  " + letter + " " + tile.transform.Find("value").GetComponent<TextMesh>().text + " at " + Cell(p.x / GameConfig.tileSize) + " " + Cell(p.z / GameConfig.tileSize));
        }
        Console.WriteLine("board:    -7 . . . . . . 0 . . . . . . 7");
        // Rows run from y = 7 down to -7; cells never set still hold '\0' and print as '.'.
        for (int y = 7; y >= -7; y--)
        {
            string row = "";
            for (int x = 0; x < 15; x++)
                row += " " + (board[x, y + 7] == '\0' ? '.' : board[x, y + 7]);
            Console.WriteLine(y.ToString().PadLeft(10) + row);
        }
        Console.WriteLine("rack:");
        foreach (string r in rack)
            Console.WriteLine(r);
    }
}
