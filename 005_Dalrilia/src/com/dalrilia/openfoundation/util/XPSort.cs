/*
 * Sorts an object array by top-down merge sort and returns a new array, leaving the input
 * unchanged. MergeSort splits the index range at its midpoint, sorts each half recursively into
 * fresh arrays, and merge combines them using the ordering from safeCompare.
 */
using System;
using System.Collections;

namespace com.dalrilia.openfoundation.util
{
    public class XPSort
    {
        public static Object[] MergeSort(Object[] objects, IComparer order)
        {
            return MergeSort(objects, order, 0, objects.Length - 1);
        }

        public static object[] MergeSort(Object[] objects, IComparer order, int startIndex, int endIndex)
        {
            // An empty input array arrives here with endIndex -1 and yields an empty result.
            if (startIndex > endIndex)
                return new Object[0];
            else if (startIndex == endIndex)
            {
                Object[] newObjects = new Object[1];
                newObjects[0] = objects[startIndex];
                return newObjects;
            }
            else
            {
                // This midpoint form avoids int overflow on large indices; for 0..4 it gives 2, so
                // the left half takes the extra element.
                int middleIndex = startIndex + (endIndex - startIndex) / 2;
                return merge(order, MergeSort(objects, order, startIndex, middleIndex), MergeSort(objects, order, middleIndex + 1, endIndex));
            }
        }

        public static Object[] merge(IComparer comparer, Object[] listA, Object[] listB)
        {
            ArrayList result = new ArrayList();
            for (int i = 0, j = 0; i < listA.Length || j < listB.Length;)
            {
                // Ties (<= 0) take from listA, whose items came earlier in the input, so equal
                // elements keep their original order.
                if (i < listA.Length && (j >= listB.Length || safeCompare(comparer, listA[i], listB[j]) <= 0))
                    result.Add(listA[i++]);
                else
                    result.Add(listB[j++]);
            }
            return result.ToArray();
        }

        private static int safeCompare(IComparer comparer, Object listA, Object listB)
        {
            // With a null comparer, every element must implement IComparable, or the cast throws
            // InvalidCastException.
            if (comparer != null)
                return comparer.Compare(listA, listB);
            else
                return ((IComparable)listA).CompareTo((IComparable)listB);
        }
    }
}
