/*
 * Plays a level's stored solution as a hint, spending one hint from the save.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HintsManager : MonoBehaviour
{
    [Header("Managers")]
    public GameFlowManager GFM;

    [Header("Hints")]
    public bool enabledHint;
    public int numberOfHints;

    // Uses a hint and plays the level's solution from its start, move by move as a finger would
    public IEnumerator StartHint(int difficulty, int levelID)
    {
        // A hint is refused while one is already playing or when the save holds none. Otherwise
        // the hint is spent and saved before the level is reset and reloaded, so it stays used
        // even if playback stops.
        Save ourSave = SaveManager.ReturnSaveFile();
        if (enabledHint || ourSave.numberOfHints <= 0)
            yield break;

        ourSave.numberOfHints--;
        numberOfHints = ourSave.numberOfHints;
        SaveManager.SaveSaveFile(ourSave);
        enabledHint = true;
        GFM.LM.ResetGame();
        GFM.GM.ResetStateOfLevel();
        GFM.ReloadLevel();
        GFM.UIM.ToggleHint(false);

        // Each move waits 0.4 s, then slides its block by the stored steps over 0.3 s, and snaps
        // it through the same bounds and move reporting as a drag, so moves count and the last one
        // can win. Playback stops at the next check once enabledHint is false.
        foreach (MovesHistory move in HintsOf(difficulty)[levelID].moves)
        {
            yield return new WaitForSeconds(0.4f);
            if (!enabledHint)
                yield break;

            Blocks block = GFM.GM.createdBlocks.Find(b => b.gameId == move.id);
            block.SetBounds();
            yield return StartCoroutine(Tween.MoveToLocalPosition(block.transform, block.transform.localPosition + GameManager.DirectionStep(move.direction) * move.numberOfMoves, 0.3f));
            if (!enabledHint)
                yield break;

            block.TouchMoveToClosest();
        }
        enabledHint = false;
    }

    private List<Hints> HintsOf(int difficulty)
    {
        switch (difficulty)
        {
            case 0: return LevelFileManager.begginerHints;
            case 1: return LevelFileManager.intermedHints;
            case 2: return LevelFileManager.advancedHints;
            // Any difficulty other than 0, 1 or 2 gives the expert hints.
            default: return LevelFileManager.expertHints;
        }
    }
}
