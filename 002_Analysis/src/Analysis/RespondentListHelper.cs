/*
 * Static helpers that compare, search and summarise respondent lists from the XML binding types.
 * AreEqual checks two lists by combining GroupsEqual, HeadersEqual and RespondentsEqual. The
 * header checks use HeaderManager to get sorted headers and per-respondent keys, and
 * GetRespondentValues uses the same calls to lay a respondent's keys into header order. Every
 * device lookup goes through GetDeviceValues. The other methods find respondents or groups by ID,
 * GUID, value, device or custom property, or work out counts, voting weight and highest IDs. The
 * class keeps no state apart from its logger, so its methods can be called in any order.
 */
using SelnoNia.Application_Core.XML.Binding;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Text;
using log4net;

namespace Analysis
{
    /// <summary>
    /// Holds only static members and is sealed, so it is used through the type and never extended.
    /// </summary>
    public sealed class RespondentListHelper
    {
        /// <summary>
        /// Shared logger for the comparison methods, which write debug lines saying where two lists
        /// first differ.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(RespondentListHelper));
        /// <summary>
        /// Evaluates all three part comparisons before combining them, so each one runs and logs
        /// even when an earlier one has already found a difference.
        /// </summary>
        public static bool AreEqual(RespondentListType first, RespondentListType second)
        {
            if (first == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(58749), global::ResourceStrings.GetString(6981));
            }

            if (second == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(58780), global::ResourceStrings.GetString(6981));
            }

            bool groupsEqual = GroupsEqual(first, second);
            bool headersEqual = HeadersEqual(first, second);
            bool respondentsEqual = RespondentsEqual(first, second);
            bool result = groupsEqual && headersEqual && respondentsEqual; 
            return result;
        }

        /// <summary>
        /// Compares header lists position by position after HeaderManager has sorted them.
        /// SequenceEqual uses the headers' own Equals, so the counts must match and each pair must
        /// be equal in the sorted order. The result is always logged at debug level, whether it is
        /// true or false.
        /// </summary>
        public static bool HeadersEqual(RespondentListType first, RespondentListType second)
        {
            if (first == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(58749), global::ResourceStrings.GetString(6981));
            }

            if (second == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(58780), global::ResourceStrings.GetString(6981));
            }

            RespondentHeadersType firstHeaders = first.RespondentHeaders;
            RespondentHeadersType secondHeaders = second.RespondentHeaders;
            List<HeaderBase> firstSorted = HeaderManager.GetSortedHeaders(firstHeaders);
            List<HeaderBase> secondSorted = HeaderManager.GetSortedHeaders(secondHeaders);
            bool result = firstSorted.SequenceEqual(secondSorted);
            log.Debug(global::ResourceStrings.GetString(58811) + result);
            return result;
        }

        /// <summary>
        /// Order matters: two lists holding the same groups in a different order compare as
        /// unequal.
        /// </summary>
        public static bool GroupsEqual(RespondentListType first, RespondentListType second)
        {
            if (first == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(58749), global::ResourceStrings.GetString(6981));
            }

            if (second == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(58780), global::ResourceStrings.GetString(6981));
            }

            // A difference in count ends the check at once, which also keeps the index loop below
            // inside both arrays.
            if (first.Groups.Length != second.Groups.Length)
            {
                log.Debug(global::ResourceStrings.GetString(58862) + first.Groups.Length + global::ResourceStrings.GetString(58987) + second.Groups.Length);
                return false;
            }

            // For each position the checks run GUID, then ID, then Value, and the first mismatch
            // is logged and returns false. For example, groups that share a GUID but have IDs 2
            // and 5 fail on the ID check.
            for (int index = 0; index < first.Groups.Length; index++)
            {
                if (first.Groups[index].GUID != second.Groups[index].GUID)
                {
                    log.Debug(global::ResourceStrings.GetString(59024) + index + global::ResourceStrings.GetString(59097) + first.Groups[index].GUID + global::ResourceStrings.GetString(59172) + second.Groups[index].GUID);
                    return false;
                }

                if (first.Groups[index].ID != second.Groups[index].ID)
                {
                    log.Debug(global::ResourceStrings.GetString(59229) + index + global::ResourceStrings.GetString(59298) + first.Groups[index].ID + global::ResourceStrings.GetString(59369) + second.Groups[index].ID);
                    return false;
                }

                if (!first.Groups[index].Value.Equals(second.Groups[index].Value))
                {
                    log.Debug(global::ResourceStrings.GetString(59422) + index + global::ResourceStrings.GetString(59511) + first.Groups[index].Value + global::ResourceStrings.GetString(59586) + second.Groups[index].Value);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Respondents are paired by array position, and each pair must agree on ID, header keys
        /// and group references, in that order.
        /// </summary>
        public static bool RespondentsEqual(RespondentListType first, RespondentListType second)
        {
            if (first == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(58749), global::ResourceStrings.GetString(6981));
            }

            if (second == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(58780), global::ResourceStrings.GetString(6981));
            }

            // Equal counts are required first, so the per-index loop can read both arrays safely.
            if (first.Respondents.Length != second.Respondents.Length)
            {
                log.Debug(global::ResourceStrings.GetString(59643) + first.Respondents.Length + global::ResourceStrings.GetString(58987) + second.Respondents.Length);
                return false;
            }

            for (int index = 0; index < first.Respondents.Length; index++)
            {
                if (first.Respondents[index].ID != second.Respondents[index].ID)
                {
                    log.Debug(global::ResourceStrings.GetString(59779) + index + global::ResourceStrings.GetString(59820) + first.Respondents[index].ID + global::ResourceStrings.GetString(59947) + second.Respondents[index].ID);
                    return false;
                }

                // Each respondent's keys are worked out against its own list, so a key is read
                // through that list's header definitions. The two key lists are then compared in
                // order.
                List<RespondentKey> firstKeys = HeaderManager.GetAllRespondentHeaders(first.Respondents[index], first);
                List<RespondentKey> secondKeys = HeaderManager.GetAllRespondentHeaders(second.Respondents[index], second);
                if (!firstKeys.SequenceEqual(secondKeys))
                {
                    log.Debug(global::ResourceStrings.GetString(59779) + index + global::ResourceStrings.GetString(60018) + first.Respondents[index].ID + global::ResourceStrings.GetString(60131));
                    return false;
                }

                // Group references are compared by count first and then by the ID at each
                // position, so the same references in a different order count as a mismatch.
                if (first.Respondents[index].GroupReferences.Length != second.Respondents[index].GroupReferences.Length)
                {
                    log.Debug(global::ResourceStrings.GetString(59779) + index + global::ResourceStrings.GetString(60234) + first.Respondents[index].GroupReferences.Length + global::ResourceStrings.GetString(60335) + second.Respondents[index].GroupReferences.Length);
                    return false;
                }

                for (int referenceIndex = 0; referenceIndex < first.Respondents[index].GroupReferences.Length; referenceIndex++)
                {
                    int groupId = first.Respondents[index].GroupReferences[referenceIndex].ID;
                    if (!groupId.Equals(second.Respondents[index].GroupReferences[referenceIndex].ID))
                    {
                        log.Debug(global::ResourceStrings.GetString(60370) + index + global::ResourceStrings.GetString(60483) + referenceIndex + global::ResourceStrings.GetString(60518) + first.Respondents[index].GroupReferences[referenceIndex] + global::ResourceStrings.GetString(60335) + second.Respondents[index].GroupReferences[referenceIndex]);
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Stops at the first respondent whose devices include the value. The match is exact and
        /// case-sensitive, because List&lt;string&gt;.Contains uses default string equality.
        /// </summary>
        public static bool HasDeviceValue(RespondentListType respondentList, string deviceValue)
        {
            if (respondentList == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(18287), global::ResourceStrings.GetString(6981));
            }

            if (deviceValue == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(60553), global::ResourceStrings.GetString(6981));
            }

            RespondentType[] respondents = respondentList.Respondents;
            for (int index = 0; index < respondents.Length; index++)
            {
                RespondentType respondent = respondents[index];
                List<string> deviceValues = GetDeviceValues(respondent);
                if (deviceValues.Contains(deviceValue))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Joins the device values of all respondents into one list, in respondent order and then
        /// device order, keeping duplicates. A list with no Respondents array gives an empty list,
        /// not null.
        /// </summary>
        public static List<string> GetAllDeviceValues(RespondentListType respondentList)
        {
            if (respondentList == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(18287));
            }

            List<string> result = new List<string>();
            if (respondentList.Respondents == null)
            {
                return result;
            }

            RespondentType[] respondents = respondentList.Respondents;
            for (int index = 0; index < respondents.Length; index++)
            {
                RespondentType respondent = respondents[index];
                List<string> deviceValues = GetDeviceValues(respondent);
                result.AddRange(deviceValues);
            }

            return result;
        }

        /// <summary>
        /// Always returns a new list, which is empty when the respondent has no Devices array, so
        /// callers can use Contains or AddRange without a null check.
        /// </summary>
        public static List<string> GetDeviceValues(RespondentType respondent)
        {
            if (respondent == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(16025), global::ResourceStrings.GetString(6981));
            }

            List<string> result = new List<string>();
            if (respondent.Devices == null)
            {
                return result;
            }

            // Maps each device to its Value through GetDeviceValue and keeps the order of the
            // Devices array.
            result.AddRange(respondent.Devices.Select(GetDeviceValue));
            return result;
        }

        private static string GetDeviceValue(DeviceType device)
        {
            return device.Value;
        }

        /// <summary>
        /// Returns every respondent, in array order, that has at least one custom property whose ID
        /// equals propertyId. Respondents with no CustomProperty array are skipped. When nothing
        /// matches the result is an empty list.
        /// </summary>
        public static List<RespondentType> FindRespondentsWithProperty(string propertyId, RespondentListType respondentList)
        {
            if (propertyId == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(60576));
            }

            if (respondentList == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(18287));
            }

            // The CustomProperty null check has to come before Any, which would throw on a null
            // array.
            IEnumerable<RespondentType> matches = from respondent in respondentList.Respondents where respondent.CustomProperty != null && respondent.CustomProperty.Any(property => property.ID == propertyId) select respondent;
            return matches.ToList();
        }

        /// <summary>
        /// Returns the first custom property with the given ID, or null when the respondent has no
        /// properties or none of them match.
        /// </summary>
        public static CustomPropertyType FindCustomProperty(string propertyId, RespondentType respondent)
        {
            if (propertyId == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(60605));
            }

            if (respondent == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(16025));
            }

            CustomPropertyType[] properties = respondent.CustomProperty;
            CustomPropertyType result = null;
            if (properties != null)
            {
                result = properties.FirstOrDefault(property => property.ID == propertyId);
            }

            return result;
        }

        /// <summary>
        /// Returns the first respondent, in array order, whose devices include the value. It
        /// returns null when the list has no Respondents array or nothing matches.
        /// </summary>
        public static RespondentType FindRespondentByDevice(string deviceValue, RespondentListType respondentList)
        {
            if (deviceValue == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(8917), global::ResourceStrings.GetString(6981));
            }

            if (respondentList == null)
            {
                // A null list is reported as ArgumentException, not ArgumentNullException. A
                // caller that catches ArgumentException still catches both, because
                // ArgumentNullException derives from it.
                throw new ArgumentException(global::ResourceStrings.GetString(28178));
            }

            if (respondentList.Respondents == null)
            {
                return null;
            }

            foreach (RespondentType respondent in respondentList.Respondents)
            {
                List<string> deviceValues = GetDeviceValues(respondent);
                if (deviceValues.Contains(deviceValue))
                {
                    return respondent;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds a lookup keyed by respondent ID. Dictionary.Add throws ArgumentException on a
        /// repeated key, so two respondents with the same ID make the whole call fail. A missing
        /// Respondents array gives an empty dictionary.
        /// </summary>
        public static IDictionary<int, RespondentType> ToRespondentDictionary(RespondentListType respondentList)
        {
            if (respondentList == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(18287));
            }

            Dictionary<int, RespondentType> result = new Dictionary<int, RespondentType>();
            RespondentType[] respondents = respondentList.Respondents;
            if (respondents != null)
            {
                for (int index = 0; index < respondents.Length; index++)
                {
                    RespondentType respondent = respondents[index];
                    result.Add(respondent.ID, respondent);
                }
            }

            return result;
        }

        /// <summary>
        /// IDs must be positive, so 0 or -3 throws before the list is searched. Otherwise the first
        /// respondent with that ID is returned, or null when the list has no Respondents array or
        /// no match.
        /// </summary>
        public static RespondentType FindRespondentById(int respondentId, RespondentListType respondentList)
        {
            if (respondentId <= 0)
            {
                throw new ArgumentException(global::ResourceStrings.GetString(43604) + respondentId + global::ResourceStrings.GetString(6618));
            }

            if (respondentList == null)
            {
                throw new ArgumentException(global::ResourceStrings.GetString(28178));
            }

            if (respondentList.Respondents == null)
            {
                return null;
            }

            RespondentType[] respondents = respondentList.Respondents;
            for (int index = 0; index < respondents.Length; index++)
            {
                RespondentType respondent = respondents[index];
                if (respondent.ID == respondentId)
                {
                    return respondent;
                }
            }

            return null;
        }

        /// <summary>
        /// Counts the respondent entries without weighting them, giving 0 when the Respondents
        /// array is missing.
        /// </summary>
        public static int GetRespondentCount(RespondentListType respondentList)
        {
            if (respondentList == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(60638), global::ResourceStrings.GetString(6981));
            }
            
            if (respondentList.Respondents == null)
            {
                return 0;
            }
            return respondentList.Respondents.Length;
        }

        /// <summary>
        /// Each respondent counts as 1 unless it has an explicit voting weight. For example, three
        /// respondents where only one has VotingWeightSpecified set with VotingWeight 4 give 1 + 1
        /// + 4 = 6.
        /// </summary>
        public static int GetTotalVotingWeight(RespondentListType respondentList)
        {
            if (respondentList == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(18287));
            }

            if (respondentList.Respondents == null)
            {
                return 0;
            }

            int total = 0;
            RespondentType[] respondents = respondentList.Respondents;
            for (int index = 0; index < respondents.Length; index++)
            {
                RespondentType respondent = respondents[index];
                int weight = 1;
                // The Specified flag, not the VotingWeight value, decides whether the weight is
                // used, so an unset weight still counts as 1.
                if (respondent.VotingWeightSpecified) 
                {
                    weight = respondent.VotingWeight;
                }

                total += weight;
            }

            return total;
        }

        /// <summary>
        /// Orders two responses by their Time values using long.CompareTo, which returns a
        /// negative, zero or positive result. Times 5 and 9 give a negative result, so the first
        /// response sorts earlier. The signature matches Comparison&lt;ResponseType&gt;, so the
        /// method can be passed straight to List.Sort.
        /// </summary>
        public static int CompareResponseTimes(ResponseType firstResponse, ResponseType secondResponse)
        {
            if (firstResponse == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(60669), global::ResourceStrings.GetString(6981));
            }

            if (secondResponse == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(60688), global::ResourceStrings.GetString(6981));
            }

            long firstTime = firstResponse.Time;
            long secondTime = secondResponse.Time;
            int result = firstTime.CompareTo(secondTime);
            return result;
        }

        /// <summary>
        /// Starts from -1, so a list with an empty Respondents array returns -1. With IDs 3, 7 and
        /// 2 the result is 7.
        /// </summary>
        public static int GetMaxRespondentId(RespondentListType respondentList)
        {
            if (respondentList == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(28178));
            }

            int maxId = -1;
            RespondentType[] respondents = respondentList.Respondents;
            foreach (RespondentType respondent in respondents)
            {
                if (respondent.ID > maxId)
                {
                    maxId = respondent.ID;
                }
            }

            return maxId;
        }

        /// <summary>
        /// Works the same way as GetMaxRespondentId but over Groups, returning -1 for an empty
        /// array.
        /// </summary>
        public static int GetMaxGroupId(RespondentListType respondentList)
        {
            if (respondentList == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(28178));
            }

            int maxId = -1;
            RespondentGroupType[] groups = respondentList.Groups;
            foreach (RespondentGroupType group in groups)
            {
                if (group.ID > maxId)
                {
                    maxId = group.ID;
                }
            }

            return maxId;
        }

        /// <summary>
        /// Wraps each group's raw GUID in a new GuidKey and compares through GuidKey.Equals, so the
        /// match follows GuidKey's equality rules rather than the raw GUID value. The first
        /// matching group is returned, or null if none match.
        /// </summary>
        public static RespondentGroupType FindGroupByGuid(GuidKey guid, RespondentListType respondentList)
        {
            if (guid == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(60707));
            }

            if (respondentList == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(28178));
            }

            RespondentGroupType[] groups = respondentList.Groups;
            for (int index = 0; index < groups.Length; index++)
            {
                RespondentGroupType group = groups[index];
                GuidKey groupKey = new GuidKey(group.GUID);
                if (groupKey.Equals(guid))
                {
                    return group;
                }
            }

            return null;
        }

        /// <summary>
        /// Searches the keys in Options.AllOptions, in order, for the first one whose resource text
        /// equals the given text, ignoring case under the invariant culture. On success it returns
        /// true with that key. Otherwise it sets resourceKey to null and returns false.
        /// </summary>
        public static bool TryGetResourceKey(string text, out string resourceKey)
        {
            foreach (string key in Options.AllOptions)
            {
                // Looks the key up through the ResourceManager, unlike the numbered GetString
                // calls used elsewhere in this class.
                string value = ResourceStrings.ResourceManager.GetString(key);
                if (text.Equals(value, StringComparison.InvariantCultureIgnoreCase))
                {
                    resourceKey = key;
                    return true;
                }
            }

            resourceKey = null;
            return false;
        }

        /// <summary>
        /// Returns the HeaderIndex of the last entry in HeaderManager's sorted list, or 0 when
        /// there are no headers. Callers can therefore treat 0 as meaning no header index is in use
        /// yet.
        /// </summary>
        public static int GetLastHeaderIndex(RespondentHeadersType headers)
        {
            if (headers == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(22770));
            }

            List<HeaderBase> sortedHeaders = HeaderManager.GetSortedHeaders(headers);
            int lastIndex = 0;
            if (sortedHeaders.Count > 0)
            {
                lastIndex = sortedHeaders.Last().HeaderIndex;
            }

            return lastIndex;
        }

        /// <summary>
        /// Returns the first group whose Value exactly equals groupValue, with a case-sensitive
        /// ordinal match. It returns null when Groups is missing or nothing matches. A group with a
        /// null Value never matches, because string.Equals(null) is false.
        /// </summary>
        public static RespondentGroupType FindGroupByValue(string groupValue, RespondentListType respondentList)
        {
            if (groupValue == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(60760));
            }

            if (respondentList == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(28178));
            }

            RespondentGroupType[] groups = respondentList.Groups;
            if (groups == null)
            {
                return null;
            }

            for (int index = 0; index < groups.Length; index++)
            {
                RespondentGroupType group = groups[index];
                if (groupValue.Equals(group.Value))
                {
                    return group;
                }
            }

            return null;
        }

        /// <summary>
        /// Non-positive IDs are rejected, but the error is raised as ArgumentNullException carrying
        /// the composed text. Otherwise the first group with that ID is returned, or null when
        /// Groups is missing or nothing matches.
        /// </summary>
        public static RespondentGroupType FindGroupById(int groupId, RespondentListType respondentList)
        {
            if (groupId <= 0)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(60813) + groupId + global::ResourceStrings.GetString(6618));
            }

            if (respondentList == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(28178));
            }

            RespondentGroupType[] groups = respondentList.Groups;
            if (groups == null)
            {
                return null;
            }

            for (int index = 0; index < groups.Length; index++)
            {
                RespondentGroupType group = groups[index];
                if (groupId == group.ID)
                {
                    return group;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first custom header whose Value exactly equals headerValue, or null when
        /// there are no custom headers or no match.
        /// </summary>
        public static CustomHeaderType FindCustomHeader(string headerValue, RespondentHeadersType headers)
        {
            if (headerValue == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(60846));
            }

            if (headers == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(22770));
            }

            if (headers.CustomHeader == null)
            {
                return null;
            }

            CustomHeaderType[] customHeaders = headers.CustomHeader;
            for (int index = 0; index < customHeaders.Length; index++)
            {
                CustomHeaderType customHeader = customHeaders[index];
                if (headerValue.Equals(customHeader.Value))
                {
                    return customHeader;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds one string per sorted header, in header order, filled from the respondent's keys.
        /// Headers for which the respondent has no key are left as null in the array.
        /// </summary>
        public static string[] GetRespondentValues(RespondentType respondent, RespondentListType respondentList)
        {
            if (respondent == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(60889));
            }

            if (respondentList == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(28178));
            }

            RespondentHeadersType headers = respondentList.RespondentHeaders;
            List<HeaderBase> sortedHeaders = HeaderManager.GetSortedHeaders(headers);
            // The array length equals the number of sorted headers, so every HeaderIndex used
            // below must fall between 1 and that count.
            string[] values = new string[sortedHeaders.Count];
            List<RespondentKey> respondentKeys = HeaderManager.GetAllRespondentHeaders(respondent, respondentList);
            foreach (RespondentKey respondentKey in respondentKeys)
            {
                // Header indices start at 1 while array slots start at 0. For example, a key whose
                // header has HeaderIndex 3 is stored at values[2].
                values[respondentKey.Header.HeaderIndex - 1] = respondentKey.Key;
            }

            return values;
        }
    }
}
