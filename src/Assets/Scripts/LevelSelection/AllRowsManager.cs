/*
 * Fills the level-selection screen for one difficulty: rows of four buttons, the star total and
 * the localized difficulty title. Start hides every row through Init, then Refresh shows only as
 * many rows as totalLevels fills. Refresh also gives each row its first level number and
 * lastUnlockedLevel. SetLevels pushes saved stars and lock states straight into the buttons,
 * moving through the rows four entries at a time.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class AllRowsManager : MonoBehaviour
{
    public LevelRow[] rows;
    public GameFlowManager GFM;

    public int totalStars;
    public int totalLevels;

    public int lastUnlockedLevel;
    public int levelDifficulty;

    public TextMeshPro textStars;
    public TextMeshPro textDifficulty;

    /// <summary>
    /// Font size depends on languageID alone: 8 for language 1, 7 for languages 2, 3 and 6, and 6
    /// for languages 4 and 5. It changes only when levelDifficulty is 0 to 3; any other language ID
    /// or difficulty keeps the current size.
    /// </summary>
    private void SetSizesOfText()
    {
        switch (GFM.LcM.languageID)
        {
            case 1:
                if (levelDifficulty == 0)
                    textDifficulty.fontSize = 8f;
                else if (levelDifficulty == 1)
                    textDifficulty.fontSize = 8f;
                else if (levelDifficulty == 2)
                    textDifficulty.fontSize = 8f;
                else if (levelDifficulty == 3)
                    textDifficulty.fontSize = 8f;
                break;
                
            case 2:
                if (levelDifficulty == 0)
                    textDifficulty.fontSize = 7f;
                else if (levelDifficulty == 1)
                    textDifficulty.fontSize = 7f;
                else if (levelDifficulty == 2)
                    textDifficulty.fontSize = 7f;
                else if (levelDifficulty == 3)
                    textDifficulty.fontSize = 7f;
                break;
                
            case 3:
                if (levelDifficulty == 0)
                    textDifficulty.fontSize = 7f;
                else if (levelDifficulty == 1)
                    textDifficulty.fontSize = 7f;
                else if (levelDifficulty == 2)
                    textDifficulty.fontSize = 7f;
                else if (levelDifficulty == 3)
                    textDifficulty.fontSize = 7f;
                break;
                
            case 4:
                if (levelDifficulty == 0)
                    textDifficulty.fontSize = 6f;
                else if (levelDifficulty == 1)
                    textDifficulty.fontSize = 6f;
                else if (levelDifficulty == 2)
                    textDifficulty.fontSize = 6f;
                else if (levelDifficulty == 3)
                    textDifficulty.fontSize = 6f;
                break;
                
            case 5:
                if (levelDifficulty == 0)
                    textDifficulty.fontSize = 6f;
                else if (levelDifficulty == 1)
                    textDifficulty.fontSize = 6f;
                else if (levelDifficulty == 2)
                    textDifficulty.fontSize = 6f;
                else if (levelDifficulty == 3)
                    textDifficulty.fontSize = 6f;
                break;
                
            case 6:
                if (levelDifficulty == 0)
                    textDifficulty.fontSize = 7f;
                else if (levelDifficulty == 1)
                    textDifficulty.fontSize = 7f;
                else if (levelDifficulty == 2)
                    textDifficulty.fontSize = 7f;
                else if (levelDifficulty == 3)
                    textDifficulty.fontSize = 7f;
                break;
        }
    }


    public void Start()
    {
        Init();
        Refresh();
    }

    public void Init()
    {
        for (int i = 0; i < rows.Length; i++)
        {
            rows[i].gameObject.SetActive(false);
        }
    }

    public void Refresh()
    {
        // Integer division shows only full rows: 22 levels give 5 rows covering levels 1 to 20.
        // Row i starts at level i*4+1, so the third row starts at 9.
        for (int i = 0; i < totalLevels / 4; i++)
        {
            rows[i].gameObject.SetActive(true);
            rows[i].startingIndex = i * 4 + 1;
            rows[i].lastUnlockedLevel = lastUnlockedLevel;
            // LevelRow.Refresh recomputes each button's locked state from lastUnlockedLevel,
            // replacing any lock set earlier by SetLevels, while stars are kept.
            rows[i].Refresh();
        }

        // Each level can earn at most three stars, so 10 levels show as "n / 30".
        textStars.text = totalStars.ToString() + " / " + (totalLevels*3).ToString();
        SetSizesOfText();
        // A difficulty outside 0 to 3 leaves the previous title text in place.
        switch (levelDifficulty)
        {
            case 0:
                textDifficulty.text = GFM.LcM.begginer;
                break;
            case 1:
                textDifficulty.text = GFM.LcM.intermediate;
                break;
            case 2:
                textDifficulty.text = GFM.LcM.advanced;
                break;
            case 3:
                textDifficulty.text = GFM.LcM.expert;
                break;
        }
    }

    public void SetLevels(List<OneSaveLevel> savedLevels)
    {
        int row = 0;
        for (int i = 0; i < savedLevels.Count; i++)
        {
            // Every fourth entry starts a new row, and i - 4*row picks the button in it: entry 9
            // goes to row 2, button 1.
            if (i > 0 && i % 4 == 0)
            {
                row++;
            }
            bool isLocked;
            // Only a stored value of 1 means locked; any other value unlocks the button.
            if (savedLevels[i].locked == 1)
            {
                isLocked = true;
            }
            else
            {
                isLocked = false;
            }

            // The clamp writes back into the passed entry, so the caller's list also ends with at
            // most 3 stars.
            if (savedLevels[i].stars > 3)
                savedLevels[i].stars = 3;
            
            rows[row].fourButtons[i - (4 * row)].SetParameters(savedLevels[i].stars, 1, isLocked);
            rows[row].fourButtons[i - (4 * row)].RefreshButton();
        }
    }
}
