/*
 * Bit masks for the pad's buttons and direction keys, each a distinct single bit from 0 to 11, so
 * masks combine with OR and are tested with AND.
 */
using UnityEngine;

namespace NitroSDK.Components {
    public static class pad {
        public const int PAD_BUTTON_A = 0x0001;
        public const int PAD_BUTTON_B = 0x0002;
        public const int PAD_BUTTON_SELECT = 0x0004;
        public const int PAD_BUTTON_START = 0x0008;

        /// <summary>
        /// Direction keys take bits 4 to 7, between the four face buttons and the shoulder buttons.
        /// </summary>
        public const int PAD_KEY_RIGHT = 0x0010;
        public const int PAD_KEY_LEFT = 0x0020;
        public const int PAD_KEY_UP = 0x0040;
        public const int PAD_KEY_DOWN = 0x0080;

        public const int PAD_BUTTON_R = 0x0100;
        public const int PAD_BUTTON_L = 0x0200;
        public const int PAD_BUTTON_X = 0x0400;
        public const int PAD_BUTTON_Y = 0x0800;
    }
}
