using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pulses the text forever while enabled: wait, grow, shrink, pause one second.
/// </summary>
public class SeasonFinishText : MonoBehaviour
{
	public void OnEnable()
	{
		List<Vector3> scales = ScaleHelper.GenerateScales(transform.localScale, 1.2f, 2);
		Sequence mySeq = DOTween.Sequence();
		mySeq.PrependInterval(0.5f);
		mySeq.Append(transform.DOScale(scales[1], 0.5f));
		mySeq.Append(transform.DOScale(scales[0], 0.5f));
		mySeq.AppendInterval(1);
		mySeq.SetLoops(-1);

		mySeq.SetId("SeasonFinishText");
	}

	public void OnDisable()
	{
		// Kills by id, so every tween with this id stops, not only this object's.
		DOTween.Kill("SeasonFinishText");
	}
}
