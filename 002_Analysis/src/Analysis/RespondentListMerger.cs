/*
 * Sets up respondent lists (latest schema version, empty respondent and group arrays, three fixed
 * headers at indexes 1 to 3) and copies the groups and respondents of one list into another. Both
 * merge entry points run in the same order. First, groups of the first argument are added by name
 * to the second argument, and headers are merged through HeaderManager. Next, respondents of the
 * first argument are copied into the second with their group references remapped by name. Last,
 * the second list's custom headers are processed. Group remapping depends on this order, because a
 * reference to a group name missing from the receiving list aborts the merge. ParseDeviceTypes
 * stands apart: it turns a semicolon-separated list of hex ids into DeviceType objects.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using SelnoNia.Application_Core.XML.Binding;
#endregion Using Directives
namespace Analysis
{
    /// <summary>
    /// Utility class with static methods providing
    /// support for respondent list file management.
    /// </summary>
    public sealed class RespondentListMerger
    {
        #region Logger
        /// <summary>
        /// This member variable references the logger for the current execution context.
        /// </summary>
        private static readonly ILog _Logger = LogManager.GetLogger(typeof(RespondentListMerger));
        #endregion Logger
        #region Public Static Methods
        /// <summary>
        /// Initializes the supplied respondent list object
        /// to contain default reserved element values.
        /// </summary>	
        public static void Initialize(RespondentListType respondentList)
        {
            // Resetting runs first; the headers are then rebuilt from scratch, so any headers the
            // list already had are replaced.
            if (respondentList == null) throw new ArgumentException("Supplied respondent list instance can not be null.");
            ResetList(respondentList);
            InitializeRespondentHeaders(respondentList);
        }
        /// <summary>
        /// Sets the default version and empties the respondents and groups of the supplied respondent list.
        /// </summary>
        public static void ResetList(RespondentListType respondentList)
        {
            // The version comes from SessionSchemaCache.RespondentListLatest, cast to decimal.
            // Respondents and Groups become zero-length arrays rather than null, so code that
            // iterates them finds nothing instead of failing.
            if (respondentList == null) throw new ArgumentException("Supplied respondent list instance can not be null.");
            // Default Respondent List Version
            // ----------------------------------
            respondentList.RespondentListVersion = (decimal)SessionSchemaCache.RespondentListLatest.Version;
            // Respondents
            // ----------------------------------
            respondentList.Respondents = new RespondentType[0];

            // Groups
            // ----------------------------------
            respondentList.Groups = new RespondentGroupType[0];
        }
        /// <summary>
        /// Replaces any existing header object with a new one. It holds device ID at index 1, last
        /// name at 2, first name at 3, and no custom headers. Initialize and ResetToDefaults both
        /// build their headers here.
        /// </summary>
        private static void InitializeRespondentHeaders(RespondentListType respondentList)
        {
            // Respondent Headers
            // ----------------------------------
            // 1) Device ID
            // 2) Last Name
            // 3) First Name
            // 4) Custom Headers
            respondentList.RespondentHeaders = new RespondentHeadersType();
            DeviceIDHeaderType deviceidheader = new DeviceIDHeaderType();
            respondentList.RespondentHeaders.DeviceIDHeader = deviceidheader;
            deviceidheader.Index = ((int)1);
            LastNameHeaderType lastnameheader = new LastNameHeaderType();
            respondentList.RespondentHeaders.LastNameHeader = lastnameheader;
            lastnameheader.Index = ((int)2);
            FirstNameHeaderType firstnameheader = new FirstNameHeaderType();
            respondentList.RespondentHeaders.FirstNameHeader = firstnameheader;
            firstnameheader.Index = ((int)3);
            respondentList.RespondentHeaders.CustomHeader = new CustomHeaderType[0];
        }

        /// <summary>
        /// Resets the headers of the supplied respondent list to the default
        /// headers and removes all respondents and groups.
        /// </summary>
        /// <exception cref="ArgumentNullException">The supplied respondent list is null.</exception>
        public static void ResetToDefaults(RespondentListType respondentList)
        {
            // Unlike Initialize, this leaves RespondentListVersion as it was and only rebuilds
            // headers and empties respondents and groups.
            if (respondentList == null) throw new ArgumentNullException("respondentList");
            InitializeRespondentHeaders(respondentList);
            respondentList.Respondents = new RespondentType[0];
            respondentList.Groups = new RespondentGroupType[0];
        }

        /// <summary>
        /// Method to convert a semi-colon delimited string (of device IDs and RespondentIDs) 
        /// (e.g. 1;2;6;10) to List<DeviceType>
        /// </summary>
        /// <param name="ids">string containing the device ID or respondentID to be translated</param>
        /// <returns>List<DeviceType> of the resulting IDs</returns>
        public static List<DeviceType> ParseDeviceTypes(string ids)
        {
            // Create a string array of the int values by splitting the supplied value.
            if (string.IsNullOrEmpty(ids)) throw new ArgumentException("IDs can not be null, empty, or whitespace.");
            // IsNullOrEmpty lets a value such as "   " through, and the trim catches that case.
            // Only the whole string is trimmed, so an entry such as " 2" in "1; 2" reaches
            // ParseHex with its space.
            string trimmedIds = ids.Trim();
            if (trimmedIds == string.Empty) throw new ArgumentException("Supplied value is invalid. Values containing only whitespace can not be converted.");
            // An empty segment, as in "1;;2" or a trailing ";", is passed to ParseHex as an empty
            // string.
            string[] deviceids = trimmedIds.Split(';');
            // Iterate over the read values, adding each to the accumulator list.
            List<HexColor> processedIds = new List<HexColor>();
            foreach (string id in deviceids)
            {
                // Every failure inside the loop, including the duplicate check below, is rewrapped
                // as "Invalid id entry/group" with the original exception as InnerException.
                // Callers therefore see the duplicate message only as the inner exception.
                try
                {
                    HexColor idValue = HexColor.ParseHex(id);
                    // Duplicates are judged by HexColor equality through List.Contains, a linear
                    // scan per entry.
                    if (processedIds.Contains(idValue))
                    {
                        throw new ArgumentException("Input string contains duplicate entries: " + ids);
                    }
                    processedIds.Add(idValue);
                }
                catch (Exception ex)
                {
                    throw new ArgumentException("Invalid id entry/group - " + id, ex);
                }
            }
            // Process the accrued ids using the built-in converter delegate.
            return processedIds.ConvertAll
               (
                  delegate(HexColor d)
                  {
                      // Each distinct parsed value becomes one DeviceType whose Value is its Hex,
                      // in input order.
                      DeviceType domain = new DeviceType();
                      domain.Value = d.Hex;
                      return domain;
                  }
               );
        }
        /// <summary>
        /// Copies every respondent of targetList into source, numbering the copies consecutively
        /// from respDevices, and reports old ID to new ID through deviceMapping. Example: with
        /// respDevices 5 and respondents with IDs 3 and 7, the mapping is {3:5, 7:6}, and copies
        /// with IDs 5 and 6 are appended to source.Respondents.
        /// </summary>
        public static void MergeRespondentLists(RespondentListType targetList, RespondentListType source, int respDevices, out IDictionary<int, int> deviceMapping)
        {
            if (targetList == null) throw new ArgumentNullException("respondentList");
            if (source == null) throw new ArgumentNullException("source");
            // respDevices is the first ID handed out, so it must be at least 1.
            if (respDevices <= 0) throw new ArgumentException(string.Concat("respDevices: ", respDevices, "."));
            //
            if (targetList.Groups != null)
            {
                // Groups must reach source before respondents do, because MergeReferences looks
                // each referenced group up by name in source and throws when the name is missing.
                MergeRespondentGroups(targetList.Groups, source);
            }
            //
            MergeHeaderLists(targetList.RespondentHeaders, source.RespondentHeaders);
            //
            deviceMapping = new Dictionary<int, int>();
            // deviceMapping is created before this check, so the out value is an empty dictionary
            // when targetList has no respondent array.
            if (targetList.Respondents != null)
            {
                MergeRespondentListsByID(targetList.Respondents, targetList, source, respDevices, deviceMapping);
            }
            // Custom headers are processed on source, the list that received the groups and
            // respondents.
            ProcessCustomHeaders(source);
        }

        /// <summary>
        /// Works like MergeRespondentLists but keeps respondent IDs and produces no mapping. It
        /// copies into source only those respondents of targetList whose ID does not already occur
        /// in source.
        /// </summary>
        public static void AppendRespondentLists(RespondentListType targetList, RespondentListType source)
        {
            if (targetList == null) throw new ArgumentNullException("respondentList");
            if (source == null) throw new ArgumentNullException("source");
            //
            if (targetList.Groups != null)
            {
                MergeRespondentGroups(targetList.Groups, source);
            }
            //
            MergeHeaderLists(targetList.RespondentHeaders, source.RespondentHeaders);
            //
            if (targetList.Respondents != null)
            {
                MergeRespondentListsByID(targetList, source);
            }

            ProcessCustomHeaders(source);
        }

        /// <summary>
        /// Walks the custom headers from last to first, handling only headers whose value
        /// RespondentListHelper recognizes as a resource key. Each such header is reindexed, a
        /// header named after the key is added if absent, and HeaderManager sets the matching
        /// respondent property on cr. Other headers are left alone. cr and its RespondentHeaders
        /// are used without a null check.
        /// </summary>
        public static void ProcessCustomHeaders(RespondentListType cr)
        {
            _Logger.Debug("Begin merging of all custom headers");
            RespondentHeadersType headers = cr.RespondentHeaders;

            if (headers.CustomHeader != null && headers.CustomHeader.Length > 0)
            {
                // The local keeps the array read here, so the loop and the final logged count use
                // it even if the calls below assign a new array to headers.CustomHeader.
                CustomHeaderType[] customHeaders = headers.CustomHeader;
                for (int i = customHeaders.Length - 1; i >= 0; i--)
                {
                    CustomHeaderType currCustType = customHeaders[i];
                    string currName = null;
                    string currValue = currCustType.Value;
                    if (RespondentListHelper.TryGetResourceKey(currValue, out currName))
                    {
                        _Logger.Debug("Identified a non-data header, proceeding to replace blanks with default values (currCustType.Value = " + currValue + " ; currName = " + currName + ")");
                        HeaderManager.ReindexHeaders(currCustType, headers);
                        EnsureCustomHeader(currName, headers);
                        HeaderManager.SetRespondentProperty(currValue, currName, cr);
                    }
                }
                _Logger.Debug(string.Concat(ResourceStrings.GetString(29200), customHeaders.Length, ResourceStrings.GetString(29317)));
            }
        }

        /// <summary>
        /// Registers a header with the supplied name unless the headers already contain one.
        /// </summary>
        public static void EnsureCustomHeader(string headerName, RespondentHeadersType headers)
        {
            if (headerName == null) throw new ArgumentNullException(ResourceStrings.GetString(29422));
            if (headers == null) throw new ArgumentNullException(ResourceStrings.GetString(22770));
            // A name that HeaderManager already finds is left as it is, so this method never
            // registers the same name a second time.
            HeaderBase existingHeader = HeaderManager.GetHeader(headerName, headers);
            if (existingHeader == null)
            {
                HeaderManager.RegisterHeader(headerName, headers);
            }
        }
        #endregion Public Static Methods
        #region Private Static Methods
        /// <summary>
        /// Merge the supplied groups into the target list, skipping groups whose name already exists.
        /// </summary>

        private static void MergeRespondentGroups(RespondentGroupType[] Groups, RespondentListType targetList)
        {
            // Groups belongs to the list being copied from, and targetList is the list receiving
            // groups (source at both call sites). Matching is by the group's Value text only, so a
            // same-named group keeps the receiving list's ID and GUID.
            _Logger.Debug("Begin merging of respondent groups");
            RespondentGroupType respondentGroup;
            string l_Value;
            RespondentGroupType existingGroup;
            int newId;
            RespondentGroupType newGroup;
            foreach (RespondentGroupType group in Groups)
            {
                respondentGroup = group;
                l_Value = respondentGroup.Value;
                _Logger.Debug("Processing new group = " + group.ID + " ; with value = " + l_Value);
                existingGroup = RespondentListHelper.FindGroupByValue(l_Value, targetList);
                if (existingGroup != null)
                {
                    _Logger.Debug("Found existing group by name = " + l_Value + " ; existing id = " + existingGroup.ID + ResourceStrings.GetString(29664));
                    // Already contain group with same name. Skip this one;
                }
                else // Add this group with new ID.
                {
                    // The maximum is recomputed for each added group, so additions get increasing
                    // IDs. With a largest existing ID of 4, two new groups become 5 and 6. A
                    // result of -1 starts numbering at 1 rather than 0.
                    int maximumId = RespondentListHelper.GetMaxGroupId(targetList);
                    newGroup = (RespondentGroupType)ArrayHelper.CreateCopy((object)respondentGroup);
                    // The added group gets a new GUID from GuidKey instead of keeping the one it
                    // was copied from.
                    newGroup.GUID = new GuidKey().ToString();
                    if (maximumId == -1)
                    {
                        newId = 1;
                    }
                    else
                    {
                        newId = maximumId + 1;
                    }
                    newGroup.ID = newId;
                    _Logger.Debug(ResourceStrings.GetString(29719) + newGroup.ID);
                    targetList.Groups = ArrayHelper.Append<RespondentGroupType>(newGroup, targetList.Groups);
                }
            }
        }

        /// <summary>
        /// Merge RespondentHeadersType objects, modifying the view.
        /// </summary>
        private static void MergeHeaderLists(RespondentHeadersType view, RespondentHeadersType merge)
        {
            _Logger.Debug("Begin merging of headers");

            HeaderManager.MergeHeaders(view, merge);

            HeaderManager.MergeCustomHeaders(view, merge);
        }
        private static void MergeRespondentListsByID(RespondentType[] respondents, RespondentListType mergeList, RespondentListType targetList, int respDevices, IDictionary<int, int> deviceMapping)
        {
            _Logger.Debug("Begin merging of respondents");
            foreach (RespondentType thisrespondent in mergeList.Respondents)
            {
                // The entry is added before MergeRespondent advances the counter, so each old ID
                // maps to the ID its copy receives. Two respondents with the same ID make
                // Dictionary.Add throw ArgumentException.
                deviceMapping.Add(thisrespondent.ID, respDevices);
                // respDevices is passed by ref so the counter carries over from one respondent to
                // the next.
                MergeRespondent(thisrespondent, mergeList, targetList, ref respDevices);
            }

        }
        /// <summary>
        /// Iterates a List snapshot of target.Respondents. Each respondent whose ID is not found in
        /// source is copied into source through MergeNewRespondent, keeping its ID and getting
        /// remapped group references.
        /// </summary>
        private static void MergeRespondentListsByID(RespondentListType target, RespondentListType source)
        {
            _Logger.Debug("Begin merging of respondents");

            // Clone the collection to allow for safe access to respondent objects.
            // The changes to be made will modify the actual collection we are iterating over.
            System.Collections.Generic.List<RespondentType> clonedCollection = System.Linq.Enumerable.ToList(target.Respondents);
            bool respMatches;
            foreach (RespondentType mergeResp in clonedCollection)
            {
                // Matching is by respondent ID alone; a respondent already present in source is
                // skipped, not updated.
                respMatches = (RespondentListHelper.FindRespondentById(mergeResp.ID, source) != null);
                if (!respMatches)
                {
                    // No respondent with this respondent ID. This is a new respondent.
                    MergeNewRespondent(mergeResp, target, source);
                }
            }
        }
        private static void MergeRespondent(RespondentType resp, RespondentListType mergeList, RespondentListType targetList, ref int newid)
        {
            RespondentType newResp = MergeNewRespondent(resp, mergeList, targetList);
            // Overrides the ID carried over from resp with the current counter value, then
            // advances the counter for the caller's next respondent.
            newResp.ID = newid;
            _Logger.Debug("Finished merging respondent to new Id = " + newResp.ID);
            newid = newid + 1;
        }
        private static RespondentType MergeNewRespondent(RespondentType resp, RespondentListType mergeList, RespondentListType targetList)
        {
            _Logger.Debug(string.Concat(ResourceStrings.GetString(29937), resp.ID, ResourceStrings.GetString(29996)));
            // Group references are remapped on the object returned by CreateCopy, which is then
            // appended to targetList.Respondents and returned.
            RespondentType newResp = (RespondentType)ArrayHelper.CreateCopy((object)resp);
            GroupRefType[] refs = newResp.GroupReferences;
            MergeReferences(refs, mergeList, targetList);
            targetList.Respondents = ArrayHelper.Append<RespondentType>(newResp, targetList.Respondents);
            return newResp;
        }
        private static void MergeReferences(GroupRefType[] refs, RespondentListType mergeList, RespondentListType targetList)
        {
            RespondentGroupType oldGroup;
            string groupName;
            RespondentGroupType newGroup;
            // Each reference is translated by group name. Its ID is looked up among mergeList's
            // groups, that group's Value is searched in targetList, and the reference takes the ID
            // found there. Example: ref ID 2 names "North" in mergeList; if "North" has ID 7 in
            // targetList, the ref becomes 7.
            foreach (GroupRefType refer in refs)
            {
                _Logger.Debug("Oldref.ID = " + refer.ID + ResourceStrings.GetString(29996));
                oldGroup = RespondentListHelper.FindGroupById(refer.ID, mergeList);
                groupName = oldGroup.Value;
                newGroup = RespondentListHelper.FindGroupByValue(groupName, targetList);
                if (newGroup == null)
                {
                    // A missing name aborts the merge with a plain Exception. Respondents handled
                    // earlier in the loop have already been appended to targetList by then.
                    throw new Exception("Merge failed due to group replacement missing. Group named: " + groupName + " is missing.");
                }
                refer.ID = newGroup.ID;
                _Logger.Debug("Newref.ID = " + refer.ID);
            }
        }
        #endregion Private Static Methods

    }
}
