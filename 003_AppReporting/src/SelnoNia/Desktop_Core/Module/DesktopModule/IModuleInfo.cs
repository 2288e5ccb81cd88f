namespace SelnoNia.Desktop_Core.Module.DesktopModule
{
    /// <summary>
    /// Marks an application object as the description of a module of the platform.
    /// </summary>
    public interface IModuleInfo
    {
    }
}
