namespace App.Reporting
{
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

    /// <summary>
    /// A key press or submitted value from a device: its serial, the value, the transmit attempt,
    /// the reception time and whether it was submitted; the handler may hand back work to run later.
    /// </summary>
    public delegate bool ResponseReceivedHandler(string deviceSerial, int value, int txAttempt, long receptionIdentifier, bool isSubmission, ref System.Action postResponseAction);

    /// <summary>
    /// A device made itself known (presence), with the reception time.
    /// </summary>
    public delegate void DeviceReceptionHandler(string deviceSerial, long receptionIdentifier);
}
