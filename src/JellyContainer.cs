/*
 * Builds one draggable column for each character list of a level and places them side by side,
 * centred on the container. CreateColumns also rebuilds referenceYs, the fixed slot heights that
 * both drag handlers read, so a level must be created before any drag is handled. While a column
 * is dragged its local y follows the pointer, clamped to a range set by its letter count. On
 * release it snaps to the nearest slot height, then has the column update its active tile and asks
 * JellyGameplayScripts to check the word.
 */
using UnityEngine;
using System.Collections.Generic;
using HedgehogTeam.EasyTouch;
using System.Linq;

public class JellyContainer : MonoBehaviour
{
    public static JellyContainer instance;
    private GameObject pickedColumn;
    private Vector3 dragStartPosition;
    private Vector3 initialPosition;

    public JellyColumn jellyColumnPrefab;

    public List<JellyColumn> allColumns;
    private int columnCounter = 0;
    /// <summary>
    /// Keys are slot numbers from -5 to 5; each value is that slot's local y, key times 0.7, so
    /// from -3.5 to 3.5.
    /// </summary>
    public Dictionary<int, float> referenceYs;

    public void Awake()
    {
        // Only the first instance to wake becomes the shared instance; later ones leave it
        // unchanged.
        if (instance == null)
        {
            instance = this;
        }
    }

    //----------------Drag-fuctions-------------//

    public void OnEnable()
    {
        EnableDrag();
    }

    public void OnDisable()
    {
        DisableDrag();
    }

    /// <summary>
    /// Subscribing again without DisableDrag first adds the handlers twice, so each gesture runs
    /// them twice; OnDisable removes them, so a disable and enable adds them once.
    /// </summary>
    public void EnableDrag()
    {
        EasyTouch.On_DragStart += EasyTouch_On_DragStart;
        EasyTouch.On_Drag += EasyTouch_On_Drag;
        EasyTouch.On_DragEnd += EasyTouch_On_DragEnd;
    }

    private void EasyTouch_On_DragStart(Gesture gesture)
    {
        if (gesture.pickedObject != null && gesture.pickedObject.tag == "JellyColumn")
        {
            pickedColumn = gesture.pickedObject;
            // The start point and start position are stored so each drag frame moves the column by
            // the total offset since the press, not by a running sum.
            dragStartPosition = gesture.position;
            initialPosition = pickedColumn.transform.localPosition;
        }
    }

    private void EasyTouch_On_Drag(Gesture gesture)
    {
        if (pickedColumn == null) return;

        // Both points are turned into world space before subtracting, so the offset is in world
        // units rather than pixels.
        Vector2 dragChange = Camera.main.ScreenToWorldPoint(gesture.position) - Camera.main.ScreenToWorldPoint(dragStartPosition);
        JellyColumn selectedColumn = gesture.pickedObject.GetComponent<JellyColumn>();

        // For 4 letters, CeilToInt(4 / -2f) is -2, so the top limit is referenceYs[-2] = -1.4; the
        // bottom key is -2 + 4 - 1 = 1, giving 0.7, and y may range from -0.7 to 1.4. A key not in
        // the dictionary gives a value of 0.
        float topLimit = referenceYs.FirstOrDefault(r => r.Key == Mathf.CeilToInt(selectedColumn.CharList.Count / -2f)).Value;
        float bottomLimit = referenceYs.FirstOrDefault(r => r.Key == Mathf.CeilToInt(selectedColumn.CharList.Count / -2f) + selectedColumn.CharList.Count - 1).Value;

        // The limits are negated, so the column's y stays between -bottomLimit and -topLimit; a
        // drag past either end pins it at that end.
        if (initialPosition.y + dragChange.y <= -1 * topLimit && initialPosition.y + dragChange.y >= -1 * bottomLimit)
        {
            pickedColumn.transform.localPosition = new Vector3(initialPosition.x, initialPosition.y + dragChange.y, initialPosition.z);
        }
        else if (initialPosition.y + dragChange.y > -1 * topLimit)
        {
            pickedColumn.transform.localPosition = new Vector3(initialPosition.x, -1 * topLimit, initialPosition.z);
        }
        else if (initialPosition.y + dragChange.y < -1 * bottomLimit)
        {
            pickedColumn.transform.localPosition = new Vector3(initialPosition.x, -1 * bottomLimit, initialPosition.z);
        }
    }

    void EasyTouch_On_DragEnd(Gesture gesture)
    {
        if (pickedColumn == null) return;

        JellyColumn column = gesture.pickedObject.GetComponent<JellyColumn>();

        //Detects closest position//
        List<float> referenceDistances = new List<float>();
        for (int i = 0; i < referenceYs.Count; i++)
        {
            // Both this loop and the snap below index the same Values collection, so an index in
            // referenceDistances matches a slot height.
            referenceDistances.Add(Mathf.Abs(column.transform.localPosition.y - referenceYs.Values.ElementAt(i)));
        }

        // On equal distances IndexOf returns the first match, so the earlier slot in Values order
        // wins.
        int indexOfClosestReference = referenceDistances.IndexOf(referenceDistances.Aggregate((c, d) => c < d ? c : d));
        column.transform.localPosition = new Vector3(column.transform.localPosition.x, referenceYs.Values.ElementAt(indexOfClosestReference), column.transform.localPosition.z);

        //Check which tile is currently active//
        column.GetActiveTile();


        //Check for level being completed//
        JellyGameplayScripts.instance.CheckCurrentWord();

        // Clearing the picked column makes later drag and drag-end events return early until a new
        // JellyColumn is pressed.
        pickedColumn = null;
    }

    public void DisableDrag()
    {
        EasyTouch.On_DragStart -= EasyTouch_On_DragStart;
        EasyTouch.On_Drag -= EasyTouch_On_Drag;
        EasyTouch.On_DragEnd -= EasyTouch_On_DragEnd;
    }

    //---------------------------//

    public void CreateColumns(JellyLevel level)
    {
        // Destroy takes effect at the end of the frame, so the child count and indices stay stable
        // during this loop; only children carrying a JellyColumn are removed.
        for (int i = 0; i < this.gameObject.transform.childCount; i++)
        {
            if (this.gameObject.transform.GetChild(i).GetComponent<JellyColumn>() != null)
            {
                Destroy(this.gameObject.transform.GetChild(i).gameObject);
            }
        }

        columnCounter = 0;
        float offset = 0.8f;
        allColumns = new List<JellyColumn>();
        // Columns are 0.8 apart and laid out from right to left: with 5 lists the first sits at x
        // = 1.6 and the last at -1.6.
        float startPositionX = (level.CharLists.Count - 1) / 2f * offset;

        CreateReferenceColumn();

        foreach (List<char> charList in level.CharLists)
        {

            JellyColumn jellyColumn = Instantiate(jellyColumnPrefab, this.transform);
            jellyColumn.transform.localPosition = new Vector3(startPositionX - (columnCounter * offset), 0, 0);
            jellyColumn.columnIndex = columnCounter;
            // The list is shuffled in place, so the level's own character list is reordered too.
            Shuffle(charList);
            jellyColumn.CharList = charList;
            jellyColumn.SetCharacters();

            allColumns.Add(jellyColumn);
            columnCounter++;
        }
    }

    private void CreateReferenceColumn()
    {
        referenceYs = new Dictionary<int, float>();
        for (int i = 0; i < 11; i++)
        {
            referenceYs.Add(i - 5, (i - 5) * 0.7f);
        }
    }

    //----------------Shuffle-functions-------------//

    private static System.Random rng = new System.Random();

    /// <summary>
    /// Fisher–Yates shuffle: each step swaps the last unshuffled item with a random one at or
    /// before it, so a list of 0 or 1 items is left as is.
    /// </summary>
    public void Shuffle<T>(IList<T> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = rng.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    //------------------------------------------------//
}
