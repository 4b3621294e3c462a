/*
 * Mirrors a native C++ class as an opaque, sequential 4-byte struct so managed code can hold it by
 * value.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Microsoft.VisualC;

namespace std
{
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [NativeCppClass]
    [DebugInfoInPDB]
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct _Lockit
    {
        private int lockKind;
    }
}
