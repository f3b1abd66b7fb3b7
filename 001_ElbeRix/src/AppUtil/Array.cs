namespace AppUtil
{
    public static class Array
    {
        public static void Clear(byte[] array, byte value)
        {
            for (int i = 0; i < array.Length; i++) array[i] = value;
        }

        /// <summary>
        /// Copies src.Length bytes, so a shorter src (a short read) leaves the rest of dest as it was.
        /// </summary>
        public static void Copy(byte[] dest, byte[] src)
        {
            System.Array.Copy(src, dest, src.Length);
        }
    }
}
