/*
 * After delay seconds, shakes this object's position for 2 seconds, then repeats the 10-second
 * pause and the shake.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class HelpButtonsAnimation : MonoBehaviour
{
	public float delay;

	void Start()
	{
		StartCoroutine(AnimateButtons());
	}
	IEnumerator AnimateButtons()
	{
		yield return new WaitForSeconds(delay);

		Sequence mySeq = DOTween.Sequence();
		mySeq.PrependInterval(10);
		mySeq.Append(transform.DOShakePosition(2, 6, 10, 10, false, true));
		// -1 loops forever, and the prepended 10-second interval repeats inside every loop.
		mySeq.SetLoops(-1);
	}
}
