/*
 * A letter tile whose Text setter also updates its TileText label; setting IsCorrect switches its
 * sprite to correctSprite. TileText must be assigned before Text is set.
 */
using UnityEngine;

public class JellyTile : MonoBehaviour
{
    public int Index;
    public Sprite correctSprite;
    private string _text;
    public string Text {
        get { return _text; }
        set {
            _text = value;
            TileText.text = _text;
        }
    }

    private bool _isCorrect;
    public bool IsCorrect
    {
        get { return _isCorrect; }
        set { _isCorrect = value; GetComponent<SpriteRenderer>().sprite = correctSprite; }
    }
    public TMPro.TextMeshPro TileText;
}
