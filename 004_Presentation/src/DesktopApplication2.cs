/*
 * Describes the desktop application to the platform: its name, company, assembly version, home
 * address, session file filter, file and directory paths, merged configuration values and a
 * progress event. The constructor only chooses the Unix or Windows platform for the base module.
 * File paths come from the base, directories are built from the roots of the storage-locations
 * service, and the event is routed through the shared event bus.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SelnoNia.Desktop_Core.Module.DesktopModule;
using SelnoNia.Desktop_Core.Module.DesktopApplication;

namespace Presentation
{
    public class DesktopApplication2 : DesktopModule, IConnection, ClientSession, IModuleInfo, IPlatformInfo
    {

        /// <summary>
        /// Read when asked for: Mono runs a type's field initializers when its first object is
        /// made, and the hidden home address (blank) would then keep the object from being made.
        /// </summary>
        public static Uri HomeUri { get { return new Uri(LogMessages.Get(30852)); } }

        #region Constructors

        public DesktopApplication2(bool IsPlatformUnix)
            : base(IsPlatformUnix == true ? DesktopApplicationPlatform.DESKTOP_APPLICATION_PLATFORM_UNIX : DesktopApplicationPlatform.DESKTOP_APPLICATION_PLATFORM_WINDOWS)
        { 
        }

        #endregion

        private readonly App.Reporting.SessionContext connection = new App.Reporting.SessionContext(string.Empty, string.Empty, TimeZoneInfo.Local);

        #region Events

        /// <summary>
        /// Handlers are attached to and detached from the event bus under the "opensessionpreview"
        /// topic, so removal needs the same delegate instance that was added.
        /// </summary>
        public event EventHandler<ProgressEventArgs> StateChanged
        {
            add
            {
                App.Reporting.IEventBus eventBus = ServiceLocator.Resolve<App.Reporting.IEventBus>();
                eventBus.Subscribe<ProgressEventArgs>("opensessionpreview", value);
            }
            remove
            {
                App.Reporting.IEventBus eventBus = ServiceLocator.Resolve<App.Reporting.IEventBus>();
                eventBus.Unsubscribe<ProgressEventArgs>("opensessionpreview", value);
            }
        }

        /// <summary>
        /// The other connection events are on the event bus in the same way, each under its own
        /// topic (SessionEventNames).
        /// </summary>
        public event EventHandler<EventArgs> Disconnected
        {
            add { Bus.Subscribe<EventArgs>(SessionEventNames.Disconnected, value); }
            remove { Bus.Unsubscribe<EventArgs>(SessionEventNames.Disconnected, value); }
        }

        public event EventHandler<App.Reporting.ContextEventArgs> QuestionReceived
        {
            add { Bus.Subscribe<App.Reporting.ContextEventArgs>(SessionEventNames.QuestionReceived, value); }
            remove { Bus.Unsubscribe<App.Reporting.ContextEventArgs>(SessionEventNames.QuestionReceived, value); }
        }

        public event EventHandler<EventArgs> StatusChanged
        {
            add { Bus.Subscribe<EventArgs>(SessionEventNames.StatusChanged, value); }
            remove { Bus.Unsubscribe<EventArgs>(SessionEventNames.StatusChanged, value); }
        }

        public event EventHandler<EventArgs> ConnectionChanged
        {
            add { Bus.Subscribe<EventArgs>(SessionEventNames.ConnectionChanged, value); }
            remove { Bus.Unsubscribe<EventArgs>(SessionEventNames.ConnectionChanged, value); }
        }

        private static App.Reporting.IEventBus Bus
        {
            get { return ServiceLocator.Resolve<App.Reporting.IEventBus>(); }
        }

        #endregion

        #region Methods

        public void Reset()
        {
        }

        #endregion

       

        #region Accessors

        public string DataFilePath
        {
            get { return base.GetFilePath(FileNames.DataFile); }
        }

        public string ConfigFilePath
        {
            get { return base.GetFilePath(FileNames.ConfigFile); }
        }

        /// <summary>
        /// Returns a new array on each call, in a fixed order: the stored file name path, the
        /// application directory, the user directory, the data file and then the config file.
        /// </summary>
        public string[] SearchPaths
        {
            get
            {
                ServiceLocator.Resolve<IStorageLocations>();
                List<string> searchPaths = new List<string>();
                string fileNamePath = base.GetFilePath(StoragePaths.FileName);
                searchPaths.Add(fileNamePath);
                searchPaths.Add(base.ApplicationDirectory);
                searchPaths.Add(base.UserDirectory);
                searchPaths.Add(DataFilePath);
                searchPaths.Add(ConfigFilePath);
                return searchPaths.ToArray();
            }
        }

        public string[] ExcludedPaths
        {
            // Returns an empty array rather than null.
            get { return new string[0]; }
        }

        public string DataDirectory
        {
            get
            {
                IStorageLocations storageLocations = ServiceLocator.Resolve<IStorageLocations>();
                string localRoot = storageLocations.LocalRoot;
                // For a local root R the result is R, then the platform separator, then
                // StoragePaths.LogPath, joined by plain concatenation.
                string dataDirectory = localRoot + Path.DirectorySeparatorChar + StoragePaths.LogPath;
                return dataDirectory;
            }
        }

        public string ConfigDirectory
        {
            get
            {
                IStorageLocations storageLocations = ServiceLocator.Resolve<IStorageLocations>();
                string roamingRoot = storageLocations.RoamingRoot;
                // Follows the same pattern as DataDirectory, but under the roaming root with
                // StoragePaths.ArchivePath.
                string configDirectory = roamingRoot + Path.DirectorySeparatorChar + StoragePaths.ArchivePath;
                return configDirectory;
            }
        }

        public IDictionary<string, string> ConfigurationValues
        {
            get
            {
                // Builds a new dictionary on each call from both command maps; ToDictionary throws
                // ArgumentException if a key appears in both.
                return RemotePadCommandKeys.CommandMap.Concat(CommandSettings.CommandMap).ToDictionary(pair => pair.Key, pair => pair.Value);
            }
        }

        public override string ApplicationName
        {
            get { return LogMessages.Get(30804); }
        }

        public string CompanyName
        {
            get { return LogMessages.Get(30815); }
        }

        public override string Version
        {
            get
            {
                Version version = Assembly.GetExecutingAssembly().GetName().Version;

                string theVersion = version.ToString();

                return theVersion;
            }
        }

        public Uri HomeUrl { get { return HomeUri; } }

        public App.Reporting.SessionContext Connection { get { return connection; } }

        public FileFilter Session
        {
            get
            {
                // Uses the same extension as the session files that are read and written
                // elsewhere.
                return new FileFilter(App.Reporting.UiStrings.Session, AppEnvironment.SessionFileExtension);
            }
        }

        public bool IsDemo { get { return false; } }

        #endregion
    }
}
