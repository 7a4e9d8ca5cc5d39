using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using PirnterUtility.Struct;
using PirnterUtility.Tool;
using Xunit;
using static PirnterUtility.Struct.RTCStructure;

namespace PrinterUtility.Tests
{
    // The RTC window's own steps (SetRTCColumnData, StructToBytes) are instance methods of a WPF
    // Window, which cannot run under Mono; this reads the reply through the ConvertTool calls they
    // make and marshals the struct back the way StructToBytes does.
    public class RTCTests
    {
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ClockReplyReadsIntoRtcDataAndBackToTheSentBlock(bool withPrefix)
        {
            // display, am/pm, second, minute, hour, day of week, day, month, year
            byte[] block = new[] { 1, 0, 59, 30, 23, 2, 31, 12, 2024 }.SelectMany(BitConverter.GetBytes).ToArray();
            byte[] reply = withPrefix
                ? Encoding.ASCII.GetBytes("FB:").Concat(block).Concat(Encoding.ASCII.GetBytes("\r\n")).ToArray()
                : block;

            byte[] payload = withPrefix ? ConvertTool.removeRedundantByte(reply) : reply;
            var rtc = (RTC_DATA)ConvertTool.BytesToStruct(payload, typeof(RTC_DATA));

            Assert.Equal((int)ClockDisplay.TWENTY_FOUR_HOUR, rtc.slClockDisplay);
            Assert.Equal(new[] { 2024, 12, 31, 23, 30, 59 }, new[] { rtc.slYear, rtc.slMonth, rtc.slDay, rtc.slHour, rtc.slMinute, rtc.slSecond });

            byte[] sent = new byte[Marshal.SizeOf(typeof(RTC_DATA))];
            IntPtr p = Marshal.AllocHGlobal(sent.Length);
            Marshal.StructureToPtr(rtc, p, false);
            Marshal.Copy(p, sent, 0, sent.Length);
            Marshal.FreeHGlobal(p);
            Assert.Equal(block, sent);
        }
    }
}
