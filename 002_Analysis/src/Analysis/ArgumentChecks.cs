using System;
using System.Linq;
using System.Xml;

namespace Analysis
{
    /// <summary>
    /// Checks and splits of the text values that respondent headers carry.
    /// </summary>
    public static class ArgumentChecks
    {
        public static string Join<T>(T[] items, string separator, Func<T, string> text)
        {
            return string.Join(separator, items.Select(text));
        }

        public static string[] Split(string value, char separator)
        {
            return value.Split(separator);
        }

        /// <exception cref="ArgumentException">The value is null or empty.</exception>
        public static void CheckNotNullOrEmpty(string value)
        {
            if (string.IsNullOrEmpty(value))
                throw new ArgumentException("The value must not be null or empty.");
        }

        /// <exception cref="ArgumentException">The value is null, empty or white space.</exception>
        public static void CheckStringInput(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                throw new ArgumentException("The value must hold more than white space.");
        }

        /// <exception cref="ArgumentException">The value holds a character an XML document cannot hold.</exception>
        public static void CheckValue(string value)
        {
            foreach (char c in value)
            {
                if (!XmlConvert.IsXmlChar(c) && !char.IsSurrogate(c))
                    throw new ArgumentException("The value holds a character that XML cannot hold: " + (int)c + ".");
            }
        }
    }
}
