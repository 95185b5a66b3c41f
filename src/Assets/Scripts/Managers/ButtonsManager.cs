/*
 * Routes UI button presses to the game's managers. Most handlers first play the click through
 * AudioManager, then either start a UIManager transition coroutine on this component, or reset
 * level state through LevelManager and GameManager before loading another level. Menu handlers
 * pick their transition by checking which panel is active in the hierarchy, so one button can act
 * as forward or back navigation. In-game handlers check the hint state and several GameManager
 * flags to decide whether an action is allowed and which screen follows. The handlers use the
 * manager references without null checks, so each must be assigned in the Inspector.
 */
using UnityEngine;

public class ButtonsManager : MonoBehaviour
{

    #region variables

    /// <summary>
    /// Scene references used by the handlers. UIManager coroutines are started on this component,
    /// so they stop if this object is deactivated.
    /// </summary>
    [Header("Managers")]
    public GameManager GM;
    public LevelManager LM;
    public UIManager UIM;
    public HintsManager HM;
    public AudioManager AM;

    #endregion

    #region Fake mono

    #region main methods

    #region menu

    //main menu buttons triggers

    public void PlayGame()
    {
        AM.PlayButtonSound();
        GM.GFM.LoadLastUnlockedLevel();
    }

    /// <summary>
    /// Acts as a back button: it returns to the main menu from options or from difficulty
    /// selection. If neither panel is active, only the click sound plays.
    /// </summary>
    public void LoadMainMenu()
    {
        AM.PlayButtonSound();

        if (UIM.options.activeInHierarchy)
        {
            StartCoroutine(UIM.ShowMenuFromOptions());
        }
        else if(UIM.difficultySelection.activeInHierarchy)
        {
            StartCoroutine(UIM.ShowMenuFromDiff());
        }
    }

    /// <summary>
    /// Opens difficulty selection forward from the main menu or back from level selection. From any
    /// other state, including a call from GameLoadNextLevel, it switches at once without a
    /// coroutine.
    /// </summary>
    public void LoadDifficultySelection()
    {
        AM.PlayButtonSound();

        if (UIM.mainMenu.activeInHierarchy)
        {
            StartCoroutine(UIM.ShowDiffSelectionFromMenu());
        }
        else if(UIM.levelSelection.activeInHierarchy)
        {
            StartCoroutine(UIM.ShowDiffFromLevels());
        }
        else
        {
            UIM.LoadDifficultySelectionScreen();
        }
    }

    /// <summary>
    /// Options is reached forward from the main menu, or back from the language and instructions
    /// panels, which are closed by passing false.
    /// </summary>
    public void LoadOptions()
    {
        AM.PlayButtonSound();

        if (UIM.mainMenu.activeInHierarchy)
            StartCoroutine(UIM.ShowOptionsFromMenu());
        else if (UIM.language.activeInHierarchy)
            StartCoroutine(UIM.ShowLanguageSelection(false));
        else if (UIM.instructions.activeInHierarchy)
            StartCoroutine(UIM.ShowAboutStuff(false));
        
    }

    /// <summary>
    /// Passing true opens the panel. The language buttons below and LoadOptions pass false to close
    /// it.
    /// </summary>
    public void LoadLanguageSelection()
    {
        AM.PlayButtonSound();

        StartCoroutine(UIM.ShowLanguageSelection(true));
    }

    public void LoadInstructions()
    {
        AM.PlayButtonSound();

        StartCoroutine(UIM.ShowAboutStuff(true));
    }

    /// <summary>
    /// Button tags that map to LM.levelDifficulty values 0 to 3.
    /// </summary>
    private const string begginer = "diff_0";
    private const string intermediate = "diff_1";
    private const string advanced = "diff_2";
    private const string expert = "diff_3";

    /// <summary>
    /// Reads the pressed button's tag, e.g. tag "diff_2" sets levelDifficulty to 2. An unmatched
    /// tag leaves the previous difficulty unchanged, yet the level-selection transition still runs.
    /// </summary>
    public void LoadLevelSelection(tk2dUIItem button)
    {
        AM.PlayButtonSound();

        switch (button.gameObject.tag)
        {
            case begginer:
                LM.levelDifficulty = 0;
                break;
            case intermediate:
                LM.levelDifficulty = 1;
                break;
            case advanced:
                LM.levelDifficulty = 2;
                break;
            case expert:
                LM.levelDifficulty = 3;
                break;
            default:
                break;
        }

        StartCoroutine(UIM.LoadLevelSelectionFromDiff());
        
    }

    public void LoadLevelSelectionFromGame()
    {
        AM.PlayButtonSound();

        StartCoroutine(UIM.LoadLevelSelectionScreen());
    }

    public void LoadGameScreen()
    {
        AM.PlayButtonSound();

        UIM.LoadGameScreen();
    }

    /// <summary>
    /// Each language button passes its own index (1 here, up to 6 in LoadBrPT) to LcM, then closes
    /// the language panel the same way LoadOptions does.
    /// </summary>
    public void LoadEN()
    {
        AM.PlayButtonSound();

        GM.GFM.LcM.ChangeLanguageTo(1);
        StartCoroutine(UIM.ShowLanguageSelection(false));
    }

    public void LoadDE()
    {
        AM.PlayButtonSound();

        GM.GFM.LcM.ChangeLanguageTo(2);
        StartCoroutine(UIM.ShowLanguageSelection(false));
    }

    public void LoadES()
    {
        AM.PlayButtonSound();

        GM.GFM.LcM.ChangeLanguageTo(3);
        StartCoroutine(UIM.ShowLanguageSelection(false));
    }

    public void LoadFR()
    {
        AM.PlayButtonSound();

        GM.GFM.LcM.ChangeLanguageTo(4);
        StartCoroutine(UIM.ShowLanguageSelection(false));
    }

    public void LoadIT()
    {
        AM.PlayButtonSound();

        GM.GFM.LcM.ChangeLanguageTo(5);
        StartCoroutine(UIM.ShowLanguageSelection(false));
    }

    public void LoadBrPT()
    {
        AM.PlayButtonSound();

        GM.GFM.LcM.ChangeLanguageTo(6);
        StartCoroutine(UIM.ShowLanguageSelection(false));
    }

    #endregion

    #region game

    //triggers for the in-game btns

    public void StartHint()
    {
        AM.PlayButtonSound();
        // The hint coroutine receives the difficulty and level id currently held by LevelManager.
        StartCoroutine(HM.StartHint(LM.levelDifficulty, LM.levelID));
    }

    public void UndoMove()
    {
        AM.PlayButtonSound();
        // Undo is ignored while a hint is enabled, though the click sound still plays.
        if(!GM.HM.enabledHint)
            GM.UndoMove();
    }

    public void GameToLevels()
    {
        AM.PlayButtonSound();
        // Both coroutines are only started here, so the two resets below run before either
        // coroutine passes its first yield.
        StartCoroutine(UIM.HideGameWon());
        StartCoroutine(UIM.LoadLevelSelectionScreen());
        LM.ResetGame();
        GM.ResetStateOfLevel();
    }

    public void GameRestartLevel()
    {
        // Restart is blocked while a hint is enabled. It returns before the click sound, so the
        // press is silent.
        if (GM.GFM.HM.enabledHint)
            return;

        AM.PlayButtonSound();
        LM.ResetGame();
        GM.ResetStateOfLevel();
        GM.GFM.ReloadLevel();
    }

    public void GameLoadPrevBtn()
    {
        AM.PlayButtonSound();
        GM.GFM.LoadPrevFromBtn();
    }

    public void GameLoadNextBtn()
    {
        AM.PlayButtonSound();
        GM.GFM.LoadNextFromBtn();
    }

    public void GameLoadNextLevel()
    {
        AM.PlayButtonSound();
        StartCoroutine(UIM.HideGameWon());
        // loadNextMode takes priority: the level state is reset, the game goes to difficulty
        // selection, which plays the click again, and the flag is cleared afterwards.
        if (LM.loadNextMode)
        {
            LM.ResetGame();
            GM.ResetStateOfLevel();
            LoadDifficultySelection();
            LM.loadNextMode = false;
        }
        else if (!GM.GFM.rateShowed && GM.GFM.showRateUsInThisSession && GM.GFM.levelsWon % 2 == 0 && !GM.GFM.wasInShop)
        {
            // Reached only when the rate prompt hasn't been shown, is allowed this session, the
            // shop wasn't visited and levelsWon is even. E.g. 4 wins shows the prompt instead of
            // loading a level, while 3 wins falls through to the next level.
            UIM.ShowRateUs(true, false);
        }
        else
        {
            // Same reset pair as the other exits, applied before GM.GFM loads the next level.
            LM.ResetGame();
            GM.ResetStateOfLevel();
            GM.GFM.LoadNextLevel();
        }

    }

    public void GameReloadLevel()
    {
        AM.PlayButtonSound();
        StartCoroutine(UIM.HideGameWon());
        LM.ResetGame();
        GM.ResetStateOfLevel();
        GM.GFM.ReloadLevel();
    }

    public void GamePause()
    {
        AM.PlayButtonSound();
        UIM.PauseGame(true);
    }

    public void PauseShowInstructions()
    {
        // Ignored, without sound, when instructions are already visible.
        if (!UIM.visibleInstructions)
        {
            AM.PlayButtonSound();
            UIM.ShowInstructions(true);
        } 
    }

    public void GameUnpause()
    {
        // Doubles as back from the instructions. While they are visible it closes them only if
        // canGoBackFromInstructions is set, and otherwise does nothing. When they are not visible
        // it unpauses.
        if (UIM.visibleInstructions)
        {
            if (UIM.canGoBackFromInstructions)
            {
                AM.PlayButtonSound();
                UIM.ShowInstructions(false);
            }
        }
        else
        {
            AM.PlayButtonSound();
            UIM.PauseGame(false);
        }
    }
    
    public void GameUnquit()
    {
        AM.PlayButtonSound();
        // QuitGame(false) dismisses the quit prompt; GameQuitQuit below exits through GM.GFM
        // instead.
        UIM.QuitGame(false);
    }

    public void GameQuitQuit()
    {
        AM.PlayButtonSound();
        GM.GFM.ExitApplication();
    }


    public void PauseToMenu()
    {
        AM.PlayButtonSound();
        // Clears the pause first, then resets level state and leaves the game for the main menu.
        UIM.PauseGame(false);
        LM.ResetGame();
        GM.ResetStateOfLevel();
        UIM.LoadMainMenuFromGame();
    }

    #endregion

    #region options

    public void MusicTrigger()
    {
        AM.PlayButtonSound();
        UIM.MusicTrigger();
    }

    public void SoundsTrigger()
    {
        AM.PlayButtonSound();
        UIM.SoundsTrigger();
    }

    #endregion

    #region rate

    public void RateClose()
    {
        AM.PlayButtonSound();
        // Closes the rating prompt with the reverse flag pair of the (true, false) call in
        // GameLoadNextLevel.
        UIM.ShowRateUs(false, true);
    }

    public void RateStarClicked(tk2dUIItem item)
    {
        AM.PlayButtonSound();
        // Star objects must be named "Star_1" to "Star_5", and the digit becomes the star count.
        // Any other name does nothing beyond the click sound.
        switch (item.gameObject.name)
        {
            case "Star_1":
                UIM.ShowRateUsStars(1);
                break;
            case "Star_2":
                UIM.ShowRateUsStars(2);
                break;
            case "Star_3":
                UIM.ShowRateUsStars(3);
                break;
            case "Star_4":
                UIM.ShowRateUsStars(4);
                break;
            case "Star_5":
                UIM.ShowRateUsStars(5);
                break;
            default:
                break;
        }
    }

    #endregion

    #endregion

    #endregion

}
