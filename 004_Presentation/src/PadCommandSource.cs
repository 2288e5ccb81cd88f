/*
 * Acts as a stage that owns one PadCommandSourceBase, exposes it to the rest of the program
 * through the service locator, and forwards initialization and reset to it.
 */
namespace Presentation
{
    /// <summary>
    /// Registers the remote pad command source with the service locator and forwards initialization and reset to it.
    /// </summary>
    public class PadCommandSource : IStage
    {
        #region Members

        /// <summary>
        /// Created together with the stage; this single instance serves both registrations.
        /// </summary>
        private PadCommandSourceBase commandSource = new PadCommandSourceBase();

        #endregion

        #region Methods

        /// <summary>
        /// Registers the command source as the pad event sink and the pad state sink.
        /// </summary>
        public void RegisterListeners()
        {
            // The same object is registered under both interfaces, so resolving either one returns
            // this instance.
            ServiceLocator.Register<IPadEventSink>(commandSource);
            ServiceLocator.Register<IPadStateSink>(commandSource);
        }

        void IStage.Register()
        {
            RegisterListeners();
        }

        /// <summary>
        /// Initialize the command source.
        /// </summary>
        public void Initialize()
        {
            // Only forwards the call; this stage adds no setup of its own.
            commandSource.Initialize();
        }

        /// <summary>
        /// Reset the command source.
        /// </summary>
        public void Reset()
        {
            commandSource.Reset();
        }

        #endregion

        #region Properties

        public string Name
        {
            get
            {
                return @"PAD_COMMAND_SOURCE_NAME";
            }
        }

        #endregion
    }
}
