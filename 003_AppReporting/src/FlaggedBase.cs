using log4net;

namespace App.Reporting
{
    /// <summary>
    /// Abstract base class holding an enabled flag.
    /// </summary>
    public abstract class FlaggedBase
    {
        /// <summary>
        /// Get a handle to the application log.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(FlaggedBase));

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="enabled">Flag value</param>
        public FlaggedBase(bool enabled)
        {
            // The flag is set once here and can only be read afterwards through IsEnabled.
            this.enabled = enabled; 
        }

        /// <summary>
        /// Flag value
        /// </summary>
        private bool enabled;

        /// <summary>
        /// Getter for the flag
        /// </summary>
        public bool IsEnabled { get { return enabled; } }
    }
}
