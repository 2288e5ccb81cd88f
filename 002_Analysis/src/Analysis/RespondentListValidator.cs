/*
 * Validates a bound respondent list and throws on the first rule it breaks; when every check
 * passes it returns without changing the list. Handle runs three passes in a fixed order: the
 * header section, then the groups, then each respondent. The respondent pass checks ID and device
 * ID uniqueness across the whole list, voting weights, the standard name fields, custom properties
 * against the declared custom headers, and group references against the list's groups. Duplicate
 * tracking lives in lists local to each pass, so no state carries over between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelnoNia.Application_Core.XML.Binding;

namespace Analysis {
    /// <summary>
    /// Handles RespondentListType messages and has no fields, so every call starts from empty
    /// tracking lists.
    /// </summary>
    public class RespondentListValidator : IMessageHandler<RespondentListType> {

        #region Methods - Public Methods

        /// <summary>
        /// Each step throws on its first failure, so header problems are reported before group
        /// problems, and group problems before respondent problems.
        /// </summary>
        public void Handle(RespondentListType respondentList) {
            // The single-string ArgumentNullException constructor treats the resource text as the
            // parameter name.
            if (respondentList == null) throw new ArgumentNullException(global::ResourceStrings.GetString(18287));
            ValidateRespondentHeader(respondentList);
            ValidateIDs(respondentList);
            ValidateInternalStructure(respondentList);
        }

        #endregion

        #region Methods - Validation
        /// <summary>
        /// A list needs both a header block and a device ID header before its custom headers are
        /// checked.
        /// </summary>
        private void ValidateRespondentHeader(RespondentListType respondentList) {
            var respondentHeaders = respondentList.RespondentHeaders;
            if (respondentHeaders == null) {
                var txt = global::ResourceStrings.GetString(18316);
                // Here the same text goes into both AppException arguments; elsewhere the second
                // argument is a named resource string.
                throw new AppException(txt, txt);
            }
            if (respondentHeaders.DeviceIDHeader == null) {
                var txt = global::ResourceStrings.GetString(18415);
                throw new AppException(txt, txt);
            }

            ValidateCustomerHeaders(respondentHeaders);
            ValidateCustomHeaderIndeces(respondentHeaders);
        }

        /// <summary>
        /// A null or empty custom header array passes; otherwise every header Value must pass
        /// CheckCustomValue and all values must be distinct.
        /// </summary>
        private void ValidateCustomerHeaders(RespondentHeadersType respondentHeaders) {
            // Passed by ref so CheckCustomValue can report a HeaderMatchState; it is reused for
            // each header and read only when a check fails, to go into the message.
            HeaderMatchState attribute = default(HeaderMatchState);
            if (respondentHeaders.CustomHeader == null || respondentHeaders.CustomHeader.Length == 0)
                return;
            // Duplicates are kept in this list so that comparing its count with the distinct count
            // below can detect them.
            var headerNames = respondentHeaders.CustomHeader.ToList().Select(item => item.Value).ToList();
            foreach (var headerName in headerNames) {
                if (InputValidator.CheckCustomValue(headerName, ref attribute)) continue;
                var txt = global::ResourceStrings.GetString(18555) + attribute +
                          global::ResourceStrings.GetString(18717);
                throw new AppException(txt, txt);
            }
            // Example: values A, B, A give 3 against 2 distinct, and both numbers appear in the
            // message.
            if (headerNames.Count != headerNames.Distinct().Count()) {
                var error = global::ResourceStrings.GetString(18800) + headerNames.Count +
                            global::ResourceStrings.GetString(18936) + headerNames.Distinct().Count() +
                            global::ResourceStrings.GetString(18999);
                throw new AppException(error, error);
            }
        }

        /// <summary>
        /// In the order GetSortedHeaders returns them, the header at position i must have
        /// HeaderIndex i + 1. Example: indices 1, 2, 4 fail at position 2 because 4 is not 3, and
        /// indices 1, 1 fail at position 1 because the second 1 is not 2.
        /// </summary>
        private void ValidateCustomHeaderIndeces(RespondentHeadersType respondentHeaders) {
            var customHeaders = HeaderManager.GetSortedHeaders(respondentHeaders);
            var index = 0;
            for (; index < customHeaders.Count; index++) {
                var compareValue = index + 1;
                var header = customHeaders[index];
                if (header.HeaderIndex != compareValue) {
                    var text = global::ResourceStrings.GetString(19046);
                    throw new AppException(text, text);
                }
            }
        }

        /// <summary>
        /// The two lists persist across iterations so duplicates are found across the whole list:
        /// respondent IDs here, device IDs inside ValidateRespondentDeviceIDs.
        /// </summary>
        private void ValidateInternalStructure(RespondentListType respondentList) {
            var listDeviceIDs = new List<string>();
            var listRespondentIDs = new List<int>();
            foreach (var respondent in respondentList.Respondents) {
                var id = respondent.ID;
                // The ID is recorded only after this check, so the first occurrence passes and the
                // second one throws.
                if (listRespondentIDs.Contains(id)) {
                    throw new AppException(
                        global::ResourceStrings.GetString(19272) + id,
                        ResourceStrings.Respondent_List_Error_Duplicate_Respondent_ID);
                }
                listRespondentIDs.Add(id);
                // The shared device list also catches one device ID used by two different
                // respondents.
                ValidateRespondentDeviceIDs(listDeviceIDs, respondent);
                // The weight is checked only when VotingWeightSpecified is set, and the range rule
                // comes from VotingWeightHeaderHandler.IsWeightInRange.
                if (respondent.VotingWeightSpecified && !VotingWeightHeaderHandler.IsWeightInRange(respondent.VotingWeight)) {
                    throw new AppException(
                        global::ResourceStrings.GetString(19321) + respondent.VotingWeight +
                        global::ResourceStrings.GetString(19350) + respondent.ID +
                        global::ResourceStrings.GetString(19383),
                        ResourceStrings.Respondent_List_Error_Illegal_VotingWeight);
                }
                ValidateRespondent(respondent, respondentList.RespondentHeaders);
                ValidateVotingWeightForEachCustomAttribute(respondent, respondentList.RespondentHeaders);
                // References are matched against respondentList.Groups directly, not against the
                // lists built in ValidateIDs.
                ValidateGroupReferences(respondent, respondentList);
            }
        }

        /// <summary>
        /// A respondent without devices passes. Each device value must pass IsValidFormat, must not
        /// already be in the shared list, and must get through ParseHex before it is recorded.
        /// </summary>
        private void ValidateRespondentDeviceIDs(List<string> clientDeviceIDContainer, RespondentType client) {
            if (client.Devices == null || client.Devices.Length == 0)
                return;
            foreach (DeviceType deviceIDType in client.Devices) {
                var deviceIDstr = deviceIDType.Value;
                if (!HexColor.IsValidFormat(deviceIDstr)) {
                    throw new AppException(global::ResourceStrings.GetString(19408) + deviceIDstr + global::ResourceStrings.GetString(19350) + client.ID,
                        ResourceStrings.Respondent_List_Error_Malformatted_DeviceID);
                }
                // The format check runs first, so a malformed value is reported as malformed even
                // if it repeats an earlier one.
                if (clientDeviceIDContainer.Contains(deviceIDstr)) {
                    throw new AppException(global::ResourceStrings.GetString(19455) + deviceIDstr,
                        ResourceStrings.Respondent_List_Error_Duplicate_DeviceID);
                }
                // The value is added only after ParseHex returns, so a device whose parse throws
                // is not recorded.
                try {
                    var d = HexColor.ParseHex(deviceIDstr);
                    clientDeviceIDContainer.Add(deviceIDstr);
                } catch (DetailedException eee) {
                    // Detail picks the outcome: Expanded becomes an AppException with the reserved
                    // device message, any other non-default value skips this device and moves on
                    // to the next, and the default value is wrapped in a plain Exception.
                    if (eee.Detail == DisplayMode.Expanded) {
                        throw new AppException(global::ResourceStrings.GetString(19496) + deviceIDstr + global::ResourceStrings.GetString(19350) + client.ID + global::ResourceStrings.GetString(19517),
                            ResourceStrings.Respondent_List_Error_Reserved_DeviceID);
                    }
                    if (eee.Detail != default(DisplayMode)) continue;
                    throw new Exception(global::ResourceStrings.GetString(19628), eee);
                }
            }
        }

        /// <summary>
        /// Runs the standard field checks in a fixed order: first name, last name, user ID, then
        /// voting weight.
        /// </summary>
        private void ValidateRespondent(RespondentType respondent, RespondentHeadersType respondentHeaders) {
            ValidateFirstName(respondent, respondentHeaders);
            ValidateLastName(respondent, respondentHeaders);
            ValidateUserID(respondent, respondentHeaders);
            ValidateVotingWeight(respondent, respondentHeaders);
        }

        /// <summary>
        /// CheckStandardValue sets attributePresent; a failed check reports that state with the
        /// value. If the check passes but reports Reserved, the list must declare a FirstNameHeader
        /// or the respondent is rejected.
        /// </summary>
        private void ValidateFirstName(RespondentType respondent, RespondentHeadersType respondentHeaders) {
            HeaderMatchState attributePresent = default(HeaderMatchState);
            var attributeName = respondent.FirstName;
            if (!InputValidator.CheckStandardValue(attributeName, ref attributePresent)) {
                var txt = global::ResourceStrings.GetString(19960) + respondent.ID +
                          global::ResourceStrings.GetString(20007) + attributePresent +
                          global::ResourceStrings.GetString(20116) + attributeName;
                throw new AppException(txt, txt);
            }
            if (attributePresent == HeaderMatchState.Reserved && respondentHeaders.FirstNameHeader == null) {
                var txt2 = global::ResourceStrings.GetString(19960) + respondent.ID +
                           global::ResourceStrings.GetString(20233) + attributeName;
                throw new AppException(txt2, txt2);
            }
        }

        /// <summary>
        /// Applies the same two-step rule as ValidateFirstName to LastName and LastNameHeader.
        /// </summary>
        private void ValidateLastName(RespondentType respondent, RespondentHeadersType respondentHeaders) {
            HeaderMatchState attributePresent = default(HeaderMatchState);
            var attributeName = respondent.LastName;
            if (!InputValidator.CheckStandardValue(attributeName, ref attributePresent)) {
                var txt = global::ResourceStrings.GetString(19960) + respondent.ID +
                          global::ResourceStrings.GetString(20423) + attributePresent +
                          global::ResourceStrings.GetString(20530) + attributeName;
                throw new AppException(txt, txt);
            }
            if (attributePresent == HeaderMatchState.Reserved && respondentHeaders.LastNameHeader == null) {
                var txt2 = global::ResourceStrings.GetString(19960) + respondent.ID +
                           global::ResourceStrings.GetString(20645) + attributeName;
                throw new AppException(txt2, txt2);
            }
        }

        /// <summary>
        /// Applies the same two-step rule to UserID and UserIDHeader.
        /// </summary>
        private void ValidateUserID(RespondentType respondent, RespondentHeadersType respondentHeaders) {
            HeaderMatchState attributePresent = default(HeaderMatchState);
            var attributeName = respondent.UserID;
            if (!InputValidator.CheckStandardValue(attributeName, ref attributePresent)) {
                var txt = global::ResourceStrings.GetString(19960) + respondent.ID +
                          global::ResourceStrings.GetString(20829) + attributePresent +
                          global::ResourceStrings.GetString(20932) + attributeName;
                throw new AppException(txt, txt);
            }
            if (attributePresent == HeaderMatchState.Reserved && respondentHeaders.UserIDHeader == null) {
                var txt2 = global::ResourceStrings.GetString(19960) + respondent.ID +
                           global::ResourceStrings.GetString(21043) + attributeName;
                throw new AppException(txt2, txt2);
            }
        }

        /// <summary>
        /// Only a specified weight that is out of range throws; an unspecified weight always
        /// passes.
        /// </summary>
        private void ValidateVotingWeight(RespondentType respondent, RespondentHeadersType respondentHeaders) {
            if (!respondent.VotingWeightSpecified || VotingWeightHeaderHandler.IsWeightInRange(respondent.VotingWeight))
                return;
            var txt = global::ResourceStrings.GetString(19960) + respondent.ID +
                      global::ResourceStrings.GetString(21215) + respondent.VotingWeight;
            throw new AppException(txt, txt);
        }

        /// <summary>
        /// Checks custom properties: IDs must be distinct within the respondent, each Text must
        /// pass CheckCustomValue, and each ID must match a header from
        /// RespondentListHelper.FindCustomHeader. A null or empty array passes.
        /// </summary>
        private void ValidateVotingWeightForEachCustomAttribute(RespondentType respondent, RespondentHeadersType respondentHeaders) {
            HeaderMatchState attribute = default(HeaderMatchState);
            var customAttributees = respondent.CustomProperty;
            if (customAttributees == null || customAttributees.Length == 0)
                return;
            // Example: IDs 3, 5, 3 give 3 against 2 distinct, so the respondent is rejected before
            // any Text is checked.
            var namesOfCustomAttributees = customAttributees.Select(item => item.ID).ToList();
            if (namesOfCustomAttributees.Count != namesOfCustomAttributees.Distinct().Count()) {
                var txt = global::ResourceStrings.GetString(19960) + respondent.ID +
                          global::ResourceStrings.GetString(21286) + namesOfCustomAttributees.Count +
                          global::ResourceStrings.GetString(21436) + namesOfCustomAttributees.Distinct().Count() +
                          global::ResourceStrings.GetString(21505);
                throw new AppException(txt, txt);
            }
            foreach (var custAttr in customAttributees) {
                var custAttrName = custAttr.Text;
                if (!InputValidator.CheckCustomValue(custAttrName, ref attribute)) {
                    var txt = global::ResourceStrings.GetString(19960) + respondent.ID +
                              global::ResourceStrings.GetString(21558) + attribute +
                              global::ResourceStrings.GetString(21692) + custAttrName +
                              global::ResourceStrings.GetString(21815) + custAttr.ID;
                    throw new AppException(txt, txt);
                }
                // The property ID is the lookup key, and a property whose ID matches no custom
                // header is rejected.
                var headerPresent = custAttr.ID;
                var customHeader = RespondentListHelper.FindCustomHeader(headerPresent, respondentHeaders);
                if (customHeader == null) {
                    var txt = global::ResourceStrings.GetString(19960) + respondent.ID +
                              global::ResourceStrings.GetString(21856) + headerPresent +
                              global::ResourceStrings.GetString(21929);
                    throw new AppException(txt, txt);
                }
            }
        }

        /// <summary>
        /// References are optional, but once present the list must have at least one group and each
        /// reference ID must match a group ID.
        /// </summary>
        private void ValidateGroupReferences(RespondentType respondent, RespondentListType respondentList) {
            var references = respondent.GroupReferences;
            if (references == null || references.Length == 0)
                return;
            if (respondentList.Groups == null || respondentList.Groups.Length == 0) {
                var txt = global::ResourceStrings.GetString(22032) + respondent.ID +
                          global::ResourceStrings.GetString(22071);
                throw new AppException(txt, txt);
            }
            foreach (var reference in references) {
                var refNumber = reference.ID;
                // SingleOrDefault throws if two groups share this ID; ValidateIDs runs earlier in
                // Handle and rejects duplicate group IDs first, so that case stops there.
                var oGroup = respondentList.Groups.Where(item => item.ID == refNumber).SingleOrDefault();
                if (oGroup == null) {
                    var txt = global::ResourceStrings.GetString(22032) + respondent.ID +
                              global::ResourceStrings.GetString(22217) + refNumber +
                              global::ResourceStrings.GetString(22270);
                    throw new AppException(txt, txt);
                }
            }
        }

        /// <summary>
        /// A null Groups array passes. Each name must pass CheckCustomValue, and names and IDs must
        /// each be unique. The name is checked before the ID, so a group repeating both is reported
        /// as a duplicate name.
        /// </summary>
        private void ValidateIDs(RespondentListType respondentList) {
            // Shared across the loop and read only when a name check fails, to report the state in
            // the message.
            HeaderMatchState state = default(HeaderMatchState);
            var listOfGroupNames = new List<string>();
            var listOfGroupIDs = new List<int>();
            if (respondentList.Groups == null)
                return;
            foreach (var group in respondentList.Groups) {
                var name = group.Value;
                if (!InputValidator.CheckCustomValue(name, ref state)) {
                    var txt = global::ResourceStrings.GetString(22315) + state + global::ResourceStrings.GetString(22465) + name +
                              global::ResourceStrings.GetString(2870) + group.ID + global::ResourceStrings.GetString(1523) + group.GUID;
                    throw new AppException(txt, txt);
                }
                if (listOfGroupNames.Contains(name)) {
                    throw new AppException(global::ResourceStrings.GetString(22564) + name,
                        ResourceStrings.Respondent_List_Error_Duplicate_Group_Name);
                }
                listOfGroupNames.Add(name);
                var id = group.ID;
                if (listOfGroupIDs.Contains(id)) {
                    throw new AppException(global::ResourceStrings.GetString(22597) + id,
                        ResourceStrings.Respondent_List_Error_Duplicate_Group_ID);
                }
                listOfGroupIDs.Add(id);
            }
        }

        #endregion
    }
}
