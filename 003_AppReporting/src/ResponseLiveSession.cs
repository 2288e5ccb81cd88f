/*
 * Wraps a remote service channel in a login-and-session workflow. Start resolves the configuration
 * store, invoker and event bus and subscribes to session errors. Respond then validates its input,
 * builds an endpoint, opens and pings a channel, checks the client version, logs in, gets the
 * terms accepted and starts the polling session, and each point where this can stop maps to its
 * own SyncState. The channel (InternalService) and the login result (LoginInfo, LoginUsername) are
 * the shared state. IsActive and IsLive are only null checks on them, and Disconnect tears them
 * down in the order session, logout, channel. Saved settings live in the configuration store and
 * are read back by the getter methods.
 */
using System;
using System.Reflection;
using System.ServiceModel;

using log4net;

using SelnoNia.Desktop_Core.Module.ResponseLive;
using SelnoNia.ORBackend.DTO.ResponseLive.Session;
using SelnoNia.ORBackend.DTO.ResponseLive.User;
using SelnoNia.ResponseLive.Message;
using SelnoNia.ResponseLive.Service;

namespace App.Reporting
{
    // Manages the connection to the host service and the live polling session.
    public class ResponseLiveSession : IResponseSession
    {
        #region Private Fields

        private static readonly ILog Log = log4net.LogManager.GetLogger(typeof(ResponseLiveSession));

        /// <summary>
        /// Passed with the endpoint to ClientHelper.CreateChannel whenever a channel is opened.
        /// </summary>
        private static readonly TimeSpan PingTimeout = TimeSpan.FromSeconds(10.0);
        /// <summary>
        /// The open channel, or null when there is no connection; a channel that fails its first
        /// ping is dropped again at once.
        /// </summary>
        private IResponseLiveService InternalService;
        /// <summary>
        /// These three stay null until Start runs, so Start must be called before Respond, Stop,
        /// Flush or any saved-settings getter.
        /// </summary>
        private IConfigStore ServiceConfiguration;
        private IInvoker ServiceControl;
        private IEventBus Messages;
        /// <summary>
        /// Result of the last successful login; its UserTicket goes to StartSession and to the
        /// logout request, and LogoutBackend clears it.
        /// </summary>
        private LoginInfoDTO LoginInfo;
        /// <summary>
        /// User name of the current login, exposed as Token; set and cleared together with
        /// LoginInfo.
        /// </summary>
        private string LoginUsername;

        private TermsPresenter _termsPresenter = new TermsPresenter();
        private SessionManager _sessionManager = new SessionManager();

        #endregion

        public ResponseLiveSession()
        {
        }

        public void Start()
        {
            Log.Debug(StringResources.ReadString(57744));
            ServiceConfiguration = ServiceLocator.Create2<IConfigStore>();
            ServiceControl = ServiceLocator.Create2<IInvoker>();
            Messages = ServiceLocator.Create2<IEventBus>();
            _termsPresenter.InitializeServices();
            _sessionManager.InitializePolling();
            // Each call to Start adds one more subscription, so session errors reach
            // OnSessionError once per Start call.
            _sessionManager.SessionError += new SessionManager.SessionErrorHandler(OnSessionError);

            Log.Debug(StringResources.ReadString(57775));
        }

        /// <summary>
        /// Connects to the host service, logs in and starts the polling session.
        /// </summary>
        public SyncState Respond(
            string serverAddress,
            string userName,
            string password,
            ResponseOptions options,
            bool forceLogin,
            bool resetSession,
            bool keepAlive,
            bool saveCredentials)
        {
            // Null and empty server address, user name and password are each rejected with
            // ArgumentException; whitespace-only values pass these checks.
            if (serverAddress == null)
                throw new ArgumentException(StringResources.ReadString(135314));
            if (String.Empty.Equals(serverAddress))
                throw new ArgumentException(StringResources.ReadString(135314));
            if (userName == null)
                throw new ArgumentException(StringResources.ReadString(36345));
            if (String.Empty.Equals(userName))
                throw new ArgumentException(StringResources.ReadString(36345));
            if (password == null)
                throw new ArgumentException(StringResources.ReadString(36416));
            if (String.Empty.Equals(password))
                throw new ArgumentException(StringResources.ReadString(36416));
            // A running session has to be stopped first; Respond never replaces one.
            if (_sessionManager.IsRunning)
                throw new ArgumentException(StringResources.ReadString(135389));

            // Lower-casing comes before both the URI build and SaveServerAddress, so the stored
            // address is lower-case too.
            serverAddress = serverAddress.ToLower();
            string endpoint = BuildServiceUri(serverAddress);

            // All connection and login work runs inside the invoker, and the state it returns
            // decides below whether the login event is published or everything is torn down.
            var result = ServiceControl.Invoke<SyncState>(() =>
            {
                // Failed means the channel could not be created or did not answer the ping.
                if (!CreateClientConnection(endpoint))
                {
                    return SyncState.Failed;
                }

                // The address is kept once the host answers a ping, even if the version check or
                // login then fails; in this method it only reaches disk through the Save on the
                // success path.
                SaveServerAddress(serverAddress);

                // A rejected or throwing version check yields Retrying.
                if (!CheckVersion())
                {
                    return SyncState.Retrying;
                }

                // Queued covers both a login the host refused and a login call that threw.
                if (!TryLoginBackend(userName, password))
                {
                    return SyncState.Queued;
                }

                // When the terms are not yet accepted, the presenter is started and acceptance is
                // checked again once Start returns; still not accepted yields Cancelled.
                if (!_termsPresenter.IsAccepted(userName))
                {
                    _termsPresenter.Start(userName);
                    if (!_termsPresenter.IsAccepted(userName))
                    {
                        return SyncState.Cancelled;
                    }
                }

                // Only these two fault types are turned into states here; any other exception from
                // starting the session closes the connection and is rethrown.
                try
                {
                    // The session is started with the ticket from the login just made; a false
                    // return maps to Completed, and then no credentials or options are stored.
                    if (!_sessionManager.StartSession(InternalService, LoginInfo.UserTicket, options, forceLogin, resetSession, keepAlive))
                    {
                        return SyncState.Completed;
                    }

                    // Credentials are stored only after the session has started, and only when the
                    // caller asks for it.
                    if (saveCredentials)
                    {
                        Log.Debug(StringResources.ReadString(144687));
                        SaveCredentials(userName, password);
                    }

                    SaveOptions(options, forceLogin, resetSession, keepAlive);
                    // Save runs after the credentials and options are set, so everything set during
                    // this login is written by the same call.
                    ServiceConfiguration.Save();
                    // Idle, returned next, is the only state treated as success after the invoker
                    // returns.
                    _sessionManager.RefreshSession();
                    return SyncState.Idle;
                }
                catch (FaultException<NoCustomSessionCodeFailureDTO>)
                {
                    Log.Error(StringResources.ReadString(144861));
                    // The two known faults are logged and become Sending and Sent; the teardown
                    // for them happens in the Disconnect call after Invoke.
                    return SyncState.Sending;
                }
                catch (FaultException<LicenseDoesNotIncludeSmsFailureDTO>)
                {
                    Log.Error(StringResources.ReadString(145019));
                    return SyncState.Sent;
                }
                catch (Exception)
                {
                    // The rethrow skips the code after Invoke, so the connection has to be closed
                    // here.
                    Disconnect();
                    throw;
                }
            });

            // Every state other than Idle, including Failed with no channel, runs Disconnect;
            // LogoutBackend and CleanupClientConnection return early when there is no channel or
            // login.
            if (result == SyncState.Idle)
            {
                OnLoggedIn();
            }
            else
            {
                Disconnect();
            }
            return result;
        }

        /// <summary>
        /// Stops the session and closes the connection on the invoking thread.
        /// </summary>
        public void Stop()
        {
            // Same teardown as Flush, but routed through the invoker.
            ServiceControl.Invoke(() => Disconnect());
        }

        /// <summary>
        /// Logs out and closes the connection to the host service.
        /// </summary>
        public void Flush()
        {
            // Runs the teardown directly on the caller's thread.
            Log.Debug("Logout...");
            Disconnect();
            Log.Debug("Logout...logged out...");
        }

        #region Public exposure of Login/Session Manager/Logout details

        public bool IsEnabled
        {
            get
            {
                // Respond reads this same running flag to refuse a second start.
                return _sessionManager.IsRunning;
            }
        }

        public string Locale
        {
            get
            {
                // Returns the session manager's current session code.
                return _sessionManager.SessionCode;
            }
        }

        public int RetryCount
        {
            get
            {
                // Returns the connected device count from the session manager.
                return _sessionManager.ConnectedDeviceCount;
            }
        }

        public int BufferSize
        {
            get
            {
                // Returns the SMS device count from the session manager.
                return _sessionManager.SmsDeviceCount;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is connected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is connected; otherwise, <c>false</c>.
        /// </value>
        public bool IsActive
        {
            get
            {
                return InternalService != null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether login info is available.
        /// </summary>
        public bool IsLive
        {
            get
            {
                return LoginInfo != null;
            }
        }

        public string Token
        {
            get
            {
                return LoginUsername;
            }
        }

        public SessionManager Options
        {
            get
            {
                // Hands out the live session manager instance, so callers act on the running
                // session itself.
                return _sessionManager;
            }
        }

        public string GetSavedServerAddress()
        {
            // Reads the address that SaveServerAddress stored, lower-cased by Respond.
            string serverAddress = ServiceConfiguration.GetString(DefaultSettings.ColorKey);
            return serverAddress;
        }

        public string ReadDetails()
        {
            // Returns the user name stored by SaveCredentials, or empty after Start2 has cleared
            // it.
            string userName = ServiceConfiguration.GetString(DefaultSettings.BorderKey);
            return userName;
        }

        public string ReadStatus()
        {
            string password = ServiceConfiguration.GetString(DefaultSettings.BackgroundKey);
            // An empty stored value, as left by Start2, is returned unchanged; anything else is
            // decrypted, reversing the Encrypt call in SaveCredentials.
            if (password != string.Empty)
            {
                password = ClientHelper.Decrypt(password);
            }
            return password;
        }

        /// <summary>
        /// Gets the saved response options
        /// </summary>
        public ResponseOptions GetSavedOptions()
        {
            string responseMode = ServiceConfiguration.GetString(DefaultSettings.ResponseOptionKey);
            ResponseOptions responseModeEnum;
            // When the stored text is not a valid enum name or number, the raw default for the key
            // is logged and parsed instead; Enum.Parse throws if that default is invalid as well.
            if (!Enum.TryParse<ResponseOptions>(responseMode, out responseModeEnum))
            {
                string defaultResponseMode = ServiceConfiguration.GetRaw(DefaultSettings.ResponseOptionKey);
                Log.Error(StringResources.ReadString(135833) + responseMode + StringResources.ReadString(135999) +
                    DefaultSettings.ResponseOptionKey + StringResources.ReadString(136046) + defaultResponseMode);
                responseModeEnum = (ResponseOptions)Enum.Parse(typeof(ResponseOptions), defaultResponseMode);
            }
            return responseModeEnum;
        }

        public bool GetSavedPollingEnabled()
        {
            // Reads the flag that SaveOptions fills from Respond's forceLogin argument.
            bool enabled = ServiceConfiguration.GetBool(DefaultSettings.ShowLegendKey);
            return enabled;
        }

        /// <summary>
        /// Gets the LightMode Status
        /// </summary>
        public bool GetSavedLightMode()
        {
            // Reads the flag that SaveOptions fills from Respond's resetSession argument.
            bool lightMode = ServiceConfiguration.GetBool(DefaultSettings.ShowGridKey);
            return lightMode;
        }

        public bool GetSavedNotifications()
        {
            // Reads the flag that SaveOptions fills from Respond's keepAlive argument.
            bool notifications = ServiceConfiguration.GetBool(DefaultSettings.ShowValuesKey);
            return notifications;
        }

        /// <summary>
        /// Clears the saved credentials.
        /// </summary>
        public void Start2()
        {
            // The user name and the encrypted password are both reset to empty and saved in one
            // call, after which ReadStatus returns empty without decrypting.
            ServiceConfiguration.SetDefault(DefaultSettings.BorderKey, string.Empty);
            ServiceConfiguration.SetDefault(DefaultSettings.BackgroundKey, string.Empty);
            ServiceConfiguration.Save();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The session stops before the logout, and the logout needs the channel, so the channel is
        /// closed last; repeated calls find the logout and channel steps already done.
        /// </summary>
        private void Disconnect()
        {
            _sessionManager.StopSession();
            LogoutBackend();
            CleanupClientConnection();
        }

        private bool CreateClientConnection(string endpoint)
        {
            // Refuses to replace an open channel; the caller must disconnect first.
            if (IsActive)
                throw new ArgumentException(StringResources.ReadString(59078));

            try
            {
                Log.Debug("Creating connection to " + endpoint);
                InternalService = ClientHelper.CreateChannel<IResponseLiveService>(endpoint, PingTimeout);
                Log.Debug(StringResources.ReadString(59325));

                bool connected = Ping();
                if (connected)
                {
                    // The connection event is published only for a channel that answered the ping.
                    OnConnectionChanged();
                }
                else
                {
                    ((ICommunicationObject)InternalService).Abort();
                    // A channel that failed the ping is aborted rather than closed, then dropped
                    // so IsActive reads false.
                    InternalService = null;
                }
                return connected;
            }
            catch (Exception ex)
            {
                Log.Error("Error Trying to create ChannelFactory. ", ex);
                // Exceptions from creating the channel or from publishing the event are logged and
                // reported as a failed connection; the field may then still hold the channel.
                return false;
            }
        }

        private void CleanupClientConnection()
        {
            // When there is no channel, nothing is closed and no event is published.
            if (InternalService == null)
            {
                Log.Debug(@"CleanupClientConnection: InternalService not available.");
                return;
            }
            try
            {
                Log.Debug(@"Closing Channel...");
                ((ICommunicationObject)InternalService).Close();
                Log.Debug(@" Channel Closed");
            }
            catch (Exception e)
            {
                Log.Error(@"Closing Channel ERROR: ", e);
            }
            finally
            {
                // Runs even when Close throws, so the field is cleared and the change event is
                // published in every case.
                InternalService = null;
                OnConnectionChanged();
            }
        }

        /// <summary>
        /// When the address starts with neither of two resource prefixes, the first one is
        /// prepended. A resource suffix is added if missing, and a final resource segment is always
        /// appended.
        /// </summary>
        private string BuildServiceUri(string serverAddress)
        {
            string fullServiceName = serverAddress;

            if (!fullServiceName.StartsWith(StringResources.ReadString(110419)) &&
                !fullServiceName.StartsWith(StringResources.ReadString(110434)))
            {
                fullServiceName = StringResources.ReadString(110419) + fullServiceName;
            }

            if (!fullServiceName.EndsWith(StringResources.ReadString(136290)))
            {
                fullServiceName += StringResources.ReadString(136290);
            }

            fullServiceName += StringResources.ReadString(136293);

            return fullServiceName;
        }

        /// <summary>
        /// Verifies the client version against the host service.
        /// </summary>
        private bool CheckVersion()
        {
            // The version sent is that of the assembly holding the service contract.
            Assembly assembly = typeof(IResponseLiveService).Assembly;
            Version version = assembly.GetName().Version;

            Log.Debug("Version trying to connect with: " + version + "  Change to new version in default app config.");

            var request = new CheckVersionRequest();
            request.Version = version.ToString();

            try
            {
                var response = InternalService.CheckVersion(request);
                if (response.Success)
                {
                    Log.Debug("Verified host version has been verified against: " + version + " Current host version has been checked successfully");
                }
                else
                {
                    Log.Error("Verified host version has been verified against: " + version + StringResources.ReadString(59928));
                }
                // Only the host's Success flag decides the result; a call that throws is logged
                // and counts as false.
                return response.Success;
            }
            catch (Exception e)
            {
                Log.Error(@"CheckVersion ERROR: ", e);
                return false;
            }
        }

        /// <summary>
        /// Logs the user in at the host service and keeps the login info.
        /// </summary>
        private bool TryLoginBackend(string userName, string password)
        {
            // Repeats Respond's argument checks and also requires an open channel, throwing
            // instead of returning false.
            if (userName == null)
                throw new ArgumentException(StringResources.ReadString(36345));
            if (String.Empty.Equals(userName))
                throw new ArgumentException(StringResources.ReadString(36345));
            if (password == null)
                throw new ArgumentException(StringResources.ReadString(36416));
            if (String.Empty.Equals(password))
                throw new ArgumentException(StringResources.ReadString(36416));
            if (!IsActive)
            {
                throw new ArgumentException(StringResources.ReadString(60194));
            }

            var request = new LoginRequest();
            // The request carries the credentials only in the form ClientHelper encrypts them to.
            request.Credentials = ClientHelper.CreateEncryptedUserAndPassword(userName, password);

            try
            {
                Log.Debug(@"TryLoginBackend...");

                var response = InternalService.Login(request);
                LoginInfoDTO info = response.LoginInfo;
                // LoginInfo and LoginUsername are assigned only when the host reports success.
                if (info.Success)
                {
                    Log.Debug("Login Info:  FirstName: " + info.FirstName + " LastName: " + info.LastName + " LightMode: " + info.LightMode);

                    LoginInfo = info;
                    LoginUsername = userName;
                    return true;
                }
                else
                {
                    Log.Debug("Login Failed");
                    return false;
                }
            }
            catch (Exception e)
            {
                // Any exception, including one from a null response or null login info, is logged
                // and treated as a failed login.
                Log.Error(@"LoginBackend ERROR: ", e);
                return false;
            }
        }

        /// <summary>
        /// Sends a logout request to the host service; the session cannot be resumed afterwards.
        /// </summary>
        private void LogoutBackend()
        {
            // Without a channel or without a login there is nothing to send, and the login fields
            // are left as they are.
            if (!IsActive)
            {
                Log.Debug(StringResources.ReadString(136520));
                return;
            }

            if (!IsLive)
            {
                Log.Debug(StringResources.ReadString(136611));
                return;
            }

            try
            {
                var request = new LogoutRequest();
                request.UserTicket = LoginInfo.UserTicket;
                Log.Debug("LogOut invoke...");
                var response = InternalService.Logout(request);
                Log.Debug("LogOut result returned...");
            }
            catch (Exception e)
            {
                Log.Error(@"Logout ERROR: ", e);
            }
            finally
            {
                // The login is forgotten locally even when the logout call fails.
                LoginInfo = null;
                LoginUsername = null;
            }
        }

        private void SaveServerAddress(string serverAddress)
        {
            ServiceConfiguration.SetString(DefaultSettings.ColorKey, serverAddress);
        }

        /// <summary>
        /// Respond passes forceLogin in as pollingEnabled and resetSession in as lightMode; the
        /// getters read the same keys back.
        /// </summary>
        private void SaveOptions(ResponseOptions options, bool pollingEnabled, bool lightMode, bool keepAlive)
        {
            // The enum is stored by name, which GetSavedOptions parses back.
            ServiceConfiguration.SetDefault(DefaultSettings.ResponseOptionKey, options.ToString());
            ServiceConfiguration.SetFlag(DefaultSettings.ShowLegendKey, pollingEnabled);
            ServiceConfiguration.SetFlag(DefaultSettings.ShowGridKey, lightMode);
            ServiceConfiguration.SetFlag(DefaultSettings.ShowValuesKey, keepAlive);
        }

        private void SaveCredentials(string userName, string password)
        {
            // Only the encrypted form is stored; ReadStatus decrypts it.
            password = ClientHelper.Encrypt(password);
            ServiceConfiguration.SetDefault(DefaultSettings.BorderKey, userName);
            ServiceConfiguration.SetDefault(DefaultSettings.BackgroundKey, password);
        }

        #endregion

        #region Web Service Calls

        /// <summary>
        /// Any non-null response counts as reachable; a null response and an exception both return
        /// false.
        /// </summary>
        private bool Ping()
        {
            try
            {
                Log.Debug(@"PingService TRY...");

                var response = InternalService.Ping(new PingRequest());
                if (response != null)
                {
                    Log.Debug(@"PingService TRY Success");
                    return true;
                }

                Log.Error(@"PingService FALSE");
                return false;
            }
            catch (Exception e)
            {
                Log.Error(@"PingService ERROR: ", e);
                return false;
            }
        }

        #endregion

        #region Event Logic

        /// <summary>
        /// Called when the connection to the host service is opened or closed.
        /// </summary>
        private void OnConnectionChanged()
        {
            // Fired both when a channel opens after a good ping and when CleanupClientConnection
            // drops one; this instance is the sender.
            Messages.Publish<EventArgs>(StringResources.ReadString(4315), this, new EventArgs());
        }

        /// <summary>
        /// Called when the login and session start succeeded.
        /// </summary>
        private void OnLoggedIn()
        {
            // Published only when Respond ends in Idle.
            Messages.Publish<EventArgs>(StringResources.ReadString(4372), this, new EventArgs());
        }

        private void OnSessionError(ErrorCategory category)
        {
            // Network and Unknown errors, and any unlisted category, tear the connection down.
            // Validation and Storage errors only log and register a message, leaving the channel
            // and login open.
            switch (category)
            {
                case ErrorCategory.Network:
                    Log.Error(StringResources.ReadString(136869));
                    Disconnect();
                    // Registers a message for the user through the invoker; the default branch
                    // registers none.
                    ServiceControl.Register(UiStrings.ResponseApp_Error_Communication_Lost, UiStrings.ResponseApp, null);
                    return;
                case ErrorCategory.Unknown:
                    Log.Error(StringResources.ReadString(137081));
                    Disconnect();
                    ServiceControl.Register(UiStrings.ResponseApp_Error_Session_Closed, UiStrings.ResponseApp, null);
                    return;
                case ErrorCategory.Validation:
                    Log.Error(StringResources.ReadString(137325));
                    ServiceControl.Register(UiStrings.ResponseApp_Error_Poll_Start_Failure, UiStrings.ResponseApp, null);
                    return;
                case ErrorCategory.Storage:
                    Log.Error(StringResources.ReadString(137422));
                    ServiceControl.Register(UiStrings.ResponseApp_Error_Poll_Stop_Failure, UiStrings.ResponseApp, null);
                    return;
                default:
                    Log.Error(StringResources.ReadString(137519) + category + StringResources.ReadString(137642));
                    Disconnect();
                    return;
            }
        }

        #endregion
    }
}
