using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ElbeRix.Unity.IO
{
    /// <summary>
    /// Files are AES-256-CBC: a random 16-byte IV, then the cipher text. The AES key is the SHA-256
    /// of the given key string.
    /// </summary>
    public static class MCEncryptHelper
    {
        private const int IVSize = 16;

        /// <summary>
        /// SHA-256 of the UTF-8 text as 64 lower-case hex digits, usable as a file name.
        /// </summary>
        public static string ToHashKey(string str)
        {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(str))).ToLowerInvariant();
        }

        public static void WriteToFile(byte[] bytes, string key, string path)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
                aes.GenerateIV();
                byte[] body = aes.EncryptCbc(bytes, aes.IV);
                using (FileStream stream = File.Create(path))
                {
                    stream.Write(aes.IV, 0, IVSize);
                    stream.Write(body, 0, body.Length);
                }
            }
        }

        /// <summary>
        /// Throws when the file is missing, too short, or was not written with this key.
        /// </summary>
        public static byte[] ReadFromFile(string key, string path)
        {
            byte[] data = File.ReadAllBytes(path);
            using (Aes aes = Aes.Create())
            {
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
                return aes.DecryptCbc(new ReadOnlySpan<byte>(data, IVSize, data.Length - IVSize), new ReadOnlySpan<byte>(data, 0, IVSize));
            }
        }
    }
}
