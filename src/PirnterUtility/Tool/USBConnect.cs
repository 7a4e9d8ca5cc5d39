/*
 * Keeps one static handle to a USB printer and runs one request/reply exchange at a time over it,
 * with the same contract as SocketConnect over TCP. ConnectUSBDevice opens the printer class
 * driver's device interface (the path MainWindow finds in the registry) for overlapped I/O.
 * USBSendCMD picks a branch from a command-type string, may discard stale input, writes the bytes
 * and, for types that expect a reply, starts a background thread running one of the readers. Each
 * reader stores the reply and a classified result in the shared static fields and finally sets
 * isReceiveData (and isSettingOK). A reader that gives up records Timeout (and sets isTimeout) or
 * TransportError (and closes the handle) and leaves mRecevieData null, which is what
 * HasTerminalOperationFailure and the callers' wait loops look for.
 */
using Microsoft.Win32.SafeHandles;
using PrinterUtility.Tool;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace PirnterUtility.Tool
{
/// <summary>
/// All state is static, so every caller shares one handle, one receive thread and one set of
/// result flags.
/// </summary>
internal static class USBConnect
	{
		#region 變數定義
		/// <summary>
		/// The open device and the path it was opened with; closeHandle sets both to null.
		/// </summary>
		private static FileStream usbStream;
		private static string usbPath;
		/// <summary>
		/// The receive thread started by the latest USBSendCMD.
		/// </summary>
		private static Thread ThreadClient = null;
		/// <summary>
		/// Set by StopBackgroundReceive; a reader waiting on the device gives up (see Reader) when it
		/// sees it.
		/// </summary>
		private static readonly ManualResetEvent StopReceiveEvent = new ManualResetEvent(false);
		/// <summary>
		/// Counts the exchanges USBSendCMD has begun, so a stopped reader knows whether its
		/// exchange is still the latest.
		/// </summary>
		private static volatile int exchangeNumber = 0;
		/// <summary>
		/// Cleared at the start of every USBSendCMD; set when a reader finishes or when writing
		/// fails.
		/// </summary>
		public static volatile bool isReceiveData = false;
		/// <summary>
		/// Bytes of the last reply; null from the start of each send until a reader stores
		/// something, and null after a reader gave up.
		/// </summary>
		public static volatile byte[] mRecevieData = null;
		/// <summary>
		/// Payload length announced by the last size reply ("FB:&lt;n&gt;").
		/// </summary>
		public static int mLength = 0;
		/// <summary>
		/// Cleared at the start of every send and set by a reader whose read timed out.
		/// </summary>
		public static volatile bool isTimeout = false;
		/// <summary>
		/// Set by the setting readers when they finish, on success or failure, and by any reader
		/// that gives up. Cleared at the start of each send.
		/// </summary>
		public static volatile bool isSettingOK = false;
		//AP
		public static string UHFMsg = "";
		/// <summary>
		/// Cleared by ReceiveSize. Set to "N" when the size reply ends in n/N, and to "0" when it
		/// ends in g/G or announces a length of zero.
		/// </summary>
		public static string ErrorMsg = "";
		/// <summary>
		/// When true, a successful SetUHF reply shows no message; a failure is still shown.
		/// </summary>
		public static bool IsSetPCOK = false;
		/// <summary>
		/// Raises ReceiveString's line limit from 64 to 264 bytes. It is checked before IsGPIO.
		/// </summary>
		public static bool IsReadRFID = false;
		/// <summary>
		/// Raises ReceiveString's line limit to 512 bytes, but only while IsReadRFID is false.
		/// </summary>
		public static bool IsGPIO = false;
		/// <summary>
		/// The size reply of an RFID tag read comes after the printer has read the tag, so it is
		/// waited for LongReplyTimeout.
		/// </summary>
		public static bool IsReadRFIDTag = false;
		/// <summary>
		/// The reply to setting a module (RFID or WiFi) comes after the printer has set the module
		/// up, so it is waited for LongReplyTimeout.
		/// </summary>
		public static bool IsSetRFIDModule = false;
		/// <summary>
		/// Puts the setting readers into a mode where the reply only updates this flag and shows
		/// nothing: a reply with NG or 0 (and neither OK with a message nor 1) turns it false.
		/// Only the module test's "Test" branch sets it, and clears it when done.
		/// </summary>
		public static bool isOldModule = false;
		/// <summary>
		/// Set by MainWindow for a "Default" command addressed to the USB channel (",U,"): the
		/// printer answers it, and the answer is read right after the write, so it is not taken
		/// as the reply to the next command.
		/// </summary>
		public static bool isCMDPass = false;
		/// <summary>
		/// Seconds such a passed command waits for its answer (1 for SET, 3 for GET, 0 for
		/// commands that do not answer).
		/// </summary>
		public static int receiveSeconds = 1;
		/// <summary>
		/// Outcome of the latest exchange, cleared at each send.
		/// </summary>
		public static CommResultType LastResultType = CommResultType.None;
		public static string LastResultMessage = string.Empty;
		private const string ChannelName = "USB";
		/// <summary>
		/// Each read waits this long for its next bytes; the long one is for replies the printer
		/// gives only after slow work (RFID tag, module set-up, NOR/NAND flash write).
		/// </summary>
		private const int ReplyTimeout = 5000;
		private const int LongReplyTimeout = 15000;
		/// <summary>
		/// A flush read that gets nothing in this time ends the flush; a history batch that gets
		/// nothing more in BatchIdleTimeout is complete.
		/// </summary>
		private const int FlushTimeout = 20;
		private const int BatchIdleTimeout = 500;
		#endregion

		#region Win32
		private const uint GENERIC_READ = 0x80000000;
		private const uint GENERIC_WRITE = 0x40000000;
		private const uint FILE_SHARE_READ_WRITE = 0x00000003;
		private const uint OPEN_EXISTING = 3;
		private const uint FILE_FLAG_OVERLAPPED = 0x40000000;

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern SafeFileHandle CreateFile(string fileName, uint desiredAccess, uint shareMode, IntPtr securityAttributes, uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile);

		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern bool CancelIoEx(SafeFileHandle file, IntPtr overlapped);
		#endregion

		#region 連線
		/// <summary>
		/// True when the last exchange ended without a reply because it timed out or the device
		/// failed.
		/// </summary>
		public static bool HasTerminalOperationFailure
		{
			get { return LastResultType == CommResultType.Timeout || LastResultType == CommResultType.TransportError; }
		}

		/// <summary>
		/// True while the receive thread of the latest exchange is still waiting for its reply.
		/// </summary>
		public static bool IsBackgroundReceiveRunning
		{
			get
			{
				Thread reader = ThreadClient;
				return reader != null && reader.IsAlive;
			}
		}

		private static void Trace(string direction, CommResultType resultType, string message)
		{
			Log_Tool.Trace(ChannelName, direction, resultType, message);
		}

		private static void SetCommResult(CommResultType resultType, string message)
		{
			LastResultType = resultType;
			LastResultMessage = message ?? string.Empty;
			Trace("RESULT", resultType, message);
		}

		/// <summary>
		/// The only place that shows a message, so the exchange itself touches no window type.
		/// </summary>
		private static void ShowResult(CommResultType resultType, string message)
		{
			MainWindow.ShowOperationResultOrMessageBox(resultType, message);
		}

		/// <summary>
		/// Opens the USB printer interface at path and returns 1; an already open handle on the
		/// same path is kept. Returns 0 when the device cannot be opened, with the reason in
		/// LastResultMessage.
		/// </summary>
		public static int ConnectUSBDevice(string path)
		{
			if (usbStream != null && string.Equals(usbPath, path, StringComparison.OrdinalIgnoreCase))
			{
				return 1;
			}
			StopBackgroundReceive();
			closeHandle();
			try
			{
				SafeFileHandle handle = CreateFile(path, GENERIC_READ | GENERIC_WRITE, FILE_SHARE_READ_WRITE, IntPtr.Zero, OPEN_EXISTING, FILE_FLAG_OVERLAPPED, IntPtr.Zero);
				if (handle.IsInvalid)
				{
					throw new Win32Exception(Marshal.GetLastWin32Error());
				}
				// A one-byte buffer keeps FileStream from buffering: every read and write goes to
				// the device.
				usbStream = new FileStream(handle, FileAccess.ReadWrite, 1, true);
				usbPath = path;
				return 1;
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.ToString());
				SetCommResult(CommResultType.TransportError, ex.Message);
				return 0;
			}
		}
		#endregion

		#region 讀寫
		private static FileStream OpenStream()
		{
			FileStream stream = usbStream;
			if (stream == null)
			{
				throw new IOException("USB device not open");
			}
			return stream;
		}

		private static void Write(byte[] data)
		{
			FileStream stream = OpenStream();
			Trace("SEND", CommResultType.None, Log_Tool.PreviewBytes(data));
			stream.Write(data, 0, data.Length);
			stream.Flush();
		}

		/// <summary>
		/// Returns the bytes of one read (one transfer from the printer). Throws TimeoutException
		/// when nothing arrives within timeoutMs, and OperationCanceledException when
		/// StopBackgroundReceive asks the reader to stop. A read that returns no bytes is retried
		/// until timeoutMs has passed.
		/// </summary>
		private static byte[] ReadChunk(int timeoutMs)
		{
			FileStream stream = OpenStream();
			byte[] buffer = new byte[4096];
			Stopwatch sw = Stopwatch.StartNew();
			while (true)
			{
				int remaining = Math.Max(0, timeoutMs - (int)sw.ElapsedMilliseconds);
				IAsyncResult ar = stream.BeginRead(buffer, 0, buffer.Length, null, null);
				int signalled = WaitHandle.WaitAny(new WaitHandle[] { ar.AsyncWaitHandle, StopReceiveEvent }, remaining);
				if (signalled != 0)
				{
					CancelIoEx(stream.SafeFileHandle, IntPtr.Zero);
				}
				int length;
				try
				{
					length = stream.EndRead(ar);
				}
				catch (Exception) when (signalled != 0)
				{
					// The cancelled read.
					length = 0;
				}
				catch (OperationCanceledException ex)
				{
					// Aborted by the device, not by StopBackgroundReceive.
					throw new IOException(ex.Message, ex);
				}
				if (length > 0)
				{
					return buffer.Take(length).ToArray();
				}
				if (signalled == 1 || StopReceiveEvent.WaitOne(signalled == 0 ? 10 : 0))
				{
					throw new OperationCanceledException();
				}
				if (signalled == WaitHandle.WaitTimeout || sw.ElapsedMilliseconds >= timeoutMs)
				{
					throw new TimeoutException("USB receive timed out");
				}
			}
		}

		/// <summary>
		/// Accumulates reads until the first CRLF or maxLength bytes, whichever comes first; bytes
		/// after the CRLF are dropped. Each read waits at most timeoutMs.
		/// </summary>
		private static byte[] ReceiveUntilCrlf(int maxLength, int timeoutMs)
		{
			List<byte> received = new List<byte>();
			while (received.Count < maxLength)
			{
				int oldCount = received.Count;
				received.AddRange(ReadChunk(timeoutMs));
				// Starts one byte before the new data, so a CR at the end of one read pairs with
				// an LF at the start of the next.
				for (int i = Math.Max(0, oldCount - 1); i + 1 < received.Count && i + 1 < maxLength; i++)
				{
					if (received[i] == ConstCommand.Const_Command.CR && received[i + 1] == ConstCommand.Const_Command.LF)
					{
						return received.Take(i + 2).ToArray();
					}
				}
			}
			return received.Take(maxLength).ToArray();
		}

		internal static bool EndsWithCrlf(byte[] buffer)
		{
			return buffer.Length >= 2 && buffer[buffer.Length - 2] == ConstCommand.Const_Command.CR && buffer[buffer.Length - 1] == ConstCommand.Const_Command.LF;
		}

		/// <summary>
		/// Discards input already waiting on the device, so a leftover reply from an earlier
		/// exchange is not read as the answer to the next one.
		/// </summary>
		private static void FlushUsbBuffer()
		{
			int drainedPacketCount = 0;
			while (true)
			{
				byte[] stale;
				try
				{
					stale = ReadChunk(FlushTimeout);
				}
				catch (TimeoutException)
				{
					break;
				}
				drainedPacketCount++;
				Trace("FLUSH", CommResultType.None, string.Format("丟棄第 {0} 包舊資料 ({1} bytes): {2}", drainedPacketCount, stale.Length, Log_Tool.PreviewBytes(stale)));
			}
			if (drainedPacketCount == 0)
			{
				Trace("FLUSH", CommResultType.None, "無舊資料需要清空");
			}
		}
		#endregion

		#region USB發送指令
		/// <summary>
		/// Sends data as cmdType and returns isReceiveData as it stands right after: true only if
		/// writing failed (no device included); otherwise the reader sets it later. Size sends
		/// dataCmd after the size reply; msg and errMsg are the texts the setting readers show.
		/// isSetWifi is passed by most callers; the exchange does not depend on it.
		/// </summary>
		public static bool USBSendCMD(string cmdType, byte[] data, string dataCmd = null, string msg = null, string errMsg = null, bool isSetWifi = false)
		{
			exchangeNumber++;
			StopBackgroundReceive();
			isReceiveData = false;
			mRecevieData = null;
			isSettingOK = false;
			isTimeout = false;
			LastResultType = CommResultType.None;
			LastResultMessage = string.Empty;
			ThreadStart reader;
			switch (cmdType)
			{
				case "Size":
					reader = Reader(delegate { ReceiveSize(dataCmd, IsReadRFIDTag ? LongReplyTimeout : ReplyTimeout); });
					break;
				case "ReceiveString":
					reader = Reader(delegate { ReceiveString(IsReadRFID ? 264 : IsGPIO ? 512 : 64, ReplyTimeout); });
					break;
				case "ReceiveString_NOR":
					// A file list on NOR/NAND flash answers after the flash is written.
					reader = Reader(delegate { ReceiveString(64, LongReplyTimeout); });
					break;
				case "HFTag":
					reader = Reader(delegate { ReceiveString(512, ReplyTimeout); });
					break;
				case "HFHISINFO":
					reader = Reader(ReceiveBatch);
					break;
				case "APTest":
					reader = Reader(ReceiveAPSearchData);
					break;
				case "Set":
				case "SetUHF":
					reader = Reader(delegate { ReceiveSettingResult(cmdType == "SetUHF", msg, errMsg, IsSetRFIDModule ? LongReplyTimeout : ReplyTimeout); });
					break;
				case "SetMac":
					reader = Reader(ReceiveMacResult);
					break;
				case "Default":
				case "CALIBRATE":
				case "UNCALIBRATE":
				case "AUTODETECT":
					reader = null;
					SetCommResult(CommResultType.NoResponseExpected, "No response expected");
					break;
				default:
					return isReceiveData;
			}
			try
			{
				if (cmdType == "Size" || cmdType.StartsWith("ReceiveString") || cmdType.StartsWith("HF") || cmdType == "APTest" || cmdType == "Set" || cmdType == "SetUHF")
				{
					FlushUsbBuffer();
				}
				Write(data);
				if (cmdType == "Default")
				{
					// A success message is shown only for a sensor calibration file.
					if (Encoding.Default.GetString(data).Contains("GAPADCFILEALL"))
					{
						ShowResult(CommResultType.Success, msg);
					}
					if (isCMDPass && receiveSeconds > 0)
					{
						ReceivePassedReply();
					}
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.ToString());
				SetCommResult(CommResultType.TransportError, ex.Message);
				closeHandle();
				isReceiveData = true;
				isSettingOK = true;
				return isReceiveData;
			}
			if (reader != null)
			{
				ThreadClient = new Thread(reader);
				ThreadClient.IsBackground = true;
				ThreadClient.Start();
			}
			return isReceiveData;
		}
		#endregion

		#region 接收
		/// <summary>
		/// Ends a reader that gave up: a timeout is recorded as Timeout and sets isTimeout; any
		/// other failure is recorded as TransportError and closes the handle, so the next
		/// ConnectUSBDevice opens the device afresh.
		/// </summary>
		private static void Fail(Exception ex)
		{
			Console.WriteLine(ex.Message + "\r\n");
			if (ex is TimeoutException)
			{
				isTimeout = true;
				SetCommResult(CommResultType.Timeout, ex.Message);
			}
			else
			{
				SetCommResult(CommResultType.TransportError, ex.Message);
				closeHandle();
			}
			isReceiveData = true;
			isSettingOK = true;
		}

		/// <summary>
		/// Wraps a reader for the receive thread: a stop request ends the exchange as
		/// TransportError unless a newer exchange has begun, any other failure goes to Fail.
		/// </summary>
		private static ThreadStart Reader(ThreadStart read)
		{
			int exchange = exchangeNumber;
			return delegate
			{
				try
				{
					read();
				}
				catch (OperationCanceledException)
				{
					if (exchange == exchangeNumber)
					{
						SetCommResult(CommResultType.TransportError, "USB receive stopped");
						isReceiveData = true;
						isSettingOK = true;
					}
				}
				catch (Exception ex)
				{
					Fail(ex);
				}
			};
		}

		/// <summary>
		/// Checks a size line ("FB:&lt;n&gt;\r\n"). Returns None with the length when the payload
		/// can be asked for; otherwise the result to record (FailAck with errorMsg "N" for a line
		/// ending in n/N, "0" for one ending in g/G or a zero length; UnknownAck for a line without
		/// CRLF, without "FB:" or with a non-numeric length) and its message.
		/// </summary>
		internal static CommResultType ParseSizeReply(byte[] buffer, out int dataLength, out string errorMsg, out string message)
		{
			dataLength = 0;
			errorMsg = "";
			string preview = Log_Tool.PreviewBytes(buffer);
			string strBuffer = Encoding.Default.GetString(buffer);
			message = preview;
			// The byte just before CR, e.g. '0' in "FB:120\r\n".
			byte commandByte = buffer.Length > 2 ? buffer[buffer.Length - 3] : (byte)0;
			if (!EndsWithCrlf(buffer))
			{
				message = "Size response missing CRLF: " + preview;
				return CommResultType.UnknownAck;
			}
			if (commandByte == 'n' || commandByte == 'N')
			{
				errorMsg = "N";
				return CommResultType.FailAck;
			}
			if (commandByte == 'g' || commandByte == 'G')
			{
				errorMsg = "0";
				return CommResultType.FailAck;
			}
			if (!strBuffer.StartsWith("FB:"))
			{
				message = "Unexpected size response: " + preview;
				return CommResultType.UnknownAck;
			}
			// "FB:120\r\n" gives Substring(3, 3) = "120".
			if (!int.TryParse(strBuffer.Substring(3, strBuffer.Length - 5), out dataLength))
			{
				message = "Invalid size value: " + preview;
				return CommResultType.UnknownAck;
			}
			if (dataLength == 0)
			{
				errorMsg = "0";
				return CommResultType.FailAck;
			}
			return CommResultType.None;
		}

		/// <summary>
		/// Classifies a setting reply by substring, in this order: OK is success only when the
		/// caller gave a message; then "FB:0" (SetUHF) or "1" (Set) is success; then anything
		/// (SetUHF) or "NG" or "0" (Set) is failure; a Set reply with none of these is UnknownAck.
		/// </summary>
		internal static CommResultType ClassifySettingReply(string reply, bool isUHF, bool hasMsg)
		{
			if (reply.Contains("OK") && hasMsg)
			{
				return CommResultType.Success;
			}
			if (isUHF)
			{
				return reply.Contains("FB:0") ? CommResultType.Success : CommResultType.FailAck;
			}
			if (reply.Contains("1"))
			{
				return CommResultType.Success;
			}
			if (reply.Contains("NG") || reply.Contains("0"))
			{
				return CommResultType.FailAck;
			}
			return CommResultType.UnknownAck;
		}

		/// <summary>
		/// Reads the size line; a rejected one is stored as the reply after ErrorMsg is set.
		/// Otherwise sends dataCmd and reads exactly the announced length + 5 bytes.
		/// </summary>
		private static void ReceiveSize(string dataCmd, int timeoutMs)
		{
			ErrorMsg = "";
			byte[] buffer = ReceiveUntilCrlf(64, timeoutMs);
			Trace("RECV", CommResultType.None, Log_Tool.PreviewBytes(buffer));
			int dataLength;
			string errorMsg;
			string message;
			CommResultType sizeResult = ParseSizeReply(buffer, out dataLength, out errorMsg, out message);
			if (sizeResult != CommResultType.None)
			{
				ErrorMsg = errorMsg;
				mRecevieData = buffer;
				SetCommResult(sizeResult, message);
				isReceiveData = true;
				return;
			}
			mLength = dataLength;
			Trace("RECV", CommResultType.None, "Size=" + dataLength.ToString());
			Write(Encoding.Default.GetBytes(dataCmd));
			List<byte> received = new List<byte>();
			while (received.Count < dataLength + 5)
			{
				received.AddRange(ReadChunk(ReplyTimeout));
			}
			byte[] info = received.Take(dataLength + 5).ToArray();
			mRecevieData = info;
			SetCommResult(CommResultType.Success, Log_Tool.PreviewBytes(info));
			isReceiveData = true;
		}

		/// <summary>
		/// Reads one reply line and reports Success if it ends in CRLF, or UnknownAck if the
		/// length limit cut it off.
		/// </summary>
		private static void ReceiveString(int maxLength, int timeoutMs)
		{
			byte[] reply = ReceiveUntilCrlf(maxLength, timeoutMs);
#pragma warning disable
			Console.WriteLine("回覆：" + Encoding.Default.GetString(reply));
#pragma warning restore
			SetCommResult(EndsWithCrlf(reply) ? CommResultType.Success : CommResultType.UnknownAck, Log_Tool.PreviewBytes(reply));
			mRecevieData = reply;
			isReceiveData = true;
		}

		/// <summary>
		/// Reads the HF history, which may come in several transfers: after the first, reads go on
		/// until the printer stays silent for BatchIdleTimeout.
		/// </summary>
		private static void ReceiveBatch()
		{
			List<byte> received = new List<byte>(ReadChunk(ReplyTimeout));
			while (true)
			{
				try
				{
					received.AddRange(ReadChunk(BatchIdleTimeout));
				}
				catch (TimeoutException)
				{
					break;
				}
			}
			byte[] reply = received.ToArray();
			SetCommResult(CommResultType.Success, Log_Tool.PreviewBytes(reply));
			mRecevieData = reply;
			isReceiveData = true;
		}

		/// <summary>
		/// Waits a fixed time for the printer's access-point scan, then takes a single read and
		/// stores it in a 64-byte buffer, zero where nothing arrived. A stop during the wait ends
		/// it as a stopped ReadChunk does.
		/// </summary>
		private static void ReceiveAPSearchData()
		{
			//20191119 掃描需要11秒
			if (StopReceiveEvent.WaitOne(11500))
			{
				throw new OperationCanceledException();
			}
			byte[] buffer = new byte[64];
			byte[] chunk = ReadChunk(ReplyTimeout);
			Array.Copy(chunk, buffer, Math.Min(chunk.Length, buffer.Length));
			SetCommResult(CommResultType.Success, Log_Tool.PreviewBytes(buffer));
			mRecevieData = buffer;
			isReceiveData = true;
		}

		/// <summary>
		/// Reads one reply and classifies its first 7 bytes with ClassifySettingReply. In
		/// old-module mode the reply only updates isOldModule (UnknownAck, no message); otherwise
		/// success shows msg (not for SetUHF while IsSetPCOK) and failure shows errMsg. A SetUHF
		/// reply is kept in UHFMsg. Either way it ends by setting isReceiveData and isSettingOK.
		/// </summary>
		private static void ReceiveSettingResult(bool isUHF, string msg, string errMsg, int timeoutMs)
		{
			if (isUHF)
			{
				UHFMsg = "";
			}
			byte[] chunk = ReadChunk(timeoutMs);
			string str = Encoding.Default.GetString(chunk, 0, Math.Min(7, chunk.Length));
			string preview = Log_Tool.PreviewString(str);
#pragma warning disable
			Console.WriteLine("寫入結果" + str);
#pragma warning restore
			if (isOldModule == true)
			{//設定模式 只更新isOldModule 不開啟msg
				if (ClassifySettingReply(str, false, msg != null) == CommResultType.FailAck)
				{//不須更新chip
					isOldModule = false;
				}
				SetCommResult(CommResultType.UnknownAck, preview);
			}
			else
			{
				CommResultType resultType = ClassifySettingReply(str, isUHF, msg != null);
				if (isUHF)
				{
					UHFMsg = str;
				}
				SetCommResult(resultType, preview);
				if (resultType == CommResultType.Success && !(isUHF && IsSetPCOK))
				{
					ShowResult(CommResultType.Success, msg);
				}
				else if (resultType == CommResultType.FailAck)
				{
					ShowResult(CommResultType.FailAck, errMsg);
				}
			}
			isReceiveData = true;
			isSettingOK = true;
		}

		/// <summary>
		/// Reads the reply to a MAC address write and classifies it as a setting reply (OK counts);
		/// SetMac shows the outcome from SetMac.isBurnOK.
		/// </summary>
		private static void ReceiveMacResult()
		{
			PrinterUtility.SetMac.isBurnOK = false;
			byte[] chunk = ReadChunk(ReplyTimeout);
			string str = Encoding.Default.GetString(chunk, 0, Math.Min(7, chunk.Length));
			CommResultType resultType = ClassifySettingReply(str, false, true);
			PrinterUtility.SetMac.isBurnOK = resultType == CommResultType.Success;
			SetCommResult(resultType, Log_Tool.PreviewString(str));
			isReceiveData = true;
			isSettingOK = true;
		}

		/// <summary>
		/// Reads the answer to a passed "Default" command on the caller's thread, waiting up to
		/// receiveSeconds seconds. No answer is no failure: the result stays NoResponseExpected.
		/// </summary>
		private static void ReceivePassedReply()
		{
			try
			{
				byte[] reply = ReceiveUntilCrlf(512, receiveSeconds * 1000);
				mRecevieData = reply;
				SetCommResult(CommResultType.Success, Log_Tool.PreviewBytes(reply));
			}
			catch (TimeoutException)
			{
				Trace("RECV", CommResultType.None, "No answer within " + receiveSeconds.ToString() + " s");
			}
		}
		#endregion

		#region 斷線
		/// <summary>
		/// Stops the receive thread of the latest exchange: a read in progress is cancelled and,
		/// unless a newer exchange has begun, the exchange ends as TransportError.
		/// </summary>
		public static void StopBackgroundReceive()
		{
			Thread reader = ThreadClient;
			if (reader != null && reader.IsAlive && reader != Thread.CurrentThread)
			{
				StopReceiveEvent.Set();
				// Bounded, because a reader may be showing its result on the UI thread.
				reader.Join(1000);
			}
			ThreadClient = null;
			StopReceiveEvent.Reset();
		}

		/// <summary>
		/// Called for the removal of any USB device. A reader busy with a removed printer fails by
		/// itself; an idle handle is closed, so the next ConnectUSBDevice opens the device afresh.
		/// </summary>
		public static void HandleUsbDeviceRemovedNotification()
		{
			Trace("REMOVE", CommResultType.None, "USB device removed");
			if (!IsBackgroundReceiveRunning)
			{
				closeHandle();
			}
		}

		public static void closeHandle()
		{
			FileStream stream = usbStream;
			usbStream = null;
			usbPath = null;
			try
			{
				if (stream != null)
				{
					stream.Dispose();
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.ToString());
			}
		}
		#endregion
	}
}
