/*
 * Base class for application identity. The platform is fixed at construction, subclasses supply
 * Name and Vendor, and the class builds the install directory and a combined id from them.
 */
using System;
using SelnoNia.Desktop_Core.Module.DesktopApplication;

namespace App.Reporting
{
    public abstract class ApplicationInfo
    {
        #region VARIABLES
        private DesktopApplicationPlatform platform;
        #endregion VARIABLES

        #region CONSTRUCTORS
        public ApplicationInfo(DesktopApplicationPlatform platform)
        {
            this.platform = platform;
        }
        #endregion CONSTRUCTORS

        #region PROPERTIES
        /// <summary>
        /// Directory that holds the executing assembly.
        /// </summary>
        public string BaseDirectory
        {
            get
            {
                // GetExecutingAssembly gives the assembly that contains this base class, not the
                // one of a subclass defined elsewhere. Part of the CodeBase text is removed before
                // FileInfo parses it, and only the directory is kept.
                string codeBase = System.Reflection.Assembly.GetExecutingAssembly().CodeBase;
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(codeBase.Replace(StringResources.ReadString(4098), string.Empty));

                string directory = fileInfo.DirectoryName;

                return directory;
            }
        }

        /// <summary>
        /// Application name followed by the platform.
        /// </summary>
        public string UniqueId
        {
            // The platform is appended through its string form, so one Name on two platforms gives
            // two different ids.
            get { return Name + StringResources.ReadString(4115) + platform; }
        }

        public DesktopApplicationPlatform Platform
        {
            get { return platform; }
        }

        #endregion PROPERTIES

        #region ABSTRACT METHODS
        public abstract string Name { get; }
        public abstract String Vendor { get; }
        #endregion ABSTRACT METHODS
    }
}
