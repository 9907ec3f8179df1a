/*
 * A sequential settings struct for native interop: each bool marshals as one byte, Handle is
 * pointer-sized, and Reserved marshals inline as four longs.
 */
using System.Runtime.InteropServices;

namespace Brilemex
{
    public struct ReceiverSettings
    {
        [MarshalAs(UnmanagedType.U1)]
        public bool IsMirrored;

        [MarshalAs(UnmanagedType.U1)]
        public bool IsLowLatency;

        public int Width;

        public int Height;

        public int FrameRate;

        public nint Handle;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public long[] Reserved;
    }
}
