using System.Collections.Generic;

namespace App.Reporting
{
    public static class EnumerableHelper
    {
        /// <summary>
        /// The items' texts with the separator between them, e.g. "a, b" for [a, b] and ", ".
        /// </summary>
        public static string Join<T>(IEnumerable<T> items, string separator)
        {
            return string.Join(separator, items);
        }

        /// <summary>
        /// The list's texts joined as Join does, called on the list.
        /// </summary>
        public static string ListToString(this List<string> items, string separator)
        {
            return Join(items, separator);
        }
    }
}
