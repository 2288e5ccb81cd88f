namespace App.Reporting
{
    /// <summary>
    /// Owns one event bus and one backup service for its whole lifetime and publishes them through
    /// the service locator.
    /// </summary>
    public class SessionReportProvider : CacheServiceBase
    {
        private InProcessEventBus eventBus;
        private BackupService backupService;
        private ILabelSet labelSet;

        public SessionReportProvider()
        {
            eventBus = new InProcessEventBus();
            backupService = new BackupService();
        }

        /// <summary>
        /// Registers the same instances every call, so later resets act on the services other code
        /// already resolved.
        /// </summary>
        public void RegisterStores()
        {
            ServiceLocator.Register<IFileExporter>(backupService);
            ServiceLocator.Register<IEventBus>(eventBus);
        }

        public void ResetStores()
        {
            // The label set is created again on each reset, while the bus and backup service are
            // only re-initialized.
            labelSet = ServiceLocator.Create2<ILabelSet>();
            eventBus.Initialize();
            backupService.Initialize();
        }

        public void Release()
        {
        }

        public override void Register()
        {
            RegisterStores();
        }

        public override void Initialize()
        {
            ResetStores();
        }

        public string ReportName
        {
            get { return StringResources.ReadString(37177); }
        }
    }
}
