/*
 * Builds a puzzle board from the parsed level data and records results in the save file.
 * LoadAndCreateLevel expects levelDifficulty to be set first. It picks the level from that
 * difficulty's static list, copies its layout into gameBlockIDs, spawns blocks through the
 * dispensers, then starts play and fills the in-game texts. ResetGame empties the board for reuse.
 * SaveGameAndUnlockNextLevel compares the result with the stored best, keeps per-difficulty star
 * totals, and unlocks the next level or the next difficulty.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Indexed by a cell value minus 1, so values 1 to 4 select these dispensers in the listed
    /// order.
    /// </summary>
    [Header("Block dispensers - H2|V2|H3|V3")]
    public BlocksDispenser[] blockDispensers;

    public GameObject redBlock;
    [Header("Level info")]
    public int levelID;

    /// <summary>
    /// Square grid of block codes: 0 is empty, 9 is the red block, and any other value is a
    /// dispenser index plus 1.
    /// </summary>
    public int[,] gameBlockIDs;
    public int levelDifficulty;
    public int movesForThreeStars;

    public int bestMoves;
    public int bestStars;

    public int sizeOfTheLevel = 6;

    /// <summary>
    /// Set by SaveGameAndUnlockNextLevel when the finished level was the last of its difficulty;
    /// cleared on every load and reset.
    /// </summary>
    public bool loadNextMode = false;

    // References
    [Header("Managers")]
    public GameManager GM;

    public UIManager UIM;
    public LevelFileManager LFM;

    // Loads the correct level graphically and sets all the needed data. Called from GameManager
    public void LoadAndCreateLevel(int id)
    {
        // levelID is 0-based; the UI shows it plus one.
        loadNextMode = false;
        levelID = id;

        // Load the save
        Save ourSave = SaveManager.ReturnSaveFile();

        // Switch the currect level header

        switch (levelDifficulty)
        {
            case 0:
                sizeOfTheLevel = LevelFileManager.begginerLevels[levelID].sizeOfTheLevel;

                // A new grid is allocated on every load, so a level may differ in size from the
                // previous one. Array.Copy then fills the grid in row-major order with as many
                // values as the source holds.
                SetSizeOfLevel();
                Array.Copy(LevelFileManager.begginerLevels[levelID].gameBlocks,
                    gameBlockIDs,
                    LevelFileManager.begginerLevels[levelID].gameBlocks.Length);
                movesForThreeStars = LevelFileManager.begginerLevels[levelID].movesForThreeStars;
                // Best stars and moves come from the save entry at the same index, so the save
                // list needs an entry at levelID.
                bestStars = ourSave.beginnerLevelsSave[levelID].stars;
                bestMoves = ourSave.beginnerLevelsSave[levelID].moves;

                break;
            
            
            case 1:
                sizeOfTheLevel = LevelFileManager.intermedLevels[levelID].sizeOfTheLevel;

                SetSizeOfLevel();
                Array.Copy(LevelFileManager.intermedLevels[levelID].gameBlocks,
                    gameBlockIDs,
                    LevelFileManager.intermedLevels[levelID].gameBlocks.Length);
                movesForThreeStars = LevelFileManager.intermedLevels[levelID].movesForThreeStars;
                bestStars = ourSave.intermediateLevelsSave[levelID].stars;
                bestMoves = ourSave.intermediateLevelsSave[levelID].moves;
                break;
            
            
            case 2:
                sizeOfTheLevel = LevelFileManager.advancedLevels[levelID].sizeOfTheLevel;

                SetSizeOfLevel();
                Array.Copy(LevelFileManager.advancedLevels[levelID].gameBlocks,
                    gameBlockIDs,
                    LevelFileManager.advancedLevels[levelID].gameBlocks.Length);
                movesForThreeStars = LevelFileManager.advancedLevels[levelID].movesForThreeStars;
                bestStars = ourSave.advancedLevelsSave[levelID].stars;
                bestMoves = ourSave.advancedLevelsSave[levelID].moves;
                break;
            
            
            case 3:
                sizeOfTheLevel = LevelFileManager.expertLevels[levelID].sizeOfTheLevel;

                SetSizeOfLevel();
                Array.Copy(LevelFileManager.expertLevels[levelID].gameBlocks,
                    gameBlockIDs,
                    LevelFileManager.expertLevels[levelID].gameBlocks.Length);
                movesForThreeStars = LevelFileManager.expertLevels[levelID].movesForThreeStars;
                bestStars = ourSave.expertLevelsSave[levelID].stars;
                bestMoves = ourSave.expertLevelsSave[levelID].moves;
                break;
        }

        // Create all the bricks
        int idOfBlockInGame = 0;
        // For the tk2d dung to function properly, it is better to spawn blocks right to left upwards, transphorm the x and y to negative to get the correct dispenser
        for (int j = gameBlockIDs.GetLength(1) - 1; j >= 0; j--)
        {
            // The outer loop walks j from the highest index down to 0 and this loop walks i
            // upwards, so ids count cells in that order: on a 6x6 grid, cell (0,5) gets id 0,
            // (5,5) gets 5 and (0,4) gets 6.
            for (int i = 0; i < gameBlockIDs.GetLength(0); i++)
            {
                // If the field is 0, no blocks are created
                if (gameBlockIDs[i, j] != 0)
                {
                    // The red block is one scene object reused on every load: it is activated,
                    // placed at i*1.5, j*1.5 like the dispensed blocks, and added to
                    // GM.createdBlocks directly rather than through a dispenser.
                    if (gameBlockIDs[i, j] == 9)
                    {
                        redBlock.SetActive(true);
                        redBlock.transform.localPosition = new Vector2(i * 1.5f, j * 1.5f);
                        redBlock.GetComponent<Blocks>().playing = false;
                        redBlock.GetComponent<Blocks>().gameId = idOfBlockInGame;
                        GM.createdBlocks.Add(redBlock.GetComponent<Blocks>());
                    }
                    else
                    {
                        // The entry in gameBlockIDs is "index" of the required blockDispenser in the blockDispensers array (minus 1 to compenstate for 0 being no block
                        blockDispensers[gameBlockIDs[i, j] - 1].CreateBlock(i, j, idOfBlockInGame);
                    }
                }

                // The id also advances on empty cells, so a block's gameId depends only on its
                // cell, not on how many blocks came before it.
                idOfBlockInGame++;
            }
        }

        GM.stars = bestStars;
        GM.StartPlaying();

        // Set the correct hints and move count
        UIM.SetIngameTexts(levelID + 1, levelDifficulty, movesForThreeStars, bestMoves, bestStars);

        // Setting text of hints
        UIM.SetHintsCount(ourSave.numberOfHints);

        // Reset the actual moves
        UIM.actMoves.text = 0.ToString();
    }

    /// <summary>
    /// Allocating replaces the array, so gameBlockIDs holds only zeros until the Array.Copy that
    /// follows.
    /// </summary>
    void SetSizeOfLevel()
    {
        gameBlockIDs = new int[sizeOfTheLevel, sizeOfTheLevel];
    }

    /// <summary>
    /// Clears every dispenser's blocks and zeroes gameBlockIDs while keeping its size; it needs a
    /// grid allocated by an earlier LoadAndCreateLevel.
    /// </summary>
    public void ResetGame()
    {
        loadNextMode = false;
        // Delete all remaining blocks and reset for another use.
        for (int i = 0; i < blockDispensers.Length; i++)
        {
            blockDispensers[i].ResetAllBlocks();
        }

        Array.Clear(gameBlockIDs, 0, gameBlockIDs.Length);
    }

    // Saves a game and unlocks the next level, should it be after the first time
    public void SaveGameAndUnlockNextLevel()
    {
        // Each difficulty case repeats the same steps on its own save list, star total and
        // lastUnlocked counter. The save is then written once, and the hint count is pushed to
        // GM.HM and the UI.
        Save ourSave = SaveManager.ReturnSaveFile();

        switch (levelDifficulty)
        {
            case 0:
                // A stored 0 means no result yet, so the first finish always records. After that,
                // fewer or equal moves replace the best: stored 12, finished in 10, best becomes
                // 10.
                if (ourSave.beginnerLevelsSave[levelID].moves >= GM.actualMoves ||
                    ourSave.beginnerLevelsSave[levelID].moves == 0)
                {
                    ourSave.beginnerLevelsSave[levelID].moves = GM.actualMoves;
                }

                bestMoves = ourSave.beginnerLevelsSave[levelID].moves;

                // New method
                ourSave.totalBeginnerStars -= ourSave.beginnerLevelsSave[levelID].stars;
                // The total first loses this level's old stars, then regains the possibly raised
                // value, so it changes only by the improvement: total 20, old 1, new 3 gives 19,
                // then 22. Stored stars never go down.
                if (ourSave.beginnerLevelsSave[levelID].stars < GM.stars)
                {
                    ourSave.beginnerLevelsSave[levelID].stars = GM.stars;
                }

                ourSave.totalBeginnerStars += ourSave.beginnerLevelsSave[levelID].stars;

                // lastUnlockedBeginner counts unlocked levels from 1, so this holds only when the
                // latest unlocked level was finished; replaying an older level unlocks nothing and
                // grants no hint.
                if (levelID == ourSave.lastUnlockedBeginner - 1)
                {
                    // Giving player hints every 5th level
                    if ((levelID + 1) % 5 == 0 && levelID > 0)
                    {
                        // levelID 4, 9, 14 and so on, the 5th, 10th and 15th levels, each add one
                        // hint.
                        ourSave.numberOfHints += 1;
                    }

                    if (levelID < ourSave.beginnerLevelsSave.Count - 1)
                    {
                        ourSave.beginnerLevelsSave[levelID + 1].locked = 0;
                        // Stores the 1-based number of the newly unlocked level, which is levelID
                        // + 2.
                        ourSave.lastUnlockedBeginner = levelID + 2;
                    }
                    else
                    {
                        // The next difficulty's first level is unlocked only if none of that
                        // difficulty is unlocked yet, so finishing this last level again does not
                        // lower its progress.
                        if (ourSave.lastUnlockedIntermediate == 0)
                        {
                            ourSave.intermediateLevelsSave[0].locked = 0;
                            ourSave.lastUnlockedIntermediate = 1;
                        }

                        // No other next level
                        loadNextMode = true;
                    }
                }

                break;

            case 1:
                if (ourSave.intermediateLevelsSave[levelID].moves >= GM.actualMoves ||
                    ourSave.intermediateLevelsSave[levelID].moves == 0)
                {
                    ourSave.intermediateLevelsSave[levelID].moves = GM.actualMoves;
                }

                bestMoves = ourSave.intermediateLevelsSave[levelID].moves;

                // New method
                ourSave.totalIntermediateStars -= ourSave.intermediateLevelsSave[levelID].stars;
                if (ourSave.intermediateLevelsSave[levelID].stars < GM.stars)
                {
                    ourSave.intermediateLevelsSave[levelID].stars = GM.stars;
                }

                ourSave.totalIntermediateStars += ourSave.intermediateLevelsSave[levelID].stars;

                if (levelID == ourSave.lastUnlockedIntermediate - 1)
                {
                    // Giving player hints every 5th level
                    if ((levelID + 1) % 5 == 0 && levelID > 0)
                    {
                        ourSave.numberOfHints += 1;
                    }

                    if (levelID < ourSave.intermediateLevelsSave.Count - 1)
                    {
                        ourSave.intermediateLevelsSave[levelID + 1].locked = 0;
                        ourSave.lastUnlockedIntermediate = levelID + 2;
                    }
                    else
                    {
                        if (ourSave.lastUnlockedAdvanced == 0)
                        {
                            ourSave.advancedLevelsSave[0].locked = 0;
                            ourSave.lastUnlockedAdvanced = 1;
                        }

                        // No other next level
                        loadNextMode = true;
                    }
                }

                break;

            case 2:
                if (ourSave.advancedLevelsSave[levelID].moves >= GM.actualMoves ||
                    ourSave.advancedLevelsSave[levelID].moves == 0)
                {
                    ourSave.advancedLevelsSave[levelID].moves = GM.actualMoves;
                }

                bestMoves = ourSave.advancedLevelsSave[levelID].moves;

                // New method
                ourSave.totalAdvancedStars -= ourSave.advancedLevelsSave[levelID].stars;
                if (ourSave.advancedLevelsSave[levelID].stars < GM.stars)
                {
                    ourSave.advancedLevelsSave[levelID].stars = GM.stars;
                }

                ourSave.totalAdvancedStars += ourSave.advancedLevelsSave[levelID].stars;

                if (levelID == ourSave.lastUnlockedAdvanced - 1)
                {
                    // Giving player hints every 5th level
                    if ((levelID + 1) % 5 == 0 && levelID > 0)
                    {
                        ourSave.numberOfHints += 1;
                    }

                    if (levelID < ourSave.advancedLevelsSave.Count - 1)
                    {
                        ourSave.advancedLevelsSave[levelID + 1].locked = 0;
                        ourSave.lastUnlockedAdvanced = levelID + 2;
                    }
                    else
                    {
                        if (ourSave.lastUnlockedExpert == 0)
                        {
                            ourSave.expertLevelsSave[0].locked = 0;
                            ourSave.lastUnlockedExpert = 1;
                        }

                        // No other next level
                        loadNextMode = true;
                    }
                }

                break;
            case 3:
                if (ourSave.expertLevelsSave[levelID].moves >= GM.actualMoves ||
                    ourSave.expertLevelsSave[levelID].moves == 0)
                {
                    ourSave.expertLevelsSave[levelID].moves = GM.actualMoves;
                }

                bestMoves = ourSave.expertLevelsSave[levelID].moves;
                
                ourSave.totalExpertStars -= ourSave.expertLevelsSave[levelID].stars;
                // New method
                if (ourSave.expertLevelsSave[levelID].stars < GM.stars)
                {
                    ourSave.expertLevelsSave[levelID].stars = GM.stars;
                }
                ourSave.totalExpertStars += ourSave.expertLevelsSave[levelID].stars;

                if (levelID == ourSave.lastUnlockedExpert - 1)
                {
                    // Giving player hints every 5th level
                    if ((levelID + 1) % 5 == 0 && levelID > 0)
                    {
                        ourSave.numberOfHints += 1;
                    }

                    // Expert has no next difficulty to open, so finishing its final level only
                    // sets loadNextMode.
                    if (levelID < ourSave.expertLevelsSave.Count - 1)
                    {
                        ourSave.expertLevelsSave[levelID + 1].locked = 0;
                        ourSave.lastUnlockedExpert = levelID + 2;
                    }
                    else
                    {
                        // No other next level
                        loadNextMode = true;
                    }
                }

                break;
        }

        // Save the file
        SaveManager.SaveSaveFile(ourSave);
        // The hint manager and the UI get the new hint count only after saving, so both match the
        // stored value.
        GM.HM.numberOfHints = ourSave.numberOfHints;
        UIM.SetHintsCount(ourSave.numberOfHints);
    }
}
