/*
 * Builds counter scales in a geometric series, where entry i is initialScale multiplied by
 * scaleFactor to the power i. For example, (1,1,1) with factor 0.5 and counter 3 gives scales of
 * 1, 0.5 and 0.25. A counter of 0 or less returns an empty list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScaleHelper
{
    public static List<Vector3> GenerateScales(Vector3 initialScale, float scaleFactor, int counter)
    {
        var newScales = new List<Vector3>();

        for (var i = 0; i < counter; i++)
        {
            var newScale = new Vector3(initialScale.x * Mathf.Pow(scaleFactor, i),
            initialScale.y * Mathf.Pow(scaleFactor, i),
            initialScale.z * Mathf.Pow(scaleFactor, i));

            newScales.Add(newScale);
        }

        return newScales;
    }
}
