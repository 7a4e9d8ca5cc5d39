/*
 * Lays out the printer's general print, media, cutter, error, date/time, character, buzzer and
 * panel settings as one packed 338-byte block. Nearly every field is a signed 32-bit value, so
 * negative entries such as a gap offset down to -64 are carried directly. The two label shifts are
 * 16-bit, and the tail switches to single bytes and ushorts. Offsets accumulate with no padding;
 * for example, the label width sits at byte 56 and the auto-run file name at 236.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace PirnterUtility.Struct
{
    class GenericSettings
    {
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct GN_SETTING
        {            
            public System.Int32 slFeedOffset_dot;               // Feed pitch offset(0~72)
            public System.Int32 slBackOffset_dot;                // Backfeed pitch offset(0~72)
            /// <summary>
            /// The shifts are 16-bit, so together they take bytes 8 to 11 and slFirstBackOffset_dot
            /// starts at 12; widening them would move every later field.
            /// </summary>
            public System.Int16 smShift_X_dot;          // Label shift x-axis
            public System.Int16 smShift_Y_dot;          // Label shift y-axis

            public System.Int32 slFirstBackOffset_dot;           // First backfeed each print
            public System.Int32 slSpeed_ips;            // inch per second(0.5 ~ modelmax)
            public System.Int32 slDensity;              // Darkness((0~30) printing density
            public System.Int32 slThermalMode;          // Printing method(0=direct, 1=thermal transfer)
            public System.Int32 slDirection;            // Direction(0=normal, 1=180' rotation)
            public System.Int32 slMirror;               // Mirrored pattern printing
            public System.Int32 slReferenceX_dot;       // Origin of X
            public System.Int32 slReferenceY_dot;       // Origin of Y
            public System.Int32 slDrawReverse;          // draw reverse, to invert the foreground and background of the label at printing.
            public System.Int32 slGapSensor;            // gap sensor detection active low
            public System.Int32 slLabelType;            // label type(0=gap, 1=h-marker, 2=continuous, 3=continuous auto cut, 4=hangtag)
            public System.Int32 slLabelWidth_dot;       // Label width
            public System.Int32 slLabelHeight_dot;      // Label height
            public System.Int32 slGapDistance_dot;      // Label Gap
            public System.Int32 slGapOffset_dot;                // Gap offset (-64~248)
            public System.Int32 slBLineThickness_dot;   // B Line Black Mark Thickness (0~8)
            public System.Int32 slBLineFeedLen_dot;     // B Line Black Mark Feedsize (0~8)
            public System.Int32 slContinueOffset_dot;   // Continuous Label Offset(1/23.6mm :0~7)
            public System.Int32 slCutNumber;            // Cutting method(0=continuous,1=every labels n times)
            public System.Int32 slCutAction;            // Cut action(0=cut every label,1 = cut after printing n labels)
            public System.Int32 slCutMode;              // Cutting Format(0 = cutting after all queued label prints, 1 = cut format)
            public System.Int32 slBackAfterCut;         // Back-up after cutting
            public System.Int32 slAfterPrint;           // Move after last printing(0=feed,1=tear,2=cut,3=wait)
            public System.Int32 slOnDemand;             // On demand(0=disable,1=enable)
            public System.Int32 slErrorStopMode;        // Error action(0=continue,1=stop)
            public System.Int32 slErrorReprint;         // Error printing method when error occurred(0=reout,1=no reprint)
            public System.Int32 slErrorUserDefineCode;  // Error handling (user-defined responses)
            public System.Int32 slErrorResponseMode;    // Error response mode

            /// <summary>
            /// Format patterns are raw 24-byte arrays rather than strings, so every byte is copied
            /// as is. The date format spans offsets 124 to 147 and the time format 148 to 171.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
            public byte[] aslTimeDateFormat;         // Date Format(%m%/%d%/%Y%/)%M%/%D24%/%Y4%)
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
            public byte[] aslTimeTimeFormat;         // Time Format(%h%:%m%:%s%)%H%:%M%:%S%)
            public System.Int32 slTimePM;               //am-pm
            public System.Int32 slTimeJulian;           //julian format(365day)
            public System.Int32 slCharBits;             // Character Bits(0:7bit, 1:8bit)
            public System.Int32 slCodePage;             // Code Page(0:437, 1:850, 2:852, 3:860, 4:863, 5:865)

            public System.Int32 slNormalZero;           // 0(normal zero,0), 1(diagonal zero, 1)
            public System.Int32 slEuroSymbol;           // Replace Code of 0x80 (0:not using, C:accent, 1:euro, 2:french)
            public System.Int32 slEuroSymMapCode;       // convert code page mapping number unless euro symbol option (slEuroSymbol) is accent  
            public System.Int32 slAsianCharSpac_dot;    // kanji character space width (0~31)

            public System.Int32 slBuzerLevel;           // Buzzer sound volume(0~3 : 0:mute 1:low 2:medium 3:high)
            public System.Int32 slBuzzerInterval;       // Buzzer's warning interval(in sec)
            public System.Int32 slFeedLenAfterFeedKey_dot;      // Feed-out quantity with FEED key (-2000~2000)
            public System.Int32 slPauseMode;            // Pause mode(0=non function, 1=by Lqueueing label count reached, 2=by all prints)
            public System.Int32 slFeedButtonMode;       // feed button mode(0=always available, 1=available after error, 2=disable button)
            public System.Int32 slCoverCloseAutoFeed;   // Auto feed after closing of the cover
            public System.Int32 slLabelLengthDetection; // label length detection
            public System.Int32 slDumpFormat;           // Command log format(0=Mode1, 1=Mode2, 2=Mode3, 3=Mode4)

            /// <summary>
            /// At most 63 characters survive marshaling because ByValTStr reserves the last of its
            /// 64 bytes for a null; the name spans offsets 236 to 299.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string assAutoRunFile;              // Auto run file name

            /// <summary>
            /// These five RS-232 integers occupy bytes 300 to 319; removing them would shift the
            /// LCD contrast and all later fields.
            /// </summary>
            public System.Int32 slRS232_Baud_NotUse;    // RS232 baud rate
            public System.Int32 slRS232_DataBits_NotUse;        // RS232 data bit (0:7bit, 1:8bit)
            public System.Int32 slRS232_Parity_NotUse;   // RS232 parity (0:None(8bit), 1:ODD parity, 2:EVEN parity)
            public System.Int32 slRS232_StopBits_NotUse;     // RS232 stop bit (0:One-stop bit, 1:Two-stop bit)
            public System.Int32 slRS232_HWFlow_NotUse;   // RS-232 Hardware Flow-Control (0: Hwarware flow control, 1: Not using HardFlowControl)
            public System.Int32 slLcdContrastLevel;     // LCD Contrast ratio (-1: Auto, 0<n<31)
            public int ulGapReverse;                    // Gap Detection Reverse(0:Not checked, 1:Gap Detection Reverse enable)
            /// <summary>
            /// From here the block switches to single bytes at offsets 328 to 332, so a setting
            /// above 255 cannot be stored in these fields.
            /// </summary>
            public byte usIsContinueLabelRemoveBlank;   // Continuous Label Remove Blank
            public byte usReserveBlankLen_mm;           // Reserved blank length in mm
            public byte usRev1;                         // reserve2
            public byte usRev2;                         // reserve3
            public byte usCopyPrint;
            /// <summary>
            /// stuff2Blank (2 bytes at 333) and stuff1Blank (1 byte at 335) only fill space, so
            /// umCalibrateLabelLen lands at offset 336 and the block ends at 338.
            /// </summary>
            public ushort stuff2Blank;               // reduce 4byte empty space variables.
            public byte stuff1Blank;                // reduce 4byte empty space variables.
            /// <summary>
            /// Unsigned 16-bit, so calibration lengths range from 0 to 65535.
            /// </summary>
            public ushort umCalibrateLabelLen;          // Calibration label length
            
        }
    }
}
