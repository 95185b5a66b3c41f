/*
 * Drives the game end to end. Each test hands Play.Run a progress folder, new or copied, and a
 * script of taps, drags, keys, waits, focus changes and shows, sometimes with checks run between
 * commands. It then asserts on the printed screens, Play.Saved, PlayerPrefs and the managers under
 * Play.GFM. Runs given the same folder share the PlayerPrefs.json inside it, so a later run starts
 * from the progress, settings and session count left by earlier ones.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One test a job of the game, each driven through the player's scene with the player's own commands
public class JobTests
{
    /// <summary>
    /// Lifts block C one cell to clear row 3, then slides R to the edge: a two-move win of the
    /// first beginner level. Substring(13) cuts exactly the opening tap line.
    /// </summary>
    private const string Level1Solved = "tap PlayGame\ndrag 3 3 3 4\ndrag 1 3 4 3\n";

    [Fact]
    public void BootPicksQualityAndFrameRateFromTheDeviceThenLoadsTheGame()
    {
        // Graphics memory is a launch argument; 128 gives texture limit 1 at 30 frames a second,
        // and the menu still loads.
        Assert.Contains("[PlayGame]", Play.Run(Play.Folder(), new[] { "--graphics-memory", "128" }, "show"));
        Assert.Equal((1, 30), (QualitySettings.masterTextureLimit, Application.targetFrameRate));
        Play.Run(Play.Folder(), new[] { "--graphics-memory", "256" });
        // At 256 the processor count decides, so the expected pair is computed on the machine
        // running the test.
        Assert.Equal(SystemInfo.processorCount > 2 ? (0, 60) : (1, 30), (QualitySettings.masterTextureLimit, Application.targetFrameRate));
        Play.Run(Play.Folder());
        Assert.Equal((0, 60), (QualitySettings.masterTextureLimit, Application.targetFrameRate));
    }

    [Fact]
    public void StartUpReadsTheGameAndShowsTheStartMenuInTheSystemLanguage()
    {
        string folder = Play.Folder();
        // The UI culture is process-wide, so it is reset to invariant after the runs to keep it
        // out of later tests.
        CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
        string shown = Play.Run(folder, "show");
        CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
        string again = Play.Run(folder, "show");
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;

        Assert.Equal("== mainMenu ==\n  [PlayGame] Spielen\n  [LoadDifficultySelection] Level\n  [LoadOptions] Optionen\n", shown.Substring(shown.IndexOf("== ")));
        // This run shares the folder and still shows German under a French culture, so the first
        // start's language is kept.
        Assert.Contains("[PlayGame] Spielen", again);
        Assert.False(Play.GFM.splashScreen.activeSelf);
        Assert.Equal(8, LevelFileManager.expertLevels.Count);
        Assert.Equal(8, LevelFileManager.expertHints.Count);
        Assert.Equal(8, Play.Saved.expertLevelsSave.Count);
        Assert.True(Play.GFM.AM.musicSource.isPlaying && !Play.GFM.AM.soundSource1.mute);
    }

    [Fact]
    public void PlayOpensTheLastUnlockedLevel()
    {
        // All eight beginner levels are won in the copied progress, so Play opens the first
        // intermediate level, the newest unlocked.
        Assert.Contains("levelID: 1\n  levelDifficulty: Intermediate", Play.Run(Play.BeginnerBeaten(), "tap PlayGame\nshow"));
    }

    [Fact]
    public void DifficultySelectionShowsLockedDifficultiesAndStarTotals()
    {
        // A locked difficulty has no button, so tapping diff_1 only prints a notice and the next
        // tap still acts on the same screen.
        Play.Run(Play.Folder(), "tap LoadDifficultySelection\nshow",
            (Action)(() => Assert.StartsWith("== difficultySelection ==\n  [diff_0] Beginner 0/24\n  lockedDifficulty_1: Intermediate\n  UI_locked: Locked", Play.Shown())),
            "tap diff_1\ntap LoadMainMenu\nshow", (Action)(() => Assert.Contains("nothing to tap: diff_1\n== mainMenu ==", Play.Printed())));
        // Once beginner is beaten, intermediate opens with none of its 24 stars and expert, index
        // 2, stays locked.
        Play.Run(Play.BeginnerBeaten(), "tap LoadDifficultySelection\nshow", (Action)(() => Assert.Contains("[diff_0] Beginner 24/24\n  [diff_1] Intermediate 0/24\n  lockedDifficulty_2", Play.Shown())));
        Assert.Equal(80, Play.GFM.UIM.beginnerSpr[0].spriteId);
        Assert.Equal(3, Play.GFM.UIM.intermediateSpr[0].spriteId);
    }

    [Fact]
    public void LevelSelectionShowsEachLevelsStateAndStars()
    {
        string folder = Play.Folder();
        // Lifting C and putting it back costs two moves and leaves the board as it was, so level 1
        // is won in four moves instead of two.
        string detour = "drag 3 3 3 4\ndrag 3 4 3 3\n";
        // Four moves give level 1 two stars and level 2, solved by its hint, three: 5 in total,
        // with level 3 open but unplayed.
        string levels = "textStars: 5 / 24\n  [Level_1] 1 2 stars\n  [Level_2] 2 3 stars\n  [Level_3] 3 0 stars\n  [Level_4] 4 locked";
        string shown = Play.Run(folder, "tap PlayGame\n" + detour + Play.Solution(0, 0) + "tap GameLoadNextLevel\n" + Play.Solution(0, 1) + "tap GameToLevels\nshow\ntap LoadDifficultySelection\nshow");
        Assert.Contains(levels, shown);
        // Buttons are flattened row by row, four to a row, so the first four are levels 1 to 4.
        LevelSelectionButton[] buttons = Play.GFM.ARM.rows.SelectMany(row => row.fourButtons).ToArray();
        Assert.Equal(new[] { 7, 10, 5, 9 }, buttons.Take(4).Select(b => b.buttonSprite.spriteId));
        Assert.Equal(3 * 2.4f, Play.GFM.LSS.scrollArea.ContentLength, 3);
        Assert.EndsWith("== difficultySelection ==", shown.Trim().Split('\n').Last(l => l.StartsWith("==")));
        // Opening level 3 and leaving through pause changes nothing in the listing, so leaving
        // without a win stores no result.
        Assert.Contains(levels, Play.Run(folder, "tap LoadDifficultySelection\ntap diff_0\ntap Level_3\ntap GamePause\ntap GameToLevels\nshow"));
    }

    [Fact]
    public void ALevelOpensFromItsButtonButNotWhileLocked()
    {
        // Only level 1 is open in a new folder: Level_2 prints a notice and stays on the list,
        // then Level_1 opens the game.
        string shown = Play.Run(Play.Folder(), "tap LoadDifficultySelection\ntap diff_0\ntap Level_2\nshow\ntap Level_1\nshow");
        Assert.Contains("nothing to tap: Level_2\n== levelSelection ==", shown);
        Assert.Contains("levelID: 1", shown);
        Assert.True(Play.GFM.UIM.game.activeSelf && !Play.GFM.UIM.levelSelection.activeSelf);
    }

    [Fact]
    public void BlocksSlideOnlyAlongTheirAxisUpToBlocksAndEdges()
    {
        // Cells are column then row, row 5 printed first; C holds column 3 on rows 3 and 4. All
        // three first drags fail: R runs into C, C is pulled off its axis, C is pushed down. The
        // last overshoots the top, so C rises one cell.
        string shown = Play.Run(Play.Folder(), "tap PlayGame\ndrag 1 3 4 3\ndrag 3 3 5 3\ndrag 3 3 3 0\nshow\ndrag 3 3 3 7\nshow");
        Assert.Contains("actMoves: 0", shown);
        Assert.Contains("  A . . . . .\n  A B B C D D\n  E R R C . .", shown);
        Assert.Contains("actMoves: 1", shown);
        Assert.Contains("  A . . C . .\n  A B B C D D\n  E R R . . .", shown);
        // A drag that the system cancels, or that a second finger joins, ends as a lifted one does
        shown = Play.Run(Play.Folder(), "tap PlayGame", (Action)(() =>
        {
            Fingers(TouchPhase.Began, 3, 3);
            Fingers(TouchPhase.Moved, 3, 4);
            // The cancel comes after C has risen one cell; it still counts as a move and C stays
            // up.
            Fingers(TouchPhase.Canceled, 3, 4);
            Fingers(TouchPhase.Began, 1, 3);
            Fingers(TouchPhase.Moved, 2, 3);
            // A second finger touching down mid-drag ends it with R one cell right; the later lift
            // moves nothing more.
            Fingers(TouchPhase.Moved, 2, 3, TouchPhase.Began);
            Fingers(TouchPhase.Ended, 2, 3, TouchPhase.Ended);
        }), "drag 4 3 5 3\nshow");
        // The scripted drag grabs the empty cell (4, 3), so the count stays at 2.
        Assert.Contains("actMoves: 2", shown);
        Assert.Contains("  A . . C . .\n  A B B C D D\n  E . R R . .", shown);
    }

    // One frame of a finger on board cell (c, r), with other fingers on cell (0, 0)
    private static void Fingers(TouchPhase phase, int c, int r, params TouchPhase[] others)
    {
        Input.SetTouch(Program.CellOnScreen(c, r), phase);
        foreach (TouchPhase other in others)
            Input.AddTouch(Program.CellOnScreen(0, 0), other);
        PlayerLoop.Frame();
    }

    [Fact]
    public void WinningAwardsStarsSavesAndUnlocksTheNextLevel()
    {
        string shown = Play.Run(Play.Folder(), Level1Solved + "show");
        // Two moves against a target of 2 earn all three stars.
        Assert.Contains("== gameWon ==\n  UI_levelWon: Level completed!\n  solvedIn_txt: Solved in 2 moves\n  target_txt: Target: 2\n  best_txt: Best: 2\n  * activeStars_0\n  * activeStars_1\n  * activeStars_2", shown);
        // The save keeps 3 stars and 2 moves for level 1, unlocks level 2 and marks it the newest
        // unlocked.
        Assert.Equal((3, 2, 0, 2), (Play.Saved.beginnerLevelsSave[0].stars, Play.Saved.beginnerLevelsSave[0].moves, Play.Saved.beginnerLevelsSave[1].locked, Play.Saved.lastUnlockedBeginner));
        Play.Run(Play.Folder(), "tap PlayGame\n" + Play.Beat(0, 5));
        Assert.Equal(6, Play.Saved.numberOfHints);
    }

    [Fact]
    public void UndoTakesBackTheLastMoveButNotAWin()
    {
        // Undo does nothing at the start, restores the opening board after one move, and leaves
        // the won board and its count of 2 alone.
        string shown = Play.Run(Play.Folder(), "tap PlayGame\ntap UndoMove\ndrag 3 3 3 4\ntap UndoMove\nshow\ndrag 3 3 3 4\ndrag 1 3 4 3\ntap UndoMove\nshow");
        Assert.Contains("actMoves: 0\n", shown);
        Assert.Contains("  A . . . . .\n  A B B C D D\n  E R R C . .", shown);
        Assert.Contains("actMoves: 2\n", shown);
        Assert.Contains("  E . . . R R", shown);
    }

    [Fact]
    public void RestartAndReplayStartTheLevelAgain()
    {
        string shown = Play.Run(Play.Folder(), "tap PlayGame\ndrag 3 3 3 4\ntap GameRestartLevel\nshow\ndrag 3 3 3 4\ndrag 1 3 4 3\ntap GameReloadLevel\nshow");
        // Counting occurrences checks that both the mid-level restart and the reload from the won
        // screen print a fresh board with no moves.
        Assert.Equal(2, shown.Split("actMoves: 0\n").Length - 1);
        Assert.Equal(2, shown.Split("  E R R C . .").Length - 1);
        Assert.Contains("bestMoves: 2", shown);
        Assert.Equal(12, Play.GFM.GM.createdBlocks.Count);
    }

    [Fact]
    public void PreviousAndNextGoNoFurtherThanTheNewestUnlockedLevel()
    {
        // LM.levelID counts from 0. Next is refused while level 2 is locked; after the win Next
        // reaches it and Prev returns. Prev at level 1 stays, and Next twice stops at level 2.
        Play.Run(Play.Folder(), "tap PlayGame\ntap GameLoadNextBtn", (Action)(() => Assert.Equal(0, Play.GFM.LM.levelID)),
            Level1Solved.Substring(13) + "tap GameLoadNextLevel\ntap GameLoadPrevBtn", (Action)(() => Assert.Equal(0, Play.GFM.LM.levelID)),
            "tap GameLoadPrevBtn\ntap GameLoadNextBtn\ntap GameLoadNextBtn", (Action)(() => Assert.Equal(1, Play.GFM.LM.levelID)));
    }

    [Fact]
    public void AfterTheLastLevelOfADifficultyTheDifficultiesShow()
    {
        // Both ways into level 1, the Play button and the level button, must end alike after all
        // eight beginner wins.
        foreach (string opening in new[] { "tap LoadDifficultySelection\ntap LoadMainMenu\ntap PlayGame\n", "tap LoadDifficultySelection\ntap diff_0\ntap Level_1\n" })
        {
            // Next after the last beginner win shows the difficulty list instead of a level.
            Play.Run(Play.Folder(), opening + Play.Beat(0, 8) + "show", (Action)(() => Assert.StartsWith("== difficultySelection ==\n  [diff_0] Beginner 24/24\n  [diff_1]", Play.Shown())));
            Assert.Equal(1, Play.Saved.lastUnlockedIntermediate);
            Assert.False(Play.GFM.LM.loadNextMode);
        }
    }

    [Fact]
    public void AHintPlaysTheSolutionAndUsesAHint()
    {
        string folder = Play.Folder();
        // The hint plays both moves within the two-second wait, so the level ends won.
        Assert.Contains("solvedIn_txt: Solved in 2 moves", Play.Run(folder, "tap PlayGame\ntap StartHint\nwait 2\nshow"));
        Assert.Equal(4, Play.Saved.numberOfHints);
        // Written between runs, so the next run in this folder loads zero hints.
        PlayerPrefs.SetInt("numberOfHints", 0);
        PlayerPrefs.Save();
        string shown = Play.Run(folder, "tap PlayGame\ntap StartHint\nshow");
        // With no hints the button can't be tapped and shows 0, and the board stays untouched.
        Assert.Contains("nothing to tap: StartHint", shown);
        Assert.Contains("(StartHint) 0", shown);
        Assert.Contains("actMoves: 0", shown);
    }

    [Fact]
    public void PauseResumesShowsInstructionsAndLeavesTheLevel()
    {
        // Each check sees only what the commands before it printed, since Shown consumes the
        // output. Time stops while paused.
        Play.Run(Play.Folder(), "tap PlayGame\ntap GamePause\nshow", (Action)(() => Assert.Contains("== gamePause ==\n  UI_gamepaused: Game paused\n  [GameUnpause]", Play.Shown())),
            (Action)(() => Assert.Equal(0f, Time.timeScale)),
            "tap GameUnpause\nshow", (Action)(() => Assert.DoesNotContain("gamePause", Play.Shown())),
            "tap GamePause\ntap PauseShowInstructions\nshow", (Action)(() => Assert.Contains("UI_instructions: Slide the blocks", Play.Shown())),
            "tap GameUnpause\ntap PauseToMenu\nshow", (Action)(() => Assert.StartsWith("== mainMenu ==", Play.Shown())),
            "tap PlayGame\ntap GamePause\ntap GameToLevels\nshow", (Action)(() => Assert.StartsWith("== levelSelection ==", Play.Shown())));
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Play.GFM.GM.createdBlocks);
    }

    [Fact]
    public void MusicAndSoundsTurnOffAndStayOff()
    {
        string folder = Play.Folder();
        // Music off mutes and stops its source; sounds off mutes the effect sources.
        Assert.Contains("[SoundsTrigger] Sounds Off\n  [MusicTrigger] Music Off", Play.Run(folder, "tap LoadOptions\ntap MusicTrigger\ntap SoundsTrigger\nshow"));
        Assert.True(Play.GFM.AM.musicSource.mute && !Play.GFM.AM.musicSource.isPlaying && Play.GFM.AM.soundSource4.mute);
        // A second run in the folder keeps both off.
        Assert.Contains("[SoundsTrigger] Sounds Off\n  [MusicTrigger] Music Off", Play.Run(folder, "tap LoadOptions\nshow"));
        Assert.True(Play.GFM.AM.musicSource.mute && Play.GFM.AM.buttonsSource.mute);
    }

    [Fact]
    public void EachLanguageChangesEveryTextAndSizeAndIsKept()
    {
        string folder = Play.Folder();
        string[] buttons = { "LoadEN", "LoadDE", "LoadES", "LoadFR", "LoadIT", "LoadBrPT" };
        string[] codes = { "en", "de", "es", "fr", "it", "pt-BR" };
        // Buttons and codes share an order, and languageID runs from 1 in that order.
        for (int i = 0; i < 6; i++)
        {
            Play.Run(folder, "tap LoadOptions\ntap LoadLanguageSelection\ntap " + buttons[i]);
            // Substring(8) drops the 'PlayKey=' prefix of that language's resource line.
            string play = File.ReadLines(Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", "Language." + codes[i] + ".txt")).First(l => l.StartsWith("PlayKey=")).Substring(8);
            Assert.Equal((i + 1, play), (Play.GFM.LcM.languageID, Play.GFM.LcM.UI_play.text));
            Assert.True(Play.GFM.UIM.options.activeSelf);
        }
        Assert.Equal(6.3f, Play.GFM.LcM.UI_play.fontSize);
        // A new run in the folder starts in the last language chosen, Portuguese.
        Assert.Contains("[PlayGame] Jogar", Play.Run(folder, "show"));
        Assert.Equal("Jogar", Play.GFM.LcM.UI_play.text);
    }

    [Fact]
    public void AboutShowsHowToPlayAndGoesBack()
    {
        // LoadOptions goes back from instructions; the options screen ends with a back button
        // whose label is empty.
        string shown = Play.Run(Play.Folder(), "tap LoadOptions\ntap LoadInstructions\nshow\ntap LoadOptions\nshow");
        Assert.Contains("== instructions ==\n  UI_instructions: Slide the blocks", shown);
        Assert.EndsWith("[LoadMainMenu] \n", shown);
    }

    [Fact]
    public void RateUsThanksForFewStarsAndOpensTheStoreForMany()
    {
        string folder = Play.Folder();
        string twoWins = "tap LoadDifficultySelection\ntap diff_0\ntap Level_1\n" + Play.Solution(0, 0) + "tap GameLoadNextLevel\n" + Play.Solution(0, 1) + "tap GameLoadNextLevel\n";
        // A run with no commands still counts a session, so the next run is the second, which
        // offers rating.
        Play.Run(folder);
        // The rating panel appears on the way to level 3, and closing it continues to the level.
        Play.Run(folder, twoWins + "show", (Action)(() => Assert.Contains("== gameRateUs ==\n  UI_rateUs: Rate us", Play.Shown())),
            "tap RateClose\nshow", (Action)(() => Assert.Contains("levelID: 3", Play.Shown())));
        // Another empty run makes the next the fourth session, which offers rating again while
        // nothing is rated.
        Play.Run(folder);
        Assert.Contains("levelID: 3", Play.Run(folder, twoWins + "tap Star_2\nwait 1\nshow"));
        // Two stars store rated as 1 without sending the player to the store.
        Assert.Equal((1, false), (PlayerPrefs.GetInt("rated"), Play.GFM.wasInShop));
        // Deleting the preferences file resets rating and sessions, so the same two-run pattern
        // offers rating again.
        File.Delete(Path.Combine(folder, "PlayerPrefs.json"));
        Play.Run(folder);
        // Five stars open the store page; focus off and on mimic leaving for it and returning,
        // after which level 3 shows.
        string shown = Play.Run(folder, twoWins + "tap Star_5\nfocus off\nfocus on\nshow");
        Assert.Contains("OpenURL: market://details?id=", shown);
        Assert.Contains("levelID: 3", shown);
        Assert.True(Play.GFM.wasInShop);
    }

    [Fact]
    public void QuitAsksFirstThenSavesAndEnds()
    {
        string folder = Play.Folder();
        string shown = Play.Run(folder, "key escape\nshow\ntap GameUnquit\nshow\nkey escape\ntap GameQuitQuit\nshow");
        Assert.Contains("== gameQuit ==\n  UI_quit: Quit\n  UI_reallyQuit: Do you really want to quit?\n  [GameQuitQuit]", shown);
        // gameQuit appears once in all output: only the first show lists the dialog.
        Assert.Equal(1, shown.Split("gameQuit").Length - 1);
        Assert.True(Application.quitting);
        Assert.Contains("\"saveExists\":1", File.ReadAllText(Path.Combine(folder, "PlayerPrefs.json")));
    }

    [Fact]
    public void TheBackKeyLeavesEveryScreenAndPanel()
    {
        // The first check runs before any command and sets UIM, so the screen selectors have the
        // current run's manager.
        UIManager UIM = null;
        // Builds a check that the screen is active and centered at x = 0, naming it on failure.
        Action on(Func<GameObject> screen) => () =>
        {
            UIM = Play.GFM.UIM;
            Assert.True(screen().activeSelf && screen().transform.localPosition.x == 0, screen().name);
        };
        // Back steps one screen up from each menu screen. In a level it closes the instructions
        // panel, then the pause panel, which moves to x = -11 as time restarts; after the wait it
        // leaves to the level list. Three more presses reach the quit dialog, which the last press
        // moves off.
        Play.Run(Play.Folder(), (Action)(() => UIM = Play.GFM.UIM),
            "tap LoadOptions\ntap LoadLanguageSelection\nkey escape", on(() => UIM.options),
            "tap LoadInstructions\nkey escape", on(() => UIM.options),
            "key escape", on(() => UIM.mainMenu),
            "tap LoadDifficultySelection\ntap diff_0\nkey escape", on(() => UIM.difficultySelection),
            "key escape", on(() => UIM.mainMenu),
            "tap PlayGame\ntap GamePause\ntap PauseShowInstructions\nkey escape", on(() => UIM.gamePauseButtons),
            "key escape", (Action)(() => Assert.Equal((-11f, 1f), (UIM.gamePause.transform.localPosition.x, Time.timeScale))),
            "wait 1\nkey escape", on(() => UIM.levelSelection),
            "key escape\nkey escape\nkey escape", on(() => UIM.gameQuit),
            "key escape", (Action)(() => Assert.Equal(-11f, UIM.gameQuit.transform.localPosition.x)));
    }

    [Fact]
    public void LosingFocusOrPausingSilencesTheGameAndPausesALevel()
    {
        // Losing focus mutes music and effects; regaining it plays music again. An application
        // pause during a level opens the pause screen.
        Play.Run(Play.Folder(), "focus off", (Action)(() => Assert.True(Play.GFM.AM.musicSource.mute && Play.GFM.AM.soundSource1.mute)),
            "focus on", (Action)(() => Assert.True(!Play.GFM.AM.musicSource.mute && Play.GFM.AM.musicSource.isPlaying)),
            "tap PlayGame\npause on\nshow", (Action)(() => Assert.Contains("== gamePause ==", Play.Shown())),
            "pause off\ntap GameUnpause", (Action)(() => Assert.False(Play.GFM.AM.soundSource2.mute)));
    }

    [Fact]
    public void ProgressIsKeptBetweenRuns()
    {
        string folder = Play.Folder();
        // Wins level 1 in two moves, then lets the hint solve level 2 within the three-second
        // wait, using one hint.
        Play.Run(folder, Level1Solved + "tap GameLoadNextLevel\ntap StartHint\nwait 3");
        string shown = Play.Run(folder, "tap LoadDifficultySelection\ntap diff_0\nshow\ntap Level_3\nshow");
        // A second run reads back both three-star wins, 6 of 24, with level 3 open and the hint
        // button showing 4.
        Assert.Contains("textStars: 6 / 24\n  [Level_1] 1 3 stars\n  [Level_2] 2 3 stars\n  [Level_3] 3 0 stars\n  [Level_4] 4 locked", shown);
        Assert.Contains("[StartHint] 4", shown);
    }

    [Fact]
    public void TheLayoutFitsEachScreenSize()
    {
        (string screen, float gameScale, float visibleArea, float scrollY)[] layouts =
        {
            ("480x800", 1f, 0f, 4.8f), ("240x400", 0.65f, 6f, 3f), ("320x480", 0.8f, 8f, 4f), ("768x1024", 0.65f, 6f, 3f), ("640x960", 0.8f, 8f, 3.9f), ("720x1280", 1f, 0f, 4f)
        };
        foreach ((string screen, float gameScale, float visibleArea, float scrollY) in layouts)
        {
            // The first 28 characters reach past the first drag, and that move registers at every
            // size, so drags land on the board at each scale.
            Play.Run(Play.Folder(), new[] { "--screen", screen }, Level1Solved.Substring(0, 28));
            GameObject scroll = Play.GFM.RM.scrollableArea;
            Assert.Equal((gameScale, visibleArea, scrollY), (Play.GFM.GM.gameFieldScale, scroll.GetComponent<tk2dUIScrollableArea>().VisibleAreaLength, scroll.transform.localPosition.y));
            Assert.Equal(1, Play.GFM.GM.actualMoves);
        }
    }

    [Fact]
    public void SoundEffectsSpreadOverTheFourSources()
    {
        Play.Run(Play.Folder(), "tap PlayGame", (Action)(() =>
        {
            AudioManager AM = Play.GFM.AM;
            // Five plays of one clip leave it on all four sources.
            for (int i = 0; i < 5; i++)
                AM.PlayAudioClip(3);
            Assert.All(new[] { AM.soundSource1, AM.soundSource2, AM.soundSource3, AM.soundSource4 }, s => Assert.Same(AM.audioClips[3], s.clip));
            AM.PlayAudioClip(8);
            Assert.Equal((AM.audioClips[8], 0.75f), (AM.soundSource1.clip, AM.soundSource1.volume));
            AM.soundSource2.enabled = false;
            AM.PlayAudioClip(5);
            Assert.NotSame(AM.audioClips[5], AM.soundSource1.clip);
        }));
    }

    [Fact]
    public void LevelAndHintStringsReadBackAsBuilt()
    {
        // grid[x, y] takes column then row with row 5 at the top, as the board commands do.
        int[,] grid = new int[6, 6];
        grid[1, 3] = 9;
        grid[3, 4] = 2;
        Level level = new Level(grid, 2, 1);
        // The string runs from the top row down, left to right, one digit a cell: grid[3, 4] sits
        // at 3 + 6 × (5 − 4) = 9 and grid[1, 3] at 1 + 6 × 2 = 13.
        Assert.Equal("000000000200090000000000000000000000", level.stringOfGameBlocks);
        // Prefix 102 reads back as difficulty 1 and a three-star target of 2 ahead of a size-6
        // board.
        Level read = new Level("102" + level.stringOfGameBlocks);
        Assert.Equal((1, 2, 6, 9, 2), (read.levelDifficulty, read.movesForThreeStars, read.sizeOfTheLevel, read.gameBlocks[1, 3], read.gameBlocks[3, 4]));
        // Each move becomes four digits, two-digit block id, direction, count: (9, 0, 1) gives
        // 0901 and (19, 3, 3) gives 1933.
        Hints hint = new Hints(1, new System.Collections.Generic.List<MovesHistory> { new MovesHistory(9, 0, 1), new MovesHistory(19, 3, 3) });
        Hints back = new Hints("1" + hint.stringOfMoves);
        // The string is already built before this call, and calling it again does not double it.
        hint.CreateHintString();
        Assert.Equal(("09011933", "09011933"), (hint.stringOfMoves, back.stringOfMoves));
        Assert.Equal((19, 3, 3), (back.moves[1].id, back.moves[1].direction, back.moves[1].numberOfMoves));
        Hints one = new Hints("10901");
        Assert.Equal((9, 0, 1, "0901"), (one.moves[0].id, one.moves[0].direction, one.moves[0].numberOfMoves, one.stringOfMoves));
    }
}
