/*
 * Stacks leaderboard rows downward under this transform: each entry clones the template, fills it
 * through LeaderboardItem.SetItem and sits at the running height, which drops by elementHeight per
 * row. The top list goes first, then the separator takes one slot, then the user's position list.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Used in the Academy game menus. Helps setup the leaderboards
/// </summary>
public class LeaderboardHandler : MonoBehaviour
{
    public GameObject original;

    public float height;
    public float elementHeight;

    public Image seperatorImage;

    public void DrawLeaderboads(SyraTorLeaderboardList leaderboardList)
    {
        DrawList(leaderboardList.top);

        seperatorImage.transform.localPosition = new Vector2(seperatorImage.transform.localPosition.x, height);
        height -= elementHeight;

        DrawList(leaderboardList.user_position);
    }

    private void DrawList(SyraTorLeaderboardItem[] list)
    {
        for(int i = 0; i < list.Length; i++)
        {
            GameObject leaderboardItem = Instantiate(original, Vector3.one, Quaternion.identity);

            leaderboardItem.SetActive(true);
            leaderboardItem.transform.SetParent(transform);

            RectTransform rect = leaderboardItem.GetComponent<RectTransform>();

            rect.localScale = Vector2.one;

            // Keeps only initials, so "anna" "smith" becomes "A. S."; the Min(1, Length) bound
            // turns an empty name into an empty initial instead of an exception.
            string shortName = list[i].first_name.Substring(0, Mathf.Min(1, list[i].first_name.Length)).ToUpper() + ". " + list[i].last_name.Substring(0, Mathf.Min(1, list[i].last_name.Length)).ToUpper() + ".";

            leaderboardItem.GetComponent<LeaderboardItem>().SetItem(list[i].rank.ToString(), shortName, list[i].highscore, list[i].is_player, list[i].rank_image_id);

            rect.localPosition = new Vector2(0, height);

            height -= elementHeight;
        }
    }
}
