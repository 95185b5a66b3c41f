using UnityEngine;

public class LevelScrollScript : MonoBehaviour {

    public tk2dUIScrollableArea scrollArea;
    public float percent;



	public void SetAreaToLatestUnlockedLevel(int levelID, int length)
	{
	    int latString;
		if (levelID+1 >= 40)
		{
            latString = Mathf.CeilToInt((levelID /4f));
		}
		else
		{
            latString = Mathf.CeilToInt((levelID - 12) / 4f);
		}

        if (latString < 0)
            latString = 0;

		percent = latString / 15f;
		scrollArea.SetScrollPercentWithoutEvent(percent);
        scrollArea.ContentLength = ((length / 4) + 1) * 2.4f;

	}
}
