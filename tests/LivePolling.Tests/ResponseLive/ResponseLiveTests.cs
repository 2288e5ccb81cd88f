using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using Analysis;
using App.Reporting;
using SelnoNia.Application_Core;
using SelnoNia.Application_Core.XML.Binding;
using global::ResponseLive;
using SelnoNia.Desktop_Core.Module.ResponseLive;
using SelnoNia.ORBackend.DTO.ResponseLive.Session;
using SelnoNia.ResponseLive.Message;
using SelnoNia.ResponseLive.Service;
using Xunit;

namespace LivePolling.Tests.ResponseLive
{
    /// <summary>
    /// The Response Live client (ClientHelper's channel, SessionManager, ResponseLiveSessionClient)
    /// against the stand-in service started here on 127.0.0.1; the phones act through the
    /// stand-in's console commands.
    /// </summary>
    public class ResponseLiveTests : IDisposable, IEventBus, ISessionSource
    {
        private readonly StringWriter serviceLog = new StringWriter();
        private readonly ResponseLiveService service;
        private readonly string settingsFile = Path.Combine(Path.GetTempPath(), "responselive-" + Guid.NewGuid().ToString("N") + ".xml");
        private readonly ServiceHost host;
        private readonly Commands phones;
        private readonly IResponseLiveService channel;
        private readonly TickInvoker invoker = new TickInvoker();
        private readonly SessionManager manager = new SessionManager();

        public ResponseLiveTests()
        {
            service = new ResponseLiveService(serviceLog);
            service.AddUser("ann", "secret");
            host = global::ResponseLive.Program.Open(service, FreePort());
            phones = new Commands(service);
            channel = ClientHelper.CreateChannel<IResponseLiveService>(host.BaseAddresses[0].ToString(), TimeSpan.FromSeconds(10));
            ServiceLocator.Register<IInvoker>(invoker);
            manager.InitializePolling();
        }

        public void Dispose()
        {
            manager.StopSession();
            ((ICommunicationObject)channel).Abort();
            host.Close();
            File.Delete(settingsFile);
        }

        [Fact]
        public void LoginRefusesAWrongPasswordThenAsksForTheTermsAndLogsOutUntilTheyAreAccepted()
        {
            TermsPage terms = new TermsPage();
            ResponseLiveSession session = StartResponseLiveSession(terms);
            string address = host.BaseAddresses[0].ToString();

            Assert.Equal(SyncState.Queued, session.Respond(address, "ann", "wrong", ResponseOptions.AppOnly, false, false, false, false));
            Assert.False(session.IsActive);
            Assert.False(terms.IsOpen);
            // The reachable server is kept in the settings file although the login failed (E.13).
            Assert.Equal(address, LoadSettings().GetString(DefaultSettings.ColorKey));

            Assert.Equal(SyncState.Cancelled, session.Respond(address, "ann", "secret", ResponseOptions.AppOnly, false, false, false, false));
            Assert.True(terms.IsOpen);
            Assert.Contains("ann logged out", serviceLog.ToString());
            Assert.False(session.IsLive || session.IsActive);

            terms.Accept.Press();
            Assert.True(terms.IsOpen);
            terms.Agree.Checked = true;
            terms.Accept.Press();
            Assert.False(terms.IsOpen);
            Assert.Contains("ann", LoadSettings().GetString(DefaultSettings.CaptionKey).Split(';'));
        }

        [Fact]
        public void LoginAcceptsOnlyAKnownUser()
        {
            Assert.False(Login("bob", "secret").LoginInfo.Success);
            Assert.False(Login("ann", "wrong").LoginInfo.Success);
            Assert.True(Login("ann", "secret").LoginInfo.Success);
        }

        [Fact]
        public void AnswersFromPhonesArriveAsResponsesInTheRunningPoll()
        {
            ResponseLiveSession live = StartResponseLiveSession(new TermsPage());
            // The login stops before the session (see the test above), so it is started here.
            Assert.True(live.Options.StartSession(channel, Login("ann", "secret").LoginInfo.UserTicket, ResponseOptions.AppOnly, true, false, false));
            ServiceLocator.Register<IResponseSession>(live);
            ShownQuestion question = new ShownQuestion();
            question.Submit("Colour?", new[] { "Red", "Blue", "Green" }, AnswerBulletStyleDTO.ppBulletAlphaUCParenRight, false, 1, false);
            ServiceLocator.Register<IAnswerSubmitter>(question);
            ServiceLocator.Register<ISessionSource>(this);
            ChannelManager polls = new ChannelManager();
            polls.Close();
            Assert.Equal("ok", phones.Execute("connect " + live.Locale + " phone1"));
            Assert.Equal("ok", phones.Execute("connect " + live.Locale + " phone2"));

            StoredSession session = new StoredSession(new SessionContext(string.Empty, string.Empty, TimeZoneInfo.Local));
            QuestionConfig config = new QuestionConfig(QuestionTypeEnum.MultipleChoice, false, 3, 1, false, DefaultAnswerOption.None, false, -1);
            List<string> received = new List<string>();
            ISyncVisitor poll = polls.Attach(new SessionConfig(config, 10000, ResponseDenominatorOption.FromEnum(ResponseDenominator.Responses), 0, true, session),
                null, null, (sender, e) => received.Add(e.ResponseKind.ID), null, null, null);
            Assert.Contains("polling", service.Describe());
            Assert.Equal("ok", phones.Execute("answer phone1 3"));
            TickUntil(() => received.Count == 1);
            Assert.Equal("ok", phones.Execute("answer phone2 1"));
            // Stopping the poll fetches the answers still at the service.
            polls.Detach();
            Assert.DoesNotContain("polling", service.Describe());
            Assert.Equal(new[] { "phone1", "phone2" }, received);
            Assert.Equal(new[] { 1, 0, 1 }, poll.GetSelectedIndexes(true));
            Assert.Equal(2, live.RetryCount);
        }

        [Fact]
        public void StartedSessionGetsACodeThatPhonesJoin()
        {
            StartSession();
            Assert.Matches("^[0-9]{6}$", manager.SessionCode);
            List<ConnectionInfo> connected = new List<ConnectionInfo>();
            manager.DeviceConnected += connected.Add;

            Assert.Equal("ok", phones.Execute("connect " + manager.SessionCode + " phone1 android"));

            TickUntil(() => connected.Count == 1);
            Assert.Equal("phone1", connected[0].DeviceId.Value);
            Assert.Equal("android", connected[0].HardwareVersion);
            Assert.Equal(1, manager.ConnectedDeviceCount);
        }

        [Fact]
        public void AnswerFromAPhoneArrivesAsResponseAndItsLeavingIsSeen()
        {
            StartSession();
            phones.Execute("connect " + manager.SessionCode + " phone1");
            List<ResponseDTO> responses = new List<ResponseDTO>();
            manager.ResponseReceived += (response, time) => responses.Add(response);
            List<ConnectionInfo> disconnected = new List<ConnectionInfo>();
            manager.DeviceDisconnected += disconnected.Add;

            manager.SubmitAnswer("Colour?", new[] { "Red", "Blue" }, AnswerBulletStyleDTO.ppBulletAlphaUCParenRight, false, 1, false);
            Assert.Equal("ok", phones.Execute("answer phone1 2"));
            TickUntil(() => responses.Count == 1);
            phones.Execute("disconnect phone1");
            manager.PollSessionData();
            TickUntil(() => disconnected.Count == 1);

            Assert.Equal("phone1", responses[0].DeviceId);
            Assert.Equal(2, responses[0].ResponseParts[0].IntValue);
            Assert.Equal(0, manager.ConnectedDeviceCount);
        }

        [Fact]
        public void ResultsReachThePhonesAndClosingLeavesThemIdle()
        {
            StartSession();

            manager.SubmitValuedAnswer("Colour?", new[] { "Red", "Blue" }, new[] { 3, 1 }, 4, AnswerBulletStyleDTO.ppBulletAlphaUCParenRight, ResultValueFormatDTO.Percent);
            Assert.Contains("A) Red: 75%", service.Describe());

            manager.CloseSession();
            Assert.EndsWith("they show: idle", service.Describe());
        }

        [Fact]
        public void SessionClosedByTheServiceIsReportedAsSessionError()
        {
            StartSession();
            List<ErrorCategory> errors = new List<ErrorCategory>();
            manager.SessionError += errors.Add;

            phones.Execute("close " + manager.SessionCode);

            TickUntil(() => errors.Count == 1);
            Assert.Equal(ErrorCategory.Unknown, errors[0]);
        }

        [Fact]
        public void SmsSessionIsRefusedWithTheLicenceFault()
        {
            long ticket = Login("ann", "secret").LoginInfo.UserTicket;

            Assert.Throws<FaultException<LicenseDoesNotIncludeSmsFailureDTO>>(
                () => manager.StartSession(channel, ticket, ResponseOptions.All, true, false, false));
            Assert.False(manager.IsRunning);
        }

        /// <summary>
        /// The Response Live session as the program starts it, over a settings store of its own.
        /// Its events go to this test: the program's bus refuses their names, which read blank.
        /// </summary>
        private ResponseLiveSession StartResponseLiveSession(TermsPage terms)
        {
            ServiceLocator.Register<IConfigStore>(LoadSettings());
            ServiceLocator.Register<IEventBus>(this);
            ServiceLocator.Register<IDeviceSettings>(terms);
            ResponseLiveSession session = new ResponseLiveSession();
            session.Start();
            return session;
        }

        private PersistentSettings LoadSettings()
        {
            PersistentSettings settings = new PersistentSettings();
            settings.Load(settingsFile, DefaultSettings.Defaults);
            return settings;
        }

        public IList<IChannel> GetSessions()
        {
            return new List<IChannel> { new ResponseLiveProvider() };
        }

        public string SourceName { get { return "Response Live"; } }

        private LoginResponse Login(string user, string password)
        {
            LoginRequest request = new LoginRequest();
            request.Credentials = ClientHelper.CreateEncryptedUserAndPassword(user, password);
            return channel.Login(request);
        }

        private void StartSession()
        {
            long ticket = Login("ann", "secret").LoginInfo.UserTicket;
            Assert.True(manager.StartSession(channel, ticket, ResponseOptions.AppOnly, true, false, false));
        }

        private void TickUntil(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(100);
                invoker.Tick();
            }
        }

        public void Initialize() { }
        public void Publish<T>(string name, object sender, T args) where T : EventArgs { }
        public void Dispatch<T>(string name, object sender, T args) where T : EventArgs { }
        public void Subscribe<T>(string name, EventHandler<T> handler) where T : EventArgs { }
        public void Unsubscribe<T>(string name, EventHandler<T> handler) where T : EventArgs { }

        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
