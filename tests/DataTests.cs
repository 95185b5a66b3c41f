/*
 * Checks the shipped data through the game's own code. Every hint, played move by move through the
 * same bounds and snap as a drag, must win its level with three stars in exactly its target moves.
 * Every language file must give a non-empty text for each localization key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The shipped levels, hints and language files, as the game reads them
public class DataTests
{
    [Fact]
    public void EveryShippedHintWinsItsLevelInItsTargetMoves()
    {
        Play.Run(Play.Folder(), (Action)(() =>
        {
            GameFlowManager GFM = Play.GFM;
            List<Level>[] levels = { LevelFileManager.begginerLevels, LevelFileManager.intermedLevels, LevelFileManager.advancedLevels, LevelFileManager.expertLevels };
            List<Hints>[] hints = { LevelFileManager.begginerHints, LevelFileManager.intermedHints, LevelFileManager.advancedHints, LevelFileManager.expertHints };
            List<OneSaveLevel>[] saved = { Play.Saved.beginnerLevelsSave, Play.Saved.intermediateLevelsSave, Play.Saved.advancedLevelsSave, Play.Saved.expertLevelsSave };
            for (int difficulty = 0; difficulty < 4; difficulty++)
            {
                // Each of the four difficulties must have 8 levels, with targets in non-decreasing
                // order.
                Assert.Equal(8, levels[difficulty].Count);
                Assert.Equal(levels[difficulty].Select(l => l.movesForThreeStars).OrderBy(m => m), levels[difficulty].Select(l => l.movesForThreeStars));
                for (int id = 0; id < 8; id++)
                {
                    GFM.LM.levelDifficulty = difficulty;
                    GFM.LoadLevel(id);
                    Assert.True(hints[difficulty][id].moves.Count >= 2);
                    foreach (MovesHistory move in hints[difficulty][id].moves)
                    {
                        Blocks block = GFM.GM.createdBlocks.Find(b => b.gameId == move.id);
                        block.SetBounds();
                        // The block jumps in one step instead of tweening. TouchMoveToClosest
                        // still clamps to the bounds just set and reports the move, so a hint that
                        // runs into another block ends short and fails the check below.
                        block.transform.localPosition += GameManager.DirectionStep(move.direction) * move.numberOfMoves;
                        block.TouchMoveToClosest();
                    }
                    // The save entry written on winning must hold 3 stars and exactly the target
                    // number of moves.
                    Assert.Equal((3, levels[difficulty][id].movesForThreeStars), (saved[difficulty][id].stars, saved[difficulty][id].moves));
                    // Resetting here means the next level's Find by gameId sees only that level's
                    // blocks.
                    GFM.LM.ResetGame();
                    GFM.GM.ResetStateOfLevel();
                }
            }
        }));
    }

    [Fact]
    public void EveryLanguageFileHoldsEveryKey()
    {
        LocalizationManager manager = new LocalizationManager();
        // The keys are the values of public LocalizationManager fields whose names end in Key or
        // key, read from a fresh instance.
        string[] keys = typeof(LocalizationManager).GetFields().Where(f => f.Name.EndsWith("Key") || f.Name.EndsWith("key")).Select(f => (string)f.GetValue(manager)).ToArray();
        Assert.Equal(41, keys.Length);
        foreach (string code in new[] { "en", "de", "es", "fr", "it", "pt-BR" })
        {
            // Lines are split at the first '='. A line without '=' maps to its whole text, a
            // duplicate key throws in ToDictionary, and a missing key throws at texts[key].
            Dictionary<string, string> texts = File.ReadLines(Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", "Language." + code + ".txt")).ToDictionary(l => l.Split('=')[0], l => l.Substring(l.IndexOf('=') + 1));
            Assert.All(keys, key => Assert.NotEqual(string.Empty, texts[key]));
        }
    }
}
