/*
 * Counts the match down from 120 seconds and displays it rounded up. Once the count passes zero,
 * it ends the match by recording the result, stopping the drag, pausing play and showing both
 * scores in a popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerScript : MonoBehaviour
{
    public static TimerScript instance;
    public float timer = 120;
    public GameObject finishPopup;
    public Text finishPopupText;
    public void Awake()
    {
        if (instance == null)
            instance = this;
    }
    void Update()
    {
        if (!OnlineGameplayScripts.instance.isPause)
            timer -= Time.unscaledDeltaTime;
        if (timer < 0)
        {
            ShowFinishPopup();
            // Clamping to exactly 0 while pausing stops further decrements, so the timer < 0
            // branch does not fire again while play stays paused.
            timer = 0;
            OnlineGameplayScripts.instance.isPause = true;
        }
        // Rounding up means 0.3 seconds left still shows 1, and 0 appears only when the time is
        // gone.
        GetComponent<Text>().text = Mathf.CeilToInt(timer).ToString();
    }

    public void ShowFinishPopup()
    {
        if (OnlineGameplayScripts.instance.playerScore > OnlineGameplayScripts.instance.opponentScore)
        {
            OnlineGameplayScripts.instance.SaveOnlineRecords(3); // won
        }
        else if (OnlineGameplayScripts.instance.playerScore == OnlineGameplayScripts.instance.opponentScore)
        {
            OnlineGameplayScripts.instance.SaveOnlineRecords(1); // tie
        }
        else
        {
            OnlineGameplayScripts.instance.SaveOnlineRecords(0); // lost
        }
        LineRendererCookie.instance.EndDrag();
        OnlineGameplayScripts.instance.isPause = true;
        finishPopup.SetActive(true);
        finishPopupText.text = System.Collections.Fa.faConvert(string.Format("امتیاز شما  {0}" +
            "\r\n" + "امتیاز حریف  {1}", OnlineGameplayScripts.instance.playerScore, OnlineGameplayScripts.instance.opponentScore));
    }
}
