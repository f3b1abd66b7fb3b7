/*
 * Saves and loads the game's shared state as four files under one root directory, one file per
 * FileTypes flag. The constructor creates the static data objects and the directory, so it must
 * run before any static member that uses them. Save and Load handle the requested flags in a fixed
 * order: System, ReadFlags, Suspend, AutoSave. Each step serializes to or from an in-memory buffer
 * through a callback, and FileUtility does the encrypted file I/O. The array helpers write and
 * read raw values with no length prefix, so readers depend on arrays already sized to match.
 */
using System;
using System.Linq;
using System.IO;
using AppUtil;
using UnityEngine;

public class SaveData 
{
    private static readonly string SystemFileName = "/001";
    private static readonly string ReadFlagsFileName = "/002";
    private static readonly string SuspendFileName = "/003";
    private static readonly string AutoSaveFileName = "/004";
    private static readonly bool FileEncrypted = true;
    private static readonly bool FileCompressed = false;
    /// <summary>
    /// This is only the starting capacity of 51200 bytes; the MemoryStream grows past it when
    /// needed.
    /// </summary>
    private static readonly int WriteBufferSize = (5 * 10 * 1024);

    /// <summary>
    /// Set by the constructor. Before that, null + "/001" gives just "/001".
    /// </summary>
    private static string RootPath = null;

    /// <summary>
    /// Chapter has no file name, size or save branch here. It adds nothing to
    /// GetRequiredStorageSize, and GetFileName returns null for it.
    /// </summary>
    [Flags]
    public enum FileTypes
    {
        None = 0,
        System = 1 << 0,
        ReadFlags = 1 << 1,
        Suspend = 1 << 2,
        AutoSave = 1 << 3,
        Chapter = 1 << 4
    }

    /// <summary>
    /// Every new instance replaces all six static objects, dropping whatever state the previous
    /// ones held.
    /// </summary>
    public SaveData(string rootPath)
    {
        System = new SystemData();
        ReadFlag = new ReadFlags();
        PlayData = new GamePlayStatus();
        RetryData = new GamePlayStatus();
        SuspendData = new GamePlayData();
        AutoSaveData = new GamePlayData();

        RootPath = rootPath;
        FileUtility.CreateDirectory(RootPath);
    }

    public static SystemData System { get; private set; }
    public static ReadFlags ReadFlag { get; private set; }
    public static GamePlayData SuspendData { get; private set; }
    public static GamePlayData AutoSaveData { get; private set; }

    public static GamePlayStatus PlayData { get; private set; }
    public static GamePlayStatus RetryData { get; private set; }

    public static bool ExistsFile(SaveData.FileTypes type)
    {
        return FileUtility.Exists(GetFileName(type));
    }

    /// <summary>
    /// Adds a fixed budget for each flag that is set: System 2048, ReadFlags 8192, Suspend 40960,
    /// AutoSave 40960. For example, System | ReadFlags gives 10240.
    /// </summary>
    public static int GetRequiredStorageSize(FileTypes type)
    {
        int size = 0;

        if ((type & FileTypes.System) != 0)
            size += 0x200 * 4;

        if ((type & FileTypes.ReadFlags) != 0)
            size += 0x1000 * 2;

        if ((type & FileTypes.Suspend) != 0)
            size += 0xA000;

        if ((type & FileTypes.AutoSave) != 0)
            size += 0xA000;

        return size;
    }
        
    /// <summary>
    /// Deletes files first, then clears the in-memory objects. PlayData and RetryData are always
    /// cleared even though they have no file. When excludeReadFlags is true, read flags are kept
    /// both on disk and in memory.
    /// </summary>
    public static void DeleteAllSaveFiles(bool excludeReadFlags = false)
    {
        FileUtility.Delete(GetFileName(FileTypes.System));
        if(!excludeReadFlags) FileUtility.Delete(GetFileName(FileTypes.ReadFlags));
        FileUtility.Delete(GetFileName(FileTypes.Suspend));
        FileUtility.Delete(GetFileName(FileTypes.AutoSave));

        System.Clear();
        if(!excludeReadFlags) ReadFlag.Clear();
        SuspendData.Clear();
        AutoSaveData.Clear();
        PlayData.Clear();
        RetryData.Clear();
    }

    /// <summary>
    /// Copies into the existing static objects instead of replacing them, so references held
    /// elsewhere see the new values.
    /// </summary>
    public void ApplyFrom(GamePlayData playData)
    {
        PlayData.CopyFrom(playData.PlayData);
        RetryData.CopyFrom(playData.RetryData);
    }

    /// <summary>
    /// Stops at the first failure; files earlier in the order are already written and are not
    /// rolled back. Returns true for None or Chapter alone.
    /// </summary>
    public bool Save(FileTypes type)
    {
        if ((type & FileTypes.System) != 0) 
        {
            if (!WriteToFile(GetFileName(FileTypes.System), (writer) => System.Save(writer))) {
                return false;
            }
        }

        if ((type & FileTypes.ReadFlags) != 0) 
        {
            if (!WriteToFile(GetFileName(FileTypes.ReadFlags), (writer) => ReadFlag.Save(writer))) {
                return false;
            }
        }

        if ((type & FileTypes.Suspend) != 0) 
        {
            if (!WriteToFile(GetFileName(FileTypes.Suspend), (writer) => SuspendData.Save(writer))) {
                return false;
            }
        }

        if ((type & FileTypes.AutoSave) != 0) 
        {
            if (!WriteToFile(GetFileName(FileTypes.AutoSave), (writer) => AutoSaveData.Save(writer))) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// A requested file that does not exist is skipped and counts as success, leaving the in-memory
    /// object unchanged.
    /// </summary>
    public bool Load(FileTypes type)
    {
        if ((type & FileTypes.System) != 0 && FileUtility.Exists(GetFileName(FileTypes.System)))
        {
            if (!ReadFromFile(GetFileName(FileTypes.System), (reader) => System.Load(reader))) {
                return false;
            }
        }

        if ((type & FileTypes.ReadFlags) != 0 && FileUtility.Exists(GetFileName(FileTypes.ReadFlags)))
        {
            if (!ReadFromFile(GetFileName(FileTypes.ReadFlags), (reader) => ReadFlag.Load(reader))) {
                return false;
            }
        }

        if ((type & FileTypes.Suspend) != 0 && FileUtility.Exists(GetFileName(FileTypes.Suspend)))
        {
            if (!ReadFromFile(GetFileName(FileTypes.Suspend), (reader) => SuspendData.Load(reader))) {
                return false;
            }
        }

        if ((type & FileTypes.AutoSave) != 0 && FileUtility.Exists(GetFileName(FileTypes.AutoSave)))
        {
            if (!ReadFromFile(GetFileName(FileTypes.AutoSave), (reader) => AutoSaveData.Load(reader))) {
                return false;
            }
        }

        return true;
    }

    private bool WriteToFile(string filePath, Predicate<BinaryWriter> proc)
    {
        // Serializing into memory first means a failing or throwing callback returns false before
        // the file is touched, so the existing file stays as it was.
        MemoryStream stream = new MemoryStream(WriteBufferSize);

        BinaryWriter writer = new BinaryWriter(stream);

        try
        {
            if (!proc(writer))
            {
                writer.Close();
                return false;
            }
        }
        catch (Exception)
        {
            writer.Close();
            return false;
        }
        writer.Close();

        // ToArray still works on a MemoryStream after Close, so closing the writer does not lose
        // the buffer.
        FileUtility.WriteToFile(stream.ToArray(), filePath, FileEncrypted, FileCompressed);

        return true;
    }

    private bool ReadFromFile(string filePath, Predicate<BinaryReader> proc)
    {
        // This read is outside the try, so an error from FileUtility here reaches the caller
        // instead of returning false.
        MemoryStream stream = new MemoryStream(FileUtility.ReadFromFile(filePath, FileEncrypted, FileCompressed));
        BinaryReader reader = new BinaryReader(stream);

        bool ret = false;
        try
        {
            // Exceptions during parsing are swallowed and give false. By then the target object
            // may already be partly overwritten.
            ret = proc(reader);
        }
        catch (Exception)
        {
        }
        reader.Close();

        return ret;
    }

    /// <summary>
    /// Uses equality rather than flag tests, so a combination of flags, None or Chapter returns
    /// null.
    /// </summary>
    private static string GetFileName(FileTypes type)
    {
        if (type == FileTypes.System) return RootPath + SystemFileName;
        if (type == FileTypes.ReadFlags) return RootPath + ReadFlagsFileName;
        if (type == FileTypes.Suspend) return RootPath + SuspendFileName;
        if (type == FileTypes.AutoSave) return RootPath + AutoSaveFileName;
        return null;
    }

    /// <summary>
    /// Copies dest.Length elements, so src must be at least as long as dest; a shorter src throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static void CopyArray(sbyte[] dest, sbyte[] src)
    {
        for (int i = 0; i < dest.Length; i++) dest[i] = src[i];
    }

    public static void CopyArray(byte[] dest, byte[] src)
    {
        for (int i = 0; i < dest.Length; i++) dest[i] = src[i];
    }

    public static void CopyArray(short[] dest, short[] src)
    {
        for (int i = 0; i < dest.Length; i++) dest[i] = src[i];
    }

    public static void CopyArray(ushort[] dest, ushort[] src)
    {
        for (int i = 0; i < dest.Length; i++) dest[i] = src[i];
    }

    public static void CopyArray(int[] dest, int[] src)
    {
        for (int i = 0; i < dest.Length; i++) dest[i] = src[i];
    }

    public static void CopyArray(uint[] dest, uint[] src)
    {
        for (int i = 0; i < dest.Length; i++) dest[i] = src[i];
    }

    /// <summary>
    /// Copies into the existing dest elements through CopyFrom, so every dest element must already
    /// be non-null.
    /// </summary>
    public static void CopyArray<T>(T[] dest, T[] src) where T : ICopyable<T>
    {
        for (int i = 0; i < dest.Length; i++) dest[i].CopyFrom(src[i]);
    }

    /// <summary>
    /// Requests exactly array.Length bytes, which matches the unprefixed write in
    /// SetArrayToWriter(byte[]).
    /// </summary>
    public static void SetArrayFromReader(byte[] array, BinaryReader reader)
    {
        AppUtil.Array.Copy(array, reader.ReadBytes(array.Length));
    }

    /// <summary>
    /// Reads four little-endian bytes per element, mirroring SetArrayToWriter(int[]).
    /// </summary>
    public static void SetArrayFromReader(int[] array, BinaryReader reader)
    {
        for (int i = 0; i < array.Length; i++) array[i] = reader.ReadInt32();
    }

    public static void SetArrayFromReader(uint[] array, BinaryReader reader)
    {
        for (int i = 0; i < array.Length; i++) array[i] = reader.ReadUInt32();
    }

    /// <summary>
    /// Each element reads its own bytes in index order, so element order must match the save.
    /// </summary>
    public static void SetArrayFromReader(IStorable[] array, BinaryReader reader)
    {
        for (int i = 0; i < array.Length; i++) array[i].Load(reader);
    }

    public static void SetArrayToWriter(byte[] array, BinaryWriter writer)
    {
        // Writes only the raw bytes, with no length, so the reader must already know the array
        // size.
        writer.Write(array);
    }

    public static void SetArrayToWriter(int[] array, BinaryWriter writer)
    {
        for (int i = 0; i < array.Length; i++) writer.Write(array[i]);
    }

    public static void SetArrayToWriter(uint[] array, BinaryWriter writer)
    {
        for (int i = 0; i < array.Length; i++) writer.Write(array[i]);
    }

    public static void SetArrayToWriter(IStorable[] array, BinaryWriter writer)
    {
        for (int i = 0; i < array.Length; i++) array[i].Save(writer);
    }
}
