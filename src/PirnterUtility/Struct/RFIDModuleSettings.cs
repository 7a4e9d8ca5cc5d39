/*
 * Holds an RFID module's identification strings and power settings in one packed 132-byte block:
 * four 32-byte ANSI strings at offsets 0, 32, 64 and 96, then four single bytes from offset 128.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace PirnterUtility.Struct
{
    class RFIDModuleSettings
    { 

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RFIDModule_SETTING
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string assType;                  //Type(Impinj/Alien)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string assVer;                   //Version code
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string assProtocol;              //RFID Protocol
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string assSN;                    //Serial Number
            /// <summary>
            /// Each power and regulation value is a single byte, so only 0 to 255 can be carried.
            /// </summary>
            public byte usPowerLevel;               //Reader Reading Power value
            public byte usRegulation;               //Regulation(FCC, KR)
            public byte usWritePowerLevel;          //Reader Writing Power value
            public byte usReserved;                 //reserved
        }
    }
}
