namespace NitroSDK {
    /// <summary>
    /// The 3D engine's state; Graphics.OnUpdate hands it to the 3D screen.
    /// </summary>
    public static class g3 {
        public static bool EdgeMarking { get; private set; }

        public static void G3X_EdgeMarking(bool enable) {
            EdgeMarking = enable;
        }
    }
}
