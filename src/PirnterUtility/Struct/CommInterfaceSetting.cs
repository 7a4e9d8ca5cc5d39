/*
 * Describes one packed 296-byte block of the printer's communication and device settings so the
 * marshaler can copy it between a byte buffer and managed fields. Pack = 1 removes all padding, so
 * each field's byte offset is the sum of the sizes before it. The groups follow in order: device
 * options, Ethernet, Wi-Fi, Bluetooth, Wi-Fi/Bluetooth serial parameters, RS-232, then Wi-Fi
 * access point fields. Strings use the default ANSI character set, one byte per character.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace PirnterUtility.Struct
{
    class CommInterfaceSetting
    {
        /// <summary>
        /// Field order and types fix the byte layout, so reordering, resizing or inserting a field
        /// shifts every later offset; for example, assPassword starts at offset 192.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DEVICE_SETTING
        {
            public byte   usEN_LabelNearEnd;     // Label queue enable [0001] = sensor to head
            public byte   usStorageDeviceSel;    // Storage device select [0001]: DRAM, [0002]: Flash, [0004]: Card
            public byte   usDumpFlag;            //usRev0
            public byte   usEnParserAuto;

            public uint   slEmulationType;       // Printer command emulation were selected  [0001]: Mirovan, [0002]: Zebra, [0004]: TSPL, [0008]: Auto
            public ushort umKBD_Country;         // Keyboard country setting   [0001]: US, [0002]: France, [0004]: English, [0008]: Germany, [0016] Spanish, [0032]: Italy
            public byte   usLCD_Language;          // LCD display language setting [0001]: English, [0002]: Korean, [0004]: Russian, [0008]: Latin America
            public byte   usGapDetType; 

            // Ethernet
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] ausEthernet_IP;               // Internet Protocol
            /// <summary>
            /// The IP array above starts at offset 12, this mask at 20 and the gateway at 28. Each
            /// is 8 bytes wide, and a managed array shorter than SizeConst makes marshaling to
            /// unmanaged memory throw.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] ausEthernet_NetMask;          // Internet Network mask
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] ausEthernet_Gateway;          // Internet Default gateway address
      
            public ushort umEthernet_EnDHCP;
            public ushort umEthernet_DHCP_timeout;      // DHCP request timeout
            public ushort umEthernet_PortNum;           // Internet PortNumber

      

            // WiFi
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] ausWifi_IP;               // WiFi Internet Protocol
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] ausWifi_NetMask;          // WiFi Internet Network mask
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] ausWifi_Gateway;          // WiFi Internet Default gateway address

            /// <summary>
            /// ByValTStr keeps at most 31 characters here because the marshaler reserves the last
            /// of the 32 bytes for a terminating null, so longer names are cut.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string assNETName;               // Network name

            public ushort umWifi_EnDHCP;
            public ushort umWifi_PortNum;           // WiFi Internet PortNumber

            // Bluetooth Settings
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] ausBTPincode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string ausBTDeviceName;

            /// <summary>
            /// Two filler bytes at offset 126 that move ulWifiBT_BaudRate to offset 128; removing
            /// them shifts everything after by two bytes.
            /// </summary>
            public ushort stuffBlank;
            public uint ulWifiBT_BaudRate;
            public ushort umWifiBT_DataBits;
            public ushort umWifiBT_StopBits;
            public ushort umWifiBT_Parity;
            public ushort umWifiBT_FlowCtrl;

            // Serial device 
            public uint ulRS232_BaudRate;          // RS232 baud rate
            public ushort umRS232_DataBits;         // RS232 data bit
            public ushort umRS232_StopBits;         // RS232 stop bit
            public ushort umRS232_Parity;           // RS232 parity bit
            public ushort umRS232_FlowCtrl;         // RS-232 Hardware Flow-Control
            public uint ulReInitialDevice;  // Re-intial communication interface 

            public byte usWifi_Link;
            public byte usWifi_Mode;
            public byte usWifi_EncryptAlgorithm;
            public byte usWifi_AuthMode;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string assAPSSID;
            /// <summary>
            /// Only the first 63 characters of the password survive marshaling, since the 64th byte
            /// holds the null terminator.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string assPassword;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string assWifi_AP_Name;

            /// <summary>
            /// Last field, ending the block at byte 296, so any buffer handed to the marshaler must
            /// be at least that long.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] ausWifi_Firewall;         // wifi Firewall
        }
    }
}
