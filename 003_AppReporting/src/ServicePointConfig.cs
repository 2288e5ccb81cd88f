/*
 * Sets two process-wide ServicePointManager values: it turns off Expect: 100-continue, so request
 * bodies go out without waiting for an interim 100 response, and raises the default per-host
 * connection limit to 200.
 */
using log4net;

namespace App.Reporting
{
	/// <summary>
	/// Applies the process wide ServicePointManager settings.
	/// </summary>
	public static class ServicePointConfig
	{
		// Log4net Logger
		private static readonly ILog log = LogManager.GetLogger(typeof (ServicePointConfig));

		public static void ConfigureServicePoints()
		{
			System.Net.ServicePointManager.Expect100Continue = false;

			log.Debug("IxritoCloudServiceProvider.InitializeServiceClient: Setting ServicePointManager.DefaultConnectionLimit to 200");
			System.Net.ServicePointManager.DefaultConnectionLimit = 200;
			log.Debug("IxritoCloudServiceProvider.InitializeServiceClient: ServicePointManager.DefaultConnectionLimit: " + System.Net.ServicePointManager.DefaultConnectionLimit);
		}
    }
}
