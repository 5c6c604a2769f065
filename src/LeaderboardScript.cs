/*
 * Each time the panel is enabled, it shows the loading text, clears old rows and asks the web
 * service for scores. PopulateLeaderboard then hides the loading text and adds one row per top
 * user, followed by one row per relative entry.
 */
using Baklava.Web.Models.Result;
using Menu_Scripts.Leaderboard;
using UnityEngine;
using UnityEngine.UI;
using WebService_Scripts.WebServices;

public class LeaderboardScript : MonoBehaviour
{
    public static LeaderboardScript instance;

    public LeaderboardObject LBObject;
    public GameObject container;
    public Text loadingText;

    public void Awake()
    {
        if (instance == null)
            instance = this;
    }


    void OnEnable()
    {
        loadingText.gameObject.SetActive(true);
        // Destroy takes effect at the end of the frame, so childCount stays the same while this
        // loop indexes the children.
        for (var i = 0; i < container.transform.childCount; ++i)
            Destroy(container.transform.GetChild(i).gameObject);
        LeaderboardWebServices.GetLeaderboard();
    }

    public void PopulateLeaderboard(LeaderboardResult leaderboard)
    {
        loadingText.gameObject.SetActive(false);
        foreach (var leaderboardUser in leaderboard.TopUsersLeaderboard)
        {
            // Passing false keeps the prefab's local layout under the container instead of its
            // world position.
            var LBobj = Instantiate(LBObject, container.transform, false);
            LBobj.SetElements(leaderboardUser);
        }

        foreach (var leaderboardUser in leaderboard.RelativeLeaderboard)
        {
            var LBobj = Instantiate(LBObject, container.transform, false);
            LBobj.SetElements(leaderboardUser);
        }
    }
}
