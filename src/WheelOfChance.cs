/*
 * Runs a six-slice prize wheel shown after a level. CreatePrizeList fills six coin prizes and
 * their labels, and ShowWheel opens the container, resets the wheel and starts the frame-light
 * loop. RotateWheel rolls a number, picks a prize and tweens the wheel onto that prize's 60-degree
 * slice. When the tween ends, ShowPrize credits the prize, waits, hides the wheel and hands off to
 * the level-finish character. isRotating blocks overlapping spins, and selectedPrize carries the
 * pick from RotateWheel to ShowPrize until it is cleared.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WheelOfChance : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; later instances leave it unchanged.
    /// </summary>
    public static WheelOfChance instance;

    public GameObject wheel;
    [HideInInspector] public bool isRotating;
    public PrizeItem selectedPrize;
    public Button rotateButton;
    /// <summary>
    /// Six slices of 60 degrees each; slot i pairs with prizeText[i] and with slice i on the wheel.
    /// </summary>
    public PrizeItem[] allPrizes = new PrizeItem[6];
    public List<Text> prizeText;
    public List<GameObject> frameLights;
    public GameObject wheelContainer;
    public List<GameObject> buttonBGs;

    public void Awake()
    {
        if(instance == null)
            instance = this;
    }

    public void ShowWheel()
    {
        wheelContainer.SetActive(true);
        ResetWheel();
        StartCoroutine(AnimateFrameLights());
    }

    public void HideWheel()
    {
        wheelContainer.SetActive(false);
        StopAllCoroutines();
    }

    public void CreatePrizeList(int levelNumber)
    {
        allPrizes = new PrizeItem[6];

        // Slots are ordered by ascending Chance, which RotateWheel reads as cumulative thresholds:
        // of the 99 possible rolls, slots take 5, 5, 5, 15, 35 and 34.
        allPrizes[0] = new PrizeItem()
        {
            PrizeType = EnumHelpers.PrizeTypes.Coin,
            Amount = 100,
            Chance = 5,
        };
        allPrizes[1] = new PrizeItem()
        {
            PrizeType = EnumHelpers.PrizeTypes.Coin,
            Amount = 80,
            Chance = 10,
        };
        allPrizes[2] = new PrizeItem()
        {
            PrizeType = EnumHelpers.PrizeTypes.Coin,
            Amount = 60,
            Chance = 15,
        };
        allPrizes[3] = new PrizeItem()
        {
            PrizeType = EnumHelpers.PrizeTypes.Coin,
            Amount = 40,
            Chance = 30,
        };
        allPrizes[4] = new PrizeItem()
        {
            PrizeType = EnumHelpers.PrizeTypes.Coin,
            Amount = 20,
            Chance = 65,
        };
        allPrizes[5] = new PrizeItem()
        {
            PrizeType = EnumHelpers.PrizeTypes.Coin,
            Amount = 10,
            Chance = 100,
        };

        for (int i = 0; i < allPrizes.Length; ++i)
        {
            // A zero amount shows a fixed text label instead of a number.
            if(allPrizes[i].Amount != 0)
                prizeText[i].text = allPrizes[i].Amount.ToString().faConvert();
            else
                prizeText[i].text = "پوچ".faConvert();
        }
        ResetWheel();
    }

    /// <summary>
    /// Total Chance of the non-null slots; for the list above, 5+10+15+30+65+100 = 225.
    /// </summary>
    int GetCurrentCeilChance()
    {
        var availablePrizes = allPrizes.Where(p => p != null).ToList();
        return availablePrizes.Sum(p => p.Chance);
    }

    public void ResetWheel()
    {
        foreach (var buttonBG in buttonBGs)
        {
            // Restores full opacity while keeping each background's color.
            buttonBG.GetComponent<Image>().color = new Color(buttonBG.GetComponent<Image>().color.r, buttonBG.GetComponent<Image>().color.g, buttonBG.GetComponent<Image>().color.b, 1f);
        }
        rotateButton.interactable = true;
        wheel.transform.rotation = Quaternion.identity;
    }

    public void RotateWheel()
    {
        // isRotating stays set until the tween's OnComplete clears it, so repeated presses do
        // nothing.
        if (!isRotating)
        {
            GameManager.instance.PlayWheelRotateClip();
            foreach (var buttonBG in buttonBGs)
            {
                buttonBG.GetComponent<Image>().color = new Color(buttonBG.GetComponent<Image>().color.r, buttonBG.GetComponent<Image>().color.g, buttonBG.GetComponent<Image>().color.b, 0.3f);
            }
            rotateButton.interactable = false;
            rotateButton.transform.DOLocalMoveY(rotateButton.transform.localPosition.y - 25f, .2f).OnComplete(() =>
            {
                rotateButton.transform.DOLocalMoveY(rotateButton.transform.localPosition.y + 25f, .2f);
            });
            isRotating = true;
            // The integer Range excludes its upper bound, so rnd is 1 to 99.
            int rnd = UnityEngine.Random.Range(1, 100);

            Debug.Log(rnd);

            // Cookie mode level 3 always gets the first slot (100 coins).
            if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.CookieMode && CookieGameplayScripts.instance.levelScript.currentLevel.LevelNumber == 3)
            {
                selectedPrize = allPrizes[0];
            }
            else
            {
                // Takes the first slot whose threshold reaches rnd; for example, rnd 12 passes 5
                // and 10 and picks slot 2 (60 coins).
                selectedPrize = allPrizes.FirstOrDefault(p => p.Chance >= rnd);
            }
            int index = allPrizes.IndexOf(p => p==selectedPrize);

            Debug.Log(index);

            // A point inside the chosen slice; for index 2, an integer from 120 to 178.
            float randomAngle = UnityEngine.Random.Range(index * 60, (index + 1) * 60 - 1);
            // 1800 + 360 adds six whole turns so the wheel spins before stopping; after ResetWheel
            // the rotation term is 0, so the remainder modulo 60 equals randomAngle's.
            float targetAngle = (1800 + randomAngle) + 360 - wheel.transform.rotation.z;
            Debug.Log("Random Angle: " + randomAngle);

            // Keeps the stop at least 7 degrees from a slice border: randomAngle 125 gives 2285,
            // remainder 5, so the target becomes 2287; a remainder of 55 would pull it back by 2.
            float epsilon = 7f;
            float remainder = targetAngle % 60;

            if (remainder < epsilon)
            {
                targetAngle += (epsilon - remainder);
            }
            else if (60 - remainder < epsilon)
            {
                targetAngle -= (epsilon - (60 - remainder));
            }

            // FastBeyond360 travels the full angle instead of the shortest path, and OutSine slows
            // the wheel to a stop over 5 seconds.
            wheel.transform.DORotate(new Vector3(0, 0, targetAngle), 5f, RotateMode.FastBeyond360).SetEase(Ease.OutSine).OnComplete(() =>
            {
                isRotating = false;
                StartCoroutine(ShowPrize());
            });
        }
    }

    IEnumerator ShowPrize()
    {
        // Null slots play the fail clip instead of fireworks.
        if (selectedPrize.PrizeType == EnumHelpers.PrizeTypes.Null)
        {
            GameManager.instance.PlayFailClip();
        }
        else
        {
            ParticleScripts.instance.SimulateParticle(ParticleScripts.particleNames.fireworkOrange);
            GameManager.instance.PlayWheelWinClip();
        }

        switch (selectedPrize.PrizeType)
        {
            case EnumHelpers.PrizeTypes.Coin:
                // Both prize kinds raise the popup's running total and the player's balance, which
                // the following lines save and redraw.
                LevelFinishPopup.instance.rewardCoin += selectedPrize.Amount;
                LevelFinishPopup.instance.addedCoin.text = "+" + LevelFinishPopup.instance.rewardCoin;
                GameManager.instance.player.CoinCount += selectedPrize.Amount;
                break;
            case EnumHelpers.PrizeTypes.Baghlava:
                LevelFinishPopup.instance.baghlavaReward += selectedPrize.Amount;
                LevelFinishPopup.instance.addedBaghlava.text = "+" + LevelFinishPopup.instance.baghlavaReward; 
                GameManager.instance.player.BaghlavaCount += selectedPrize.Amount;
                break;
        }

        GameManager.instance.player.Save();
        GameManager.instance.SetUiElements();
        // After a coin win, the video button is turned off in whichever gameplay scripts match the
        // mode.
        if (selectedPrize.PrizeType == EnumHelpers.PrizeTypes.Coin)
        {
            if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.CookieMode)
            {
                SharedCookieScripts.instance.EnableVideoButton(false);
            }
            else
            {
                GeneralGameplayScripts.instance.EnableVideoButton(false);
            }
        }

        // Leaves the result on screen for two seconds before hiding the wheel.
        yield return new WaitForSeconds(2);
        if (selectedPrize.PrizeType == EnumHelpers.PrizeTypes.Coin)
        {
            GameManager.instance.PlayGetCoinClip();
        }

        // Cleared so the next spin does not start with a stale prize.
        selectedPrize = null;
        HideWheel();
        // Every 20th level number (20, 40, …) shows the character's prize instead of the
        // character.
        if (LevelFinishPopup.instance.number % 20 == 0)
        {
            LevelFinishPopup.instance.levelFinishCharacter.ShowPrize();
        }
        else
        {
            LevelFinishPopup.instance.levelFinishCharacter.ShowCharacter();
        }
    }

    public IEnumerator AnimateFrameLights()
    {
        // Runs until the container is hidden or HideWheel stops coroutines: lights turn on 0.6 s
        // apart, then off 0.1 s apart, then pause 0.5 s.
        while (wheelContainer.activeSelf)
        {
            foreach (var frameLight in frameLights)
            {
                frameLight.SetActive(true);
                yield return new WaitForSeconds(.6f);
            }
            foreach (var frameLight in frameLights)
            {
                frameLight.SetActive(false);
                yield return new WaitForSeconds(.1f);
            }
            yield return new WaitForSeconds(.5f);
        }
    }
}
