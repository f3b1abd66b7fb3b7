/*
 * Exposes Unity's persistent and temporary-cache directory paths, and makes a new random GUID
 * string on each call.
 */
using UnityEngine;

namespace ElbeRix.Unity
{
    public static class MCSystem
    {
        public static string PermanentDirectoryPath { get { return Application.persistentDataPath; } }

        public static string CachesDirectoryPath { get { return Application.temporaryCachePath; } }

        public static string GenerateUUID()
        {
            return System.Guid.NewGuid().ToString();
        }
    }
}
