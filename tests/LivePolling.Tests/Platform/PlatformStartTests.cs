using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using App.Reporting;
using SelnoNia.Desktop_Core.Module.DesktopApplication;
using SelnoNia.Desktop_Core.UI;
using Xunit;

namespace LivePolling.Tests.Platform
{
    /// <summary>
    /// The platform's start, settings, proxy and backup jobs as the start joins them, on folders of
    /// the test's own.
    /// </summary>
    public class PlatformStartTests : IDisposable, IDesktopContext, ILabelSet, IEventBus, IResponseProvider, IResponseWriter, INotifiable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "platform-" + Guid.NewGuid().ToString("N"));
        private IDictionary<string, string> settings = new Dictionary<string, string> { { "Colour", "Red" } };
        private readonly List<string> published = new List<string>();
        private readonly Dictionary<string, EventHandler<EventArgs>> handlers = new Dictionary<string, EventHandler<EventArgs>>();
        private readonly SettingItem colour = new SettingItem("Colour");

        public PlatformStartTests()
        {
            ServiceLocator.Register<IDesktopContext>(this);
            ServiceLocator.Register<ILabelSet>(this);
            ServiceLocator.Register<IEventBus>(this);
            ServiceLocator.Register<IResponseProvider>(this);
            ServiceLocator.Register<IResponseWriter>(this);
        }

        public void Dispose()
        {
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        private IConfigStore StartLogConfigurator()
        {
            LogConfigurator logConfigurator = new LogConfigurator();
            ServiceLocator.Register<ITextTransformer>(logConfigurator);
            logConfigurator.RegisterLoader();
            logConfigurator.Initialize();
            return ServiceLocator.Resolve<IConfigStore>();
        }

        [Fact]
        public void StartUpMakesTheFoldersAndLoadsTheSettingsFile()
        {
            IConfigStore store = StartLogConfigurator();
            Assert.True(Directory.Exists(Path.Combine(folder, "user")));
            Assert.True(Directory.Exists(Path.Combine(folder, "documents")));
            Assert.Equal("Red", store.GetString("Colour"));
            Assert.Equal(Title + Path.DirectorySeparatorChar, store.GetString(DefaultSettings.DescriptionKey));

            // Every DefaultSettings key reads blank, so the program's own defaults already hold the
            // description key that LoadSettings adds, and loading them stops there.
            settings = DefaultSettings.Defaults;
            Assert.Throws<ArgumentException>(() => StartLogConfigurator());
        }

        [Fact]
        public void AChangedSettingIsSavedAnnouncedAndReadBackBySaveAllAndTheNextStart()
        {
            IConfigStore store = StartLogConfigurator();
            SettingsMonitor monitor = new SettingsMonitor();
            monitor.Initialize();
            bool announced = false;
            monitor.AddHeaderHandler("Colour", delegate { announced = true; });
            Assert.Equal("Red", colour.StudentName);

            colour.Change("Blue");
            Assert.True(announced);
            Assert.Equal(new[] { "SettingValueChanged_Colour" }, published);

            // Save all keeps the changed value (it used to reset every setting to its default).
            Changed(this, EventArgs.Empty);
            Assert.Equal("Blue", colour.StudentName);
            Assert.Equal("Blue", StartLogConfigurator().GetString("Colour"));
        }

        [Fact]
        public void TheProxyStartNeedsTheServicePointsSetAndStopsAtTheBlankProbeAddress()
        {
            StartLogConfigurator();
            ServiceLocator.Register<IInvoker>(null);
            ServiceLocator.Register<IDeviceView>(null);
            ServicePointManager.Expect100Continue = true;
            Assert.Equal("Dead", Assert.Throws<Exception>(() => new ProxyConfigurator().Initialize()).Message);
            ServicePointConfig.ConfigureServicePoints();
            Assert.Throws<UriFormatException>(() => new ProxyConfigurator().Initialize());
        }

        [Fact]
        public void NoBackupIsWrittenWhileTheArchiveSwitchAndItsMaximumShareTheBlankKey()
        {
            settings = new Dictionary<string, string>();
            IConfigStore store = StartLogConfigurator();
            store.Load(Path.Combine(folder, "backup.xml"), DefaultSettings.Defaults);
            BackupService backups = new BackupService();
            backups.Initialize();
            string session = Path.Combine(folder, "session.xml");
            File.WriteAllText(session, "<session/>");
            string archive = Path.Combine(folder, "archive");
            Directory.CreateDirectory(archive);

            backups.SaveToFile(new FileInfo(session), archive, "session", "xml");
            Assert.Empty(Directory.GetFiles(archive));
            Assert.True(File.Exists(session));
        }

        // The application as the test starts it.
        public string[] ExtraArguments { get { return new[] { Path.Combine(folder, "user") }; } }
        public string[] Arguments { get { return new[] { Title }; } }
        public string DisplayName { get { return "test"; } }
        public DesktopApplicationPlatform Platform { get { return DesktopApplicationPlatform.Linux; } }
        string IDesktopContext.Path { get { return Path.Combine(folder, "test.log"); } }
        public string Description { get { return Path.Combine(folder, "user", "Settings.xml"); } }
        public IDictionary<string, string> Settings { get { return settings; } }
        public string Name { get { return folder; } }
        public string ProxyStatusKey { get { return "test"; } }
        public string ApplicationTitle { get { return "test"; } }
        public string Title { get { return Path.Combine(folder, "documents"); } }
        public string Subtitle { get { return Path.Combine(folder, "user"); } }
        public string Caption { get { return null; } }
        public string Hint { get { return null; } }
        public string Footnote { get { return null; } }
        public string Placeholder { get { return null; } }

        // An event bus that calls its handlers at once.
        public void Initialize() { }
        public void Publish<T>(string name, object sender, T args) where T : EventArgs
        {
            published.Add(name);
            EventHandler<EventArgs> handler;
            if (handlers.TryGetValue(name, out handler)) handler(sender, args);
        }
        public void Dispatch<T>(string name, object sender, T args) where T : EventArgs { Publish(name, sender, args); }
        public void Subscribe<T>(string name, EventHandler<T> handler) where T : EventArgs { handlers[name] = (EventHandler<EventArgs>)(object)handler; }
        public void Unsubscribe<T>(string name, EventHandler<T> handler) where T : EventArgs { handlers.Remove(name); }

        // The settings window: one group with the one setting; the test raises Changed as Save does.
        public List<BackupTarget> GetResponses()
        {
            BackupTarget group = new BackupTarget(Description, Description);
            group.AddItem(colour);
            return new List<BackupTarget> { group };
        }
        public void Write(BackupTarget target) { }
        public INotifiable Target { get { return this; } }
        public event EventHandler Changed;
        event EventHandler INotifiable.Click { add { } remove { } }
        event EventHandler INotifiable.Clicked { add { } remove { } }
        string INotifiable.Description { get; set; }
        public bool IsEnabled { get; set; }
        public bool CanConnect() { return true; }
        public bool AutoConnect { get; set; }
        public string Address { get; set; }
        string IConnectionSettings.Path { get; set; }
    }
}
