/*
 * Random picks from arrays and lists, a membership test that skips nulls, and a children lookup
 * for Transform; RandomArray draws through RandomItem and rerolls values it already took when it
 * must keep them distinct.
 */
using UnityEngine;
using System.Collections.Generic;


public static class ArrayExtensions
{
    public static T RandomItem<T>(this T[] array)
    {
        // Random.Range with int bounds excludes the maximum, so every index from 0 to Length - 1
        // can come up; an empty array leaves no valid index.
        return array[Random.Range(0, array.Length)];
    }

    /// <summary>
    /// Any item of the list, or the default value when it is empty.
    /// </summary>
    public static T RandomItem<T>(this List<T> list)
    {
        return list.Count == 0 ? default(T) : list[Random.Range(0, list.Count)];
    }

    public static T[] RandomArray<T>(this T[] array, int count)
    {
        T[] resultArray = new T[count];

        for (int i = 0; i < count; i++)
        {
            // Picks are distinct only when fewer are asked for than the array holds: 3 from 5
            // gives three different values, 5 from 5 may repeat some.
            if (count < array.Length)
            {
                T item = array.RandomItem();
                while (System.Array.IndexOf(resultArray, item, 0, i) >= 0)
                {
                    item = array.RandomItem();
                }
                resultArray[i] = item;
            }
            else
            {
                resultArray[i] = array.RandomItem();
            }

        }

        return resultArray;
    }

    public static T[] RandomArray<T>(this T[] array, int count, bool canRepeat)
    {
        T[] resultArray = new T[count];

        for (int i = 0; i < count; i++)
        {
            if (count < array.Length)
            {
                T item = array.RandomItem();
                if (!canRepeat)
                {
                    while (System.Array.IndexOf(resultArray, item, 0, i) >= 0)
                    {
                        item = array.RandomItem();
                    }
                }
                resultArray[i] = item;
            }
            else
            {
                resultArray[i] = array.RandomItem();
            }

        }

        return resultArray;
    }

    public static bool Contains<T>(this T[] array, T obj)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i] != null && array[i].Equals(obj))
                return true;
        }

        return false;
    }

    public static Transform[] Childs(this Transform transform)
    {
        // Every child but the first, in order: four children give children 1 to 3; it needs at
        // least one child to size the array.
        Transform[] childs = new Transform[transform.childCount - 1];

        for (int i = 1; i < transform.childCount; i++)
        {
            childs[i - 1] = transform.GetChild(i);
        }

        return childs;
    }

}
