/*
 * Registers a presenter and a cache store as shared services, then resolves the other services,
 * subscribes to connection, connectivity, quiz view and panel click events, and shows the chart
 * and quiz views. A received question enables the chart and slide panels, and a disconnect
 * disables them. Connection status changes rewrite the response app text on the chart panel.
 * Connectivity changes rewrite the response link text on the page panel through the configuration
 * source's Invoke. Initialize has to run before any handler fires, because the handlers use fields
 * that only it fills.
 */
using System;
using log4net;

namespace Presentation
{
	public class ConnectionController : ControllerBase
	{
		private ClientSession clientSession;
		private App.Reporting.IInvoker configurationSource;
		private Connectivity connectivity;
		private Poller poller;
		private ResponsePublisher responsePublisher;
		private IResourceStrings resourceStrings;
		private MessageBus messageBus;
		private ISlideHost slideHost;
		private QuizSession quizSession;
		private bool quizMode;
		/// <summary>
		/// Created with the controller so RegisterServices can publish it before Initialize starts
		/// it.
		/// </summary>
		private MainDetailsPresenter detailsPresenter = new MainDetailsPresenter();
		/// <summary>
		/// One instance backs both the validator and the chart source registrations, so both
		/// consumers share the same store.
		/// </summary>
		private CachedStore cachedStore = new CachedStore();
		/// <summary>
		/// The flag only decides, in Initialize, whether the quiz view or the chart view ends up in
		/// front.
		/// </summary>
		public ConnectionController(bool quizMode)
		{
			this.quizMode = quizMode;
		}
		static readonly ILog Logger = LogManager.GetLogger(typeof(ConnectionController));
		public override void RegisterServices()
		{
			// The casts make the registered type explicit. Resolving either cache interface later
			// yields this same cachedStore object.
			ServiceLocator.Register<ICustomCommandHandler>((ICustomCommandHandler)detailsPresenter);
			ServiceLocator.Register<IEntryValidator>((IEntryValidator)cachedStore);
			ServiceLocator.Register<IChartSource>((IChartSource)cachedStore);
		}
		public override void Initialize()
		{
			Logger.Debug(LogMessages.Get(1936));
			// Until this point the service fields are null, so no event handler may run before
			// Initialize.
			clientSession = ServiceLocator.Resolve<ClientSession>();
			resourceStrings = ServiceLocator.Resolve<IResourceStrings>();
			messageBus = ServiceLocator.Resolve<MessageBus>();
			// Each handler below is wrapped by DelegateConverter, and that wrapper's Invoke is
			// what gets attached to the event.
			messageBus.Subscribe(RemotePadCommandKeys.Reload, OnReloadRequested);
			((IConnection)clientSession).Disconnected += DelegateConverter.Convert<object, System.EventArgs>(new Action<object, System.EventArgs>(Connection_Disconnected)).Invoke;
			((IConnection)clientSession).QuestionReceived += DelegateConverter.Convert<object, App.Reporting.ContextEventArgs>(new Action<object, App.Reporting.ContextEventArgs>(Connection_QuestionReceived)).Invoke;
			((IConnection)clientSession).StatusChanged += DelegateConverter.Convert<object, System.EventArgs>(new Action<object, System.EventArgs>(Connection_StatusChanged)).Invoke;
			configurationSource = ServiceLocator.Resolve<App.Reporting.IInvoker>();
			connectivity = ServiceLocator.Resolve<Connectivity>();
			connectivity.ConnectivityChanged += DelegateConverter.Convert<bool, ResultEventArgs>(new Action<bool, ResultEventArgs>(Connectivity_Changed)).Invoke;
			poller = ServiceLocator.Resolve<Poller>();
			responsePublisher = ServiceLocator.Resolve<ResponsePublisher>();
			slideHost = ServiceLocator.Resolve<ISlideHost>();
			quizSession = ServiceLocator.Resolve<QuizSession>();
			quizSession.View.Closed += DelegateConverter.Convert<object, System.EventArgs>(new Action<object, System.EventArgs>(QuizView_Closed)).Invoke;
			quizSession.View.Minimized += DelegateConverter.Convert<object, System.EventArgs>(new Action<object, System.EventArgs>(QuizView_Minimized)).Invoke;
			// The slide host is initialized before its ValueInfo, ChartInfo and ChartView members
			// are used below.
			slideHost.Initialize();
			Logger.Debug(LogMessages.Get(2961));
			detailsPresenter.Start();
			cachedStore.Initialize();
			slideHost.ValueInfo.Clicked += DelegateConverter.Convert<object, System.EventArgs>(new Action<object, System.EventArgs>(ValueInfo_Clicked)).Invoke;
			// The first status texts are written here because the events only report later
			// changes.
			UpdateResponseLinkStatus(connectivity.IsConnected);
			UpdateResponseAppStatus();
			slideHost.ChartInfo.Clicked += DelegateConverter.Convert<object, System.EventArgs>(new Action<object, System.EventArgs>(ChartInfo_Clicked)).Invoke;
			// In quiz mode the chart view is shown without TopMost, so the activated quiz view can
			// sit above it. Otherwise the chart view is activated itself.
			if(quizMode)
			{
				Logger.Debug(LogMessages.Get(3040));
				slideHost.ChartView.Show();
				slideHost.ChartView.TopMost = false;
				quizSession.View.Show();
				quizSession.View.Activate();
				Logger.Debug(LogMessages.Get(3196));
			}
			else
			{
				Logger.Debug(LogMessages.Get(3279));
				slideHost.ChartView.Show();
				slideHost.ChartView.Activate();
				Logger.Debug(LogMessages.Get(3449));
			}
		}
		public bool IsCacheLoaded()
		{
			bool ret = cachedStore.IsLoaded();
			return ret;
		}
		public void Shutdown()
		{
		}
		/// <summary>
		/// Dropping TopMost lets the quiz view appear over the chart. RestoreChartView sets it back
		/// when the quiz view closes or minimizes.
		/// </summary>
		void ShowQuizView()
		{
			Logger.Debug(LogMessages.Get(3524));
			quizSession.View.Show();
			slideHost.ChartView.TopMost = false;
		}
		void StartPolling()
		{
			Logger.Debug(LogMessages.Get(3621));
			poller.Start();
		}
		void RestoreChartView()
		{
			Logger.Debug(LogMessages.Get(3738));
			slideHost.ChartView.TopMost = true;
		}
		/// <summary>
		/// Both panels stay disabled until the next QuestionReceived event enables them again.
		/// </summary>
		void DisableControls()
		{
			((ControlPanelState)slideHost.ChartInfo).Enabled = false;
			((ControlPanelState)slideHost.SlideInfo).Enabled = false;
		}
		void EnableControls(App.Reporting.ContextEventArgs e)
		{
			((ControlPanelState)slideHost.ChartInfo).Enabled = true;
			((ControlPanelState)slideHost.SlideInfo).Enabled = true;
		}
		void OnResponseAppStatusChanged()
		{
			UpdateResponseAppStatus();
		}
		void OnReloadRequested(object sender, System.EventArgs e)
		{
			Logger.Debug(LogMessages.Get(3857));
			resourceStrings.Reload();
		}
		void UpdateResponseLinkStatus(bool isConnected)
		{
			// The connectivity flag is copied into a new updater, so the action passed to Invoke
			// uses the value from the moment the event fired.
			ResponseLinkUpdater updater = new ResponseLinkUpdater();
			updater.IsConnected = isConnected;
			updater.Owner = this;
			configurationSource.Invoke(new Action(updater.UpdateStatusLink));
		}
		void UpdateResponseAppStatus()
		{
			// The text is the app label and a fixed fragment, then either Connected with the
			// publisher endpoint between two fixed fragments, or just Disconnected.
			string test = App.Reporting.UiStrings.ResponseApp + LogMessages.Get(4021);
			test += responsePublisher.IsConnected ? App.Reporting.UiStrings.Connected + LogMessages.Get(4026) + responsePublisher.Endpoint + LogMessages.Get(4031) : App.Reporting.UiStrings.Disconnected;
			slideHost.ChartInfo.Text = test;
		}
		void OnConnectivityChanged(bool isConnected)
		{
			UpdateResponseLinkStatus(isConnected);
		}
		void Connection_Disconnected(object sender, System.EventArgs e)
		{
			DisableControls();
		}
		void Connection_QuestionReceived(object sender, App.Reporting.ContextEventArgs e)
		{
			EnableControls(e);
		}
		void Connection_StatusChanged(object sender, System.EventArgs e)
		{
			OnResponseAppStatusChanged();
		}
		/// <summary>
		/// Only the boolean is used; the result argument is ignored.
		/// </summary>
		void Connectivity_Changed(bool isConnected, ResultEventArgs result)
		{
			OnConnectivityChanged(isConnected);
		}
		void QuizView_Closed(object sender, System.EventArgs e)
		{
			RestoreChartView();
		}
		void QuizView_Minimized(object sender, System.EventArgs e)
		{
			RestoreChartView();
		}
		void ValueInfo_Clicked(object sender, System.EventArgs e)
		{
			ShowQuizView();
		}
		void ChartInfo_Clicked(object sender, System.EventArgs e)
		{
			StartPolling();
		}
		/// <summary>
		/// As a nested class it can reach the owner's private slideHost to write the page panel
		/// text.
		/// </summary>
		sealed class ResponseLinkUpdater
		{
			public ConnectionController Owner;
			public bool IsConnected;
			public void UpdateStatusLink()
			{
				string test = App.Reporting.UiStrings.ResponseLink + LogMessages.Get(4021);
				test += IsConnected ? App.Reporting.UiStrings.Connected : App.Reporting.UiStrings.Disconnected;
				Owner.slideHost.PageInfo.Text = test;
			}
		}
	}
}
