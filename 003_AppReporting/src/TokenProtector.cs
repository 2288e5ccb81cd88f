using System;
using System.Security.Cryptography;

namespace App.Reporting
{
    /// <summary>
    /// Hashes and seals of the licence store. Algorithm 32771 is MD5, the only one the store asks
    /// for. A licence key is valid for a secret key when its first 8 bytes are the folded MD5 hash
    /// of its other bytes followed by the secret key.
    /// </summary>
    internal static class TokenProtector
    {
        private const uint Md5 = 32771u;

        public static bool Verify(ComStateStore store, byte[] key)
        {
            byte[] data = ByteHelper.Decode(store.AccountId);
            if (ByteHelper.IsNullOrEmpty(key) || data == null || data.Length <= 8)
            {
                return false;
            }
            byte[] check, rest;
            ByteHelper.Split(data, out check, out rest, 8);
            byte[] expected = ByteHelper.FoldHash(ComputeHash(new byte[][] { rest, key }, Md5));
            return ByteHelper.Compare(check, 0, expected, 0, 8);
        }

        public static byte[] ComputeHash(byte[] data, uint algorithm)
        {
            if (algorithm != Md5)
            {
                throw new NotSupportedException("Hash algorithm " + algorithm);
            }
            using (MD5 md5 = MD5.Create())
            {
                return md5.ComputeHash(data);
            }
        }

        /// <summary>
        /// The hash of the parts one after the other; a null part throws.
        /// </summary>
        public static byte[] ComputeHash(byte[][] parts, uint algorithm)
        {
            return ComputeHash(ByteHelper.Concat(parts), algorithm);
        }

        /// <summary>
        /// A keyed digest of the data (HMAC-MD5).
        /// </summary>
        public static byte[] Seal(byte[] key, byte[] data)
        {
            using (HMACMD5 hmac = new HMACMD5(key))
            {
                return hmac.ComputeHash(data);
            }
        }
    }
}
