/*
 * Keeps one live polling session with a backend service: it opens the session, mirrors its regular
 * and SMS device lists in two dictionaries, and passes device changes, responses and errors to
 * subscribers through events. StartSession sets up the session state and starts a background
 * thread that fetches session data every interval and puts it in a queue. A separate timer from
 * the invoker, created in InitializePolling, drains that queue on each tick through
 * ProcessSessionData, which updates the dictionaries and raises the events. The two threads share
 * the queue, guarded by a one-slot semaphore, and they also share the isRunning flag, the
 * errorCategory field and the backoff counter. InitializePolling has to run before PollSessionData
 * or StopSession, because both use the invoker that it creates.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
namespace App.Reporting
{
    /// <summary>
    /// A high-level interface to Response Live.
    /// </summary>
    public class SessionManager
    {
        /// <summary>
        /// Sleep between two fetches in PollingLoop, so the backend is queried at most about twice
        /// a second, plus the time each call takes.
        /// </summary>
        private const int PollIntervalMillis = 500;
        /// <summary>
        /// Factor applied to errorBackoff after each successful fetch. For example, 300 becomes 210
        /// and then 147, so a few good fetches in a row undo earlier failures.
        /// </summary>
        private const float ErrorBackoffDecay = 0.7f;
        /// <summary>
        /// The backoff has to go strictly above this value to trip the Network error. Starting from
        /// 0, that takes six failed fetches in a row (100, 200 … 600), because 500 alone is not
        /// enough.
        /// </summary>
        private const int MaxErrorBackoff = 500;
        /// <summary>
        /// Amount added to errorBackoff for each fetch that throws an exception that
        /// FetchSessionData does not catch itself.
        /// </summary>
        private const int ErrorBackoffIncrement = 100;
        private SelnoNia.ResponseLive.Service.IResponseLiveService service;
        private long userTicket;
        private string sessionCode;
        private bool usesCustomSessionCode;
        private SelnoNia.Desktop_Core.Module.ResponseLive.ResponseOptions options;
        private bool allowsGuests;
        private bool isSmsEnabled;
        /// <summary>
        /// Server-issued ticket for the session returned by CreateSessionOrReconnect. Every later
        /// request sends it together with userTicket.
        /// </summary>
        private long sessionTicket;
        /// <summary>
        /// Set by StartSession and cleared by StopSession. The polling thread reads it as its loop
        /// condition, and ProcessSessionData does nothing while it is false.
        /// </summary>
        private bool isRunning;
        private System.Threading.Thread pollingThread;
        /// <summary>
        /// Written by the polling thread when a fetch fails fatally. ProcessSessionData reads it,
        /// reports it through SessionError and resets it to None. Any value other than None ends
        /// PollingLoop.
        /// </summary>
        private ErrorCategory errorCategory;
        /// <summary>
        /// Running failure score of the polling thread: increments on failure, decay on success,
        /// compared against MaxErrorBackoff.
        /// </summary>
        private int errorBackoff;
        /// <summary>
        /// Timer created by the invoker in InitializePolling. Each tick calls OnInvokerTick, which
        /// drains the session data queue.
        /// </summary>
        private ITimerHandle tickTimer;
        private IInvoker invoker;
        /// <summary>
        /// Regular devices keyed by their parsed ID. Filled by LoadConnectedDevices and by
        /// CONNECTED events, and emptied by DISCONNECTED events and StopSession. ANSWER responses
        /// are forwarded only for devices held here.
        /// </summary>
        private Dictionary<DeviceId, ConnectionInfo> connectedDevices = new Dictionary<DeviceId, ConnectionInfo>();
        /// <summary>
        /// SMS devices, kept separate from regular devices and updated in the same way from the SMS
        /// event list.
        /// </summary>
        private Dictionary<DeviceId, ConnectionInfo> smsDevices = new Dictionary<DeviceId, ConnectionInfo>();
        /// <summary>
        /// Hand-off buffer between the polling thread, which enqueues fetched data, and
        /// ProcessSessionData, which dequeues it in arrival order.
        /// </summary>
        private System.Collections.Generic.Queue<SelnoNia.ORBackend.DTO.ResponseLive.Session.SessionDataDTO> sessionDataQueue = new System.Collections.Generic.Queue<SelnoNia.ORBackend.DTO.ResponseLive.Session.SessionDataDTO>();
        /// <summary>
        /// Initial count 1 and maximum 1, so it acts as a mutex around sessionDataQueue. Every
        /// WaitOne is paired with a Release in a finally block.
        /// </summary>
        private System.Threading.Semaphore queueSemaphore = new System.Threading.Semaphore(1, 1);
        /// <summary>
        /// Wraps the individual question and session-state requests. Each of its calls takes the
        /// user ticket, session ticket, session code and service from this class.
        /// </summary>
        private ResponseLiveSessionClient sessionClient = new ResponseLiveSessionClient();
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(SessionManager));

        public delegate void DeviceConnectedHandler(ConnectionInfo connectionInfo);
        public delegate void DeviceDisconnectedHandler(ConnectionInfo connectionInfo);
        public delegate void ResponseReceivedHandler(SelnoNia.ORBackend.DTO.ResponseLive.Session.ResponseDTO response, System.DateTime time);
        public delegate void SessionErrorHandler(ErrorCategory error);

        /// <summary>
        /// Raised from ProcessSessionData only when a CONNECTED event adds a device that was not
        /// yet in connectedDevices. Devices loaded at start by LoadConnectedDevices do not raise
        /// it.
        /// </summary>
        public event DeviceConnectedHandler DeviceConnected;
        public event DeviceDisconnectedHandler DeviceDisconnected;
        public event DeviceConnectedHandler SmsDeviceConnected;
        public event DeviceDisconnectedHandler SmsDeviceDisconnected;
        /// <summary>
        /// Raised once for each accepted response, with the local time at which the queue was
        /// processed rather than a time sent by the server.
        /// </summary>
        public event ResponseReceivedHandler ResponseReceived;
        /// <summary>
        /// Raised through RaiseSessionError: Validation when a question send fails, Storage when
        /// PollSessionData gets no data, and the polling thread's category when the queue is next
        /// processed.
        /// </summary>
        public event SessionErrorHandler SessionError;

        /// <summary>
        /// Must be called once before a session is used. It creates the invoker that delivers ticks
        /// to OnInvokerTick and that StopSession and PollSessionData later use.
        /// </summary>
        public void InitializePolling()
        {
            this.invoker = ServiceLocator.Create2<IInvoker>();
            // Queue processing is driven by this tick, on the invoker's side, and not by the
            // polling thread. Events are therefore raised from this callback or from
            // PollSessionData, never from the background fetch thread.
            this.tickTimer = this.invoker.Subscribe(500, new EventHandler(this.OnInvokerTick));
            this.tickTimer.Start();
            Log.Debug("Response Live API initialized successfully");
        }
        /// <summary>
        /// Attempts to create a new session for the given user.
        /// </summary>
        /// <param name="service">the response live service proxy</param>
        /// <param name="ticket">the user's ticket</param>
        /// <param name="options">options</param>
        /// <param name="useMultipleChoice">whether to activate multiple choice</param>
        /// <param name="useFreeResponse">whether to activate free response</param>
        /// <param name="useCustomSessionCode">whether to use a session with a custom session code (where previously, the code had to be randomly generated)</param>
        /// <returns>True if the session was created, false if some other issue prevented this</returns>
        /// <exception cref="System.ServiceModel.FaultException">NoCustomSessionCodeFailureDTO: if the flag to use a custom session code 
        /// was set, but the license does not include this feature</exception>
        /// <exception cref="System.ServiceModel.FaultException">LicenseDoesNotIncludeSmsFailureDTO: if SMS functionality was enabled in
        /// the response options but the user's license does not support the use of SMS</exception>
        public bool StartSession(SelnoNia.ResponseLive.Service.IResponseLiveService service, long ticket, SelnoNia.Desktop_Core.Module.ResponseLive.ResponseOptions options, bool useMultipleChoice, bool useFreeResponse, bool useCustomSessionCode)
        {
            // Checked before any field is assigned, so a null service leaves the previous session
            // state untouched.
            if (service == null)
            {
                throw new System.ArgumentNullException("service is a null reference");
            }
            // Assigned before the try block, because LoadConnectedDevices and LoadSmsDevices call
            // this.service. These three values stay set even when the method later returns false.
            this.service = service;
            this.userTicket = ticket;
            this.options = options;
            // Whether SMS is needed and whether responses are anonymous come from the options
            // through SessionAttributeRules rather than from separate arguments.
            bool useSms = SessionAttributeRules.IsSmsRequired(options);
            bool anonymous = SessionAttributeRules.IsAnonymous(options);
            try
            {
                SelnoNia.ResponseLive.Message.CreateSessionRequest request = new SelnoNia.ResponseLive.Message.CreateSessionRequest();
                // BASIC is always set, and each feature adds its own flag. With SMS and free
                // response on and the other two off, the request carries BASIC | SMS |
                // FREE_RESPONSE.
                request.SessionAttributes = SelnoNia.ORBackend.DTO.ResponseLive.Session.SessionAttributesDTO.BASIC;
                if (useSms)
                {
                    request.SessionAttributes |= SelnoNia.ORBackend.DTO.ResponseLive.Session.SessionAttributesDTO.SMS;
                }
                if (useMultipleChoice)
                {
                    request.SessionAttributes |= SelnoNia.ORBackend.DTO.ResponseLive.Session.SessionAttributesDTO.MULTIPLE_CHOICE;
                    // Multiple choice sets two flags together: MULTIPLE_CHOICE and MC_MODE.
                    request.SessionAttributes |= SelnoNia.ORBackend.DTO.ResponseLive.Session.SessionAttributesDTO.MC_MODE;
                }
                if (useFreeResponse)
                {
                    request.SessionAttributes |= SelnoNia.ORBackend.DTO.ResponseLive.Session.SessionAttributesDTO.FREE_RESPONSE;
                }
                if (anonymous)
                {
                    request.SessionAttributes |= SelnoNia.ORBackend.DTO.ResponseLive.Session.SessionAttributesDTO.ANONYMOUS;
                }
                request.UserTicket = ticket;
                request.UseCustomSessionCode = useCustomSessionCode;
                Log.Debug("CreateSessionRequest.UseCustomSessionCode=" + useCustomSessionCode);
                // The call may return a new session or reconnect to an existing one. Either way,
                // the returned SessionCode and SessionTicket identify the session from here on.
                SelnoNia.ResponseLive.Message.CreateSessionResponse response = service.CreateSessionOrReconnect(request);
                Log.Debug("CreateSessionResponse.SessionCode=" + response.SessionCode);
                // Both device lists are loaded with the ticket values just returned, before the
                // session fields are stored. If either call throws, the general catch returns
                // false and no polling thread is started.
                this.LoadConnectedDevices(ticket, response.SessionTicket);
                this.LoadSmsDevices(ticket, response.SessionTicket);
                this.sessionCode = response.SessionCode;
                this.usesCustomSessionCode = useCustomSessionCode;
                this.sessionTicket = response.SessionTicket;
                // AllowsGuests reports the useMultipleChoice argument, and IsSmsEnabled reports
                // useFreeResponse.
                this.allowsGuests = useMultipleChoice;
                this.isSmsEnabled = useFreeResponse;
                this.isRunning = true;
                // The error state is reset and the queue emptied before the new thread starts, so
                // leftovers from an earlier session are neither reported nor processed.
                this.errorCategory = ErrorCategory.None;
                this.errorBackoff = 0;
                this.sessionDataQueue.Clear();
                // Only StartSession creates the polling thread. Once PollingLoop exits after an
                // error, nothing else restarts it.
                this.pollingThread = new System.Threading.Thread(new System.Threading.ThreadStart(this.PollingLoop));
                this.pollingThread.Start();
                Log.Debug("Current session code: " + this.sessionCode);
                return true;
            }
            catch (FaultException<SelnoNia.ORBackend.DTO.ResponseLive.Session.NoCustomSessionCodeFailureDTO> e2)
            {
                // These two license-related faults are rethrown so that they reach the caller. The
                // catch clauses come before the general Exception handler, because with the
                // specific clauses moved below the general one these faults would be caught by it
                // and turned into a false return.
                throw e2;
            }
            catch (FaultException<SelnoNia.ORBackend.DTO.ResponseLive.Session.LicenseDoesNotIncludeSmsFailureDTO> e3)
            {
                throw e3;
            }
            catch (Exception ex)
            {
                // Any other failure, including errors from loading the device lists, is only
                // logged and reported as false.
                Log.Error("Error while registering with the service", ex);
                return false;
            }
        }
        /// <summary>
        /// Loads all regular devices connected to the given session
        /// </summary>
        /// <param name="ticket">the ticket for the user that is associated with the session</param>
        /// <param name="sessionTicket">specific ticket to reconnect to a specific session if not be main sessionCode</param>
        private void LoadConnectedDevices(long ticket, long sessionTicket)
        {
            // Cleared first, so an empty or null device list from the server leaves the dictionary
            // empty rather than holding stale entries.
            this.connectedDevices.Clear();
            Log.Debug("Loading regular devices");
            SelnoNia.ResponseLive.Message.GetSessionConnectionsRequest request = new SelnoNia.ResponseLive.Message.GetSessionConnectionsRequest();
            request.UserTicket = ticket;
            request.SessionTicket = sessionTicket;
            SelnoNia.ResponseLive.Message.GetSessionConnectionsResponse response = this.service.GetSessionConnections(request);
            SelnoNia.ORBackend.DTO.ResponseLive.Session.SessionConnectionsDTO connections = response.SessionConnections;
            System.Collections.Generic.IList<SelnoNia.ORBackend.DTO.ResponseLive.Session.DeviceDTO> devices = connections.ConnectedDevices;
            if (devices == null || devices.Count == 0)
            {
                Log.Debug("No devices returned by the GetSessionConnections call");
                return;
            }
            Log.Debug("Found " + devices.Count + " connected devices");
            foreach (SelnoNia.ORBackend.DTO.ResponseLive.Session.DeviceDTO current in devices)
            {
                // Each entry goes through AddConnectedDevice, which uses Dictionary.Add, so a
                // device ID that appears twice in the list throws. That exception ends
                // StartSession with false.
                DeviceId deviceId = DeviceId.FromString(current.DeviceId);
                this.AddConnectedDevice(deviceId, current);
            }
        }
        /// <summary>
        /// Loads all devices with open SMS connections for the given session
        /// </summary>
        /// <param name="ticket">the ticket for the user that is associated with the session</param>
        /// <param name="sessionTicket">specific ticket to reconnect to a specific session if not be main sessionCode</param>
        private void LoadSmsDevices(long ticket, long sessionTicket)
        {
            // Same flow as LoadConnectedDevices, but it uses the SMS endpoint and fills
            // smsDevices.
            this.smsDevices.Clear();
            Log.Debug("Loading SMS devices");
            SelnoNia.ResponseLive.Message.GetSessionSmsDevicesRequest request = new SelnoNia.ResponseLive.Message.GetSessionSmsDevicesRequest();
            request.UserTicket = ticket;
            request.SessionTicket = sessionTicket;
            SelnoNia.ResponseLive.Message.GetSessionSmsDevicesResponse response = this.service.GetSessionSmsDevices(request);
            SelnoNia.ORBackend.DTO.ResponseLive.Session.SessionSmsDevicesDTO smsDeviceData = response.SessionSmsDevices;
            System.Collections.Generic.IList<SelnoNia.ORBackend.DTO.ResponseLive.Session.DeviceDTO> devices = smsDeviceData.SmsDevices;
            if (devices == null || devices.Count == 0)
            {
                Log.Debug("No SMS devices returned by the GetSessionSmsDevices call");
                return;
            }
            Log.Debug("Found " + devices.Count + " SMS-enabled devices");
            foreach (SelnoNia.ORBackend.DTO.ResponseLive.Session.DeviceDTO current in devices)
            {
                DeviceId deviceId = DeviceId.FromString(current.DeviceId);
                this.AddSmsDevice(deviceId, current);
            }
        }
        /// <summary>
        /// Triggers the practice quiz feature for all connected devices.
        /// </summary>
        /// <param name="securityToken">the security token generated by the core code</param>
        /// <param name="correctAnswerChoices">the possible available answers</param>
        /// <param name="bulletStyle">how the answer choices should be displayed on the receiver</param>
        /// <param name="showButtonsInDualColors">whether the answer choices should be displayed as red, green and blue buttons</param>
        /// <param name="questionNumber">the number of the question</param>
        /// <param name="shouldUseMcMode">Sets MC mode off or on</param>
        public void SubmitAnswer(string securityToken, string[] correctAnswerChoices, SelnoNia.ORBackend.DTO.ResponseLive.Session.AnswerBulletStyleDTO bulletStyle, bool showButtonsInDualColors, int questionNumber, bool shouldUseMcMode)
        {
            // A null or empty token is rejected with an exception before any request is sent.
            if (securityToken == null || string.Empty.Equals(securityToken))
            {
                throw new System.ArgumentException("The given securityToken is null or empty");
            }
            if (correctAnswerChoices == null)
            {
                throw new System.ArgumentNullException("correctAnswerChoices is a null reference");
            }
            // On failure the client returns false instead of throwing, and that result is turned
            // into a Validation session error.
            bool success = this.sessionClient.SendMultipleChoiceQuestion(this.userTicket, this.sessionTicket, this.sessionCode, securityToken, correctAnswerChoices, bulletStyle, showButtonsInDualColors, questionNumber, shouldUseMcMode, this.service);
            if (!success)
            {
                this.RaiseSessionError(ErrorCategory.Validation);
            }
        }
        /// <summary>
        /// Sends a request to the service to display the option to initiate response polling.
        /// </summary>
        /// <param name="securityToken">the security token generated by the core code</param>
        public void ConfirmSessionCode(string securityToken)
        {
            if (securityToken == null || string.Empty.Equals(securityToken))
            {
                throw new System.ArgumentException("The given securityToken is null or empty");
            }
            // Sends a text question through the session client. A false result is reported the
            // same way as in SubmitAnswer.
            bool success = this.sessionClient.SendTextQuestion(this.userTicket, this.sessionTicket, this.sessionCode, securityToken, this.service);
            if (!success)
            {
                this.RaiseSessionError(ErrorCategory.Validation);
            }
        }
        /// <summary>
        /// Triggers a fetch of all session data from the backend, to update which devices are connected.
        /// </summary>
        public void PollSessionData()
        {
            // Fetches data directly on the caller's thread, in addition to the background loop. A
            // null result means no data came back and is reported as Storage.
            SelnoNia.ORBackend.DTO.ResponseLive.Session.SessionDataDTO sessionData = this.sessionClient.StopPollingAndGetSessionData(this.userTicket, this.sessionTicket, this.sessionCode, this.service);
            if (sessionData != null)
            {
                this.sessionDataQueue.Enqueue(sessionData);
            }
            else
            {
                this.RaiseSessionError(ErrorCategory.Storage);
            }
            // Drains the queue at once instead of waiting for the next tick, so this call's data
            // and anything the polling thread queued are handled now.
            this.ProcessSessionData();
            this.invoker.Flush();
        }
        /// <summary>
        /// Sends the results of a question to the service.
        /// </summary>
        /// <param name="securityToken">the security token generated by the core code</param>
        /// <param name="correctAnswerChoices">the possible available answers</param>
        /// <param name="correctAnswerIndizes">the indices of the correct answers in the <paramref name="correctAnswerChoices" /> array.</param>
        /// <param name="triggerTimeSpanMillis">the time span in milliseconds</param>
        /// <param name="bulletStyle">how the answer choices should be displayed on the receiver</param>
        /// <param name="resultValueFormat">how the result values should be formatted</param>
        public void SubmitValuedAnswer(string securityToken, string[] correctAnswerChoices, int[] correctAnswerIndizes, int triggerTimeSpanMillis, SelnoNia.ORBackend.DTO.ResponseLive.Session.AnswerBulletStyleDTO bulletStyle, SelnoNia.ORBackend.DTO.ResponseLive.Session.ResultValueFormatDTO resultValueFormat)
        {
            if (securityToken == null || string.Empty.Equals(securityToken))
            {
                throw new System.ArgumentException("The given securityToken is null or empty");
            }
            if (correctAnswerChoices == null)
            {
                throw new System.ArgumentNullException("correctAnswerChoices is a null reference");
            }
            if (correctAnswerIndizes == null)
            {
                throw new System.ArgumentNullException("correctAnswerIndizes is a null reference");
            }
            // Zero is accepted, and only negative spans are rejected.
            if (triggerTimeSpanMillis < 0)
            {
                throw new System.ArgumentException("given triggerTimeSpanMillis cannot be negative, but was " + triggerTimeSpanMillis + "!");
            }
            // The result of the client call is not checked, so this method raises no SessionError.
            this.sessionClient.ShowQuestionResult(this.userTicket, this.sessionTicket, this.sessionCode, securityToken, correctAnswerChoices, correctAnswerIndizes, triggerTimeSpanMillis, bulletStyle, resultValueFormat, this.service);
        }
        /// <summary>
        /// Forces all receivers to re-register at the session
        /// </summary>
        public void RefreshSession()
        {
            // Shows the welcome message through the session client, which is what makes receivers
            // register again.
            this.sessionClient.ShowWelcomeMessage(this.userTicket, this.sessionTicket, this.sessionCode, this.service);
        }
        /// <summary>
        /// Sends a request to the service to hide the power point answer choice option.
        /// </summary>
        public void CloseSession()
        {
            // Puts the session into its idle state on the service. Local state, the polling thread
            // and the device lists are unchanged, so StopSession is still needed to end polling.
            this.sessionClient.SetSessionIdle(this.userTicket, this.sessionTicket, this.sessionCode, this.service);
        }
        /// <summary>
        /// Closes the current session and stops any running background threads
        /// </summary>
        public void StopSession()
        {
            // Calling this more than once, or before any StartSession, does nothing.
            if (!this.isRunning)
            {
                return;
            }
            Log.Debug("Attempting to stop all background threads of session " + this.sessionCode + ".");
            // Cleared first, so ProcessSessionData stops consuming the queue and PollingLoop would
            // exit at its next check.
            this.isRunning = false;
            Log.Debug("Aborting background thread for session " + this.sessionCode + ".");
            this.pollingThread.Abort();
            // Busy-waits until the thread has ended, calling invoker.Flush on each pass, and only
            // then clears the shared state.
            while (this.pollingThread.IsAlive)
            {
                this.invoker.Flush();
            }
            Log.Debug("All backround threads for session " + this.sessionCode + " stopped successfully");
            // The session code is cleared, so IsValidSecurityToken rejects any event processed
            // later. Queued data is not drained and is discarded by the next StartSession.
            this.sessionCode = null;
            this.usesCustomSessionCode = false;
            this.connectedDevices.Clear();
            this.smsDevices.Clear();
        }
        /// <summary>
        /// Tries to retrieve the information for a device by its ID.
        /// </summary>
        /// <param name="deviceId">the device ID</param>
        /// <returns>the device connection info</returns>
        public ConnectionInfo GetConnectionInfo(DeviceId deviceId)
        {
            if (deviceId == null)
            {
                throw new System.ArgumentNullException("device ID is a null reference");
            }
            ConnectionInfo result;
            // Regular devices are checked first, so an ID held in both dictionaries returns the
            // regular entry. If neither holds the ID, TryGetValue leaves result null and null is
            // returned.
            if (!this.connectedDevices.TryGetValue(deviceId, out result))
            {
                this.smsDevices.TryGetValue(deviceId, out result);
            }
            return result;
        }
        /// <summary>
        /// Whether there currently is an open session (does not check whether this session is actually alive)
        /// </summary>
        public bool IsRunning
        {
            get
            {
                return this.isRunning;
            }
        }
        /// <summary>
        /// the current session code
        /// </summary>
        public string SessionCode
        {
            get
            {
                return this.sessionCode;
            }
        }
        /// <summary>
        /// whether activation of MC mode was activated
        /// </summary>
        public bool AllowsGuests
        {
            get
            {
                // Holds the useMultipleChoice flag given to StartSession.
                return this.allowsGuests;
            }
        }
        /// <summary>
        /// the options for this session
        /// </summary>
        public SelnoNia.Desktop_Core.Module.ResponseLive.ResponseOptions Options
        {
            get
            {
                return this.options;
            }
        }
        /// <summary>
        /// whether free response was enabled
        /// </summary>
        public bool IsSmsEnabled
        {
            get
            {
                // Holds the useFreeResponse flag given to StartSession.
                return this.isSmsEnabled;
            }
        }
        /// <summary>
        /// whether the session uses a custom session code
        /// </summary>
        public bool UsesCustomSessionCode
        {
            get
            {
                return this.usesCustomSessionCode;
            }
        }
        /// <summary>
        /// the amount of regular devices connected to the session
        /// </summary>
        public int ConnectedDeviceCount
        {
            get
            {
                return this.connectedDevices.Count;
            }
        }
        /// <summary>
        /// the amount of connected SMS devices
        /// </summary>
        public int SmsDeviceCount
        {
            get
            {
                return this.smsDevices.Count;
            }
        }
        /// <summary>
        /// Background thread to continuously update the local connected device list.
        /// </summary>
        private void PollingLoop()
        {
            // Runs until StopSession clears isRunning or an error category is set, either by
            // FetchSessionData or by the backoff check below.
            while (this.isRunning && this.errorCategory == ErrorCategory.None)
            {
                // The thread sleeps before the first fetch, so the first poll happens about half a
                // second after StartSession.
                System.Threading.Thread.Sleep(PollIntervalMillis);
                try
                {
                    this.FetchSessionData();
                    // Decays on success, using Math.Round. Small values stop at 1 instead of
                    // reaching 0, since 1 × 0.7 = 0.7 rounds back to 1.
                    this.errorBackoff = (int)System.Math.Round((double)(this.errorBackoff * ErrorBackoffDecay));
                }
                catch (System.Exception e)
                {
                    // Only exceptions that FetchSessionData lets through reach here, such as
                    // transport errors. Authentication and closed-session faults are handled
                    // inside it without adding to the backoff.
                    this.errorBackoff += ErrorBackoffIncrement;
                    Log.Error("Error during " + this.sessionCode + " PollResponseTask call, applying ErrorBackoff, new value: " + this.errorBackoff, e);
                }
                // Checked after every pass. Once above the limit, setting Network ends the loop.
                // ProcessSessionData reports the error on the next tick.
                if (this.errorBackoff > MaxErrorBackoff)
                {
                    this.errorCategory = ErrorCategory.Network;
                    Log.Error("Failed too often to fetch data from the server - triggering a connection error: " + ErrorCategory.Network);
                }
            }
            Log.Debug("Quitting background thread responsible for updating the device list.");
        }
        /// <summary>
        /// Fetches online session data from the backend and updates the session status accordingly.
        /// </summary>
        private void FetchSessionData()
        {
            SelnoNia.ResponseLive.Message.GetSessionDataRequest request = new SelnoNia.ResponseLive.Message.GetSessionDataRequest();
            request.UserTicket = this.userTicket;
            request.SessionTicket = this.sessionTicket;
            try
            {
                // The service call runs outside the semaphore, so a slow network call never blocks
                // the tick thread that drains the queue.
                SelnoNia.ResponseLive.Message.GetSessionDataResponse response = this.service.GetSessionData(request);
                SelnoNia.ORBackend.DTO.ResponseLive.Session.SessionDataDTO sessionData = response.SessionData;
                this.queueSemaphore.WaitOne();
                try
                {
                    this.sessionDataQueue.Enqueue(sessionData);
                }
                finally
                {
                    this.queueSemaphore.Release();
                }
            }
            catch (System.ServiceModel.FaultException<SelnoNia.ORBackend.DTO.ResponseLive.User.AuthenticationFailureDTO> ex)
            {
                // Authentication and closed-session faults end polling at once with Unknown,
                // without the backoff.
                this.errorCategory = ErrorCategory.Unknown;
                Log.Error("Error occurred while pulling session " + this.sessionCode + " - triggering a " + ErrorCategory.Unknown, ex);
            }
            catch (System.ServiceModel.FaultException<SelnoNia.ORBackend.DTO.ResponseLive.Session.SessionClosedFailureDTO> ex2)
            {
                this.errorCategory = ErrorCategory.Unknown;
                Log.Error("Error occurred while pulling session " + this.sessionCode + " - triggering a " + ErrorCategory.Unknown, ex2);
            }
        }
        /// <summary>
        /// Processes online session data stored in a queue.
        /// </summary>
        private void ProcessSessionData()
        {
            // After StopSession nothing is processed, and no pending error is reported.
            if (!this.isRunning)
            {
                return;
            }
            // A pending error is reported and cleared, and the queue is left as is for this call.
            // Data still queued is processed on a later tick.
            if (this.errorCategory != ErrorCategory.None)
            {
                this.RaiseSessionError(this.errorCategory);
                this.errorCategory = ErrorCategory.None;
                Log.Debug("Failure mode passed to the core code via event, resetting failure mode to " + ErrorCategory.None);
                return;
            }
            // The semaphore lets only one caller drain the queue at a time; both the invoker tick
            // and PollSessionData call this method. The polling thread also takes it to enqueue.
            this.queueSemaphore.WaitOne();
            try
            {
                while (this.sessionDataQueue.Count > 0)
                {
                    SelnoNia.ORBackend.DTO.ResponseLive.Session.SessionDataDTO sessionData = this.sessionDataQueue.Dequeue();
                    // Each queued item may carry regular device events, SMS device events and
                    // responses. They are handled in that order, so a device connecting and
                    // answering in the same batch is registered before its answer is checked.
                    if (sessionData.DeviceConnectionEvents != null)
                    {
                        foreach (SelnoNia.ORBackend.DTO.ResponseLive.Session.DeviceConnectionEventDTO current in sessionData.DeviceConnectionEvents)
                        {
                            // Events whose token does not match the device and the current session
                            // code are logged and skipped without changing any dictionary.
                            if (!this.IsValidEvent(current))
                            {
                                Log.Error("Invalid security token for device " + current.Device.DeviceId + ": " + current.EventCode);
                            }
                            else if (current.EventCode == SelnoNia.ORBackend.DTO.ResponseLive.Session.DeviceConnectionEventCodeDTO.CONNECTED)
                            {
                                SelnoNia.ORBackend.DTO.ResponseLive.Session.DeviceDTO device = current.Device;
                                string rawDeviceId = device.DeviceId;
                                DeviceId deviceId = DeviceId.FromString(rawDeviceId);
                                // A repeated CONNECTED event for a known device is ignored and
                                // raises no second DeviceConnected.
                                if (!this.connectedDevices.ContainsKey(deviceId))
                                {
                                    ConnectionInfo info = this.AddConnectedDevice(deviceId, device);
                                    Log.Debug("New device connected to session " + this.sessionCode + ": ID " + info.DeviceId.Value + ", hardware version " + info.HardwareVersion + ", original institution " + info.OriginalInstitution + ", previous servers " + info.PreviousServers + "/" + info.PreviousServersMax + ". Total devices: " + this.connectedDevices.Count);
                                    if (this.DeviceConnected != null)
                                    {
                                        this.DeviceConnected(info);
                                    }
                                }
                            }
                            else if (current.EventCode == SelnoNia.ORBackend.DTO.ResponseLive.Session.DeviceConnectionEventCodeDTO.DISCONNECTED)
                            {
                                SelnoNia.ORBackend.DTO.ResponseLive.Session.DeviceDTO device2 = current.Device;
                                string rawDeviceId2 = device2.DeviceId;
                                DeviceId deviceId2 = DeviceId.FromString(rawDeviceId2);
                                ConnectionInfo info2;
                                // DISCONNECTED for a device that is not held is ignored silently.
                                // Only held devices are removed and reported.
                                if (this.connectedDevices.TryGetValue(deviceId2, out info2))
                                {
                                    this.connectedDevices.Remove(deviceId2);
                                    Log.Debug("Device disconnected from session " + this.sessionCode + ": ID " + info2.DeviceId.Value + ", hardware version " + info2.HardwareVersion + ", original institution " + info2.OriginalInstitution + ", previous servers " + info2.PreviousServers + "/" + info2.PreviousServersMax + ". Total devices: " + this.connectedDevices.Count);
                                    if (this.DeviceDisconnected != null)
                                    {
                                        this.DeviceDisconnected(info2);
                                    }
                                }
                            }
                            else
                            {
                                Log.Error("Unexpected device connection event " + current.EventCode + " returned by the GetSessionData call for session " + this.sessionCode);
                            }
                        }
                    }
                    // Same rules as the regular device events, applied to smsDevices and the SMS
                    // events.
                    if (sessionData.SmsDeviceConnectionEvents != null)
                    {
                        foreach (SelnoNia.ORBackend.DTO.ResponseLive.Session.DeviceConnectionEventDTO current2 in sessionData.SmsDeviceConnectionEvents)
                        {
                            if (!this.IsValidEvent(current2))
                            {
                                Log.Error("Invalid security token for SMS device " + current2.Device.DeviceId + ": " + current2.EventCode);
                            }
                            else if (current2.EventCode == SelnoNia.ORBackend.DTO.ResponseLive.Session.DeviceConnectionEventCodeDTO.CONNECTED)
                            {
                                SelnoNia.ORBackend.DTO.ResponseLive.Session.DeviceDTO device3 = current2.Device;
                                string rawDeviceId3 = device3.DeviceId;
                                DeviceId deviceId3 = DeviceId.FromString(rawDeviceId3);
                                if (!this.smsDevices.ContainsKey(deviceId3))
                                {
                                    ConnectionInfo info3 = this.AddSmsDevice(deviceId3, device3);
                                    Log.Debug("New SMS device connected to session " + this.sessionCode + ": ID " + info3.DeviceId.Value + ", hardware version " + info3.HardwareVersion + ", original institution " + info3.OriginalInstitution + ", previous servers " + info3.PreviousServers + "/" + info3.PreviousServersMax + ". Total SMS devices: " + this.smsDevices.Count);
                                    if (this.SmsDeviceConnected != null)
                                    {
                                        this.SmsDeviceConnected(info3);
                                    }
                                }
                            }
                            else if (current2.EventCode == SelnoNia.ORBackend.DTO.ResponseLive.Session.DeviceConnectionEventCodeDTO.DISCONNECTED)
                            {
                                SelnoNia.ORBackend.DTO.ResponseLive.Session.DeviceDTO device4 = current2.Device;
                                string rawDeviceId4 = device4.DeviceId;
                                DeviceId deviceId4 = DeviceId.FromString(rawDeviceId4);
                                ConnectionInfo info4;
                                if (this.smsDevices.TryGetValue(deviceId4, out info4))
                                {
                                    this.smsDevices.Remove(deviceId4);
                                    Log.Debug("SMS device disconnected from session " + this.sessionCode + ": ID " + info4.DeviceId.Value + ", hardware version " + info4.HardwareVersion + ", original institution " + info4.OriginalInstitution + ", previous servers " + info4.PreviousServers + "/" + info4.PreviousServersMax + ". Remaining SMS devices: " + this.smsDevices.Count);
                                    if (this.SmsDeviceDisconnected != null)
                                    {
                                        this.SmsDeviceDisconnected(info4);
                                    }
                                }
                            }
                            else
                            {
                                Log.Error("Unexpected SMS device connection event " + current2.EventCode + " returned by the GetSessionData call for session " + this.sessionCode);
                            }
                        }
                    }
                    if (sessionData.Responses != null)
                    {
                        foreach (SelnoNia.ORBackend.DTO.ResponseLive.Session.ResponseDTO current3 in sessionData.Responses)
                        {
                            DeviceId responseDeviceId = DeviceId.FromString(current3.DeviceId);
                            // Only ANSWER-channel responses must come from a registered regular
                            // device. Responses on any other channel are forwarded without that
                            // check.
                            if (current3.Channel == SelnoNia.ORBackend.DTO.ResponseLive.Session.ResponseChannelDTO.ANSWER)
                            {
                                if (!this.connectedDevices.ContainsKey(responseDeviceId))
                                {
                                    Log.Error("Response from unregistered device " + responseDeviceId.Value);
                                    continue;
                                }
                            }
                            if (this.ResponseReceived != null)
                            {
                                this.ResponseReceived(current3, System.DateTime.Now);
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // An exception while processing is logged, and the rest of that item and any
                // remaining queued items wait for a later call. The item being processed when the
                // exception occurred has already been dequeued.
                Log.Error("Error processing online session data", ex);
            }
            finally
            {
                // Released in finally, so an exception cannot leave the polling thread blocked
                // forever in FetchSessionData.
                this.queueSemaphore.Release();
            }
        }
        /// <summary>
        /// Uses Dictionary.Add, which throws on a duplicate key. Callers in ProcessSessionData
        /// check ContainsKey first.
        /// </summary>
        private ConnectionInfo AddConnectedDevice(DeviceId deviceId, SelnoNia.ORBackend.DTO.ResponseLive.Session.DeviceDTO device)
        {
            ConnectionInfo info = this.CreateConnectionInfo(deviceId, device);
            this.connectedDevices.Add(deviceId, info);
            return info;
        }
        private ConnectionInfo AddSmsDevice(DeviceId deviceId, SelnoNia.ORBackend.DTO.ResponseLive.Session.DeviceDTO device)
        {
            ConnectionInfo info = this.CreateConnectionInfo(deviceId, device);
            this.smsDevices.Add(deviceId, info);
            return info;
        }
        /// <summary>
        /// Splits the device's info string with ClientHelper.SplitFields and maps the first three
        /// fields to serial, hardware version and original institution. The licensed flag is copied
        /// from the device as is.
        /// </summary>
        private ConnectionInfo CreateConnectionInfo(DeviceId deviceId, SelnoNia.ORBackend.DTO.ResponseLive.Session.DeviceDTO device)
        {
            string deviceInfo = device.DeviceInfo;
            string[] parts = ClientHelper.SplitFields(deviceInfo);
            string serial = string.Empty;
            string hardwareVersion = string.Empty;
            string originalInstitution = string.Empty;
            // Fields after the third are ignored. With fewer than three fields, all three values
            // stay as empty strings, while a field that is present but empty becomes null. Callers
            // thus see "" for a malformed string and null for a missing value.
            if (parts.Length >= 3)
            {
                serial = parts[0];
                if (serial == string.Empty)
                {
                    serial = null;
                }
                hardwareVersion = parts[1];
                if (hardwareVersion == string.Empty)
                {
                    hardwareVersion = null;
                }
                originalInstitution = parts[2];
                if (originalInstitution == string.Empty)
                {
                    originalInstitution = null;
                }
            }
            else
            {
                // Only the field count is logged, not the raw string.
                Log.Error("Received unexpected device data string: " + parts.Length);
            }
            bool licensed = device.Licensed;
            ConnectionInfo result = new ConnectionInfo(deviceId, serial, hardwareVersion, originalInstitution, licensed);
            return result;
        }
        private void RaiseSessionError(ErrorCategory error)
        {
            // The delegate is copied to a local before the null check, so a handler removed
            // between the check and the call cannot cause a null invocation.
            SessionErrorHandler handler = this.SessionError;
            if (handler != null)
            {
                handler(error);
                // Logged only when a handler existed. With no subscribers the error is dropped.
                Log.Debug("Failure mode " + error + " passed to the core code via event.");
            }
        }
        private bool IsValidEvent(SelnoNia.ORBackend.DTO.ResponseLive.Session.DeviceConnectionEventDTO connectionEvent)
        {
            string securityToken = connectionEvent.SecurityToken;
            return this.IsValidSecurityToken(securityToken, connectionEvent.Device);
        }
        /// <summary>
        /// The token must split into exactly two fields: the device ID and the session code. For
        /// example, a token with three fields fails, and so does one whose second field differs
        /// from the current session code.
        /// </summary>
        private bool IsValidSecurityToken(string securityToken, SelnoNia.ORBackend.DTO.ResponseLive.Session.DeviceDTO device)
        {
            if (securityToken == null || string.Empty.Equals(securityToken))
            {
                return false;
            }
            string[] parts = ClientHelper.SplitFields(securityToken);
            if (parts.Length != 2)
            {
                return false;
            }
            string tokenDeviceId = parts[0];
            string tokenSessionCode = parts[1];
            // Ordinal string equality, so device IDs and codes must match exactly, case included.
            // Once StopSession has set sessionCode to null, no token can pass.
            return tokenDeviceId.Equals(device.DeviceId) && tokenSessionCode.Equals(this.sessionCode);
        }
        /// <summary>
        /// Timer callback from the invoker. All background-fetched data is processed on this path.
        /// </summary>
        private void OnInvokerTick(object sender, System.EventArgs e)
        {
            this.ProcessSessionData();
        }
    }
}
