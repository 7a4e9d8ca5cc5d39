/*
 * USBConnect without a printer: what a caller's wait loop sees when the device cannot be opened,
 * and the rules that read the printer's size and setting replies. The device I/O itself is
 * Windows' and is not driven here.
 */
using System.Text;
using PirnterUtility.Tool;
using PrinterUtility.Tool;
using Xunit;

namespace PrinterUtility.Tests
{
    /// <summary>
    /// Every member used here is static on USBConnect, so values such as LastResultType carry over
    /// from one call to the next within a test.
    /// </summary>
    public class USBConnectTests
    {
        [Fact]
        public void WithoutAnOpenableDeviceTheExchangeEndsAsATransportFailure()
        {
            // Closes any handle left over, so the connect below starts with no device open.
            USBConnect.closeHandle();
            // This path is not expected to open, so any result other than 1 is accepted.
            Assert.NotEqual(1, USBConnect.ConnectUSBDevice(@"\\?\usb#vid_0000&pid_0000#none"));
            Assert.Equal(CommResultType.TransportError, USBConnect.LastResultType);
            Assert.NotEmpty(USBConnect.LastResultMessage);

            // What WaitUiOrSleep and the Set loops look for to stop waiting.
            Assert.True(USBConnect.USBSendCMD("Set", Encoding.Default.GetBytes("&SET,CUTTER,U,ON\r\n"), null, "ok", "fail", false));
            // Even with no device, the send must leave both flags set so a caller's wait loop
            // stops instead of hanging; no data is stored and the failure flag is raised.
            Assert.True(USBConnect.isReceiveData);
            Assert.True(USBConnect.isSettingOK);
            Assert.Null(USBConnect.mRecevieData);
            Assert.True(USBConnect.HasTerminalOperationFailure);
        }

        /// <summary>
        /// "FB:120\r\n" gives a length of 120 and None, meaning no failure so far. "FB:12" has no
        /// CRLF, so it is UnknownAck with length 0. A bare "NG" reports "0", the same as "FB:0".
        /// </summary>
        [Theory]
        [InlineData("FB:120\r\n", CommResultType.None, 120, "")]
        [InlineData("FB:0\r\n", CommResultType.FailAck, 0, "0")]
        [InlineData("FB:N\r\n", CommResultType.FailAck, 0, "N")]
        [InlineData("NG\r\n", CommResultType.FailAck, 0, "0")]
        [InlineData("OK\r\n", CommResultType.UnknownAck, 0, "")]
        [InlineData("FB:12", CommResultType.UnknownAck, 0, "")]
        [InlineData("FB:1x\r\n", CommResultType.UnknownAck, 0, "")]
        public void SizeReplyGivesTheLengthOrTheFailure(string reply, CommResultType expected, int length, string errorMsg)
        {
            int dataLength;
            string actualErrorMsg;
            string message;
            // The message out-value is not checked here.
            Assert.Equal(expected, USBConnect.ParseSizeReply(Encoding.Default.GetBytes(reply), out dataLength, out actualErrorMsg, out message));
            Assert.Equal(length, dataLength);
            Assert.Equal(errorMsg, actualErrorMsg);
        }

        /// <summary>
        /// With hasMsg false, "OK" is UnknownAck but "1" is Success. With isUHF set and no message,
        /// "FB:0" counts as Success, while "FB:-3" with a message is FailAck.
        /// </summary>
        [Theory]
        [InlineData("OK\r\n", false, true, CommResultType.Success)]
        [InlineData("OK\r\n", false, false, CommResultType.UnknownAck)]
        [InlineData("1\r\n", false, false, CommResultType.Success)]
        [InlineData("NG\r\n", false, true, CommResultType.FailAck)]
        [InlineData("FB:0\r\n", false, true, CommResultType.FailAck)]
        [InlineData("FB:0\r\n", true, false, CommResultType.Success)]
        [InlineData("FB:-3\r\n", true, true, CommResultType.FailAck)]
        public void SettingReplyIsClassifiedAsSocketConnectDoes(string reply, bool isUHF, bool hasMsg, CommResultType expected)
        {
            Assert.Equal(expected, USBConnect.ClassifySettingReply(reply, isUHF, hasMsg));
        }
    }
}
