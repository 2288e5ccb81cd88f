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
        /// <summary>
        /// The text typed, whether it can be typed in, and focus with all of it selected.
        /// </summary>
        string Text { get; set; }
        bool Enabled { get; set; }
        bool Focus();
        void SelectAll();
    }
}
