/*
 * RS232Connect's exchange against the other end of a pseudo-terminal pair made by socat, the test
 * acting as the printer. Mono's SerialPort.Open cannot open a pty (it always sets the DTR line, an
 * ioctl a pty refuses), so both ends get Mono's own serial stream on the opened pty without that
 * set-up; socat has already made both ends raw.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using PirnterUtility.Tool;
using PrinterUtility.Tool;
using Xunit;

namespace PrinterUtility.Tests
{
    public class RS232ConnectTests : IDisposable
    {
        private readonly string link = Path.Combine(Path.GetTempPath(), "rs232-" + Guid.NewGuid().ToString("N"));
        private readonly Process socat;
        private readonly SerialPort printer;

        public RS232ConnectTests()
        {
            socat = Process.Start(new ProcessStartInfo("socat", string.Format("pty,raw,echo=0,link={0}a pty,raw,echo=0,link={0}b", link)) { UseShellExecute = false });
            Assert.True(SpinWait.SpinUntil(() => File.Exists(link + "a") && File.Exists(link + "b"), 5000));
            RS232Connect.ComPort = OpenPty(link + "a");
            RS232Connect.ReadTimeout = 300;
            printer = OpenPty(link + "b");
        }

        public void Dispose()
        {
            RS232Connect.CloseSerialPort();
            printer.Close();
            socat.Kill();
            socat.WaitForExit();
            File.Delete(link + "a");
            File.Delete(link + "b");
        }

        private static SerialPort OpenPty(string path)
        {
            const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
            Type streamType = typeof(SerialPort).Assembly.GetType("System.IO.Ports.SerialPortStream");
            object stream = FormatterServices.GetUninitializedObject(streamType);
            streamType.GetField("fd", Any).SetValue(stream, streamType.GetMethod("open_serial", Any).Invoke(null, new object[] { path }));
            SerialPort port = new SerialPort(path);
            typeof(SerialPort).GetField("stream", Any).SetValue(port, stream);
            typeof(SerialPort).GetField("is_open", Any).SetValue(port, true);
            port.ReadTimeout = 300;
            port.WriteTimeout = 300;
            return port;
        }

        private static byte[] Bytes(string text)
        {
            return Encoding.Default.GetBytes(text);
        }

        // One command line as the printer receives it.
        private string ReadCommand()
        {
            string line = "";
            while (!line.EndsWith("\n"))
            {
                line += (char)printer.ReadByte();
            }
            return line;
        }

        private void Reply(string text)
        {
            byte[] data = Bytes(text);
            printer.Write(data, 0, data.Length);
        }

        // How the program's read loops wait.
        private static void WaitLikeCaller()
        {
            SpinWait.SpinUntil(() => RS232Connect.isTimeout || RS232Connect.mRecevieData != null, 3000);
        }

        [Fact]
        public void ReadingASettingsBlockSendsTheDataCommandAfterTheSizeReply()
        {
            Assert.False(RS232Connect.SerialPortSendCMD("Size", Bytes("&GET,PI,R,s\r\n"), "&GET,PI,R,d\r\n", null, null, false));
            Assert.Equal("&GET,PI,R,s\r\n", ReadCommand());
            Reply("FB:3\r\n");
            Assert.Equal("&GET,PI,R,d\r\n", ReadCommand());
            Reply("FB:abc\r\n");
            WaitLikeCaller();
            Assert.Equal("FB:abc\r\n", Encoding.Default.GetString(RS232Connect.mRecevieData));
            Assert.Equal(CommResultType.Success, RS232Connect.LastResultType);
        }

        [Theory]
        [InlineData("FB:0\r\n", "0")]
        [InlineData("FB:N\r\n", "N")]
        public void ARefusedSizeReplySetsErrorMsg(string reply, string errorMsg)
        {
            RS232Connect.SerialPortSendCMD("Size", Bytes("&GET,PI,R,s\r\n"), "&GET,PI,R,d\r\n", null, null, false);
            ReadCommand();
            Reply(reply);
            WaitLikeCaller();
            Assert.Equal(errorMsg, RS232Connect.ErrorMsg);
            Assert.Equal(CommResultType.FailAck, RS232Connect.LastResultType);
        }

        [Fact]
        public void AnUnansweredReadTimesOutWithAnEmptyReply()
        {
            RS232Connect.SerialPortSendCMD("ReceiveString", Bytes("&GET,GPO,VALUE,R\r\n"), null, null, null, false);
            // The empty buffer is stored just after isTimeout is set.
            SpinWait.SpinUntil(() => RS232Connect.mRecevieData != null, 3000);
            Assert.True(RS232Connect.isTimeout);
            Assert.Equal(CommResultType.Timeout, RS232Connect.LastResultType);
            Assert.Equal(0, RS232Connect.mRecevieData[0]);
        }

        [Fact]
        public void AModuleCheckAnsweredNGClearsOldModule()
        {
            RS232Connect.isOldModule = true;
            RS232Connect.SerialPortSendCMD("Set", Bytes("&WIFI_OLDMODULECHECK,r\r\n"), null, "ok", "fail", false);
            ReadCommand();
            Reply("NG\r\n");
            SpinWait.SpinUntil(() => RS232Connect.isSettingOK, 3000);
            Assert.False(RS232Connect.isOldModule);
        }

        // An answer left unread from an earlier command is not taken as the write's reply (a UHF
        // write whose success shows no message, as no window runs here).
        [Fact]
        public void AStaleAnswerIsDiscardedBeforeASettingWrite()
        {
            Reply("NG\r\n");
            Assert.True(SpinWait.SpinUntil(() => RS232Connect.ComPort.BytesToRead > 0, 3000));
            RS232Connect.IsSetPCOK = true;
            RS232Connect.SerialPortSendCMD("SetUHF", Bytes("&SET,GEN2,R,EPC\r\n"), null, "ok", "fail", false);
            ReadCommand();
            Reply("OK\r\n");
            Assert.True(SpinWait.SpinUntil(() => RS232Connect.isSettingOK, 3000));
            RS232Connect.IsSetPCOK = false;
            Assert.Equal(CommResultType.Success, RS232Connect.LastResultType);
            Assert.Equal("OK\r\n", RS232Connect.UHFMsg);
        }

        // A file of 2 KB takes over 2 s at 9600 baud; the printer answers after 1 s, well past a
        // read's own timeout, and is still heard.
        [Fact]
        public void AnUploadWaitsAlsoForTheTimeItsDataTakesOnTheLine()
        {
            RS232Connect.SerialPortSendCMD("ReceiveString", Bytes(new string('x', 2000) + "\r\n"), null, null, null, false);
            ReadCommand();
            Thread.Sleep(1000);
            Reply("OK\r\n");
            WaitLikeCaller();
            Assert.False(RS232Connect.isTimeout);
            Assert.Equal("OK\r\n", Encoding.Default.GetString(RS232Connect.mRecevieData));
        }

        [Fact]
        public void SendingOnAClosedPortEndsTheExchangeAtOnce()
        {
            RS232Connect.CloseSerialPort();
            Assert.True(RS232Connect.SerialPortSendCMD("Set", Bytes("&SET,CUTTER,R,ON\r\n"), null, "ok", "fail", false));
            Assert.Equal(CommResultType.TransportError, RS232Connect.LastResultType);
        }
    }
}
