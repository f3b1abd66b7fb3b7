using System.IO;
using System.IO.Compression;
using ElbeRix.Unity.IO;

namespace AppUtil
{
    public static class FileUtility
    {
        // Key for files written with encrypted = true; MCEncryptHelper derives the AES key from it.
        private const string FileKey = "AppUtil.FileUtility";

        public static void CreateDirectory(string path)
        {
            Directory.CreateDirectory(path);
        }

        public static bool Exists(string path)
        {
            return File.Exists(path);
        }

        public static void Delete(string path)
        {
            if (File.Exists(path)) File.Delete(path);
        }

        /// <summary>
        /// Compresses first, then encrypts; ReadFromFile undoes it in the reverse order.
        /// </summary>
        public static void WriteToFile(byte[] bytes, string path, bool encrypted, bool compressed)
        {
            if (compressed)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    using (GZipStream zip = new GZipStream(stream, CompressionMode.Compress))
                    {
                        zip.Write(bytes, 0, bytes.Length);
                    }
                    bytes = stream.ToArray();
                }
            }

            if (encrypted)
            {
                MCEncryptHelper.WriteToFile(bytes, FileKey, path);
            }
            else
            {
                File.WriteAllBytes(path, bytes);
            }
        }

        public static byte[] ReadFromFile(string path, bool encrypted, bool compressed)
        {
            byte[] bytes = encrypted ? MCEncryptHelper.ReadFromFile(FileKey, path) : File.ReadAllBytes(path);

            if (compressed)
            {
                using (MemoryStream result = new MemoryStream())
                {
                    using (GZipStream zip = new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress))
                    {
                        zip.CopyTo(result);
                    }
                    bytes = result.ToArray();
                }
            }
            return bytes;
        }
    }
}
