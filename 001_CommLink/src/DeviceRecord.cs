namespace CommLink
{
    /// <summary>
    /// Body of the channel 12 status frame: the fields of EncodedHeader (channel 11) after its
    /// first two words, in the same order and widths, 24 bytes.
    /// </summary>
    public class DeviceRecord : IBinaryPacket
    {
        public const int RecordLength = 24;

        private EncodedHeader body;

        public DeviceRecord(byte rs232dataType, byte rs232parity, uint rs232stopBit, uint rs232baudRate, byte rs232flowControl, byte rs232xonChar,
                            uint rs232xoffChar, uint gpioInputState, uint temperatureBmc, byte temperatureBd2, byte temperatureBd3, uint milliseconds)
        {
            this.body = new EncodedHeader(0, 0, rs232dataType, rs232parity, rs232stopBit, rs232baudRate, rs232flowControl, rs232xonChar,
                                          rs232xoffChar, gpioInputState, temperatureBmc, temperatureBd2, temperatureBd3, milliseconds);
        }

        public byte[] ToBytes()
        {
            // The two leading words take three bytes each.
            byte[] all = body.ToBytes();
            byte[] record = new byte[all.Length - 6];
            System.Array.Copy(all, 6, record, 0, record.Length);
            return record;
        }
    }
}
