/*
 * Defines a fixed binary layout for UHF RFID settings, with byte options followed by 16-bit
 * values, set up for marshalling so the struct maps onto a raw byte block.
 */
using System.Runtime.InteropServices;

namespace PirnterUtility.Struct
{
    class RFIDUHFSettings
    {
        public RFIDUHFSettings()
        {
        }
        /// <summary>
        /// Pack = 1 removes padding, so twelve bytes and fourteen shorts take 12 + 28 = 40 bytes,
        /// with the first short at offset 12.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RFID_SETTING
        {
            public byte usAdaptiveAntenna;
            public byte usWriteRetries;
            public byte usLabelsTryEncoding;
            public byte usErrorHandling;
            public byte usVoidPrintSpeed;
            public byte usRev1;
            public byte usRev2;
            public byte usRev3;
            public byte usRev4;
            public byte usRev5;
            public byte usRev6;
            public byte usRev7;
            /// <summary>
            /// Shorts are signed, so raw values above 32767 read as negative.
            /// </summary>
            public short smTagType;
            public short smPositionTag;
            public short smLengthVoidPrintout;
            public short smRev1;
            public short smRev2;
            public short smRev3;
            public short smRev4;
            public short smRev5;
            public short smRev6;
            public short smRev7;
            public short smRev8;
            public short smRev9;
        }
    }
}
