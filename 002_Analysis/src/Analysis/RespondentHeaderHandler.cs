namespace Analysis {
    using System;
    using System.Collections.Generic;
    using log4net;
    using SelnoNia.Application_Core;
    using SelnoNia.Application_Core.XML.Binding;

    /// <summary>
    /// everything about devices
    /// </summary>
    public class RespondentHeaderHandler : IRespondentWriter {
        private static readonly ILog log = LogManager.GetLogger(typeof(RespondentHeaderHandler));

        /// <summary>
        /// Creates a Device ID header
        /// </summary>
        /// <returns></returns>
        public HeaderBase Create() {
            DeviceIDHeaderType header = new DeviceIDHeaderType();
            return header;
        }

        /// <summary>
        /// Sets the Device ID header.
        /// </summary>
        /// <param name="header"></param>
        /// <param name="ch"></param>
        public void Apply(HeaderBase header, RespondentHeadersType ch) {
            // The header may be applied only once per headers object. The cast below throws if the
            // header is not a DeviceIDHeaderType.
            if (ch.DeviceIDHeader != null) {
                throw new ArgumentException("Header can not be already set");
            }

            ch.DeviceIDHeader = (DeviceIDHeaderType)header;
        }

        /// <summary>
        /// gets the Device ID header
        /// </summary>
        /// <param name="ch"></param>
        public HeaderBase Parse(RespondentHeadersType ch) {
            return ch.DeviceIDHeader;
        }

        /// <summary>
        /// type information for the Device ID header
        /// </summary>
        public Type TargetType {
            get {
                return typeof(DeviceIDHeaderType);
            }
        }

        /// <summary>
        /// Return a Device ID from a given xml type and its respondentheaders
        /// </summary>
        /// <param name="respondent"></param>
        /// <param name="sh"></param>
        /// <returns>Device</returns>
        /// <exception cref="ArgumentNullException">respondent = null</exception>
        /// <exception cref="ArgumentNullException">sh = null</exception>
        public RespondentKey MapRespondent(RespondentType respondent, RespondentHeadersType sh) {
            // Check the arguments
            if (respondent == null) {
                throw new ArgumentNullException("respondent is null");
            }
            else if (sh == null) {
                throw new ArgumentNullException("rh is null");
            }

            DeviceValueList newDevice = null;
            // A respondent with a null or empty device array maps to null, not to a DeviceValueList.
            if (respondent.Devices != null && respondent.Devices.Length > 0) {
                newDevice = new DeviceValueList(respondent, sh.DeviceIDHeader);
            }

            return newDevice;
        }

        /// <summary>
        /// This header has no name.
        /// </summary>
        /// <returns></returns>
        public string GetName() {
            // Callers receive null because this header has no name.
            return null;
        }

        /// <summary>
        /// Tests a 'DeviceIDs' string w.r.t. formatting, duplicates and reserved device ids.
        /// </summary>
        /// <param name="respondent"></param>
        /// <returns></returns>
        public string Format(String respondent) {
            // Null means there is nothing to check, so it counts as valid and no error text is
            // returned.
            if (respondent == null) {
                return null;
            }
            ArgumentChecks.CheckStringInput(respondent);
            String[] tokens = ArgumentChecks.Split(respondent, ';');
            // Declared outside the try so the catch block can still report the token that failed
            // to parse.
            String token = null;
            List<HexColor> all = new List<HexColor>();
            try {
                for (int i = 0; i < tokens.Length; i++) {
                    token = tokens[i];
                    HexColor newDevice = HexColor.ParseHex(token);
                    // Duplicates are found through HexColor's Equals, so two tokens that parse to
                    // equal values count as the same device. Checking is done in order, and the
                    // first repeat stops the scan.
                    if (all.Contains(newDevice)) {
                        return ResourceStrings.Error_Duplicate_Device_ID;
                    } else {
                        all.Add(newDevice);
                    }
                }
                // A null result means every token parsed and none repeated. SetValue and SetLabel
                // rely on null meaning "valid".
                return null;
            } catch (DetailedException e) {
                DisplayMode type = e.Detail;
                if (type == DisplayMode.Compact) {
                    return ResourceStrings.Error_Malformatted_Device_ID;
                } else if (type == DisplayMode.Expanded) {
                    return ResourceStrings.Error_Reserved_Device_ID;
                } else {
                    // Only the Compact (format) and Expanded (reserved) details map to
                    // user-facing messages. Any other detail is raised as a plain Exception that
                    // carries the failing token.
                    throw new Exception("Impossile DeviceIDExceptionType! [" + type + "][" + token);
                }
            }
        }

        /// <summary>
        /// Inverse operation to MapRespondent.
        /// </summary>
        /// <param name="respondent"></param>
        /// <param name="deviceIDs">Semicolon separated device id string.</param>
        public void SetValue(RespondentType respondent, String deviceIDs) {
            // Check the input arguments
            if (respondent == null) {
                throw new ArgumentNullException("respondent is null");
            }

            // Check the input deviceIds
            string errorMessage = Format(deviceIDs);
            if (errorMessage != null) {
                throw new ArgumentException(errorMessage);
            }

            // A null input gets past Format, since Format returns null for it. Checking for null
            // here means a null string clears the devices instead of being parsed.
            if (deviceIDs == null) {
                respondent.Devices = null;
                return;
            }
            List<DeviceType> deviceTypes = RespondentListMerger.ParseDeviceTypes(deviceIDs);
            respondent.Devices = deviceTypes.ToArray();
        }

        /// <summary>
        /// Sets the devices from a semicolon separated string of device ids. Invalid device ids clear the devices and are logged.
        /// </summary>
        /// <param name="respondent"></param>
        /// <param name="deviceIDs">semicolon separated string of device ids</param>
        public void SetLabel(RespondentType respondent, string deviceIDs) {
            if (respondent == null) {
                throw new ArgumentNullException("respondent is null");
            }
            // Unlike SetValue, this method never treats null or empty input as a request to clear
            // the devices.
            if (String.IsNullOrEmpty(deviceIDs)) {
                throw new ArgumentException("DeviceIDs can not be null!");
            }
            string errorMessage = this.Format(deviceIDs);
            if (errorMessage == null) {
                List<DeviceType> deviceTypes = RespondentListMerger.ParseDeviceTypes(deviceIDs);
                respondent.Devices = deviceTypes.ToArray();
            } else {
                // Invalid IDs do not throw here. The devices are cleared and the error is only
                // logged.
                respondent.Devices = null;
                log.Error("DeviceIDs [" + deviceIDs + "] for respondent: " + respondent.ID + " is not valid!");
            }
            return;
        }
    }
}
