/*
 * Builds the letter grid for the current level. PlaceTiles removes old tile children and creates
 * one CookieTile per distinct cell across the answers and key answers, then builds
 * sortedCookieTiles. Cell numbers are one-based positions in a 9-column grid converted to local
 * coordinates. allTiles and RevealRange let the level script inspect and reveal cells by number.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


public class TileManager : MonoBehaviour
{
    public static TileManager instance;
    public GameObject tile;
    [HideInInspector] public List<CookieTile> sortedCookieTiles;
    [HideInInspector] public List<CookieTile> allTiles = new List<CookieTile>();
    public Transform coinContainerPosition;

    public void Awake()
    {
        if (instance == null)
            instance = this;
    }
    /// <summary>
    /// Destroy takes effect at the end of the frame, so childCount and GetChild(i) stay stable
    /// during this loop; allTiles is reset so lookups see only the new tiles.
    /// </summary>
    public void PlaceTiles(bool includeKeyAnswersInSortedTiles = false)
    {
        allTiles = new List<CookieTile>();
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            if (gameObject.transform.GetChild(i).GetComponent<CookieTile>() != null)
                Destroy(gameObject.transform.GetChild(i).gameObject);
        }

        for (var i = 0; i < CookieGameplayScripts.instance.levelScript.currentLevel.Answers.Count; i++)
        {
            bool isMidAlign = false;
            var answer = CookieGameplayScripts.instance.levelScript.currentLevel.Answers[i];
            var cellNumbers = CookieGameplayScripts.instance.levelScript.currentLevel.AnswersCellNumbers[i];
            isMidAlign = IsMidAlign(answer, cellNumbers);
            AddAnswerTiles(answer, cellNumbers, false, isMidAlign);
        }

        for (var i = 0; i < CookieGameplayScripts.instance.levelScript.currentLevel.KeyAnswers.Count; i++)
        {
            bool isMidAlign = false;
            var answer = CookieGameplayScripts.instance.levelScript.currentLevel.KeyAnswers[i];
            var cellNumbers = CookieGameplayScripts.instance.levelScript.currentLevel.KeyAnswersCellNumbers[i];
            isMidAlign = IsMidAlign(answer, cellNumbers);
            AddAnswerTiles(answer, cellNumbers, true, isMidAlign);
        }

        SortCookieTiles(includeKeyAnswersInSortedTiles);
    }
    /// <summary>
    /// Applies only to levels that are not connected: a three-letter answer starting in column 1 or
    /// 6 (first cell % 9), or an even-length answer starting in column 2 or 3, is centred; "CAT"
    /// starting at cell 10 gives 10 % 9 = 1, so it returns true.
    /// </summary>
    private bool IsMidAlign(string answer, string cellNumbers)
    {
        if (!CookieGameplayScripts.instance.levelScript.currentLevel.IsConnected)
        {
            if (answer.Length == 3 && (int.Parse(cellNumbers.Split(',')[0]) % 9 == 1 || int.Parse(cellNumbers.Split(',')[0]) % 9 == 6) || 
                (answer.Length % 2 == 0 && (int.Parse(cellNumbers.Split(',')[0]) % 9 == 2 || int.Parse(cellNumbers.Split(',')[0]) % 9 == 3)))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A cell shared by crossing answers gets one tile, holding the letter from the first answer
    /// that creates it; its key flag can be raised by a later key answer but is never cleared.
    /// </summary>
    private void AddAnswerTiles(string answer, string cellNumbers, bool isKeyLetter, bool midAlign)
    {
        for (int j = 0; j < answer.Length; j++)
        {
            var cookieTile = allTiles.FirstOrDefault(t => t.CellNumber == int.Parse(cellNumbers.Split(',')[j]));
            if (cookieTile == null)
            {

                var tilePosition = CalculateTilePosition(int.Parse(cellNumbers.Split(',')[j]), midAlign);
                var tileObj = Instantiate(tile, tilePosition, Quaternion.identity);
                tileObj.transform.SetParent(gameObject.transform, false);
                tileObj.GetComponent<CookieTile>().CellNumber = int.Parse(cellNumbers.Split(',')[j]);
                tileObj.GetComponent<CookieTile>().letter = answer[j].ToString();
                tileObj.GetComponent<CookieTile>().IsKeyLetter = isKeyLetter;
                allTiles.Add(tileObj.GetComponent<CookieTile>());
            }
            else if (!cookieTile.IsKeyLetter && isKeyLetter)
                cookieTile.IsKeyLetter = true;
        }
    }
    /// <summary>
    /// For a cell number n, row = ceil(n / 9) and column = n % 9, with 0 mapped to 9: cell 18 is
    /// row 2, column 9, and cell 10 is row 2, column 1. x becomes (column − 5) × (width / 9) × 2,
    /// so column 5 sits at 0. Mid-align adds width / 9, half a column step. y is centred the same
    /// way over 6 rows, or 5 when unconnected.
    /// </summary>
    private Vector3 CalculateTilePosition(int cellNumber, bool midAlign)
    {
        float width = GetComponent<RectTransform>().rect.x;
        float height = GetComponent<RectTransform>().rect.y;

        var horizontalCellCount = 9;
        var verticalCellCount = 6;

        if (!CookieGameplayScripts.instance.levelScript.currentLevel.IsConnected)
        {
            verticalCellCount = 5;
        }

        var row = Mathf.CeilToInt(cellNumber / (float)horizontalCellCount);
        var column = (cellNumber % horizontalCellCount);
        if (column == 0)
            column = horizontalCellCount;

        float mid = 0f;
        if (midAlign)
            mid = width / horizontalCellCount;

        float x = (column - ((float)horizontalCellCount / 2) - 0.5f) * (width / horizontalCellCount) * 2f + mid;
        float y = (row - ((float)verticalCellCount / 2) - 0.5f) * (height / verticalCellCount) * 2f;
        return new Vector3(x, y, 0);
    }

    /// <summary>
    /// Tiles are ordered round-robin by letter position: first letters of every answer, then second
    /// letters, up to position 11, with key answers added at each position when requested. A cell
    /// shared by two answers appears once for each answer.
    /// </summary>
    private void SortCookieTiles(bool includeKeyAnswers = false)
    {
        sortedCookieTiles = new List<CookieTile>();

        for (int i = 0; i <= 11; i++)
        {
            foreach (var answerCellNumbers in CookieGameplayScripts.instance.levelScript.currentLevel.AnswersCellNumbers)
            {
                if (answerCellNumbers.Split(',').Length > i)
                    sortedCookieTiles.Add(allTiles.FirstOrDefault(t => t.CellNumber == int.Parse(answerCellNumbers.Split(',')[i])));
            }
            if (includeKeyAnswers)
            {
                foreach (var answerCellNumbers in CookieGameplayScripts.instance.levelScript.currentLevel.KeyAnswersCellNumbers)
                {
                    if (answerCellNumbers.Split(',').Length > i)
                        sortedCookieTiles.Add(allTiles.FirstOrDefault(t => t.CellNumber == int.Parse(answerCellNumbers.Split(',')[i])));
                }
            }
        }
    }

    /// <summary>
    /// Each listed cell number must have a tile in allTiles; an empty list reveals nothing.
    /// </summary>
    public void RevealRange(List<int> range)
    {
        foreach (var index in range)
            allTiles.FirstOrDefault(t => t.CellNumber == index).RevealLetter();
    }
}      
