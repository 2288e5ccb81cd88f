/*
 * Turns response events from a session manager into response records written to an attached
 * channel. Close creates the response session, the session manager and the answer submitter, and
 * subscribes OnResponseReceived. It has to run before Attach or Disconnect, because both read
 * those members. Attach stores the channel and, while the manager runs, submits the current answer
 * or confirms a session code. Disconnect polls session data and clears the channel. Each received
 * response is queued on the channel with Post, where it is either treated as a time event or
 * converted into timed parts, with respondent details copied for a device new to the session.
 */
using System;
using System.Runtime.CompilerServices;

using Analysis;
using log4net;

using SelnoNia.ORBackend.DTO.ResponseLive.Session;

using SelnoNia.Application_Core.XML.Binding;
namespace App.Reporting
{
    /// <summary>
    /// This is a provider class to process responses received from the ResponseLive app.
    /// </summary>
    public class ResponseLiveProvider : IChannel
    {
        #region Constants

        /// <summary>
        /// ID to be used when registering. 
        /// </summary>
        public const string ProviderName = "ResponseLiveResponseProvider";
        #endregion

        #region Class Members

        /// <summary>
        /// Get a handle to the application log.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(ResponseLiveProvider));
        #endregion

        #region Private Members

        /// <summary>
        /// Created in Close; its Options supply the session manager.
        /// </summary>
        private IResponseSession responseSession;
        /// <summary>
        /// Raises ResponseReceived and is used by Attach, Disconnect and UpdateRespondent; it stays
        /// null until Close runs.
        /// </summary>
        private SessionManager sessionManager;
        /// <summary>
        /// Supplies the answer or session code that Attach sends to the session manager.
        /// </summary>
        private IAnswerSubmitter answerSubmitter;
        /// <summary>
        /// Set by Attach, set to null by Disconnect and read once per event by OnResponseReceived;
        /// all three are Synchronized, so they lock on this instance and do not interleave.
        /// </summary>
        private ISyncVisitor channel;

        #endregion

        #region Constructors and Initialization

        /// <summary>
        /// Setup all the members and subscribe to received responses.
        /// </summary>
        public void Close()
        {
            // Each call replaces all four members, so the handler below is subscribed to the newly
            // created manager.
            responseSession = ServiceLocator.Create2<IResponseSession>();
            sessionManager = responseSession.Options;
            // After this, every response the manager raises reaches OnResponseReceived, even
            // before a channel is attached; those early responses are logged and dropped.
            sessionManager.ResponseReceived += new SessionManager.ResponseReceivedHandler(OnResponseReceived);
            answerSubmitter = ServiceLocator.Create2<IAnswerSubmitter>();
        }

        /// <summary>
        /// Attaches the channel that stores the received responses and submits the current answer
        /// or session code when the session manager is running.
        /// </summary>
        /// <param name="aSession">Channel which stores the responses.</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Attach(ISyncVisitor aSession)
        {
            // The channel is stored before the running check, so it is kept even when the manager
            // is not running yet.
            if (aSession == null) {
                throw new ArgumentNullException("aSession");
            }
            channel = aSession;
            if (sessionManager.IsRunning) {
                // A valid submitter sends the full answer definition; otherwise AnswerText is sent
                // as a session code to confirm.
                if (answerSubmitter.IsValid) {
                    sessionManager.SubmitAnswer(answerSubmitter.AnswerText, answerSubmitter.Choices, answerSubmitter.BulletStyle.Value, answerSubmitter.AllowMultiple, answerSubmitter.MaxLength, answerSubmitter.IsRequired);
                    return;
                }
                sessionManager.ConfirmSessionCode(answerSubmitter.AnswerText);
                return;
            }
            log.Debug("We are not ready yet!");
        }

        /// <summary>
        /// Release the channel.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Disconnect()
        {
            // The channel is cleared whether or not the manager is running.
            if (sessionManager.IsRunning) {
                sessionManager.PollSessionData();
            } else {
                log.Debug("Session manager is not running, nothing to disconnect.");
            }
            channel = null;
        }

        /// <summary>
        /// Nothing is buffered here.
        /// </summary>
        public void Flush()
        {
        }
        #endregion

        #region Response Handling

        /// <summary>
        /// Called when a response is received; the response is handed to the channel to be stored.
        /// </summary>
        /// <param name="responseDTO">ResponseDTO</param>
        /// <param name="dateReceived">Date responses was received</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void OnResponseReceived(ResponseDTO responseDTO, DateTime dateReceived)
        {
            // Computed once so that every log message below, including those inside the posted
            // work, shows the same joined part values; null parts give an empty string.
            string partValues = responseDTO.ResponseParts == null ? string.Empty : ByteFormatter.JoinValues(responseDTO.ResponseParts, GetPartValue);
            log.Debug("Received response. {'DeviceID':'" + responseDTO.DeviceId + "'; 'DeviceType':'FENROTOR'; 'ResponsePartsCount':'" + (responseDTO.ResponseParts == null ? 0 : responseDTO.ResponseParts.Count) + "'; 'SolutionCode':'" + partValues + "'; 'DateReceived':'" + dateReceived + "'; 'EventTime':'" + responseDTO.Time);

            // The channel is read once here; the posted work uses this same instance, so a
            // later Disconnect does not affect it.
            ISyncVisitor channel = this.channel;
            // With no attached channel the response is only logged, so responses arriving before
            // Attach or after Disconnect are lost.
            if (channel == null)
            {
                log.Error("Not registered to receive events!  The responses received here are received across UDP.{'DeviceID':'" + responseDTO.DeviceId + "'; 'DeviceType':'FENROTOR'; 'SolutionCode':'" + partValues + "'; 'DateReceived':'" + dateReceived + "'; 'EventTime':'" + responseDTO.Time);
                return;
            }

            // The work runs through the channel's Post rather than inline, so the checks below see
            // the channel's state at the time the work runs.
            channel.Post(() =>
            {
                if (channel.IsClosed) {
                    log.Error("Session is closed, response ignored. {'DeviceID':'" + responseDTO.DeviceId + "'; 'DeviceType':'FENROTOR'; 'SolutionCode':'" + partValues + "'; 'DateReceived':'" + dateReceived + "'; 'EventTime':'" + responseDTO.Time);
                    return;
                }

                // Ensure that the session start has been created if it has not.
                channel.EnsureSessionStart(responseDTO.DeviceId);

                // Event times are offsets in seconds from the session date. With a session date of
                // 10:00:00 and Time 90, the response time is 10:01:30.
                DateTime responseTime = channel.CurrentSessionDate.Value.AddSeconds(responseDTO.Time);
                // Captured before the response is written, so it still marks a device that is new
                // to the session when the respondent update is decided below.
                bool notInSession = !channel.DeviceInSession(responseDTO.DeviceId);

                // An empty event from an unknown device is dropped. The same event from a known
                // device advances its session instead. Only events with parts go on to build a
                // response.
                if (notInSession) {
                    if (responseDTO.ResponseParts == null || responseDTO.ResponseParts.Count == 0) {
                        log.Error("Session time not advanced from device id. {'DeviceID':'" + responseDTO.DeviceId + "'; 'DateReceived':'" + dateReceived + "'; 'EventTime':'" + responseDTO.Time);
                        return;
                    }
                } else if (responseDTO.ResponseParts == null || responseDTO.ResponseParts.Count == 0) {
                    // No responses then we have a time event.
                    channel.AdvanceSession(responseDTO.DeviceId);
                    log.Debug("Advanced time in session. {'DeviceID':'" + responseDTO.DeviceId + "'; 'DateReceived':'" + dateReceived + "'; 'EventTime':'" + responseDTO.Time);
                    return;
                }

                ResponseType response = ResponseHelper.CreateResponse(responseDTO.DeviceId, responseTime.Ticks);
                // Each part gets its own time from its own offset, on the same session date as the
                // response.
                foreach (ResponsePartDTO part in responseDTO.ResponseParts) {
                    DateTime partTime = channel.CurrentSessionDate.Value.AddSeconds(part.Time);
                    ResponsePartType responsePart;
                    // An integer value takes priority over a string value, matching GetPartValue.
                    if (part.IntValue.HasValue) {
                        responsePart = ResponseHelper.CreateIntPart(part.IntValue.Value, partTime.Ticks);
                    } else if (part.StringValue != null) {
                        responsePart = ResponseHelper.CreateStringPart(part.StringValue, partTime.Ticks);
                    } else {
                        log.Error("Response part has no IntValue or StringValue!  DeviceID = '" + response.ID + "'; 'DateReceived':'" + dateReceived + "'; 'EventTime':'" + responseDTO.Time + "'; currentSessionDate = '" + channel.CurrentSessionDate);
                        // One part with neither value abandons the whole response, including parts
                        // already added, so nothing is logged or published for it.
                        return;
                    }
                    ResponseHelper.AddPart(responsePart, response);
                }

                // Publishing and the respondent update happen only when LogResponse reports
                // success.
                if (channel.LogResponse(response)) {
                    channel.PublishResponse(response);
                    log.Debug("Wrote response to session. {'ResponseID':'" + response.ID + "'; 'DeviceType':'FENROTOR'; 'SolutionCode':'" + partValues + "'; 'DateReceived':'" + dateReceived + "'; 'EventTime':'" + responseDTO.Time + "'; 'NewRespondent':'" + notInSession);
                    SessionConfig settings = channel.Config;
                    // Respondent details are copied only for a device seen for the first time, and
                    // only when the session config is not read-only.
                    if (notInSession && !settings.IsReadOnly) {
                        UpdateRespondent(response, channel);
                    }
                    return;
                }
                log.Error("Failed to write response to session. {'ResponseID':'" + response.ID + "'; 'DeviceType':'FENROTOR'; 'SolutionCode':'" + partValues + "'; 'DateReceived':'" + dateReceived + "'; 'EventTime':'" + responseDTO.Time + "'; currentSessionDate = '" + channel.CurrentSessionDate);
            });
        }

        /// <summary>
        /// Copies the respondent details known for the responding device into the session
        /// where the session does not have them yet.
        /// </summary>
        /// <param name="response">The response written to the session.</param>
        /// <param name="aChannel">The channel holding the session.</param>
        private void UpdateRespondent(ResponseType response, ISyncVisitor aChannel)
        {
            // The response ID holds the device ID that was passed to CreateResponse, so parsing it
            // recovers the responding device.
            string id = response.ID;
            DeviceId deviceId = DeviceId.Parse(id);
            ConnectionInfo respondent = sessionManager.GetConnectionInfo(deviceId);
            if (respondent == null) {
                // Missing connection info is treated as an error, unlike missing details, which
                // simply end the method below.
                throw new Exception("No connection information found for device " + deviceId.Id);
            }
            // If the connection has no first name, last name or user ID, there is nothing to copy
            // and the session is left untouched.
            bool hasDetails = respondent.FirstName != null || respondent.LastName != null || respondent.UserId != null;
            if (!hasDetails) {
                return;
            }
            SessionBase session = aChannel.Config.Session;
            RespondentType target = session.FindRespondent(deviceId.Id);
            if (target == null) {
                throw new Exception("Respondent '" + deviceId.Id + "' was not found in the session.");
            }
            ((ContextWrapper<ORSession>)session).Modify(new Callback<ORSession>(orSession =>
            {
                RespondentHeadersType headers = orSession.RespondentList.RespondentHeaders;
                // Each field is filled only when the session's value is null, so existing details
                // are never overwritten; the header column is ensured first so that the field has
                // a column.
                if (respondent.LastName != null && target.LastName == null) {
                    RespondentHeaderHelper.EnsureHeader(RespondentHeaderField.LastName, headers);
                    target.LastName = respondent.LastName;
                }
                if (respondent.FirstName != null && target.FirstName == null) {
                    RespondentHeaderHelper.EnsureHeader(RespondentHeaderField.FirstName, headers);
                    target.FirstName = respondent.FirstName;
                }
                if (respondent.UserId != null && target.UserID == null) {
                    RespondentHeaderHelper.EnsureHeader(RespondentHeaderField.UserID, headers);
                    target.UserID = respondent.UserId;
                }
            }));
        }

        /// <summary>
        /// Value of a response part for logging.
        /// </summary>
        private static object GetPartValue(ResponsePartDTO part)
        {
            // Used as the value selector when joining part values for log text; a part with
            // neither value shows as an empty string.
            if (part.IntValue.HasValue) {
                return part.IntValue.Value;
            }
            if (part.StringValue != null) {
                return part.StringValue;
            }
            return string.Empty;
        }
        #endregion 

        #region Getters and Setters

        /// <summary>
        /// Get the address for this instance.
        /// </summary>
        public string Address
        {
            get
            {
                // The address is always the provider name constant used for registration.
                return ProviderName;
            }
        }
        #endregion
    }
}
