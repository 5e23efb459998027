using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Used in the Academy game menus. Participates at the setup of the leaderboards and sets up a single item (number, name, score in the leaderboard)
/// </summary>
public class LeaderboardItem : MonoBehaviour
{
    public Text rankText;
    public Text nameText;
    public Text scoreText;

    public Image background;

    public Image[] tabImages;

    public void SetItem(string rank, string name, float score, bool isPlayer, int tabRank)
    {
        rankText.text = rank;
        nameText.text = name;
        scoreText.text = Mathf.Round(score).ToString();

        background.enabled = isPlayer;

        // Every tab image is hidden first, so only one ends up shown.
        for(int i = 0; i < tabImages.Length; i++)
        {
            tabImages[i].enabled = false;
        }

        // Out-of-range ids use the nearest image. For example, 7 with four images selects index 3.
        int tabImageIndex = Mathf.Clamp(tabRank, 0, tabImages.Length - 1);

        tabImages[tabImageIndex].enabled = true;
    }
}
