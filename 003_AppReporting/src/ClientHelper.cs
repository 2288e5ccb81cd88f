using System;
using System.Net;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;

namespace App.Reporting
{
    /// <summary>
    /// Helpers of the Response Live client: the WCF channel to the service, the encoding that keeps
    /// stored passwords and sent credentials unreadable, and the field lists the service sends
    /// (device info and security tokens).
    /// </summary>
    public static class ClientHelper
    {
        /// <summary>
        /// Separates the fields of device info strings, security tokens and joined credentials.
        /// </summary>
        public const char FieldSeparator = '|';

        // AES key of the password encoding; client and service share it.
        private static readonly byte[] Key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("SelnoNia.ResponseLive.ClientHelper"));

        /// <summary>
        /// Opens a channel of contract T to the service at endpoint (an http address) over
        /// BasicHttpBinding; timeout bounds opening, each call and closing. The channel is also an
        /// ICommunicationObject, which the caller closes.
        /// </summary>
        public static T CreateChannel<T>(string endpoint, TimeSpan timeout)
        {
            BasicHttpBinding binding = new BasicHttpBinding();
            binding.OpenTimeout = timeout;
            binding.SendTimeout = timeout;
            binding.CloseTimeout = timeout;
            ChannelFactory<T> factory = new ChannelFactory<T>(binding, new EndpointAddress(endpoint));
            return factory.CreateChannel();
        }

        /// <summary>
        /// The credentials of a login request: user name and password joined, then encrypted.
        /// </summary>
        public static string CreateEncryptedUserAndPassword(string userName, string password)
        {
            return Encrypt(userName + FieldSeparator + password);
        }

        /// <summary>
        /// AES with a fresh IV in front of the cipher text, as Base64.
        /// </summary>
        public static string Encrypt(string text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                aes.GenerateIV();
                byte[] plain = Encoding.UTF8.GetBytes(text);
                byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                byte[] result = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(result, 0);
                cipher.CopyTo(result, aes.IV.Length);
                return Convert.ToBase64String(result);
            }
        }

        public static string Decrypt(string encrypted)
        {
            byte[] data = Convert.FromBase64String(encrypted);
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                byte[] plain = aes.CreateDecryptor().TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                return Encoding.UTF8.GetString(plain);
            }
        }

        /// <summary>
        /// A proxy account as one encrypted string (user name, password and domain); Parse2 reads
        /// it back.
        /// </summary>
        public static string Format(NetworkCredential credential)
        {
            return Encrypt(string.Join(FieldSeparator.ToString(), credential.UserName, credential.Password, credential.Domain));
        }

        public static NetworkCredential Parse2(string formatted)
        {
            string[] fields = SplitFields(Decrypt(formatted));
            return new NetworkCredential(fields[0], fields[1], fields[2]);
        }

        /// <summary>
        /// The fields of a string the service joined; none for null.
        /// </summary>
        public static string[] SplitFields(string text)
        {
            if (text == null)
            {
                return new string[0];
            }
            return text.Split(FieldSeparator);
        }
    }
}
