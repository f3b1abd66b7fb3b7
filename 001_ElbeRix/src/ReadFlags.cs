/*
 * Holds a one-byte system table and five per-episode byte tables, and saves them as one
 * fixed-length block. The block is an Exists byte, then Sys, then Ep01 to Ep05 in that order, with
 * no length prefixes. Load must read the same order and sizes that Save writes.
 */
using System;
using System.IO;
using AppUtil;
using UnityEngine;

public class ReadFlags : IStorable
{
    /// <summary>
    /// Indexes 0 to 4 refer to the same arrays as Ep01 to Ep05, so Clear(int) and GetTbl change the
    /// public fields. Assigning a new array to a field would not update this table.
    /// </summary>
    private byte[][] tbl;

    public ReadFlags()
    {
        // Field initializers run before the constructor body, so the five arrays already exist
        // here.
        tbl = new byte[][] { Ep01, Ep02, Ep03, Ep04, Ep05 };
    }

    public byte[] Sys = new byte[1];

    public byte[] Ep01 = new byte[384];
    public byte[] Ep02 = new byte[640];
    public byte[] Ep03 = new byte[768];
    public byte[] Ep04 = new byte[896];
    public byte[] Ep05 = new byte[1408];

    public byte Exists { get; private set; }

    public void Clear()
    {
        AppUtil.Array.Clear(Sys, 0);

        AppUtil.Array.Clear(Ep01, 0);
        AppUtil.Array.Clear(Ep02, 0);
        AppUtil.Array.Clear(Ep03, 0);
        AppUtil.Array.Clear(Ep04, 0);
        AppUtil.Array.Clear(Ep05, 0);
    }

    /// <summary>
    /// scenarioNum must be 0 to 4; any other value throws IndexOutOfRangeException.
    /// </summary>
    public void Clear(int scenarioNum)
    {
        AppUtil.Array.Clear(tbl[scenarioNum], 0);
    }

    public bool Save(BinaryWriter writer)
    {
        // Total block written is 1 + 1 + 384 + 640 + 768 + 896 + 1408 = 4098 bytes.
        Exists = 1;
        writer.Write(Exists);

        SaveData.SetArrayToWriter(Sys, writer);

        SaveData.SetArrayToWriter(Ep01, writer);
        SaveData.SetArrayToWriter(Ep02, writer);
        SaveData.SetArrayToWriter(Ep03, writer);
        SaveData.SetArrayToWriter(Ep04, writer);
        SaveData.SetArrayToWriter(Ep05, writer);

        return true;
    }

    public bool Load(BinaryReader reader)
    {
        Exists = reader.ReadByte();

        SaveData.SetArrayFromReader(Sys, reader);

        SaveData.SetArrayFromReader(Ep01, reader);
        SaveData.SetArrayFromReader(Ep02, reader);
        SaveData.SetArrayFromReader(Ep03, reader);
        SaveData.SetArrayFromReader(Ep04, reader);
        SaveData.SetArrayFromReader(Ep05, reader);

        return true;
    }

    public byte[] GetTbl(int scenarioNum)
    {
        return tbl[scenarioNum];
    }
}
