namespace NitroSDK.Components {
    /// <summary>
    /// The touch panel: raw samples on the 1024x768 logical screen of TouchScreen, calibrated to
    /// the DS lower screen's 256x192 dots.
    /// </summary>
    public static class tp {
        public class TPData {
            public int x;
            public int y;
            public ushort touch;        // 0: not touched
            public ushort validity;     // 0: valid, else the point lies off the screen

            public TPData() {}
            public TPData(TPData src) { CopyFrom(src); }

            public bool IsTouched { get { return touch != 0; } }
            public bool IsValid { get { return validity == 0; } }

            public void CopyFrom(TPData src) {
                x = src.x;
                y = src.y;
                touch = src.touch;
                validity = src.validity;
            }
        }

        public static void TP_RequestRawSampling(TPData raw) {
            float x, y;
            raw.touch = (ushort)(TouchScreen.GetPosition(out x, out y) ? 1 : 0);
            raw.x = (int)x;
            raw.y = (int)y;
            bool inside = 0 <= x && x < TouchScreen.Width && 0 <= y && y < TouchScreen.Height;
            raw.validity = (ushort)(inside ? 0 : 1);
        }

        public static void TP_GetCalibratedPoint(TPData disp, TPData raw) {
            disp.x = raw.x / 4;
            disp.y = raw.y / 4;
            disp.touch = raw.touch;
            disp.validity = raw.validity;
        }
    }
}
