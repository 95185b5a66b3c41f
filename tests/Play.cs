using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the player as a user does: its own commands on its input, a progress folder of its own. Steps are
// commands, or checks run at that point; static state starts afresh as in a new process
public static class Play
{
    private static StringWriter output = new StringWriter();
    private static string beginnerBeaten;

    public static GameFlowManager GFM => Scenes.GFM;
    public static Save Saved => SaveManager.ReturnSaveFile();

    public static string Folder()
    {
        return Directory.CreateTempSubdirectory("blocks").FullName;
    }

    public static string Run(string folder, params object[] steps)
    {
        return Run(folder, new string[0], steps);
    }

    public static string Run(string folder, string[] args, params object[] steps)
    {
        // Every public static field of LevelFileManager must be a list, or the cast fails;
        // clearing them stops levels loaded in an earlier run from piling up.
        foreach (System.Collections.IList list in typeof(LevelFileManager).GetFields(BindingFlags.Public | BindingFlags.Static).Select(f => f.GetValue(null)))
            list.Clear();
        // A new Save so the saved state a previous run left in memory cannot leak into this one.
        typeof(SaveManager).GetField("saveFile", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Save());
        // Progress, including PlayerPrefs.json, is written under the given folder, so runs sharing
        // a folder share progress.
        Environment.SetEnvironmentVariable(Application.DataPathSetting, folder);
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            // Text steps become one command per line, with blank lines dropped; checks stay single
            // steps in their place.
            Program.Run(args, new Steps(steps.SelectMany(s => s is string commands ? commands.Split('\n', StringSplitOptions.RemoveEmptyEntries) : new[] { s })));
        }
        finally
        {
            // Restored even when the player throws, so later output reaches the real console.
            Console.SetOut(console);
        }
        return Printed();
    }

    // What the player printed since the last call
    public static string Printed()
    {
        string printed = output.ToString();
        // Emptied so the next call returns only newer output.
        output.GetStringBuilder().Clear();
        return printed;
    }

    // What the last show printed, from its first screen on
    public static string Shown()
    {
        string printed = Printed();
        // Expects a screen header "== " in the output; anything printed before it is dropped.
        return printed.Substring(printed.IndexOf("== "));
    }

    // The drags that play a level's shipped hint, each block taken at its first cell
    public static string Solution(int difficulty, int level)
    {
        string hint = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", "Hints.txt")).Split(' ').Where(h => h.StartsWith(difficulty.ToString())).ElementAt(level);
        Dictionary<int, Vector3> cells = new Dictionary<int, Vector3>();
        string drags = string.Empty;
        foreach (MovesHistory move in new Hints(hint).moves)
        {
            // A block not moved yet starts at cell (id % 6, 5 - id / 6), e.g. id 8 is at (2, 4).
            Vector3 from = cells.TryGetValue(move.id, out Vector3 cell) ? cell : new Vector3(move.id % 6, 5 - move.id / 6);
            // The move count is scaled by 1.5 into cells, e.g. 3 moves give 2 cells.
            Vector3 step = GameManager.DirectionStep(move.direction) * (move.numberOfMoves / 1.5f);
            // Remembered so the block's next drag starts where this one ended.
            Vector3 to = cells[move.id] = new Vector3(from.x + Mathf.RoundToInt(step.x), from.y + Mathf.RoundToInt(step.y));
            drags += $"drag {from.x} {from.y} {to.x} {to.y}\n";
        }
        return drags;
    }

    // Plays the first levels of a difficulty by their solutions, going on after each win
    public static string Beat(int difficulty, int levels)
    {
        return string.Concat(Enumerable.Range(0, levels).Select(level => Solution(difficulty, level) + "tap GameLoadNextLevel\n"));
    }

    // A new progress folder whose player has beaten every beginner level in one earlier run
    public static string BeginnerBeaten()
    {
        // Built once per test process; each caller gets its own copy of the prefs, so no test sees
        // another's changes.
        if (beginnerBeaten == null)
            Run(beginnerBeaten = Folder(), "tap PlayGame\n" + Beat(0, 8));
        string folder = Folder();
        File.Copy(Path.Combine(beginnerBeaten, "PlayerPrefs.json"), Path.Combine(folder, "PlayerPrefs.json"));
        return folder;
    }

    private class Steps : TextReader
    {
        private Queue<object> steps;

        public Steps(IEnumerable<object> steps)
        {
            this.steps = new Queue<object>(steps);
        }

        public override string ReadLine()
        {
            // Checks run just before the next command is read, so they see the state after the
            // commands before them.
            while (steps.Count > 0 && steps.Peek() is Action check)
            {
                steps.Dequeue();
                check();
            }
            // Null ends the player's input.
            return steps.Count > 0 ? (string)steps.Dequeue() : null;
        }
    }
}
