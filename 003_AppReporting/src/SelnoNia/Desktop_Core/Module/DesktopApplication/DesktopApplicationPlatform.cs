namespace SelnoNia.Desktop_Core.Module.DesktopApplication
{
    /// <summary>
    /// The operating system the desktop application runs on. 004 names the Unix value
    /// DESKTOP_APPLICATION_PLATFORM_UNIX and 003 names it Linux: both are the same value.
    /// </summary>
    public enum DesktopApplicationPlatform
    {
        DESKTOP_APPLICATION_PLATFORM_WINDOWS,
        DESKTOP_APPLICATION_PLATFORM_UNIX,
        Linux = DESKTOP_APPLICATION_PLATFORM_UNIX
    }
}
