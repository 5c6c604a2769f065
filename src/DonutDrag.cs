/*
 * Moves a donut with the finger through EasyTouch's static drag events. Every instance subscribes,
 * but each handler acts only when the gesture picked its own object. On release, the donut either
 * swaps with the nearest other donut or goes back to its FixedPosition.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DonutDrag : MonoBehaviour
{
    /// <summary>
    /// Index 0 is used as the resting scale and index 1 as the lifted scale.
    /// </summary>
    [HideInInspector] List<Vector3> scales;

    public void Awake() { scales = ScaleHelper.GenerateScales(transform.localScale, 1.3f, 2); }
    public void OnEnable()
    {
        EasyTouch.On_DragStart += EasyTouch_On_DragStart;
        EasyTouch.On_Drag += EasyTouch_On_Drag;
        EasyTouch.On_DragEnd += EasyTouch_On_DragEnd;
    }
    void EasyTouch_On_DragStart(Gesture gesture)
    {
        Debug.Log("Drag Started");
        if (gameObject == gesture.pickedObject)
        {
            GeneralGameplayScripts.instance.DisableAllOtherDrags(GetComponent<Donut>());
            GameManager.instance.PlayDonutChooseTileClip();
            transform.DOScale(scales[1], 0.3f);
            transform.DOLocalMoveY(0.7f, 0.3f);
        }
        // Only the picked donut turns the hints off; its drag end turns them on again.
        if (gameObject == gesture.pickedObject && !GetComponent<Donut>().Isfixed)
            HintScript.instance.DisableHintButtons();
    }

    void EasyTouch_On_DragEnd(Gesture gesture)
    {
        if (gameObject == gesture.pickedObject)
        {
            transform.DOScale(scales[0], 0.3f);
            var currentPosition = transform.position;
            var nextTilesFromCurrentPosition = GeneralGameplayScripts.instance.donutList.Where(d => d.Index != GetComponent<Donut>().Index).ToList();
            // Aggregate keeps the closer of each pair, giving the nearest other donut; it needs at
            // least one other donut, as Aggregate throws on an empty sequence.
            var minDistanceTile = nextTilesFromCurrentPosition.Aggregate((u,v) => Tools.CalcDistance(u.transform.position, currentPosition) < Tools.CalcDistance(v.transform.position, currentPosition) ? u : v);
            var distanceFromNextTile = Tools.CalcDistance(minDistanceTile.transform.position, currentPosition);
            // The piece returns home if home is nearer than the nearest donut, that donut is
            // beyond thresholdDistance, or that donut is fixed; otherwise the two swap.
            if (Tools.CalcDistance(GetComponent<Donut>().FixedPosition, currentPosition) < distanceFromNextTile || distanceFromNextTile > GeneralGameplayScripts.instance.thresholdDistance || minDistanceTile.Isfixed)
                GeneralGameplayScripts.instance.MoveObject(this.gameObject, GetComponent<Donut>().FixedPosition, 0.4f, () => { GeneralGameplayScripts.instance.AnimationStarted(); }, () => { GeneralGameplayScripts.instance.AnimationCompleted(); });
            else
            {
                GameManager.instance.PlayDonutSwapTilesClip();
                GeneralGameplayScripts.instance.SwapDonutPositions(this.GetComponent<Donut>(), minDistanceTile);
            }
            // Drags and hint buttons come back after both outcomes, undoing what drag start turned
            // off.
            GeneralGameplayScripts.instance.EnableAllDrags();
            HintScript.instance.EnableHintButtons();
        }
    }
    void EasyTouch_On_Drag(Gesture gesture)
    {
        Vector2 fingerPos = gesture.position;
        if (gameObject == gesture.pickedObject)
        {
            // The piece is drawn 0.7 units above the touch point, matching the 0.7 lift at drag
            // start.
            Vector3 touchPos = Camera.main.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 1));
            transform.position = new Vector3(touchPos.x, touchPos.y + 0.7f, touchPos.z);
        }
    }
    public void OnDisable()
    {
        EasyTouch.On_DragStart -= EasyTouch_On_DragStart;
        EasyTouch.On_Drag -= EasyTouch_On_Drag;
        EasyTouch.On_DragEnd -= EasyTouch_On_DragEnd;
    }
    public void OnDestroy() { OnDisable(); }

    /// <summary>
    /// Unsubscribing before subscribing keeps handlers from being attached twice.
    /// </summary>
    public void EnableDrag()
    {
        OnDisable();
        OnEnable();
    }
}
