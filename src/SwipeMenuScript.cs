/*
 * Turns EasyTouch swipe gestures into horizontal camera movement between MainMenuScript's Home,
 * Shop and Leaderboard tabs. Drag start records the camera and touch positions, and each drag
 * moves the camera relative to them. Drag end either jumps a tab on a short flick or snaps to the
 * nearest tab. The handlers are live only between EnableDragMenu and DisableDragMenu.
 */
using UnityEngine;

using HedgehogTeam.EasyTouch;

public class SwipeMenuScript : MonoBehaviour {

    public static SwipeMenuScript instance;


    Vector3 initialCameraPosition;
    Vector2 initialDragPosition;

    float swipeStartedTime, swipeEndedTime;


    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    public void EnableDragMenu()
    {
        // Each call adds another subscription, so repeated calls without DisableDragMenu make
        // every handler run more than once.
        EasyTouch.On_SwipeStart += EasyTouch_On_DragStart;
        EasyTouch.On_Swipe += EasyTouch_On_Drag;
        EasyTouch.On_SwipeEnd += EasyTouch_On_DragEnd;
    }

    public void DisableDragMenu()
    {
        EasyTouch.On_SwipeStart -= EasyTouch_On_DragStart;
        EasyTouch.On_Swipe -= EasyTouch_On_Drag;
        EasyTouch.On_SwipeEnd -= EasyTouch_On_DragEnd;
    }
    void EasyTouch_On_DragStart(Gesture gesture)
    {
        initialCameraPosition = Camera.main.transform.position;
        initialDragPosition = gesture.position;

        swipeStartedTime = Time.time;
    }

    void EasyTouch_On_Drag(Gesture gesture)
    {
        // This is the world-space offset from the drag start; subtracting it from the start
        // position moves the camera opposite the finger.
        Vector2 dragAmount = (Vector2)Camera.main.ScreenToWorldPoint(gesture.position) - (Vector2)Camera.main.ScreenToWorldPoint(initialDragPosition);

        // On Leaderboard a rightward finger movement is ignored, and on Shop a leftward one, so
        // those tabs cannot be dragged in that direction.
        if (MainMenuScript.instance.currentTab == MainMenuScript.Tab.Leaderboard && dragAmount.x > 0)
            return;

        if (MainMenuScript.instance.currentTab == MainMenuScript.Tab.Shop && dragAmount.x < 0)
            return;

        // Only x changes; z is fixed at -10.
        Camera.main.transform.position = new Vector3(initialCameraPosition.x - dragAmount.x, initialCameraPosition.y, -10);
    }

    void EasyTouch_On_DragEnd(Gesture gesture)
    {
        swipeEndedTime = Time.time;

        Vector2 swipeVector = (Vector2)Camera.main.ScreenToWorldPoint(gesture.position) - (Vector2)Camera.main.ScreenToWorldPoint(initialDragPosition);
        // Negated so that a positive x means the finger moved left.
        swipeVector.x = swipeVector.x * -1;

        float swipeDuration = swipeEndedTime - swipeStartedTime;

        // A flick under 0.2 seconds and over 0.5 world units switches tab directly. From Home, a
        // leftward flick goes to Shop and a rightward one to Leaderboard; Leaderboard returns Home
        // on a leftward flick and Shop on a rightward one.
        if (swipeDuration < 0.2f)
        {
            if (MainMenuScript.instance.currentTab == MainMenuScript.Tab.Home)
            {
                if (swipeVector.x > 0.5f)
                {
                    MainMenuScript.instance.GoToTab(MainMenuScript.instance.shopTabPosition, MainMenuScript.Tab.Shop);
                    return;
                }
                else if (swipeVector.x < -0.5f)
                {
                    MainMenuScript.instance.GoToTab(MainMenuScript.instance.leaderboardTabPosition, MainMenuScript.Tab.Leaderboard);
                    return;
                }
            }

            else
            {
                if (MainMenuScript.instance.currentTab == MainMenuScript.Tab.Leaderboard && swipeVector.x > 0.5f)
                {
                    MainMenuScript.instance.GoToTab(MainMenuScript.instance.homeTabPosition, MainMenuScript.Tab.Home);
                    return;
                }
                else if (MainMenuScript.instance.currentTab == MainMenuScript.Tab.Shop && swipeVector.x < -0.5f)
                {
                    MainMenuScript.instance.GoToTab(MainMenuScript.instance.homeTabPosition, MainMenuScript.Tab.Home);
                    return;
                }
            }
        }

        // Slower or shorter swipes snap to the nearest tab as measured by Tools.CalcDistance.
        float currentCameraPosition_To_HomeTabDistance =
            Tools.CalcDistance(Camera.main.transform.position, MainMenuScript.instance.homeTabPosition);

        float currentCameraPosition_To_ShopTabDistance =
            Tools.CalcDistance(Camera.main.transform.position, MainMenuScript.instance.shopTabPosition);

        float currentCameraPosition_To_LeaderboardTabDistance =
            Tools.CalcDistance(Camera.main.transform.position, MainMenuScript.instance.leaderboardTabPosition);

        // Home wins only if it is strictly closer than both others. Otherwise Shop wins only if
        // strictly closer than Leaderboard, so an exact Shop–Leaderboard tie picks Leaderboard.
        if (currentCameraPosition_To_HomeTabDistance < currentCameraPosition_To_ShopTabDistance && 
            currentCameraPosition_To_HomeTabDistance < currentCameraPosition_To_LeaderboardTabDistance)
        {
            MainMenuScript.instance.GoToTab(MainMenuScript.instance.homeTabPosition, MainMenuScript.Tab.Home);
        }

        else if ( currentCameraPosition_To_ShopTabDistance < currentCameraPosition_To_LeaderboardTabDistance)
        {
            MainMenuScript.instance.GoToTab(MainMenuScript.instance.shopTabPosition, MainMenuScript.Tab.Shop);
        }

        else
        {
            MainMenuScript.instance.GoToTab(MainMenuScript.instance.leaderboardTabPosition, MainMenuScript.Tab.Leaderboard);
        }

    }





}
