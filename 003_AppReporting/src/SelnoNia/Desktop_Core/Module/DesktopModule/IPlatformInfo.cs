namespace SelnoNia.Desktop_Core.Module.DesktopModule
{
    /// <summary>
    /// Marks an application object as the description of the platform it runs on.
    /// </summary>
    public interface IPlatformInfo
    {
    }
}
