/*
 * Checks the rules the job tests lean on: star scoring, upgrading an older save, when rating is
 * offered, and stopping a hint. Tests chain runs in one folder and write PlayerPrefs between runs
 * to set up stored states.
 */
using System;
using UnityEngine;
using Xunit;

// The rules and error paths that the jobs rest on
public class RuleTests
{
    private const string Detour = "drag 3 3 3 4\ndrag 3 4 3 3\n";
    private const string Solution = "drag 3 3 3 4\ndrag 1 3 4 3\n";

    [Fact]
    public void StarsFollowTheMovesAndTheSavedBestOnlyImproves()
    {
        // Six moves earn one star. A later two-move win raises level 1 to 3 stars, and a four-move
        // win earns 2 in play but leaves the saved 3 stars, best of 2 and total of 3.
        Play.Run(Play.Folder(), "tap PlayGame\n" + Detour + Detour + Solution,
            (Action)(() => Assert.Equal((1, 6, 1), (Play.Saved.beginnerLevelsSave[0].stars, Play.Saved.beginnerLevelsSave[0].moves, Play.Saved.totalBeginnerStars))),
            "tap GameReloadLevel\n" + Solution + "tap GameReloadLevel\n" + Detour + Solution,
            (Action)(() => Assert.Equal((2, 3, 2, 3), (Play.GFM.GM.stars, Play.Saved.beginnerLevelsSave[0].stars, Play.Saved.beginnerLevelsSave[0].moves, Play.Saved.totalBeginnerStars))));
    }

    [Fact]
    public void AnOlderSaveGetsEveryLevelAndItsStarTotalsAgain()
    {
        string folder = Play.Folder();
        Play.Run(folder, "tap PlayGame\n" + Solution);
        // Stores a three-level beginner list and a total of 9; the next run grows the list to
        // eight, with level 8 locked, and recounts the total as 3.
        PlayerPrefs.SetString("beginnerLevelsSave_stars", "3,0,2");
        PlayerPrefs.SetString("beginnerLevelsSave_moves", "2,0,4");
        PlayerPrefs.SetString("beginnerLevelsSave_locked", "0,0,0");
        PlayerPrefs.SetInt("totalBeginnerStars", 9);
        PlayerPrefs.SetInt("firstRun", 4);
        PlayerPrefs.Save();
        Play.Run(folder);
        Assert.Equal((8, 1, 3), (Play.Saved.beginnerLevelsSave.Count, Play.Saved.beginnerLevelsSave[7].locked, Play.Saved.totalBeginnerStars));
        // Afterwards a stored 9 is read as it stands, so the recount happens only on the upgrade
        // run.
        PlayerPrefs.SetInt("totalBeginnerStars", 9);
        PlayerPrefs.Save();
        Play.Run(folder);
        Assert.Equal(9, Play.Saved.totalBeginnerStars);
    }

    [Fact]
    public void RateUsIsOfferedEverySecondSessionUntilRatedThenEveryTwentieth()
    {
        string folder = Play.Folder();
        bool[] offered = new bool[4];
        for (int session = 0; session < 4; session++)
        {
            Play.Run(folder);
            offered[session] = Play.GFM.showRateUsInThisSession;
            // After the second session, rating is marked done and the counter set to 18, so the
            // next runs are sessions 19 and 20 and only the 20th offers rating.
            if (session == 1)
            {
                PlayerPrefs.SetInt("rated", 1);
                PlayerPrefs.SetInt("gameSession", 18);
                PlayerPrefs.Save();
            }
        }
        Assert.Equal(new[] { false, true, false, true }, offered);
    }

    [Fact]
    public void LeavingTheLevelStopsAPlayingHint()
    {
        // Leaving through pause mid-hint stops it: no blocks remain and 5 hints are left;
        // reopening level 8 and waiting leaves it unplayed.
        Play.Run(Play.BeginnerBeaten(), "tap LoadDifficultySelection\ntap diff_0\ntap Level_8\ntap StartHint\ntap GamePause\ntap PauseToMenu\nwait 5",
            (Action)(() => Assert.Equal((false, 0, 5), (Play.GFM.HM.enabledHint, Play.GFM.GM.createdBlocks.Count, Play.Saved.numberOfHints))),
            "tap LoadDifficultySelection\ntap diff_0\ntap Level_8\nwait 5", (Action)(() => Assert.Equal(0, Play.GFM.GM.actualMoves)));
    }
}
