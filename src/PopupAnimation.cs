/*
 * On every enable, scales the popup from scales[1] to scales[0] over 0.5 s with a cubic ease-out,
 * using ScaleHelper.GenerateScales.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class PopupAnimation : MonoBehaviour
{
	private void OnEnable()
	{
		List<Vector3> scales = ScaleHelper.GenerateScales(new Vector3(1, 1, 1), 0.01f, 2);

		gameObject.transform.localScale = scales[1];
		gameObject.transform.DOScale(scales[0], 0.5f).SetEase(Ease.OutCubic);
	}
}
