/*
 * Serializable struct laid out like the Win32 window placement record: flags, show command,
 * minimized and maximized positions, and normal bounds.
 */
using System;

namespace CyreMex.Core.WindowStateAndPosition.test
{
    [Serializable]
    public struct WINDOWPLACEMENT
    {
        public int length;
        public int flags;
        public int showCmd;
        public POINT minPosition;
        public POINT maxPosition;
        public RECT normalPosition;
    }
}
