/*
 * Numbers the row's four buttons from startingIndex and locks those above lastUnlockedLevel: with
 * startingIndex 5 and lastUnlockedLevel 6, levels 5 and 6 open while 7 and 8 stay locked.
 */
using UnityEngine;

public class LevelRow : MonoBehaviour
{
    public LevelSelectionButton[] fourButtons;
    public int startingIndex;
    public int lastUnlockedLevel;

    public void Refresh()
    {
        for (int i = 0; i < 4; i++)
        {
            fourButtons[i].levelID = i + startingIndex;
            if (i + startingIndex <= lastUnlockedLevel)
            {
                fourButtons[i].locked = false;
            }
            else
            {
                fourButtons[i].locked = true;
            }

            fourButtons[i].RefreshButton();
        }
    }
}
