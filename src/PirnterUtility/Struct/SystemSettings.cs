/*
 * Packs the printer's character, storage, emulation, keyboard and display language choices as
 * seven signed 32-bit codes, followed by a 64-byte ANSI auto-run file name, 92 bytes in all.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace PirnterUtility.Struct
{
    class SystemSettings
    {
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct SY_SETTING
        {
            public System.Int32 slCharBits;             // Character Bits(0:7bit, 1:8bit)
            public System.Int32 slCodePage;             // Code Page(0:437, 1:850)
            public System.Int32 slStorageDeviceSel;     // Select the storage device to save data(0:DRAM, 1:FLASH, 2:CARD)
            public System.Int32 slEnParserAuto;     // Recognize language auto

            public System.Int32 slEmulationType;        //printer language(0:NONE, 1:DPL, 2:H-SERIAL, 3:ZPL, 4:E-PL)
            public System.Int32 slKBD_Country;          // Keyboard Country(0:US, 1:French, 2:English, 3:German, 4:Spanish, 5:Italy)
            public System.Int32 slLCD_Language;         //language to display on LCD
            /// <summary>
            /// Starts at offset 28; at most 63 characters survive because ByValTStr reserves the
            /// final byte for the null terminator.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string assAutoRunFile;           // Auto Execution file name.
        }
    }
}
