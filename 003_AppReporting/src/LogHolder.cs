/*
 * Declares only a static log4net logger named for its own type.
 */
using log4net;

namespace App.Reporting
{
	internal class LogHolder
	{
		private static readonly ILog Log = LogManager.GetLogger(typeof(LogHolder));
	}
}
