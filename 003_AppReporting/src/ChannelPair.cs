namespace App.Reporting
{
    /// <summary>
    /// The receiver's radio channel pair: the transmit channel and the receive channel, each 0 to 15
    /// as the hub's channel options carry them. RangeBinding calls them MinChannel and MaxChannel,
    /// SessionClient Channel and SubChannel. Mode and Channel_ID are the pair as one number, the
    /// channel code shown to the user: transmit channel in the high nibble, receive in the low.
    /// </summary>
    public class ChannelPair
    {
        private readonly int channel;
        private readonly int subChannel;

        public ChannelPair(int channel, int subChannel)
        {
            this.channel = channel;
            this.subChannel = subChannel;
        }

        public int Channel { get { return channel; } }
        public int SubChannel { get { return subChannel; } }
        public int MinChannel { get { return channel; } }
        public int MaxChannel { get { return subChannel; } }
        public int Channel_ID { get { return (channel << 4) | subChannel; } }
        public int Mode { get { return Channel_ID; } }

        public override string ToString()
        {
            return channel + "/" + subChannel;
        }
    }
}
