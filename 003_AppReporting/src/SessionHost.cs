/*
 * Start resolves a service and a config store from ServiceLocator, then calls End on the service
 * if the bool setting stored under DefaultSettings.SortKey is true. Reset calls Begin on the
 * service.
 */
using log4net;

namespace App.Reporting
{
    public class SessionHost : IResettable
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(SessionHost));

        private IStartStop _service;
        private IConfigStore _config;

        public void Start()
        {
            _service = ServiceLocator.Create2<IStartStop>();
            _config = ServiceLocator.Create2<IConfigStore>();

            bool enabled = _config.GetBool(DefaultSettings.SortKey);
            if (enabled)
            {
                Logger.Debug("Setting is enabled; ending service.");
                _service.End();
            }
            else
            {
                Logger.Debug("Setting is disabled.");
            }

            Logger.Debug("Session host started.");
        }

        /// <summary>
        /// Requires Start to have run first. Otherwise _service is null and Begin throws
        /// NullReferenceException.
        /// </summary>
        public void Reset()
        {
            Logger.Debug("Resetting session host.");
            _service.Begin();
        }
    }
}
