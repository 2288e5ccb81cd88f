using System;

namespace CommLink
{
    /// <summary>
    /// Hex text of byte arrays: two upper-case digits per byte, no separators, e.g. {0x0A, 0xC0}
    /// gives "0AC0".
    /// </summary>
    public static class Bytes
    {
        public static string ToHexString(byte[] data)
        {
            return ByteToHexBitFiddle(data);
        }

        /// <summary>
        /// Works out each digit from the nibble by arithmetic instead of a lookup or a format call.
        /// </summary>
        public static string ByteToHexBitFiddle(byte[] data)
        {
            if (data == null) throw new ArgumentNullException("data");

            char[] text = new char[data.Length * 2];
            for (int i = 0; i < data.Length; i++)
            {
                int high = data[i] >> 4;
                int low = data[i] & 0x0F;
                // 55 + 10 is 'A', 48 is '0'.
                text[i * 2] = (char)(high < 10 ? 48 + high : 55 + high);
                text[i * 2 + 1] = (char)(low < 10 ? 48 + low : 55 + low);
            }
            return new string(text);
        }

        /// <summary>
        /// The inverse of ByteToHexBitFiddle; either case is read. An odd number of digits reads
        /// as if led by a zero, so "C00001" and "0C00001" give the same bytes.
        /// </summary>
        public static byte[] HexBitFiddleToBytes(string hex)
        {
            if (hex == null) throw new ArgumentNullException("hex");

            int offset = hex.Length % 2;
            byte[] data = new byte[(hex.Length + offset) / 2];
            for (int i = 0; i < hex.Length; i++)
            {
                int position = i + offset;
                data[position / 2] |= (byte)(HexDigit(hex[i]) << (position % 2 == 0 ? 4 : 0));
            }
            return data;
        }

        private static int HexDigit(char digit)
        {
            if (digit >= '0' && digit <= '9') return digit - '0';
            if (digit >= 'A' && digit <= 'F') return digit - 'A' + 10;
            if (digit >= 'a' && digit <= 'f') return digit - 'a' + 10;
            throw new FormatException("'" + digit + "' is not a hex digit");
        }
    }
}
