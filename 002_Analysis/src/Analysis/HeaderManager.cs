using System;
using System.Collections.Generic;
using System.Linq;

using log4net;
using SelnoNia.Application_Core.XML.Binding;

namespace Analysis
{

    /// <summary>
    /// Manages the headers of respondent documents. For every destination a writer is registered which
    /// creates, finds and fills the header of that destination.
    /// </summary>
    public class HeaderManager
    {

        /// <summary>
        /// Keyed by destination; a destination missing from this dictionary makes every indexer
        /// lookup below throw KeyNotFoundException.
        /// </summary>
        private static Dictionary<string, IRespondentWriter> DIC_TYPE
            = new Dictionary<String, IRespondentWriter>();

        #region Logging Object
        /// <summary>
        /// Object instanciation of the log4net library.
        /// </summary>
        private readonly static ILog log = LogManager.GetLogger(typeof(HeaderManager));
        #endregion

        #region Static configuration and construction
        static HeaderManager()
        {
            DIC_TYPE[Options.FifthOption] = new RespondentHeaderHandler();
            DIC_TYPE[Options.FirstOption] = new FirstNameMapping();
            DIC_TYPE[Options.SecondOption] = new LastNameMapping();
            DIC_TYPE[Options.ThirdOption] = new UserIdHeaderHandler();
            DIC_TYPE[Options.FourthOption] = new VotingWeightHeaderHandler();
            // Every destination in Options.AllOptions must have a handler; otherwise the lookups
            // that index DIC_TYPE by those keys would throw KeyNotFoundException later, far from
            // the cause. Extra keys that are not in AllOptions are not rejected by this check.
            if (DIC_TYPE.Keys.Intersect(Options.AllOptions).Count() != Options.AllOptions.Count)
            {
                throw new Exception("All destination keys has to be defined."); // This is likely to be a developer error.
            }
        }
        #endregion

        #region Search Methods

        /// <summary>
        /// Searches the header of the given destination within the headers.
        /// </summary>
        /// <param name="destination">The destination.</param>
        /// <param name="headers">The headers to search.</param>
        /// <returns>Returns null if no header for the given destination is found.</returns>
        public static HeaderBase GetHeader(string destination, RespondentHeadersType headers)
        {
            if (destination == null)
                throw new ArgumentNullException("destination");
            if (headers == null)
                throw new ArgumentNullException("headers");

            // An unknown destination throws KeyNotFoundException here, not ArgumentException.
            IRespondentWriter helper = DIC_TYPE[destination];
            return helper.Parse(headers);
        }

        /// <summary>
        /// Returns the headers of all known destinations which are present in the given headers.
        /// </summary>
        /// <param name="headers">The headers to search.</param>
        /// <returns>Returns all headers found or an empty list.</returns>
        public static List<HeaderBase> FindAllHeaders(RespondentHeadersType headers)
        {
            if (headers == null)
                throw new ArgumentNullException("headers");

            List<HeaderBase> found = new List<HeaderBase>();
            foreach (string key in Options.AllOptions)
            {
                IRespondentWriter helper = DIC_TYPE[key];
                HeaderBase header = helper.Parse(headers);
                if (header != null)
                    found.Add(header);
            }
            return found;
        }

        /// <summary>
        /// Returns the headers of all known destinations together with the custom headers, sorted by their header index.
        /// </summary>
        /// <param name="headers">The headers to collect.</param>
        /// <returns>Returns the sorted list of headers.</returns>
        public static List<HeaderBase> GetSortedHeaders(RespondentHeadersType headers)
        {
            List<HeaderBase> list = new List<HeaderBase>();
            List<HeaderBase> known = FindAllHeaders(headers);
            list.AddRange(known);
            // No null check on headers before this line; FindAllHeaders above has already thrown
            // for a null argument.
            CustomHeaderType[] customHeaders = headers.CustomHeader;
            if (customHeaders != null && customHeaders.Length > 0)
            {
                list.AddRange(customHeaders);
            }
            // List.Sort is not stable, so headers sharing an index may come back in any order.
            list.Sort(SortType);
            return list;
        }

        /// <summary>
        /// Returns the entries of the respondent for every known destination.
        /// </summary>
        /// <param name="respondent">The respondent.</param>
        /// <param name="respondentList">The list holding the respondent headers.</param>
        /// <returns>Returns all entries found or an empty list.</returns>
        public static List<RespondentKey> FindRespondentHeaders(RespondentType respondent, RespondentListType respondentList)
        {
            if (respondent == null)
                throw new ArgumentNullException("respondent");
            if (respondentList == null)
                throw new ArgumentNullException("respondentList");

            RespondentHeadersType headers = respondentList.RespondentHeaders;
            if (headers == null)
                throw new ArgumentNullException("RespondentHeaders");

            List<RespondentKey> keys = new List<RespondentKey>();
            foreach (string key in Options.AllOptions)
            {
                IRespondentWriter helper = DIC_TYPE[key];
                RespondentKey respondentKey = helper.MapRespondent(respondent, headers);
                if (respondentKey != null)
                    keys.Add(respondentKey);
            }
            return keys;
        }

        /// <summary>
        /// Returns an entry for every custom property of the respondent, together with its custom header.
        /// </summary>
        /// <param name="respondent">The respondent.</param>
        /// <param name="respondentList">The list holding the respondent headers.</param>
        /// <returns>Returns all entries or an empty list.</returns>
        public static List<RespondentKey> BuildCustomPropertyEntries(RespondentType respondent, RespondentListType respondentList)
        {
            if (respondent == null)
                throw new ArgumentNullException("respondent");
            if (respondentList == null)
                throw new ArgumentNullException("respondentList");

            RespondentHeadersType headers = respondentList.RespondentHeaders;
            if (headers == null)
                throw new ArgumentNullException("RespondentHeaders");

            List<RespondentKey> keys = new List<RespondentKey>();
            // A respondent with no custom properties yields an empty list, not null.
            if (respondent.CustomProperty == null)
                return keys;

            foreach (CustomPropertyType property in respondent.CustomProperty)
            {
                string id = property.ID;
                // The property ID is used as the custom header's value; if no header matches, the
                // entry is built with a null header.
                CustomHeaderType header = RespondentListHelper.FindCustomHeader(id, headers);
                RespondentCustomProperty entry = new RespondentCustomProperty(respondent, header, property);
                keys.Add(entry);
            }
            return keys;
        }

        /// <summary>
        /// Returns all entries of the respondent sorted by the header index.
        /// </summary>
        /// <param name="respondent">The respondent.</param>
        /// <param name="respondentList">The list holding the respondent headers.</param>
        /// <returns>Returns the sorted list of entries.</returns>
        public static List<RespondentKey> GetAllRespondentHeaders(RespondentType respondent, RespondentListType respondentList)
        {
            if (respondent == null)
                throw new ArgumentNullException("respondent");
            if (respondentList == null)
                throw new ArgumentNullException("respondentList");

            RespondentHeadersType headers = respondentList.RespondentHeaders;
            if (headers == null)
                throw new ArgumentNullException("RespondentHeaders");

            List<RespondentKey> keys = new List<RespondentKey>();
            List<RespondentKey> headerKeys = FindRespondentHeaders(respondent, respondentList);
            keys.AddRange(headerKeys);
            List<RespondentKey> propertyKeys = BuildCustomPropertyEntries(respondent, respondentList);
            keys.AddRange(propertyKeys.Where(k => k.Header != null));
            // Every entry is sorted by its header's index, so each entry must carry a non-null
            // Header; a custom property whose header was not found is left out above.
            keys.Sort(SortInterfaceType);
            return keys;
        }
        #endregion

        #region Add Header Items

        /// <summary>
        /// Adds the header of the given destination to the headers.
        /// </summary>
        /// <param name="destination">The destination of the header.</param>
        /// <param name="targetHeaders">The headers to be changed.</param>
        /// <exception cref="ArgumentException">Is raised if the header of the given destination does already exist.</exception>
        public static void RegisterHeader(string destination, RespondentHeadersType targetHeaders)
        {
            if (destination == null)
                throw new ArgumentNullException("destination");
            if (targetHeaders == null)
                throw new ArgumentNullException("targetHeaders");

            // Get the corresponding helper for the given type.
            IRespondentWriter helper = DIC_TYPE[destination];

            // Check if the header for the given destination does exist already.
            if (helper.Parse(targetHeaders) != null)
                throw new ArgumentException("Can only create one type of Custom header for type: " + destination);

            // The index of the new header follows the last managed header.
            int newIndex = NextHeaderIndex(targetHeaders);

            // The index is computed before the new header is applied, so it follows the headers
            // that already exist and is not influenced by the header being added.
            HeaderBase type = helper.Create();

            // The header is assigned its index only after it has been applied to the headers; if
            // the header is sorted or read between these two steps, it still carries the index it
            // had when created.
            helper.Apply(type, targetHeaders);

            // Since we have a new header we have to assign the configured index to it.
            type.HeaderIndex = newIndex;

            log.Debug("CustomHeader added: " + destination);
        }

        /// <summary>
        /// Removes the custom header from the headers and renumbers the remaining headers.
        /// </summary>
        /// <param name="header">The custom header to remove.</param>
        /// <param name="targetHeaders">The headers to be changed.</param>
        public static void ReindexHeaders(CustomHeaderType header, RespondentHeadersType targetHeaders)
        {
            if (header == null)
                throw new ArgumentNullException("header");
            if (targetHeaders == null)
                throw new ArgumentNullException("targetHeaders");

            targetHeaders.CustomHeader = ArrayHelper.Remove<CustomHeaderType>(header, targetHeaders.CustomHeader);
            // Removing the header first leaves a gap in the numbering; the loop below closes it by
            // giving the remaining headers, in their old order, the indexes 1, 2, 3 and so on.
            // Example: indexes 1, 2, 4, 5 after removing 3 become 1, 2, 3, 4.
            List<HeaderBase> sorted = GetSortedHeaders(targetHeaders);
            for (int i = 0; i < sorted.Count; i++)
            {
                sorted[i].HeaderIndex = i + 1;
            }
        }

        /// <summary>
        /// Adds the header to the headers using the writer registered for its type.
        /// </summary>
        /// <param name="customHeader">The header to add.</param>
        /// <param name="targetHeaders">The headers to be changed.</param>
        public static void AddHeader(HeaderBase customHeader, RespondentHeadersType targetHeaders)
        {
            if (customHeader == null)
                throw new ArgumentNullException("customHeader");
            if (targetHeaders == null)
                throw new ArgumentNullException("targetHeaders");

            IRespondentWriter helper = GetHeaderTypeProvider(customHeader.GetType());
            helper.Apply(customHeader, targetHeaders);
            log.Debug("Header added of type: " + customHeader.GetType());
        }

        /// <summary>
        /// Creates a new header for the given destination.
        /// </summary>
        /// <param name="destination">The destination of the header.</param>
        /// <returns>Returns the new header.</returns>
        public static HeaderBase CreateHeader(string destination)
        {
            if (destination == null)
                throw new ArgumentNullException("destination");

            IRespondentWriter helper = DIC_TYPE[destination];
            HeaderBase header = helper.Create();
            log.Debug("Header created for destination: " + destination);
            return header;
        }

        /// <summary>
        /// Creates a new CustomHeaderType.
        /// </summary>
        /// <param name="value">The string value of the value to configure.</param>
        /// <returns>Returns a new instance of an index less CustomHeaderType.</returns>
        public static CustomHeaderType CreateCustomHeader(String value)
        {
            CustomHeaderType type = new CustomHeaderType();
            type.Value = value;

            log.Debug("New Custom Header created for: " + value);

            return type;
        }

        #endregion

        #region Copy Header Items
        /// <summary>
        /// Makes sure that the target headers contain a header for every destination found in the source headers.
        /// </summary>
        /// <param name="sourceHeader">the source header to take the headers from.</param>
        /// <param name="targetHeaders">The target header to assign the headers to.</param>
        public static void MergeHeaders(RespondentHeadersType sourceHeader, RespondentHeadersType targetHeaders)
        {
            log.Debug("CopyHeaderItems started ");
            // Destinations are walked in the order of Options.AllOptions, so missing headers are
            // created and numbered in that order, not in the order of the source indexes.
            foreach (string key in Options.AllOptions)
            {
                IRespondentWriter helper = DIC_TYPE[key];
                // No null check on the source headers here; with a null source the handler's Parse
                // decides the outcome.
                HeaderBase sourceType = helper.Parse(sourceHeader);

                if (sourceType != null)
                {
                    CopySrcToTargetHeader(key, sourceType, targetHeaders, helper);
                }
            }
        }

        /// <summary>
        /// Copies the custom headers of the source headers which are missing in the target headers.
        /// </summary>
        /// <param name="sourceHeader">the source header to take the custom headers from.</param>
        /// <param name="targetHeaders">The target header to assign the custom headers to.</param>
        /// <exception cref="ArgumentNullException">Is raised if one of the headers is not defined.</exception>
        public static void MergeCustomHeaders(RespondentHeadersType sourceHeader, RespondentHeadersType targetHeaders)
        {
            if (sourceHeader == null)
                throw new ArgumentNullException("sourceHeader");
            if (targetHeaders == null)
                throw new ArgumentNullException("targetHeaders");

            log.Debug("MergeCustomHeaders started ");
            CustomHeaderType[] customHeaders = sourceHeader.CustomHeader;
            if (customHeaders == null)
                return;

            foreach (CustomHeaderType item in customHeaders)
            {
                string value = item.Value;
                log.Debug("Merging custom header " + value + " with index " + item.Index + ".");

                // Custom headers are matched by their value, not by index, so a value already
                // present in the target is kept with its own index and the index from the source
                // is dropped.
                CustomHeaderType existing = RespondentListHelper.FindCustomHeader(value, targetHeaders);
                if (existing != null)
                {
                    log.Debug("Custom header " + value + " already exists with index " + existing.Index + ", skipped.");
                }
                else
                {
                    CustomHeaderType personalType = new CustomHeaderType();
                    // The index is read again on every pass, so each custom header appended in
                    // this loop gets the next number. Example: with a last index of 3, two new
                    // custom headers get 4 and 5.
                    personalType.Index = NextHeaderIndex(targetHeaders);
                    personalType.Value = value;
                    log.Debug("Adding custom header " + value + " with index " + personalType.Index);
                    targetHeaders.CustomHeader = ArrayHelper.Append<CustomHeaderType>(personalType, targetHeaders.CustomHeader);
                }
            }
        }

        /// <summary>
        /// Creates the header of the destination in the target headers if it does not exist yet.
        /// </summary>
        /// <param name="destination">The destination of the header.</param>
        /// <param name="type">The header found in the source headers.</param>
        /// <param name="headers">The target headers.</param>
        /// <param name="helper">The writer of the destination.</param>
        private static void CopySrcToTargetHeader(String destination, HeaderBase type, RespondentHeadersType headers, IRespondentWriter helper)
        {
            HeaderBase headerType = helper.Parse(headers);

            if (headerType == null)
            {
                // As in RegisterHeader, the index is taken before the header is applied, so a
                // header copied in lands after everything already in the target. Example: with a
                // last index of 4, the copied header gets 5.
                int newIndex = NextHeaderIndex(headers);
                log.Debug("CopyHeaderItems, target header " + destination + " created with index " + newIndex);

                HeaderBase newType = helper.Create();
                helper.Apply(newType, headers);

                // Since we have a new header we have to assign the configured index to it.
                newType.HeaderIndex = newIndex;
            }
            else
            {
                log.Debug("CopyHeaderItems, target header " + destination + " found with index " + headerType.HeaderIndex + ", kept.");
            }
        }
        #endregion

        #region Respondent Update
        /// <summary>
        /// Moves the value of the custom property of every respondent having it into the header of the destination.
        /// </summary>
        /// <param name="propertyId">The id of the custom property.</param>
        /// <param name="destination">The destination to write the value to.</param>
        /// <param name="respondentList">The respondents to update.</param>
        /// <exception cref="ArgumentNullException">Is raised if one of the parameters is not defined.</exception>
        public static void SetRespondentProperty(String propertyId, String destination, RespondentListType respondentList)
        {
            if (propertyId == null)
                throw new ArgumentNullException("propertyId");
            if (destination == null)
                throw new ArgumentNullException("destination");
            if (respondentList == null)
                throw new ArgumentNullException("respondentList");

            // Only respondents that have the property are visited, which is why the property
            // looked up inside the loop is expected to be found.
            List<RespondentType> respondents = RespondentListHelper.FindRespondentsWithProperty(propertyId, respondentList);
            IRespondentWriter helper = DIC_TYPE[destination];
            foreach (RespondentType respondent in respondents)
            {
                CustomPropertyType customProperty = RespondentListHelper.FindCustomProperty(propertyId, respondent);
                // The value is read before the property is removed, so the text survives after the
                // custom property has gone from the respondent.
                String currValue = customProperty.Text;
                // The property is removed first and the value is then written through the
                // destination's handler, so the value ends up stored under the destination instead
                // of the custom property.
                respondent.CustomProperty = ArrayHelper.Remove<CustomPropertyType>(customProperty, respondent.CustomProperty);
                log.Debug("Found the custom property: " + propertyId + ", value: " + currValue + ", destination: " + destination + ", ID: " + respondent.ID);
                helper.SetLabel(respondent, currValue);
            }
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// Returns the name of the header.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <returns>Returns the name, or null for a custom header.</returns>
        public static String GetHeaderName(HeaderBase header)
        {
            if (header == null)
                throw new ArgumentNullException("header");

            // Custom headers have no registered handler, so they are answered here before the
            // handler lookup, which would otherwise throw.
            if (header is CustomHeaderType)
                return null;

            // Search the corresponding writer and return the name.
            IRespondentWriter helper = GetHeaderTypeProvider(header.GetType());
            return helper.GetName();
        }

        /// <summary>
        /// Formats the value using the writer of the header.
        /// </summary>
        /// <param name="item">The header.</param>
        /// <param name="value">The value to format.</param>
        /// <returns>Returns the formatted value, or null for a custom header.</returns>
        public static String ReadHeaderValue(HeaderBase item, String value)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            // Null is allowed and skips the check; for custom headers it means the property is
            // removed.
            if (value != null)
                ArgumentChecks.CheckValue(value);

            if (item is CustomHeaderType)
                return null;

            IRespondentWriter helper = GetHeaderTypeProvider(item.GetType());
            return helper.Format(value);
        }

        /// <summary>
        /// Writes the value of the header to the respondent.
        /// </summary>
        /// <param name="item">The header.</param>
        /// <param name="respondent">The respondent to write to.</param>
        /// <param name="value">The value to write.</param>
        public static void SetHeaderValue(HeaderBase item, RespondentType respondent, String value)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            if (respondent == null)
                throw new ArgumentNullException("respondent");

            if (value != null)
                ArgumentChecks.CheckValue(value);

            // Custom headers are stored as respondent custom properties keyed by the header value,
            // not through a handler.
            if (item is CustomHeaderType)
            {
                UpdateCustomProperty((CustomHeaderType)item, respondent, value);
                return;
            }

            IRespondentWriter helper = GetHeaderTypeProvider(item.GetType());
            helper.SetValue(respondent, value);
        }
        #endregion

        #region Custom Type manipulation
        /// <summary>
        /// Sets the value of the respondent's custom property belonging to the custom header.
        /// A null value removes the custom property.
        /// </summary>
        /// <param name="header">The custom header.</param>
        /// <param name="respondent">The respondent to update.</param>
        /// <param name="value">The value to set.</param>
        private static void UpdateCustomProperty(CustomHeaderType header, RespondentType respondent, String value)
        {
            CustomPropertyType property = RespondentListHelper.FindCustomProperty(header.Value, respondent);

            // A null value removes the property; a non-null value creates the property if needed
            // and then sets it, so there is never more than one property for each header value
            // from this path.
            if (value != null)
            {
                if (property == null)
                {
                    property = new CustomPropertyType();
                    property.ID = header.Value;
                    respondent.CustomProperty = ArrayHelper.Append<CustomPropertyType>(property, respondent.CustomProperty);
                }
                property.Text = value;
            }
            else
            {
                if (property != null)
                    respondent.CustomProperty = ArrayHelper.Remove<CustomPropertyType>(property, respondent.CustomProperty);
            }
        }

        /// <summary>
        /// Returns the writer registered for the given header type.
        /// </summary>
        /// <param name="type">The header type.</param>
        /// <returns>Returns the writer.</returns>
        /// <exception cref="ArgumentException">Is raised if no writer is registered for the type.</exception>
        private static IRespondentWriter GetHeaderTypeProvider(Type type)
        {
            // This is a linear search over the handlers; the first handler whose TargetType
            // matches exactly wins, and subclasses do not match.
            foreach (IRespondentWriter helper in DIC_TYPE.Values)
            {
                if (helper.TargetType.Equals(type))
                    return helper;
            }
            throw new ArgumentException("No writer registered for type: " + type.FullName);
        }

        #endregion

        #region Unitility

        /// <summary>
        /// Calculates the next index to configure on a new header.
        /// </summary>
        /// <param name="headers">The headers for wich to get the next header index.</param>
        /// <returns>Retuns the next index of the header to insert.</returns>
        public static Int32 NextHeaderIndex(RespondentHeadersType headers)
        {
            // The next index is always one more than the last; gaps left by removals are not
            // reused here.
            Int32 max = RespondentListHelper.GetLastHeaderIndex(headers);
            return max + 1;
        }

        #endregion

        #region Sorting

        /// <summary>
        /// Compares two headers by their header index.
        /// </summary>
        private static int SortType(HeaderBase a, HeaderBase b)
        {
            // Headers are ordered by index ascending; equal indexes compare as 0.
            return a.HeaderIndex.CompareTo(b.HeaderIndex);
        }

        /// <summary>
        /// Compares two respondent entries by the header index of their headers.
        /// </summary>
        private static int SortInterfaceType(RespondentKey a, RespondentKey b)
        {
            return a.Header.HeaderIndex.CompareTo(b.Header.HeaderIndex);
        }

        #endregion

    }

}
