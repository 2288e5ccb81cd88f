namespace CommLink
{
    /// <summary>
    /// Nine-byte counter record: two 24-bit values, a one-byte poll number and a 16-bit check
    /// value.
    /// </summary>
    public class CounterRecord : IBinaryPacket
    {
        public const int BlockSize  = 9;

        private uint id;
        private uint reqId;
        private byte pollNum;
        private ushort crc;

        public CounterRecord(uint id, uint reqId, byte pollNum, ushort crc)
        {
            // Poll numbers above 15 are rejected, keeping the value within a nibble.
            if (pollNum > 15) throw new System.ArgumentException("Invalid pollNum: "
                + pollNum + "   ( > 15 )");


            this.id = id;
            this.reqId = reqId;
            this.pollNum = pollNum;
            this.crc = crc;
        }

        public byte[] ToBytes()
        {
            System.Collections.Generic.List<byte> byteList 
                = new System.Collections.Generic.List<byte>(CommLink.CounterRecord.BlockSize); // 3 + 3 + 1 + 2 Total 9

            // Only the low 24 bits of id and reqId are written; larger values lose their top byte.
            byteList.AddRange(ByteConverter.ToUInt24Bytes(id));
            byteList.AddRange(ByteConverter.ToUInt24Bytes(reqId));
            byteList.Add(pollNum);
            byteList.AddRange(ByteConverter.ToUInt16Bytes(crc));

            return byteList.ToArray();
        }

        public uint FirstValue 
        {
            get { return this.id; }
        }

        public uint SecondValue 
        {
            get { return this.reqId; }
        }

        public uint ThirdValue 
        {
            get { return this.pollNum; }
        }

        public ushort FourthValue 
        {
            get { return this.crc; }
        }
    }
}
