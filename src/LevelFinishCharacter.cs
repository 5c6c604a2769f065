/*
 * Plays the level-finish animations. ShowPrize pops and turns the prize, then flies the coins to
 * the coin box. It then credits the prize through LevelFinishPopup and switches to ShowCharacter.
 * Both views pulse the background with the same bounce.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelFinishCharacter : MonoBehaviour
{
	public GameObject character, prize;
	public List<GameObject> coins;
	public Transform coinBoxTransform;
	public Image Background;
	public void ShowCharacter()
	{
		prize.SetActive(false);
		character.SetActive(true);
		character.transform.localScale = new Vector3(15, 15, 15);
		// Scales from 15 to 56 with a bounce over 0.7 s, then to 40 over 0.7 s, so the character
		// overshoots before it settles.
		character.transform.DOScale(56, 0.7f).SetEase(Ease.OutBounce).OnComplete(() => { character.transform.DOScale(40, 0.7f); });
		AnimateBackground();
	}
	private void AnimateBackground()
	{
		Background.transform.localScale = new Vector3(15, 15, 15);
		Background.transform.DOScale(56, 0.7f).SetEase(Ease.OutBounce).OnComplete(() => { Background.transform.DOScale(40, 0.7f); });
	}
	public void ShowPrize()
	{
		prize.SetActive(true);
		character.SetActive(false);
		prize.transform.localScale = new Vector3(10, 10, 10);
		// The identity rotation is the start rotation before the 90 degree turn.
		prize.transform.rotation = Quaternion.identity;
		prize.transform.DOScale(35, 0.7f).SetEase(Ease.OutBounce).OnComplete(() =>
		{
			prize.transform.DOScale(25, 0.7f).OnComplete(() =>
			{
				prize.transform.DORotate(new Vector3(0, 90, 0), 0.5f).OnComplete(() =>
				{
					// Coins fly and the prize is credited only if the popup is still active when
					// the turn ends.
					if (LevelFinishPopup.instance.isActiveAndEnabled)
					{
						StartCoroutine(AnimateCoins());
					}
				});
			});
		});
		AnimateBackground();
	}
	IEnumerator AnimateCoins()
	{
		foreach (var coin in coins)
		{
			coin.SetActive(true);
			// The start position is captured on each pass, so every callback returns its own coin,
			// hidden, to its own spot.
			Vector3 initialPosition = coin.transform.position;
			coin.transform.DOMove(coinBoxTransform.position, 0.3f).OnComplete(() =>
			{
				coin.SetActive(false);
				coin.transform.position = initialPosition;
			});
			// Coins start 0.1 s apart, so crediting and ShowCharacter can run while the last 0.3 s
			// flights are still moving.
			yield return new WaitForSeconds(0.1f);
		}
		LevelFinishPopup.instance.AddPrizeToCoins();
		ShowCharacter();
	}
}
