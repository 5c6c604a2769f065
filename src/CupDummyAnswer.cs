/*
 * Counts answers toward a cup prize and pays out coins once the count reaches the current
 * threshold. The counter and the number of prizes already claimed are stored in PlayerPrefs, and
 * the claimed count picks the next threshold. Reaching a threshold starts an endless shake;
 * ReleasePrize stops it and runs the coin animation, which takes the threshold off the counter. A
 * separate list of last-level answers is kept as JSON in ObscuredPrefs.
 */
using Assets.Scripts;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using Helper_Scripts;

public class CupDummyAnswer : MonoBehaviour
{

    public static CupDummyAnswer instance;
    public Text answerCounterText;
    /// <summary>
    /// Saved under "dummyAnswerCounter"; it can exceed the threshold, and the surplus is carried
    /// over after a payout.
    /// </summary>
    [HideInInspector] public int counter;
    [HideInInspector] public int currentCupPrizeCount;
    [HideInInspector] public bool isShaking;
    Vector3 initialScale;
    public List<GameObject> coins;
    public Transform coinBox;
    public GameObject coinContainer;

    public List<string> lastLevelDummyAnswers = new List<string>();

    // Use this for initialization
    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        initialScale = transform.localScale;
    }

    public void Start()
    {
        counter = PlayerPrefs.GetInt("dummyAnswerCounter", 0);
        currentCupPrizeCount = GetCupPrizeCount();
        if (counter >= currentCupPrizeCount)
        {
            ShakeTheCup();
        }

        SetCounterText();
    }

    /// <summary>
    /// The claimed-prize count indexes the threshold list; once it passes the end, the last
    /// threshold repeats. For example, with three thresholds and five claims, the third is used.
    /// </summary>
    private int GetCupPrizeCount()
    {
        var currentCupPrizeIndex = PlayerPrefs.GetInt(EnumHelpers.PlayerPrefsPrefixes.CupPrizeClaimedCount.ToString(), 0);
        if (currentCupPrizeIndex < Constants.cupPrizeWordCount.Count)
        {
            return Constants.cupPrizeWordCount[currentCupPrizeIndex];
        }
        return Constants.cupPrizeWordCount.Last();
    }

    private void ShakeTheCup()
    {
        // The flag stops a second looping sequence from being stacked; the "cupShake" id lets
        // ReleasePrize kill this one.
        if (!isShaking)
        {
            var seq = DOTween.Sequence();
            seq.Append(transform.DORotate(new Vector3(0, 0, 4), 0.1f))
                .Append(transform.DORotate(new Vector3(0, 0, -4), 0.1f))
                .SetLoops(-1).SetId("cupShake");
            isShaking = true;
        }
    }

    public void SetCounterText()
    {
        // The separator is wrapped in a rich-text size tag, so it shows smaller than the two
        // numbers.
        answerCounterText.text = counter.ToString().faConvert() + "<size=70>" + " / ".faConvert() + "</size>" + currentCupPrizeCount.ToString().faConvert();
        var scaleToApply = new Vector3(initialScale.x * 1.3f, initialScale.y * 1.3f, initialScale.z * 1.3f);
        // Pulses 1.3x and back; both tweens start from the scale read on Awake, so it settles
        // even if SetCounterText is called again mid-pulse.
        gameObject.transform.DOScale(scaleToApply, 0.1f).OnComplete(() =>
        {
            gameObject.transform.DOScale(initialScale, 0.8f);
        });
    }

    public void AddToCounter()
    {
        counter++;
        if (counter >= currentCupPrizeCount)
        {
            ShakeTheCup();
        }
        // The value is saved on every increment, so progress survives a restart.
        PlayerPrefs.SetInt("dummyAnswerCounter", counter);
        SetCounterText();
    }

    public void ReleasePrize()
    {
        // The counter is reduced only after the coin animation ends, so a call while its coins
        // are shown starts no second payout.
        if (counter >= currentCupPrizeCount && !coinContainer.activeSelf)
        {
            StartCoroutine(AnimateCoins());

            // Shaking stops and rotation is reset right away, and the coroutine may start the
            // shake again when it finishes.
            isShaking = false;
            DOTween.Kill("cupShake");
            gameObject.transform.rotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// Coins leave the cup 0.15 s apart and each flies to the coin box in 0.4 s. The container is
    /// hidden after the last wait, so with 5 coins it is shown for 0.75 s.
    /// </summary>
    private IEnumerator AnimateCoins()
    {
        coinContainer.SetActive(true);
        for (int i = 0; i < coins.Count; i++)
        {
            coins[i].transform.position = gameObject.transform.position;
            coins[i].transform.DOMove(coinBox.position, 0.4f, false);
            yield return new WaitForSeconds(0.15f);
        }
        coinContainer.SetActive(false);

        StartCoroutine(CoinBoxScript.instance.IncrementCoins(10, 0.5f));

        // For example, a counter of 12 with a threshold of 10 leaves 2. The claimed count goes up
        // by one, the next threshold is read, and the shake resumes if 2 already reaches it.
        counter = counter - currentCupPrizeCount;
        PlayerPrefs.SetInt(EnumHelpers.PlayerPrefsPrefixes.CupPrizeClaimedCount.ToString(),
            PlayerPrefs.GetInt(EnumHelpers.PlayerPrefsPrefixes.CupPrizeClaimedCount.ToString(),0) + 1);
        currentCupPrizeCount = GetCupPrizeCount();
        PlayerPrefs.SetInt("dummyAnswerCounter", counter);
        SetCounterText();
        if (counter >= currentCupPrizeCount)
        {
            ShakeTheCup();
        }
    }

    public void GetLastLevelDummyAnswers()
    {
        // A missing or empty value gives an empty list instead of a deserialization call.
        var lastDummyAnswers = ObscuredPrefs.GetString("lastLevelDummyAnswers");
        if (!string.IsNullOrEmpty(lastDummyAnswers))
        {
            lastLevelDummyAnswers = JsonConvert.DeserializeObject<List<string>>(lastDummyAnswers);
        }
        else
        {
            lastLevelDummyAnswers = new List<string>();
        }
    }
    public void SaveLastLevelDummyAnswers(string dummyAnswer)
    {
        // The whole list is reserialized and rewritten on every append.
        lastLevelDummyAnswers.Add(dummyAnswer);
        string lastLevelDummyAnswersJson = JsonConvert.SerializeObject(lastLevelDummyAnswers);
        ObscuredPrefs.SetString("lastLevelDummyAnswers", lastLevelDummyAnswersJson);
    }
    public void ResetLastLevelDummyAnswers()
    {
        lastLevelDummyAnswers.Clear();
        // An empty JSON array is written rather than deleting the key, so a later load
        // deserializes it to an empty list.
        string lastLevelDummyAnswersJson = JsonConvert.SerializeObject(lastLevelDummyAnswers);
        ObscuredPrefs.SetString("lastLevelDummyAnswers", lastLevelDummyAnswersJson);
    }
}
