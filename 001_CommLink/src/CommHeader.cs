using System;
using System.Collections.Generic;

namespace CommLink
{
    /// <summary>
    /// Body of the channel 161 reply to a special frame: the frame's sequence number, then the
    /// 24-bit address given to its session.
    /// </summary>
    public class CommHeader : IBinaryPacket
    {
        public const int HeaderLength = 4;
        private byte sequenceNumber;
        private uint identifier;

        public CommHeader(byte sequenceNumber, uint identifier)
        {
            if ((sequenceNumber & 0xF0) > 0)
                throw new ArgumentException("Invalid sequence number: " + sequenceNumber + " (should be < 16)");
            this.sequenceNumber = sequenceNumber;
            this.identifier = identifier;
        }

        public byte[] ToBytes()
        {
            List<byte> builder = new List<byte>(HeaderLength);
            builder.Add(sequenceNumber);
            builder.AddRange(ByteConverter.ToUInt24Bytes(identifier));
            return builder.ToArray();
        }
    }

    /// <summary>
    /// One byte whose low four bits hold a value such as a sequence number.
    /// </summary>
    public class LowNibbleField : IBinaryPacket
    {
        private byte value;

        public LowNibbleField(byte value)
        {
            if (value > 15)
                throw new ArgumentException("Invalid value: " + value + " (should be < 16)");
            this.value = value;
        }

        public byte[] ToBytes()
        {
            return new byte[] { value };
        }
    }
}
