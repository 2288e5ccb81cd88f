using System;
using System.Collections.Generic;

namespace CommLink
{
    /// <summary>
    /// Codec of a transaction that carries one value: the special frame opens it and the first
    /// accepted frame completes it. Both are ResponseFrame payloads; the value is the accepted
    /// frame's data read as a number, most significant byte first (one to four bytes).
    /// </summary>
    public class CommLinkPacket : IPacketCodec
    {
        private byte packetType;

        /// <summary>
        /// packetType is the channel of the accepted frames.
        /// </summary>
        public CommLinkPacket(int packetType)
        {
            this.packetType = (byte)packetType;
        }

        public byte CommLinkSubmitPacketType
        {
            get { return packetType; }
        }

        public IPacketPayload Parse(byte[] data)
        {
            if (data == null) throw new ArgumentNullException("data");
            return ResponseFrame.Parse(data);
        }

        /// <summary>
        /// Takes the accepted frame's data as the session's and reports the session complete.
        /// </summary>
        public bool TryDecode(IPacketPayload payload, IList<IPacketPayload> payloads, byte[] input, out byte[] output)
        {
            if (payload == null) throw new ArgumentNullException("payload");

            output = payload.SelectionBytes;
            return true;
        }

        /// <summary>
        /// Returns the value as a boxed int.
        /// </summary>
        public object DecodeObject(byte[] data)
        {
            if (data == null) throw new ArgumentNullException("data");
            if (data.Length < 1 || data.Length > 4)
                throw new PacketFormatException("A value takes 1 to 4 bytes, not " + data.Length + ": " + Bytes.ToHexString(data));

            int value = 0;
            foreach (byte b in data)
            {
                value = (value << 8) | b;
            }
            return value;
        }
    }

    /// <summary>
    /// The one-value transaction of channels 0xA7/0xA8.
    /// </summary>
    public class AckPacket2 : CommLinkPacket
    {
        public AckPacket2() : base(168) { }
    }
}
