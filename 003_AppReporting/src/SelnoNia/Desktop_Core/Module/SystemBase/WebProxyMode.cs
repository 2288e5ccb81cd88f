namespace SelnoNia.Desktop_Core.Module.SystemBase
{
    /// <summary>
    /// How web requests find their proxy: the system's settings, one typed-in address, or none.
    /// </summary>
    public enum WebProxyMode
    {
        Automatic,
        Manual,
        NoProxy
    }
}
