namespace App.Reporting
{
    /// <summary>
    /// The window that owns a dialog or message.
    /// </summary>
    public class DeviceRequest
    {
    }
}
