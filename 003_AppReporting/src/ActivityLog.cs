using System;

namespace App.Reporting
{
    /// <summary>
    /// Helpers for the XML documents' arrays.
    /// </summary>
    public static class ActivityLog
    {
        /// <summary>
        /// A copy of the array with the item added at the end; a null array counts as empty.
        /// </summary>
        public static T[] Append<T>(T item, T[] array)
        {
            int length = array == null ? 0 : array.Length;
            T[] result = new T[length + 1];
            if (array != null)
            {
                Array.Copy(array, result, length);
            }
            result[length] = item;
            return result;
        }
    }
}
