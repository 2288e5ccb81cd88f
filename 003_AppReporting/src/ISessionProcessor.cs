namespace App.Reporting
{
    public interface IBindable
    {
        void Refresh();
        IEditableItem Source { get; }
        string Title {get;set;}
    }

    public interface IConfigurationSink
    {
        /// <summary>
        /// Setter-only members: the sink accepts each handler but exposes no way to read it back.
        /// </summary>
        ResponseReceivedHandler ConnectionTimeout { set; }
        DeviceReceptionHandler RetryPolicy { set; }
        ResponseReceivedHandler ReadTimeout { set; }
        DeviceReceptionHandler WritePolicy { set; }
        ValueResponseHandler Handler { set; }
        DeviceResponseHandler ResponseHandler { set; }
        ResponseHandler Logger { set; }
        ResponseDispatchHandler DispatchHandler { set; }
    }
}
