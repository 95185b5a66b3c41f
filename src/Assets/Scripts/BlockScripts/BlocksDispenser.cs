/*
 * Places blocks from a pool. CreateBlock reuses the first inactive block or instantiates a new
 * one, puts it at cell (i, j) on the 1.5-unit grid, sets its game id, and adds it to GameManager
 * with playing off until StartPlaying. ResetAllBlocks deactivates every pooled block so the next
 * level reuses them.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlocksDispenser : MonoBehaviour
{
    [Header("Block")]
    public GameObject blockPrefab;
    public Transform blocksParent;

    [Header("Managers")]
    public GameManager GM;

    private List<Blocks> pool = new List<Blocks>();

    public void CreateBlock(int i, int j, int gameId)
    {
        Blocks block = pool.Find(b => !b.gameObject.activeSelf);
        if (block == null)
        {
            block = Instantiate(blockPrefab, blocksParent).GetComponent<Blocks>();
            pool.Add(block);
        }

        block.gameObject.SetActive(true);
        block.transform.localPosition = new Vector3(i * 1.5f, j * 1.5f);
        block.playing = false;
        block.gameId = gameId;
        GM.createdBlocks.Add(block);
    }

    public void ResetAllBlocks()
    {
        foreach (Blocks block in pool)
            block.gameObject.SetActive(false);
    }
}
