namespace App.Reporting
{
    /// <summary>
    /// Connection state is reported through Connected and Disconnected events; Reconnect is the way
    /// back.
    /// </summary>
    public interface IDeviceEventSource : IConnectionSettings
    {
        string Description { get; set; }
        event System.EventHandler Connected;
        event System.EventHandler Disconnected;
        void Reconnect();
        event System.EventHandler TextChanged;
    }
}
