using System;
using System.Security.Cryptography;
using System.Text;

namespace App.Reporting
{
    /// <summary>
    /// Byte and text helpers of the licence store. Licence keys and records are written as text in
    /// Base32 (RFC 4648 letters and digits, no padding).
    /// </summary>
    internal static class ByteHelper
    {
        private const string Base32Letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";

        public static bool IsNullOrEmpty(string text)
        {
            return string.IsNullOrEmpty(text);
        }

        public static bool IsNullOrEmpty(byte[] data)
        {
            return data == null || data.Length == 0;
        }

        /// <summary>
        /// A copy of the array; null stays null.
        /// </summary>
        public static byte[] Copy(byte[] data)
        {
            return data == null ? null : (byte[])data.Clone();
        }

        public static byte[] Duplicate(byte[] data)
        {
            return Copy(data);
        }

        /// <summary>
        /// The parts one after the other.
        /// </summary>
        public static byte[] Concat(byte[][] parts)
        {
            int length = 0;
            foreach (byte[] part in parts)
            {
                length += part.Length;
            }
            byte[] result = new byte[length];
            int offset = 0;
            foreach (byte[] part in parts)
            {
                Buffer.BlockCopy(part, 0, result, offset, part.Length);
                offset += part.Length;
            }
            return result;
        }

        public static byte[] Combine(byte[][] parts)
        {
            return Concat(parts);
        }

        /// <summary>
        /// The first length bytes, and the rest.
        /// </summary>
        public static void Split(byte[] data, out byte[] head, out byte[] tail, int length)
        {
            head = new byte[length];
            tail = new byte[data.Length - length];
            Buffer.BlockCopy(data, 0, head, 0, length);
            Buffer.BlockCopy(data, length, tail, 0, tail.Length);
        }

        public static string[] Split(string text, string[] separators)
        {
            return text.Split(separators, StringSplitOptions.None);
        }

        /// <summary>
        /// Whether count bytes of a from offsetA equal those of b from offsetB.
        /// </summary>
        public static bool Compare(byte[] a, int offsetA, byte[] b, int offsetB, int count)
        {
            if (a.Length < offsetA + count || b.Length < offsetB + count)
            {
                return false;
            }
            for (int i = 0; i < count; i++)
            {
                if (a[offsetA + i] != b[offsetB + i])
                {
                    return false;
                }
            }
            return true;
        }

        public static bool CompareBytes(byte[] a, int offsetA, byte[] b, int offsetB, int count)
        {
            return Compare(a, offsetA, b, offsetB, count);
        }

        /// <summary>
        /// The bytes of a key written as text, or null when the text is not one.
        /// </summary>
        public static byte[] Decode(string text)
        {
            try
            {
                return StringToBytes(text);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// Stored key text without the white space around it.
        /// </summary>
        public static string DecodeString(string text)
        {
            return text == null ? null : text.Trim();
        }

        /// <summary>
        /// A name made from the text's MD5 hash, usable as a registry key name.
        /// </summary>
        public static string HashName(string text)
        {
            return BytesToString(TokenProtector.ComputeHash(Encoding.UTF8.GetBytes(text), 32771u));
        }

        /// <summary>
        /// The text's MD5 hash as text, folded to 8 bytes when fold is set.
        /// </summary>
        public static string HashString(string text, bool fold)
        {
            byte[] hash = TokenProtector.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty), 32771u);
            return BytesToString(fold ? FoldHash(hash) : hash);
        }

        public static string BytesToString(byte[] data)
        {
            StringBuilder text = new StringBuilder();
            int buffer = 0;
            int bits = 0;
            foreach (byte value in data)
            {
                buffer = (buffer << 8) | value;
                bits += 8;
                while (bits >= 5)
                {
                    bits -= 5;
                    text.Append(Base32Letters[(buffer >> bits) & 31]);
                }
            }
            if (bits > 0)
            {
                text.Append(Base32Letters[(buffer << (5 - bits)) & 31]);
            }
            return text.ToString();
        }

        /// <summary>
        /// Throws FormatException for a character that is not a Base32 letter.
        /// </summary>
        public static byte[] StringToBytes(string text)
        {
            byte[] result = new byte[text.Length * 5 / 8];
            int buffer = 0;
            int bits = 0;
            int index = 0;
            foreach (char letter in text.ToUpperInvariant())
            {
                int value = Base32Letters.IndexOf(letter);
                if (value < 0)
                {
                    throw new FormatException("Not a Base32 letter: " + letter);
                }
                buffer = (buffer << 5) | value;
                bits += 5;
                if (bits >= 8)
                {
                    bits -= 8;
                    result[index++] = (byte)(buffer >> bits);
                }
            }
            return result;
        }

        /// <summary>
        /// Halves a hash by XOR-ing its second half onto its first.
        /// </summary>
        public static byte[] FoldHash(byte[] hash)
        {
            byte[] folded = new byte[hash.Length / 2];
            for (int i = 0; i < folded.Length; i++)
            {
                folded[i] = (byte)(hash[i] ^ hash[i + folded.Length]);
            }
            return folded;
        }

        /// <summary>
        /// The text cut into groups of size characters joined by the separator.
        /// </summary>
        public static string FormatGroups(string text, string separator, int size)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < text.Length; i += size)
            {
                if (i > 0)
                {
                    result.Append(separator);
                }
                result.Append(text.Substring(i, Math.Min(size, text.Length - i)));
            }
            return result.ToString();
        }

        /// <summary>
        /// Undoes PropertyWriter's escape of the separator.
        /// </summary>
        public static string Unescape(string text)
        {
            return text.Replace("~`", "`");
        }
    }
}
