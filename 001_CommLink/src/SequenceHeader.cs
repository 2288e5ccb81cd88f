/*
 * Models a two-byte header carrying a sequence number and a transmission attempt. FromBytes reads
 * byte 0 as the sequence number and byte 1 as the attempt, and ToBytes writes them back in the
 * same order, so a valid header round-trips unchanged.
 */
namespace CommLink
{
    using System;

    public class SequenceHeader : IBinaryPacket, ISequenced
    {
        public const int HeaderLength = 2;
        private byte sequenceNumber;
        private byte txAttempt;

        public SequenceHeader(byte sequenceNumber, byte txAttempt)
        {
            // Only the low four bits may be set, so sequence numbers run from 0 to 15: 15 (0x0F)
            // passes and 16 (0x10) throws. txAttempt is not range-checked here.
            if ((sequenceNumber & 240) > 0)
            {
                throw new ArgumentException(string.Concat(new object[] { Strings.Get(0xf56), sequenceNumber, Strings.Get(0xf87) }));
            }
            this.SequenceNumber = sequenceNumber;
            this.TxAttempt = txAttempt;
        }

        public static SequenceHeader FromBytes(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException(Strings.Get(0x2ffd));
            }
            // Exactly two bytes are required, and a first byte above 15 then fails in the
            // constructor.
            if (data.Length != 2)
            {
                throw new PacketFormatException(Strings.Get(0x3034) + data.Length + Strings.Get(0x3075) + 2);
            }
            byte sequenceNumber = data[0];
            byte txAttempt = data[1];
            return new SequenceHeader(sequenceNumber, txAttempt);
        }

        public byte[] ToBytes() => 
            new byte[] { this.SequenceNumber, this.TxAttempt };

        public byte SequenceNumber
        {
            get => 
                this.sequenceNumber;
            private set
            {
                this.sequenceNumber = value;
            }
        }

        public byte TxAttempt
        {
            get => 
                this.txAttempt;
            private set
            {
                this.txAttempt = value;
            }
        }
    }
}
