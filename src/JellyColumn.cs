/*
 * Builds one vertical column of letter tiles from CharList, centred on the column's origin. It
 * places the arrows one unit past each end, then picks the tile that lines up with the column's
 * height in the container. allTiles must already be a list, because SetCharacters only appends to it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class JellyColumn : MonoBehaviour
{
    [HideInInspector]
    public List<char> CharList { get; set; }
    public JellyTile jellyTilePrefab;
    public int columnIndex;
    public List<JellyTile> allTiles;

    [HideInInspector]
    public JellyTile activeTile;

    public GameObject upArrow;
    public GameObject downArrow;

    public void SetCharacters()
    {
        // Places the tiles one unit apart around the centre. For example, 5 letters give
        // ceil(-2.5) = -2 and y from -2 to 2, while 4 letters give -2 and y from -2 to 1. Each
        // tile's Index equals its local y.
        var firstOffset = Mathf.CeilToInt(CharList.Count / -2f);
        var counter = 0;
        foreach (var ch in CharList)
        {
            JellyTile clone = Instantiate(jellyTilePrefab, transform);
            clone.transform.localPosition = new Vector3(0,
                        firstOffset + counter, 0);
            clone.Text = ch + "";
            clone.Index = firstOffset + counter;

            allTiles.Add(clone);
            counter++;
        }
        upArrow.transform.localPosition = new Vector3(upArrow.transform.localPosition.x, firstOffset - 1, upArrow.transform.localPosition.z);
        downArrow.transform.localPosition = new Vector3(downArrow.transform.localPosition.x, firstOffset + counter, downArrow.transform.localPosition.z);
        
        GetActiveTile();
    }

    public void GetActiveTile()
    {
        activeTile = allTiles.FirstOrDefault(t => t.Index == (-1 * FindIndexByPositionY()));
    }
    int FindIndexByPositionY()
    {
        // Needs an exact float match with the local y the column was snapped to. If nothing
        // matches, FirstOrDefault returns a default pair whose key is 0, and the tile with Index 0
        // becomes active.
        return JellyContainer.instance.referenceYs.FirstOrDefault(r => r.Value == this.transform.localPosition.y).Key;
    }
}
