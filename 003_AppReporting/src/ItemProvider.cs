/*
 * Session source offering one simulated channel, named from string resources.
 */
using System.Collections.Generic;
namespace App.Reporting {
    public class ItemProvider : ISessionSource {
        public ItemProvider() {
        }
        public IList<IChannel> GetSessions() {
            // Each call creates a fresh provider, so separate calls never return the same provider
            // object.
            var provider = new SimulatedResponseProvider();
return new List<IChannel> { provider };
		} 
         public string SourceName{ 
            get { return StringResources.ReadString(0x8D5B); }
        }
    }
}
