/*
 * Fills one leaderboard row from a LeaderboardUser, passing rank, name and score through faConvert
 * and tinting the row when the entry is the current player.
 */
using System.Collections;
using BaseClassLibrary.Models.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Menu_Scripts.Leaderboard
{
    public class LeaderboardObject : MonoBehaviour
    {
        public Text rankText;
        public Text usernameText;
        public Text cookieCountText;

        public void SetElements(LeaderboardUser leaderboardUser)
        {
            rankText.text = leaderboardUser.Rank.ToString().faConvert();
            // Names beginning with "User@" show a fixed Persian guest label instead of the raw
            // name.
            usernameText.text = leaderboardUser.DisplayName.StartsWith("User@")
                ? "کاربر مهمان".faConvert()
                : leaderboardUser.DisplayName.faConvert();
            if (leaderboardUser.IsUser)
            {
                var color = new Color();
                ColorUtility.TryParseHtmlString("#FF51D9FF", out color);
                // The tint needs an Image on the same GameObject as this row.
                var image = GetComponent<Image>();
                image.color = color;
            }

            cookieCountText.text = leaderboardUser.Score.ToString().faConvert();
        }
    }
}
