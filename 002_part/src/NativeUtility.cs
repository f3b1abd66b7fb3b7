/// <summary>
/// Reports the free bytes on the volume holding Unity's temporary cache path, read through
/// Android's StatFs over the Java bridge, and caps the result at 1073741824 so it fits an int.
/// </summary>
public class NativeUtility {
    public NativeUtility() {}
    public static int GetStorageAvailable() {
        int maxBytes = 1073741824;
        UnityEngine.AndroidJavaObject statFs = new UnityEngine.AndroidJavaObject("android.os.StatFs", new object[] {UnityEngine.Application.temporaryCachePath});
        int availableBlocks = statFs.Call<int>("getAvailableBlocks", new object[0]);
        int blockSize = statFs.Call<int>("getBlockSize", new object[0]);
        statFs.Dispose();
        long availableBytes = (long)availableBlocks * (long)blockSize;
        return maxBytes >= availableBytes ? (int)availableBytes : maxBytes;
    }
}
