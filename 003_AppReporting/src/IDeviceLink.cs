namespace App.Reporting
{
    public interface IDeviceLink
    {
        void SetAutoReconnect(bool enabled);
        IEditableItem Channel { get; }
        INotifiable Primary { get; }
        INotifiable Secondary { get; }
        IActionItem Input { get; }
        IActionItem Output { get; }
        IDeviceEventSource LinkStatus { get; }
        void Reconnect();
    }
}
