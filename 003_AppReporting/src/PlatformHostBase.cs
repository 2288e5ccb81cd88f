using System;
using SelnoNia.Desktop_Core.Module.DesktopApplication;
using SelnoNia.Desktop_Core.Module.DesktopModule;

namespace App.Reporting
{
    /// <summary>
    /// Base of the application object on the platform: the platform's folders, plus who runs the
    /// session and since when, which the application's SessionContext carries.
    /// </summary>
    public abstract class PlatformHostBase : DesktopModule
    {
        private readonly string sessionStart = DateTime.Now.ToString("o");

        protected PlatformHostBase(DesktopApplicationPlatform platform)
            : base(platform)
        {
        }

        public string SessionOwner
        {
            get { return Environment.UserName; }
        }

        public string SessionStart
        {
            get { return sessionStart; }
        }
    }
}
