/*
 * Keeps game progress in one static Save object and mirrors it into PlayerPrefs. Scalar counters
 * are stored as single ints, and each tier's per-level stars, moves and locked flags as three
 * parallel int arrays through PlayerPrefsX. CreateSaveFile builds a fresh save sized to
 * LevelFileManager's level lists when no save flag exists. LoadSavePrefs reads everything back
 * over several frames, then pads each tier to the current level count and writes it again. On a
 * first run the tier star totals are recomputed from the per-level records.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

public static class SaveManager
{

	/// <summary>
	/// Coroutine that returns at once when a save already exists, leaving saveFile untouched.
	/// Otherwise it appends one default record per known level to each tier and persists the
	/// result. Because the Create*List methods append, it expects saveFile's tier lists to start
	/// empty.
	/// </summary>
	public static IEnumerator CreateSaveFile()
	{
        Debug.Log("Creating save file");
        // PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install takes the else
        // branch.
        if (PlayerPrefs.GetInt("saveExists") == 1)
        {
            yield break;
        }
        else
        {
            Debug.Log("File doesnt exists, creating file");
            saveFile.CreateBegginerList(LevelFileManager.begginerLevels.Count);
            saveFile.CreateIntermediateList(LevelFileManager.intermedLevels.Count);
            saveFile.CreateAdvancedList(LevelFileManager.advancedLevels.Count);
            saveFile.CreateExpertList(LevelFileManager.expertLevels.Count);
            Debug.Log("Created lists of saves");
            // Yields a frame between building the lists and writing them, spreading the work over
            // two frames.
            yield return null;
            Debug.Log("Saving data");
            SaveSavePrefs(saveFile);
            yield return null;
        }
	}

    /// <summary>
    /// Works on the in-memory saveFile without reading PlayerPrefs. It pads the tiers and writes
    /// them back, then on a first run recomputes the star totals, which stay in memory until the
    /// next save.
    /// </summary>
    public static IEnumerator LoadSaveFile(bool firstRun)
    {
        CheckIfSaveHasEnoughLevels();
        if (firstRun)
        {
            CheckAllStars();
        }
        yield return null;
    }

    /// <summary>
    /// Returns the shared instance itself, so a caller's edits change in-memory state at once but
    /// reach PlayerPrefs only through SaveSaveFile.
    /// </summary>
    public static Save ReturnSaveFile()
	{
		return(saveFile);
	}

	public static void SaveSaveFile(Save newSave)
	{
        SaveSavePrefs(newSave);
	}

    /// <summary>
    /// Replaces the shared instance with newSave before writing, so later calls work on that
    /// object. It sets saveExists to 1, which makes later CreateSaveFile calls skip.
    /// </summary>
    public static void SaveSavePrefs(Save newSave)
    {
        saveFile = newSave;
        PlayerPrefs.SetInt("saveExists", 1);
        PlayerPrefs.SetInt("numberOfHints", saveFile.numberOfHints);
        PlayerPrefs.SetInt("totalBeginnerStars", saveFile.totalBeginnerStars);
        PlayerPrefs.SetInt("totalIntermediateStars", saveFile.totalIntermediateStars);
        PlayerPrefs.SetInt("totalAdvancedStars", saveFile.totalAdvancedStars);
        PlayerPrefs.SetInt("totalExpertStars", saveFile.totalExpertStars);
        PlayerPrefs.SetInt("lastUnlockedBeginner", saveFile.lastUnlockedBeginner);
        PlayerPrefs.SetInt("lastUnlockedIntermediate", saveFile.lastUnlockedIntermediate);
        PlayerPrefs.SetInt("lastUnlockedAdvanced", saveFile.lastUnlockedAdvanced);
        PlayerPrefs.SetInt("lastUnlockedExpert", saveFile.lastUnlockedExpert);
        // PlayerPrefsX is given plain int arrays, so each tier's records are split into three
        // parallel arrays where index i is level i.
        int[] beginnerStars = new int[saveFile.beginnerLevelsSave.Count];
        int[] beginnerMoves = new int[saveFile.beginnerLevelsSave.Count];
        int[] beginnerLocked = new int[saveFile.beginnerLevelsSave.Count];
        for (int i = 0; i < saveFile.beginnerLevelsSave.Count; i++)
        {
            beginnerStars[i] = saveFile.beginnerLevelsSave[i].stars;
            beginnerMoves[i] = saveFile.beginnerLevelsSave[i].moves;
            beginnerLocked[i] = saveFile.beginnerLevelsSave[i].locked;
        }
        PlayerPrefsX.SetIntArray("beginnerLevelsSave_stars", beginnerStars);
        PlayerPrefsX.SetIntArray("beginnerLevelsSave_moves", beginnerMoves);
        PlayerPrefsX.SetIntArray("beginnerLevelsSave_locked", beginnerLocked);
        int[] intermediateStars = new int[saveFile.intermediateLevelsSave.Count];
        int[] intermediateMoves = new int[saveFile.intermediateLevelsSave.Count];
        int[] intermediateLocked = new int[saveFile.intermediateLevelsSave.Count];
        for (int i = 0; i < saveFile.intermediateLevelsSave.Count; i++)
        {
            intermediateStars[i] = saveFile.intermediateLevelsSave[i].stars;
            intermediateMoves[i] = saveFile.intermediateLevelsSave[i].moves;
            intermediateLocked[i] = saveFile.intermediateLevelsSave[i].locked;
        }
        PlayerPrefsX.SetIntArray("intermediateLevelsSave_stars", intermediateStars);
        PlayerPrefsX.SetIntArray("intermediateLevelsSave_moves", intermediateMoves);
        // This key is read back under exactly this spelling in LoadSavePrefs; both places must
        // change together or the locked flags will not load.
        PlayerPrefsX.SetIntArray("intermediaterLevelsSave_locked", intermediateLocked);
        int[] advancedStars = new int[saveFile.advancedLevelsSave.Count];
        int[] advancedMoves = new int[saveFile.advancedLevelsSave.Count];
        int[] advancedLocked = new int[saveFile.advancedLevelsSave.Count];
        for (int i = 0; i < saveFile.advancedLevelsSave.Count; i++)
        {
            advancedStars[i] = saveFile.advancedLevelsSave[i].stars;
            advancedMoves[i] = saveFile.advancedLevelsSave[i].moves;
            advancedLocked[i] = saveFile.advancedLevelsSave[i].locked;
        }
        PlayerPrefsX.SetIntArray("advancedLevelsSave_stars", advancedStars);
        PlayerPrefsX.SetIntArray("advancedLevelsSave_moves", advancedMoves);
        PlayerPrefsX.SetIntArray("advancedLevelsSave_locked", advancedLocked);
        int[] expertStars = new int[saveFile.expertLevelsSave.Count];
        int[] expertMoves = new int[saveFile.expertLevelsSave.Count];
        int[] expertLocked = new int[saveFile.expertLevelsSave.Count];
        for (int i = 0; i < saveFile.expertLevelsSave.Count; i++)
        {
            expertStars[i] = saveFile.expertLevelsSave[i].stars;
            expertMoves[i] = saveFile.expertLevelsSave[i].moves;
            expertLocked[i] = saveFile.expertLevelsSave[i].locked;
        }
        PlayerPrefsX.SetIntArray("expertLevelsSave_stars", expertStars);
        PlayerPrefsX.SetIntArray("expertLevelsSave_moves", expertMoves);
        PlayerPrefsX.SetIntArray("expertLevelsSave_locked", expertLocked);
    }

	/// <summary>
	/// Coroutine that overwrites the shared saveFile's fields from PlayerPrefs, yielding one frame
	/// after the scalars and after each tier. It then pads and persists the same way LoadSaveFile
	/// does. It should run only after a save has been written, so that the keys exist.
	/// </summary>
	public static IEnumerator LoadSavePrefs(bool firstRun)
	{
		saveFile.numberOfHints = PlayerPrefs.GetInt("numberOfHints");
		saveFile.totalBeginnerStars = PlayerPrefs.GetInt("totalBeginnerStars");
		saveFile.totalIntermediateStars = PlayerPrefs.GetInt("totalIntermediateStars");
		saveFile.totalAdvancedStars = PlayerPrefs.GetInt("totalAdvancedStars");
		saveFile.totalExpertStars = PlayerPrefs.GetInt("totalExpertStars");
		saveFile.lastUnlockedBeginner = PlayerPrefs.GetInt("lastUnlockedBeginner");
		saveFile.lastUnlockedIntermediate = PlayerPrefs.GetInt("lastUnlockedIntermediate");
		saveFile.lastUnlockedAdvanced = PlayerPrefs.GetInt("lastUnlockedAdvanced");
		saveFile.lastUnlockedExpert = PlayerPrefs.GetInt("lastUnlockedExpert");
        yield return null;
        int[] beginnerLevelsSave_stars = PlayerPrefsX.GetIntArray("beginnerLevelsSave_stars");
        int[] beginnerLevelsSave_moves = PlayerPrefsX.GetIntArray("beginnerLevelsSave_moves");
        int[] beginnerLevelsSave_locked = PlayerPrefsX.GetIntArray("beginnerLevelsSave_locked");
        // The list is cleared before refilling so a repeated load does not duplicate records.
        saveFile.beginnerLevelsSave.Clear();
        // The stars array length sets the record count and indexes the moves and locked arrays.
        // SaveSavePrefs writes all three with equal length.
        for (int i = 0; i < beginnerLevelsSave_stars.Length; i++)
        {
            saveFile.beginnerLevelsSave.Add(new OneSaveLevel(
                beginnerLevelsSave_stars[i],
                beginnerLevelsSave_moves[i],
                beginnerLevelsSave_locked[i]));
        }
        yield return null;
        int[] intermediateLevelsSave_stars = PlayerPrefsX.GetIntArray("intermediateLevelsSave_stars");
        int[] intermediateLevelsSave_moves = PlayerPrefsX.GetIntArray("intermediateLevelsSave_moves");
        int[] intermediaterLevelsSave_locked = PlayerPrefsX.GetIntArray("intermediaterLevelsSave_locked");
        saveFile.intermediateLevelsSave.Clear();
        for (int i = 0; i < intermediateLevelsSave_stars.Length; i++)
        {
            saveFile.intermediateLevelsSave.Add(new OneSaveLevel(
                intermediateLevelsSave_stars[i],
                intermediateLevelsSave_moves[i],
                intermediaterLevelsSave_locked[i]));
        }
        yield return null;
        int[] advancedLevelsSave_stars = PlayerPrefsX.GetIntArray("advancedLevelsSave_stars");
        int[] advancedLevelsSave_moves = PlayerPrefsX.GetIntArray("advancedLevelsSave_moves");
        int[] advancedLevelsSave_locked = PlayerPrefsX.GetIntArray("advancedLevelsSave_locked");
        saveFile.advancedLevelsSave.Clear();
        for (int i = 0; i < advancedLevelsSave_stars.Length; i++)
        {
            saveFile.advancedLevelsSave.Add(new OneSaveLevel(
                advancedLevelsSave_stars[i],
                advancedLevelsSave_moves[i],
                advancedLevelsSave_locked[i]));
        }
        yield return null;
        int[] expertLevelsSave_stars = PlayerPrefsX.GetIntArray("expertLevelsSave_stars");
        int[] expertLevelsSave_moves = PlayerPrefsX.GetIntArray("expertLevelsSave_moves");
        int[] expertLevelsSave_locked = PlayerPrefsX.GetIntArray("expertLevelsSave_locked");
        saveFile.expertLevelsSave.Clear();
        for (int i = 0; i < expertLevelsSave_stars.Length; i++)
        {
            saveFile.expertLevelsSave.Add(new OneSaveLevel(
                expertLevelsSave_stars[i],
                expertLevelsSave_moves[i],
                expertLevelsSave_locked[i]));
        }
        yield return null;
        // Padding runs after loading, so levels added since the save was written get default
        // locked records, and the padded save is written straight back.
        CheckIfSaveHasEnoughLevels();
        if (firstRun)
        {
            CheckAllStars();
        }
    }

	/// <summary>
	/// Appends default records to any tier shorter than its LevelFileManager list; tiers at or
	/// above that length are left as they are. For example, 20 saved beginner records against 25
	/// levels adds 5. It always ends by persisting, even when nothing was added.
	/// </summary>
	static void CheckIfSaveHasEnoughLevels()
	{
		int missingValues;
        if (saveFile.beginnerLevelsSave.Count < LevelFileManager.begginerLevels.Count)
        {
            missingValues = LevelFileManager.begginerLevels.Count - saveFile.beginnerLevelsSave.Count;
            Debug.Log("Beginner levels missing in save, diff: " + missingValues);
            for (int i = 0; i < missingValues; i++)
            {
                // A default record has 0 stars, 0 moves and locked set to 1.
                saveFile.beginnerLevelsSave.Add(new OneSaveLevel());
            }
        }
		if (saveFile.intermediateLevelsSave.Count < LevelFileManager.intermedLevels.Count)
		{
			missingValues = LevelFileManager.intermedLevels.Count - saveFile.intermediateLevelsSave.Count;
            Debug.Log("Intermediate levels missing in save, diff: " + missingValues);
            for (int i = 0; i < missingValues; i++)
			{
				saveFile.intermediateLevelsSave.Add(new OneSaveLevel());
			}
		}
		if (saveFile.advancedLevelsSave.Count < LevelFileManager.advancedLevels.Count)
		{
			missingValues = LevelFileManager.advancedLevels.Count - saveFile.advancedLevelsSave.Count;
            Debug.Log("Advanced levels missing in save, diff: " + missingValues);
            for (int i = 0; i < missingValues; i++)
			{
				saveFile.advancedLevelsSave.Add(new OneSaveLevel());
			}
		}
        if (saveFile.expertLevelsSave.Count < LevelFileManager.expertLevels.Count)
        {
            missingValues = LevelFileManager.expertLevels.Count - saveFile.expertLevelsSave.Count;
            Debug.Log("Expert levels missing in save, diff: " + missingValues);
            for (int i = 0; i < missingValues; i++)
            {
                saveFile.expertLevelsSave.Add(new OneSaveLevel());
            }
        }
        SaveSaveFile(saveFile);
    }

    /// <summary>
    /// Recomputes each tier's total by summing stars from the first level until the first level
    /// with 0 stars. It changes memory only; persisting is left to the caller.
    /// </summary>
    public static void CheckAllStars()
    {
        saveFile.totalBeginnerStars = 0;
        for (int i = 0; i < saveFile.beginnerLevelsSave.Count; i++)
        {
            if (saveFile.beginnerLevelsSave[i].stars == 0)
            {
                // Stopping here means stars 3, 2, 0, 3 total 5, since the last 3 is never reached.
                break;
            }
            saveFile.totalBeginnerStars += saveFile.beginnerLevelsSave[i].stars;
        }
        saveFile.totalIntermediateStars = 0;
        for (int i = 0; i < saveFile.intermediateLevelsSave.Count; i++)
        {
            if (saveFile.intermediateLevelsSave[i].stars == 0)
            {
                break;
            }
            saveFile.totalIntermediateStars += saveFile.intermediateLevelsSave[i].stars;
        }

        saveFile.totalAdvancedStars = 0;
        for (int i = 0; i < saveFile.advancedLevelsSave.Count; i++)
        {
            if (saveFile.advancedLevelsSave[i].stars == 0)
            {
                break;
            }
            saveFile.totalAdvancedStars += saveFile.advancedLevelsSave[i].stars;
        }

        saveFile.totalExpertStars = 0;
        for (int i = 0; i < saveFile.expertLevelsSave.Count; i++)
        {
            if (saveFile.expertLevelsSave[i].stars == 0)
            {
                break;
            }
            saveFile.totalExpertStars += saveFile.expertLevelsSave[i].stars;
        }
    }


    #region SaveData

    /// <summary>
    /// The single shared Save that every method reads and writes; it starts with Save's defaults,
    /// so it is usable before any load.
    /// </summary>
    static Save saveFile = new Save();

    #endregion
}

/// <summary>
/// The full progress record: hint count, per-tier star totals and last-unlocked values, and
/// per-tier lists of level records.
/// </summary>
[System.Serializable]
public class Save
{
	public int numberOfHints;
	public int totalBeginnerStars;
	public int totalIntermediateStars;
    public int totalAdvancedStars;
    public int totalExpertStars;
	public int lastUnlockedBeginner;
	public int lastUnlockedIntermediate;
    public int lastUnlockedAdvanced;
    public int lastUnlockedExpert;
    public List<OneSaveLevel> beginnerLevelsSave;
	public List<OneSaveLevel> intermediateLevelsSave;
    public List<OneSaveLevel> advancedLevelsSave;
    public List<OneSaveLevel> expertLevelsSave;

    public Save()
    {
        // A new player gets 5 hints, lastUnlockedBeginner 1 with the other tiers at 0, and empty
        // lists that the Create*List methods fill.
        numberOfHints = 5;
        totalBeginnerStars = 0;
        totalIntermediateStars = 0;
        totalAdvancedStars = 0;
        totalExpertStars = 0;
        lastUnlockedBeginner = 1;
        lastUnlockedIntermediate = 0;
        lastUnlockedAdvanced = 0;
        lastUnlockedExpert = 0;
        beginnerLevelsSave = new List<OneSaveLevel>();
        intermediateLevelsSave = new List<OneSaveLevel>();
        advancedLevelsSave = new List<OneSaveLevel>();
        expertLevelsSave = new List<OneSaveLevel>();
    }

    /// <summary>
    /// Appends count default records and resets the tier total without clearing existing entries,
    /// so the list grows by count on each call. The other three Create methods do the same for
    /// their tiers.
    /// </summary>
    public void CreateBegginerList(int count)
	{
		for(int i = 0; i < count; i++)
		{
			beginnerLevelsSave.Add(new OneSaveLevel());
		}
		totalBeginnerStars = 0;
	}

	public void CreateIntermediateList(int count)
	{
		for (int i = 0; i < count; i++)
		{
			intermediateLevelsSave.Add(new OneSaveLevel());
		}
		totalIntermediateStars = 0;
	}
    public void CreateAdvancedList(int count)
    {
        for (int i = 0; i < count; i++)
        {
            advancedLevelsSave.Add(new OneSaveLevel());
        }
        totalAdvancedStars = 0;
    }

    public void CreateExpertList(int count)
    {
        for (int i = 0; i < count; i++)
        {
            expertLevelsSave.Add(new OneSaveLevel());
        }
        totalExpertStars = 0;
    }
}

/// <summary>
/// Progress for one level, with locked kept as an int so it fits PlayerPrefsX int arrays; new
/// records start with 1.
/// </summary>
[System.Serializable]
public class OneSaveLevel
{
	public int stars;
	public int moves;
	public int locked;

	public OneSaveLevel()
	{
		stars = 0;
		moves = 0;
		locked = 1;
	}

	/// <summary>
	/// Used by LoadSavePrefs to rebuild a record from the three parallel arrays at the same index.
	/// </summary>
	public OneSaveLevel(int stars, int moves, int locked)
	{
		this.stars = stars;
		this.moves = moves;
		this.locked = locked;
	}
}
