using System;
using System.Collections.Generic;

namespace App.Reporting
{
    /// <summary>
    /// Small text and byte helpers the 003 files share.
    /// </summary>
    public static class ByteFormatter
    {
        /// <summary>
        /// A null text reads as empty; any other text is returned as it is.
        /// </summary>
        public static string Normalize(string text)
        {
            return text ?? string.Empty;
        }

        /// <summary>
        /// The value of each item, with commas between them, e.g. "1,3" for two answer parts.
        /// </summary>
        public static string JoinValues<T>(IList<T> items, Func<T, object> value)
        {
            List<string> values = new List<string>();
            foreach (T item in items)
            {
                values.Add(Convert.ToString(value(item)));
            }
            return string.Join(",", values);
        }

        /// <summary>
        /// A value's text; null reads as empty.
        /// </summary>
        public static string Format(object value)
        {
            return value == null ? string.Empty : value.ToString();
        }

        /// <summary>
        /// A null text reads as empty.
        /// </summary>
        public static string ToSafeString(string text)
        {
            return text ?? string.Empty;
        }

        /// <summary>
        /// The items' texts joined by ", ".
        /// </summary>
        public static string ToListString<T>(System.Collections.Generic.IList<T> items)
        {
            return string.Join(", ", items);
        }

        /// <summary>
        /// The licence state as it travels to and from the receiver: UTF-8 text.
        /// </summary>
        public static byte[] GetBytes(string text)
        {
            return System.Text.Encoding.UTF8.GetBytes(text);
        }

        public static string GetString(byte[] data)
        {
            return System.Text.Encoding.UTF8.GetString(data);
        }
    }
}
