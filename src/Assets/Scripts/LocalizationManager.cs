/*
 * Loads UI text in the current language through the SmartLocalization LanguageManager singleton
 * and writes it onto TextMeshPro labels. Init must run first, because every other method reads the
 * cached manager. FirstStart picks a language from the system language, while ChangeLanguageTo
 * applies a player's choice. Both then fetch every string by key, push the strings onto the
 * labels, and apply per-language font sizes. The integer language ID (1 en, 2 de, 3 es, 4 fr, 5
 * it, 6 pt-BR) is shared by both language switches and the size switch, and it is saved through
 * GFM.
 */
using UnityEngine;
using SmartLocalization;

public class LocalizationManager : MonoBehaviour {

	[Header ("Manager")]
	public GameFlowManager GFM;

	[Header ("Keys")]
	public string aboutKey = "AboutKey";
	public string advancedKey = "AdvancedKey";
	public string backKey = "BackKey";
	public string beginnerKey = "BeginnerKey";
	public string bestKey = "BestKey";
	public string expertKey = "ExpertKey";
	public string gamePausedKey = "GamePausedKey";
	public string hintKey = "HintKey";
	public string homeKey = "HomeKey";
	public string infoKey = "InfoKey";
	public string inMovesKey = "InMovesKey";
	public string instructionsKey = "InstructionsKey";
	public string instructionsWordkey = "InstructionsWordKey";
	public string intermediateKey = "IntermediateKey";
	public string languageKey = "LanguageKey";
	public string levelCompleteKey = "LevelCompletedKey";
	public string levelKey = "LevelKey";
	public string levelsKey = "LevelsKey";
	public string lockedKey = "LockedKey";
	public string moveKey = "MoveKey";
	public string movesKey = "MovesKey";
	public string musicKey = "MusicKey";
	public string nextKey = "NextKey";
	public string offKey = "OffKey";
	public string onKey = "OnKey";
	public string optionsKey = "OptionsKey";
	public string pauseKey = "PauseKey";
	public string playKey = "PlayKey";
	public string previousKey = "PreviousKey";
	public string quitKey = "QuitKey";
	public string reallyQuitKey = "ReallyQuitKey";
	public string replayKey = "ReplayKey";
	public string restartKey = "RestartKey";
	public string resumeKey = "ResumeKey";
	public string solvedInKey = "SolvedInKey";
	public string soundsKey = "SoundsKey";
	public string targetKey = "TargetKey";
	public string undoKey = "UndoKey";
	/// <summary>
	/// These three keys have no cached string field: ReloadAllStrings writes their text straight
	/// onto the rate-us labels.
	/// </summary>
	public string rateKey = "RateUsKey";
	public string pleaseRateKey = "PleaseRateUsKey";
	public string thankKey = "ThankYouKey";

	[Header ("Localized strings")]
	public string advanced;
	public string begginer;
	public string intermediate;
	public string expert;

	[Space]
	public string about;
	public string back;
	public string best;
	public string gamePaused;
	public string hint;
	public string home;
	public string info;
	public string inMoves;
	public string instructions;
	public string instructionsWord;
	public string language;
	public string levelComplete;
	public string level;
	public string levels;
	public string locked;
	public string move;
	public string moves;
	public string music;
	public string next;
	public string off;
	public string on;
	public string options;
	public string pause;
	public string play;
	public string previous;
	public string quit;
	public string reallyQuit;
	public string replay;
	public string restart;
	public string resume;
	public string solvedIn;
	public string sounds;
	public string target;
	public string undo;

	/// <summary>
	/// This is null until Init runs. SetLanguageOnStart, ChangeLanguageTo and ReloadAllStrings all
	/// dereference it.
	/// </summary>
	private SmartLocalization.LanguageManager LangM;

	/// <summary>
	/// A value of -1 means no language was matched. It stays -1 when the system language is
	/// "Unknown" or falls to the default case at first start. ChangeSizesOfTextFields has no case
	/// for -1, so font sizes keep their scene values.
	/// </summary>
	public int languageID = -1;

	[Header ("UI Elements")]
	public TMPro.TextMeshPro UI_play;
	public TMPro.TextMeshPro UI_levels;
	public TMPro.TextMeshPro UI_options;
	public TMPro.TextMeshPro[] UI_sounds;
	public TMPro.TextMeshPro[] UI_music;
	public TMPro.TextMeshPro UI_language;
	public TMPro.TextMeshPro UI_about;
	public TMPro.TextMeshPro[] UI_begginer;
	public TMPro.TextMeshPro[] UI_intermediate;
	public TMPro.TextMeshPro[] UI_advanced;
	public TMPro.TextMeshPro[] UI_expert;
	public TMPro.TextMeshPro[] UI_locked;
	public TMPro.TextMeshPro UI_move;
	public TMPro.TextMeshPro[] UI_target;
	public TMPro.TextMeshPro[] UI_best;
	public TMPro.TextMeshPro UI_gamepaused;
	public TMPro.TextMeshPro[] UI_instructions;
	public TMPro.TextMeshPro UI_instructionsWord;
	public TMPro.TextMeshPro UI_pauseHome;
	public TMPro.TextMeshPro UI_levelWon;
	public TMPro.TextMeshPro UI_quit;
	public TMPro.TextMeshPro UI_reallyQuit;
	public TMPro.TextMeshPro UI_rateUs;
	public TMPro.TextMeshPro UI_pleaseRateUs;
	public TMPro.TextMeshPro UI_thankYou;

	/// <summary>
	/// Caches the singleton. Call it before FirstStart or ChangeLanguageTo.
	/// </summary>
	public void Init()
	{
		LangM = LanguageManager.Instance;
	}

	/// <summary>
	/// The language must be chosen before strings are fetched, so that labels use it. The sizes are
	/// then picked by the ID that SetLanguageOnStart left behind.
	/// </summary>
	public void FirstStart()
	{
		SetLanguageOnStart ();
		ReloadAllStrings ();
		ChangeSizesOfTextFields(languageID);
	}

	/// <summary>
	/// Maps the system language's English name to a culture code and an ID. "Portuguese" and
	/// "Portuguese (Brazil)" both load pt-BR with ID 6.
	/// </summary>
	public void SetLanguageOnStart()
	{
		string systemLanguage = LangM.GetSystemLanguageEnglishName();
		Debug.Log ("Detected language of system: " + systemLanguage);
		// Returning here skips both the language change and the save, so the manager keeps
		// whatever language it already had loaded.
		if (systemLanguage == "Unknown")
			return;

		switch (systemLanguage) {
			case "English":
				LangM.ChangeLanguage ("en");
				languageID = 1;
				break;
			case "French":
				LangM.ChangeLanguage ("fr");
				languageID = 4;
				break;
		case "German":
				LangM.ChangeLanguage ("de");
				languageID = 2;
				break;
		case "Italian":
				LangM.ChangeLanguage ("it");
				languageID = 5;
				break;
		case "Portuguese":
			LangM.ChangeLanguage ("pt-BR");
			languageID = 6;
			break;
		case "Portuguese (Brazil)":
			LangM.ChangeLanguage ("pt-BR");
			languageID = 6;
			break;
			case "Spanish":
				LangM.ChangeLanguage ("es");
				languageID = 3;
				break;
			// An unmatched name loads the manager's default language but leaves languageID
			// unchanged. At first start that is -1, and -1 is what gets saved below.
			default:
				LangM.ChangeLanguage (LangM.defaultLanguage);
				break;
		}
		Debug.Log ("Language set to "+ LangM.CurrentlyLoadedCulture.englishName);

		//save, so game remembers the  language
		GFM.SaveOnlyLanguage(languageID);
	}

	/// <summary>
	/// Applies a language picked by ID. The ID is stored and saved before the switch, so an ID
	/// outside 1–6 is still kept and saved even though no language is loaded for it. The reload
	/// then uses whichever language was already active, and ChangeSizesOfTextFields leaves sizes
	/// alone.
	/// </summary>
	public void ChangeLanguageTo (int langID) {

		languageID = langID;

		switch (langID) {
		case 1:
			LangM.ChangeLanguage ("en");
			break;
		case 2:
			LangM.ChangeLanguage ("de");
			break;
		case 3:
			LangM.ChangeLanguage ("es");
			break;
		case 4:
			LangM.ChangeLanguage ("fr");
			break;
		case 5:
			LangM.ChangeLanguage ("it");
			break;
		case 6:
			LangM.ChangeLanguage ("pt-BR");
			break;
		}

		GFM.SaveOnlyLanguage (langID);
		// The log reads the culture back from the manager, so it shows what actually loaded rather
		// than the requested ID.
		Debug.Log ("[*] Language set to " + LangM.CurrentlyLoadedCulture.englishName);

		ReloadAllStrings ();
		ChangeSizesOfTextFields (langID);

		// This runs last, after all labels hold the new language's text.
		GFM.UIM.ReloadSoundStates ();
	}

	/// <summary>
	/// Works in two phases. First it fetches each key from the loaded language into the cached
	/// fields. Then it copies those values onto the labels. Labels that appear in several places
	/// are arrays, so one fetched string fills every copy.
	/// </summary>
	private void ReloadAllStrings() {
		about = LangM.GetTextValue(aboutKey);
		advanced = LangM.GetTextValue(advancedKey);
		begginer = LangM.GetTextValue(beginnerKey);
		intermediate = LangM.GetTextValue(intermediateKey);
		expert = LangM.GetTextValue(expertKey);
		back = LangM.GetTextValue(backKey);
		best = LangM.GetTextValue(bestKey);
		gamePaused = LangM.GetTextValue(gamePausedKey);
		hint = LangM.GetTextValue(hintKey);
		home = LangM.GetTextValue(homeKey);
		info = LangM.GetTextValue(infoKey);
		inMoves = LangM.GetTextValue(inMovesKey);
		instructions = LangM.GetTextValue(instructionsKey);
		instructionsWord = LangM.GetTextValue(instructionsWordkey);
		language = LangM.GetTextValue(languageKey);
		levelComplete = LangM.GetTextValue(levelCompleteKey);
		level = LangM.GetTextValue(levelKey);
		levels = LangM.GetTextValue(levelsKey);
		locked = LangM.GetTextValue(lockedKey);
		move = LangM.GetTextValue(moveKey);
		moves = LangM.GetTextValue(movesKey);
		music = LangM.GetTextValue(musicKey);
		next = LangM.GetTextValue(nextKey);
		off = LangM.GetTextValue(offKey);
		on = LangM.GetTextValue(onKey);
		options = LangM.GetTextValue(optionsKey);
		pause = LangM.GetTextValue(pauseKey);
		play = LangM.GetTextValue(playKey);
		previous = LangM.GetTextValue(previousKey);
		quit = LangM.GetTextValue(quitKey);
		reallyQuit = LangM.GetTextValue(reallyQuitKey);
		replay = LangM.GetTextValue(replayKey);
		restart = LangM.GetTextValue(restartKey);
		resume = LangM.GetTextValue(resumeKey);
		solvedIn = LangM.GetTextValue(solvedInKey);
		sounds = LangM.GetTextValue(soundsKey);
		target = LangM.GetTextValue(targetKey);
		undo = LangM.GetTextValue(undoKey);
		// The label assignments start here. Each single label must be assigned in the scene, or
		// this throws.
		UI_play.text = play;
		UI_levels.text = levels;
		UI_options.text = options;

		// The loop variable shares the array's name and hides the field inside the loop body, so
		// the body's assignment targets each element.
		foreach (TMPro.TextMeshPro UI_sound in UI_sounds)
			UI_sound.text = sounds;
		foreach (TMPro.TextMeshPro UI_music in UI_music)
			UI_music.text = music;

		UI_language.text = language;
		UI_about.text = about;
		foreach (TMPro.TextMeshPro UI_begginer in UI_begginer)
			UI_begginer.text = begginer;
		foreach (TMPro.TextMeshPro UI_intermediate in UI_intermediate)
			UI_intermediate.text = intermediate;
		foreach (TMPro.TextMeshPro UI_advanced in UI_advanced)
			UI_advanced.text = advanced;
		foreach (TMPro.TextMeshPro UI_expert in UI_expert)
			UI_expert.text = expert;
		foreach (TMPro.TextMeshPro UI_locked in UI_locked)
			UI_locked.text = locked;
		UI_move.text = move;
		foreach (TMPro.TextMeshPro UI_target in UI_target)
			UI_target.text = target;
		foreach (TMPro.TextMeshPro UI_best in UI_best)
			UI_best.text = best;
		UI_gamepaused.text = gamePaused;
		// Only elements 0 and 1 are written, so UI_instructions needs at least two entries. Any
		// later elements keep their old text.
		UI_instructions[0].text = instructions;
		UI_instructions[1].text = instructions;
		UI_instructionsWord.text = instructionsWord;
		UI_pauseHome.text = home;
		UI_levelWon.text = levelComplete;
		UI_quit.text = quit;
		UI_reallyQuit.text = reallyQuit;
		// These three strings are fetched and applied in one step because no cached field exists
		// for them.
		UI_rateUs.text = LangM.GetTextValue (rateKey);
		UI_pleaseRateUs.text = LangM.GetTextValue (pleaseRateKey);
		UI_thankYou.text = LangM.GetTextValue (thankKey);
	}

	/// <summary>
	/// Sets hard-coded font sizes for one language ID, presumably so each language's text fits its
	/// label. For example, ID 2 gives UI_options 7, UI_levelWon 4.1 and UI_quit 6.75, while ID 1
	/// gives them 10, 6 and 7.5. Only the listed labels and array elements are resized:
	/// UI_sounds[0], UI_music[0], UI_begginer beyond [0], and labels such as UI_about or UI_target
	/// keep their existing sizes. An ID with no case changes nothing.
	/// </summary>
	private void ChangeSizesOfTextFields (int langID) {

		switch (langID) {
		case 1:
			UI_play.fontSize = 10;
			UI_levels.fontSize = 10;
			UI_options.fontSize = 10;
			UI_begginer [0].fontSize = 8;
			UI_intermediate [0].fontSize = 8;
			UI_intermediate [1].fontSize = 8;
			UI_advanced [0].fontSize = 8;
			UI_advanced [1].fontSize = 8;
			UI_expert [0].fontSize = 8;
			UI_expert [1].fontSize = 8;
			// The size set here stays fixed for this language. UI_move differs the most across the
			// cases: 6, 6, 3.7, 6, 5.75 and 4.
			UI_move.fontSize = 6;
			UI_gamepaused.fontSize = 6;
			UI_sounds [1].fontSize = 6;
			UI_music [1].fontSize = 6;
			UI_sounds [2].fontSize = 6;
			UI_music [2].fontSize = 6;
			UI_instructionsWord.fontSize = 6;
			UI_pauseHome.fontSize = 6;
			UI_levelWon.fontSize = 6;
			UI_quit.fontSize = 7.5f;
			break;
		case 2:
			UI_play.fontSize = 10;
			UI_levels.fontSize = 10;
			UI_options.fontSize = 7;
			UI_begginer [0].fontSize = 7;
			UI_intermediate [0].fontSize = 7;
			UI_intermediate [1].fontSize = 7;
			UI_advanced [0].fontSize = 7;
			UI_advanced [1].fontSize = 7;
			UI_expert [0].fontSize = 7;
			UI_expert [1].fontSize = 7;
			UI_move.fontSize = 6;
			UI_gamepaused.fontSize = 6.3f;
			UI_sounds [1].fontSize = 7;
			UI_music [1].fontSize = 7;
			UI_sounds [2].fontSize = 7;
			UI_music [2].fontSize = 7;
			UI_instructionsWord.fontSize = 7;
			UI_pauseHome.fontSize = 7;
			UI_levelWon.fontSize = 4.1f;
			UI_quit.fontSize = 6.75f;
			break;
		case 3:
			UI_play.fontSize = 10;
			UI_levels.fontSize = 10;
			UI_options.fontSize = 10;
			UI_begginer [0].fontSize = 7;
			UI_intermediate [0].fontSize = 7;
			UI_intermediate [1].fontSize = 7;
			UI_advanced [0].fontSize = 7;
			UI_advanced [1].fontSize = 7;
			UI_expert [0].fontSize = 7;
			UI_expert [1].fontSize = 7;
			UI_move.fontSize = 3.7f;
			UI_gamepaused.fontSize = 6;
			UI_sounds [1].fontSize = 6;
			UI_music [1].fontSize = 6;
			UI_sounds [2].fontSize = 6;
			UI_music [2].fontSize = 6;
			UI_instructionsWord.fontSize = 5.8f;
			UI_pauseHome.fontSize = 6;
			UI_levelWon.fontSize = 4.5f;
			UI_quit.fontSize = 8;
			break;
		case 4:
			UI_play.fontSize = 8;
			UI_levels.fontSize = 8;
			UI_options.fontSize = 8;
			UI_begginer [0].fontSize = 6;
			UI_intermediate [0].fontSize = 6;
			UI_intermediate [1].fontSize = 6;
			UI_advanced [0].fontSize = 6;
			UI_advanced [1].fontSize = 6;
			UI_expert [0].fontSize = 6;
			UI_expert [1].fontSize = 6;
			UI_move.fontSize = 6;
			UI_gamepaused.fontSize = 6;
			UI_sounds [1].fontSize = 6;
			UI_music [1].fontSize = 6;
			UI_sounds [2].fontSize = 6;
			UI_music [2].fontSize = 6;
			UI_instructionsWord.fontSize = 6;
			UI_pauseHome.fontSize = 6;
			UI_levelWon.fontSize = 5;
			UI_quit.fontSize = 6.75f;
			break;
		case 5:
			UI_play.fontSize = 7;
			UI_levels.fontSize = 7;
			UI_options.fontSize = 7;
			UI_begginer [0].fontSize = 6;
			UI_intermediate [0].fontSize = 6;
			UI_intermediate [1].fontSize = 6;
			UI_advanced [0].fontSize = 6;
			UI_advanced [1].fontSize = 6;
			UI_expert [0].fontSize = 6;
			UI_expert [1].fontSize = 6;
			UI_move.fontSize = 5.75f;
			UI_gamepaused.fontSize = 6;
			UI_sounds [1].fontSize = 6;
			UI_music [1].fontSize = 6;
			UI_sounds [2].fontSize = 6;
			UI_music [2].fontSize = 6;
			UI_instructionsWord.fontSize = 6;
			UI_pauseHome.fontSize = 6;
			UI_levelWon.fontSize = 4.4f;
			UI_quit.fontSize = 7.5f;
			break;
		case 6:
			// In case 6, UI_play, UI_levels and UI_options share the smallest size of any case
			// (6.3), while the difficulty labels stay at 7.
			UI_play.fontSize = 6.3f;
			UI_levels.fontSize = 6.3f;
			UI_options.fontSize = 6.3f;
			UI_begginer [0].fontSize = 7;
			UI_intermediate [0].fontSize = 7;
			UI_intermediate [1].fontSize = 7;
			UI_advanced [0].fontSize = 7;
			UI_advanced [1].fontSize = 7;
			UI_expert [0].fontSize = 7;
			UI_expert [1].fontSize = 7;
			UI_move.fontSize = 4f;
			UI_gamepaused.fontSize = 6;
			UI_sounds [1].fontSize = 5;
			UI_music [1].fontSize = 5;
			UI_sounds [2].fontSize = 5;
			UI_music [2].fontSize = 5;
			UI_instructionsWord.fontSize = 5;
			UI_pauseHome.fontSize = 5;
			UI_levelWon.fontSize = 5;
			UI_quit.fontSize = 7.5f;
			break;
		}

	}
}
