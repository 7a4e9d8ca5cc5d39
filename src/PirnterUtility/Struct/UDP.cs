/*
 * Defines the packed blocks used for network discovery and configuration over UDP: a 90-byte reply
 * describing a printer's network module, a 58-byte block sent to it, and a 291-byte command frame.
 * The reply and send blocks carry the same addresses in a different order. The reply has a version
 * string and puts the MAC before DHCP and port, while the send block has no version and puts the
 * MAC last.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace PirnterUtility.Struct
{
    class UDP
    {
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PRINTER_INFO_RECEIVE
        {
            public uint ulSignature;                 // signature value
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string assVersion;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string assNetName;                // network module's name; UTF-8 string, with NULL terminated

            /// <summary>
            /// Address arrays start at offset 68, after the signature and two 32-byte strings; the
            /// MAC follows at 80, then DHCP at 86 and the port at 88.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] ausAddr_IP;               // ip address 4bytes;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] ausAddr_NetMask;          // subnet mask 4bytes;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] ausAddr_Gateway;          // gateway address 4bytes;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] ausAddr_MAC;              // mac address 6bytes;
            public ushort umDHCP;                    // DHCP switch 2bytes;
            public ushort umPortNum;                 // module port number 2bytes;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PRINTER_INFO_SEND
        {
            public uint ulSignature;                 // signature value
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string assNetName;                // network module's name; UTF-8 string with NULL terminated

            /// <summary>
            /// Offsets in the send block differ from the reply: IP at 36, netmask 40, gateway 44,
            /// DHCP 48, port 50 and MAC 52 to 57.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] ausAddr_IP;               // ip address 4bytes; !! NOT used when DHCP = 1;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] ausAddr_NetMask;          // subnet mask 4bytes; !! NOT used when DHCP = 1;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] ausAddr_Gateway;          // gateway address 4bytes; !! NOT used when DHCP = 1;
            public ushort umDHCP;                    // DHCP switch 2bytes;
            public ushort umPortNum;                 // module port number 2bytes;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] ausAddr_MAC;               // ~1.0.5 is 6bytes not used, 1.0.6 gives the mac information of searching-device
        }


        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SEND_CMD
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] usFlag;                   //< ASCII string "ESC#MIROVAN_UDP"

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] usMAC_Printer;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] usMAC_PC;                   //< Temp value is received by broadcast address.

            /// <summary>
            /// Each char marshals as one byte because the struct uses the default ANSI character
            /// set. The four command codes therefore take bytes 28 to 31, and only characters in
            /// that code page fit.
            /// </summary>
            public char usCmd;                      //< Command code. 'R' or 'W'
            public char usCmd1;                      //< Command code. Register Code 1
            public char usCmd2;                      //< Command code. Register Code 2
            public char usCmd3;                      //< Command code. Write Flag
            /// <summary>
            /// Length field at offset 32. The data area after it is fixed at 255 bytes, so the
            /// whole frame always marshals to 291 bytes whatever ulBufLen says.
            /// </summary>
            public uint ulBufLen;                   //< Buffer size.

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
            public byte[] usBuf;                   //< Transmitting data
        }
    }
}
