/*
 * Packs an IP address, subnet mask and gateway as three 4-byte arrays into a 12-byte block at
 * offsets 0, 4 and 8, one octet per byte.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace PirnterUtility.Struct
{
    class IPINFO
    {
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct IP_INFO
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] ausAddr_IP;               // ip address 4bytes;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] ausAddr_NetMask;          // subnet mask 4bytes;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] ausAddr_Gateway;          // gateway address 4bytes;
        }
    }
}
