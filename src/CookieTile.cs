/*
 * Represents one letter cell of the cookie board. TileManager sets CellNumber, letter and
 * IsKeyLetter when it creates the tile. RevealLetter shows the letter with a DOTween animation
 * whose steps depend on the key-letter state and on whether this is the key letter's first reveal.
 * The level script reads isDiscovered to decide which answers are complete.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CookieTile : MonoBehaviour
{
    [HideInInspector] public int CellNumber;
    [HideInInspector] public string letter;
    [HideInInspector] public bool isDiscovered;
    public TextMeshPro letterText;
    public GameObject keyLetterSprite;
    public Sprite coinSprite;

    private bool isKeyLetter;
    public Sprite backgroundDiscovered;
    /// <summary>
    /// The setter keeps the overlay sprite's visibility in step with the flag.
    /// </summary>
    public bool IsKeyLetter
    {
        get => isKeyLetter;
        set
        {
            isKeyLetter = value;
            keyLetterSprite.SetActive(isKeyLetter);
        }
    }
    /// <summary>
    /// On the last level, a tile that is still undiscovered reports its cell to the gameplay
    /// script. A first-time key letter flips its overlay to the coin sprite, shows the letter and
    /// sends the coin to the coin container. An ordinary key letter shrinks its overlay first, and
    /// a plain tile shows its letter at once.
    /// </summary>
    public void RevealLetter(bool isKeyLetterFirstTime = false)
    {
        if (!isDiscovered && GameManager.instance.IsLastLevel(CookieGameplayScripts.instance.levelScript.currentLevel.LevelNumber))
            CookieGameplayScripts.instance.AddToDiscveredLetters(CellNumber);

        // Set before any tween starts, so a second call during the animation does not report the
        // cell again.
        isDiscovered = true;

        if (isKeyLetterFirstTime)
        {
            keyLetterSprite.transform.DORotate(new Vector3(0, 90, 0), 0.3f).OnComplete(() =>
            {
                keyLetterSprite.GetComponent<SpriteRenderer>().sprite = coinSprite;
                keyLetterSprite.transform.DORotate(new Vector3(0, 0, 0), 0.3f).OnComplete(() =>
                {
                    SetLetter();
                    var initialScale = letterText.transform.localScale;
                    // The letter grows to twice its size in 0.2 s, then bounces back to its
                    // starting scale in 0.9 s.
                    var finalScale = new Vector3(initialScale.x * 2, initialScale.y * 2, initialScale.z * 2);
                    letterText.gameObject.transform.DOScale(finalScale, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        letterText.gameObject.transform.DOScale(initialScale, 0.9f).SetEase(Ease.OutBounce);
                    });
                    keyLetterSprite.transform.DOMove(TileManager.instance.coinContainerPosition.position, 0.5f).OnComplete(() =>
                    {
                        keyLetterSprite.SetActive(false);
                    });
                });
            });
        }
        else if (IsKeyLetter)
        {
            keyLetterSprite.transform.DOScale(new Vector3(0.01f, 0.01f, 0.01f), 0.5f).OnComplete(() =>
            {
                keyLetterSprite.SetActive(false);
                SetLetter();
                var initialScale = letterText.transform.localScale;
                var finalScale = new Vector3(initialScale.x * 2, initialScale.z * 2, initialScale.z * 2);
                letterText.gameObject.transform.DOScale(finalScale, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    letterText.gameObject.transform.DOScale(initialScale, 0.9f).SetEase(Ease.OutBounce);
                });
            });
        }
        else
        {
            SetLetter();
            var initialScale = letterText.transform.localScale;
            var finalScale = new Vector3(initialScale.x * 2, initialScale.z * 2, initialScale.z * 2);
            letterText.gameObject.transform.DOScale(finalScale, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                letterText.gameObject.transform.DOScale(initialScale, 0.9f).SetEase(Ease.OutBounce);
            });
        }

    }
    /// <summary>
    /// Also marks the tile discovered and applies the white tint and discovered background, so the
    /// delayed callbacks leave the tile in the same final state as the immediate path.
    /// </summary>
    public void SetLetter()
    {
        isDiscovered = true;
        if (ColorUtility.TryParseHtmlString("#FFFFFFFF", out Color newcolor))
            GetComponent<SpriteRenderer>().color = newcolor;
        GetComponent<SpriteRenderer>().sprite = backgroundDiscovered;
        letterText.text = letter;
    }
}
