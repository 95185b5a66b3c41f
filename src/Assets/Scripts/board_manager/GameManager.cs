/*
 * Keeps a level's play state: its blocks, the move count shown in the UI, and a move history for
 * undo. Blocks report each settled move to MoveMade, which records and counts it, plays a sound
 * and checks whether the red block reached the right edge. A win fixes the stars, saves progress
 * and shows the win screen. StartPlaying must follow block creation, because it only enables
 * blocks already in createdBlocks.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    [Header("Managers")]
    public GameFlowManager GFM;
    public HintsManager HM;

    [Header("Level state")]
    public float gameFieldScale = 1f;
    public List<Blocks> createdBlocks = new List<Blocks>();
    public int stars;
    public int actualMoves;

    private List<MovesHistory> history = new List<MovesHistory>();
    private bool won;

    // Direction digits of the history and the hints: 0 up, 1 down, 2 left, 3 right
    public static Vector3 DirectionStep(int direction)
    {
        switch (direction)
        {
            case 0: return Vector3.up * 1.5f;
            case 1: return Vector3.down * 1.5f;
            case 2: return Vector3.left * 1.5f;
            default: return Vector3.right * 1.5f;
        }
    }

    public void StartPlaying()
    {
        won = false;
        history.Clear();
        SetMoves(0);
        foreach (Blocks block in createdBlocks)
            block.playing = true;
    }

    public void ResetStateOfLevel()
    {
        // Leaves stars and won untouched; StartPlaying resets won.
        createdBlocks.Clear();
        history.Clear();
        actualMoves = 0;
    }

    // A block came to rest on another cell
    public void MoveMade(Blocks block, int direction, int cells)
    {
        history.Add(new MovesHistory(block.gameId, direction, cells));
        SetMoves(actualMoves + 1);
        GFM.AM.PlayTileSwipeSound();
        // The red block wins when its right end reaches the last column, that is column + length
        // == size; for example, column 4 with length 2 on a board 6 wide.
        if (block.gameObject == GFM.LM.redBlock && block.CellI() + block.length == GFM.LM.sizeOfTheLevel)
            LevelWon();
    }

    public void UndoMove()
    {
        if (won || history.Count == 0)
            return;

        MovesHistory lastMove = history[history.Count - 1];
        history.RemoveAt(history.Count - 1);
        Blocks block = createdBlocks.Find(b => b.gameId == lastMove.id);
        // The block moves back by the stored steps without any bounds check. For example,
        // direction 3 with 2 cells takes 3 units off x.
        block.transform.localPosition -= DirectionStep(lastMove.direction) * lastMove.numberOfMoves;
        SetMoves(actualMoves - 1);
    }

    public void ContinueNextLevelLoading()
    {
        GFM.LM.ResetGame();
        ResetStateOfLevel();
        GFM.LoadNextLevel();
    }

    private void LevelWon()
    {
        won = true;
        foreach (Blocks block in createdBlocks)
            block.playing = false;

        int target = GFM.LM.movesForThreeStars;
        // Up to the target gives 3 stars, up to twice the target 2, and anything more 1. With a
        // target of 7, 7 moves give 3 stars, 14 give 2 and 15 give 1.
        stars = actualMoves <= target ? 3 : actualMoves <= target * 2 ? 2 : 1;
        GFM.levelsWon++;
        GFM.LM.SaveGameAndUnlockNextLevel();
        StartCoroutine(GFM.UIM.ShowGameWon());
    }

    private void SetMoves(int moves)
    {
        actualMoves = moves;
        GFM.UIM.actMoves.text = moves.ToString();
    }
}
