/*
 * Scrolls the level-selection list so the latest unlocked level's row is in view, and sizes its
 * content at four levels per row.
 */
using UnityEngine;

public class LevelScrollScript : MonoBehaviour {

    public tk2dUIScrollableArea scrollArea;
    public float percent;



	public void SetAreaToLatestUnlockedLevel(int levelID, int length)
	{
	    int latestRow;
		if (levelID+1 >= 40)
		{
            latestRow = Mathf.CeilToInt((levelID /4f));
		}
		else
		{
            latestRow = Mathf.CeilToInt((levelID - 12) / 4f);
		}

        if (latestRow < 0)
            latestRow = 0;

		// E.g. levelID 20 gives ceil(8/4) = 2, so percent = 2/15.
		percent = latestRow / 15f;
		scrollArea.SetScrollPercentWithoutEvent(percent);
        scrollArea.ContentLength = ((length / 4) + 1) * 2.4f;

	}
}
