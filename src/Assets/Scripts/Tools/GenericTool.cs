/*
 * Shuffles a list in place with a Fisher–Yates pass, using Unity's random generator.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Tools
{
    public static class GenericTool
    {
        public static void ShuffleList<T>(List<T> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                var tmp = list[i];
                // The integer overload of Random.Range excludes its maximum, so the index falls in
                // [i, Count-1], and an element may stay where it is.
                var randomIndex = Random.Range(i, list.Count);
                list[i] = list[randomIndex];
                list[randomIndex] = tmp;
            }
        }
    }
}
