namespace App.Reporting
{
    /// <summary>
    /// The caption of the application's messages, read as Title or Caption (ApplicationTitle comes
    /// from IDesktopContext).
    /// </summary>
    public interface IDeviceClient
    {
        string Title { get; }
        string Caption { get; }
    }
}
