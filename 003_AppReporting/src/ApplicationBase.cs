/*
 * Exposes thirteen events that keep no handler lists of their own: each add and remove accessor
 * resolves an IEventBus from ServiceLocator and subscribes or unsubscribes the handler under a key
 * read from StringResources. Each event passes the same key in both accessors, so a remove reaches
 * the subscription its add created. The class also builds a SessionContext from members of its
 * base type on each read, keeps a busy flag, and forms data and report folder paths under a root
 * folder read from IConfigStore.
 */
using System;
namespace App.Reporting
{
    public abstract class ApplicationBase : PlatformHostBase
    {
        #region Events
        /// <summary>
        /// The bus is looked up again on every add and remove rather than cached, so the handler
        /// goes to whichever IEventBus ServiceLocator.Create2 returns at that moment; this class
        /// holds no delegate field, so the subscription lives only in the bus.
        /// </summary>
        public event EventHandler<ImportRequest> ImportRequested
        {
            add
            {
                ServiceLocator.Create2<IEventBus>().Subscribe(StringResources.ReadString((int)4118), value);
            }
            remove
            {
                ServiceLocator.Create2<IEventBus>().Unsubscribe(StringResources.ReadString((int)4118), value);
            }
        }
        public event EventHandler<LifecycleArgs> Starting
        {
            add
            {
                ServiceLocator.Create2<IEventBus>().Subscribe(StringResources.ReadString((int)4151), value);
            }
            remove
            {
                ServiceLocator.Create2<IEventBus>().Unsubscribe(StringResources.ReadString((int)4151), value);
            }
        }
        public event EventHandler<DataEventArgs> DataReceived
        {
            add
            {
                ServiceLocator.Create2<IEventBus>().Subscribe(StringResources.ReadString((int)4184), value);
            }
            remove
            {
                ServiceLocator.Create2<IEventBus>().Unsubscribe(StringResources.ReadString((int)4184), value);
            }
        }
        public event EventHandler<LifecycleArgs> Started
        {
            add
            {
                ServiceLocator.Create2<IEventBus>().Subscribe(StringResources.ReadString((int)4213), value);
            }
            remove
            {
                ServiceLocator.Create2<IEventBus>().Unsubscribe(StringResources.ReadString((int)4213), value);
            }
        }
        public event EventHandler<System.EventArgs> Activated
        {
            add
            {
                ServiceLocator.Create2<IEventBus>().Subscribe(StringResources.ReadString((int)4242), value);
            }
            remove
            {
                ServiceLocator.Create2<IEventBus>().Unsubscribe(StringResources.ReadString((int)4242), value);
            }
        }
        public event EventHandler<ContextEventArgs> ContextCreated
        {
            add
            {
                ServiceLocator.Create2<IEventBus>().Subscribe(StringResources.ReadString((int)4269), value);
            }
            remove
            {
                ServiceLocator.Create2<IEventBus>().Unsubscribe(StringResources.ReadString((int)4269), value);
            }
        }
        public event EventHandler<ContextEventArgs> ContextClosed
        {
            add
            {
                ServiceLocator.Create2<IEventBus>().Subscribe(StringResources.ReadString((int)4292), value);
            }
            remove
            {
                ServiceLocator.Create2<IEventBus>().Unsubscribe(StringResources.ReadString((int)4292), value);
            }
        }
        public event EventHandler<System.EventArgs> Idle
        {
            add
            {
                ServiceLocator.Create2<IEventBus>().Subscribe(StringResources.ReadString((int)4315), value);
            }
            remove
            {
                ServiceLocator.Create2<IEventBus>().Unsubscribe(StringResources.ReadString((int)4315), value);
            }
        }
        public event EventHandler<System.EventArgs> SettingsChanged
        {
            add
            {
                ServiceLocator.Create2<IEventBus>().Subscribe(StringResources.ReadString((int)4372), value);
            }
            remove
            {
                ServiceLocator.Create2<IEventBus>().Unsubscribe(StringResources.ReadString((int)4372), value);
            }
        }
        public event EventHandler<ConnectionStateEventArgs> ConnectionStateChanged
        {
            add
            {
                ServiceLocator.Create2<IEventBus>().Subscribe(StringResources.ReadString((int)4423), value);
            }
            remove
            {
                ServiceLocator.Create2<IEventBus>().Unsubscribe(StringResources.ReadString((int)4423), value);
            }
        }
        public event EventHandler<DeviceChangedEventArgs> DeviceChanged
        {
            add
            {
                ServiceLocator.Create2<IEventBus>().Subscribe(StringResources.ReadString((int)4468), value);
            }
            remove
            {
                ServiceLocator.Create2<IEventBus>().Unsubscribe(StringResources.ReadString((int)4468), value);
            }
        }
        /// <summary>
        /// Exiting and Exited follow the same pattern as the events above, each with its own
        /// resource id passed identically to Subscribe and Unsubscribe.
        /// </summary>
        public event EventHandler<ExitArgs> Exiting
        {
            add
            {
                ServiceLocator.Create2<IEventBus>().Subscribe(StringResources.ReadString((int)4519), value);
            }
            remove
            {
                ServiceLocator.Create2<IEventBus>().Unsubscribe(StringResources.ReadString((int)4519), value);
            }
        }
        public event EventHandler<ExitArgs> Exited
        {
            add
            {
                ServiceLocator.Create2<IEventBus>().Subscribe(StringResources.ReadString((int)4584), value);
            }
            remove
            {
                ServiceLocator.Create2<IEventBus>().Unsubscribe(StringResources.ReadString((int)4584), value);
            }
        }
        #endregion
        #region Property
        /// <summary>
        /// Backing field for IsBusy; within this class only that property reads or writes it.
        /// </summary>
        private bool isBusy;
        /// <summary>
        /// The platform goes straight to PlatformHostBase; no subscriptions happen here, because
        /// each event registers with the bus only when a handler is added.
        /// </summary>
        public ApplicationBase(SelnoNia.Desktop_Core.Module.DesktopApplication.DesktopApplicationPlatform platform)
            : base(platform)
        {
        }
        public SessionContext Session
        {
            // A new SessionContext is built on every read from SessionOwner, SessionStart and the
            // machine's local time zone, so two reads return distinct objects.
            get { return new SessionContext(this.SessionOwner, this.SessionStart, System.TimeZoneInfo.Local); }
        }
        public bool IsBusy
        {
            get
            {
                return this.isBusy;
            }
            set
            {
                this.isBusy = value;
            }
        }
        /// <summary>
        /// DataPath and ReportPath are recomputed on every read, so a changed root in the config
        /// store shows up on the next access.
        /// </summary>
        public string DataPath
        {
            get
            {
                return GetFolderPath(PathKind.DataFolder);
            }
        }
        public string ReportPath
        {
            get
            {
                return GetFolderPath(PathKind.ReportFolder);
            }
        }
        /// <summary>
        /// Joins the configured root and dirName with the platform separator: for example, a root
        /// of C:\App and a dirName of Reports give C:\App\Reports on Windows. A null or empty
        /// dirName throws ArgumentException before the config store is touched. The folder is
        /// neither created nor checked for existence.
        /// </summary>
        protected string GetFolderPath(string dirName)
        {
            if (string.IsNullOrEmpty(dirName))
            {
                throw new System.ArgumentException(StringResources.ReadString((int)4639));
            }
            IConfigStore configStore = ServiceLocator.Create2<IConfigStore>();
            // If the store returns null for DefaultSettings.DescriptionKey, string concatenation
            // treats it as empty, and the path then starts with the separator.
            string folder = configStore.GetString(DefaultSettings.DescriptionKey);
            string path = folder + System.IO.Path.DirectorySeparatorChar + dirName;
            return path;
        }
        #endregion
    }
}
