/*
 * On every enable, scales the object up to 1.1 with bounce easing, then back to 1.
 */
using DG.Tweening;
using UnityEngine;

class StoryCharacterTalk : MonoBehaviour
{
    void OnEnable()
    {
        var talkSequence = DOTween.Sequence();
        talkSequence.Append(transform.DOScale(1.1f, .7f)).SetEase(Ease.OutBounce);
        talkSequence.Append(transform.DOScale(1, .7f));
    }
}
