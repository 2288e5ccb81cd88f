using System.Security.Cryptography;

namespace App.Reporting
{
    /// <summary>
    /// Encryption of the texts the licence store exchanges with the licence server: AES with the
    /// MD5 hash of the secret key as key and a zero IV.
    /// </summary>
    internal static class KeyedHash
    {
        public static byte[] Encrypt(byte[] data, byte[] key)
        {
            using (Aes aes = Create(key))
            {
                return aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length);
            }
        }

        public static byte[] Decrypt(byte[] data, byte[] key)
        {
            using (Aes aes = Create(key))
            {
                return aes.CreateDecryptor().TransformFinalBlock(data, 0, data.Length);
            }
        }

        private static Aes Create(byte[] key)
        {
            Aes aes = Aes.Create();
            aes.Key = TokenProtector.ComputeHash(key, 32771u);
            aes.IV = new byte[16];
            return aes;
        }
    }
}
