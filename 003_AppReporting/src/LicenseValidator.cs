/*
 * Checks and registers the license held on a connected receiver. Initialize must run first: it
 * gets the participant channel, subscribes to its connection messages and resets the license
 * fields to their unregistered values. Validate reads a terminator-framed state from the device
 * into a ComStateStore, and checkStatus and checkLicenseInfo then check it field by field. Only
 * when every check passes are customer, device count and serial copied into the fields the
 * IItemInfo properties expose. ValidateRequest checks a store the caller supplies and writes it
 * back to the device on kind 0, and Register fetches license data for a serial number and returns
 * an UploadStateMachine.
 */
using System;
using System.Collections;
using log4net;
using CommLink;

namespace App.Reporting
{
    /// <summary>
    /// Validates and registers license information exchanged with the connected receiver.
    /// </summary>
    public class LicenseValidator : IItemInfo
    {
        #region private variables, properties
        /// <summary>
        /// Set by Initialize. checkLicenseInfo reads its Transport, so Validate or ValidateRequest
        /// reaching that step before Initialize has run would dereference null.
        /// </summary>
        private IParticipantChannel _LicenseServer;
        private string _Customer;
        private int _NoOfResponseDevices; 
        private string _DeviceLinkSerial;
        private bool _DataAreValid;
        /// <summary>
        /// _LicenseStatus, _NoOfResponseDevicesTimed and _DeviceLinkSerialTimed are the values
        /// clearLicenseData copies into Label, ItemIndex and Details. An unlicensed instance
        /// therefore reports the unregistered text, a count of 5 and an empty serial.
        /// </summary>
        private string _LicenseStatus = UiStrings.Unregistered;
        private int _NoOfResponseDevicesTimed = 5;        
        private string _DeviceLinkSerialTimed = String.Empty;

        /// <summary>
        /// True only after checkLicenseInfo has passed every check. It is reset by clearLicenseData
        /// at the start of each Validate and on disconnect.
        /// </summary>
        public bool IsLicensed
        {
            get { return _DataAreValid; }
        }

        public string Details
        {
            get { return _DeviceLinkSerial; }
        }

        public string Label
        {
            get { return _Customer; }
        }

        public int ItemIndex
        {
            get { return _NoOfResponseDevices; }
        }

        /// <summary>
        /// Used by Register only, to ask whether a connection is available before fetching.
        /// </summary>
        private RetryPolicy _SecurityHandler = new RetryPolicy(
            StringResources.ReadString(50500), StringResources.ReadString(49064));
        
        #endregion

        private static readonly ILog _log = LogManager.GetLogger(typeof(LicenseValidator));

        /// <summary>
        /// Sets up the channel the handler listens on. After this, a connect message runs Validate
        /// and a disconnect clears the license fields.
        /// </summary>
        public void Initialize()
        {
            _LicenseServer = ServiceLocator.Create2<IParticipantChannel>();
            _LicenseServer.MessageReceived += new DeviceConnectionHandler(_LicenseServer_MessageReceived);
            clearLicenseData();
            _log.Debug(StringResources.ReadString(47259));
        }

        /// <summary>
        /// Reads the license information stored on the connected receiver and checks it.
        /// </summary>
        public ResponseKind Validate()
        {
            // Returns kind 3 when no device is connected, kind 4 when the device reply has no
            // usable terminator-framed payload, and otherwise whatever checkStatus returns.
            // Because the fields are cleared first, a failed run leaves the unregistered values in
            // place.
            ResponseKind loResult = null;
            clearLicenseData();
            IDevice loConnection = getConnection();
            if (loConnection == null)
            {
                _log.Debug(StringResources.ReadString(47316));
                loResult = ResponseKind.FromKind(3);
                return loResult;
            }

            ComStateStore loLicenseInformationRequestInfo = createStateStore();
            bool lbOkToGo = readState(loLicenseInformationRequestInfo, loConnection);
            if (lbOkToGo == false)
            {
                _log.Debug(StringResources.ReadString(47446));
                loResult = ResponseKind.FromKind(4);
                return loResult;
            }
            loResult = checkStatus(loLicenseInformationRequestInfo);
            return loResult;
        }

        /// <summary>
        /// Unlike Validate, this neither clears the fields nor reads from the device. The caller's
        /// store is checked and is sent to the device only when the result kind equals 0, the kind
        /// checkLicenseInfo returns on success. A failed check leaves the earlier license fields
        /// untouched.
        /// </summary>
        public ResponseKind ValidateRequest(ComStateStore pLicenseInformationRequestInfo)
        {
            if (pLicenseInformationRequestInfo == null)
            {
                throw new ArgumentNullException(StringResources.ReadString(47529));
            }

            ResponseKind loResult = null;
            IDevice loConnection = getConnection();
            if (loConnection == null)
            {
                _log.Debug(StringResources.ReadString(47316));
                loResult = ResponseKind.FromKind(3);
                return loResult;
            }

            loResult = checkStatus(pLicenseInformationRequestInfo);
            int liSuccess = 0;
            if (liSuccess.Equals(loResult.Kind))
            {
                writeState(pLicenseInformationRequestInfo, loConnection);
            }
            return loResult;
        }

        private ResponseKind checkStatus(ComStateStore pLicenseInfo)
        {
            ResponseKind loResult = null;
            Capabilities loStatus = pLicenseInfo.Status;
            int liStatus = (int)loStatus;
            // A non-zero status is passed through with FromChoice instead of a fixed kind, so the
            // caller sees the store's own status number; e.g. status 2 gives FromChoice(2).
            if ((int)pLicenseInfo.Status != 0)
            {
                _log.Error(StringResources.ReadString(47578) + liStatus);
                loResult = ResponseKind.FromChoice(liStatus);
                return loResult;
            }

            loResult = checkLicenseInfo(pLicenseInfo);
            return loResult;
        }

        private ResponseKind checkLicenseInfo(ComStateStore pLicenseInfo)
        {
            ResponseKind loResult = null;

            if (!pLicenseInfo.OperationSuccesFull)
            {
                _log.Error(StringResources.ReadString(47655));
                loResult = ResponseKind.FromKind(5);
                return loResult;
            }

            // All three entries must exist and be non-empty, the count must parse to a value above
            // zero, and the stored serial must equal the serial of the live transport. Each
            // failure logs and returns kind 6.
            Hashtable licenseInfo = pLicenseInfo.GetSettings(StringResources.ReadString(37174));

            string cIdxCustomer = StringResources.ReadString(47760);
            string cIdxNoOfResponseDevices = StringResources.ReadString(47777);
            string cIdxDeviceLinkSerial = StringResources.ReadString(47816);

            if (!licenseInfo.ContainsKey(cIdxCustomer) || !licenseInfo.ContainsKey(cIdxNoOfResponseDevices) || !licenseInfo.ContainsKey(cIdxDeviceLinkSerial))
            {
                _log.Error(StringResources.ReadString(47853));
                loResult = ResponseKind.FromKind(6);
                return loResult;
            }

            string lCustomer = (string)licenseInfo[cIdxCustomer];
            if (lCustomer == null || string.Empty.Equals(lCustomer))
            {
                _log.Error(StringResources.ReadString(47978));
                loResult = ResponseKind.FromKind(6);
                return loResult;
            }

            // Int32.Parse throws on a null or non-numeric value instead of returning kind 6.
            // Values such as "0" or "-3" parse and are then rejected by the check below.
            int lNoOfResponseDevices = Int32.Parse((string)licenseInfo[cIdxNoOfResponseDevices]);
            if (lNoOfResponseDevices <= 0)
            {
                _log.Error(StringResources.ReadString(48085) + lNoOfResponseDevices);
                loResult = ResponseKind.FromKind(6);
                return loResult;
            }

            string lDeviceLinkSerialNoDB = (string)licenseInfo[cIdxDeviceLinkSerial];
            if (lDeviceLinkSerialNoDB == null || string.Empty.Equals(lDeviceLinkSerialNoDB))
            {
                _log.Error(StringResources.ReadString(48210));
                loResult = ResponseKind.FromKind(6);
                return loResult;
            }

            ConnectionInfo2 loTransport = _LicenseServer.Transport;
            string lSerialToCheck = loTransport.DeviceLinkSerial;
            if (lSerialToCheck == null || string.Empty.Equals(lSerialToCheck))
            {
                _log.Error(StringResources.ReadString(48340));
                loResult = ResponseKind.FromKind(6);
                return loResult;
            }

            // String.Equals here is ordinal and case-sensitive, so a stored serial that differs
            // from the transport's only in letter case is rejected.
            if (!lSerialToCheck.Equals(lDeviceLinkSerialNoDB))
            {
                _log.Error(StringResources.ReadString(48718) + lDeviceLinkSerialNoDB + StringResources.ReadString(48841) + lSerialToCheck);
                loResult = ResponseKind.FromKind(6);
                return loResult;
            }

            // no errors - copy data.
            _Customer = lCustomer;
            // The fields are assigned only here, so IsLicensed and the three item properties
            // always change together.
            _NoOfResponseDevices = lNoOfResponseDevices;
            _DeviceLinkSerial = lDeviceLinkSerialNoDB;
            _DataAreValid = true;
            loResult = ResponseKind.FromKind(0);
            return loResult;
        }

        /// <summary>
        /// A null or empty serial throws ArgumentException, and -1 is returned when
        /// _SecurityHandler reports no connection. A pending fetch gives -2 if no device is
        /// connected, and otherwise a state machine wrapping the store. Success gives 1, failure
        /// gives 2, and any other ResultStatus throws.
        /// </summary>
        public UploadStateMachine Register(string serialNo)
        {
            if (serialNo == null || String.Empty.Equals(serialNo))
            {
                throw new ArgumentException(StringResources.ReadString(48991));
            }

            bool internetConnectionAvailable = _SecurityHandler.connectionAvailable();

            if (!internetConnectionAvailable)
            {
                return new UploadStateMachine(-1);
            }

            ComStateStore loLicenseInfo = createStateStore();
            // ProductId uses the same resource string as the second argument passed to
            // _SecurityHandler.
            loLicenseInfo.ProductId = StringResources.ReadString(49064);

            _log.Debug(StringResources.ReadString(49145));
            ResultStatus loResult = loLicenseInfo.Fetch(serialNo);

            switch (loResult)
            {
                case ResultStatus.Pending:
                    _log.Debug(StringResources.ReadString(49196));
                    // Only the pending case checks for a device, before returning the store inside
                    // the state machine.
                    IDevice loConnection = getConnection();
                    if (loConnection == null)
                    {
                        _log.Debug(StringResources.ReadString(49293));
                        return new UploadStateMachine(-2);
                    }
                    return new UploadStateMachine(loLicenseInfo);
                case ResultStatus.Success:
                    _log.Debug(StringResources.ReadString(49414));
                    return new UploadStateMachine(1);
                case ResultStatus.Failed:
                    _log.Debug(StringResources.ReadString(49503));
                    return new UploadStateMachine(2);
                default:
                    throw new Exception(StringResources.ReadString(49606) + loResult);
            }
        }

        private ComStateStore createStateStore()
        {
            // Each call builds a new store with the same resource-string name, so Validate and
            // Register share no store.
            ComStateStore loConfirmation = new ComStateStore(StringResources.ReadString(49693));
            return loConfirmation;
        }

        private void writeState(ComStateStore pLicenseInfo, IDevice pConnection)
        {
            string lState = pLicenseInfo.LastResult;
            // Appending the U+0003 terminator gives the framing readState looks for. Flush is
            // called on the device before the bytes are sent.
            lState = lState + '\u0003';
            byte[] lData = ByteFormatter.GetBytes(lState);
            pConnection.Flush();
            pConnection.SendBytes(lData);
        }

        private bool readState(ComStateStore pLicenseInfo, IDevice pConnection)
        {
            byte[] lData = pConnection.ReadResponse();
            string lState = ByteFormatter.GetString(lData);
            int lEnd = lState.LastIndexOf('\u0003');
            if (lEnd == -1)
            {
                _log.Debug(StringResources.ReadString(49750));
                return false;
            }
            if (lEnd == 0)
            {
                _log.Error(StringResources.ReadString(49986));
                return false;
            }
            pLicenseInfo.LastResult = lState.Substring(0, lEnd);
            return true;
        }

        private IDevice getConnection()
        {
            // A channel is requested from ServiceLocator on each call rather than reusing
            // _LicenseServer. Null means not connected, which callers map to kind 3 or code -2.
            IParticipantChannel loChannel = ServiceLocator.Create2<IParticipantChannel>();
            if (!loChannel.IsConnected)
            {
                return null;
            }
            return loChannel.Inbox;
        }

        private void clearLicenseData()
        {
            // Label falls back to the unregistered status text rather than to null.
            _Customer = _LicenseStatus;
            _DeviceLinkSerial = _DeviceLinkSerialTimed;
            _NoOfResponseDevices = _NoOfResponseDevicesTimed;
            _DataAreValid = false;
            _log.Debug(StringResources.ReadString(50172));
        }

        #region license server connection

        /// <summary>
        /// On connect the license is read again with Validate and its result is discarded. On
        /// disconnect the fields return to their unregistered values, so IsLicensed turns false.
        /// </summary>
        void _LicenseServer_MessageReceived(bool connected, ConnectionInfo2 connectionInfo)
        {
            if (connected)
            {
                _log.Debug(StringResources.ReadString(50225));
                Validate();
                return;
            }
            _log.Debug(StringResources.ReadString(50352));
            clearLicenseData();
        }

        #endregion
    }
}
