// Stand-in for the Response Live cloud service (not the real service). It implements the
// program's own contract IResponseLiveService in memory: users given to it, their logins, the
// sessions they open, the phones a person connects to a session from the console and the answers
// they send. The program reaches it through the server address typed in its login view.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using App.Reporting;
using SelnoNia.ORBackend.DTO.ResponseLive.Session;
using SelnoNia.ORBackend.DTO.ResponseLive.User;
using SelnoNia.ResponseLive.Message;
using SelnoNia.ResponseLive.Service;

namespace ResponseLive
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class ResponseLiveService : IResponseLiveService
    {
        private readonly object sync = new object();
        private readonly TextWriter output;
        private readonly Random random = new Random();
        private readonly Dictionary<string, string> passwords = new Dictionary<string, string>();
        private readonly Dictionary<long, string> loggedIn = new Dictionary<long, string>();
        private readonly List<LiveSession> sessions = new List<LiveSession>();
        private long lastTicket;

        /// <param name="output">Where the service tells what happens and what the phones show.</param>
        public ResponseLiveService(TextWriter output)
        {
            this.output = TextWriter.Synchronized(output);
            lastTicket = random.Next(1000, 1000000);
        }

        #region The console's side: users and phones

        public void AddUser(string name, string password)
        {
            lock (sync)
            {
                passwords[name] = password;
            }
            output.WriteLine("user " + name + " can log in");
        }

        /// <summary>
        /// A phone joins the session whose code its participant typed.
        /// </summary>
        public void ConnectDevice(string sessionCode, string deviceId, string hardware)
        {
            lock (sync)
            {
                LiveSession session = sessions.FirstOrDefault(s => s.Code == sessionCode && !s.Closed);
                if (session == null)
                {
                    throw new InvalidOperationException("no open session has the code " + sessionCode);
                }
                if (FindDeviceSession(deviceId) != null)
                {
                    throw new InvalidOperationException(deviceId + " is already connected");
                }
                DeviceDTO device = new DeviceDTO();
                device.DeviceId = deviceId;
                device.DeviceInfo = string.Join(ClientHelper.FieldSeparator.ToString(), deviceId, hardware, string.Empty);
                device.Licensed = true;
                session.Devices.Add(deviceId, device);
                session.Pending.DeviceConnectionEvents.Add(ConnectionEvent(session, device, DeviceConnectionEventCodeDTO.CONNECTED));
                output.WriteLine(deviceId + " connected to session " + session.Code + "; it shows: " + session.Screen);
            }
        }

        public void DisconnectDevice(string deviceId)
        {
            lock (sync)
            {
                LiveSession session = FindDeviceSession(deviceId);
                if (session == null)
                {
                    throw new InvalidOperationException(deviceId + " is not connected");
                }
                DeviceDTO device = session.Devices[deviceId];
                session.Devices.Remove(deviceId);
                session.Pending.DeviceConnectionEvents.Add(ConnectionEvent(session, device, DeviceConnectionEventCodeDTO.DISCONNECTED));
                output.WriteLine(deviceId + " left session " + session.Code);
            }
        }

        /// <summary>
        /// A phone answers the question its session polls: numbers of choices (from 1) for a
        /// multiple choice question, one text for a text question.
        /// </summary>
        public void SendAnswer(string deviceId, string[] values)
        {
            lock (sync)
            {
                LiveSession session = FindDeviceSession(deviceId);
                if (session == null)
                {
                    throw new InvalidOperationException(deviceId + " is not connected");
                }
                if (!session.Polling || session.Question == null)
                {
                    throw new InvalidOperationException("session " + session.Code + " is not polling a question");
                }
                double time = session.SecondsSinceStart;
                ResponseDTO response = new ResponseDTO();
                response.DeviceId = deviceId;
                response.Channel = ResponseChannelDTO.ANSWER;
                response.Time = time;
                response.ResponseParts = new List<ResponsePartDTO>();
                if (session.Question.MultipleChoice == null)
                {
                    ResponsePartDTO part = new ResponsePartDTO();
                    part.StringValue = string.Join(" ", values);
                    part.Time = time;
                    response.ResponseParts.Add(part);
                }
                else
                {
                    foreach (int choice in ReadChoices(session.Question, values))
                    {
                        ResponsePartDTO part = new ResponsePartDTO();
                        part.IntValue = choice;
                        part.Time = time;
                        response.ResponseParts.Add(part);
                    }
                }
                session.Pending.Responses.Add(response);
                output.WriteLine(deviceId + " answered " + string.Join(" ", values) + " in session " + session.Code);
            }
        }

        /// <summary>
        /// The service ends a session; the program learns it at its next fetch.
        /// </summary>
        public void CloseSession(string sessionCode)
        {
            lock (sync)
            {
                LiveSession session = sessions.FirstOrDefault(s => s.Code == sessionCode && !s.Closed);
                if (session == null)
                {
                    throw new InvalidOperationException("no open session has the code " + sessionCode);
                }
                session.Closed = true;
                output.WriteLine("session " + sessionCode + " closed");
            }
        }

        public string Describe()
        {
            lock (sync)
            {
                if (sessions.Count == 0)
                {
                    return "no sessions";
                }
                return string.Join(Environment.NewLine, sessions.Select(s => "session " + s.Code + " of " + s.Owner
                    + (s.Closed ? ", closed" : "") + (s.Polling ? ", polling" : "")
                    + ", phones: " + (s.Devices.Count == 0 ? "none" : string.Join(" ", s.Devices.Keys))
                    + ", they show: " + s.Screen));
            }
        }

        #endregion

        #region IResponseLiveService

        public SuccessResponse Ping(PingRequest request)
        {
            return new SuccessResponse();
        }

        public CheckVersionResponse CheckVersion(CheckVersionRequest request)
        {
            CheckVersionResponse response = new CheckVersionResponse();
            response.Success = typeof(IResponseLiveService).Assembly.GetName().Version.ToString() == request.Version;
            return response;
        }

        public LoginResponse Login(LoginRequest request)
        {
            LoginResponse response = new LoginResponse();
            response.LoginInfo = new LoginInfoDTO();
            string credentials;
            try
            {
                credentials = ClientHelper.Decrypt(request.Credentials);
            }
            catch (Exception)
            {
                output.WriteLine("login refused: unreadable credentials");
                return response;
            }
            int separator = credentials.IndexOf(ClientHelper.FieldSeparator);
            string name = separator < 0 ? credentials : credentials.Substring(0, separator);
            string password = separator < 0 ? null : credentials.Substring(separator + 1);
            lock (sync)
            {
                string known;
                if (!passwords.TryGetValue(name, out known) || known != password)
                {
                    output.WriteLine("login refused for " + name);
                    return response;
                }
                long ticket = ++lastTicket;
                loggedIn[ticket] = name;
                response.LoginInfo.Success = true;
                response.LoginInfo.FirstName = name;
                response.LoginInfo.LastName = string.Empty;
                response.LoginInfo.UserTicket = ticket;
            }
            output.WriteLine(name + " logged in");
            return response;
        }

        public SuccessResponse Logout(LogoutRequest request)
        {
            lock (sync)
            {
                string name;
                if (loggedIn.TryGetValue(request.UserTicket, out name))
                {
                    loggedIn.Remove(request.UserTicket);
                    output.WriteLine(name + " logged out");
                }
            }
            return new SuccessResponse();
        }

        public CreateSessionResponse CreateSessionOrReconnect(CreateSessionRequest request)
        {
            lock (sync)
            {
                string owner = User(request.UserTicket);
                if (request.UseCustomSessionCode)
                {
                    throw new FaultException<NoCustomSessionCodeFailureDTO>(new NoCustomSessionCodeFailureDTO(), "The user has no custom session code");
                }
                if ((request.SessionAttributes & SessionAttributesDTO.SMS) != 0)
                {
                    throw new FaultException<LicenseDoesNotIncludeSmsFailureDTO>(new LicenseDoesNotIncludeSmsFailureDTO(), "This service answers by app only, not by SMS");
                }
                LiveSession session = sessions.FirstOrDefault(s => s.Owner == owner && !s.Closed);
                if (session == null)
                {
                    string code;
                    do
                    {
                        code = random.Next(100000, 1000000).ToString();
                    } while (sessions.Any(s => s.Code == code));
                    session = new LiveSession(code, ++lastTicket, owner, request.SessionAttributes);
                    sessions.Add(session);
                    output.WriteLine("session " + code + " opened for " + owner + " (" + request.SessionAttributes + ")");
                }
                else
                {
                    session.ClearPending();
                    output.WriteLine(owner + " reconnected to session " + session.Code);
                }
                CreateSessionResponse response = new CreateSessionResponse();
                response.SessionCode = session.Code;
                response.SessionTicket = session.Ticket;
                return response;
            }
        }

        public GetSessionConnectionsResponse GetSessionConnections(GetSessionConnectionsRequest request)
        {
            lock (sync)
            {
                GetSessionConnectionsResponse response = new GetSessionConnectionsResponse();
                response.SessionConnections = new SessionConnectionsDTO();
                response.SessionConnections.ConnectedDevices = Session(request).Devices.Values.ToList();
                return response;
            }
        }

        public GetSessionSmsDevicesResponse GetSessionSmsDevices(GetSessionSmsDevicesRequest request)
        {
            lock (sync)
            {
                Session(request);
                GetSessionSmsDevicesResponse response = new GetSessionSmsDevicesResponse();
                response.SessionSmsDevices = new SessionSmsDevicesDTO();
                response.SessionSmsDevices.SmsDevices = new List<DeviceDTO>();
                return response;
            }
        }

        public GetSessionDataResponse GetSessionData(GetSessionDataRequest request)
        {
            lock (sync)
            {
                GetSessionDataResponse response = new GetSessionDataResponse();
                response.SessionData = Session(request).TakePending();
                return response;
            }
        }

        public SuccessResponse SetSessionQuestion(SetSessionQuestionRequest request)
        {
            lock (sync)
            {
                LiveSession session = Session(request);
                QuestionDTO question = request.Question;
                session.Question = question;
                session.Polling = false;
                string screen = question.Title;
                if (question.MultipleChoice != null && question.MultipleChoice.Answers != null)
                {
                    string[] answers = question.MultipleChoice.Answers;
                    for (int i = 0; i < answers.Length; i++)
                    {
                        screen += Environment.NewLine + "    " + Bullet(question.MultipleChoice.AnswerBulletStyle, i) + " " + answers[i];
                    }
                }
                else
                {
                    screen += Environment.NewLine + "    (text answer)";
                }
                session.Screen = screen;
                output.WriteLine("session " + session.Code + ": the phones show the question " + screen);
            }
            return new SuccessResponse();
        }

        public SuccessResponse StartPolling(StartPollingRequest request)
        {
            lock (sync)
            {
                LiveSession session = Session(request);
                session.Polling = true;
                output.WriteLine("session " + session.Code + ": polling, phones may answer");
            }
            return new SuccessResponse();
        }

        public StopPollingResponse StopPolling(StopPollingRequest request)
        {
            lock (sync)
            {
                LiveSession session = Session(request);
                session.Polling = false;
                output.WriteLine("session " + session.Code + ": polling stopped");
                StopPollingResponse response = new StopPollingResponse();
                response.SessionData = session.TakePending();
                return response;
            }
        }

        public SuccessResponse DisplayQuestionResult(DisplayQuestionResultRequest request)
        {
            lock (sync)
            {
                LiveSession session = Session(request);
                bool percent = request.ResultValueFormat.ToString().StartsWith("Percent");
                string screen = request.Title;
                for (int i = 0; i < request.Answers.Length; i++)
                {
                    double value = i < request.AnswerResults.Length ? request.AnswerResults[i] : 0;
                    string shown = !percent ? value.ToString()
                        : (request.ResultDenominator == 0 ? 0 : value * 100 / request.ResultDenominator).ToString("0.#") + "%";
                    screen += Environment.NewLine + "    " + Bullet(request.AnswerBulletStyle, i) + " " + request.Answers[i] + ": " + shown;
                }
                session.Screen = screen;
                output.WriteLine("session " + session.Code + ": the phones show the results " + screen);
            }
            return new SuccessResponse();
        }

        public SuccessResponse DisplayWelcomeMessage(DisplayWelcomeMessageRequest request)
        {
            lock (sync)
            {
                LiveSession session = Session(request);
                session.Question = null;
                session.Polling = false;
                session.Screen = "welcome";
                output.WriteLine("session " + session.Code + ": the phones show the welcome screen");
            }
            return new SuccessResponse();
        }

        public SuccessResponse SetSessionIdle(SetSessionIdleRequest request)
        {
            lock (sync)
            {
                LiveSession session = Session(request);
                session.Question = null;
                session.Polling = false;
                session.Screen = "idle";
                output.WriteLine("session " + session.Code + ": idle, the phones show no question");
            }
            return new SuccessResponse();
        }

        #endregion

        #region Checks

        private string User(long userTicket)
        {
            string name;
            if (!loggedIn.TryGetValue(userTicket, out name))
            {
                throw new FaultException<AuthenticationFailureDTO>(new AuthenticationFailureDTO(), "Unknown or logged out user ticket");
            }
            return name;
        }

        /// <summary>
        /// The open session of the request's user with its ticket, and with its code where the
        /// request names one.
        /// </summary>
        private LiveSession Session(ISessionRequest request)
        {
            string owner = User(request.UserTicket);
            LiveSession session = sessions.FirstOrDefault(s => s.Ticket == request.SessionTicket && s.Owner == owner && !s.Closed);
            if (session == null || (request.SessionId != null && request.SessionId != session.Code))
            {
                throw new FaultException<SessionClosedFailureDTO>(new SessionClosedFailureDTO(), "No such open session");
            }
            return session;
        }

        private LiveSession FindDeviceSession(string deviceId)
        {
            return sessions.FirstOrDefault(s => !s.Closed && s.Devices.ContainsKey(deviceId));
        }

        private static DeviceConnectionEventDTO ConnectionEvent(LiveSession session, DeviceDTO device, DeviceConnectionEventCodeDTO code)
        {
            DeviceConnectionEventDTO connectionEvent = new DeviceConnectionEventDTO();
            connectionEvent.Device = device;
            connectionEvent.EventCode = code;
            connectionEvent.SecurityToken = device.DeviceId + ClientHelper.FieldSeparator + session.Code;
            return connectionEvent;
        }

        /// <summary>
        /// The choice numbers of a multiple choice answer, each between 1 and the number of
        /// answers; one unless the question allows more, repeated only where it allows duplicates.
        /// </summary>
        private static List<int> ReadChoices(QuestionDTO question, string[] values)
        {
            MultipleChoiceDTO choices = question.MultipleChoice;
            int allowed = question.QuestionType == 2 ? choices.MultipleResponses : 1;
            if (values.Length == 0 || values.Length > allowed)
            {
                throw new InvalidOperationException("the question takes 1 to " + allowed + " choices");
            }
            List<int> result = new List<int>();
            foreach (string value in values)
            {
                int choice;
                if (!int.TryParse(value, out choice) || choice < 1 || choice > choices.Answers.Length)
                {
                    throw new InvalidOperationException("a choice is a number from 1 to " + choices.Answers.Length);
                }
                if (result.Contains(choice) && !choices.DuplicatesAllowed)
                {
                    throw new InvalidOperationException("the question takes each choice once");
                }
                result.Add(choice);
            }
            return result;
        }

        /// <summary>
        /// The label of answer i in the bullet style: "A)", "b.", "3)" and so on.
        /// </summary>
        private static string Bullet(AnswerBulletStyleDTO style, int i)
        {
            string name = style.ToString();
            string number = name.Contains("AlphaUC") ? ((char)('A' + i)).ToString()
                : name.Contains("AlphaLC") ? ((char)('a' + i)).ToString()
                : (i + 1).ToString();
            return number + (name.EndsWith("ParenRight") ? ")" : ".");
        }

        #endregion
    }
}
