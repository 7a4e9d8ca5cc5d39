/*
 * Describes three packed layouts of the printer information block that differ only in size.
 * PI_SETTING has a 48-byte boot loader version field and totals 224 bytes. PI_SETTING_LEGACY uses
 * 16 bytes there and totals 192. PI_SETTING_LEGACY_128 also drops the trailing 64-byte kernel
 * version and stops at 128. The first 16 bytes, the boot version string and option word, are
 * identical in all three, and the counters and DPI are five unsigned 32-bit values in each.
 * Because the three sizes are distinct, a buffer's length alone tells them apart.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace PirnterUtility.Struct
{
    class PrinterSettings
    {
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PI_SETTING
        {
            /// <summary>
            /// ANSI string of at most 13 characters, because the 14th byte is kept for the
            /// terminating null; the option word always starts at offset 14.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
            public string assBootstrapeVersion;     // Boot performed license history. Only "xxx" means recommendation is available except version number(i.e n.n).
            public ushort umOptionDevice;           
            /// <summary>
            /// This field is 48 bytes here versus 16 in the legacy layouts, which moves every later
            /// field 32 bytes further on; for example, ulDPI is at offset 156 instead of 124.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]
            public byte[] assuBootVersion;          // U-Boot(Systems low-level boot loader) version.
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] assKernelVersion;         // OS Kernel version.
            /// <summary>
            /// Raw bytes rather than a string, so the reader must decode any text and trim null
            /// padding itself.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 28)]
            public byte[] assSerialNumber;          // Product serial number.
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string assModelName;             // Product model name.
            /// <summary>
            /// Lifetime counters as unsigned 32-bit values, each ranging from 0 to 4294967295.
            /// </summary>
            public uint ulPrintedLength_mm;         // Total printed length(mm).
            public uint ulPrintedLabels;            // Total count of printed labels.
            public uint ulCuttedCount;              // Total count of cutting..
            public uint ulPrinterStatus;            // Printer's status when response. About 1.2.4. Mirovan Configuration Tool Protocol.
            public uint ulDPI;                      // DPI of Printing Head. 
            /// <summary>
            /// The trailing 8 bytes of this array are indexes 56 to 63, which are block offsets 216
            /// to 223.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public byte[] assKernelVersionLong;     // Version of kernel program as ASCII. but last 8bytes is version code as binary number. Total 64bytes.
        }

        /// <summary>
        /// Same fields as PI_SETTING except for a 16-byte boot loader version, which gives 192
        /// bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PI_SETTING_LEGACY
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
            public string assBootstrapeVersion;     // Boot performed license history. Only "xxx" means recommendation is available except version number(i.e n.n).
            public ushort umOptionDevice;           // Product's option devices enabled. Same data if returns AT%PI command.
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] assuBootVersion;          // U-Boot(Systems low-level boot loader) version.
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] assKernelVersion;         // OS Kernel version.
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 28)]
            public byte[] assSerialNumber;          // Product serial number.
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string assModelName;             // Product model name.
            public uint ulPrintedLength_mm;         // Total printed length(mm).
            public uint ulPrintedLabels;            // Total count of printed labels.
            public uint ulCuttedCount;              // Total count of cutting..
            public uint ulPrinterStatus;            // Printer's status when response. About 1.2.4. Mirovan Configuration Tool Protocol.
            public uint ulDPI;                      // DPI of Printing Head. 
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public byte[] assKernelVersionLong;     // Version of kernel program as ASCII. but last 8bytes is version code as binary number. Total 64bytes.
        }

        /// <summary>
        /// Ends after ulDPI at byte 128 and has no kernel version field, so a 128-byte block maps
        /// onto this struct only.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PI_SETTING_LEGACY_128
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
            public string assBootstrapeVersion;     // Boot performed license history. Only "xxx" means recommendation is available except version number(i.e n.n).
            public ushort umOptionDevice;           // Product's option devices enabled. Same data if returns AT%PI command.
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] assuBootVersion;          // U-Boot(Systems low-level boot loader) version.
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] assKernelVersion;         // OS Kernel version.
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 28)]
            public byte[] assSerialNumber;          // Product serial number.
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string assModelName;             // Product model name.
            public uint ulPrintedLength_mm;         // Total printed length(mm).
            public uint ulPrintedLabels;            // Total count of printed labels.
            public uint ulCuttedCount;              // Total count of cutting..
            public uint ulPrinterStatus;            // Printer's status when response. About 1.2.4. Mirovan Configuration Tool Protocol.
            public uint ulDPI;                      // DPI of Printing Head. 
        }
    }
}
