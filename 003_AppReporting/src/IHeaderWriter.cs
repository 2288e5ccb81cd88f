/*
 * Sets header values by key and registers handlers for each header key.
 */
using System;

namespace App.Reporting
{
    public interface IHeaderWriter
    {
        void AddHeaderHandler(string key, EventHandler<EventArgs> handler);
        void SetHeader(string key, string value);
    }
}
