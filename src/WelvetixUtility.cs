/*
 * Adds an in-place list shuffle driven by Unity's Random, and holds a fixed table of four player
 * colors.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class WelvetixUtility
{
    public static void Shuffle<T>(this IList<T> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            // The integer Random.Range excludes its upper bound, so k runs from 0 to n inclusive;
            // lists of zero or one item are left unchanged.
            int k = Random.Range(0, n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    public static Color[] playerColors = { Color.red, Color.blue, Color.yellow, Color.magenta };
}
