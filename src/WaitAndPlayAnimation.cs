/*
 * Repeatedly waits a random 0, 1 or 2 whole seconds, then turns the object twice about z over 6 s.
 * Meanwhile it grows to scale 1 in 2 s and then shrinks to 0 in 2 s.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;

public class WaitAndPlayAnimation : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance shares the field, but each coroutine reads it right after setting
    /// it.
    /// </summary>
    static int randomWait;
    bool playAnim = true;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(WaitAnim());
    }

    public IEnumerator WaitAnim()
	{
        while(playAnim)
		{
            // The flag is cleared on each pass and set again only when the grow tween completes;
            // the 4 s wait outlasts that 2 s tween, so the loop normally continues.
            playAnim = false;
            randomWait = Random.Range(0, 3);
            yield return new WaitForSeconds(randomWait);
            gameObject.transform.DORotate(new Vector3(0, 0, 720), 6, RotateMode.FastBeyond360);
            gameObject.transform.DOScale(new Vector3(1, 1, 1), 2).OnComplete(() =>
            {
                gameObject.transform.DOScale(new Vector3(0, 0, 0), 2);
                playAnim = true;
            });

            yield return new WaitForSeconds(4);
        }
    }
}
