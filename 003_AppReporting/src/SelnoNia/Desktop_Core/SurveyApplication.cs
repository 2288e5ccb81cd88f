using System;
using System.Collections.Generic;
using System.IO;
using App.Reporting;
using SelnoNia.Desktop_Core.Module.DesktopApplication;

namespace SelnoNia.Desktop_Core
{
    /// <summary>
    /// The application object: its name and version, the folders made at start (the user's
    /// application folder, then the documents folder of ResourcePaths), the log file, the settings
    /// file in the user's folder with DefaultSettings as its defaults, and the caption of its
    /// messages. The folders also serve as the label set's Title (documents) and Subtitle (user).
    /// </summary>
    public partial class SurveyApplication : ApplicationBase, IDesktopContext, ILabelSet
    {
        public SurveyApplication(DesktopApplicationPlatform platform)
            : base(platform)
        {
        }

        public static DesktopApplicationPlatform CurrentPlatform
        {
            get
            {
                PlatformID id = Environment.OSVersion.Platform;
                return id == PlatformID.Unix || id == PlatformID.MacOSX
                    ? DesktopApplicationPlatform.DESKTOP_APPLICATION_PLATFORM_UNIX
                    : DesktopApplicationPlatform.DESKTOP_APPLICATION_PLATFORM_WINDOWS;
            }
        }

        public override string ApplicationName
        {
            get { return typeof(SurveyApplication).Assembly.GetName().Name; }
        }

        public override string Version
        {
            get { return typeof(SurveyApplication).Assembly.GetName().Version.ToString(); }
        }

        public string[] ExtraArguments
        {
            get { return new string[] { UserDirectory }; }
        }

        public string[] Arguments
        {
            get { return new string[] { Title }; }
        }

        public string DisplayName
        {
            get { return UiStrings.Application_Name; }
        }

        public string ApplicationTitle
        {
            get { return UiStrings.Application_Name; }
        }

        public string ProxyStatusKey
        {
            get { return UiStrings.Application_Name; }
        }

        string IDesktopContext.Path
        {
            get { return System.IO.Path.Combine(ApplicationDirectory, "logs", "LivePolling.log"); }
        }

        public string Description
        {
            get { return GetFilePath("Settings.xml"); }
        }

        public IDictionary<string, string> Settings
        {
            get { return DefaultSettings.Defaults; }
        }

        public string Name
        {
            get { return ApplicationDirectory; }
        }

        /// <summary>
        /// The documents folder of the program's files.
        /// </summary>
        public string Title
        {
            get { return ResourcePaths.PersonalFolder + System.IO.Path.DirectorySeparatorChar + ResourcePaths.RootFolder; }
        }

        public string Subtitle
        {
            get { return UserDirectory; }
        }

        string ILabelSet.Caption { get { return string.Empty; } }
        string ILabelSet.Hint { get { return string.Empty; } }
        string ILabelSet.Footnote { get { return string.Empty; } }
        string ILabelSet.Placeholder { get { return string.Empty; } }
    }
}
