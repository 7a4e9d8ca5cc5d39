/*
 * SocketConnect's readers against a printer played by the test on 127.0.0.1. The connect
 * (connectToPrinter calls AddWANConnect.IsValidIP, a Window's member) and SocketSendCmd (its
 * "Default" branch calls MainWindow) cannot run under Mono, which has no WPF; so the test opens
 * the connection and hands it to SocketConnect.SocketClient as connectToPrinter does, and runs the
 * reader that SocketSendCmd would start.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PirnterUtility.Tool;
using PrinterUtility.Tool;
using Xunit;

namespace PrinterUtility.Tests
{
    public class SocketConnectTests : IDisposable
    {
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly Socket printer;

        public SocketConnectTests()
        {
            listener.Start();
            Socket client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            client.Connect((IPEndPoint)listener.LocalEndpoint);
            printer = listener.AcceptSocket();
            SocketConnect.SocketClient = client;
            SocketConnect.connectStatus = 1;
            SocketConnect.mRecevieData = null;
            SocketConnect.isReceiveData = false;
            SocketConnect.LastResultType = CommResultType.None;
        }

        public void Dispose()
        {
            SocketConnect.disconnect();
            printer.Close();
            listener.Stop();
        }

        private static byte[] Bytes(string text)
        {
            return Encoding.Default.GetBytes(text);
        }

        // Sends each part after a pause, so the reader gets them as separate chunks.
        private void Reply(params string[] parts)
        {
            foreach (string part in parts)
            {
                Thread.Sleep(50);
                printer.Send(Bytes(part));
            }
        }

        private static void Run(Action reader, Action printerSide)
        {
            Task read = Task.Run(reader);
            printerSide();
            Assert.True(read.Wait(10000));
        }

        // A leftover line is flushed before the exchange; the reply line, split between CR and LF,
        // is stored whole as Success.
        [Fact]
        public void ReplyLineAfterFlushIsStoredAsSuccess()
        {
            printer.Send(Bytes("FB:OLD\r\n"));
            Thread.Sleep(100);
            SocketConnect.FlushSocketBuffer();

            Run(SocketConnect.receiveFunc.ReceiveString, () => Reply("FB:ON\r", "\nFB:NEXT"));

            Assert.True(SocketConnect.isReceiveData);
            Assert.Equal(Bytes("FB:ON\r\n"), SocketConnect.mRecevieData);
            Assert.Equal(CommResultType.Success, SocketConnect.LastResultType);
            Assert.Equal(1, SocketConnect.connectStatus);
        }

        // The data phase reads the announced length plus 5 bytes, however the printer splits it.
        [Fact]
        public void DataPhaseReadsAnnouncedLengthPlusFive()
        {
            SocketConnect.receiveFunc.dataLength = 3;

            Run(SocketConnect.receiveFunc.ReceiveInfo, () => Reply("FB:", "abc", "\r\n"));

            Assert.Equal(Bytes("FB:abc\r\n"), SocketConnect.mRecevieData);
            Assert.Equal(CommResultType.Success, SocketConnect.LastResultType);
        }

        // Size replies that announce no data; the raw line is kept.
        [Theory]
        [InlineData("FB:N\r\n", CommResultType.FailAck, "N")]
        [InlineData("FB:NG\r\n", CommResultType.FailAck, "0")]
        [InlineData("FB:0\r\n", CommResultType.FailAck, "0")]
        [InlineData("FB:1x\r\n", CommResultType.UnknownAck, "")]
        [InlineData("OK\r\n", CommResultType.UnknownAck, "")]
        public void SizeReplyWithoutDataIsClassified(string reply, CommResultType result, string errorMsg)
        {
            Run(SocketConnect.receiveFunc.ReceiveSize, () => Reply(reply));

            Assert.Equal(result, SocketConnect.LastResultType);
            Assert.Equal(errorMsg, SocketConnect.ErrorMsg);
            Assert.Equal(Bytes(reply), SocketConnect.mRecevieData);
        }

        // A printer that hangs up without answering ends the exchange as a transport error and
        // drops the connection.
        [Fact]
        public void PrinterHangingUpIsATransportError()
        {
            Run(SocketConnect.receiveFunc.ReceiveString, () => printer.Shutdown(SocketShutdown.Send));

            Assert.True(SocketConnect.isReceiveData);
            Assert.Equal(CommResultType.TransportError, SocketConnect.LastResultType);
            Assert.Null(SocketConnect.SocketClient);
            Assert.Equal(0, SocketConnect.connectStatus);
        }
    }
}
