namespace App.Reporting
{
    /// <summary>
    /// Cache service that registers its respondent list presenter as the IActionRunner and
    /// reinitializes it on each refresh.
    /// </summary>
    public class ResponseSyncTask : CacheServiceBase
    {

        static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof( ResponseSyncTask ));
        RespondentListPresenter syncStore = new RespondentListPresenter();
        public override void Register()
        {
            // The same presenter instance is registered and later initialized by Refresh, so
            // callers resolved from the locator see the refreshed state.
            ServiceLocator.Register<IActionRunner>( syncStore );
        }
        public void Refresh()
        {
            syncStore.ResolveDependencies();
        }
        /// <summary>
        /// Nothing is released on shutdown.
        /// </summary>
        public void Shutdown() { }

        public override void Initialize()
        {
            Refresh();
        }
        public string Name
        {
            get
            {
                return StringResources.ReadString(138114);
            }
        }
    }
}
