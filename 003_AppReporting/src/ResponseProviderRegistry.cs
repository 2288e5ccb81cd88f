/*
 * Supplies the channels that sessions can come from: a simulated provider, plus one composite node
 * that groups the CalriTra and ResponseLive sources.
 */
using System.Collections.Generic;
using System.Linq;
namespace App.Reporting
{
	public class ResponseProviderRegistry : ISessionSource {
	#region Constants
		public const string ProviderNames = "CalriTraResponseProvider|ResponseLiveResponseProvider";
	#endregion
		public ResponseProviderRegistry()
		{
		}
		/// <summary>
		/// Each call builds new provider instances and returns a two-element list, with the
		/// simulated provider first and the composite second.
		/// </summary>
		public IList<IChannel> GetSessions()
		{
			IChannel simulated = new SimulatedResponseProvider();
			IChannel calriTra = new CalriTraResponseSource();
			IChannel responseLive = new ResponseLiveProvider();
			IChannel[] sources = new IChannel[]
			{
				calriTra, 
				responseLive
			}
			;
			CompositeSyncNode composite = new CompositeSyncNode(sources.ToList());
			List<IChannel> providers = new List<IChannel>()
			{
				simulated, 
				composite
			}
			;
			return providers;
		}
		public string SourceName{
			get
			{
				return StringResources.ReadString(6781);
			}
		}
			}
}
