// Stand-in for the Android class android.os.StatFs (reached through AndroidJavaObject): the blocks
// of the real file system that holds the path, read through System.IO.DriveInfo.
using System;
using System.IO;

namespace android.os
{
	public class StatFs
	{
		// DriveInfo gives bytes, not the block size; 4096 is the usual block of an Android data partition.
		const long BlockSize = 4096;

		readonly string m_path;

		public StatFs(string path)
		{
			m_path = path;
		}

		// Java's int: a count past int.MaxValue is held at the top.
		public int getAvailableBlocks()
		{
			return (int)Math.Min(new DriveInfo(m_path).AvailableFreeSpace / BlockSize, int.MaxValue);
		}

		public int getBlockSize()
		{
			return (int)BlockSize;
		}
	}
}
