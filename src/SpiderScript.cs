/*
 * Drops in a spider with a present when more than hoursToNextSpidey hours have passed since the
 * last claim, as measured with UnbiasedTime, or for the tutorial. Claiming pays 25 coins, hides
 * the spider and restarts the timer. Hiding raises the spider out of view and then deactivates it.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class SpiderScript : MonoBehaviour
{
    public static SpiderScript instance;

    public GameObject spiderPanel;
    public GameObject prize;
    public Transform coinBoxPosition;
    public GameObject present;

    private int hoursToNextSpidey = 24;

    SpiderScript()
    {
        if (instance == null)
        instance = this;
    }

    public void ShowSpider(bool istutorial = false)
    {
        if (IsSpideyTime() || istutorial)
        {
            gameObject.SetActive(true);
            present.SetActive(true);
            GetComponent<Button>().interactable = true;
            spiderPanel.SetActive(true);
            gameObject.transform.DOLocalMoveY(320, 2).SetEase(Ease.OutBounce);
        }
       
    }

    public bool IsSpideyTime()
    {
        var start = new DateTime(1990);
        var timestamp = TimeManager.ReadTimestamp("LastSpideyTimeNew",start);
        // When the read timestamp's year is 1990, the current time is stored and the spider is due
        // at once.
        if(timestamp.Year == 1990)
        {
            TimeManager.WriteTimestamp("LastSpideyTimeNew", UnbiasedTime.Instance.Now());
            return true;
        }
        // Strictly more than 24 hours must pass: 23.9 hours after a claim gives false, and 24.1
        // gives true.
        if ((UnbiasedTime.Instance.Now() - timestamp).TotalHours > hoursToNextSpidey)
            return true;
        else
            return false;
    }

    public void HideSpider()
    {
        spiderPanel.SetActive(false);
        gameObject.transform.DOLocalMoveY(563, 2).SetEase(Ease.InBounce).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }

    public void ClaimPrize()
    {
        // The button is disabled first, so a second tap during the animations cannot pay the prize
        // twice.
        GetComponent<Button>().interactable = false;
        GameManager.instance.PlayGetCoinClip();
        present.SetActive(false);
        prize.SetActive(true);
        prize.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.5f).SetEase(Ease.InCirc).OnComplete(() =>
        {
            prize.SetActive(false);
        });

        HideSpider();
        

        StartCoroutine(CoinBoxScript.instance.IncrementCoins(25, 0.5f));
        // The reminder is scheduled for the same span ahead, and the timestamp written next
        // restarts the wait.
        LocalNotif.ScheduleNotif("اسپایدی با هدیه منتظر شماست", "با مراجعه به فروشگاه بازی جایزه خود را دریافت کنید",DateTime.Now.AddHours(hoursToNextSpidey));
        TimeManager.WriteTimestamp("LastSpideyTimeNew", UnbiasedTime.Instance.Now());
    }
}
