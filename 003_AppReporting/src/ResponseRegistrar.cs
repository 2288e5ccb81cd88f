/*
 * Registers one channel manager as the session service with the service locator, and a new
 * response provider registry as the session source when asked. Initialize and Reset both close
 * that channel manager.
 */
namespace App.Reporting
{
    public class ResponseRegistrar : CacheServiceBase
    {
        private bool registerSessionSource;

        private ChannelManager channelManager;

        public ResponseRegistrar(bool registerSessionSource)
        {
            this.registerSessionSource = registerSessionSource;
            channelManager = new ChannelManager();
        }

        /// <summary>
        /// The session source is added only when the constructor flag was true; the channel manager
        /// registered here is the single instance created in the constructor.
        /// </summary>
        public override void Register()
        {
            if (registerSessionSource)
            {
                ISessionSource source = new ResponseProviderRegistry();
                ServiceLocator.Register<ISessionSource>(source);
            }

            ServiceLocator.Register<ISession>(channelManager);
        }

        public void Reset()
        {
            channelManager.Close();
        }

        public void Close()
        {
        }

        public override void Initialize()
        {
            Reset();
        }

        public string Name
        {
            get { return StringResources.ReadString(36238); }
        }
    }
}
