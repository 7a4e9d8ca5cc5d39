/*
 * Describes the media sensor tuning block, packed into 96 bytes: reflective and transmissive
 * sensor levels, gap-out and ribbon-out lengths, and calibration values. All but four fields are
 * signed 32-bit integers, so offsets step by four except for the single-byte ribbon field and its
 * three neighbours at 40 to 43. Reserved slots hold their place in the layout and must stay to
 * keep later offsets intact.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace PirnterUtility.Struct
{
    class SensorSettings
    {
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Sensor_SETTING
        {
            public System.Int32 slRef_SensorLevel;       // ReflectiveSensor(0:min - 15:max)
            public System.Int32 slSee_SensorLevel;       // TransmissiveSensor(0:min - 15:max)
            public System.Int32 slRefSensor_Emit_Level;  // ReflectiveSensor.Sending Level(0:min - 15:max)
            public System.Int32 slSeeSensor_Emit_Level;  // TransmissiveSensor.Sending Level(0:min - 15:max)
            public System.Int32 slRefSensor_Read_Level;  // ReflectiveSensor.Receiving Level(0:min - 15:max)
            public System.Int32 slSeeSensor_Read_Level;  // TransmissiveSensor.Receiving Level(0:min - 15:max)
            public System.Int32 slReserved1;
            public System.Int32 slRef_GapOutLen_mm;      // Reflective Sensor Label out Length (mm)
            public System.Int32 slSee_GapOutLen_mm;      // Transmissive Sensor Label out Length (mm)
            public System.Int32 slSlopDownType;          // (not use)
            /// <summary>
            /// One byte at offset 40; the three reserved bytes after it restore 4-byte steps, so
            /// slRev2 starts at 44.
            /// </summary>
            public byte ssRibbonSilverTail;              // Ribbon Silver Tail
            public byte ssRev1;
            public byte ssRev2;
            public byte ssRev3;
            public System.Int32 slRev2;
            public System.Int32 slRev3;
            public System.Int32 slRev4;
            public System.Int32 slLabelOut_LimiteLenDots;  // when Label out-> Label detection length 1.2mm
            public System.Int32 slReserved2;
            public System.Int32 slReserved3;
            public System.Int32 slReserved4;
            /// <summary>
            /// At offset 72; the calibration fields after it sit at 84, 88 and 92.
            /// </summary>
            public System.Int32 slRibbonOutLength_mm;    // Ribbon out length (mm)
            public System.Int32 slDisableAutoCali;       // Disable auto calibration
            public System.Int32 slReserved5;
            public System.Int32 slCaliLabelLength;       // Calibration Label Lenth
            public System.Int32 slCaliGapLength;         // Calibration Gap Length
            public System.Int32 slRecordLabelLen;        // Record Label Length
        }
    }
}
