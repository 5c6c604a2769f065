using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pulses the text forever while enabled: wait, grow, shrink, pause one second.
/// </summary>
public class SeasonFinishText : MonoBehaviour
{
	List<Vector3> scales;

	// Read once, so a pulse cut off by a disable never becomes the next base scale.
	public void Awake()
	{
		scales = ScaleHelper.GenerateScales(transform.localScale, 1.2f, 2);
	}

	public void OnEnable()
	{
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
