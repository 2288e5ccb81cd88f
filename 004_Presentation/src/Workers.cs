/*
 * The workers and services that this part's stages and presenters resolve: the settings of this
 * part and their change bus, the session worker, the control panel's and the remote pad's
 * presenters, the remote pad command base, the chart presenter, and the connection state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using log4net;
using App.Reporting;
using SelnoNia.Application_Core;
using SelnoNia.OR360_Core;

namespace Presentation
{
    /// <summary>
    /// The settings of this part: the program's settings store (PersistentSettings), kept in this
    /// part's own file with this part's defaults (DesktopApplication2).
    /// </summary>
    public class ConfigurationStore : PersistentSettings
    {
    }

    /// <summary>
    /// Writes settings and tells the subscribers of a setting that it changed.
    /// </summary>
    public class MessageBus
    {
        private readonly ConfigurationStore store;
        private readonly Dictionary<string, EventHandler<EventArgs>> handlers = new Dictionary<string, EventHandler<EventArgs>>();

        public MessageBus(ConfigurationStore store)
        {
            this.store = store;
        }

        public void Subscribe(string key, EventHandler<EventArgs> handler)
        {
            EventHandler<EventArgs> existing;
            handlers.TryGetValue(key, out existing);
            handlers[key] = existing + handler;
        }

        public void WriteValue(string key, string value)
        {
            store.SetString(key, value);
            EventHandler<EventArgs> handler;
            if (handlers.TryGetValue(key, out handler))
                handler(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The session worker: the packaged session with its question list, a new empty one at start.
    /// Open reads a package and has the question bank load it again; Save writes the package.
    /// </summary>
    public class SecondaryWorker : IPrimaryWorker, ISecondaryWorker
    {
        private readonly SessionContext context = new SessionContext(string.Empty, string.Empty, TimeZoneInfo.Local);
        private SessionQuestionStore store;

        public void Start()
        {
            store = new SessionQuestionStore(context);
        }

        public void Stop()
        {
        }

        public SessionQuestionStore QuestionStore { get { return store; } }
        public SessionQuestionStore Session { get { return store; } }
        public SelnoNia.Application_Core.XML.Binding.ORSession Project { get { return store.Value; } }

        public void Open(string path)
        {
            store = new SessionQuestionStore(path, context);
            ServiceLocator.Resolve<IEventBus>().Publish("opensessionpreview", this, new ProgressEventArgs());
        }

        public void Save(string path)
        {
            store.Initialize(path);
        }
    }

    /// <summary>
    /// The presenter of the control panel (the quiz's start and stop).
    /// </summary>
    public class TargetWorker : IPresentationRemote
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(TargetWorker));
        private QuizSession session;

        public void Start()
        {
            session = ServiceLocator.Resolve<QuizSession>();
        }

        public IActivatable Activatable
        {
            get { return session.ControlPanel; }
        }

        public void ShowPresentation()
        {
            log.Debug("Showing the control panel");
        }

        public void HidePresentation()
        {
            log.Debug("Hiding the control panel");
        }

        public void Stop()
        {
        }

        public void Reset()
        {
        }
    }

    /// <summary>
    /// The remote pad's commands: each name with its predicate (may it run) and its action. The
    /// queries about the pad's buttons are the handler's own.
    /// </summary>
    public abstract class CommandHandlerBase : ISecondWorker
    {
        private readonly Dictionary<string, KeyValuePair<Func<bool>, Func<bool>>> commands = new Dictionary<string, KeyValuePair<Func<bool>, Func<bool>>>();

        protected void AddCmdNameToBaseClassDict(string name, Func<bool> predicate, Func<bool> action)
        {
            commands[name] = new KeyValuePair<Func<bool>, Func<bool>>(predicate, action);
        }

        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Runs the named command when its predicate allows it; false when it did not run.
        /// </summary>
        public bool Execute(string commandName)
        {
            KeyValuePair<Func<bool>, Func<bool>> command = commands[commandName];
            return command.Key() && command.Value();
        }

        public abstract bool CanExecute();
        public abstract bool IsSessionReady();
        public abstract bool CanToggleResult();
        public abstract bool CheckWindowState();
        public abstract bool IsAvailable();
        public abstract bool Reset();
    }

    /// <summary>
    /// The remote pad: its buttons send the commands that the settings map each pad key to, and
    /// show which windows are up.
    /// </summary>
    public class PadCommandSourceBase : IPadEventSink, IPadStateSink, IActivatable
    {
        private readonly FlowLayoutPanel panel = new FlowLayoutPanel();
        private readonly CheckBox presentation = new CheckBox { Text = "Question page", Appearance = Appearance.Button, AutoCheck = false, AutoSize = true };
        private readonly CheckBox results = new CheckBox { Text = "Results chart", Appearance = Appearance.Button, AutoCheck = false, AutoSize = true };
        private readonly Button format = new Button { Text = "Chart values", AutoSize = true };
        private readonly Button reset = new Button { Text = "Reset", AutoSize = true };
        private ISecondWorker commands;
        private ConfigurationStore settings;

        public PadCommandSourceBase()
        {
            panel.Controls.AddRange(new Control[] { presentation, results, format, reset });
        }

        public Control Panel
        {
            get { return panel; }
        }

        public void Initialize()
        {
            commands = ServiceLocator.Resolve<ISecondWorker>();
            settings = ServiceLocator.Resolve<ConfigurationStore>();
            presentation.Click += delegate { Send(RemotePadCommandKeys.TogglePresentationWindow); };
            results.Click += delegate { Send(RemotePadCommandKeys.ToggleResultWindow); };
            format.Click += delegate { Send(RemotePadCommandKeys.ToggleChartValueFormat); };
            reset.Click += delegate { commands.Reset(); };
        }

        /// <summary>
        /// Shows the buttons as the command handler reports the windows.
        /// </summary>
        public void Reset()
        {
            presentation.Enabled = commands.CanExecute();
            presentation.Checked = commands.IsSessionReady();
            results.Enabled = commands.CanToggleResult();
            results.Checked = commands.CheckWindowState();
            format.Enabled = commands.IsAvailable();
        }

        private void Send(string padKey)
        {
            commands.Execute(settings.GetString(padKey));
            Reset();
        }

        public IActivatable Activatable
        {
            get { return this; }
        }

        public void Activate()
        {
            Reset();
        }

        public void ShowPresentation()
        {
        }

        public void HidePresentation()
        {
        }

        public void Start()
        {
        }

        public void Stop()
        {
        }
    }

    /// <summary>
    /// Draws the results on the chart view: the answers' labels and their values in the chart
    /// value format setting (Text labels by answer text, QuestionNumber by answer number; the
    /// percentage formats give each answer's share). A change of the setting redraws the chart.
    /// </summary>
    public class ChartPresenter : IChartController
    {
        private IChartLabelView view;
        private ConfigurationStore settings;
        private ChartSeries series;
        private string[] labels;

        public void Initialize()
        {
            view = ServiceLocator.Resolve<IChartLabelView>();
            settings = ServiceLocator.Resolve<ConfigurationStore>();
            ServiceLocator.Resolve<MessageBus>().Subscribe(RemotePadCommandKeys.LabelFormatKey, delegate { Draw(); });
            view.Initialize();
        }

        public void Stop()
        {
            ClearLabels();
        }

        public void ShowLabels(ChartSeries series, string[] labels)
        {
            this.series = series;
            this.labels = labels;
            Draw();
        }

        public void SetSeries(ChartSeries series)
        {
            this.series = series;
            Draw();
        }

        public void ClearLabels()
        {
            series = null;
            labels = null;
            view.ClearLabels();
        }

        private void Draw()
        {
            if (series == null || labels == null)
                return;
            ChartValueLabelFormat format = LabelFormatParser.Parse(settings.GetString(RemotePadCommandKeys.LabelFormatKey)).Value;
            int total = series.Values.Sum();
            int decimals = format - ChartValueLabelFormat.Percentage_Integer;
            string[] values = series.Values.Select(count => decimals >= 0 && decimals <= 3
                ? (total == 0 ? 0d : 100d * count / total).ToString("F" + decimals) + "%"
                : count.ToString()).ToArray();
            string[] shown = format == ChartValueLabelFormat.QuestionNumber
                ? labels.Select((label, i) => AnswerParser.FormatNumber(i + 1)).ToArray()
                : labels;
            view.ShowLabels(series, shown, values, format);
        }
    }

    /// <summary>
    /// Whether chart caching is on in this part's settings, read at start.
    /// </summary>
    public class CachedStore : IEntryValidator
    {
        private bool loaded;

        public void Initialize()
        {
            loaded = ServiceLocator.Resolve<ConfigurationStore>().GetBool(CommandSettings.EnableCachingKey);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Refresh()
        {
            Initialize();
        }

        public bool IsValid(string entry)
        {
            return loaded && !string.IsNullOrEmpty(entry);
        }
    }

    public delegate void ConnectivityHandler(bool isConnected, ResultEventArgs result);

    /// <summary>
    /// The Response Link: whether a receiver is attached, looked at every two seconds. A change is
    /// reported as ConnectivityChanged and as the client connection's ConnectionChanged (and
    /// Disconnected when the receiver went).
    /// </summary>
    public class Connectivity
    {
        private ITimerHandle timer;

        public event ConnectivityHandler ConnectivityChanged;

        public bool IsConnected { get; private set; }

        public void Start()
        {
            timer = ServiceLocator.Resolve<IInvoker>().Subscribe(2000, delegate { Check(); });
            timer.Start();
            Check();
        }

        public void Check()
        {
            bool connected = new CommLink.DeviceCatalog().GetInbox().Count > 0;
            if (connected == IsConnected)
                return;
            IsConnected = connected;
            if (ConnectivityChanged != null)
                ConnectivityChanged(connected, new ResultEventArgs());
            IEventBus bus = ServiceLocator.Resolve<IEventBus>();
            bus.Publish(SessionEventNames.ConnectionChanged, this, EventArgs.Empty);
            if (!connected)
                bus.Publish(SessionEventNames.Disconnected, this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Looks at the connections now: the Response Link, and the Response App's status.
    /// </summary>
    public class Poller
    {
        public void Start()
        {
            ServiceLocator.Resolve<Connectivity>().Check();
            ServiceLocator.Resolve<IEventBus>().Publish(SessionEventNames.StatusChanged, this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The connection status window: the Response App and the Response Link.
    /// </summary>
    public class ResultsPanel
    {
        private readonly WindowForm window = new WindowForm("Connection status", 420, 140);
        private readonly Label text = new Label { Dock = DockStyle.Fill };

        public ResultsPanel()
        {
            window.Controls.Add(text);
        }

        public void Show()
        {
            ResponsePublisher publisher = ServiceLocator.Resolve<ResponsePublisher>();
            text.Text = "Response App: " + (publisher.IsConnected ? "connected " + publisher.Endpoint : "not connected")
                + Environment.NewLine + "Response Link: " + (ServiceLocator.Resolve<Connectivity>().IsConnected ? "receiver attached" : "no receiver");
            window.Show();
            window.Activate();
        }
    }

    public class StorageLocations : IStorageLocations
    {
        public string LocalRoot
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData); }
        }

        public string RoamingRoot
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData); }
        }
    }

    /// <summary>
    /// Reloads the program's texts: the next read of a text reads the resources again.
    /// </summary>
    public class LabelTextSource : IResourceStrings
    {
        public void Reload()
        {
            UiStrings.ResourceManager.ReleaseAllResources();
        }
    }
}
