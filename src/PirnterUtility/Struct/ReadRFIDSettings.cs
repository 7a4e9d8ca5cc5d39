/*
 * Maps a packed block holding an RFID tag read result: tag data as a 128-byte ANSI string, four
 * 2-byte bank sizes and protocol bits, TID text, then the access and kill passwords.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace PirnterUtility.Struct
{
    class ReadRFIDSettings
    {
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ReadRFID_SETTING
        {
            /// <summary>
            /// Offsets follow from Pack = 1: the sizes start at byte 128, assTidInfo at 136 and the
            /// passwords at 168 and 180, for 192 bytes in total.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string assTagData;                //Hexadecimal data up to 64 bytes   [OUTPUT]
            public ushort umEpcBankSize;                  //EPC bank data size                [OUTPUT]
            public ushort umTidBankSize;                  //TID bank data size                [OUTPUT]
            public ushort umUserBankSize;                 //USER bank data size               [OUTPUT]
            public ushort umProtocalBits;                 //Protocol Control value              [OUTPUT]

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string assTidInfo;                //Hexadecimal data of TID memory bank  [OUTPUT]

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string assAccessPwd;                                     //RFID Password
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string assKillPwd;           
        }
    }
}
