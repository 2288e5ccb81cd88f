/*
 * Stores fourteen status values fixed at construction and flattens them into one byte array in a
 * set order. The constructor rejects two out-of-range serial settings before storing anything.
 * After that no member changes a field, so repeated ToBytes calls give the same bytes. The Word
 * properties return the uint fields and the Nibble properties return the byte fields, each
 * numbered by its position in that byte order.
 */
using System;
using System.Collections.Generic;

namespace CommLink
{
    public class EncodedHeader : IBinaryPacket
    {
        /// <summary>
        /// ToBytes uses this only as the list's starting capacity. A List grows past it, so it
        /// neither limits nor pads the output.
        /// </summary>
        public const int BodyLength = 30;

        public const int TagLength = 19;

        public const int FrameLength = 30;

        /// <summary>
        /// ToBytes passes uint fields through ByteConverter.GetBytes and writes each byte field as
        /// one byte, so changing a field's type changes the layout.
        /// </summary>
        private uint rfAmpTemp;
        private uint rfAmpFaults;
        private byte rs232dataType;
        private byte rs232parity;
        private uint rs232stopBit;
        private uint rs232baudRate;
        private byte rs232flowControl;
        private byte rs232xonChar;
        private uint rs232xoffChar;
        private uint gpioInputState;
        private uint temperatureBmc;
        private byte temperatureBd2;
        private byte temperatureBd3;
        private uint milliseconds;

        /// <summary>
        /// constructor
        /// </summary>
        public EncodedHeader(
            uint rfAmpTemp,
            uint rfAmpFaults,
            byte rs232dataType,
            byte rs232parity,
            uint rs232stopBit,
            uint rs232baudRate,
            byte rs232flowControl,
            byte rs232xonChar,
            uint rs232xoffChar,
            uint gpioInputState,
            uint temperatureBmc,
            byte temperatureBd2,
            byte temperatureBd3,
            uint milliseconds
        )
        {
            // A value above 15 needs more than four bits, so 16 throws while 15 is accepted. The
            // check runs before any field is set.
            if (rs232dataType > 15)
                throw new ArgumentException((int)rs232dataType + " is NOT a valid 'rs232dataType' value (0 - 13)");

            if (rs232parity > 15)
                throw new ArgumentException((int)rs232parity + " is NOT a valid 'rs232parity' value (0 - 4)");

            // Only the data type and parity are range-checked. Every other value, including the
            // stop bit and baud rate, is stored as given.
            this.rfAmpTemp = rfAmpTemp;
            this.rfAmpFaults = rfAmpFaults;

            this.rs232dataType = rs232dataType;
            this.rs232parity = rs232parity;

            this.rs232stopBit = rs232stopBit;
            this.rs232baudRate = rs232baudRate;

            this.rs232flowControl = rs232flowControl;
            this.rs232xonChar = rs232xonChar;

            this.rs232xoffChar = rs232xoffChar;
            this.gpioInputState = gpioInputState;

            this.temperatureBmc = temperatureBmc;
            this.temperatureBd2 = temperatureBd2;

            this.temperatureBd3 = temperatureBd3;
            this.milliseconds = milliseconds;
        }

        public byte[] ToBytes()
        {
            // Appending in this exact sequence defines the byte layout, so reordering these lines
            // changes what a receiver reads.
            List<byte> buffer = new List<byte>(BodyLength);
            buffer.AddRange(ByteConverter.GetBytes(rfAmpTemp));
            buffer.AddRange(ByteConverter.GetBytes(rfAmpFaults));
            // Data type and parity are added as single bytes, so they sit side by side between
            // rfAmpFaults and rs232stopBit.
            buffer.Add(rs232dataType);
            buffer.Add(rs232parity);
            buffer.AddRange(ByteConverter.GetBytes(rs232stopBit));
            buffer.AddRange(ByteConverter.GetBytes(rs232baudRate));
            buffer.Add(rs232flowControl);
            buffer.Add(rs232xonChar);
            buffer.AddRange(ByteConverter.GetBytes(rs232xoffChar));
            buffer.AddRange(ByteConverter.GetBytes(gpioInputState));
            buffer.AddRange(ByteConverter.GetBytes(temperatureBmc));
            buffer.Add(temperatureBd2);
            buffer.Add(temperatureBd3);
            buffer.AddRange(ByteConverter.GetBytes(milliseconds));
            // Each call returns a new array, so a caller can change it without affecting this
            // record.
            return buffer.ToArray();
        }



        // properties
        public uint FirstWord
        {
            // Word numbering follows the order of the uint fields in ToBytes: FirstWord returns
            // rfAmpTemp and EighthWord returns milliseconds.
            get { return rfAmpTemp;  }
        }

        public uint SecondWord
        {
            get { return rfAmpFaults; }
        }

        /// <summary>
        /// Nibble numbering follows the order of the single-byte fields in ToBytes. Only the first
        /// two are held to 0–15 by the constructor, so ThirdNibble to SixthNibble can hold any byte
        /// value.
        /// </summary>
        public byte FirstNibble
        {
            get { return rs232dataType; }
        }

        public byte SecondNibble
        {
            get { return rs232parity; }
        }

        public uint ThirdWord
        {
            get { return rs232stopBit; }
        }

        public uint FourthWord
        {
            get { return rs232baudRate; }
        }

        public byte ThirdNibble
        {
            get { return rs232flowControl; }
        }

        public byte FourthNibble
        {
            get { return rs232xonChar; }
        }

        public uint FifthWord
        {
            get { return rs232xoffChar; }
        }


        public uint SixthWord
        {
            get { return gpioInputState; }
        }

        public uint SeventhWord
        {
            get { return temperatureBmc;  }
        }

        public byte FifthNibble
        {
            get { return temperatureBd2; }
        }

        public byte SixthNibble
        {
            get { return temperatureBd3; }
        }

        /// <summary>
        /// This is the last value in the ToBytes sequence, returned exactly as it was passed to the
        /// constructor.
        /// </summary>
        public uint EighthWord
        {
            get
            {
                return milliseconds;
            }
        }



    }
}
