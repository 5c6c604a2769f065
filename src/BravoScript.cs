/*
 * Shows a short pop-in image as a child of this object and removes it afterwards. CreateBravo
 * destroys any existing child that carries BravoAnimation, spawns a fresh copy, and picks a
 * success sprite for a non-negative index or a warning sprite for a negative one. When the copy is
 * enabled, BravoAnimation grows it from 20% size to its target, holds it, then destroys its game
 * object.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BravoAnimation : MonoBehaviour
{
    public float scaleMultiplier = 1;

    // Use this for initialization
    public void OnEnable()
    {
        // Element [1] of the helper's result is the final scale; scaleMultiplier must already be
        // set before this runs.
        var targetScale = ScaleHelper.GenerateScales(transform.localScale, scaleMultiplier, 2)[1];
        var scaleBeforeAnimation = new Vector3(targetScale.x * 0.2f, targetScale.y * 0.2f, 1);
        transform.localScale = scaleBeforeAnimation;
        this.transform.DOScale(targetScale, 0.5f).SetEase(Ease.OutBack).OnComplete(
            () =>
            {
                // The target is already reached, so this second tween to the same scale only acts
                // as a 0.7 s hold before destruction.
                this.transform.DOScale(targetScale, 0.7f).OnComplete(() =>
                {
                    Destroy(this.gameObject);
                });

            });
    }
}

public class BravoScript : MonoBehaviour
{
    public static BravoScript instance;
    public List<Sprite> bravoSpriteList;
    public List<Sprite> warningSpriteList;
    public BravoAnimation bravoAnimation;
    
    // Use this for initialization
    public void Awake()
    {
        // Only the first instance to wake is kept as the static instance.
        if (instance == null)
        {
            instance = this;
        }
    }

    public void CreateBravo(int index)
    {
        for (int i = 0; i < this.gameObject.transform.childCount; i++)
        {
            if (this.gameObject.transform.GetChild(i).GetComponent<BravoAnimation>() != null)
            {
                // Destroy is deferred to the end of the frame, so the old copy is still visible
                // for that frame.
                Destroy(this.gameObject.transform.GetChild(i).gameObject);
            }
        }

        var instantiatedBravo = Instantiate<BravoAnimation>(bravoAnimation, this.gameObject.transform, false);


        // Indexes past the end are clamped to the last entry, for example 7 with 5 sprites becomes
        // 4.
        if (index >= bravoSpriteList.Count)
        {
            index = bravoSpriteList.Count - 1;
        }

        if (index < 0)
        {
            // Negative indexes count into the warning list from 1: -1 uses entry 0 and -2 uses
            // entry 1.
            instantiatedBravo.GetComponent<Image>().sprite = warningSpriteList[Mathf.Abs(index) - 1];
            instantiatedBravo.scaleMultiplier = 0.5f;
            instantiatedBravo.transform.localPosition = new Vector3(0, 160, -4.5f);
        }
        else
        {
            instantiatedBravo.GetComponent<Image>().sprite = bravoSpriteList[index];
            instantiatedBravo.transform.localPosition = new Vector3(0, 19, -4.5f);
        }

        // The sprite, multiplier and position are set before activation, so OnEnable reads them if
        // the prefab was inactive.
        instantiatedBravo.gameObject.SetActive(true);
    }
}
