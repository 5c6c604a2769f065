/*
 * On each enable, turns the object 10000 degrees about z over 1400 seconds, with a negative angle
 * when clockWise is true.
 */
using DG.Tweening;
using UnityEngine;

public class WheelBGLight : MonoBehaviour
{
	public float delay;
	public bool clockWise;

	public void OnEnable()
	{
		GetComponent<UnityEngine.UI.Image>().transform.DORotate(new Vector3(0, 0, 10000 * (clockWise ? -1 : 1)), 1400, RotateMode.FastBeyond360);
	}
}
