using System;
using System.Collections.Generic;
using System.Text;
using log4net;

namespace CommLink
{
    public class DevicePacket : IBinaryPacket
    {
        /// <summary>
        /// Nominal serialized size. ToBytes writes the device ID bytes followed by one channel
        /// byte.
        /// </summary>
        public const int SerializedLength = 5;
        private byte channelIndex;
        private uint deviceId;

        public DevicePacket(uint deviceId, byte channelIndex) 
        {
            // The channel index must fit in the low four bits, so 0 to 15 are accepted.
            if (channelIndex > 15)
            {
                throw new ArgumentException("Invalid packet version: "
                                            + channelIndex + " (should just occupy least significant four bits)");
            }

            this.deviceId = deviceId;
            this.channelIndex = channelIndex;
        }

        public byte[] ToBytes()
        {
            // The device ID goes first, then the channel index as the final byte.
            List<byte> builder = new List<byte>(4);
            builder.AddRange(ByteConverter.GetBytes(deviceId));
            builder.Add(this.channelIndex);
            return builder.ToArray();
        }

        public uint DeviceId
        {
            get { return deviceId; }
        }

        public uint ChannelIndex
        {
            get { return channelIndex; }
        }
    }

    public class AckPacket : CommLinkPacket
    {
        /// <summary>
        /// The value passed to the base constructor identifies acknowledgement packets.
        /// </summary>
        public AckPacket() : base(163) { }
    }

    /// <summary>
    /// Packet made of a four bit sequence number, the number of user selections, a transmit attempt
    /// and up to ten two bit selection IDs packed four to a byte.
    /// </summary>
    public class UserSelectionPacket : IBinaryPacket,
                                       ISequenced,
                                       ITransmittable,
                                       IPacketPayload
    {
        private const int HeaderLength = 2;
        private byte[] selectionBytes;
        private byte sequenceNumber;
        private byte noOfUserSelections;
        private byte txAttempt;

        /// <summary>
        /// Constructs a new user selection packet.
        /// </summary>
        /// <param name="seqNum">The 4 bit Sequence Number to be used in the packet.</param>
        /// <param name="selections">The selection IDs stored in this packet.</param>
        /// <param name="txAttempt">The transmit attempt.</param>
        public UserSelectionPacket(byte seqNum, byte[] selections, byte txAttempt)
        {
            // The sequence number shares byte 0 with the selection count, so it must stay within 0
            // to 15.
            if ((seqNum & 0xF0) > 0) // check the big four bits are all zero
            {
                throw new ArgumentException("Invalid sequence number: " + seqNum
                                            + " (should just occupy least significant four bits)");
            }
            if (selections == null)
            {
                throw new ArgumentNullException("Must specify at least one buffer ID in an AT+Log packet");
            }
            // The count is stored in four bits next to the sequence number, and Parse accepts only
            // 1 to 10. Ten two-bit IDs fill at most three bytes.
            if (selections.Length > 10) // just to stop people being silly and making packets too long
            {
                throw new ArgumentException("Can't specify more than 10 buffer IDs in an AT+Log packet ("
                                            + selections.Length + " specified)");
            }

            this.SequenceNumber = seqNum;
            this.NoOfUserSelections = (byte)selections.Length;
            // The array is cloned so that later changes by the caller cannot alter the packet.
            this.selectionBytes = (byte[])selections.Clone();
            this.TxAttempt = txAttempt;
        }

        /// <summary>
        /// Writes out the packet specified by this object as a byte array, suitable for transmission.
        /// </summary>
        /// <returns>The packet as a byte array.</returns>
        public byte[] ToBytes()
        {
            // The sequence number goes in the high nibble and the selection count in the low
            // nibble. For example, sequence 3 with 5 selections gives 0x35.
            byte byte0 = (byte)(this.SequenceNumber << 4);
            byte0 |= this.NoOfUserSelections;

            byte byte1 = this.TxAttempt;

            // Between zero and three bytes of packed two-bit IDs follow the two header bytes.
            byte[] tail = getBufferIDsAsBytes();

            byte[] final = new byte[HeaderLength + tail.Length];
            final[0] = byte0;
            final[1] = byte1;

            Array.Copy(tail, 0, final, HeaderLength, tail.Length);
            return final;
        }

        /// <summary>
        /// Packs the buffer ids into a byte array such that four are packed into every byte, each pack
        /// needing only two bits.
        /// </summary>
        /// <returns></returns>
        private byte[] getBufferIDsAsBytes()
        {
            int numOfBits, numOfBytes, arrayLength;
            getNeededLength(this.NoOfUserSelections, out numOfBits, out numOfBytes, out arrayLength);

            byte[] amalgamatedIds = new byte[arrayLength];

            // this is where we store the current buffer to work with
            byte[] current = selectionBytes;

            int ai = 0; // array index

            // iterate over all the buffer IDs
            for (int bi = 1; bi <= NoOfUserSelections; bi++)
            {
                byte readIn = current[bi - 1];

                byte to = amalgamatedIds[ai];

                // The first ID of each group goes in bits 7-6, then bits 5-4, then 3-2, then 1-0.
                // For example, IDs {1, 2, 3, 0} pack to 0x6C.
                int shift = (bi % 4);
                byte shiftedByte;
                switch (shift)
                {
                    case 0:
                        shiftedByte = (byte)(readIn << 0);
                        break;
                    case 1:
                        shiftedByte = (byte)(readIn << 6);
                        break;
                    case 2:
                        shiftedByte = (byte)(readIn << 4);
                        break;
                    case 3:
                        shiftedByte = (byte)(readIn << 2);
                        break;
                    default:
                        throw new Exception("Unexpected value " + shift + " in switch in getBufferIDsAsBytes()");
                }

                // Each ID is ORed into its slot, so only the low two bits of a selection fit its
                // own slot.
                to |= shiftedByte;
                amalgamatedIds[ai] = to;

                // The output index advances only after the fourth ID has filled bits 1-0.
                if (shift == 0)
                {
                    ai++;
                }
            }

            return amalgamatedIds;
        }

        /// <summary>
        /// Converts an array of bytes into a user selection packet.
        /// </summary>
        /// <param name="data">The byte array from which to parse the packet.</param>
        /// <returns>The concrete packet structure.</returns>
        public static UserSelectionPacket Parse(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            // get a string version of this packet in case we come to throw an exception.
            string packetAsString = Bytes.ToHexString(data);

            // Three to five bytes means two header bytes plus one to three packed ID bytes. This
            // matches 1 to 10 IDs.
            if(data.Length < 3){
                throw new PacketFormatException("Parameter array only "
                                            + data.Length + " bytes in length (should be at least three)."
                                            + "Packet: " + packetAsString);
            }

            if (data.Length > 5)
            {
                throw new PacketFormatException("Parameter array only "
                                            + data.Length + " bytes in length (should not be more than five)."
                                            + "(Packet: " + packetAsString);
            }

            byte byte0 = data[0];
            byte seqNo = (byte)(byte0 >> 4);
            byte noOfContents = (byte)(byte0 & 0x0f);

            // check that we have 0 < noOfContents <= 10
            if (noOfContents <= 0 || noOfContents > 10)
            {
                throw new Exception("Bad noOfContents: " + noOfContents + ". (Packet: " + packetAsString);
            }

            byte byte1 = data[1];

            // check we have the right number of bytes to represent noOfContents
            int countOfEncodedBufferIdBytes = data.Length - HeaderLength;
            int numOfBits, numOfBytes, len;
            getNeededLength(noOfContents, out numOfBits, out numOfBytes, out len);
            // The trailing byte count must match the count exactly. For example, 5 IDs need 10
            // bits, which is 2 bytes, so the packet is 4 bytes long.
            if (countOfEncodedBufferIdBytes != len)
            {
                throw new Exception("We only have " + countOfEncodedBufferIdBytes
                                        + " byte(s) left over for the encoded buffer. Expecting "
                                        + len + " if noOfContents is " + noOfContents
                                        + " (Packet: " + packetAsString);
            }

            // parse the packed buffer ids
            byte[] bufferIds = getBufferIDsFromBytes(data, noOfContents);

            UserSelectionPacket to_return
                = new UserSelectionPacket(seqNo, bufferIds, byte1);
            return to_return;
        }

        /// <summary>
        /// This rounds count * 2 bits up to whole bytes. For example, 4 IDs need 1 byte, 5 need 2
        /// and 10 need 3.
        /// </summary>
        private static void getNeededLength(int count, out int numOfBits, out int numOfBytes, out int arrayLength)
        {
            // we're storing a bunch of two bit packed IDs - step 1 is to see how many bits we have overall
            numOfBits = count * 2;

            numOfBytes = numOfBits / 8; // see how many bytes we need
            if (numOfBits % 8 != 0) // if we got a remainder (that was more than zero)
            {
                arrayLength = numOfBytes + 1;
            }
            else
            {
                arrayLength = numOfBytes;
            }
        }

        private static byte[] getBufferIDsFromBytes(byte[] data, int count)
        {
            if (count == 0) // no buffer ids specified
            {
                return new byte[0];
            }

            int remainder = count;
            List<byte> builder = new List<byte>(count);
            for (int i = HeaderLength; i < data.Length; i++) // process them
            {
                byte b = data[i];
                // Every byte holds four IDs except possibly the last, which holds the remainder.
                int pairCount = remainder >= 4 ? 4 : remainder;

                byte[] split = splitByteIntoArrayOfBitPairs(b, pairCount);
                builder.AddRange(split);

                remainder -= pairCount;
            }
            return builder.ToArray();
        }

        /// <summary>
        /// Takes a byte and splits it into one to four bytes. Each output byte represents only two
        /// bits from the input.
        /// 
        /// The count says how many bytes we expect to be output. So splitByteIntoArrayOfBitPairs(0x34, 3)
        /// splits 0011 0100 into a three byte array - 00000000, 00000011, 00000001.
        /// 
        /// </summary>
        /// <param name="value"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        private static byte[] splitByteIntoArrayOfBitPairs(byte value,
                                                    int count)
        {
            // check we've been called with a valid count
            if (count < 1 || count > 4)
            {
                throw new ArgumentException("Expecting a count that's between one and four inclusive, rather than " 
                                            + count + ".");
            }

            // Pairs are read from the top two bits down, the same order ToBytes packs them.
            int shift = 6;
            byte[] arr = new byte[count];
            for (int i = 0; i < count; i++)
            {
                byte shifted = (byte)(value >> shift);
                byte shiftedAndMasked = (byte)(shifted & 0x03); // 0000 0011
                arr[i] = shiftedAndMasked;

                shift -= 2;
            }
            return arr;
        }

        /// <summary>
        /// Returns a copy of the selection IDs within this packet.
        /// </summary>
        public byte[] SelectionBytes
        {
            get { return (byte[])selectionBytes.Clone(); }
        }

        public byte SequenceNumber
        {
            get { return sequenceNumber; }
            private set { sequenceNumber = value; }
        }


        public byte NoOfUserSelections
        {
            get { return noOfUserSelections; }
            private set { noOfUserSelections = value; }
        }


        public byte TxAttempt
        {
            get { return txAttempt; }
            private set { txAttempt = value; }
        }
    }

    /// <summary>
    /// Two raw bytes: the sequence number, then the transmit attempt. Neither value is range
    /// checked.
    /// </summary>
    public class StatusPacket : IBinaryPacket, ITransmittable
    {
        public const int PayloadLength = 2;
        private byte sequenceNumber;
        private byte txAttempt;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sequenceNumber">Sequence number</param>
        /// <param name="txAttempt">TxAttempt</param>
        public StatusPacket(byte sequenceNumber, byte txAttempt) 
        {
            this.sequenceNumber = sequenceNumber;
            this.txAttempt = txAttempt;
        }

        /// <summary>
        /// Writes out the packet specified by this object as a byte array, suitable for transmission.
        /// </summary>
        /// <returns>The packet as a byte array.</returns>
        public byte[] ToBytes()
        {
            List<byte> builder = new List<byte>(PayloadLength);
            builder.Add(sequenceNumber);
            builder.Add(txAttempt);
            return builder.ToArray();
        }

        /// <summary>
        /// Converts an array of bytes into a status packet.
        /// </summary>
        /// <param name="data">Raw packet to parse</param>
        /// <returns>New status packet</returns>
        public static StatusPacket Parse(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            // The length must be exactly two. Any other length is rejected rather than truncated.
            if (data.Length != PayloadLength)
            {
                throw new PacketFormatException("Parameter array only "
                                            + data.Length + " bytes in length (should be " + PayloadLength);
            }

            byte sequence = data[0];
            byte attempt = data[1];
            StatusPacket to_return = new StatusPacket(sequence, attempt);
            return to_return;
        }

        public byte SequenceNumber
        {
            get { return sequenceNumber; }
        }


        public byte TxAttempt
        {
            get { return txAttempt; }
        }
    }
}
