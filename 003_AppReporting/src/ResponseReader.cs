using System;
using System.Collections.Generic;
using log4net;

namespace App.Reporting
{
    /// <summary>
    /// Reads the stored answers of each header into column selections.
    /// </summary>
    public class ResponseReader : FlaggedBase, IRecordStore
    {
        private IHeaderContainer headers;

        private KeyResolver keyResolver = new KeyResolver();

        public ResponseReader(IHeaderContainer headers) : base(true)
        {
            if (headers == null)
            {
                throw new ArgumentNullException(StringResources.ReadString(64197));
            }

            this.headers = headers;
        }

        /// <summary>
        /// Log4Net logging.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(ResponseReader));

        /// <summary>
        /// Builds the column selection for a single value.
        /// </summary>
        /// <param name="value">   The stored value.</param>
        /// <param name="snapshot">The header the value belongs to.</param>
        /// <returns>A selection with the resolved key, or an anonymous selection when no key was found.</returns>
        public ColumnSelection Save(object value, HeaderSnapshot snapshot)
        {
            // Whitespace is trimmed and an empty result is treated as no text, so blank cells
            // resolve the same way as missing ones.
            string text = ByteFormatter.Format(value).Trim();
            if (string.Empty.Equals(text))
            {
                text = null;
            }

            string key = keyResolver.Resolve(text);
            // When the resolver finds no key, an anonymous selection keeps the header position
            // filled rather than dropping it.
            if (key == null)
            {
                return ColumnSelection.CreateAnonymous(snapshot);
            }

            return ColumnSelection.CreateWithOptions(snapshot, new List<string> { key });
        }

        /// <summary>
        /// Loads the selections of all headers for one page.
        /// </summary>
        /// <param name="page">The page index.</param>
        /// <returns>One selection per header.</returns>
        public List<ColumnSelection> LoadPage(int page)
        {
            // Page zero is valid and only negative pages are rejected.
            if (page < 0)
            {
                throw new ArgumentException(StringResources.ReadString(64156) + page + StringResources.ReadString(51792));
            }

            int capacity = headers.Capacity;
            var selections = new List<ColumnSelection>(capacity);
            // One selection is produced per header slot, so the list length always equals
            // Capacity, even when an item is empty.
            for (int index = 0; index < capacity; index++)
            {
                var snapshot = new HeaderSnapshot(index, page);
                object item = headers.GetItem(index, page);
                selections.Add(Save(item, snapshot));
            }

            return selections;
        }
    }
}
