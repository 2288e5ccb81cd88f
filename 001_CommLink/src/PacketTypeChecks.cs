namespace CommLink
{
    /// <summary>
    /// The channels of the transactions that PacketDispatcher handles, one pair per codec: a special
    /// frame opens a transaction, the accepted frames that follow carry its data.
    /// </summary>
    public static class PacketTypeChecks
    {
        /// <summary>
        /// 0xA0, 0xA7, 0xAA and 0xAC.
        /// </summary>
        public static bool IsSpecialFrame(Frame frame)
        {
            byte channel = frame.Channel;
            return channel == 0xA0 || channel == 0xA7 || channel == 0xAA || channel == 0xAC;
        }

        /// <summary>
        /// 0xA3, 0xA8, 0xAB and 0xAD, the CommLinkSubmitPacketType of each codec.
        /// </summary>
        public static bool IsAcceptedFrame(Frame frame)
        {
            byte channel = frame.Channel;
            return channel == 0xA3 || channel == 0xA8 || channel == 0xAB || channel == 0xAD;
        }
    }
}
