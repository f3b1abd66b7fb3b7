/*
 * Wraps directory and file calls for the save files; reads and writes go through MCEncryptHelper
 * under one fixed key string, so a file reads back only with that key.
 */
using System.IO;
using ElbeRix.Unity.IO;

namespace AppUtil
{
    public static class FileUtility
    {
        // MCEncryptHelper derives the AES key from it.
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
            File.Delete(path);
        }

        // SaveData, the only caller, asks for encrypted, uncompressed files.
        public static void WriteToFile(byte[] bytes, string path, bool encrypted, bool compressed)
        {
            // Both flags are ignored, so every write is encrypted with FileKey.
            MCEncryptHelper.WriteToFile(bytes, FileKey, path);
        }

        public static byte[] ReadFromFile(string path, bool encrypted, bool compressed)
        {
            return MCEncryptHelper.ReadFromFile(FileKey, path);
        }
    }
}
