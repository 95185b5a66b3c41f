/*
 * Adapts the menu, options, language, about, level-list and game-area layout to the device screen
 * by overwriting local positions, scales and scroll-area sizes set in the scene. CheckResolution,
 * the single public method, classifies Camera.main's pixel size and aspect ratio and starts at
 * most one of the private layout coroutines. It then stores the logo and menu-button positions in
 * logoPosition and btnsPosition. Each layout coroutine applies all its changes before its single
 * yield, so they are in place as soon as it is started. Screens matching no case keep the scene
 * layout.
 */
using UnityEngine;
using System.Collections;

public class ResolutionManager : MonoBehaviour {

    #region variables

    /// <summary>
    /// Objects that the layouts move or rescale. difficultySelectionButtons needs at least seven
    /// entries for the 3:4 and under-320 px layouts, which index 0 to 6.
    /// </summary>
    [Header("Stuff")]
    public GameObject mainMenuLogo;
    public GameObject mainMenuButtons;
    public GameObject[] difficultySelectionButtons;
    public GameObject scrollableArea;
    public GameObject gameArea;

    [Header("Options")]
    public GameObject btnSounds;
    public GameObject btnMusic;
    public GameObject btnLanguage;
    public GameObject btnAbout;
    public GameObject aboutLogo;
    public GameObject aboutStuff;

    /// <summary>
    /// Six language buttons laid out as a two-column grid at x = -2.55 and 2.55, with three rows
    /// whose heights depend on the layout.
    /// </summary>
    [Header("Language")]
    public Transform enLang;
    public Transform deLang;
    public Transform esLang;
    public Transform frLang;
    public Transform itLang;
    public Transform ptLang;

    /// <summary>
    /// Filled by CheckResolution from the final local positions of the logo and menu buttons, with
    /// z lowered by 0.5.
    /// </summary>
    [Header("Stuff for main menu")]
    public Vector3 logoPosition;
    
    public Vector3 btnsPosition;

    #endregion

    /// <summary>
    /// Tests run in order and the first match wins: the exact 480×800 screen, then widths under
    /// 320, then under 480, then aspect (width / height) in (0.7, 0.8) or (0.6, 0.7]. E.g. 768×1024
    /// gives 0.75 and the 3:4 layout, 800×1280 gives 0.625 and the 10:16 layout, and an aspect of
    /// 0.9 changes nothing.
    /// </summary>
    public IEnumerator CheckResolution()
    {
        //I've to use width and height in different devices to distinguish 
        int deviceScreenWidth = Camera.main.pixelWidth;

        if (deviceScreenWidth == 480 && Camera.main.pixelHeight == 800)
        {
            StartCoroutine(SetObjectsFor480());
        }
        else if(deviceScreenWidth<320)
        {
            StartCoroutine(SetObjectsFor240px());
        }
        else if (deviceScreenWidth < 480)
        {
            StartCoroutine(SetObjectsFor320px());
        }
        //aspect ratio 4:3
        else if (Camera.main.aspect > 0.7f && Camera.main.aspect < 0.8f)
        {
            StartCoroutine(SetObjectsFor3to4());
        }
        //aspect ratio 10:16
        else if (Camera.main.aspect > 0.6f && Camera.main.aspect <= 0.7f)
        {
            StartCoroutine(SetObjectsFor10to16());
        }

        // StartCoroutine runs a layout coroutine synchronously up to its first yield, so these
        // reads already see the positions it set.
        logoPosition = mainMenuLogo.transform.localPosition+Vector3.back*0.5f;
        btnsPosition = mainMenuButtons.transform.localPosition + Vector3.back * 0.5f;

        // Yielding null lets a caller that waits on this coroutine resume one frame later, with
        // all positions set.
        yield return null;
    }

    /// <summary>
    /// Only shifts the level list for the exact 480×800 screen; every other object keeps its scene
    /// values.
    /// </summary>
    private IEnumerator SetObjectsFor480()
    {
        scrollableArea.transform.localPosition = new Vector3(-5, 4.8f, -0.25f);
        yield return null;
    }

    /// <summary>
    /// Layout for aspect between 0.7 and 0.8: smaller logo, about panel and game area (0.65), and
    /// vertical stacks 2.8 units apart, e.g. options buttons at 5.3, 2.5, -0.3 and -3.1.
    /// </summary>
    private IEnumerator SetObjectsFor3to4()
    {
        mainMenuLogo.transform.localPosition = new Vector3(0, 3.7f, 0);
        mainMenuLogo.transform.localScale = Vector3.one * 0.9f;

        mainMenuButtons.transform.localPosition = new Vector3(0, -1f, 0);

        aboutLogo.transform.localPosition = new Vector3(0, 4.3f, 0);
        aboutLogo.transform.localScale = Vector3.one * 0.8f;
        aboutStuff.transform.localScale = Vector3.one * 0.8f;

        difficultySelectionButtons[0].transform.localPosition = new Vector3(0, 5.3f, 0);
        difficultySelectionButtons[1].transform.localPosition = new Vector3(0, 2.5f, 0);
        difficultySelectionButtons[2].transform.localPosition = new Vector3(0, 2.5f, 0);
        difficultySelectionButtons[3].transform.localPosition = new Vector3(0, -0.3f, 0);
        difficultySelectionButtons[4].transform.localPosition = new Vector3(0, -0.3f, 0);
        difficultySelectionButtons[5].transform.localPosition = new Vector3(0, -3.1f, 0);
        difficultySelectionButtons[6].transform.localPosition = new Vector3(0, -3.1f, 0);

        // The collider centre of +5 in x offsets the -5 local position. The 8-unit collider and
        // VisibleAreaLength 6 shrink the scroll viewport.
        scrollableArea.transform.localPosition = new Vector3(-5, 3f, -0.25f);
        scrollableArea.GetComponent<BoxCollider>().center = new Vector3(5, -4f, 0);
        scrollableArea.GetComponent<BoxCollider>().size = new Vector3(10, 8, 1);
        scrollableArea.GetComponent<tk2dUIScrollableArea>().VisibleAreaLength = 6f;

        gameArea.transform.localScale = Vector3.one * 0.65f;

        btnSounds.transform.localPosition = new Vector3(0, 5.3f, 0);
        btnMusic.transform.localPosition = new Vector3(0, 2.5f, 0);
        btnLanguage.transform.localPosition = new Vector3(0, -0.3f, 0);
        btnAbout.transform.localPosition = new Vector3(-0, -3.1f, 0);

        // Language rows sit 3.4 units apart, at 4.55, 1.15 and -2.25.
        enLang.localPosition = new Vector3(-2.55f, 4.55f);
        deLang.localPosition = new Vector3(2.55f, 4.55f);
        esLang.localPosition = new Vector3(-2.55f, 1.15f);
        frLang.localPosition = new Vector3(2.55f, 1.15f);
        itLang.localPosition = new Vector3(-2.55f, -2.25f);
        ptLang.localPosition = new Vector3(2.55f, -2.25f);

        yield return null;
    }

    /// <summary>
    /// Layout for aspect above 0.6 up to 0.7: larger scroll viewport (collider 10 high,
    /// VisibleAreaLength 8), game area at 0.8, and options buttons 3.2 apart (6, 2.8, -0.4, -3.6).
    /// Main menu buttons and difficulty buttons keep their scene positions.
    /// </summary>
    private IEnumerator SetObjectsFor10to16()
    {
        mainMenuLogo.transform.localPosition = new Vector3(0, 3.8f, 0);

        scrollableArea.transform.localPosition = new Vector3(-5, 3.9f, -0.25f);
        scrollableArea.GetComponent<BoxCollider>().center = new Vector3(5, -4.8f, 0);
        scrollableArea.GetComponent<BoxCollider>().size = new Vector3(10, 10, 1);
        scrollableArea.GetComponent<tk2dUIScrollableArea>().VisibleAreaLength = 8f;

        gameArea.transform.localScale = Vector3.one * 0.8f;

        btnSounds.transform.localPosition = new Vector3(0, 6f, 0);
        btnMusic.transform.localPosition = new Vector3(0, 2.8f, 0);
        btnLanguage.transform.localPosition = new Vector3(0, -0.4f, 0);
        btnAbout.transform.localPosition = new Vector3(-0, -3.6f, 0);

        aboutLogo.transform.localScale = Vector3.one * 0.9f;
        aboutStuff.transform.localScale = Vector3.one * 0.9f;

        // Rows at 5.55, 1 and -3.55, i.e. 4.55 apart.
        enLang.localPosition = new Vector3(-2.55f, 5.55f);
        deLang.localPosition = new Vector3(2.55f, 5.55f);
        esLang.localPosition = new Vector3(-2.55f, 1f);
        frLang.localPosition = new Vector3(2.55f, 1f);
        itLang.localPosition = new Vector3(-2.55f, -3.55f);
        ptLang.localPosition = new Vector3(2.55f, -3.55f);

        yield return null;
    }

    /// <summary>
    /// For widths under 320 px. It matches the 3:4 layout except for a main menu logo scale of 0.8
    /// instead of 0.9 and the about logo at y 4.25 instead of 4.3.
    /// </summary>
    private IEnumerator SetObjectsFor240px()
    {
        mainMenuLogo.transform.localPosition = new Vector3(0, 3.7f, 0);
        mainMenuLogo.transform.localScale = Vector3.one * 0.8f;

        mainMenuButtons.transform.localPosition = new Vector3(0, -1f, 0);

        scrollableArea.transform.localPosition = new Vector3(-5, 3f, -0.25f);
        scrollableArea.GetComponent<BoxCollider>().center = new Vector3(5, -4f, 0);
        scrollableArea.GetComponent<BoxCollider>().size = new Vector3(10, 8, 1);
        scrollableArea.GetComponent<tk2dUIScrollableArea>().VisibleAreaLength = 6f;

        aboutLogo.transform.localPosition = new Vector3(0, 4.25f, 0);
        aboutLogo.transform.localScale = Vector3.one * 0.8f;
        aboutStuff.transform.localScale = Vector3.one * 0.8f;

        difficultySelectionButtons[0].transform.localPosition = new Vector3(0, 5.3f, 0);
        difficultySelectionButtons[1].transform.localPosition = new Vector3(0, 2.5f, 0);
        difficultySelectionButtons[2].transform.localPosition = new Vector3(0, 2.5f, 0);
        difficultySelectionButtons[3].transform.localPosition = new Vector3(0, -0.3f, 0);
        difficultySelectionButtons[4].transform.localPosition = new Vector3(0, -0.3f, 0);
        difficultySelectionButtons[5].transform.localPosition = new Vector3(0, -3.1f, 0);
        difficultySelectionButtons[6].transform.localPosition = new Vector3(0, -3.1f, 0);

        gameArea.transform.localScale = Vector3.one * 0.65f;

        btnSounds.transform.localPosition = new Vector3(0, 5.3f, 0);
        btnMusic.transform.localPosition = new Vector3(0, 2.5f, 0);
        btnLanguage.transform.localPosition = new Vector3(0, -0.3f, 0);
        btnAbout.transform.localPosition = new Vector3(-0, -3.1f, 0);

        enLang.localPosition = new Vector3(-2.55f, 4.55f);
        deLang.localPosition = new Vector3(2.55f, 4.55f);
        esLang.localPosition = new Vector3(-2.55f, 1.15f);
        frLang.localPosition = new Vector3(2.55f, 1.15f);
        itLang.localPosition = new Vector3(-2.55f, -2.25f);
        ptLang.localPosition = new Vector3(2.55f, -2.25f);

        yield return null;
    }

    /// <summary>
    /// For widths 320 to 479 px. It is close to the 10:16 values but puts the logo at 3.7 and the
    /// list at y 4, scales the about panel to 0.85, spaces options buttons 3 units apart (5.5, 2.5,
    /// -0.5, -3.5) and language rows 4.55 apart (5.05, 0.5, -4.05).
    /// </summary>
    private IEnumerator SetObjectsFor320px()
    {
        mainMenuLogo.transform.localPosition = new Vector3(0, 3.7f, 0);

        scrollableArea.transform.localPosition = new Vector3(-5, 4f, -0.25f);
        scrollableArea.GetComponent<BoxCollider>().center = new Vector3(5, -4.8f, 0);
        scrollableArea.GetComponent<BoxCollider>().size = new Vector3(10, 10, 1);
        scrollableArea.GetComponent<tk2dUIScrollableArea>().VisibleAreaLength = 8f;

        aboutLogo.transform.localScale = Vector3.one * 0.85f;
        aboutStuff.transform.localScale = Vector3.one * 0.85f;

        gameArea.transform.localScale = Vector3.one * 0.8f;

        btnSounds.transform.localPosition = new Vector3(0, 5.5f, 0);
        btnMusic.transform.localPosition = new Vector3(0, 2.5f, 0);
        btnLanguage.transform.localPosition = new Vector3(0, -0.5f, 0);
        btnAbout.transform.localPosition = new Vector3(-0, -3.5f, 0);

        enLang.localPosition = new Vector3(-2.55f, 5.05f);
        deLang.localPosition = new Vector3(2.55f, 5.05f);
        esLang.localPosition = new Vector3(-2.55f, 0.5f);
        frLang.localPosition = new Vector3(2.55f, 0.5f);
        itLang.localPosition = new Vector3(-2.55f, -4.05f);
        ptLang.localPosition = new Vector3(2.55f, -4.05f);

        yield return null;
    }
}
