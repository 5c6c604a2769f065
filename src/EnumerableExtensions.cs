// IndexOf over any sequence: the index of the first item that matches a condition.
using System;
using System.Collections.Generic;

public static class EnumerableExtensions
{
    /// <summary>
    /// Returns the index of the first item for which predicate is true, or -1 when none is.
    /// </summary>
    public static int IndexOf<T>(this IEnumerable<T> source, Func<T, bool> predicate)
    {
        int index = 0;
        foreach (var item in source)
        {
            if (predicate(item))
            {
                return index;
            }
            index++;
        }
        return -1;
    }
}
