using System.Collections.Generic;

namespace CommLink
{
    /// <summary>
    /// Fixed 14-byte device identity record: four 24-bit values followed by a 16-bit flags field.
    /// </summary>
    public class TagInfo : IBinaryPacket
    {
        /// <summary>
        /// Four 3-byte fields plus one 2-byte field: 3 * 4 + 2 = 14.
        /// </summary>
        public const int RecordSize = 14;

        private uint    serialNumber,
                        deviceId,
                        baseId,
                        mobileId;
        private ushort  flags;

        public TagInfo( uint serialNumber,
                        uint deviceId,
                        uint baseId,
                        uint mobileId,
                        ushort flags)
        {
            this.serialNumber = serialNumber;
            this.deviceId     = deviceId;
            this.baseId       = baseId;
            this.mobileId     = mobileId;
            this.flags        = flags;
        }


        public byte[] ToBytes()
        {
            List<byte> byteList = new List<byte>(CommLink.TagInfo.RecordSize);

            // Each uint is written as three bytes, so bits above 24 are not carried; a value over
            // 0xFFFFFF will not come back unchanged from Parse.
            byteList.AddRange(ByteConverter.ToUInt24Bytes(FirstValue));
            byteList.AddRange(ByteConverter.ToUInt24Bytes(SecondValue));
            byteList.AddRange(ByteConverter.ToUInt24Bytes(ThirdValue));
            byteList.AddRange(ByteConverter.ToUInt24Bytes(FourthValue));
            byteList.AddRange(ByteConverter.ToUInt16Bytes(FifthValue));

            return byteList.ToArray();
        }

        public static TagInfo Parse(byte[] buffer)
        {
            if (buffer == null )
                throw new System.ArgumentNullException("buffer");
            // Only an exact 14-byte buffer is accepted; shorter or longer input is rejected rather
            // than truncated or padded.
            if (buffer.Length != CommLink.TagInfo.RecordSize)
                throw new PacketFormatException("Invalid length " + buffer.Length + 
                    " buffer must be " + CommLink.TagInfo.RecordSize);

            // Fields are read in the same order ToBytes writes them, with index advanced by each
            // read.
            int  index          = 0;
            uint serialNumber   = ByteConverter.GetUint24(buffer, ref index);
            uint deviceId       = ByteConverter.GetUint24(buffer, ref index);
            uint baseId         = ByteConverter.GetUint24(buffer, ref index);
            uint mobileId       = ByteConverter.GetUint24(buffer, ref index);
            ushort flags        = ByteConverter.GetUInt16(buffer, ref index);


            TagInfo tagInfo = new TagInfo(serialNumber, deviceId,
                                            baseId, mobileId, flags);

            return tagInfo;
        }

        public uint FirstValue {
            get { return this.serialNumber;}
        }
        public uint SecondValue {
            get { return this.deviceId;}
        }
        public uint ThirdValue {
            get { return this.baseId;}
        }
        public uint FourthValue {
            get { return this.mobileId; }
        }
        public ushort FifthValue {
            get {return this.flags; }
        }
    }
}
