namespace ElbeRix.Unity.IO
{
    /// <summary>
    /// An int kept in memory only XOR-ed with a random mask of its own, so the plain value is never
    /// stored.
    /// </summary>
    public class EntangledInt
    {
        private readonly int mask;
        private int masked;

        public EntangledInt(int value)
        {
            mask = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
            Value = value;
        }

        public int Value
        {
            get { return masked ^ mask; }
            set { masked = value ^ mask; }
        }
    }
}
