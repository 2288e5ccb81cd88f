/*
 * A named connection-settings item whose IsEnabled2 flag is paired with a Changed event.
 */
using System;

namespace App.Reporting
{
    public interface INamedToggle : IConnectionSettings
    {
        bool IsEnabled2 { get; set; }
        string Name { get; set; }
        event EventHandler Changed;
    }
}
