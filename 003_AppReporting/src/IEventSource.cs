/*
 * Raises a parameterless event and exposes the channel host behind it.
 */
using System;

namespace App.Reporting
{
    public interface IEventSource
    {
        event EventHandler Raised;
        IChannelHost Source { get; }
    }
}
