namespace CommLink
{
    /// <summary>
    /// Participant response frame: a header byte, a transmit-attempt byte, then the selection bytes
    /// as-is.
    /// </summary>
    public class ResponseFrame : IBinaryPacket, ISequenced, ITransmittable, IPacketPayload
    {
        private byte[] txData;
        private byte sequenceNumber;
        private bool completed;
        private byte txAttempt;

        public ResponseFrame(byte sequenceNumber, bool completed, 
            byte[] txData, byte txAttempt)
        {
            if ((sequenceNumber & 0xF0) > 0)
                throw new System.ArgumentException("Invalid sequenceNum: " + sequenceNumber 
                + " (Should be < 16)");
            if (txData == null) 
                throw new System.ArgumentException("txData");
            
            this.sequenceNumber = sequenceNumber;
            this.completed      = completed;
            // The caller's array is cloned so later changes to it cannot alter this frame's
            // payload.
            this.txData         = (byte[])txData.Clone();
            this.txAttempt      = txAttempt;
        }

        public byte[] ToBytes()
        {
            byte firstByte  = (byte) (SequenceNumber << 4);
            // Sequence number in the high nibble, completed flag in bit 0; the remaining bits are
            // left zero.
            firstByte       = (byte) (firstByte | (Completed ? 1 : 0));
            byte txAttempt  = this.TxAttempt;

            int byteLength  = 2 + txData.Length;
            byte[] result = new byte[byteLength];

            result[0] = firstByte;
            result[1] = txAttempt;

            System.Array.Copy(txData, 0, result, 2, txData.Length);

            return result;
        }

        public static ResponseFrame Parse(byte[] buffer)
        {
            if (buffer == null)
                throw new System.ArgumentNullException("buffer");


            // The hex form is built up front so every error message below can include the raw
            // input.
            string hex = Bytes.ByteToHexBitFiddle(buffer);

            const int MINIMUM_BYTE_LENGTH = 2;

            if (buffer.Length < MINIMUM_BYTE_LENGTH) throw new PacketFormatException(
                "Invalid length: " + buffer.Length
                + " Must be at least " + MINIMUM_BYTE_LENGTH + "  for PollResponse. [" + hex);

            byte octet              = buffer[0];
            byte sequenceNum        = (byte)(octet >> 4);
            byte unauthenticated    = (byte) (octet & 0x0F);


            // The low nibble must be exactly 0 or 1; any other bit set there marks the frame as
            // malformed.
            if (unauthenticated > 1)
                throw new System.ArgumentException("Invalid authenticated  " + unauthenticated
                + " Must be 0 or 1 [" + hex);

            bool completed = (unauthenticated != 0);

            byte txAttempt = buffer[1];

            // A two-byte buffer is valid and yields an empty selection array, never null.
            int dataLength = buffer.Length - 2;
            byte[] data = new byte[dataLength];

            if (dataLength > 0)
                System.Array.Copy(buffer, 2, data, 0, dataLength);

            ResponseFrame responseFrame = new ResponseFrame(sequenceNum, completed, data, txAttempt);

            return responseFrame;
        }

        /// <summary>
        /// Returns a copy each time, so callers cannot change the stored bytes.
        /// </summary>
        public byte[] SelectionBytes 
        {
            get { return (byte[])this.txData.Clone(); }
        }

        public byte SequenceNumber 
        {
            get { return this.sequenceNumber; }
            private set { this.sequenceNumber = value; }
        }

        public bool Completed 
        {
            get { return this.completed; }
            private set { this.completed = value; }
        }

        public byte TxAttempt 
        {
            get { return this.txAttempt; }
            private set { this.txAttempt = value; }
        }
    }
}
