/*
 * A sliding board block whose cell is read from its local position on a 1.5-unit grid. Clicked
 * computes how far the block may slide before a drag, and TouchMoveToClosest snaps it afterwards
 * and reports any move to GameManager. SetBounds must run before TouchMoveToClosest, because it
 * also records the start cell that the snap falls back to and the move is measured from.
 */
using UnityEngine;

public class Blocks : MonoBehaviour
{
    [Header("Block info")]
    public bool rotation;
    public int length = 2;
    public int gameId;

    [Header("Movement")]
    public int boundMin;
    public int boundMax;
    public bool moving;
    public bool playing;

    [Header("Managers")]
    public GameManager GM;

    private int startI;
    private int startJ;

    public int CellI()
    {
        // Rounds to the nearest cell, so x 3.8 gives 2.53, which is column 3.
        return Mathf.RoundToInt(transform.localPosition.x / 1.5f);
    }

    public int CellJ()
    {
        return Mathf.RoundToInt(transform.localPosition.y / 1.5f);
    }

    public bool Clicked()
    {
        // Refuses while the block is not playing or while a hint is being played.
        if (!playing || GM.HM.enabledHint)
            return false;

        SetBounds();
        return true;
    }

    // Horizontal bounds are the columns of the block's ends, vertical ones the rows of its bottom and top
    public void SetBounds()
    {
        startI = CellI();
        startJ = CellJ();
        boundMin = 0;
        boundMax = GM.GFM.LM.sizeOfTheLevel - 1;
        foreach (Blocks other in GM.createdBlocks)
        {
            if (other == this || !other.gameObject.activeSelf)
                continue;

            for (int cell = 0; cell < other.length; cell++)
            {
                int i = other.CellI() + (other.rotation ? cell : 0);
                int j = other.CellJ() - (other.rotation ? 0 : cell);
                // Only cells on this block's own row (horizontal) or column (vertical) limit it,
                // and the nearest cell on each side wins. For example, a horizontal block at
                // column 1 with cells of other blocks at columns 0 and 4 on its row gets bounds 1
                // to 3.
                if (rotation && j == startJ)
                {
                    if (i < startI)
                        boundMin = Mathf.Max(boundMin, i + 1);
                    else if (i > startI)
                        boundMax = Mathf.Min(boundMax, i - 1);
                }
                else if (!rotation && i == startI)
                {
                    if (j > startJ)
                        boundMax = Mathf.Min(boundMax, j - 1);
                    else if (j < startJ)
                        boundMin = Mathf.Max(boundMin, j + 1);
                }
            }
        }
    }

    public void TouchMoveToClosest()
    {
        int i = startI;
        int j = startJ;
        if (rotation)
            i = Mathf.Clamp(CellI(), boundMin, boundMax - (length - 1));
        else
            j = Mathf.Clamp(CellJ(), boundMin + (length - 1), boundMax);

        // The block is snapped to the grid even when no move results.
        transform.localPosition = new Vector3(i * 1.5f, j * 1.5f);
        if (i != startI || j != startJ)
        {
            // The direction codes match GameManager.DirectionStep, and the distance is in cells.
            // For example, going from column 1 to column 3 is direction 3 with 2 cells.
            int direction = j > startJ ? 0 : j < startJ ? 1 : i < startI ? 2 : 3;
            GM.MoveMade(this, direction, Mathf.Abs(i - startI) + Mathf.Abs(j - startJ));
        }
    }
}
