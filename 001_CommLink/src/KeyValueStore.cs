using System;
using System.Collections.Generic;

namespace CommLink
{
    /// <summary>
    /// Write-once string store: each key may be stored a single time and missing keys read as null.
    /// </summary>
    public class KeyValueStore
    {
        private IDictionary<string, string> values = new Dictionary<string, string>();

        public KeyValueStore()
        {
        }

        public string Lookup(string key)
        {
            if (key == null) throw new ArgumentNullException("key");

            // An absent key returns null rather than throwing, so null values are refused in Store
            // to keep that unambiguous.
            if (!values.ContainsKey(key)) return null;

            string result = values[key];
            return result;
        }

        public void Store(string key, string value)
        {
            if (key == null) throw new ArgumentNullException("key");
            if (value == null) throw new ArgumentNullException("value");

            // Storing a duplicate key throws instead of overwriting the earlier value.
            if (values.ContainsKey(key))
                throw new ArgumentException("Key '" + key + "' is already stored");

            values[key] = value;
        }
    }
}
