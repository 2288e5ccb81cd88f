using System;
using System.IO;
using SelnoNia.Desktop_Core.Module.DesktopApplication;

namespace SelnoNia.Desktop_Core.Module.DesktopModule
{
    /// <summary>
    /// Base of an application object: the platform it runs on, the folder of the program and the
    /// folder of the user's files, named after the application.
    /// </summary>
    public abstract class DesktopModule
    {
        private readonly DesktopApplicationPlatform platform;

        protected DesktopModule(DesktopApplicationPlatform platform)
        {
            this.platform = platform;
        }

        public DesktopApplicationPlatform Platform
        {
            get { return platform; }
        }

        public abstract string ApplicationName { get; }

        public abstract string Version { get; }

        /// <summary>
        /// The folder that holds the program.
        /// </summary>
        public string ApplicationDirectory
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        /// <summary>
        /// The user's application-data folder for this application.
        /// </summary>
        public string UserDirectory
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ApplicationName); }
        }

        /// <summary>
        /// A file of the given name in the user's folder.
        /// </summary>
        protected string GetFilePath(string fileName)
        {
            return Path.Combine(UserDirectory, fileName);
        }
    }
}
