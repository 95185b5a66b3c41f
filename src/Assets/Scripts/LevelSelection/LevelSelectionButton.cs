/*
 * Draws one level button from its levelID, stars and locked flag, and turns a tap into a level
 * load. SetParameters only stores values; RefreshButton must follow to update the sprite, star
 * icons and collider.
 */
using TMPro;
using UnityEngine;

public class LevelSelectionButton : MonoBehaviour
{
    [Header("Buttons info")]
    public int levelID;

    public int levelDifficulty;
    public int stars;
    public bool locked;

    [Header("Graphics")]
    public tk2dSprite buttonSprite;

    public TextMeshPro levelIdText;

    [Header("Stuff")]
    public BoxCollider coll;

    public GameObject starsParent;
    public GameObject[] activeStars;

    /// <summary>
    /// Sprite IDs passed to tk2dSprite.SetSprite for the locked, unplayed, partly starred and
    /// three-star looks.
    /// </summary>
    public int lockedGraphics = 9;
    public int unlockedGraphics = 5;
    public int playedGraphics = 7;
    public int goldenGraphics = 10;

    public GameFlowManager GFM;

    public void RefreshButton()
    {
        if (stars > 3)
            stars = 3;
        
        levelIdText.text = levelID.ToString();
        // A locked button hides its stars and disables its collider, so it cannot be tapped.
        if (locked)
        {
            buttonSprite.SetSprite(lockedGraphics);
            levelIdText.rectTransform.localPosition = new Vector3(0, 0.45f);
            starsParent.SetActive(false);
            coll.enabled = false;
        }
        else
        {
            // Three stars use the golden sprite and switch on all three stars without clearing
            // them first, since every star is shown anyway.
            if (this.stars == 3)
            {
                buttonSprite.SetSprite(goldenGraphics);
                starsParent.SetActive(true);
                for (int i = 0; i < stars; i++)
                {
                    activeStars[i].SetActive(true);
                }
            }
            else
            {
                if (this.stars == 0)
                {
                    buttonSprite.SetSprite(unlockedGraphics);
                }
                else
                {
                    buttonSprite.SetSprite(playedGraphics);
                }

                // All three stars are hidden first, so a lower count does not leave stars from an
                // earlier, higher value showing.
                for (int i = 0; i < 3; i++)
                {
                    activeStars[i].SetActive(false);
                }

                for (int i = 0; i < stars; i++)
                {
                    activeStars[i].SetActive(true);
                }
                
                starsParent.SetActive(true);
            }

            levelIdText.rectTransform.localPosition = new Vector3(0, 0.45f);
            coll.enabled = true;
        }
    }

    public void SetParameters(int stars, int levelDifficulty, bool locked)
    {
        this.stars = stars;
        this.levelDifficulty = levelDifficulty;
        this.locked = locked;
    }

    // Sends the ID to the game flow manager
    public void LoadLevel(tk2dUIItem btn)
    {
        //This grabs the script from the button
        int lvlId = btn.gameObject.GetComponent<LevelSelectionButton>().levelID;

        // Buttons show 1-based numbers while levels load by 0-based index, so button 1 loads index
        // 0.
        GFM.LoadLevelAndSwitchFromLevelSelection(lvlId - 1);
        GFM.AM.PlayButtonSound();
    }
}
