/*
 * Parses two space-separated strings, allTheLevels and allTheHints, into static Level and Hints
 * lists, one per difficulty, which other scripts read by index. The first character of each token,
 * '0' to '3', chooses its list. FirstStart and Init both run the same parse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelFileManager : MonoBehaviour
{
    // Object levels from file that will be taken during the game
    [Header("Levels lists")]
    public static List<Level> begginerLevels = new List<Level>();

    public static List<Level> intermedLevels = new List<Level>();
    public static List<Level> advancedLevels = new List<Level>();
    public static List<Level> expertLevels = new List<Level>();

    [Header("Hints lists")]
    public static List<Hints> begginerHints = new List<Hints>();

    public static List<Hints> intermedHints = new List<Hints>();
    public static List<Hints> advancedHints = new List<Hints>();
    public static List<Hints> expertHints = new List<Hints>();

    public string allTheLevels;
    public string allTheHints;

    private string[] levelStrings;
    private string[] hintStrings;

    public void FirstStart()
    {
        LoadLevelsFiles();
    }

    public void Init()
    {
        LoadLevelsFiles();
    }

    private void LoadLevelsFiles()
    {
        // If either source string is empty, nothing is parsed and the lists keep whatever they
        // already hold.
        if (this.allTheLevels == string.Empty || this.allTheHints == string.Empty)
        {
            Debug.Log("Somethings fucky");
            return;
        }

        levelStrings = this.allTheLevels.Split(' ');
        hintStrings = this.allTheHints.Split(' ');

        // The loop stops before the last token, so that token is never parsed. Each call appends
        // to the static lists without clearing them, so parsing twice adds every level again.
        for (int i = 0; i < levelStrings.Length-1; i++)
        {
            // The whole token, leading difficulty digit included, is passed to the Level
            // constructor.
            if (levelStrings[i][0] == '0' || levelStrings[i][0] == 0)
            {
                begginerLevels.Add(new Level(levelStrings[i]));
            }
            if (levelStrings[i][0] == '1' || levelStrings[i][0] == 1)
            {
                intermedLevels.Add(new Level(levelStrings[i]));
            }
            if (levelStrings[i][0] == '2' || levelStrings[i][0] == 2)
            {
                advancedLevels.Add(new Level(levelStrings[i]));
            }
            if (levelStrings[i][0] == '3' || levelStrings[i][0] == 3)
            {
                expertLevels.Add(new Level(levelStrings[i]));
            }
        }

        // Hints follow the same first-character rule and the same skipped last token.
        for (int i = 0; i < hintStrings.Length-1; i++)
        {
            if (hintStrings[i][0] == '0' || hintStrings[i][0] == 0)
            {
                begginerHints.Add(new Hints(hintStrings[i]));
            }
            if (hintStrings[i][0] == '1' || hintStrings[i][0] == 1)
            {
                intermedHints.Add(new Hints(hintStrings[i]));
            }
            if (hintStrings[i][0] == '2' || hintStrings[i][0] == 2)
            {
                advancedHints.Add(new Hints(hintStrings[i]));
            }
            if (hintStrings[i][0] == '3' || hintStrings[i][0] == 3)
            {
                expertHints.Add(new Hints(hintStrings[i]));
            }
        }
    }


    /// <summary>
    /// Joins Application.persistentDataPath and the file name with "/", and logs the result before
    /// returning it.
    /// </summary>
    public static string GetPath(string file)
    {
        Debug.Log(Application.persistentDataPath + "/" + file);
        return Application.persistentDataPath + "/" + file;
    }
}
