/*
 * Carries a real-time clock reading as nine signed 32-bit fields in a packed 36-byte block,
 * ordered from the display and AM/PM flags through seconds to the year at offset 32.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace PirnterUtility.Struct
{
    class RTCStructure
    {
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RTC_DATA
        {
            public System.Int32 slClockDisplay;
            public System.Int32 slAmPm;         //pm
            public System.Int32 slSecond;       //0~60
            public System.Int32 slMinute;           //0~60
            public System.Int32 slHour;             //0~24
            public System.Int32 slDayOfWeek;        //0~6
            public System.Int32 slDay;          //1~31
            public System.Int32 slMonth;        //1~12
            public System.Int32 slYear;         //2014~2097
        }
    }
}
