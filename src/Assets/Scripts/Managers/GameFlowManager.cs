/*
 * Drives the game from startup to exit by sequencing the other managers it holds references to. At
 * launch, one coroutine runs initialization: UI, localization, screen resolution, stored
 * preferences, level files, the save file and audio, in that order. A second coroutine waits for
 * that to finish, then fades out the splash screen. After that, the public methods fill the level
 * selection screen for one of four difficulties and load, reload or step between levels. Update
 * and the application focus and pause handlers map the Escape key and app suspension onto UI
 * actions. All three do nothing until the gameStarted flag is set at the end of initialization.
 */
using System.Collections;
using UnityEngine;

/// <summary>
	/// Class that deals with all aspects of loading levels, levels data, enumerating levels etc....
	/// All major changes between game screens and selection screens occurs here.
	/// Manager also holds direct references to the other managers.
	/// </summary>
	public class GameFlowManager : MonoBehaviour 
	{
		[Header("Managers")]
		public GameManager GM;
		public LevelManager LM;
		public LevelFileManager LFM;
		public UIManager UIM;
		public AllRowsManager ARM;
		public LevelScrollScript LSS;
		public HintsManager HM;
		public ResolutionManager RM;
		public AudioManager AM;
		public LocalizationManager LcM;
		
		[Header("Stuff")]
		public GameObject GameField;

		public GameObject splashScreen;
		public tk2dSprite splashScreenBg;
		public tk2dSprite splashScreenSpr;

		/// <summary>
		/// Set only at the end of Initialization; until then Update, the focus and pause handlers,
		/// and the splash fade all do nothing.
		/// </summary>
		public bool gameStarted;
		public bool wasInShop;
		public bool showRateUsInThisSession;
		public bool rateShowed;
		public int levelsWon;
		/// <summary>
		/// Compared with the value stored under firstRunKey, so raising this number makes the next
		/// launch count as a first run again.
		/// </summary>
		public int gameVersion = 5;

		public bool allSounds = true;
		public bool music = true;
		public bool sounds = true;
		string musicKey = "music";
		string soundsKey = "sounds";
		string languageKey = "language";
		string firstRunKey = "firstRun";
		public string rated = "rated";
		public string inShop = "wasInShop";
		public string session = "gameSession";
		
		void Start()
		{
			splashScreen.SetActive(true);
			// Both coroutines start in the same frame; SplashHideAfterGameLoading polls
			// gameStarted, so reset it before either runs.
			gameStarted = false;
			StartCoroutine(Initialization());
			StartCoroutine(SplashHideAfterGameLoading());
		}

		IEnumerator Initialization()
		{
			// Runs before anything else because it rewrites the stored version, and the result is
			// only used later by SaveManager.LoadSavePrefs.
			bool firstRun = CheckFirstRun();

			UIM.Init();
			LcM.Init();
			// The game field is switched on for the resolution check and read of gameArea's scale,
			// then switched off again at the end of loading.
			GameField.SetActive(true);
			yield return StartCoroutine(RM.CheckResolution());
			
			CheckIfSoundExists();
			GM.gameFieldScale = RM.gameArea.transform.localScale.x;

			// The shop flag is stored as 1 or 0; if the key is missing, the current field value is
			// written as the default.
			if(PlayerPrefs.HasKey(inShop))
			{
				wasInShop = PlayerPrefs.GetInt(inShop) == 1;
			}
			else 
				PlayerPrefs.SetInt(inShop, wasInShop ? 1 : 0);

			if(!PlayerPrefs.HasKey(session))
			{
				PlayerPrefs.SetInt(session, 1);
			}
			else
			{
				// The session counter goes up once per launch. Unrated: the prompt shows on even
				// sessions, e.g. session 4. Rated (1): it shows only on multiples of 20, e.g.
				// session 40. The very first launch only creates the counter and never shows the
				// prompt.
				int tempSess = PlayerPrefs.GetInt(session);
				tempSess ++;
				PlayerPrefs.SetInt(session, tempSess);
				if(!PlayerPrefs.HasKey(rated) || PlayerPrefs.GetInt(rated) == 0)
				{	
					if(tempSess % 2 == 0)
					{
						showRateUsInThisSession = true;
					}
				}
				else if(PlayerPrefs.HasKey(rated) && PlayerPrefs.GetInt(rated) == 1)
				{
					if(tempSess % 20 == 0)
					{
						showRateUsInThisSession = true;
					}
				}
			}
			
			// CheckIfLanguageExists writes a default of 1 when the key is missing, so FirstStart
			// runs only on the launch that creates it.
			if(!CheckIfLanguageExists())
			{
				LcM.FirstStart();
			}
			else
			{
				LoadLanguage();
			}

			LFM.Init();
			
			// The save file is created before it is loaded, and the sound defaults written by
			// CheckIfSoundExists are in place before LoadSoundStates reads them.
			yield return StartCoroutine(SaveManager.CreateSaveFile());
			yield return StartCoroutine(SaveManager.LoadSavePrefs(firstRun));
			
			LoadSoundStates();
			
			yield return StartCoroutine(AM.InitializeSoundsAndMusic());

			GameField.SetActive(false);
			gameStarted = true;
			Debug.Log("Game fully loaded, time from start: " + Time.realtimeSinceStartup);

			yield return null;
		}
		
		//Check for first run or version upgrade...
		bool CheckFirstRun()
		{
			if(!PlayerPrefs.HasKey(firstRunKey))
			{
				PlayerPrefs.SetInt(firstRunKey, gameVersion);
				return true;
			} 
			if(PlayerPrefs.GetInt(firstRunKey) < gameVersion)
			{
				PlayerPrefs.SetInt(firstRunKey, gameVersion);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes 1 (on) for any missing music or sound key, so the reads in LoadSoundStates always
		/// find a value.
		/// </summary>
		void CheckIfSoundExists()
		{
			if(!PlayerPrefs.HasKey(musicKey))
			{
				PlayerPrefs.SetInt(musicKey, 1);
			}
			if(!PlayerPrefs.HasKey(soundsKey))
			{
				PlayerPrefs.SetInt(soundsKey, 1);
			}
		}

		/// <summary>
		/// Copies the stored 1/0 values into the music and sounds fields, then lets the UI redraw
		/// its toggles from them.
		/// </summary>
		void LoadSoundStates()
		{
			if(PlayerPrefs.GetInt(musicKey) == 1)
			{
				music = true;
			}
			else
			{
				music = false;
			}
			if(PlayerPrefs.GetInt(soundsKey) == 1)
			{
				sounds = true;
			}
			else
			{
				sounds = false;
			}
			UIM.ReloadSoundStates();
		}

		/// <summary>
		/// Writes the music and sounds fields back as 1/0 and flushes PlayerPrefs to disk right
		/// away.
		/// </summary>
		public void SaveOnlySound()
		{
			if(music)
			{
				PlayerPrefs.SetInt(musicKey, 1);
			}
			else
			{
				PlayerPrefs.SetInt(musicKey, 0);
			}
			if(sounds)
			{
				PlayerPrefs.SetInt(soundsKey, 1);
			}
			else
			{
				PlayerPrefs.SetInt(soundsKey, 0);
			}
			PlayerPrefs.Save();
		}

		void LoadLanguage()
		{
			LcM.ChangeLanguageTo(PlayerPrefs.GetInt(languageKey));
		}

		/// <summary>
		/// Read back by LoadLanguage on the next start.
		/// </summary>
		public void SaveOnlyLanguage(int language)
		{
			PlayerPrefs.SetInt(languageKey, language);
		}

		bool CheckIfLanguageExists()
		{
			if(!PlayerPrefs.HasKey(languageKey))
			{
				PlayerPrefs.SetInt(languageKey, 1);
				return false;
			}
			else 
				return true;
		}

		//Functions used to load level selection data and levels...
		#region LevelLoading
		public IEnumerator LoadBeginnerLevels()
		{
			// The four Load…Levels coroutines differ only in the difficulty index (0 to 3), the
			// level list and the save fields. The ARM fields must be set before SetLevels, Init
			// and Refresh, which run in that order. The scroll view is then moved to the last
			// unlocked level out of count.
			int count = LevelFileManager.begginerLevels.Count;
			Save tempSave = SaveManager.ReturnSaveFile();
			yield return null;

			ARM.levelDifficulty = 0;
			ARM.totalLevels = count;
			ARM.totalStars = tempSave.totalBeginnerStars;
			ARM.lastUnlockedLevel = tempSave.lastUnlockedBeginner;
			ARM.SetLevels(tempSave.beginnerLevelsSave);
			ARM.Init();
			ARM.Refresh();
			
			HM.numberOfHints = tempSave.numberOfHints;
			LSS.SetAreaToLatestUnlockedLevel(ARM.lastUnlockedLevel, count);
			
			yield return null;
		}

		public IEnumerator LoadIntermediateLevels()
		{
			int count = LevelFileManager.intermedLevels.Count;
			Save tempSave = SaveManager.ReturnSaveFile();
			yield return null;

			ARM.levelDifficulty = 1;
			ARM.totalLevels = count;
			ARM.totalStars = tempSave.totalIntermediateStars;
			ARM.lastUnlockedLevel = tempSave.lastUnlockedIntermediate;
			ARM.SetLevels(tempSave.intermediateLevelsSave);
			ARM.Init();
			ARM.Refresh();
			
			HM.numberOfHints = tempSave.numberOfHints;
			LSS.SetAreaToLatestUnlockedLevel(ARM.lastUnlockedLevel, count);
			
			yield return null;
		}

		public IEnumerator LoadAdvancedLevels()
		{
			int count = LevelFileManager.advancedLevels.Count;
			Save tempSave = SaveManager.ReturnSaveFile();
			yield return null;

			ARM.levelDifficulty = 2;
			ARM.totalLevels = count;
			ARM.totalStars = tempSave.totalAdvancedStars;
			ARM.lastUnlockedLevel = tempSave.lastUnlockedAdvanced;
			ARM.SetLevels(tempSave.advancedLevelsSave);
			ARM.Init();
			ARM.Refresh();
			
			HM.numberOfHints = tempSave.numberOfHints;
			LSS.SetAreaToLatestUnlockedLevel(ARM.lastUnlockedLevel, count);
			
			yield return null;
		}

		public IEnumerator LoadExpertLevels()
		{
			int count = LevelFileManager.expertLevels.Count;
			Save tempSave = SaveManager.ReturnSaveFile();
			yield return null;

			ARM.levelDifficulty = 3;
			ARM.totalLevels = count;
			ARM.totalStars = tempSave.totalExpertStars;
			ARM.lastUnlockedLevel = tempSave.lastUnlockedExpert;
			ARM.SetLevels(tempSave.expertLevelsSave);
			ARM.Init();
			ARM.Refresh();
			
			HM.numberOfHints = tempSave.numberOfHints;
			LSS.SetAreaToLatestUnlockedLevel(ARM.lastUnlockedLevel, count);
			
			yield return null;
		}

		public void LoadLevelAndSwitchFromLevelSelection(int levelID)
		{
			// The screen transition is started but not awaited, so the level is built while the
			// transition runs.
			StartCoroutine(UIM.LoadGameScreenFromlevels());
			LoadLevel(levelID);		
		}

		/// <summary>
		/// Picks the highest difficulty already started, judged by the next tier still being 0. For
		/// example, lastUnlockedIntermediate 0 and lastUnlockedBeginner 7 loads beginner level 6.
		/// </summary>
		public void LoadLastUnlockedLevel()
		{
			Save tempSave = SaveManager.ReturnSaveFile();
			HM.numberOfHints = tempSave.numberOfHints;

			StartCoroutine(UIM.LoadGameScreenFromMenu());

			if(tempSave.lastUnlockedIntermediate == 0)
			{
				LM.levelDifficulty = 0;
				LM.levelID = tempSave.lastUnlockedBeginner-1;
				LoadLevel(LM.levelID);
			}
			else if(tempSave.lastUnlockedAdvanced == 0)
			{
				LM.levelDifficulty = 1;
				LM.levelID = tempSave.lastUnlockedIntermediate-1;
				LoadLevel(LM.levelID);
			}
			else if(tempSave.lastUnlockedExpert == 0)
			{
				LM.levelDifficulty = 2;
				LM.levelID = tempSave.lastUnlockedAdvanced-1;
				LoadLevel(LM.levelID);
			}
			else
			{
				LM.levelDifficulty = 3;
				LM.levelID = tempSave.lastUnlockedExpert-1;
				LoadLevel(LM.levelID);
			}
		}

		public void ReloadLevel()
		{
			LM.LoadAndCreateLevel(LM.levelID);
		}

		/// <summary>
		/// Both button handlers are ignored while a hint plays. The level and GameManager state are
		/// reset before the neighbouring level is built.
		/// </summary>
		public void LoadPrevFromBtn()
		{
			//disable loading includes in case hint is playing
			if(HM.enabledHint)
				return;

			// Level 0 has no previous level, so the button does nothing there.
			if(LM.levelID == 0)
				return;

			LM.ResetGame();
			GM.ResetStateOfLevel();
			LoadPrevLevel();
		}
		public void LoadNextFromBtn()
		{
			Save tempSave = SaveManager.ReturnSaveFile();
			//disable loading includes in case hint is playing
			if(HM.enabledHint)
				return;

			// Blocks moving past the last unlocked level. For example, with lastUnlockedBeginner
			// 5, levelID 4 gives 5 >= 5 and is blocked, while levelID 3 loads 4. An unknown
			// difficulty falls through to the load.
			switch (LM.levelDifficulty) 
			{
				case 0:
				if(LM.levelID + 1 >= tempSave.lastUnlockedBeginner)
					return;
				break;
				case 1:
				if(LM.levelID + 1 >= tempSave.lastUnlockedIntermediate)
					return;
				break;
				case 2:
				if(LM.levelID + 1 >= tempSave.lastUnlockedAdvanced)
					return;
				break;
				case 3:
				if(LM.levelID + 1 >= tempSave.lastUnlockedExpert)
					return;
				break;
				default:
				break;
			}

			LM.ResetGame();
			GM.ResetStateOfLevel();
			LoadNextLevel();
		}

		/// <summary>
		/// These only build the level; they reset nothing, so callers must call ResetGame and
		/// ResetStateOfLevel first.
		/// </summary>
		public void LoadPrevLevel()
		{
			LM.LoadAndCreateLevel(LM.levelID - 1);
		}
		public void LoadNextLevel()
		{
			LM.LoadAndCreateLevel(LM.levelID + 1);
		}
		public void LoadLevel(int levelID)
		{
			LM.LoadAndCreateLevel(levelID);
		}
		#endregion


		IEnumerator SplashHideAfterGameLoading()
		{
			while(!gameStarted)
			{
				yield return null;
			}

			// The start menu starts its own transition while the splash fades. Each frame, alpha
			// drops by twice the elapsed time, so an opaque sprite reaches zero after about half a
			// second. The loop runs for one second of accumulated time before the splash is turned
			// off.
			StartCoroutine(UIM.ShowStartMenu());
			float t = 0f;
			while(t < 1f)
			{
				float delta = Time.deltaTime;

				splashScreenBg.color -= new Color(0, 0, 0, delta * 2f);
				splashScreenSpr.color -= new Color(0, 0, 0, delta * 2f);

				t += delta;
				yield return null;
			}
			splashScreen.SetActive(false);
		}

		public void ExitApplication()
		{
			// Writes the current save object to disk before quitting.
			Save tempSave = SaveManager.ReturnSaveFile();
			SaveManager.SaveSaveFile(tempSave);
			Application.Quit();
		}

		IEnumerator JumpFromGameToLevelSelectionMenu()
		{
			// Waits for the transition to the level screen to finish, then clears the level, so
			// the reset happens off screen.
			yield return StartCoroutine(UIM.ShowLevelsFromGame());
			LM.ResetGame();
			GM.ResetStateOfLevel();
			yield return null;
		}

		//Handle escape buton in various doors...
		void Update()
		{
			// Panels are shown at local x 0 and parked at x -11, and each Escape press checks the
			// screens in a fixed order: pause, quit dialog, in-game, then the menu screens. Only
			// the first match acts. Most branches are skipped while fullScreenBlocker is active.
			if(!gameStarted)
				return;

			if(Input.GetKeyDown(KeyCode.Escape))
			{
				//Pause menu is opened, check for instructions or pausing game...
				if(UIM.gamePause.transform.localPosition.x == 0)
				{
					if(UIM.visibleInstructions)
					{
						// While instructions are open over the pause menu, Escape closes them only
						// if the UI allows it; otherwise it is ignored.
						if(UIM.canGoBackFromInstructions)
							UIM.ShowInstructions(false);
					}
					else
						UIM.PauseGame(false);
				}
				//Exit/quit menu is open, close it...
				else if(UIM.gameQuit.transform.localPosition.x == 0)
				{
					UIM.QuitGame(false);
				}
				//If current level is still in game, go back to level selection
				else if(UIM.game.activeInHierarchy && UIM.gamePause.transform.localPosition.x == -11f && UIM.gameWon.transform.localPosition.x == -11f && !UIM.fullScreenBlocker.activeInHierarchy)
				{
					StartCoroutine(JumpFromGameToLevelSelectionMenu());
				}
				//Check if one of the doors is opened, close the door, or if there is no door and current level is out, ask for quit...
				else if(UIM.language.activeInHierarchy && !UIM.fullScreenBlocker.activeInHierarchy)
				{
					StartCoroutine(UIM.ShowLanguageSelection(false));
				}
				else if(UIM.instructions.activeInHierarchy && !UIM.fullScreenBlocker.activeInHierarchy)
				{
					StartCoroutine(UIM.ShowAboutStuff(false));
				}
				else if(UIM.levelSelection.activeInHierarchy && !UIM.fullScreenBlocker.activeInHierarchy)
				{
					StartCoroutine(UIM.ShowDiffFromLevels());
				}
				else if(UIM.difficultySelection.activeInHierarchy && !UIM.fullScreenBlocker.activeInHierarchy)
				{
					StartCoroutine(UIM.ShowMenuFromDiff());
				}
				else if(UIM.options.activeInHierarchy && !UIM.fullScreenBlocker.activeInHierarchy)
				{
					StartCoroutine(UIM.ShowMenuFromOptions());
				}
				else if(UIM.mainMenu.activeInHierarchy && UIM.mainMenu.transform.localPosition.y == 0 && UIM.gameQuit.transform.localPosition.x == -11f && !UIM.fullScreenBlocker.activeInHierarchy)
				{
					// Escape on the main menu at rest opens the quit dialog; pressing it again
					// closes that dialog through the earlier branch.
					UIM.QuitGame(true);
				}
			}
		}


		void OnApplicationFocus(bool hasFocus)
		{
			if(!gameStarted)
				return;

			// Only channels the player has enabled are stopped and restarted, so regaining focus
			// never turns on a channel the player has muted.
			if(!hasFocus)
			{
				if(sounds)
					AM.StartOrStopSounds(false);
				if(music)
					AM.StartOrStopMusic(false);

				if(UIM.game.activeInHierarchy)
				{
					// An open rate prompt is closed only if the player has already rated (value
					// 1). Otherwise a running level with no pause, win or blocker overlay gets
					// paused.
					if(UIM.rateVisible)
					{
						if(PlayerPrefs.HasKey(GM.GFM.rated) && PlayerPrefs.GetInt(GM.GFM.rated) == 1)
							UIM.ShowRateUs(false, true);
					}
					else
					{
						if(UIM.gamePause.transform.localPosition.x == -11f && UIM.gameWon.transform.localPosition.x == -11f && !UIM.fullScreenBlocker.activeInHierarchy)
							UIM.PauseGame(true);
					}
				}
			}
			else
			{
				if(sounds)
					AM.StartOrStopSounds(true);
				if(music)
					AM.StartOrStopMusic(true);
			}
		}	

		void OnApplicationPause(bool pause)
		{
			if(!gameStarted)
				return;

			// Reacts to app suspension in the same way OnApplicationFocus reacts to losing and
			// regaining focus.
			if(pause)
			{
				if(sounds)
					AM.StartOrStopSounds(false);
				if(music)
					AM.StartOrStopMusic(false);

				if(UIM.game.activeInHierarchy)
				{
					if(UIM.rateVisible)
					{
						if(PlayerPrefs.HasKey(GM.GFM.rated) && PlayerPrefs.GetInt(GM.GFM.rated) == 1)
							UIM.ShowRateUs(false, true);
					}
					else
					{
						if(UIM.gamePause.transform.localPosition.x == -11f && UIM.gameWon.transform.localPosition.x == -11f && !UIM.fullScreenBlocker.activeInHierarchy)
							UIM.PauseGame(true);
					}
				}
			}
			else
			{
				if(sounds)
					AM.StartOrStopSounds(true);
				if(music)
					AM.StartOrStopMusic(true);
			}
		}
	}
