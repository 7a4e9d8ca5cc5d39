/*
 * Keeps one static TCP connection to a printer and runs one request/reply exchange at a time over
 * it. connectToPrinter opens the socket and records the outcome in connectStatus. SocketSendCmd
 * picks a branch from a command-type string, may drain stale input, sends the bytes and, for types
 * that expect a reply, starts a background thread running one of ReceiveClass's readers. Each
 * reader parses its reply, stores the bytes and a classified result in the shared static fields,
 * and finally sets isReceiveData (and isSettingOK for setting replies; ReceiveSettingResultUHF
 * signals a completed reply through isSettingOK alone). Any transport failure sets
 * connectStatus to 2 and tears down socket and thread through disconnect.
 */
using PrinterUtility;
using PrinterUtility.Tool;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace PirnterUtility.Tool
{
/// <summary>
/// All state is static, so every caller shares one socket, one receive thread and one set of result
/// flags.
/// </summary>
internal class SocketConnect
	{
		#region 變數定義
		/// <summary>
		/// The only socket used for sending and reading. Each connectToPrinter replaces it and
		/// disconnect sets it to null.
		/// </summary>
		public static Socket SocketClient;
		/// <summary>
		/// Manual-reset event set by CallBackMethod when a BeginConnect attempt completes, whether
		/// or not it succeeded. connectToPrinter resets it and SocketSendCmd waits up to 3 seconds
		/// on it. Because it is manual-reset, it stays signalled after a connect, so later sends
		/// pass the wait at once.
		/// </summary>
		public static readonly ManualResetEvent TimeoutObject = new ManualResetEvent(false);
		/// <summary>
		/// The receive thread started by the latest SocketSendCmd. Each new command overwrites it,
		/// and disconnect aborts it unless disconnect runs on that same thread.
		/// </summary>
		public static Thread ThreadClient = null;
		/// <summary>
		/// A single shared reader instance. SocketSendCmd writes dataCmd, msg and errMsg onto it
		/// before starting a thread, and ReceiveSize leaves dataLength on it for ReceiveInfo, so
		/// these values belong to whichever exchange set them last.
		/// </summary>
		public static ReceiveClass receiveFunc = new ReceiveClass();
		/// <summary>
		/// Completion flag, volatile because the receive thread writes it while other threads read
		/// it. Cleared at the start of every SocketSendCmd; set to true when a reader finishes,
		/// when sending fails, or by disconnect.
		/// </summary>
		public static volatile bool isReceiveData = false;
		/// <summary>
		/// Bytes of the last reply; null from the start of each send until a reader stores
		/// something. On some failure paths it holds the unparsed reply.
		/// </summary>
		public static volatile byte[] mRecevieData = null;
		//20191119
		public static volatile int connectStatus = 0;
		//AP
		public static string UHFMsg = "";
        /// <summary>
        /// Set only by ReceiveSettingResult's OK/1/NG/0 branches when not in old-module mode. It is
        /// never cleared at send time, so it can still hold an earlier exchange's value.
        /// </summary>
        public static bool Result = false;
		/// <summary>
		/// When true, ReceiveSettingResultUHF skips its success message boxes; the failure message
		/// box is still shown.
		/// </summary>
		public static bool IsSetPCOK = false;
		/// <summary>
		/// Raises ReceiveString's line limit from 64 to 264 bytes. It is checked before IsGPIO, so
		/// it wins when both are set.
		/// </summary>
		public static bool IsReadRFID = false;
		/// <summary>
		/// Cleared by ReceiveSize. Set to "N" when the size reply ends in n/N, and to "0" when it
		/// ends in g/G or announces a length of zero.
		/// </summary>
		public static string ErrorMsg = "";
		/// <summary>
		/// Raises ReceiveString's line limit to 512 bytes, but only while IsReadRFID is false.
		/// </summary>
		public static bool IsGPIO = false;
		/// <summary>
		/// Set by both setting readers when they finish, on success or exception, and by
		/// disconnect. Cleared at the start of each send.
		/// </summary>
		public static volatile bool isSettingOK = false;
		/// <summary>
		/// Puts both setting readers into a mode where the reply only updates this flag and shows
		/// nothing: a reply with OK (when msg is non-null) or 1 keeps it true, and one with NG or 0
		/// turns it false. Only the module test's "Test" branch sets it, and clears it when done.
		/// </summary>
		public static bool isOldModule = false;
		/// <summary>
		/// Outcome of the latest exchange. ResetCommResult clears it at each send and SetCommResult
		/// writes it. None after a reader has run means no branch classified the reply.
		/// </summary>
		public static CommResultType LastResultType = CommResultType.None;
		public static string LastResultMessage = string.Empty;
		/// <summary>
		/// Preview text of the raw reply, filled only by readers that actually received one.
		/// </summary>
		public static string LastRawResponse = string.Empty;
		/// <summary>
		/// Channel label stamped on every trace line this class writes through Log_Tool.Trace.
		/// </summary>
		private const string ChannelName = "Socket";
        #endregion
        #region 連線
        /// <summary>
        /// Called at the start of every SocketSendCmd, including the nested "Data" send that
        /// ReceiveSize makes. After a size-prefixed exchange, the stored result therefore comes
        /// from ReceiveInfo.
        /// </summary>
        private static void ResetCommResult()
        {
            LastResultType = CommResultType.None;
            LastResultMessage = string.Empty;
            LastRawResponse = string.Empty;
        }

        private static void Trace(string direction, CommResultType resultType, string message)
        {
            Log_Tool.Trace(ChannelName, direction, resultType, message);
        }

        /// <summary>
        /// A null message is stored as an empty string. Every result is also traced as a RESULT
        /// line.
        /// </summary>
        private static void SetCommResult(CommResultType resultType, string message)
        {
            LastResultType = resultType;
            LastResultMessage = message ?? string.Empty;
            Trace("RESULT", resultType, message);
        }

        /// <summary>
        /// Returns true for Size, ReceiveString, APTest, Set and SetUHF. SocketSendCmd consults it
        /// only in the Size, ReceiveString, APTest, CALIBRATE and UNCALIBRATE branches, so in the
        /// last two it returns false and nothing is drained.
        /// </summary>
        private static bool ShouldFlushBeforeReceive(string cmdType)
        {
            if (cmdType == "Size" || cmdType == "ReceiveString" || cmdType == "APTest" || cmdType == "Set" || cmdType == "SetUHF")
			{
				return true;
			}
            return false;
        }

        /// <summary>
        /// Discards input already waiting on the socket, so a leftover reply from an earlier
        /// exchange is not read as the answer to the next one. Does nothing when there is no
        /// socket.
        /// </summary>
        public static void FlushSocketBuffer()
        {
            if (SocketClient == null)
            {
                return;
            }

            int drainedPacketCount = 0;
            byte[] drainBuffer = new byte[512];
            // Poll waits at most 1000 microseconds (1 ms), so the loop ends as soon as no byte
            // arrives within that window. Example: 700 waiting bytes are drained as 512 and then
            // 188, logged as packets 1 and 2.
            while (SocketClient.Poll(1000, SelectMode.SelectRead) && SocketClient.Available > 0)
            {
                int received = SocketClient.Receive(drainBuffer, 0, Math.Min(drainBuffer.Length, SocketClient.Available), SocketFlags.None);
                // A zero-byte read means the peer closed the connection, so draining stops.
                if (received <= 0)
                {
                    break;
                }

                drainedPacketCount++;
                Trace("FLUSH", CommResultType.None, string.Format("丟棄第 {0} 包舊資料 ({1} bytes): {2}", drainedPacketCount, received, Log_Tool.PreviewBytes(drainBuffer.Take(received).ToArray())));
            }

            // A trace line is still written when nothing was waiting, so the log shows that a
            // flush ran.
            if (drainedPacketCount == 0)
            {
                Trace("FLUSH", CommResultType.None, "無舊資料需要清空");
            }
        }
        /// <summary>
        /// Completion callback for BeginConnect. It only signals TimeoutObject; connectToPrinter
        /// calls EndConnect.
        /// </summary>
        private static void CallBackMethod(IAsyncResult asyncresult)
        {
            TimeoutObject.Set();
        }

        /// <summary>
        /// 連線狀態
        /// </summary>
        /// <returns></returns>
        public static int connectToPrinter(string IP, int port)
        {
            // Returns 1 when the connection is made within 3 seconds, 2 on timeout (after tearing
            // down through disconnect), and 0 when address resolution or socket creation throws or
            // the printer refuses or cannot be reached.
            TimeoutObject.Reset();
            int result = 0;
            try
            {
                IPAddress ip = null;
                // A string accepted by AddWANConnect.IsValidIP is parsed directly; anything else
                // is treated as a host name.
                if (AddWANConnect.IsValidIP(IP))
                {
                    ip = IPAddress.Parse(IP);
                }
                else
                {
                    // Uses the first DNS address. An empty result list throws, which the catch
                    // turns into result 0.
                    ip = Dns.GetHostAddresses(IP)[0];
                }
                IPEndPoint ipe = new IPEndPoint(ip, port);
                SocketClient = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // The second argument to WaitOne is the exitContext flag. The wait is capped at
                // 3000 ms.
                IAsyncResult connecting = SocketClient.BeginConnect(ipe, new AsyncCallback(CallBackMethod), SocketClient);
                if (connecting.AsyncWaitHandle.WaitOne(3000, true))
                {
                    // Throws when the attempt ended without a connection.
                    SocketClient.EndConnect(connecting);
                    //連線成功
                    result = 1;
                }
                else
                {
                    //連線失敗
                    result = 2;
                    // disconnect resets connectStatus to 0, but the caller still receives 2 from
                    // this method.
                    disconnect();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                result = 0;
                disconnect();
            }
            return result;
        }
        //20190329 Add
        public static int SocketConnectStatus(string IP, int port)
        { 
            // connectStatus is 1 after a connection is made, 2 after a timeout or transport error,
            // and 0 initially, after disconnect, or when the connect failed. A connect is
            // attempted only when the status is not 1, so a status of 1 is returned without
            // touching the socket.
            if(connectStatus != 1)
            { 
            connectStatus = connectToPrinter(IP, port);
            }
            return connectStatus;
        }


        #endregion
        #region Socket發送指令
        //20190919開始簡化Run function
        //20190919開始簡化ReceiveFunction
        /// <summary>
        /// SocketSendCmd
        /// SocketClient.Send		送指令
        /// </summary>
        /// <returns></returns>
        public static bool SocketSendCmd(string cmdType, byte[] data, string dataCmd, string msg, string errMsg)
        {
            // Clears the completion flags and the last reply before any branch runs, so a waiter
            // cannot see the previous exchange's values.
            isReceiveData = false;
            mRecevieData = null;
            isSettingOK = false;
            ResetCommResult();
            // Sends only when the connect event is signalled and the status is 1. Otherwise the
            // else branch marks a transport error and tears down.
            if (TimeoutObject.WaitOne(3000, false) && connectStatus == 1)
            {
                // Two-phase read: ReceiveSize reads an "FB:<n>" size line and then itself issues
                // the "Data" command that reads the payload. The reader thread starts after the
                // flush, so a stale reply is discarded rather than read.
                if (cmdType == "Size")
                {
                    // The text of the follow-up data command is kept on the shared reader for
                    // ReceiveSize to send later.
                    receiveFunc.dataCmd = dataCmd;
                    try
                    {
                        if (ShouldFlushBeforeReceive(cmdType))
                        {
                            FlushSocketBuffer();
                        }
                        ThreadClient = new Thread(new ThreadStart(receiveFunc.ReceiveSize));
                        ThreadClient.IsBackground = true;
                        ThreadClient.Start();
                        Trace("SEND", CommResultType.None, Log_Tool.PreviewBytes(data));
                        SocketClient.Send(data);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.ToString());
                        // A failed send marks the link broken and sets isReceiveData, so the
                        // method returns true.
                        connectStatus = 2;
                        isReceiveData = true;
                    }
                }
                else if (cmdType == "Data" && dataCmd == null)
                {
                    // Normally reached from ReceiveSize on its own receive thread. ThreadClient is
                    // replaced by the ReceiveInfo thread. No flush is done here.
                    ThreadClient = new Thread(new ThreadStart(receiveFunc.ReceiveInfo));
                    ThreadClient.IsBackground = true;
                    ThreadClient.Start();
                    try
                    {
                        Trace("SEND", CommResultType.None, Log_Tool.PreviewBytes(data));
                        SocketClient.Send(data);
                    }
                    catch (Exception)
                    {
                        connectStatus = 2;
                        isReceiveData = true;
                    }
                }
                else if (cmdType == "ReceiveString" && dataCmd == null)
                {//20190919 清除Fread 反正不會用到
                    try
                    {
                        if (ShouldFlushBeforeReceive(cmdType))
                        {
                            FlushSocketBuffer();
                        }
                        ThreadClient = new Thread(new ThreadStart(receiveFunc.ReceiveString));
                        ThreadClient.IsBackground = true;
                        ThreadClient.Start();
                        Trace("SEND", CommResultType.None, Log_Tool.PreviewBytes(data));
                        SocketClient.Send(data);
                    }
                    catch (Exception)
                    {
                        connectStatus = 2;
                        isReceiveData = true;
                    }
                }
                else if (cmdType == "APTest" && dataCmd == null)
                {//20190919 清除Fread 反正不會用到
                    try
                    {
                        if (ShouldFlushBeforeReceive(cmdType))
                        {
                            FlushSocketBuffer();
                        }
                        ThreadClient = new Thread(new ThreadStart(receiveFunc.ReceiveAPSearchData));
                        ThreadClient.IsBackground = true;
                        ThreadClient.Start();
                        Trace("SEND", CommResultType.None, Log_Tool.PreviewBytes(data));
                        SocketClient.Send(data);
                    }
                    catch (Exception)
                    {
                        connectStatus = 2;
                        isReceiveData = true;
                    }
                }
                //20190919 清除Fwrite 反正不會用到
                else if (cmdType == "CALIBRATE" && dataCmd == null)
                {
                    // No reader thread is started, so on a successful send isReceiveData stays
                    // false and the method returns false. The only result is NoResponseExpected.
                    SetCommResult(CommResultType.NoResponseExpected, "No response expected");
                    try
                    {
                        if (ShouldFlushBeforeReceive(cmdType))
                        {
                            FlushSocketBuffer();
                        }
                        Trace("SEND", CommResultType.None, Log_Tool.PreviewBytes(data));
                        SocketClient.Send(data);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.ToString());
                        connectStatus = 2;
                        isReceiveData = true;
                    }
                }
                else if (cmdType == "UNCALIBRATE" && dataCmd == null)
                {
                    SetCommResult(CommResultType.NoResponseExpected, "No response expected");
                    try
                    {
                        if (ShouldFlushBeforeReceive(cmdType))
                        {
                            FlushSocketBuffer();
                        }
                        Trace("SEND", CommResultType.None, Log_Tool.PreviewBytes(data));
                        SocketClient.Send(data);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.ToString());
                        connectStatus = 2;
                        isReceiveData = true;
                    }
                }
                else if (cmdType == "AUTODETECT" && dataCmd == null)
                {
                    SetCommResult(CommResultType.NoResponseExpected, "No response expected");
                    try
                    {
                        // Sends without flushing and without a SEND trace line.
                        SocketClient.Send(data);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.ToString());
                        connectStatus = 2;
                        isReceiveData = true;
                    }
                }
                else if (cmdType == "Default" && dataCmd == null)//20190919 為了切換模組 DEFAULT CASE
                {
                    SetCommResult(CommResultType.NoResponseExpected, "No response expected");
                    try
                    {
                        SocketClient.Send(data);
                        // A success message box is shown only when the payload, decoded with the
                        // default encoding, contains this marker string.
                        if (Encoding.Default.GetString(data).Contains("GAPADCFILEALL"))
                        {
#pragma warning disable
                            MainWindow.ShowOperationResultOrMessageBox(CommResultType.Success, msg);
#pragma warning restore
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.ToString());
                        connectStatus = 2;
                        isReceiveData = true;
                    }
                }
                //20190913 讓 set 指令 得到2次的結果 刷兩次
                else if (cmdType == "Set" && dataCmd == null)
                {
                    // Setting commands pass the popup texts to the reader. This branch sends
                    // without a flush or a SEND trace.
                    receiveFunc.msg = msg;
                    receiveFunc.errMsg = errMsg;
                    ThreadClient = new Thread(new ThreadStart(receiveFunc.ReceiveSettingResult));
                    ThreadClient.IsBackground = true;
                    ThreadClient.Start();
                    try
                    {
                        SocketClient.Send(data);
                    }
                    catch (Exception)
                    {
                        connectStatus = 2;
                        isReceiveData = true;
                    }
                }
                else if (cmdType == "SetUHF" && dataCmd == null)
                {
                    receiveFunc.msg = msg;
                    receiveFunc.errMsg = errMsg;
                    // Same as "Set", but the reply is judged by ReceiveSettingResultUHF.
                    ThreadClient = new Thread(new ThreadStart(receiveFunc.ReceiveSettingResultUHF));
                    ThreadClient.IsBackground = true;
                    ThreadClient.Start();
                    try
                    {
                        SocketClient.Send(data);
                    }
                    catch (Exception)
                    {
                        connectStatus = 2;
                        isReceiveData = true;
                    }

                }//20190919開始修改為阻斷式
            }
            else
            {
                // Reached when the connect event did not arrive within 3 seconds or the status is
                // not 1.
                connectStatus = 2;
                SetCommResult(CommResultType.TransportError, "Socket not connected");
                isReceiveData = true;
                disconnect();
            }
            // Returns the flag as it stands right now: true only if sending failed, the link was
            // down, or the reader already finished. Otherwise the reader sets it later.
            return isReceiveData;
        }
        #endregion

        #region 

        //20190919 檢查
        public class ReceiveClass
        {
            /// <summary>
            /// Payload length parsed by ReceiveSize and read by ReceiveInfo.
            /// </summary>
            public int dataLength;

            /// <summary>
            /// Text of the data command sent after a successful size reply. A null value makes
            /// GetBytes throw, which ends up as TransportError.
            /// </summary>
            public string dataCmd { get; set; }

            /// <summary>
            /// Text shown in the success message box by the setting readers.
            /// </summary>
            public string msg { get; set; }

            /// <summary>
            /// Text shown in the failure message box by the setting readers.
            /// </summary>
            public string errMsg { get; set; }

            /// <summary>
            /// Reads one CRLF-terminated line. It rejects the line if it has no CRLF, ends in n/N
            /// or g/G, does not start with "FB:", or carries a non-numeric or zero length.
            /// Otherwise it stores the length and sends dataCmd as a "Data" command.
            /// </summary>
            public void ReceiveSize()
            {
                try
                {
                    ErrorMsg = "";
                    // Reads at most 64 bytes; each Receive call times out after 5 seconds.
                    byte[] buffer = ReceiveUntilCrlf(64, 5000);//20191113adjust from 32 to 64
                    string strBuffer = Encoding.Default.GetString(buffer);
                    Trace("RECV", CommResultType.None, Log_Tool.PreviewBytes(buffer));
                    // Applies when the 64-byte limit was reached without a CRLF, or the line is
                    // shorter than 2 bytes.
                    if (buffer.Length < 2 || buffer[buffer.Length - 2] != ConstCommand.Const_Command.CR || buffer[buffer.Length - 1] != ConstCommand.Const_Command.LF)
                    {
                        mRecevieData = buffer;
                        isReceiveData = true;
                        SetCommResult(CommResultType.UnknownAck, "Size response missing CRLF: " + Log_Tool.PreviewBytes(buffer));
                        return;
                    }
                    int commandSize = buffer.Length - 2;
                    if (commandSize > 0)
                    {
                        // The byte just before CR. Example: "FB:120\r\n" has 8 bytes, commandSize
                        // is 6, and the byte checked is '0', so neither failure branch applies.
                        byte commandByte = buffer[commandSize - 1];
                        if (commandByte == 'n' || commandByte == 'N')
                        {
                            ErrorMsg = "N";
                            mRecevieData = buffer;
                            isReceiveData = true;
                            SetCommResult(CommResultType.FailAck, Log_Tool.PreviewBytes(buffer));
                            return;
                        }
                        if (commandByte == 'g' || commandByte == 'G')
                        {
                            ErrorMsg = "0";
                            mRecevieData = buffer;
                            isReceiveData = true;
                            SetCommResult(CommResultType.FailAck, Log_Tool.PreviewBytes(buffer));
                            return;
                        }
                    }

                    // Any other line is reported as UnknownAck, and the raw bytes are kept in
                    // mRecevieData.
                    if (!strBuffer.StartsWith("FB:"))
                    {
                        mRecevieData = buffer;
                        isReceiveData = true;
                        SetCommResult(CommResultType.UnknownAck, "Unexpected size response: " + Log_Tool.PreviewBytes(buffer));
                        return;
                    }
                    // Removes the 3-character "FB:" prefix and the trailing CRLF. "FB:120\r\n"
                    // gives Substring(3, 3) = "120", so dataLength is 120. "FB:\r\n" gives an
                    // empty string and fails to parse.
                    if (!int.TryParse(strBuffer.Substring(3, strBuffer.Length - 5), out dataLength))
                    {
                        mRecevieData = buffer;
                        isReceiveData = true;
                        SetCommResult(CommResultType.UnknownAck, "Invalid size value: " + Log_Tool.PreviewBytes(buffer));
                        return;
                    }

                    // A zero length is reported as FailAck with ErrorMsg "0", and no data command
                    // is sent.
                    if (dataLength == 0)
                    {
                        ErrorMsg = "0";
                        mRecevieData = buffer;
                        isReceiveData = true;
                        SetCommResult(CommResultType.FailAck, Log_Tool.PreviewBytes(buffer));
                        return;
                    }
                    Trace("RECV", CommResultType.None, "Size=" + dataLength.ToString());
                    // This nested send runs on the current receive thread. It resets the flags and
                    // the result, and starts ReceiveInfo as the new ThreadClient.
                    SocketSendCmd("Data", Encoding.Default.GetBytes(dataCmd), null, null, null);
                }
                catch (SocketException ex)
                {
                    Console.WriteLine(ex.Message + "\r\n");
                    isReceiveData = true;
                    // A socket timeout is classed as Timeout; any other socket error is classed as
                    // TransportError.
                    SetCommResult(ex.SocketErrorCode == SocketError.TimedOut ? CommResultType.Timeout : CommResultType.TransportError, ex.Message);
                    connectStatus = 2;
                    disconnect();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message + "\r\n");
                    isReceiveData = true;
                    SetCommResult(CommResultType.TransportError, ex.Message);
                    connectStatus = 2;
                    disconnect();
                }
            }

            //20190919 先檢查看看有無其他用處
            public void ReceiveInfo()
            {
                // Reads exactly dataLength + 5 bytes, looping because one Receive can return fewer
                // bytes than asked.
                int DataSize = dataLength;
                int timeout = 5000; //20190919 所有ReceiveTimeout都改成5000
                // The 5-second timeout applies to each Receive call, so the whole read can take
                // longer than 5 seconds.
                SocketClient.ReceiveTimeout = timeout;
                try
                {
                    // Example: a size reply of "FB:120" makes this read 125 bytes before it stores
                    // the buffer and reports Success.
                    int expectedLength = DataSize + 5;
                    byte[] buffer = new byte[DataSize + 5];
                    int received = 0;
                    while (received < expectedLength)
                    {
                        int chunkSize = SocketClient.Receive(buffer, received, expectedLength - received, SocketFlags.None);
                        // A zero-byte read means the peer closed the connection. This is raised as
                        // a plain exception and handled by the generic catch.
                        if (chunkSize == 0)
                        {
                            throw new Exception("連線已關閉");
                        }
                        received += chunkSize;
                    }

                    //顯示出資料
                    Console.WriteLine(Encoding.Default.GetString(buffer, 0, received));
                    // The whole buffer is stored, including the 5 bytes beyond the announced size.
                    mRecevieData = buffer;
                    LastRawResponse = Log_Tool.PreviewBytes(mRecevieData);
                    SetCommResult(CommResultType.Success, LastRawResponse);
                    isReceiveData = true;
                }
                catch (SocketException ex)
                {
                    // Timeouts and other socket errors are both recorded as TransportError here;
                    // only the console text differs.
                    if (ex.SocketErrorCode == SocketError.TimedOut)
                    {
                        Console.WriteLine("接收逾時 (" + ex.Message + ")\r\n");
                    }
                    else
                    {
                        Console.WriteLine(ex.Message + "\r\n");
                    }
                    isReceiveData = true;
                    SetCommResult(CommResultType.TransportError, ex.Message);
                    connectStatus = 2;
                    disconnect();
                }
                catch (Exception ex)
                {
                    // This path records no result, so LastResultType stays None from the reset at
                    // send time.
                    Console.WriteLine(ex.Message + "\r\n");
                    isReceiveData = true;
                    connectStatus = 2;
                    disconnect();
                }
            }

            /// <summary>
            /// Accumulates bytes until the first CRLF or maxLength bytes, whichever comes first. A
            /// closed connection is raised as a SocketException with ConnectionReset, and a timeout
            /// comes from Receive itself.
            /// </summary>
            private byte[] ReceiveUntilCrlf(int maxLength, int timeoutMs)
            {
                if (SocketClient == null)
                {
                    throw new InvalidOperationException("Socket is not connected");
                }

                SocketClient.ReceiveTimeout = timeoutMs;
                List<byte> received = new List<byte>();
                // Chunks are at most 128 bytes, and each read is capped so the total never exceeds
                // maxLength.
                byte[] chunk = new byte[Math.Min(128, maxLength)];

                while (received.Count < maxLength)
                {
                    int remaining = Math.Min(chunk.Length, maxLength - received.Count);
                    int len = SocketClient.Receive(chunk, 0, remaining, SocketFlags.None);
                    if (len <= 0)
                    {
                        throw new SocketException((int)SocketError.ConnectionReset);
                    }

                    int oldCount = received.Count;
                    for (int i = 0; i < len; i++)
                    {
                        received.Add(chunk[i]);
                    }

                    // The scan starts one byte before the new data so a CR at the end of one chunk
                    // can pair with an LF at the start of the next. Example: "FB:12\r" then "\n"
                    // gives oldCount 6; i starts at 5, matches, and 7 bytes are returned.
                    for (int i = Math.Max(0, oldCount - 1); i + 1 < received.Count; i++)
                    {
                        if (received[i] == ConstCommand.Const_Command.CR && received[i + 1] == ConstCommand.Const_Command.LF)
                        {
                            // Returns everything up to and including the first CRLF. Any bytes
                            // after it in the same chunk are dropped.
                            return received.Take(i + 2).ToArray();
                        }
                    }
                }

                // Reached only when maxLength bytes arrived with no CRLF; the caller must check
                // the ending itself.
                return received.ToArray();
            }

            /// <summary>
            /// Reads one reply line and reports Success if it ends in CRLF, or UnknownAck if the
            /// length limit cut it off.
            /// </summary>
            public void ReceiveString()
            {
                try
                {
                    // The default limit is 64 bytes, raised to 264 for RFID reads or 512 for GPIO
                    // reads by the static flags.
                    int maxLength = 64;
                    if (IsReadRFID)//20191104 add
                    {
                        maxLength = 264;
                    }
                    else if (IsGPIO)//20191104 add
                    {
                        maxLength = 512;
                    }
                    byte[] buffer = ReceiveUntilCrlf(maxLength, 5000); //20191104 change to read until \r\n
                                                                       //顯示接收到的資料								
#pragma warning disable
                    Console.WriteLine("回覆：" + Encoding.Default.GetString(buffer));
#pragma warning restore
                    mRecevieData = buffer;
                    LastRawResponse = Log_Tool.PreviewBytes(mRecevieData);
                    // The length check keeps the index safe for replies shorter than 2 bytes.
                    if (buffer.Length >= 2 && buffer[buffer.Length - 2] == ConstCommand.Const_Command.CR && buffer[buffer.Length - 1] == ConstCommand.Const_Command.LF)
                    {
                        SetCommResult(CommResultType.Success, LastRawResponse);
                    }
                    else
                    {
                        SetCommResult(CommResultType.UnknownAck, "ReceiveString reached max length without CRLF: " + LastRawResponse);
                    }
                    isReceiveData = true;
                }
                catch (SocketException ex)
                {
                    Console.WriteLine(ex.Message + "\r\n");
                    isReceiveData = true;
                    SetCommResult(ex.SocketErrorCode == SocketError.TimedOut ? CommResultType.Timeout : CommResultType.TransportError, ex.Message);
                    connectStatus = 2;
                    disconnect();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message + "\r\n");
                    isReceiveData = true;
                    SetCommResult(CommResultType.TransportError, ex.Message);
                    connectStatus = 2;
                    disconnect();
                }
            }


            /// <summary>
            /// Waits a fixed time for the printer's access-point scan, then takes a single read of
            /// up to 64 bytes.
            /// </summary>
            public void ReceiveAPSearchData()
            {
                try
                {
                    byte[] buffer = new byte[64];
                    ////20191119 pos tes调整成5000 HW要求因为掃描需要11秒 經常性延遲longer that 3秒
                    if (SocketClient != null)
                    {
                        SocketClient.ReceiveTimeout = 5000;
                    }
                    // The receive timeout only starts counting after this 11.5-second sleep. An
                    // exchange can therefore last about 16.5 seconds before it times out.
                    Thread.Sleep(11500); //20191119 adjust from 3000 to 11500
                    // A single Receive call that returns whatever has arrived, up to 64 bytes. It
                    // does not wait for a terminator.
                    SocketClient.Receive(buffer);
#pragma warning disable
                    Console.WriteLine("ap" + Encoding.Default.GetString(buffer));
#pragma warning restore
                    // The full 64-byte buffer is stored, so bytes that were not received remain
                    // zero.
                    mRecevieData = buffer;
                    LastRawResponse = Log_Tool.PreviewBytes(mRecevieData);
                    SetCommResult(CommResultType.Success, LastRawResponse);
                    isReceiveData = true;
                }
                catch (SocketException ex)
                {
                    Console.WriteLine(ex.Message + "\r\n");
                    isReceiveData = true;
                    connectStatus = 2;
                    if (ex.SocketErrorCode == SocketError.TimedOut)
                    {
                        SetCommResult(CommResultType.Timeout, ex.Message);
                    }
                    else
                    {
                        SetCommResult(CommResultType.TransportError, ex.Message);
                    }
                    disconnect();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message + "\r\n");
                    isReceiveData = true;
                    connectStatus = 2;
                    SetCommResult(CommResultType.TransportError, ex.Message);
                    disconnect();
                }
            }


            /// <summary>
            /// Reads one reply of up to 7 bytes and classifies it by substring. The order of the
            /// checks decides the outcome. Either way it ends by setting isReceiveData and
            /// isSettingOK.
            /// </summary>
            public void ReceiveSettingResult()
            {
                try
                {
                    // Fixed 7-byte buffer filled by a single Receive call. Any unfilled positions
                    // stay as zero bytes, which decode to '\0' characters rather than the digit
                    // '0'.
                    byte[] buffer = new byte[7];
                    //接收下的指令會是很長一串
                    SocketClient.Receive(buffer);
                    string str = Encoding.Default.GetString(buffer);

#pragma warning disable
                    Console.WriteLine("寫入結果" + Encoding.Default.GetString(buffer));
#pragma warning restore
                    LastRawResponse = Log_Tool.PreviewString(str);

                    //更新判別式
                    //20190919重改判別式
                    if (isOldModule == true)
                    {//跳出msg在drone mode才打開 ->>20190913 修改為 不開啟msg
                        // In old-module mode the reply only updates isOldModule. No result is set,
                        // so the check below records UnknownAck.
                        if (str.Contains("OK") && msg != null)
                        {//設定模式 須更新chip
                            isOldModule = true;
                            Console.WriteLine("須更新");
                        }
                        else if (str.Contains("1"))
                        {//設定模式 須更新chip
                            Console.WriteLine("須更新");
                            isOldModule = true;
                        }
                        else if (str.Contains("NG") || str.Contains("0"))
                        {//設定模式 不須更新chip
                            Console.WriteLine("不須更新");
                            isOldModule = false;
                        }
                    }
                    //20190913 add for Success
                    else if (str.Contains("OK") && msg != null)
                    {//原本寫入設定需要顯示msg
                        // OK counts as success only when msg is non-null. Example: "OK\r\n" with a
                        // null msg matches none of these branches and ends as UnknownAck.
                        Result = true;
                        SetCommResult(CommResultType.Success, LastRawResponse);
                        MainWindow.ShowOperationResultOrMessageBox(CommResultType.Success, msg);
                    }
                    else if (str.Contains("1"))
                    {//原本測試其他設定模式不需要msg
                        // Checked before NG/0, so a reply containing both "1" and "0" counts as
                        // success.
                        Result = true;
                        SetCommResult(CommResultType.Success, LastRawResponse);
                        MainWindow.ShowOperationResultOrMessageBox(CommResultType.Success, msg);
                    }
                    else if (str.Contains("NG") || str.Contains("0"))
                    {//20190913 add for Fail
                        // Any "NG", or any "0" digit without a "1", is reported as FailAck and
                        // shows errMsg.
                        Result = false;
                        SetCommResult(CommResultType.FailAck, LastRawResponse);
						MainWindow.ShowOperationResultOrMessageBox(CommResultType.FailAck, errMsg);


					}
					// Catches replies that no branch classified, including every old-module reply.
					if (LastResultType == CommResultType.None)
					{
						SetCommResult(CommResultType.UnknownAck, LastRawResponse);
					}
					isReceiveData = true;
                    // A completed reply restores the connected status.
                    connectStatus = 1;
                    isSettingOK = true;
                }
                catch (Exception ex)
                {
                    // No result is recorded here, so LastResultType stays None. isSettingOK is
                    // still set.
                    Console.WriteLine(ex.Message + "\r\n");
                    isReceiveData = true;
                    connectStatus = 2;
                    isSettingOK = true;
                    disconnect();
                }
            }

            // AP
            public void ReceiveSettingResultUHF()
            {
                // Same flow as ReceiveSettingResult, except that any reply other than OK or "FB:0"
                // counts as failure. The raw text is also kept in UHFMsg.
                try
                {
                    // Cleared first so an exception leaves UHFMsg empty rather than holding the
                    // previous reply.
                    UHFMsg = "";
                    byte[] buffer = new byte[7];
                    //接收下的指令會是很長一串
                    SocketClient.Receive(buffer);
                    string str = Encoding.Default.GetString(buffer);
                    LastRawResponse = Log_Tool.PreviewString(str);

#pragma warning disable
                    Console.WriteLine("寫入結果" + Encoding.Default.GetString(buffer));
#pragma warning restore

                    //更新判別式
                    //20190919重改判別式
                    //1、在是舊模塊時

                    if (isOldModule == true)
                    {//跳出msg在drone mode才打開 ->>20190913 修改為 不開啟msg
                        // In old-module mode only isOldModule changes; UHFMsg stays empty and the
                        // result falls through to UnknownAck.
                        if (str.Contains("OK") && msg != null)
                        {//設定模式 須更新chip
                            isOldModule = true;
                            Console.WriteLine("須更新");
                        }
                        else if (str.Contains("1"))
                        {//設定模式 須更新chip
                            Console.WriteLine("須更新");
                            isOldModule = true;
                        }
                        else if (str.Contains("NG") || str.Contains("0"))
                        {//設定模式 不須更新chip
                            Console.WriteLine("不須更新");
                            isOldModule = false;
                        }
                    }
                    //20190913 add for Success
                    else if (str.Contains("OK") && msg != null)
                    {//原本寫入設定需要顯示msg
                        // OK counts as success only when msg is non-null. An OK reply with a null
                        // msg falls to the failure branch below.
                        UHFMsg = str;
                        SetCommResult(CommResultType.Success, LastRawResponse);
                        if (!IsSetPCOK)
                        {
							MainWindow.ShowOperationResultOrMessageBox(CommResultType.Success, msg);
						}
                    }
                    else if (str.Contains("FB:0"))
                    {
                        // A reply containing "FB:0" is reported as success.
                        UHFMsg = str;
                        SetCommResult(CommResultType.Success, LastRawResponse);
                        if (!IsSetPCOK)
                        {
							MainWindow.ShowOperationResultOrMessageBox(CommResultType.Success, msg);
						}
                    }
                    else
                    {//20190913 add for Fail
                        // This catch-all branch always sets a result, so the None check below only
                        // applies to old-module replies.
                        UHFMsg = str;
                        SetCommResult(CommResultType.FailAck, LastRawResponse);
						MainWindow.ShowOperationResultOrMessageBox(CommResultType.FailAck, errMsg);

                    }
					// Reached as UnknownAck only on the old-module path.
					if (LastResultType == CommResultType.None)
					{
						SetCommResult(CommResultType.UnknownAck, LastRawResponse);
					}
                    // A completed reply restores the connected status and is signalled through
                    // isSettingOK alone, so the callers fill their result boxes before they leave.
                    connectStatus = 1;
                    isSettingOK = true;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message + "\r\n");
                    isReceiveData = true;
                    connectStatus = 2;
                    isSettingOK = true;
                    disconnect();
                }
            }


        }
        #endregion
        #region 斷線
        //<summary>
        //20190919斷開serial port
        //</summary>
        public static void disconnect()
        {
            // Stops the receive thread, closes the socket and sets the completion flags, so
            // anything waiting on them is released.
            try
            {
                // A receive thread that calls this on its own error is not aborted; it simply
                // returns afterwards.
                if (ThreadClient != null && ThreadClient.IsAlive && Thread.CurrentThread != ThreadClient)
                {
                    ThreadClient.Abort();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            finally
            {
                // Cleared even when the abort threw.
                ThreadClient = null;
            }

            try
            {
                if (SocketClient != null)
                {
                    try
                    {
                        // Shutdown can throw on a connection that is already broken. That is
                        // ignored so Close still runs.
                        SocketClient.Shutdown(SocketShutdown.Both);
                    }
                    catch
                    {
                        // 通訊可能已經斷線，忽略 shutdown 例外。
                    }
                    // After Close the field is set to null, so the next connectToPrinter creates a
                    // new socket.
                    SocketClient.Close();
                    SocketClient = null;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            finally
            {
                // Runs even if closing threw. The status returns to 0, and isReceiveData and
                // isSettingOK are set to true so waiters stop.
                connectStatus = 0;
                isReceiveData = true;
                isSettingOK = true;
            }
        }
        #endregion
    }
}
