/*
 * Turns an embedded resource stream into plain bytes. Its first byte holds flags, with bit 0
 * asking for DES decryption and bit 1 for Deflate decompression, and the remaining bytes are the
 * payload. Decryption runs before decompression, so a payload with both flags set must have been
 * compressed first and then encrypted.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.IO.Compression;

namespace App.Reporting
{
    class ResourceUnpacker
    {

        #region Methods

        public ResourceUnpacker()
        {
        }

        // Code may be encrypted or compressed - be prepared to decrypt or decompress
        internal static byte[] Unpack(Stream stream)
        {
            byte mode = (byte)stream.ReadByte();
            // The buffer is sized from the stream's total length minus the flag byte, so the
            // stream must report its length.
            byte[] data = new byte[stream.Length - 1];
            int read = stream.Read(data, 0, data.Length);

            // Decryption first
            if ((mode & 1) != 0)
            {
                // An encrypted payload starts with an 8-byte IV and then an 8-byte key, and the
                // ciphertext begins at offset 16.
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                byte[] iv = new byte[8];
                Buffer.BlockCopy(data, 0, iv, 0, 8);
                des.IV = iv;

                byte[] key = new byte[8];
                Buffer.BlockCopy(data, 8, key, 0, 8);
                bool empty = true;
                foreach (byte byt in key)
                {
                    if (byt != 0)
                    {
                        empty = false;
                        break;
                    }
                }
                // When the stored key bytes are all zero, the assembly's public key token is used
                // as the key instead.
                if (empty)
                    key = System.Reflection.Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();
                des.Key = key; ;
                data = des.CreateDecryptor().TransformFinalBlock(data, 16, data.Length - 16);
            }

            // Decompression later
            if ((mode & 2) != 0)
            {
                // If decompression throws, the bytes from the previous step are returned
                // unchanged.
                try
                {
                    MemoryStream input = new MemoryStream(data);
                    DeflateStream deflate = new DeflateStream(input, CompressionMode.Decompress);
                    MemoryStream output = new MemoryStream((int)input.Length * 2);
                    int size = 1000;
                    byte[] buffer;
                    int count;
                    // Output is read in 1000-byte chunks until a read returns nothing or returns
                    // less than a whole chunk.
                    do
                    {
                        buffer = new byte[size];
                        count = deflate.Read(buffer, 0, size);
                        if (count <= 0)
                            break;
                        output.Write(buffer, 0, count);
                    }
                    while (count >= size);
                    data = output.ToArray();
                }
                catch (Exception) { }
            }
            return data;
        }

        #endregion
    }
}
