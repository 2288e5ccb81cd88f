namespace App.Reporting
{
    /// <summary>
    /// The link to the keypad receiver (SessionClient): whether it is connected, the receiver's
    /// details, its inbox port, sending the radio channel pair, and the connect / disconnect and
    /// channel configuration events.
    /// </summary>
    public interface IParticipantChannel
    {
        bool IsConnected { get; }
        ConnectionInfo2 Transport { get; }
        CommLink.IDevice Inbox { get; }
        void Send(ChannelPair channel);
        event DeviceConnectionHandler MessageReceived;
        event ConfigurationHandler StatusChanged;
    }

    /// <summary>
    /// Handles a frame received from the receiver: returns the reply to send (or null) and may hand
    /// back work to run afterwards on the main thread.
    /// </summary>
    public delegate CommLink.Frame PacketHandler(CommLink.Frame packet, long receptionIdentifier, ref System.Action postResponseAction);
}
