using DG.Tweening;
using System.Collections;
using UnityEngine;

/// <summary>
/// Fades the text in, holds four seconds, then fades out while the story is active.
/// </summary>
public class TextFade : MonoBehaviour
{
	public float delay;
	public void FadeIn()
	{
		GetComponent<UnityEngine.UI.Text>().DOFade(1, 2).SetDelay(delay).OnComplete(() =>
		{
			if(StoryTeller.instance.isActive)
				StartCoroutine(FadeOut());
		});
	}
	IEnumerator FadeOut()
	{
		yield return new WaitForSeconds(4);
		GetComponent<UnityEngine.UI.Text>().DOFade(0, 2);
	}
	public void DisappearText()
	{
		// Stops a pending fade-out and the fade-in before hiding the text almost instantly.
		StopAllCoroutines();
		DOTween.Kill(GetComponent<UnityEngine.UI.Text>());
		GetComponent<UnityEngine.UI.Text>().DOFade(0,0.01f);
	}
}
