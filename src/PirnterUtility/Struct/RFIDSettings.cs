/*
 * Describes the RFID encoding options as one packed 80-byte block: twelve single-byte options,
 * twelve signed 16-bit values, two 32-bit label counters, a 32-byte serial code and its 32-bit
 * signature.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Text;

namespace PirnterUtility.Struct
{
    class RFIDSettings
    {
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RFID_SETTING
        {
            
            public byte usAdaptiveAntenna;                   // Auto Antena
            public byte usWriteRetries;                  // Write Retries
            public byte usLabelsTryEncoding;             // Label Tries Encoding
            public byte usErrorHandling;                 // Error Handling
            public byte usVoidPrintSpeed;                // Speed
            public byte usRelativeMode;                  // Relative Mode
            public byte usBackAfterReadWrite;            // Back after Read/Write
            public byte usRfidCalibrateMode;             // RFID TagOffset Cali Mode Auto-calibration

            public byte usShiftRW_Position;              // Shift read/write position

            /// <summary>
            /// These reserved bytes keep the 16-bit fields starting at offset 12; dropping them
            /// would shift every later field.
            /// </summary>
            public byte usRev5;
            public byte usRev6;
            public byte usRev7;


            public short smTagType;                      // Tag Type
            public short smPositionTag;                  // Position Tag
            public short smLengthVoidPrintout;           // Length of Void if printing a RFID out of encoding range
            public short smMove2WritePos;                // Move to writing position
            public short smRev2;
            public short smRev3;
            public short smRev4;
            public short smRev5;
            public short smRev6;
            public short smRev7;
            public short smRev8;
            public short smRev9;


            /// <summary>
            /// Unsigned 32-bit counters at offsets 36 and 40, each ranging from 0 to 4294967295.
            /// </summary>
            public uint ulNumberOfValidLabels;
            public uint ulNumberOfInValidLabels;


            /// <summary>
            /// The serial code takes bytes 44 to 75, and its signature the final four bytes, 76 to
            /// 79.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] ausRFID_SerialCode;       // RFID IC's Serial Code(EPC).
            public uint ulSCSignature;              // Signature of RFID IC's Serial Code.
        }
    }
}
