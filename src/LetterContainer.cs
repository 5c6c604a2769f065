/*
 * Lays out a level's letters as cookie objects spaced evenly on a circle inside this container.
 * Old cookie children are destroyed first and the letter list is shuffled in place. Each new
 * cookie glides from the centre to its slot, and the scales recorded here are the ones the drag
 * code uses to enlarge and restore picked cookies.
 */
using Assets.Scripts.Level_Scripts;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;

public class LetterContainer : MonoBehaviour
{
    public static LetterContainer instance;
    public GameObject cookieLetter;
    /// <summary>
    /// Read from the last spawned cookie; the large and huge scales are 1.2x and 1.4x of it.
    /// </summary>
    public Vector3 initialCookieScale;
    public Vector3 largeCookieScale;
    public Vector3 hugeCookieScale;

    public List<CookieLetter> allCookies = new List<CookieLetter>();

    private static Random rng = new Random();

    // Use this for initialization
    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void Start()
    {
    }

    public void PlaceLetters(CookieLevel level)
    {
        allCookies.Clear();
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            if (gameObject.transform.GetChild(i).GetComponent<CookieLetter>() != null)
            {
                Destroy(gameObject.transform.GetChild(i).gameObject);
            }
        }
        var counter = 0;
        // The circle is split evenly by the letter count, for example 6 letters give π/3 (60°)
        // between slots.
        var angle = 2 * Mathf.PI / level.Letters.Count;
        // The radius is the container sprite's width divided by 3.1.
        var radius = (gameObject.GetComponent<SpriteRenderer>().size.x) / 3.1f;
        // The shuffle reorders level.Letters itself, so the caller's list order changes too.
        Shuffle(level.Letters);
        foreach (var letter in level.Letters)
        {
            var instantiatedCookie =
    Instantiate<GameObject>(cookieLetter, this.gameObject.transform, false);
            instantiatedCookie.GetComponent<CookieLetter>().Letter = letter;
            instantiatedCookie.transform.position = transform.position;
            // Sine for x and cosine for y put the first letter at the top, with later letters
            // going clockwise.
            var xPos = (float)(radius * Math.Sin(angle * counter));
            var yPos = (float)(radius * Math.Cos(angle * counter));
            var newPosition = new Vector3(xPos, yPos, 0f);
            instantiatedCookie.transform.DOLocalMove(newPosition, 0.3f);

            allCookies.Add(instantiatedCookie.GetComponent<CookieLetter>());
            counter++;
            initialCookieScale = instantiatedCookie.transform.localScale;
        }

        largeCookieScale = new Vector3(initialCookieScale.x * 1.2f, initialCookieScale.y * 1.2f, initialCookieScale.z * 1.2f);
        hugeCookieScale = new Vector3(initialCookieScale.x * 1.4f, initialCookieScale.y * 1.4f, initialCookieScale.z * 1.4f);
    }

    /// <summary>
    /// Fisher–Yates swap from the end using the shared static generator; lists of 0 or 1 items are
    /// left unchanged.
    /// </summary>
    public void Shuffle<T>(IList<T> list)
    {
        var n = list.Count;
        while (n >1)
        {
            n--;
            int k = rng.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
}
