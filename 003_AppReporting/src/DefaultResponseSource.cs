#region

using System.Collections.Generic;

#endregion

namespace App.Reporting {
    /// <summary>
    /// Provides the response channels of the desktop.
    /// </summary>
    public class DefaultResponseSource : ISessionSource {
        public DefaultResponseSource() {
        }

        /// <summary>
        /// Retreives all channels provided by this source.
        /// </summary>
        /// <returns>All the channels that are built by this factory object.</returns>
        public IList<IChannel> GetSessions() {
            // A new station channel is created on every call, so callers do not share one
            // instance.
            IChannel service = new CalriTraResponseSource();
            IList<IChannel> providers = new List<IChannel>();
            providers.Add(service);

            return providers;
        }


        /// <summary>
        /// The name of the source.
        /// </summary>
        public string SourceName => StringResources.ReadString(64720);

    

    }
}
