using System.Collections.Generic;
using SelnoNia.Desktop_Core.Module.DesktopApplication;

namespace App.Reporting
{
    /// <summary>
    /// The application as the platform services see it: the folders to create at start, the log
    /// and settings files, the default settings, the program folder and the caption of messages.
    /// </summary>
    public interface IDesktopContext
    {
        /// <summary>
        /// Folders created before the settings are loaded.
        /// </summary>
        string[] ExtraArguments { get; }
        /// <summary>
        /// Folders created after the settings are loaded.
        /// </summary>
        string[] Arguments { get; }
        string DisplayName { get; }
        DesktopApplicationPlatform Platform { get; }
        /// <summary>
        /// The log file.
        /// </summary>
        string Path { get; }
        /// <summary>
        /// The settings file.
        /// </summary>
        string Description { get; }
        IDictionary<string, string> Settings { get; }
        /// <summary>
        /// The folder that holds the program.
        /// </summary>
        string Name { get; }
        string ProxyStatusKey { get; }
        string ApplicationTitle { get; }
    }
}
