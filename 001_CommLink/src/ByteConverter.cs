using System;

namespace CommLink
{
    /// <summary>
    /// Numbers on the wire, most significant byte first. A uint takes three bytes (the 24-bit ids
    /// and record words), a ushort two; higher bits of a uint are not written.
    /// </summary>
    public static class ByteConverter
    {
        public static byte[] GetBytes(uint value)
        {
            return ToUInt24Bytes(value);
        }

        public static byte[] GetBytes(ushort value)
        {
            return ToUInt16Bytes(value);
        }

        public static byte[] ToUInt24Bytes(uint value)
        {
            return new byte[] { (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        public static byte[] ToUInt16Bytes(ushort value)
        {
            return new byte[] { (byte)(value >> 8), (byte)value };
        }

        /// <summary>
        /// Reads three bytes at offset and moves offset past them.
        /// </summary>
        public static uint GetUint24(byte[] buffer, ref int offset)
        {
            CheckLength(buffer, offset, 3);
            uint value = (uint)((buffer[offset] << 16) | (buffer[offset + 1] << 8) | buffer[offset + 2]);
            offset += 3;
            return value;
        }

        /// <summary>
        /// Reads two bytes at offset and moves offset past them.
        /// </summary>
        public static ushort GetUInt16(byte[] buffer, ref int offset)
        {
            CheckLength(buffer, offset, 2);
            ushort value = (ushort)((buffer[offset] << 8) | buffer[offset + 1]);
            offset += 2;
            return value;
        }

        private static void CheckLength(byte[] buffer, int offset, int length)
        {
            if (buffer == null) throw new ArgumentNullException("buffer");
            if (offset < 0 || buffer.Length - offset < length)
                throw new PacketFormatException("Buffer of " + buffer.Length + " bytes has no " + length + " bytes at offset " + offset);
        }
    }
}
