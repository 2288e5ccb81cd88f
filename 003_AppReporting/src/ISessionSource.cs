using System.Collections.Generic;

namespace App.Reporting
{
    /// <summary>
    /// A source of response channels (keypad receiver, Response Live, simulation); ChannelManager
    /// takes the channels of the registered source.
    /// </summary>
    public interface ISessionSource
    {
        IList<IChannel> GetSessions();
        string SourceName { get; }
    }
}
