using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using Analysis;
using App.Reporting;
using LivePolling.Tests.Presentation004;
using Presentation;
using SelnoNia.Application_Core;
using SelnoNia.Application_Core.XML.Binding;
using SelnoNia.Desktop_Core;
using SelnoNia.Desktop_Core.Module.ResponseLive;
using SelnoNia.Desktop_Core.UI;
using SelnoNia.ORBackend.DTO.ResponseLive.Session;
using SelnoNia.ResponseLive.Message;
using SelnoNia.ResponseLive.Service;
using Xunit;

namespace LivePolling.Tests.ResponseLive
{
    /// <summary>
    /// What the program shows of a Response Live session, started at the stand-in service here: the
    /// live poll's question and results on the phones (004's QuestionWidget as IAnswerSubmitter,
    /// ResponsePublisher), and the connection status window (ConnectionStatusMonitor). The login
    /// stops at hidden strings (see ResponseLiveTests), so the session is started directly.
    /// </summary>
    [Collection("Presentation004")]
    public class PresentationJoinTests : IDisposable, ISessionSource, IEventBus
    {
        private readonly StringWriter serviceLog = new StringWriter();
        private readonly global::ResponseLive.ResponseLiveService service;
        private readonly ServiceHost host;
        private readonly IResponseLiveService channel;
        private readonly string settingsFile = Path.Combine(Path.GetTempPath(), "joins-" + Guid.NewGuid().ToString("N") + ".xml");
        private ResponseLiveSession live;

        public PresentationJoinTests()
        {
            service = new global::ResponseLive.ResponseLiveService(serviceLog);
            service.AddUser("ann", "secret");
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            host = global::ResponseLive.Program.Open(service, port);
            channel = ClientHelper.CreateChannel<IResponseLiveService>(host.BaseAddresses[0].ToString(), TimeSpan.FromSeconds(10));
        }

        public void Dispose()
        {
            if (live != null)
                live.Options.StopSession();
            ((ICommunicationObject)channel).Abort();
            host.Close();
            File.Delete(settingsFile);
        }

        /// <summary>
        /// The program's Response Live session, with a session running at the stand-in.
        /// </summary>
        private void StartSession()
        {
            // Under Mono a call to the service from a thread that holds the windows'
            // synchronization context now and then waits for its time-out; the calls below and the
            // poll's are made without one.
            SynchronizationContext.SetSynchronizationContext(null);
            PersistentSettings settings = new PersistentSettings();
            settings.Load(settingsFile, DefaultSettings.Defaults);
            ServiceLocator.Register<IConfigStore>(settings);
            ServiceLocator.Register<IDeviceSettings>(new TermsPage());
            live = new ResponseLiveSession();
            live.Start();
            LoginRequest login = new LoginRequest();
            login.Credentials = ClientHelper.CreateEncryptedUserAndPassword("ann", "secret");
            Assert.True(live.Options.StartSession(channel, channel.Login(login).LoginInfo.UserTicket, ResponseOptions.AppOnly, true, false, false));
            ServiceLocator.Register<IResponseSession>(live);
        }

        [Fact]
        public void PolledQuestionGoesToThePhonesAndItsTotalsFollow()
        {
            using (PresentationStart start = new PresentationStart())
            {
                StartSession();
                ResponsePublisher publisher = start.Get<ResponsePublisher>();
                Assert.True(publisher.IsActive && publisher.Results.IsActive);
                Assert.Equal(live.Locale, publisher.Endpoint);
                Assert.False(publisher.IsConnected);
                ServiceLocator.Register<ISessionSource>(this);
                ChannelManager polls = new ChannelManager();
                polls.Close();

                // The poll presenter shows the question, then the poll starts: Response Live pushes
                // the question shown to the phones.
                QuestionDefType question = new QuestionDefType { Text = "Best pet?", QuestionType = QuestionTypeEnum.MultipleChoice.ToString(), MultipleResponses = 1 };
                question.Answers = new[] { new AnswerDefType { Text = "Cat" }, new AnswerDefType { Text = "Dog" } };
                object presenter = start.Get<IFirstWorker>();
                presenter.GetType().GetMethod("ShowQuestion", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(presenter, new object[] { question });
                SessionConfig config = new SessionConfig(new QuestionConfig(QuestionTypeEnum.MultipleChoice, false, 2, 1, false, DefaultAnswerOption.None, false, -1),
                    10000, ResponseDenominatorOption.FromEnum(ResponseDenominator.Responses), 0, true, new StoredSession(new SessionContext(string.Empty, string.Empty, TimeZoneInfo.Local)));
                polls.Attach(config, null, null, null, null, null, null);
                Assert.Contains("polling, phones: none, they show: Best pet?" + Environment.NewLine + "    A) Cat" + Environment.NewLine + "    B) Dog", service.Describe());
                polls.Detach();

                // A free-text question has no choices: its text goes to the phones as a text question.
                start.Get<QuestionWidget>().ShowText("Your name?");
                polls.Attach(config, null, null, null, null, null, null);
                Assert.Contains("they show: Your name?" + Environment.NewLine + "    (text answer)", service.Describe());
                polls.Detach();

                publisher.Results.SetTotalResponses("Best pet?", new[] { "Cat", "Dog" }, new[] { 3, 1 }, 4, AnswerBulletStyleDTO.ppBulletAlphaUCParenRight, ResultValueFormatDTO.Percent);
                Assert.Contains("B) Dog: 25%", service.Describe());
                publisher.Results.Clear();
                Assert.EndsWith("they show: idle", service.Describe());
            }
        }

        [Fact]
        public void ConnectionStatusShowsTheSessionCodeUntilTheSessionEnds()
        {
            ServiceLocator.Register<IInvoker>(new TickInvoker());
            ServiceLocator.Register<IEventBus>(this);
            StartSession();
            ConnectionStatusView view = new ConnectionStatusView();
            ServiceLocator.Register<IBindable>(view);
            ServiceLocator.Register<ISurveyClient>(new SurveyApplication(SurveyApplication.CurrentPlatform));
            new DeviceController(false).RegisterComponents();
            ConnectionStatusMonitor monitor = new ConnectionStatusMonitor();
            monitor.Initialize();

            monitor.Back();
            Assert.True(view.Visible);
            // The "Session ID" label and its separator are a UiStrings text and a hidden string.
            string code = live.Locale;
            Assert.Equal(code, view.Title);

            // While the status is shown, showing it again changes nothing; after a click on it, it
            // is shown anew: with no session and no receiver, the no-connection text (a UiStrings
            // text, blank).
            live.Options.StopSession();
            monitor.Back();
            Assert.Equal(code, view.Title);
            PresentationStart.Click(view);
            monitor.Back();
            Assert.Equal(string.Empty, view.Title);
            monitor.Forward();
            Assert.False(view.Enabled);
            view.Dispose();
        }

        public IList<IChannel> GetSessions()
        {
            return new List<IChannel> { new ResponseLiveProvider() };
        }

        public string SourceName { get { return "Response Live"; } }

        public void Initialize() { }
        public void Publish<T>(string name, object sender, T args) where T : EventArgs { }
        public void Dispatch<T>(string name, object sender, T args) where T : EventArgs { }
        public void Subscribe<T>(string name, EventHandler<T> handler) where T : EventArgs { }
        public void Unsubscribe<T>(string name, EventHandler<T> handler) where T : EventArgs { }
    }
}
