/*
 * Shows a purchasable offer figure once per instance. It refreshes the shared static currentOffer
 * and, if that is non-empty, wires the figure's button to buy it and picks a matching price
 * sprite. It then slides the door open and brings the figure forward and enlarges it. Purchases go
 * through ShopProducts.productClicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using UnityEngine.SceneManagement;

public class OfferScript : MonoBehaviour
{
    /// <summary>
    /// Offer keys with their numeric values. The position of currentOffer among these keys also
    /// selects its sprite in offSprites, so both collections must be kept in the same order.
    /// </summary>
    public static Dictionary<string, float> OffersDictionary = new Dictionary<string, float>();
    public static string currentOffer = string.Empty;
    public static OfferScript instance;
    public GameObject hiddenDoor;
    public GameObject offerFigure;
    public SpriteRenderer offerPriceSprite;
    public List<Sprite> offSprites;

    private bool isShown;

    private void Awake()
    {
        if (instance == null)
            instance = this;
        offerFigure.GetComponent<Button>().onClick.RemoveAllListeners();
    }

    public void ShowOfferFigure()
    {
        if (!isShown)
        {
            GetCurrentOffer();
            if (!string.IsNullOrEmpty(currentOffer))
            {
                offerFigure.GetComponent<Button>().onClick.RemoveAllListeners();
                offerFigure.GetComponent<Button>().onClick.AddListener(BuyOffer);
                isShown = true;
                var index = OffersDictionary.IndexOf(o => o.Key == currentOffer);
                offerPriceSprite.sprite = offSprites[index];
                // The door slides to local x -196 over one second. Only after that does the
                // figure's canvas get sort order 3, with its price at 4 so it draws above, and the
                // figure grows to triple scale.
                hiddenDoor.transform.DOLocalMoveX(-196, 1).OnComplete(() =>
                {
                    gameObject.GetComponent<Canvas>().sortingOrder = 3;
                    offerPriceSprite.GetComponent<SpriteRenderer>().sortingOrder = 4;
                    var tmpScale = offerFigure.transform.localScale;
                    var finalScale = new Vector3(tmpScale.x * 3, tmpScale.y * 3, tmpScale.z * 3);

                    offerFigure.transform.DOScale(finalScale, 1).SetEase(Ease.InOutElastic);
                });
            }
        }
    }

    public static void GetCurrentOffer()
    {
        currentOffer = string.Empty;
    }

    private static string PickRandomOffer()
    {
        var rand = Random.Range(0, 100);
        return OffersDictionary.FirstOrDefault(o => o.Value >= rand).Key;
    }

    public void BuyOffer()
    {
        if (!string.IsNullOrEmpty(currentOffer))
        {
            ShopProducts.productClicked(currentOffer);
        }
    }
}
