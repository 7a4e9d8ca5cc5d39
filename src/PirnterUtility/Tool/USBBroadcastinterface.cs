/*
 * Sequential structure with default alignment: three ints, a Guid at offset 12 and a short at 28,
 * padded to 32 bytes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace PirnterUtility.Tool
{
    [StructLayout(LayoutKind.Sequential)]
    public struct USBBroadcastinterface
    {
        internal int Size;
        internal int DeviceType;
        internal int Reserved;
        internal Guid ClassGuid;
        internal short Name;
    }
}
