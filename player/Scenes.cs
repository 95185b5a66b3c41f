/*
 * Builds the objects of a scene in code. Index 0 gets one object. Any other index runs BuildGame,
 * which makes one root object per manager, links the managers to each other, reads the level and
 * hint text and then calls one builder per group of screens. The static fields GFM, ui and board
 * are set along the way and read by later steps. Some arrays are made with null slots in BuildGame
 * and filled by BuildPanels, so the order of calls matters. Buttons are tk2dUIItem objects that
 * carry a method name and a target, and Fill uses reflection to put placeholders in named public
 * fields.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;

// Does what Unity's two scene files do: scene 0 holds FirstLevelScript; scene 1 holds every manager joined
// as its fields need, the screens and panels with their buttons, the board with its blocks, and blank
// placeholders for art and sound
public static class Scenes
{
    /// <summary>
    /// Set by BuildGame before any builder runs. Block reads GFM.GM from it, so blocks can only be
    /// made once the GameManager has been wired in.
    /// </summary>
    public static GameFlowManager GFM;
    /// <summary>
    /// Root of the screens and panels made below; it is set in BuildGame before the screen builders
    /// that parent to it.
    /// </summary>
    public static Transform ui;
    /// <summary>
    /// Set in BuildGameScreen; the red block is made under it and every dispenser gets it as
    /// blocksParent.
    /// </summary>
    public static Transform board;

    /// <summary>
    /// Only 0 is checked, so any other index, including an out-of-range one, builds the game scene.
    /// </summary>
    public static void Build(int index)
    {
        if (index == 0)
            new GameObject("FirstLevel", typeof(FirstLevelScript));
        else
            BuildGame();
    }

    private static void BuildGame()
    {
        // The camera sits at z -10, so the negative z offsets that InFront and Blocker give below
        // bring objects toward it.
        Make("Main Camera", null, 0, 0, typeof(Camera)).transform.localPosition = new Vector3(0, 0, -10f);
        // The chained assignments hand one instance to every field that needs it, e.g. the single
        // LevelFileManager goes to both GFM.LFM and LM.LFM.
        GFM = Manager<GameFlowManager>();
        GameManager GM = GFM.GM = Manager<GameManager>();
        LevelManager LM = GFM.LM = Manager<LevelManager>();
        LevelFileManager LFM = GFM.LFM = LM.LFM = Manager<LevelFileManager>();
        UIManager UIM = GFM.UIM = LM.UIM = Manager<UIManager>();
        AllRowsManager ARM = GFM.ARM = Manager<AllRowsManager>();
        HintsManager HM = GFM.HM = GM.HM = Manager<HintsManager>();
        ResolutionManager RM = GFM.RM = Manager<ResolutionManager>();
        AudioManager AM = GFM.AM = Manager<AudioManager>();
        LocalizationManager LcM = GFM.LcM = Manager<LocalizationManager>();
        ButtonsManager BM = Manager<ButtonsManager>();
        // Back-references are set only after every manager exists, since each chain needs all the
        // instances it names.
        GM.GFM = HM.GFM = ARM.GFM = UIM.GFM = LcM.GFM = AM.GFM = GFM;
        LM.GM = UIM.GM = BM.GM = Manager<SwipeManager>().GM = GM;
        UIM.LM = BM.LM = LM;
        BM.UIM = UIM;
        BM.HM = HM;
        BM.AM = AM;
        // Both texts are read from Assets/Resources beside the executable. File.ReadAllText throws
        // if a file is missing, which stops the build before any screen is made. The level text
        // must be loaded before BuildLevelSelection counts levels from it.
        LFM.allTheLevels = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", "Levels.txt"));
        LFM.allTheHints = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", "Hints.txt"));
        BuildAudio(AM);

        GFM.splashScreen = Make("splashScreen", null);
        Fill(GFM, GFM.splashScreen.transform, "splashScreenBg", "splashScreenSpr");
        ui = Make("UI", null).transform;
        UIM.menuBg = Make("menuBg", ui, 0, 0, typeof(tk2dSprite));
        Fill(UIM, ui, "gameBg", "fullScreenBlocker");
        // fullScreenBlocker was just made by Fill; Blocker moves it to z -9 and gives it its
        // collider.
        Blocker(UIM.fullScreenBlocker, -9f);
        // Every button made with this target names its method in its onClick string; the level
        // buttons are the only ones that target themselves instead.
        GameObject button = BM.gameObject;

        UIM.mainMenu = Make("mainMenu", ui);
        UIM.menuLogo = Make("menuLogo", UIM.mainMenu.transform, 0, 4f).transform;
        UIM.menuButtons = Make("menuButtons", UIM.mainMenu.transform, 0, -2f).transform;
        RM.mainMenuLogo = UIM.menuLogo.gameObject;
        RM.mainMenuButtons = UIM.menuButtons.gameObject;
        // Label adds a text named label under the button and returns that text, so only the label
        // is kept here, not the button.
        LcM.UI_play = Label(Button(UIM.menuButtons, "PlayGame", button, 0, 2f));
        LcM.UI_levels = Label(Button(UIM.menuButtons, "LoadDifficultySelection", button, 0, 0));
        LcM.UI_options = Label(Button(UIM.menuButtons, "LoadOptions", button, 0, -2f));

        UIM.options = Make("options", ui);
        UIM.optionsButtons = Make("optionsButtons", UIM.options.transform).transform;
        UIM.optionsPanel = Make("optionsPanel", UIM.options.transform).transform;
        RM.btnSounds = Button(UIM.optionsButtons, "SoundsTrigger", button, 0, 5f);
        RM.btnMusic = Button(UIM.optionsButtons, "MusicTrigger", button, 0, 2f);
        RM.btnLanguage = Button(UIM.optionsButtons, "LoadLanguageSelection", button, 0, -1f);
        RM.btnAbout = Button(UIM.optionsButtons, "LoadInstructions", button, 0, -4f);
        // Inactive holder for texts that must exist in the localization arrays without being
        // shown; they go in the third slot.
        Transform unplaced = Make("unplaced", ui).transform;
        unplaced.gameObject.SetActive(false);
        // Slot 1 stays null until BuildPanels puts the pause menu's labels there, so BuildPanels
        // must run after this; the same holds for the two state-text arrays below.
        LcM.UI_sounds = new[] { Label(RM.btnSounds), null, Text(unplaced, "UI_sounds") };
        LcM.UI_music = new[] { Label(RM.btnMusic), null, Text(unplaced, "UI_music") };
        UIM.soundTexts = new[] { Text(RM.btnSounds.transform, "soundState"), null };
        UIM.musicTexts = new[] { Text(RM.btnMusic.transform, "musicState"), null };
        LcM.UI_language = Label(RM.btnLanguage);
        LcM.UI_about = Label(RM.btnAbout);
        Button(UIM.optionsPanel, "LoadMainMenu", button, 0, -8f);

        UIM.language = Make("language", ui);
        UIM.languageButtons = Make("languageButtons", UIM.language.transform).transform;
        UIM.languagePanel = Make("languagePanel", UIM.language.transform).transform;
        // Six language buttons in two columns at x -2.5 and 2.5 and three rows at y 4, 0 and -4.
        RM.enLang = Button(UIM.languageButtons, "LoadEN", button, -2.5f, 4f).transform;
        RM.deLang = Button(UIM.languageButtons, "LoadDE", button, 2.5f, 4f).transform;
        RM.esLang = Button(UIM.languageButtons, "LoadES", button, -2.5f, 0).transform;
        RM.frLang = Button(UIM.languageButtons, "LoadFR", button, 2.5f, 0).transform;
        RM.itLang = Button(UIM.languageButtons, "LoadIT", button, -2.5f, -4f).transform;
        RM.ptLang = Button(UIM.languageButtons, "LoadBrPT", button, 2.5f, -4f).transform;
        Button(UIM.languagePanel, "LoadOptions", button, 0, -8f);

        UIM.instructions = Make("instructions", ui);
        UIM.allAboutStuff = Make("allAboutStuff", UIM.instructions.transform).transform;
        UIM.aboutPanel = Make("aboutPanel", UIM.instructions.transform).transform;
        RM.aboutLogo = Make("aboutLogo", UIM.allAboutStuff, 0, 4f);
        RM.aboutStuff = Make("aboutStuff", UIM.allAboutStuff);
        // Slot 0 is left for the pause screen's instructions text, which BuildPanels adds.
        LcM.UI_instructions = new TextMeshPro[] { null, Text(RM.aboutStuff.transform, "UI_instructions") };
        Button(UIM.aboutPanel, "LoadOptions", button, 0, -8f);

        BuildDifficultySelection(UIM, RM, LcM, button);
        BuildLevelSelection(UIM, RM, ARM, GFM, button);
        BuildGameScreen(UIM, RM, LcM, LM, GM, button);
        BuildPanels(UIM, LcM, button);
    }

    private static void BuildAudio(AudioManager AM)
    {
        AudioSource[] sources = Enumerable.Range(0, 6).Select(i => Make("audioSource_" + i, AM.transform, 0, 0, typeof(AudioSource)).GetComponent<AudioSource>()).ToArray();
        AM.musicSource = sources[0];
        AM.soundSource1 = sources[1];
        AM.soundSource2 = sources[2];
        AM.soundSource3 = sources[3];
        AM.soundSource4 = sources[4];
        AM.buttonsSource = sources[5];
        AM.audioClips = Enumerable.Range(0, 10).Select(i => new AudioClip { name = "clip_" + i, length = 0.5f }).ToArray();
        AM.musicSource.clip = new AudioClip { name = "music", length = 60f };
        AM.buttonsSource.clip = AM.audioClips[0];
    }

    private static void BuildDifficultySelection(UIManager UIM, ResolutionManager RM, LocalizationManager LcM, GameObject button)
    {
        UIM.difficultySelection = Make("difficultySelection", ui);
        UIM.difficultyButtons = Make("difficultyButtons", UIM.difficultySelection.transform).transform;
        UIM.difficultyPanel = Make("difficultyPanel", UIM.difficultySelection.transform).transform;
        GameObject[] buttons = new GameObject[7];
        for (int i = 0; i < 7; i++)
        {
            // Integer division pairs the buttons by height: i 0 gives y 5, i 1 and 2 give 2, i 3
            // and 4 give -1, and i 5 and 6 give -4. Each tier's unlocked button and its locked
            // counterpart therefore share one place.
            float y = 5f - 3f * ((i + 1) / 2);
            // Even i above 0 makes a plain object with no click handler, named lockedDifficulty_1
            // to _3. The rest are buttons calling LoadLevelSelection, named diff_0 to diff_3 from
            // (i + 1) / 2; e.g. i 5 gives diff_3.
            buttons[i] = i % 2 == 0 && i > 0 ? Make("lockedDifficulty_" + (i / 2), UIM.difficultyButtons, 0, y) : Button(UIM.difficultyButtons, "LoadLevelSelection", button, 0, y, "diff_" + ((i + 1) / 2));
            // The tag copies the name, so the difficulty buttons are tagged diff_0 to diff_3 and
            // the locked objects lockedDifficulty_1 to _3.
            buttons[i].tag = buttons[i].name;
        }
        RM.difficultySelectionButtons = buttons;
        // Odd indexes hold the unlocked tiers and even ones above 0 the locked tiers; beginner has
        // only index 0.
        UIM.intermediateUnlocked = buttons[1];
        UIM.intermediateLocked = buttons[2];
        UIM.advancedUnlocked = buttons[3];
        UIM.advancedLocked = buttons[4];
        UIM.expertUnlocked = buttons[5];
        UIM.expertLocked = buttons[6];
        LcM.UI_begginer = new[] { Label(buttons[0]) };
        LcM.UI_intermediate = new[] { Label(buttons[1]), Label(buttons[2]) };
        LcM.UI_advanced = new[] { Label(buttons[3]), Label(buttons[4]) };
        LcM.UI_expert = new[] { Label(buttons[5]), Label(buttons[6]) };
        // Each locked object gets its own UI_locked text, in the order intermediate, advanced,
        // expert.
        LcM.UI_locked = new[] { Text(buttons[2].transform, "UI_locked"), Text(buttons[4].transform, "UI_locked"), Text(buttons[6].transform, "UI_locked") };
        UIM.begginerStars = Text(buttons[0].transform, "stars");
        UIM.intermediateStars = Text(buttons[1].transform, "stars");
        UIM.advancedStars = Text(buttons[3].transform, "stars");
        UIM.expertStars = Text(buttons[5].transform, "stars");
        // Sprites gives each unlocked button two blank sprite children.
        UIM.beginnerSpr = Sprites(buttons[0]);
        UIM.intermediateSpr = Sprites(buttons[1]);
        UIM.advancedSpr = Sprites(buttons[3]);
        UIM.expertSpr = Sprites(buttons[5]);
        Button(UIM.difficultyPanel, "LoadMainMenu", button, 0, -8f);
    }

    private static void BuildLevelSelection(UIManager UIM, ResolutionManager RM, AllRowsManager ARM, GameFlowManager GFM, GameObject button)
    {
        UIM.levelSelection = Make("levelSelection", ui);
        UIM.levelsUpperPanel = Make("levelsUpperPanel", UIM.levelSelection.transform, 0, 8f).transform;
        UIM.levelsScroll = Make("levelsScroll", UIM.levelSelection.transform).transform;
        UIM.levelsBottomPanel = Make("levelsBottomPanel", UIM.levelSelection.transform, 0, -8f).transform;
        ARM.textDifficulty = Text(UIM.levelsUpperPanel, "textDifficulty");
        ARM.textStars = Text(UIM.levelsUpperPanel, "textStars");
        RM.scrollableArea = Make("scrollableArea", UIM.levelsScroll, -5f, 4f, typeof(BoxCollider), typeof(tk2dUIScrollableArea), typeof(LevelScrollScript));
        GFM.LSS = RM.scrollableArea.GetComponent<LevelScrollScript>();
        GFM.LSS.scrollArea = RM.scrollableArea.GetComponent<tk2dUIScrollableArea>();
        // For each first character 0 to 3, counts the space-separated entries of the level text
        // that start with it, takes the largest count and divides by four buttons per row. Counts
        // 40, 36, 40 and 30 give 10 rows, and a remainder is dropped, so 42 also gives 10. Entries
        // starting with anything else are not counted, and a text with none gives 0 rows.
        int rows = new[] { "0", "1", "2", "3" }.Max(d => GFM.LFM.allTheLevels.Split(' ').Count(level => level.StartsWith(d))) / 4;
        ARM.rows = new LevelRow[rows];
        for (int r = 0; r < rows; r++)
        {
            // Row r sits at x 5, which cancels the scroll area's x of -5, and 2.4 lower per row;
            // InFront then moves it one unit toward the camera.
            ARM.rows[r] = InFront(Make("row_" + r, RM.scrollableArea.transform, 5f, -2.4f * r, typeof(LevelRow)), -1f).GetComponent<LevelRow>();
            ARM.rows[r].fourButtons = new LevelSelectionButton[4];
            for (int i = 0; i < 4; i++)
            {
                // Names run from Level_1 on, row by row, so row 2, column 3 gives Level_12. x
                // steps by 2.4 from -3.6 to 3.6, centring the four buttons.
                GameObject level = Make("Level_" + (r * 4 + i + 1), ARM.rows[r].transform, -3.6f + 2.4f * i, 0, typeof(LevelSelectionButton), typeof(BoxCollider), typeof(tk2dUIItem));
                LevelSelectionButton levelButton = ARM.rows[r].fourButtons[i] = level.GetComponent<LevelSelectionButton>();
                levelButton.GFM = GFM;
                levelButton.coll = level.GetComponent<BoxCollider>();
                // Unlike the other buttons, each level button names LoadLevel with its own object
                // as target.
                level.GetComponent<tk2dUIItem>().target = level;
                level.GetComponent<tk2dUIItem>().onClick = "LoadLevel";
                // starsParent must be filled first, since the next line puts activeStars under its
                // transform.
                Fill(levelButton, level.transform, "buttonSprite", "levelIdText", "starsParent");
                Fill(levelButton, levelButton.starsParent.transform, "activeStars");
            }
        }
        Button(UIM.levelsBottomPanel, "LoadDifficultySelection", button);
    }

    private static void BuildGameScreen(UIManager UIM, ResolutionManager RM, LocalizationManager LcM, LevelManager LM, GameManager GM, GameObject button)
    {
        // The game screen object is stored both as UIM.game and as GFM.GameField.
        UIM.game = GFM.GameField = Make("game", ui);
        Transform top = Make("topBar", UIM.game.transform, 0, 7.5f).transform;
        Transform bottom = Make("bottomBar", UIM.game.transform, 0, -8f).transform;
        Fill(UIM, top, "levelID", "levelDifficulty", "targetMoves", "bestMoves", "actMoves", "gameStars");
        LcM.UI_move = Text(top, "UI_move");
        LcM.UI_target = new[] { Text(top, "UI_target") };
        LcM.UI_best = new[] { Text(top, "UI_best") };
        // These three buttons also get a sprite added afterwards, and UIM keeps those sprites.
        UIM.hintBtn = Button(bottom, "StartHint", button, -3f, 0);
        UIM.undoBtn = Button(bottom, "UndoMove", button, -1f, 0);
        UIM.restartBtn = Button(bottom, "GameRestartLevel", button, 1f, 0);
        UIM.hintBtnSprite = UIM.hintBtn.AddComponent<tk2dSprite>();
        UIM.undoBtnSprite = UIM.undoBtn.AddComponent<tk2dSprite>();
        UIM.restartBtnSprite = UIM.restartBtn.AddComponent<tk2dSprite>();
        UIM.hintsText = Text(UIM.hintBtn.transform, "hintsText");
        Button(top, "GamePause", button, 4f, 1f);
        Button(bottom, "GameLoadPrevBtn", button, -4f, -1.5f);
        Button(bottom, "GameLoadNextBtn", button, 4f, -1.5f);

        RM.gameArea = Make("gameArea", UIM.game.transform, 0, -0.85f);
        // The board is offset to -3.7, -3.8 inside gameArea, which itself sits 0.85 below the game
        // screen's centre.
        board = Make("board", RM.gameArea.transform, -3.7f, -3.8f).transform;
        // The red block is horizontal and two cells long, and is hidden at once.
        LM.redBlock = Block("redBlock", board, true, 2);
        LM.redBlock.SetActive(false);
        LM.blockDispensers = new BlocksDispenser[4];
        // One dispenser per kind, from kind % 2 and kind < 2: kind 0 is horizontal with length 2,
        // 1 vertical with length 2, 2 horizontal with length 3 and 3 vertical with length 3.
        for (int kind = 0; kind < 4; kind++)
        {
            // Dispensers hang under the LevelManager's object, and each keeps its hidden block
            // template as its own child, while blocksParent points to the board.
            BlocksDispenser dispenser = LM.blockDispensers[kind] = Make("dispenser_" + kind, LM.transform, 0, 0, typeof(BlocksDispenser)).GetComponent<BlocksDispenser>();
            dispenser.GM = GM;
            dispenser.blocksParent = board;
            dispenser.blockPrefab = Block("block", dispenser.transform, kind % 2 == 0, kind < 2 ? 2 : 3);
            dispenser.blockPrefab.SetActive(false);
        }
    }

    private static void BuildPanels(UIManager UIM, LocalizationManager LcM, GameObject button)
    {
        UIM.gameWon = Make("gameWon", ui);
        // The background sits at z -5 and the panel at -6, one unit nearer the camera, so the
        // panel lies in front of its background's collider; the later panels repeat this.
        UIM.gameWonBg = Blocker(Make("gameWonBg", UIM.gameWon.transform), -5f);
        UIM.gameWonPanel = InFront(Make("gameWonPanel", UIM.gameWon.transform), -6f);
        LcM.UI_levelWon = Text(UIM.gameWonPanel.transform, "UI_levelWon");
        Fill(UIM, UIM.gameWonPanel.transform, "gameWon_txt", "solvedIn_txt", "target_txt", "best_txt", "activeStars", "particles");
        Button(UIM.gameWonPanel.transform, "GameToLevels", button, -3f, -4f);
        Button(UIM.gameWonPanel.transform, "GameReloadLevel", button, 0, -4f);
        Button(UIM.gameWonPanel.transform, "GameLoadNextLevel", button, 3f, -4f);
        // One unit nearer the camera than the panel's buttons, which sit at the panel's own depth,
        // so its collider lies over them.
        UIM.buttonsBlocker = Blocker(Make("buttonsBlocker", UIM.gameWonPanel.transform), -1f);

        UIM.gamePause = Make("gamePause", ui);
        UIM.gamePauseBg = Blocker(Make("gamePauseBg", UIM.gamePause.transform), -5f);
        UIM.gamePausePanel = InFront(Make("gamePausePanel", UIM.gamePause.transform), -6f);
        LcM.UI_gamepaused = Text(UIM.gamePausePanel.transform, "UI_gamepaused");
        UIM.gamePauseButtons = Make("gamePauseButtons", UIM.gamePause.transform);
        // The pause buttons hang under a child moved to -6, the same depth as the pause panel.
        Transform pauseButtons = InFront(Make("front", UIM.gamePauseButtons.transform), -6f).transform;
        Button(pauseButtons, "GameUnpause", button, 0, 5f);
        GameObject sounds = Button(pauseButtons, "SoundsTrigger", button, -2f, 3f);
        GameObject music = Button(pauseButtons, "MusicTrigger", button, 2f, 3f);
        // These fill slot 1, left null in BuildGame, with the pause menu's sound and music labels
        // and state texts; the options screen's are in slot 0.
        LcM.UI_sounds[1] = Label(sounds);
        LcM.UI_music[1] = Label(music);
        UIM.soundTexts[1] = Text(sounds.transform, "soundState");
        UIM.musicTexts[1] = Text(music.transform, "musicState");
        LcM.UI_instructionsWord = Label(Button(pauseButtons, "PauseShowInstructions", button, 0, 1f));
        LcM.UI_pauseHome = Label(Button(pauseButtons, "PauseToMenu", button, 0, -1f));
        // This button also names GameUnpause for onDown, so it carries one method name for press
        // and another for click.
        Button(pauseButtons, "GameToLevels", button, 0, -3f).GetComponent<tk2dUIItem>().onDown = "GameUnpause";
        UIM.gamePauseInstructionsText = Make("gamePauseInstructionsText", UIM.gamePause.transform);
        // Fills the slot 0 left in BuildGame.
        LcM.UI_instructions[0] = Text(UIM.gamePauseInstructionsText.transform, "UI_instructions");
        InFront(Button(UIM.gamePauseInstructionsText.transform, "GameUnpause", button, 0, -6f), -6f);

        UIM.gameQuit = Make("gameQuit", ui);
        UIM.gameQuitBg = Blocker(Make("gameQuitBg", UIM.gameQuit.transform), -5f);
        UIM.gameQuitPanel = InFront(Make("gameQuitPanel", UIM.gameQuit.transform), -6f);
        LcM.UI_quit = Text(UIM.gameQuitPanel.transform, "UI_quit");
        LcM.UI_reallyQuit = Text(UIM.gameQuitPanel.transform, "UI_reallyQuit");
        Button(UIM.gameQuitPanel.transform, "GameQuitQuit", button, -2f, -2f);
        Button(UIM.gameQuitPanel.transform, "GameUnquit", button, 2f, -2f);

        // Unlike the other panels, the rate-us panel is stored as a Transform, and its texts sit
        // directly on it.
        UIM.gameRateUs = Make("gameRateUs", ui).transform;
        Blocker(Make("gameRateUsBg", UIM.gameRateUs), -5f);
        LcM.UI_rateUs = Text(UIM.gameRateUs, "UI_rateUs");
        LcM.UI_pleaseRateUs = Text(UIM.gameRateUs, "UI_pleaseRateUs");
        UIM.rateUsStars = Make("rateUsStars", UIM.gameRateUs, 0, -1.4f).transform;
        UIM.rateUsVisibleStars = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // Five star buttons, Star_1 to Star_5, each calling RateStarClicked, at x -3 to 3 in
            // steps of 1.5; each gets a blank visibleStar sprite child.
            GameObject star = InFront(Button(UIM.rateUsStars, "RateStarClicked", button, -3f + 1.5f * i, 0, "Star_" + (i + 1)), -6f);
            UIM.rateUsVisibleStars[i] = Make("visibleStar", star.transform, 0, 0, typeof(tk2dSprite));
        }
        // txtThankYou is placed at x -8, at the same height as the stars.
        UIM.txtThankYou = Make("txtThankYou", UIM.gameRateUs, -8f, -1.4f).transform;
        LcM.UI_thankYou = Text(UIM.txtThankYou, "UI_thankYou");
        // rateUsBlocker is made by Fill and then turned into a blocker at z -8.
        Fill(UIM, UIM.gameRateUs, "rateUsBlocker");
        Blocker(UIM.rateUsBlocker, -8f);
        // The close button sits at 4, 4 and is scaled to 0.6.
        UIM.rateUsClose = InFront(Button(UIM.gameRateUs, "RateClose", button, 4f, 4f), -6f).transform;
        UIM.rateUsClose.localScale = Vector3.one * 0.6f;
    }

    /// <summary>
    /// Gives the block one collider over all its cells. Cells are 1.5 apart, and the origin is the
    /// centre of the first cell, with horizontal blocks extending right and vertical ones down. For
    /// a horizontal block of length 3, reach is 1.5, so the box is centred at x 1.5 and is 4.5
    /// wide, spanning -0.75 to 3.75. GFM.GM must already be set.
    /// </summary>
    private static GameObject Block(string tag, Transform parent, bool horizontal, int length)
    {
        GameObject block = Make(tag, parent, 0, 0, typeof(Blocks), typeof(BoxCollider));
        block.tag = tag;
        Blocks blocks = block.GetComponent<Blocks>();
        blocks.GM = GFM.GM;
        blocks.rotation = horizontal;
        blocks.length = length;
        BoxCollider box = block.GetComponent<BoxCollider>();
        float reach = 0.75f * (length - 1);
        box.center = horizontal ? new Vector3(reach, 0) : new Vector3(0, -reach);
        box.size = horizontal ? new Vector3(1.5f * length, 1.5f, 1f) : new Vector3(1.5f, 1.5f * length, 1f);
        return block;
    }

    private static T Manager<T>() where T : Component
    {
        // Each manager gets its own root object named after its type.
        return Make(typeof(T).Name, null, 0, 0, typeof(T)).GetComponent<T>();
    }

    private static GameObject Make(string name, Transform parent, float x = 0, float y = 0, params Type[] types)
    {
        // x and y are local and z starts at 0; Blocker and InFront set the depth afterwards. A
        // null parent leaves the object at the root.
        GameObject made = new GameObject(name, types);
        made.transform.parent = parent;
        made.transform.localPosition = new Vector3(x, y);
        return made;
    }

    // A panel's background and the blockers stop the finger from reaching what lies behind them
    private static GameObject Blocker(GameObject blocker, float z)
    {
        // Replaces the whole local position, so x and y go back to 0 and only z is kept, whereas
        // InFront adds to the position. The collider is 11 by 30.
        blocker.transform.localPosition = new Vector3(0, 0, z);
        blocker.AddComponent<BoxCollider>().size = new Vector3(11f, 30f, 1f);
        return blocker;
    }

    private static GameObject InFront(GameObject made, float z)
    {
        // Adds z to the current position, keeping the x and y that Make placed.
        made.transform.localPosition += new Vector3(0, 0, z);
        return made;
    }

    private static GameObject Button(Transform parent, string method, GameObject target, float x = 0, float y = 0, string name = null)
    {
        // The object takes the method's name unless a name is given, as the difficulty and star
        // buttons do.
        GameObject button = Make(name ?? method, parent, x, y, typeof(BoxCollider), typeof(tk2dUIItem));
        button.GetComponent<tk2dUIItem>().target = target;
        button.GetComponent<tk2dUIItem>().onClick = method;
        return button;
    }

    private static TextMeshPro Text(Transform parent, string name)
    {
        // Texts get a RectTransform in place of a plain Transform.
        return Make(name, parent, 0, 0, typeof(RectTransform), typeof(TextMeshPro)).GetComponent<TextMeshPro>();
    }

    private static TextMeshPro Label(GameObject button)
    {
        return Text(button.transform, "label");
    }

    private static tk2dSprite[] Sprites(GameObject owner)
    {
        // Both sprites sit at the owner's origin, named sprite_0 and sprite_1.
        return new[] { Make("sprite_0", owner.transform, 0, 0, typeof(tk2dSprite)).GetComponent<tk2dSprite>(), Make("sprite_1", owner.transform, 0, 0, typeof(tk2dSprite)).GetComponent<tk2dSprite>() };
    }

    // As Unity's scene loading fills a component's plain fields: a placeholder under parent for each named
    // field (GameObjects and Transforms with a blank sprite, texts, sprites, particles; arrays of three)
    private static void Fill(Component component, Transform parent, params string[] fields)
    {
        foreach (string field in fields)
        {
            // GetField finds only public fields. A name with no such field leaves info null, and
            // the next line throws a NullReferenceException.
            FieldInfo info = component.GetType().GetField(field);
            Type type = info.FieldType.IsArray ? info.FieldType.GetElementType() : info.FieldType;
            Func<int, object> placeholder = i => Placeholder(type, field + (info.FieldType.IsArray ? "_" + i : ""), parent);
            // Arrays always get three elements, named after the field with _0 to _2 appended; a
            // single field gets one placeholder named after the field.
            if (info.FieldType.IsArray)
            {
                Array array = Array.CreateInstance(type, 3);
                for (int i = 0; i < 3; i++)
                    array.SetValue(placeholder(i), i);
                info.SetValue(component, array);
            }
            else
                info.SetValue(component, placeholder(0));
        }
    }

    private static object Placeholder(Type type, string name, Transform parent)
    {
        if (type == typeof(TextMeshPro))
            return Text(parent, name);
        // A non-text placeholder is a new object with a blank tk2dSprite, or with a ParticleSystem
        // for a particle field.
        GameObject made = Make(name, parent, 0, 0, type == typeof(ParticleSystem) ? typeof(ParticleSystem) : typeof(tk2dSprite));
        if (type == typeof(GameObject))
            return made;
        if (type == typeof(Transform))
            return made.transform;
        // Any other field type receives the sprite component, so the field must accept a
        // tk2dSprite or SetValue in Fill throws.
        return type == typeof(ParticleSystem) ? made.GetComponent<ParticleSystem>() : (object)made.GetComponent<tk2dSprite>();
    }
}
