/*
 * Drives the game's interface: it switches a fixed set of screen GameObjects and slides their
 * parts with Tween coroutines. Most menu transitions follow one pattern. They turn on
 * fullScreenBlocker, place the incoming parts off-screen and start the moves. After about half a
 * second they switch off the outgoing screen, put each moved Transform back at its rest position,
 * clear GM.HM.enabledHint and drop the blocker. The in-game overlays (pause, quit, rate-us, level
 * won) wait at x = -11, slide to the centre, leave to x = 11 and snap back to -11; pause, quit and
 * rate-us also set Time.timeScale. Init must run before any overlay is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;



/// <summary>
/// Apart from the pause and rate-us flags below, the class keeps no state of its own; what is on
/// screen is read back from the scene objects and from the linked managers.
/// </summary>
public class UIManager : MonoBehaviour {
	
	#region Variables

    /// <summary>
    /// menuBg sits behind the menu screens and gameBg behind the game; menuBg's tk2dSprite colour
    /// is faded to transparent during transitions and set back to white once they end.
    /// </summary>
    [Header("Backgrounds")]
    public GameObject menuBg;
    public GameObject gameBg;
    /// <summary>
    /// Turned on at the start of every animated menu transition and off again at its end, so it
    /// covers the whole time the parts are moving.
    /// </summary>
    public GameObject fullScreenBlocker;
    [Header("Screens")]
    public GameObject mainMenu;
    public GameObject difficultySelection;
    public GameObject levelSelection;
    public GameObject game;
    public GameObject options;
    public GameObject language;
    public GameObject instructions;

    [Header("Main menu stuff")]
    public Transform menuLogo;
    public Transform menuButtons;

    [Header("Options stuff")]
    public Transform optionsButtons;
    public Transform optionsPanel;
    /// <summary>
    /// Language and about lists slide in horizontally from 20 units right; the panels are hidden
    /// while their screen leaves.
    /// </summary>
    public Transform languageButtons;
    public Transform allAboutStuff;
    public Transform languagePanel;
    public Transform aboutPanel;

    [Header("Difficulty selection stuff")]
    public Transform difficultyButtons;
    public Transform difficultyPanel;

    [Header("Levels selection stuff")]
    public Transform levelsUpperPanel;
    public Transform levelsScroll;
    public Transform levelsBottomPanel;

    [Header("Music stuff")]
    public TextMeshPro[] musicTexts;
    public TextMeshPro[] soundTexts;

    [Header("Difficulty selection buttons")]
    public GameObject intermediateUnlocked;
    public GameObject intermediateLocked;
    public GameObject advancedUnlocked;
    public GameObject advancedLocked;
    public GameObject expertUnlocked;
    public GameObject expertLocked;

    [Header("Difficulty selection sprites")]
    public tk2dSprite[] beginnerSpr;
    public tk2dSprite[] intermediateSpr;
    public tk2dSprite[] advancedSpr;
    public tk2dSprite[] expertSpr;

    [Header("Difficulty selection stars")]
    public TextMeshPro begginerStars;
    public TextMeshPro intermediateStars;
    public TextMeshPro advancedStars;
    public TextMeshPro expertStars;

    [Header("Ingame UI")]
    public TextMeshPro levelID;
    public TextMeshPro levelDifficulty;
    public TextMeshPro targetMoves;
    public TextMeshPro bestMoves;
    public TextMeshPro actMoves;
	/// <summary>
	/// Star slots at the top of the game screen; SetIngameTexts hides the first three and shows as
	/// many as the stars passed in.
	/// </summary>
	public GameObject[] gameStars;

    /// <summary>
    /// SetHintsCount and ToggleHint enable or disable these buttons through their BoxCollider and
    /// grey or whiten the matching sprite.
    /// </summary>
    public TextMeshPro hintsText;
    public GameObject hintBtn;
    public tk2dSprite hintBtnSprite;
    public GameObject undoBtn;
    public tk2dSprite undoBtnSprite;
    public GameObject restartBtn;
    public tk2dSprite restartBtnSprite;

    [Header("Game won")]
    public GameObject gameWon;
    public GameObject gameWonBg;
    public GameObject gameWonPanel;
    /// <summary>
    /// ShowOneStar uses the same index for activeStars and particles, so both need matching order
    /// and an entry for each star that can be earned.
    /// </summary>
    public GameObject[] activeStars;

    public ParticleSystem[] particles;

    public TextMeshPro gameWon_txt;
    public TextMeshPro solvedIn_txt;
    public TextMeshPro target_txt;
    public TextMeshPro best_txt;

    /// <summary>
    /// On for the whole star reveal in ShowGameWon and off after the last star.
    /// </summary>
    public GameObject buttonsBlocker;

    [Header("Pause")]
    public GameObject gamePause;
    public GameObject gamePauseBg;
    public GameObject gamePausePanel;
    public GameObject gamePauseButtons;
    public GameObject gamePauseInstructionsText;
    /// <summary>
    /// True while the pause overlay shows instructions. It is set before the slide starts when
    /// showing, and cleared only after the slide ends when hiding.
    /// </summary>
    public bool visibleInstructions;
    /// <summary>
    /// True only once the instructions have fully slid in; it is cleared at the very start of
    /// hiding.
    /// </summary>
    public bool canGoBackFromInstructions;

    [Header("Rate Us")]
    public Transform gameRateUs;
    public GameObject[] rateUsVisibleStars;
    public Transform rateUsStars;
    public Transform txtThankYou;
    public GameObject rateUsBlocker;
    public Transform rateUsClose;
    /// <summary>
    /// rateVisible stays true from the slide-in until HideRateUs finishes its reset. HIDING keeps
    /// repeated hide requests from starting a second HideRateUs and is cleared as its last step.
    /// </summary>
    public bool rateVisible;
    public bool HIDING;

    [Header("Quit")]
    public GameObject gameQuit;
    public GameObject gameQuitBg;
    public GameObject gameQuitPanel;

    [Header("Managers")]
    public LevelManager LM;
    public GameFlowManager GFM;
    public GameManager GM;

	
	#endregion

    #region PublicMethods
    /// <summary>
    /// Places each overlay at x -11 and makes it active, then switches instantly to the main menu.
    /// The show coroutines only tween their overlay to the centre and never activate or move it
    /// first, so this must run before any of them.
    /// </summary>
    public void Init()
    {
        gameWon.transform.localPosition = new Vector3(-11f, 0f);
        gameWon.SetActive(true);
        gamePause.transform.localPosition = new Vector3(-11f, 0f);
        gamePause.SetActive(true);
        gameQuit.transform.localPosition = new Vector3(-11f, 0f);
        gameQuit.SetActive(true);
        gameRateUs.localPosition = new Vector3(-11f, 0f);
        gameRateUs.gameObject.SetActive(true);

        LoadMainMenuScreen();
    }

    /// <summary>
    /// Intro animation. The logo starts 15 units above and the buttons 12 below, and after 0.75 s
    /// both tween with overshoot to the GFM.RM rest positions. Those rest positions are read first
    /// because the Transforms are overwritten just after. The blocker drops right after the tweens
    /// start, so input returns while they are still moving.
    /// </summary>
    public IEnumerator ShowStartMenu()
    {
        fullScreenBlocker.SetActive(true);
        Vector3 oldLogoPosition = GFM.RM.logoPosition;
        Vector3 oldBtnsPosition = GFM.RM.btnsPosition;
        menuLogo.localPosition = new Vector3(0, 15f, -0.5f);
        menuButtons.localPosition = new Vector3(0, -12f, -0.5f);
        yield return new WaitForSeconds(0.75f);
        StartCoroutine(Tween.MoveToLocalPositionWithOvershoot(menuLogo, oldLogoPosition, 50f, 0.6f));
        StartCoroutine(Tween.MoveToLocalPositionWithOvershoot(menuButtons, oldBtnsPosition, 50f, 0.6f));
        fullScreenBlocker.SetActive(false);
        yield return null;
    }


    public void LoadMainMenuFromGame()
    {
        // because we are getting back from the game then the logo is somewhere else
        menuLogo.localPosition = GFM.RM.logoPosition;
        menuButtons.localPosition = GFM.RM.btnsPosition;
        // LoadMainMenuScreen then switches screens instantly, with no animation.
        LoadMainMenuScreen();
    }

    /// <summary>
    /// Instant switch: the menu background and main menu go on, every other screen and the game
    /// background go off, and hint mode is cleared.
    /// </summary>
    public void LoadMainMenuScreen()
    {
        menuBg.SetActive(true);
        mainMenu.SetActive(true);
        gameBg.SetActive(false);
        difficultySelection.SetActive(false);
        levelSelection.SetActive(false);
        game.SetActive(false);
        options.SetActive(false);
        language.SetActive(false);
        instructions.SetActive(false);
        GM.HM.enabledHint = false;
    }

    /// <summary>
    /// Main menu to game. The logo and buttons slide 20 units up over 0.5 s while the game screen
    /// is already active underneath, then menuBg fades from opaque white to alpha 0. Its colour is
    /// set to white before the fade so the fade starts from full opacity, and again after menuBg is
    /// switched off so it is opaque when next shown. The logo and buttons end at the GFM.RM rest
    /// positions, not where they were before the slide.
    /// </summary>
    public IEnumerator LoadGameScreenFromMenu()
    {
        fullScreenBlocker.SetActive(true);
        game.SetActive(true);
        gameBg.SetActive(true);
        menuBg.GetComponent<tk2dSprite>().color = Color.white;
        Vector3 oldLogoPos = GFM.RM.logoPosition;
        Vector3 oldBtnsPos = GFM.RM.btnsPosition;
        // Only y changes and z is forced to -0.5: a logo at local y 3 is sent to y 23.
        Vector3 newLogoPos = new Vector3(0f, menuLogo.localPosition.y + 20f, -0.5f);
        Vector3 newBtnsPos = new Vector3(0f, menuButtons.localPosition.y + 20f, -0.5f);

        StartCoroutine(Tween.MoveToLocalPosition(menuLogo, newLogoPos, 0.5f));
        StartCoroutine(Tween.MoveToLocalPosition(menuButtons, newBtnsPos, 0.5f));
        yield return new WaitForSeconds(0.1f);
        // Only the fade is awaited; the two slides run alongside it and the short waits pad either
        // side.
        yield return StartCoroutine(Tween.ColorLerp(menuBg.GetComponent<tk2dSprite>(), Color.white, new Color(1,1,1,0f), 0.35f));
        yield return new WaitForSeconds(0.1f);
        mainMenu.SetActive(false);
        menuBg.SetActive(false);
        menuBg.GetComponent<tk2dSprite>().color = Color.white;
        menuLogo.localPosition = oldLogoPos;
        menuButtons.localPosition = oldBtnsPos;
        menuLogo.gameObject.SetActive(true);
        menuButtons.gameObject.SetActive(true);
        difficultySelection.SetActive(false);
        levelSelection.SetActive(false);
        options.SetActive(false);
        language.SetActive(false);
        instructions.SetActive(false);
        GM.HM.enabledHint = false;
        fullScreenBlocker.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// Level selection to game. The scroll slides 20 units right over 0.5 s; 0.05 s later the upper
    /// and bottom panels move to y 5 and y -5 over 0.25 s while menuBg fades out. Panel positions
    /// are saved first and written back after levelSelection is off, and the scroll goes back to
    /// the origin, so the screen is in place when it is next shown.
    /// </summary>
    public IEnumerator LoadGameScreenFromlevels()
    {
        fullScreenBlocker.SetActive(true);
        Vector3 panelUpperPos = levelsUpperPanel.localPosition;
        Vector3 panelBottomPos = levelsBottomPanel.localPosition;
        Vector3 newUpperPanelPos = new Vector3(levelsUpperPanel.localPosition.x, 5f, levelsUpperPanel.localPosition.z);
        Vector3 newBottomPanelPos = new Vector3(levelsBottomPanel.localPosition.x, -5f, levelsBottomPanel.localPosition.z);
        menuBg.GetComponent<tk2dSprite>().color = Color.white;
        game.SetActive(true);
        gameBg.SetActive(true);

        StartCoroutine(Tween.MoveToLocalPosition(levelsScroll, Vector3.right * 20f, 0.5f));
        yield return new WaitForSeconds(0.05f);
        StartCoroutine(Tween.MoveToLocalPosition(levelsUpperPanel, newUpperPanelPos, 0.25f));
        StartCoroutine(Tween.MoveToLocalPosition(levelsBottomPanel, newBottomPanelPos, 0.25f));
        StartCoroutine(Tween.ColorLerp(menuBg.GetComponent<tk2dSprite>(), Color.white, new Color(1, 1, 1, 0f), 0.35f));
        // The 0.05 s and 0.45 s waits add up to 0.5 s, the length of the longest tween, the
        // scroll's.
        yield return new WaitForSeconds(0.45f);
        levelSelection.SetActive(false);
        levelsBottomPanel.localPosition = panelBottomPos;
        levelsUpperPanel.localPosition = panelUpperPos;
        levelsScroll.localPosition = Vector3.zero;
        menuBg.GetComponent<tk2dSprite>().color = Color.white;
        menuBg.SetActive(false);
        mainMenu.SetActive(false);
        difficultySelection.SetActive(false);
        options.SetActive(false);
        language.SetActive(false);
        instructions.SetActive(false);
        GM.HM.enabledHint = false;
        fullScreenBlocker.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// Reverse of LoadGameScreenFromlevels. It first awaits the level list load for
    /// LM.levelDifficulty; values outside 0 to 3 load nothing and the animation still runs. The
    /// blocker goes on only after the load. The panels and scroll are placed at the outgoing
    /// offsets, menuBg is made transparent and turned on, and everything tweens back, the upper
    /// panel 0.05 s later. The saved rest positions are written again at the end.
    /// </summary>
    public IEnumerator ShowLevelsFromGame()
    {
        switch (LM.levelDifficulty)
        {
            case 0: yield return StartCoroutine(GFM.LoadBeginnerLevels()); break;
            case 1: yield return StartCoroutine(GFM.LoadIntermediateLevels()); break;
            case 2: yield return StartCoroutine(GFM.LoadAdvancedLevels()); break;
            case 3: yield return StartCoroutine(GFM.LoadExpertLevels()); break;
        }
        fullScreenBlocker.SetActive(true);
        Vector3 panelUpperPos = levelsUpperPanel.localPosition;
        Vector3 panelBottomPos = levelsBottomPanel.localPosition;
        levelsUpperPanel.localPosition = new Vector3(levelsUpperPanel.localPosition.x, 5f, levelsUpperPanel.localPosition.z);
        levelsBottomPanel.localPosition = new Vector3(levelsBottomPanel.localPosition.x, -5f, levelsBottomPanel.localPosition.z);
        levelsScroll.localPosition = Vector3.right * 20f;
        menuBg.GetComponent<tk2dSprite>().color = new Color(1,1,1,0);
        menuBg.SetActive(true);
        levelSelection.SetActive(true);
        levelsScroll.gameObject.SetActive(true);
        StartCoroutine(Tween.MoveToLocalPosition(levelsBottomPanel, panelBottomPos, 0.5f));
        StartCoroutine(Tween.MoveToLocalPosition(levelsScroll, Vector3.zero, 0.5f));
        StartCoroutine(Tween.ColorLerp(menuBg.GetComponent<tk2dSprite>(), new Color(1, 1, 1, 0f), Color.white, 0.35f));
        yield return new WaitForSeconds(0.05f);
        StartCoroutine(Tween.MoveToLocalPosition(levelsUpperPanel, panelUpperPos, 0.25f));
        yield return new WaitForSeconds(0.45f);
        game.SetActive(false);
        levelsBottomPanel.localPosition = panelBottomPos;
        levelsUpperPanel.localPosition = panelUpperPos;
        levelsScroll.localPosition = Vector3.zero;
        menuBg.GetComponent<tk2dSprite>().color = Color.white;
        options.SetActive(false);
        language.SetActive(false);
        instructions.SetActive(false);
        GM.HM.enabledHint = false;
        fullScreenBlocker.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// Main menu to options. The options parts rise from y -20 to the origin while the logo and
    /// buttons slide 20 units up. After 0.5 s the main menu is switched off and its parts are put
    /// back at the positions saved here. These are their current positions, not the GFM.RM values
    /// used on the way back.
    /// </summary>
    public IEnumerator ShowOptionsFromMenu()
    {
        fullScreenBlocker.SetActive(true);
        optionsButtons.localPosition = new Vector3(0f, -20f);
        optionsPanel.localPosition = new Vector3(0f, -20f);
        options.SetActive(true);
        Vector3 oldLogoPos = menuLogo.localPosition;
        Vector3 oldBtnsPos = menuButtons.localPosition;
        Vector3 newLogoPos = new Vector3(0f, menuLogo.localPosition.y + 20f);
        Vector3 newBtnsPos = new Vector3(0f, menuButtons.localPosition.y + 20f);
        StartCoroutine(Tween.MoveToLocalPosition(menuLogo, newLogoPos, 0.5f));
        StartCoroutine(Tween.MoveToLocalPosition(menuButtons, newBtnsPos, 0.5f));
        StartCoroutine(Tween.MoveToLocalPosition(optionsButtons, Vector3.zero, 0.5f));
        StartCoroutine(Tween.MoveToLocalPosition(optionsPanel, Vector3.zero, 0.5f));
        yield return new WaitForSeconds(0.5f);
        mainMenu.SetActive(false);
        menuLogo.localPosition = oldLogoPos;
        menuButtons.localPosition = oldBtnsPos;
        difficultySelection.SetActive(false);
        levelSelection.SetActive(false);
        game.SetActive(false);
        language.SetActive(false);
        instructions.SetActive(false);
        GM.HM.enabledHint = false;
        fullScreenBlocker.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// Reverse of ShowOptionsFromMenu. The logo and buttons start 20 units above their current
    /// local y and tween to the GFM.RM rest positions, while the options parts slide down to y -20.
    /// With a rest y of 3 the logo starts at 23. Once options is off its parts go back to the
    /// origin, the spot they tween to when options next opens.
    /// </summary>
    public IEnumerator ShowMenuFromOptions()
    {
        fullScreenBlocker.SetActive(true);
        Vector3 newStuffPos = new Vector3(0f, -20f);
        Vector3 newLogoPos = GFM.RM.logoPosition;
        Vector3 newBtnsPos = GFM.RM.btnsPosition;
        menuLogo.localPosition = new Vector3(0f, menuLogo.localPosition.y + 20f);
        menuButtons.localPosition = new Vector3(0f, menuButtons.localPosition.y + 20f);
        menuLogo.gameObject.SetActive(true);
        menuButtons.gameObject.SetActive(true);
        mainMenu.SetActive(true);
        StartCoroutine(Tween.MoveToLocalPosition(menuLogo, newLogoPos, 0.5f));
        StartCoroutine(Tween.MoveToLocalPosition(menuButtons, newBtnsPos, 0.5f));
        StartCoroutine(Tween.MoveToLocalPosition(optionsButtons, newStuffPos, 0.5f));
        StartCoroutine(Tween.MoveToLocalPosition(optionsPanel, newStuffPos, 0.5f));
        yield return new WaitForSeconds(0.5f);
        options.SetActive(false);
        optionsButtons.localPosition = Vector3.zero;
        optionsPanel.localPosition = Vector3.zero;
        difficultySelection.SetActive(false);
        levelSelection.SetActive(false);
        game.SetActive(false);
        language.SetActive(false);
        instructions.SetActive(false);
        GM.HM.enabledHint = false;
        fullScreenBlocker.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// Horizontal swap between the options and language lists over the same menu background. With
    /// true, the language buttons come in from 20 units right while the options buttons leave 20
    /// units left; false plays the mirror. The leaving screen's panel is hidden during the slide
    /// and turned on again after its screen is off, so it is visible next time.
    /// </summary>
    public IEnumerator ShowLanguageSelection(bool showHide)
    {
        fullScreenBlocker.SetActive(true);
        if (showHide)
        {
            languageButtons.localPosition = Vector3.right * 20f;
            optionsPanel.gameObject.SetActive(false);
            language.SetActive(true);
            StartCoroutine(Tween.MoveToLocalPosition(optionsButtons, Vector3.left * 20f, 0.5f));
            StartCoroutine(Tween.MoveToLocalPosition(languageButtons, Vector3.zero, 0.5f));
            yield return new WaitForSeconds(0.5f);
            options.SetActive(false);
            optionsPanel.gameObject.SetActive(true);
            optionsButtons.localPosition = Vector3.zero;
        }
        else
        {
            optionsButtons.localPosition = Vector3.left * 20f;
            languagePanel.gameObject.SetActive(false);
            options.SetActive(true);
            StartCoroutine(Tween.MoveToLocalPosition(languageButtons, Vector3.right * 20f, 0.5f));
            StartCoroutine(Tween.MoveToLocalPosition(optionsButtons, Vector3.zero * 20f, 0.5f));
            yield return new WaitForSeconds(0.5f);
            language.SetActive(false);
            languagePanel.gameObject.SetActive(true);
            languageButtons.localPosition = Vector3.zero;
        }
        // Whichever branch ran, the other menu screens are forced off and hint mode is cleared.
        mainMenu.SetActive(false);
        difficultySelection.SetActive(false);
        levelSelection.SetActive(false);
        game.SetActive(false);
        instructions.SetActive(false);
        GM.HM.enabledHint = false;
        fullScreenBlocker.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// The same swap as ShowLanguageSelection, with allAboutStuff on the instructions screen in
    /// place of the language buttons. aboutPanel is hidden while that screen leaves.
    /// </summary>
    public IEnumerator ShowAboutStuff(bool showHide)
    {
        fullScreenBlocker.SetActive(true);
        if (showHide)
        {
            allAboutStuff.localPosition = Vector3.right * 20f;
            optionsPanel.gameObject.SetActive(false);
            instructions.SetActive(true);
            StartCoroutine(Tween.MoveToLocalPosition(optionsButtons, Vector3.left * 20f, 0.5f));
            StartCoroutine(Tween.MoveToLocalPosition(allAboutStuff, Vector3.zero, 0.5f));
            yield return new WaitForSeconds(0.5f);
            options.SetActive(false);
            optionsPanel.gameObject.SetActive(true);
            optionsButtons.localPosition = Vector3.zero;
        }
        else
        {
            optionsButtons.localPosition = Vector3.left * 20f;
            aboutPanel.gameObject.SetActive(false);
            options.SetActive(true);
            StartCoroutine(Tween.MoveToLocalPosition(allAboutStuff, Vector3.right * 20f, 0.5f));
            StartCoroutine(Tween.MoveToLocalPosition(optionsButtons, Vector3.zero * 20f, 0.5f));
            yield return new WaitForSeconds(0.5f);
            instructions.SetActive(false);
            aboutPanel.gameObject.SetActive(true);
            allAboutStuff.localPosition = Vector3.zero;
        }
        mainMenu.SetActive(false);
        difficultySelection.SetActive(false);
        levelSelection.SetActive(false);
        game.SetActive(false);
        GM.HM.enabledHint = false;
        fullScreenBlocker.SetActive(false);
        yield return null;
    }



    /// <summary>
    /// Refreshes the difficulty buttons and star labels from the save file before the screen
    /// appears. It then plays the same slide as ShowOptionsFromMenu, with the difficulty parts
    /// rising from y -20.
    /// </summary>
    public IEnumerator ShowDiffSelectionFromMenu()
    {
        SetDifficultySelectionStuff();
        fullScreenBlocker.SetActive(true);
        difficultyButtons.localPosition = new Vector3(0f, -20f);
        difficultyPanel.localPosition = new Vector3(0f, -20f);
        difficultySelection.SetActive(true);
        Vector3 oldLogoPos = menuLogo.localPosition;
        Vector3 oldBtnsPos = menuButtons.localPosition;
        Vector3 newLogoPos = new Vector3(0f, menuLogo.localPosition.y + 20f);
        Vector3 newBtnsPos = new Vector3(0f, menuButtons.localPosition.y + 20f);
        StartCoroutine(Tween.MoveToLocalPosition(menuLogo, newLogoPos, 0.5f));
        StartCoroutine(Tween.MoveToLocalPosition(menuButtons, newBtnsPos, 0.5f));
        StartCoroutine(Tween.MoveToLocalPosition(difficultyButtons, Vector3.zero, 0.5f));
        StartCoroutine(Tween.MoveToLocalPosition(difficultyPanel, Vector3.zero, 0.5f));
        yield return new WaitForSeconds(0.5f);
        mainMenu.SetActive(false);
        menuLogo.localPosition = oldLogoPos;
        menuButtons.localPosition = oldBtnsPos;
        levelSelection.SetActive(false);
        game.SetActive(false);
        options.SetActive(false);
        language.SetActive(false);
        instructions.SetActive(false);
        GM.HM.enabledHint = false;
        fullScreenBlocker.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// Mirror of ShowMenuFromOptions for the difficulty screen. The menu parts drop from 20 units
    /// above to the GFM.RM rest positions, and the difficulty parts go down to y -20, then back to
    /// the origin once the screen is off.
    /// </summary>
    public IEnumerator ShowMenuFromDiff()
    {
        fullScreenBlocker.SetActive(true);
        Vector3 newStuffPos = new Vector3(0f, -20f);
        Vector3 newLogoPos = GFM.RM.logoPosition;
        Vector3 newBtnsPos = GFM.RM.btnsPosition;
        menuLogo.localPosition = new Vector3(0f, menuLogo.localPosition.y + 20f);
        menuButtons.localPosition = new Vector3(0f, menuButtons.localPosition.y + 20f);
        menuLogo.gameObject.SetActive(true);
        menuButtons.gameObject.SetActive(true);
        mainMenu.SetActive(true);
        StartCoroutine(Tween.MoveToLocalPosition(menuLogo, newLogoPos, 0.5f));
        StartCoroutine(Tween.MoveToLocalPosition(menuButtons, newBtnsPos, 0.5f));
        StartCoroutine(Tween.MoveToLocalPosition(difficultyButtons, newStuffPos, 0.5f));
        StartCoroutine(Tween.MoveToLocalPosition(difficultyPanel, newStuffPos, 0.5f));
        yield return new WaitForSeconds(0.5f);
        difficultySelection.SetActive(false);
        difficultyButtons.localPosition = Vector3.zero;
        difficultyPanel.localPosition = Vector3.zero;
        levelSelection.SetActive(false);
        game.SetActive(false);
        options.SetActive(false);
        language.SetActive(false);
        instructions.SetActive(false);
        GM.HM.enabledHint = false;
        fullScreenBlocker.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// Difficulty to levels. The difficulty buttons slide 20 units left, the scroll comes in from
    /// 20 units right, and the upper panel drops from y 5 to its saved spot over 0.25 s.
    /// difficultyPanel is hidden during the move and turned on again after its screen is off. Other
    /// screens and the hint flag are left alone; LoadLevelSelectionFromDiff clears the flag
    /// afterwards.
    /// </summary>
    public IEnumerator ShowLevelsFromDiff()
    {
        fullScreenBlocker.SetActive(true);
        Vector3 panelPos = levelsUpperPanel.localPosition;
        levelsUpperPanel.localPosition = Vector3.up * 5f;
        levelsScroll.localPosition = Vector3.right * 20;
        difficultyPanel.gameObject.SetActive(false);
        levelSelection.SetActive(true);
        StartCoroutine(Tween.MoveToLocalPosition(difficultyButtons, Vector3.left * 20f, 0.5f));
        StartCoroutine(Tween.MoveToLocalPosition(levelsUpperPanel, panelPos, 0.25f));
        StartCoroutine(Tween.MoveToLocalPosition(levelsScroll, Vector3.zero, 0.5f));
        yield return new WaitForSeconds(0.5f);
        fullScreenBlocker.SetActive(false);
        difficultySelection.SetActive(false);
        difficultyPanel.gameObject.SetActive(true);
        difficultyButtons.localPosition = Vector3.zero;
        yield return null;
    }



    /// <summary>
    /// Reverse of ShowLevelsFromDiff. It refreshes the difficulty visuals, brings the buttons in
    /// from 20 units left and sends the scroll 20 units right. After 0.05 s it lifts the upper
    /// panel to y 5. The bottom panel stays hidden through the move. Once levelSelection is off,
    /// the bottom panel is turned on again and the panel and scroll positions are restored.
    /// </summary>
    public IEnumerator ShowDiffFromLevels()
    {
        SetDifficultySelectionStuff();
        fullScreenBlocker.SetActive(true);
        Vector3 panelPos = levelsUpperPanel.localPosition;
        difficultyButtons.localPosition = Vector3.left * 20;
        levelsBottomPanel.gameObject.SetActive(false);
        difficultySelection.SetActive(true);
        StartCoroutine(Tween.MoveToLocalPosition(difficultyButtons, Vector3.zero, 0.5f));
        StartCoroutine(Tween.MoveToLocalPosition(levelsScroll, Vector3.right * 20f, 0.5f));
        yield return new WaitForSeconds(0.05f);
        StartCoroutine(Tween.MoveToLocalPosition(levelsUpperPanel, Vector3.up * 5f, 0.25f));
        yield return new WaitForSeconds(0.45f);
        fullScreenBlocker.SetActive(false);
        levelSelection.SetActive(false);
        levelsBottomPanel.gameObject.SetActive(true);
        levelsUpperPanel.localPosition = panelPos;
        levelsScroll.localPosition = Vector3.zero;
        yield return null;
    }

    /// <summary>
    /// Instant switches with no blocker or tween: each turns its screen on over menuBg and forces
    /// gameBg and the other screens off.
    /// </summary>
    public void LoadOptionsMenuScreen()
    {
        menuBg.SetActive(true);
        options.SetActive(true);
        gameBg.SetActive(false);
        mainMenu.SetActive(false);
        difficultySelection.SetActive(false);
        levelSelection.SetActive(false);
        game.SetActive(false);
        language.SetActive(false);
        instructions.SetActive(false);
        GM.HM.enabledHint = false;
    }

    public void LoadLanguageSelectionScreen()
    {
        menuBg.SetActive(true);
        language.SetActive(true);
        gameBg.SetActive(false);
        mainMenu.SetActive(false);
        difficultySelection.SetActive(false);
        levelSelection.SetActive(false);
        game.SetActive(false);
        options.SetActive(false);
        instructions.SetActive(false);
        GM.HM.enabledHint = false;
    }

    public void LoadInstructionsScreen()
    {
        menuBg.SetActive(true);
        instructions.SetActive(true);
        gameBg.SetActive(false);
        mainMenu.SetActive(false);
        difficultySelection.SetActive(false);
        levelSelection.SetActive(false);
        game.SetActive(false);
        options.SetActive(false);
        language.SetActive(false);
        GM.HM.enabledHint = false;
    }

    /// <summary>
    /// Refreshes the difficulty visuals from the save file first, then switches instantly like the
    /// other Load methods.
    /// </summary>
    public void LoadDifficultySelectionScreen()
    {
        SetDifficultySelectionStuff();
        menuBg.SetActive(true);
        difficultySelection.SetActive(true);
        gameBg.SetActive(false);
        mainMenu.SetActive(false);
        levelSelection.SetActive(false);
        game.SetActive(false);
        options.SetActive(false);
        language.SetActive(false);
        instructions.SetActive(false);
        GM.HM.enabledHint = false;
    }

    /// <summary>
    /// Awaits the level list for LM.levelDifficulty (nothing loads for values outside 0 to 3), then
    /// plays the animated ShowLevelsFromDiff and clears hint mode once it ends.
    /// </summary>
    public IEnumerator LoadLevelSelectionFromDiff()
    {
        switch (LM.levelDifficulty)
        {
            case 0: yield return StartCoroutine(GFM.LoadBeginnerLevels()); break;
            case 1: yield return StartCoroutine(GFM.LoadIntermediateLevels()); break;
            case 2: yield return StartCoroutine(GFM.LoadAdvancedLevels()); break;
            case 3: yield return StartCoroutine(GFM.LoadExpertLevels()); break;
        }
        yield return StartCoroutine(ShowLevelsFromDiff());
        GM.HM.enabledHint = false;
    }

    /// <summary>
    /// The same load as LoadLevelSelectionFromDiff, followed by the instant level-selection switch
    /// instead of a slide.
    /// </summary>
    public IEnumerator LoadLevelSelectionScreen()
    {
        switch (LM.levelDifficulty)
        {
            case 0: yield return StartCoroutine(GFM.LoadBeginnerLevels()); break;
            case 1: yield return StartCoroutine(GFM.LoadIntermediateLevels()); break;
            case 2: yield return StartCoroutine(GFM.LoadAdvancedLevels()); break;
            case 3: yield return StartCoroutine(GFM.LoadExpertLevels()); break;
        }
        yield return StartCoroutine(LoadLevelSelectionScreenCoroutine());
        GM.HM.enabledHint = false;
    }

    /// <summary>
    /// Instant switch written as a coroutine so callers can yield on it; it leaves the hint flag to
    /// LoadLevelSelectionScreen.
    /// </summary>
    public IEnumerator LoadLevelSelectionScreenCoroutine()
    {
        menuBg.SetActive(true);
        levelSelection.SetActive(true);
        gameBg.SetActive(false);
        mainMenu.SetActive(false);
        difficultySelection.SetActive(false);
        game.SetActive(false);
        options.SetActive(false);
        language.SetActive(false);
        instructions.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// Instant switch to the game screen; unlike the other Load methods it does not touch
    /// GM.HM.enabledHint.
    /// </summary>
    public void LoadGameScreen()
    {
        gameBg.SetActive(true);
        game.SetActive(true);
        menuBg.SetActive(false);
        mainMenu.SetActive(false);
        difficultySelection.SetActive(false);
        levelSelection.SetActive(false);
        options.SetActive(false);
        language.SetActive(false);
        instructions.SetActive(false);
    }

    /// <summary>
    /// Picks one of four unlock tiers by testing lastUnlockedIntermediate, then
    /// lastUnlockedAdvanced, then lastUnlockedExpert for zero. The first zero decides, and later
    /// fields are not read. Each tier shows the unlocked or locked button of the three upper
    /// difficulties. It refreshes the star label and sprite pair only for unlocked difficulties, so
    /// labels of locked ones keep their old text.
    /// </summary>
    private void SetDifficultySelectionStuff()
    {
        Save saveFile = SaveManager.ReturnSaveFile();
        if (saveFile.lastUnlockedIntermediate == 0)
        {
            intermediateLocked.SetActive(true);
            advancedLocked.SetActive(true);
            expertLocked.SetActive(true);
            intermediateUnlocked.SetActive(false);
            advancedUnlocked.SetActive(false);
            expertUnlocked.SetActive(false);
            int act = saveFile.totalBeginnerStars;
            // Each level is worth three stars: 20 beginner levels give max 60, and 45 earned stars
            // show "45/60". When act equals max both sprites get id 80, otherwise ids 3 and 4.
            // With an empty level list max is 0, so 0 stars already counts as full.
            int max = LevelFileManager.begginerLevels.Count * 3;
            begginerStars.text = act.ToString() + "/" + max.ToString();
            if (act == max)
            {
                beginnerSpr[0].SetSprite(80);
                beginnerSpr[1].SetSprite(80);
            }
            else
            {
                beginnerSpr[0].SetSprite(3);
                beginnerSpr[1].SetSprite(4);
            }
        }
        else if (saveFile.lastUnlockedAdvanced == 0)
        {
            // Intermediate unlocked, advanced not: beginner and intermediate labels are refreshed.
            intermediateLocked.SetActive(false);
            advancedLocked.SetActive(true);
            expertLocked.SetActive(true);
            intermediateUnlocked.SetActive(true);
            advancedUnlocked.SetActive(false);
            expertUnlocked.SetActive(false);

            // beginner
            int act = saveFile.totalBeginnerStars;
            int max = LevelFileManager.begginerLevels.Count * 3;
            begginerStars.text = act.ToString() + "/" + max.ToString();
            if (act == max)
            {
                beginnerSpr[0].SetSprite(80);
                beginnerSpr[1].SetSprite(80);
            }
            else
            {
                beginnerSpr[0].SetSprite(3);
                beginnerSpr[1].SetSprite(4);
            }

            // intermediate
            act = saveFile.totalIntermediateStars;
            max = LevelFileManager.intermedLevels.Count * 3;
            intermediateStars.text = act.ToString() + "/" + max.ToString();
            if (act == max)
            {
                intermediateSpr[0].SetSprite(80);
                intermediateSpr[1].SetSprite(80);
            }
            else
            {
                intermediateSpr[0].SetSprite(3);
                intermediateSpr[1].SetSprite(4);
            }
        }
        else if (saveFile.lastUnlockedExpert == 0)
        {
            // Advanced unlocked, expert not: three labels are refreshed.
            intermediateLocked.SetActive(false);
            advancedLocked.SetActive(false);
            expertLocked.SetActive(true);
            intermediateUnlocked.SetActive(true);
            advancedUnlocked.SetActive(true);
            expertUnlocked.SetActive(false);

            // beginner
            int act = saveFile.totalBeginnerStars;
            int max = LevelFileManager.begginerLevels.Count * 3;
            begginerStars.text = act.ToString() + "/" + max.ToString();
            if (act == max)
            {
                beginnerSpr[0].SetSprite(80);
                beginnerSpr[1].SetSprite(80);
            }
            else
            {
                beginnerSpr[0].SetSprite(3);
                beginnerSpr[1].SetSprite(4);
            }

            // intermediate
            act = saveFile.totalIntermediateStars;
            max = LevelFileManager.intermedLevels.Count * 3;
            intermediateStars.text = act.ToString() + "/" + max.ToString();
            if (act == max)
            {
                intermediateSpr[0].SetSprite(80);
                intermediateSpr[1].SetSprite(80);
            }
            else
            {
                intermediateSpr[0].SetSprite(3);
                intermediateSpr[1].SetSprite(4);
            }
            // advanced
            act = saveFile.totalAdvancedStars;
            max = LevelFileManager.advancedLevels.Count * 3;
            advancedStars.text = act.ToString() + "/" + max.ToString();
            if (act == max)
            {
                advancedSpr[0].SetSprite(80);
                advancedSpr[1].SetSprite(80);
            }
            else
            {
                advancedSpr[0].SetSprite(3);
                advancedSpr[1].SetSprite(4);
            }
        }
        else
        {
            // No unlock field is zero: all four difficulties are unlocked and refreshed.
            intermediateLocked.SetActive(false);
            advancedLocked.SetActive(false);
            expertLocked.SetActive(false);
            intermediateUnlocked.SetActive(true);
            advancedUnlocked.SetActive(true);
            expertUnlocked.SetActive(true);

            // beginner
            int act = saveFile.totalBeginnerStars;
            int max = LevelFileManager.begginerLevels.Count * 3;
            begginerStars.text = act.ToString() + "/" + max.ToString();
            if (act == max)
            {
                beginnerSpr[0].SetSprite(80);
                beginnerSpr[1].SetSprite(80);
            }
            else
            {
                beginnerSpr[0].SetSprite(3);
                beginnerSpr[1].SetSprite(4);
            }

            // intermediate
            act = saveFile.totalIntermediateStars;
            max = LevelFileManager.intermedLevels.Count * 3;
            intermediateStars.text = act.ToString() + "/" + max.ToString();
            if (act == max)
            {
                intermediateSpr[0].SetSprite(80);
                intermediateSpr[1].SetSprite(80);
            }
            else
            {
                intermediateSpr[0].SetSprite(3);
                intermediateSpr[1].SetSprite(4);
            }
            // advanced
            act = saveFile.totalAdvancedStars;
            max = LevelFileManager.advancedLevels.Count * 3;
            advancedStars.text = act.ToString() + "/" + max.ToString();
            if (act == max)
            {
                advancedSpr[0].SetSprite(80);
                advancedSpr[1].SetSprite(80);
            }
            else
            {
                advancedSpr[0].SetSprite(3);
                advancedSpr[1].SetSprite(4);
            }
            // expert
            act = saveFile.totalExpertStars;
            max = LevelFileManager.expertLevels.Count * 3;
            expertStars.text = act.ToString() + "/" + max.ToString();
            if (act == max)
            {
                expertSpr[0].SetSprite(80);
                expertSpr[1].SetSprite(80);
            }
            else
            {
                expertSpr[0].SetSprite(3);
                expertSpr[1].SetSprite(4);
            }
        }
    }

    /// <summary>
    /// Clears the first three star slots, then fills the level number, the localized difficulty
    /// name, the target and the best move count, and turns on the first stars slots; 2 stars shows
    /// slots 0 and 1. The font size is set before the text. A lvlDiff outside 0 to 3 keeps the
    /// previous difficulty text. stars above the gameStars length would index past the array.
    /// </summary>
    public void SetIngameTexts(int lvlID, int lvlDiff, int targetMoves, int bestMoves, int stars)
    {
        // deactivete game stars
		for(int i = 0; i < 3; i++)
		{
			gameStars[i].SetActive(false);
		}
        levelID.text = lvlID.ToString();
        SetSizesOfText(lvlDiff);
        switch(lvlDiff)
        {
            case 0: levelDifficulty.text = GFM.LcM.begginer; break;
            case 1: levelDifficulty.text = GFM.LcM.intermediate; break;
            case 2: levelDifficulty.text = GFM.LcM.advanced; break;
            case 3: levelDifficulty.text = GFM.LcM.expert; break;
        }
        this.targetMoves.text = targetMoves.ToString();
        this.bestMoves.text = bestMoves.ToString();

        for(int i = 0; i < stars; i++)
        {
            gameStars[i].SetActive(true);
        }
       
    }

    /// <summary>
    /// Sets the difficulty label's font size from a table keyed by GFM.LcM.languageID (1 to 6) and
    /// lvlDiff (0 to 3). Language 2 with lvlDiff 2 gives 2.2; language 6 with lvlDiff 3 gives 3.
    /// Any other language id, including 0, or any other lvlDiff leaves the previous size.
    /// </summary>
    private void SetSizesOfText(int lvlDiff)
    {
        switch (GFM.LcM.languageID)
        {
            case 1:
                if (lvlDiff == 0)
                    levelDifficulty.fontSize = 4f;
                else if (lvlDiff == 1)
                    levelDifficulty.fontSize = 2.7f;
                else if (lvlDiff == 2)
                    levelDifficulty.fontSize = 3.8f;
                else if (lvlDiff == 3)
                    levelDifficulty.fontSize = 4.5f;
                break;
            case 2:
                if (lvlDiff == 0)
                    levelDifficulty.fontSize = 3.65f;
                else if (lvlDiff == 1)
                    levelDifficulty.fontSize = 4.3f;
                else if (lvlDiff == 2)
                    levelDifficulty.fontSize = 2.2f;
                else if (lvlDiff == 3)
                    levelDifficulty.fontSize = 4.3f;
                break;
            case 3:
                if (lvlDiff == 0)
                    levelDifficulty.fontSize = 3f;
                else if (lvlDiff == 1)
                    levelDifficulty.fontSize = 3.2f;
                else if (lvlDiff == 2)
                    levelDifficulty.fontSize = 3.8f;
                else if (lvlDiff == 3)
                    levelDifficulty.fontSize = 4.3f;
                break;
            case 4:
                if (lvlDiff == 0)
                    levelDifficulty.fontSize = 4f;
                else if (lvlDiff == 1)
                    levelDifficulty.fontSize = 2.6f;
                else if (lvlDiff == 2)
                    levelDifficulty.fontSize = 3.75f;
                else if (lvlDiff == 3)
                    levelDifficulty.fontSize = 4.5f;
                break;
            case 5:
                if (lvlDiff == 0)
                    levelDifficulty.fontSize = 3f;
                else if (lvlDiff == 1)
                    levelDifficulty.fontSize = 3.2f;
                else if (lvlDiff == 2)
                    levelDifficulty.fontSize = 3.9f;
                else if (lvlDiff == 3)
                    levelDifficulty.fontSize = 4.5f;
                break;
            case 6:
                if (lvlDiff == 0)
                    levelDifficulty.fontSize = 3f;
                else if (lvlDiff == 1)
                    levelDifficulty.fontSize = 2.65f;
                else if (lvlDiff == 2)
                    levelDifficulty.fontSize = 3.75f;
                else if (lvlDiff == 3)
                    levelDifficulty.fontSize = 3f;
                break;
        }
        
    }

    /// <summary>
    /// Shows the hint count. At zero the hint button's BoxCollider is disabled and its sprite
    /// greyed to (0.4, 0.4, 0.4); otherwise both are restored. Undo and restart are turned back on
    /// only while GM.HM.enabledHint is false; when it is true they stay as ToggleHint left them.
    /// </summary>
    public void SetHintsCount(int count)
    {
        hintsText.text = count.ToString();
        if (count == 0)
        {
            hintBtn.GetComponent<BoxCollider>().enabled = false;
            hintBtnSprite.color = new Color(0.4f, 0.4f, 0.4f);
        }
        else
        {
            hintBtn.GetComponent<BoxCollider>().enabled = true;
            hintBtnSprite.color = Color.white;
        }
        if (!GM.HM.enabledHint)
        {
            undoBtn.GetComponent<BoxCollider>().enabled = true;
            undoBtnSprite.color = Color.white;
            restartBtn.GetComponent<BoxCollider>().enabled = true;
            restartBtnSprite.color = Color.white;
        }
    }

    /// <summary>
    /// false disables and greys hint, undo and restart together; true restores all three with white
    /// sprites. A later SetHintsCount(0) disables the hint button again even after
    /// ToggleHint(true).
    /// </summary>
    public void ToggleHint(bool enableDisable)
    {
        if (!enableDisable)
        {
            hintBtn.GetComponent<BoxCollider>().enabled = false;
            hintBtnSprite.color = new Color(0.4f, 0.4f, 0.4f);
            undoBtn.GetComponent<BoxCollider>().enabled = false;
            undoBtnSprite.color = new Color(0.4f, 0.4f, 0.4f);
            restartBtn.GetComponent<BoxCollider>().enabled = false;
            restartBtnSprite.color = new Color(0.4f, 0.4f, 0.4f);
        }
        else 
        {
            hintBtn.GetComponent<BoxCollider>().enabled = true;
            hintBtnSprite.color = Color.white;
            undoBtn.GetComponent<BoxCollider>().enabled = true;
            undoBtnSprite.color = Color.white;
            restartBtn.GetComponent<BoxCollider>().enabled = true;
            restartBtnSprite.color = Color.white;
        }
    }
    #region Game pause and widgets

    /// <summary>
    /// On pause it resets the overlay to its buttons view: the buttons go to the origin and the
    /// instructions text is hidden at x -11. It then starts the slide-in and sets timeScale to 0.
    /// On unpause it restores timeScale before starting the slide-out.
    /// </summary>
    public void PauseGame(bool pauseUnpause)
    {
        if(pauseUnpause)
        {
            visibleInstructions = false;
            gamePauseInstructionsText.SetActive(false);
            gamePauseButtons.transform.localPosition = Vector3.zero;
            gamePauseInstructionsText.transform.localPosition = Vector3.left * 11f;
            StartCoroutine(ShowPause());
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
            StartCoroutine(HidePause());
        }
    }

    /// <summary>
    /// Starts ShowHideInstrCoroutine on this component for callers that cannot yield.
    /// </summary>
    public void ShowInstructions(bool showHide)
    {
        StartCoroutine(ShowHideInstrCoroutine(showHide));
    }

    /// <summary>
    /// Swaps the pause buttons and the instructions text. Showing slides the text from x -11 to the
    /// origin and the buttons out to x 11, then snaps the buttons to x -11, so hiding brings them
    /// back in from the left. Hiding sends the text to x 11 while the buttons return to the origin,
    /// then parks the text at -11 and switches it off. Only the buttons' tween is awaited; both
    /// last 0.5 s.
    /// </summary>
    private IEnumerator ShowHideInstrCoroutine(bool showHide)
    {
        if (showHide)
        {
            gamePauseInstructionsText.SetActive(true);
            visibleInstructions = true;
            StartCoroutine(Tween.MoveToLocalPosition(gamePauseInstructionsText.transform, Vector3.zero, 0.5f));
            yield return StartCoroutine(Tween.MoveToLocalPosition(gamePauseButtons.transform, Vector3.right * 11f, 0.5f));
            gamePauseButtons.transform.localPosition = Vector3.left * 11f;
            canGoBackFromInstructions = true;
        }
        else
        {
            canGoBackFromInstructions = false;
            StartCoroutine(Tween.MoveToLocalPosition(gamePauseInstructionsText.transform, Vector3.right * 11f, 0.5f));
            yield return StartCoroutine(Tween.MoveToLocalPosition(gamePauseButtons.transform, Vector3.zero, 0.5f));
            gamePauseInstructionsText.transform.localPosition = Vector3.left * 11f;
            visibleInstructions = false;
            gamePauseInstructionsText.SetActive(false);
        }
    }

    /// <summary>
    /// Showing works once per GFM.rateShowed; later calls return at once. It hides and zero-scales
    /// every rating star, hides the blocker and thank-you text, slides the panel in and sets
    /// timeScale to 0. Hiding is ignored while HIDING is set; otherwise it starts HideRateUs and
    /// restores timeScale to 1.
    /// </summary>
    public void ShowRateUs(bool showHide, bool loadNextLevel = false)
    {
        if (showHide)
        {
            if (GFM.rateShowed)
                return;

            GFM.rateShowed = true;
            foreach (GameObject star in rateUsVisibleStars)
            {
                star.SetActive(false);
                star.transform.localScale = Vector3.zero;
            }
            rateUsBlocker.SetActive(false);
            txtThankYou.gameObject.SetActive(false);
            StartCoroutine(Tween.MoveToLocalPosition(gameRateUs, Vector3.zero, 0.5f));
            Time.timeScale = 0f;
            rateVisible = true;
        }
        else
        {
            if (HIDING)
                return;
            HIDING = true;
            StartCoroutine(HideRateUs(loadNextLevel));
            Time.timeScale = 1f;
        }
    }

    /// <summary>
    /// If asked, it calls GM.ContinueNextLevelLoading before the slide-out. Once the panel reaches
    /// x 11 it is turned off and reset. The star row goes to (0, -1.4) and the thank-you text waits
    /// at (-8, -1.4). The close button gets scale 0.6 and its collider back. The panel is parked at
    /// x -11 and turned on again. Both flags are cleared last, so a new hide can only start after
    /// the reset.
    /// </summary>
    public IEnumerator HideRateUs(bool loadNextLevel = false)
    {
        if(loadNextLevel)
        {
            GM.ContinueNextLevelLoading();
        }
        yield return StartCoroutine(Tween.MoveToLocalPosition(gameRateUs, new Vector3(11f, 0f), 0.5f));
        gameRateUs.gameObject.SetActive(false);
        rateUsStars.localPosition = new Vector3(0, -1.4f, 0);
        txtThankYou.localPosition = new Vector3(-8f, -1.4f, 0f);
        txtThankYou.gameObject.SetActive(false);
        gameRateUs.localPosition = new Vector3(-11f, 0f);
        gameRateUs.gameObject.SetActive(true);
        rateUsClose.localScale = Vector3.one * 0.6f;
        rateUsClose.GetComponent<BoxCollider>().enabled = true;
        rateVisible = false;
        HIDING = false;
    }

    /// <summary>
    /// Stores 1 in PlayerPrefs under GFM.rated before any animation. It disables the close button's
    /// collider so the panel cannot be closed during the star animation.
    /// </summary>
    public void ShowRateUsStars(int starCount)
    {
        PlayerPrefs.SetInt(GM.GFM.rated, 1);
        rateUsClose.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(ShowRateUsStarsCoroutine(starCount));
    }

    /// <summary>
    /// Shrinks the close button, then pops in starCount stars one at a time, each over 0.75 /
    /// starCount seconds, so the times add up to 0.75 s. 3 stars take 0.25 s each; 5 take 0.15 s
    /// each. With starCount 0 the float division gives infinity, but the loop does not run.
    /// </summary>
    private IEnumerator ShowRateUsStarsCoroutine(int starCount)
    {
        rateUsBlocker.SetActive(true);
        StartCoroutine(Tween.ScaleToLocalScale(rateUsClose, Vector3.zero, 0.2f));
        float time = 0.75f / starCount;
        for(int i = 0; i < starCount; i++)
        {
            rateUsVisibleStars[i].transform.localScale = Vector3.zero;
            rateUsVisibleStars[i].SetActive(true);
            yield return StartCoroutine(Tween.ScaleToLocalScale(rateUsVisibleStars[i].transform, Vector3.one, time));
        }
        // timeScale is 0 while rate-us is open, and WaitForSeconds counts scaled time, so
        // real-time waits are needed here for the coroutine to go on.
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.15f));
        // Three stars or fewer: the star row slides right to x 8 while the thank-you text moves
        // into its place. After 1.5 real seconds the panel hides and the next level loads.
        if (starCount <= 3)
        {
            StartCoroutine(Tween.MoveToLocalPosition(rateUsStars, new Vector3(8f, -1.4f, 0), 0.4f));
            StartCoroutine(Tween.MoveToLocalPosition(txtThankYou, new Vector3(0f, -1.4f, 0f), 0.4f));
            txtThankYou.gameObject.SetActive(true);
            yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(1.5f));
            ShowRateUs(false, true);
        }
        else
        {
            // More than three: an inShop flag is stored in PlayerPrefs and on GFM, and an external
            // page is opened with Application.OpenURL; the panel is left open.
            PlayerPrefs.SetInt(GFM.inShop, 1);
            GM.GFM.wasInShop = true;
            Application.OpenURL("market://details?id=YOUR_APP_ID");
        }

    }

    /// <summary>
    /// Same freeze and unfreeze order as PauseGame, for the quit overlay, with no content reset.
    /// </summary>
    public void QuitGame(bool showHide)
    {
        if(showHide)
        {
            StartCoroutine(ShowQuit());
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
            StartCoroutine(HideQuit());
        }
    }

    public IEnumerator ShowQuit()
    {
        yield return StartCoroutine(Tween.MoveToLocalPosition(gameQuit.transform, Vector3.zero, 0.5f));
    }

    /// <summary>
    /// Slides to x 11, then turns the overlay off, parks it at x -11 and turns it on, so the next
    /// ShowQuit brings it in from the left again.
    /// </summary>
    public IEnumerator HideQuit()
    {
        yield return StartCoroutine(Tween.MoveToLocalPosition(gameQuit.transform, new Vector3(11f, 0f), 0.5f));
        gameQuit.SetActive(false);
        gameQuit.transform.localPosition = new Vector3(-11f, 0f);
        gameQuit.SetActive(true);
    }

	public IEnumerator ShowPause()
	{
		yield return StartCoroutine(Tween.MoveToLocalPosition(gamePause.transform, Vector3.zero, 0.5f));
	}

    /// <summary>
    /// Same exit and re-park as HideQuit, for the pause overlay.
    /// </summary>
    public IEnumerator HidePause()
    {
        yield return StartCoroutine(Tween.MoveToLocalPosition(gamePause.transform, new Vector3(11f, 0f), 0.5f));
        gamePause.SetActive(false);
        gamePause.transform.localPosition = new Vector3(-11f, 0f);
        gamePause.SetActive(true);
    }
    #endregion // Game pause and widgets

    #region Level Won

    /// <summary>
    /// Blocks the overlay buttons for the whole reveal. It resets the three result stars to hidden
    /// at scale 1 and builds the result texts from localized pieces; 14 moves with a target of 12
    /// give "solvedIn 14 inMoves" and "target: 12". The panel slides in, then GM.stars stars are
    /// shown one at a time, each with audio clip 3 and a 0.25 s gap. GM.stars above the activeStars
    /// length would index past it.
    /// </summary>
    public IEnumerator ShowGameWon()
    {
        buttonsBlocker.SetActive(true);
        for (int i = 0; i < 3; i++ )
        {
            activeStars[i].SetActive(false);
            activeStars[i].transform.localScale = Vector3.one;
        }
        solvedIn_txt.text = GFM.LcM.solvedIn + " " +  GM.actualMoves.ToString() + " " + GFM.LcM.inMoves;
        target_txt.text = GFM.LcM.target + ": " + LM.movesForThreeStars.ToString();
        best_txt.text = GFM.LcM.best + ": " + LM.bestMoves.ToString();
        yield return StartCoroutine(Tween.MoveToLocalPosition(gameWon.transform, new Vector3(0f, 0f), 0.5f));

        for (int i = 0; i < GM.stars; i++)
        {
            yield return StartCoroutine(ShowOneStar(i));
            GFM.AM.PlayAudioClip(3);
            yield return new WaitForSeconds(0.25f);
        }
        buttonsBlocker.SetActive(false);
    }

    /// <summary>
    /// The star starts six times larger and fully transparent. It shrinks to scale 1 over 0.25 s
    /// while its alpha goes from 0 to 1 in 0.07 s; only the fade is awaited. After 0.05 s the panel
    /// shakes with a first value of 0.1 × (id + 1): 0.1, 0.2 and 0.3 for ids 0 to 2. The particle
    /// system with the same index then plays.
    /// </summary>
    public IEnumerator ShowOneStar(int id)
    {
        activeStars[id].transform.localScale = Vector3.one * 6f;
        activeStars[id].GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0);
        activeStars[id].SetActive(true);
        StartCoroutine(Tween.ScaleToLocalScale(activeStars[id].transform, Vector3.one, 0.25f));
        yield return StartCoroutine(Tween.ColorLerp(activeStars[id].GetComponent<tk2dSprite>(), new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), 0.07f));
        yield return new WaitForSeconds(0.05f);
        StartCoroutine(Tween.SimpleShake(gameWonPanel.transform, 0.1f * (id + 1), 0.15f));
        particles[id].Play();
        yield return null;
    }

    /// <summary>
    /// Same exit and re-park as HideQuit, for the level-won overlay.
    /// </summary>
    public IEnumerator HideGameWon()
    {
        yield return StartCoroutine(Tween.MoveToLocalPosition(gameWon.transform, new Vector3(11f, 0f), 0.5f));
        gameWon.SetActive(false);
        gameWon.transform.localPosition = new Vector3(-11f, 0f);
        gameWon.SetActive(true);
    }


    #endregion // Level Won

    /// <summary>
    /// Flips GFM.music, writes the localized on/off text for the new state to both music labels and
    /// tells AM to start or stop music. It then saves with GFM.SaveOnlySound.
    /// </summary>
    public  void MusicTrigger()
    {
        if (GFM.music)
        {
            musicTexts[0].text = GFM.LcM.off;
            musicTexts[1].text = GFM.LcM.off;
            GFM.music = false;
            GFM.AM.StartOrStopMusic(false);
        }
        else
        {
            musicTexts[0].text = GFM.LcM.on;
            musicTexts[1].text = GFM.LcM.on;
            GFM.music = true;
            GFM.AM.StartOrStopMusic(true);
        }
        GFM.SaveOnlySound();
    }

    /// <summary>
    /// The same toggle for sound effects: it flips GFM.sounds, updates both labels, calls AM and
    /// saves.
    /// </summary>
    public void SoundsTrigger()
    {
        if (GFM.sounds)
        {
            soundTexts[0].text = GFM.LcM.off;
            soundTexts[1].text = GFM.LcM.off;
            GFM.sounds = false;
            GFM.AM.StartOrStopSounds(false);
        }
        else
        {
            soundTexts[0].text = GFM.LcM.on;
            soundTexts[1].text = GFM.LcM.on;
            GFM.sounds = true;
            GFM.AM.StartOrStopSounds(true);
        }
        GFM.SaveOnlySound();
    }

    /// <summary>
    /// Rewrites all four labels from the current flags with the current LcM strings, without
    /// touching audio or saving.
    /// </summary>
    public void ReloadSoundStates()
    {
        // music
        if (GFM.music)
        {
            musicTexts[0].text = GFM.LcM.on;
            musicTexts[1].text = GFM.LcM.on;
        }
        else
        {
            musicTexts[0].text = GFM.LcM.off;
            musicTexts[1].text = GFM.LcM.off;
        }
        // sounds
        if (GFM.sounds)
        {
            soundTexts[0].text = GFM.LcM.on;
            soundTexts[1].text = GFM.LcM.on;
        }
        else
        {
            soundTexts[0].text = GFM.LcM.off;
            soundTexts[1].text = GFM.LcM.off;
        }
    }
    #endregion
}
