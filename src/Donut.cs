/*
 * A draggable piece whose label and fixed state are set by gameplay code. Setting Isfixed to true
 * switches to the fixed sprite for the current mode and removes the DonutDrag event handlers;
 * setting it to false re-subscribes them. Index tells donuts apart, and FixedPosition is where a
 * released piece returns.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Donut : MonoBehaviour
{
    public int Index { get; set; }
    public Vector3 FixedPosition { get; set; }
    public string text { get => donutText.text; set => donutText.text = value; }
    public bool IsDragable { get; set; }

    public TextMeshPro donutText;
    public Sprite fixedDonutSprite;
    public Sprite fixedBonzaSprite;

    bool _isFixed;

    public bool tempfixed;
    public bool Isfixed
    {
        get => _isFixed;
        set
        {
            _isFixed = value;
            if (value)
            {
                GetComponent<SpriteRenderer>().color = Color.white;
                if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.BonzaMode)
                    GetComponent<SpriteRenderer>().sprite = fixedBonzaSprite;
                else
                    GetComponent<SpriteRenderer>().sprite = fixedDonutSprite;
                GetComponent<DonutDrag>().OnDisable();
            }
            else
            {
                GetComponent<SpriteRenderer>().color = Color.white;
                GetComponent<DonutDrag>().EnableDrag();
            }
        }
    }
}
