/*
 * Helpers on GameObject and arrays: Duplicate clones an object (its children and components) under
 * the same parent; Shuffle reorders an array at random and returns it.
 */
using UnityEngine;

namespace GameObjectExtention
{
    public static class GameObjectExtensions
    {
        public static GameObject Duplicate(this GameObject self)
        {
            GameObject clone = Object.Instantiate(self);
            clone.transform.parent = self.transform.parent;
            return clone;
        }

        public static T[] Shuffle<T>(this T[] array)
        {
            for (int i = array.Length - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                T tmp = array[i];
                array[i] = array[j];
                array[j] = tmp;
            }
            return array;
        }
    }
}
