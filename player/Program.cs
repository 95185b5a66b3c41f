/*
 * Drives the game without a screen from text commands. Run sets the screen size and graphics
 * memory from the --screen WxH and --graphics-memory arguments, builds and loads scene 0, and runs
 * three seconds of frames. It then reads one command per line until input ends or the application
 * quits. Commands tap a tk2dUIItem, drag a finger across board cells, press Escape, or send focus
 * and pause messages, and each is followed by two seconds of frames. The show command prints the
 * visible panels and the board instead. A tap goes only to a button that is visible, enabled and
 * first under a ray at its own centre, and show uses the same test to bracket names.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;

// Stands in for Unity's player: starts scene 0, steps the frames at a fixed frame time and takes a user's
// commands, one a line, running two simulated seconds after each
public static class Program
{
    /// <summary>
    /// Every command except show, quit and an unknown one is followed by this many seconds of
    /// frames, at PlayerLoop.FrameTime each.
    /// </summary>
    private const float SecondsAfterCommand = 2f;

    public static int Main(string[] args)
    {
        Run(args, Console.In);
        return 0;
    }

    public static void Run(string[] args, TextReader input)
    {
        UnityEngine.Screen.width = 720;
        UnityEngine.Screen.height = 1280;
        SystemInfo.graphicsMemorySize = 1024;
        // Arguments are read as name and value pairs. A trailing name with no value is ignored,
        // and an unknown name is skipped together with its value. For example, --screen 1080x1920
        // gives width 1080 and height 1920, while a size without an x throws when size[1] is read.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--screen")
            {
                string[] size = args[i + 1].Split('x');
                UnityEngine.Screen.width = int.Parse(size[0]);
                UnityEngine.Screen.height = int.Parse(size[1]);
            }
            else if (args[i] == "--graphics-memory")
                SystemInfo.graphicsMemorySize = int.Parse(args[i + 1]);
        }

        // The loop is reset before the scene builder is installed and scene 0 is loaded, and three
        // seconds of frames run before the first command is read.
        PlayerLoop.Reset();
        PlayerLoop.sceneBuilder = Scenes.Build;
        PlayerLoop.LoadScene(0);
        Frames(3f);
        string line;
        // Reading stops at the end of input, or as soon as a frame has set Application.quitting.
        // Blank lines are skipped, and other lines are split on spaces with empty entries dropped,
        // so "  tap  Play " gives [tap, Play].
        while (!Application.quitting && (line = input.ReadLine()) != null)
        {
            if (line.Trim() == string.Empty)
                continue;
            Command(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }
        // Quit is called here only if no command or frame has quit already.
        if (!Application.quitting)
            Application.Quit();
    }

    private static void Command(string[] words)
    {
        // words[0] always exists because blank lines never reach here, but a command missing its
        // argument throws, for example "tap" alone.
        switch (words[0])
        {
            case "tap":
                Tap(words[1]);
                break;
            case "drag":
                // Every word after drag must parse as an integer; only the first four are used, as
                // c r c2 r2.
                int[] cells = words.Skip(1).Select(int.Parse).ToArray();
                Drag(cells[0], cells[1], cells[2], cells[3]);
                break;
            case "key":
                // Any argument is ignored, because key always presses Escape; the Input stub
                // clears the key again in EndFrame.
                Input.PressKey(KeyCode.Escape);
                break;
            case "focus":
                // The value is true only for the word "on", so "off" or anything else sends false.
                PlayerLoop.Send("OnApplicationFocus", words[1] == "on");
                break;
            case "pause":
                PlayerLoop.Send("OnApplicationPause", words[1] == "on");
                break;
            case "wait":
                // The invariant culture makes "0.5" mean half a second under any locale. The usual
                // two seconds still follow after the wait.
                Frames(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            // show and quit return early, so no frames run after them.
            case "show":
                Show();
                return;
            case "quit":
                Application.Quit();
                return;
            default:
                Console.WriteLine("unknown command: " + string.Join(" ", words));
                return;
        }
        Frames(SecondsAfterCommand);
    }

    private static void Frames(float seconds)
    {
        // The frame count is seconds / FrameTime rounded to the nearest integer, and a quit stops
        // the loop early. For example, a FrameTime of 0.02 turns 2 s into 100 frames.
        for (int frame = 0; frame < Mathf.RoundToInt(seconds / PlayerLoop.FrameTime) && !Application.quitting; frame++)
            PlayerLoop.Frame();
    }

    private static void Tap(string name)
    {
        // Objects are searched depth first. The first tk2dUIItem whose name matches exactly
        // (case-sensitive) and that is tappable and reached gets the click, so a covered or
        // disabled item with the same name yields to a later one.
        tk2dUIItem button = Visible().Select(o => o.GetComponent<tk2dUIItem>()).FirstOrDefault(b => b != null && b.name == name && Tappable(b) && Reached(b));
        if (button == null)
            Console.WriteLine("nothing to tap: " + name);
        else
            button.Click();
    }

    // A finger lands a little off the centre of board cell (c, r), slides to (c2, r2) over a few frames and lifts
    private static void Drag(int c, int r, int c2, int r2)
    {
        Vector3 from = CellOnScreen(c, r);
        Vector3 to = CellOnScreen(c2, r2);
        const int slide = 10;
        // Runs slide + 2 = 12 frames. Frame 0 is Began at from, frames 1 to 10 are Moved with t
        // going 0.1 to 1.0, and frame 11 is Ended at to, since t stays clamped at 1.
        for (int frame = 0; frame <= slide + 1; frame++)
        {
            float t = Mathf.Min(1f, (float)frame / slide);
            Input.SetTouch(Vector3.Lerp(from, to, t), frame == 0 ? TouchPhase.Began : frame > slide ? TouchPhase.Ended : TouchPhase.Moved);
            PlayerLoop.Frame();
        }
    }

    public static Vector3 CellOnScreen(int c, int r)
    {
        // Cells are 1.5 local units apart, offset by (0.3, 0.2), and scaled on both axes by the
        // board's x scale. For example, cell (2, 3) at scale 0.5 lies at the board position plus
        // (1.65, 2.35).
        float scale = Scenes.board.lossyScale.x;
        return Camera.main.WorldToScreenPoint(Scenes.board.position + new Vector3(c * 1.5f + 0.3f, r * 1.5f + 0.2f) * scale);
    }

    private static bool Tappable(tk2dUIItem button)
    {
        // An item without a BoxCollider counts as tappable; one with a disabled box does not.
        BoxCollider box = button.GetComponent<BoxCollider>();
        return box == null || box.enabled;
    }

    // A finger on the button reaches it, not a panel or blocker in front of it
    private static bool Reached(tk2dUIItem button)
    {
        // The ray starts over the button's world position. If a nearer box covers that point, or
        // the point lies outside the button's own box, the button is not reached.
        Ray ray = Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(button.transform.position));
        return Physics.Raycast(ray, out RaycastHit hit) && hit.collider.gameObject == button.gameObject;
    }

    // The objects a user sees: active, and not slid off the screen
    private static IEnumerable<GameObject> Visible(Transform from = null)
    {
        // The walk starts at two roots, the splash screen and ui, and below them visits children
        // in transform order. An inactive object, or one beyond |x| 10.5 or |y| 14 in world space,
        // is skipped along with all its children, so a panel slid away hides everything it holds.
        IEnumerable<Transform> roots = from == null ? new[] { Scenes.GFM.splashScreen.transform, Scenes.ui } : from.Cast<Transform>();
        foreach (Transform t in roots)
        {
            Vector3 position = t.position;
            if (!t.gameObject.activeSelf || Mathf.Abs(position.x) > 10.5f || Mathf.Abs(position.y) > 14f)
                continue;
            yield return t.gameObject;
            foreach (GameObject child in Visible(t))
                yield return child;
        }
    }

    private static void Show()
    {
        // Each direct child of ui, and the splash screen, sets a pending header. That header is
        // printed only before the panel's first printed line, so a panel with nothing to show
        // prints nothing.
        string header = null;
        foreach (GameObject shown in Visible())
        {
            TextMeshPro text = shown.GetComponent<TextMeshPro>();
            tk2dUIItem button = shown.GetComponent<tk2dUIItem>();
            // This is true under a button's direct parent, or anywhere below a level button. Such
            // texts and stars are left out here because their button prints them.
            bool partOfButton = shown.transform.parent?.GetComponent<tk2dUIItem>() != null || InLevelButton(shown.transform.parent);
            if (shown.transform.parent == Scenes.ui || shown == Scenes.GFM.splashScreen)
            {
                header = "== " + shown.name + " ==";
                continue;
            }
            if (header != null && (button != null || text != null && !partOfButton && text.text != string.Empty || shown.name.Contains("Stars_") && !partOfButton))
            {
                Console.WriteLine(header);
                header = null;
            }
            // A level button prints its id and either "locked" or its count of active star
            // objects. Other buttons print their child texts, with the name in brackets when a tap
            // would reach it and in parentheses otherwise.
            if (shown.GetComponent<LevelSelectionButton>() is LevelSelectionButton levelButton)
                Console.WriteLine("  [" + shown.name + "] " + levelButton.levelID + (levelButton.locked ? " locked" : " " + levelButton.activeStars.Count(s => s.activeSelf) + " stars"));
            else if (button != null)
                Console.WriteLine("  " + (Tappable(button) && Reached(button) ? "[" + shown.name + "]" : "(" + shown.name + ")") + " " + shown.GetComponentsText());
            else if (text != null && !partOfButton && text.text != string.Empty)
                Console.WriteLine("  " + (shown.name == "label" ? shown.transform.parent.name : shown.name) + ": " + text.text);
            else if (shown.name.Contains("Stars_") && !partOfButton)
                Console.WriteLine("  * " + shown.name);
        }
        GameManager GM = Scenes.GFM.GM;
        // The board is printed only while the game panel is active in the hierarchy and at least
        // one block exists.
        if (!Scenes.GFM.UIM.game.activeInHierarchy || GM.createdBlocks.Count == 0)
            return;
        Console.WriteLine("  board:");
        // The grid is indexed column first, then row, and its size is fixed at 6 by 6.
        char[,] board = new char[6, 6];
        char letter = 'A';
        foreach (Blocks block in GM.createdBlocks.Where(b => b.gameObject.activeSelf))
        {
            // The red block is marked R. The other active blocks get A, B, C and so on in
            // createdBlocks order, and inactive blocks get neither a letter nor a cell.
            char mark = block.gameObject == Scenes.GFM.LM.redBlock ? 'R' : letter++;
            for (int cell = 0; cell < block.length; cell++)
                board[block.CellI() + (block.rotation ? cell : 0), block.CellJ() - (block.rotation ? 0 : cell)] = mark;
        }
        // The top row (j = 5) is printed first, and empty cells show as '.'.
        for (int j = 5; j >= 0; j--)
            Console.WriteLine("  " + string.Join(" ", Enumerable.Range(0, 6).Select(i => board[i, j] == '\0' ? '.' : board[i, j])));
    }

    private static bool InLevelButton(Transform t)
    {
        // Climbs through every ancestor, so text at any depth under a level button counts as part
        // of it.
        return t != null && (t.GetComponent<LevelSelectionButton>() != null || InLevelButton(t.parent));
    }

    private static string GetComponentsText(this GameObject button)
    {
        // Only direct children with non-empty text count, joined by spaces in child order.
        return string.Join(" ", button.transform.Cast<Transform>().Select(t => t.GetComponent<TextMeshPro>()).Where(t => t != null && t.text != string.Empty).Select(t => t.text));
    }
}
