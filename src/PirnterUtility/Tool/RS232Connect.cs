/*
 * Keeps one static serial port to a printer and runs one request/reply exchange at a time over it,
 * with the same contract as SocketConnect over TCP. OpenSerialPort opens the port with the settings
 * the connection dialog keeps in the application properties. SerialPortSendCMD picks a branch from
 * a command-type string, may discard stale input, writes the bytes and, for types that expect a
 * reply, starts a background thread running one of ReceiveClass's readers. Each reader stores the
 * reply and a classified result in the shared static fields and finally sets isReceiveData (and
 * isSettingOK for setting replies). A reader that gives up (read timeout or port error) sets
 * isTimeout, which the callers' wait loops poll.
 */
using PrinterUtility.Tool;
using System;
using System.Collections;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;

namespace PirnterUtility.Tool
{
/// <summary>
/// All state is static, so every caller shares one port, one receive thread and one set of result
/// flags.
/// </summary>
internal class RS232Connect
	{
		#region 變數定義
		/// <summary>
		/// The only port used for writing and reading. OpenSerialPort replaces it and CloseSerialPort
		/// sets it to null.
		/// </summary>
		public static SerialPort ComPort;
		/// <summary>
		/// The receive thread started by the latest SerialPortSendCMD; CloseSerialPort aborts it.
		/// </summary>
		private static Thread ThreadClient = null;
		/// <summary>
		/// A single shared reader instance. SerialPortSendCMD writes dataCmd, msg and errMsg onto it
		/// before starting a thread, and ReceiveSize leaves dataLength on it for ReceiveInfo.
		/// </summary>
		private static ReceiveClass receiveFunc = new ReceiveClass();
		/// <summary>
		/// Cleared at the start of every SerialPortSendCMD; set when a reader finishes, when writing
		/// fails or the port is not open, and by CloseSerialPort.
		/// </summary>
		public static volatile bool isReceiveData = false;
		/// <summary>
		/// Bytes of the last reply; null from the start of each send until a reader stores
		/// something.
		/// </summary>
		public static volatile byte[] mRecevieData = null;
		/// <summary>
		/// Cleared at the start of every send and set by a reader that gave up. Set before any
		/// bytes are stored, so a loop that checks it first stops before reading them.
		/// </summary>
		public static volatile bool isTimeout = false;
		//AP
		public static string UHFMsg = "";
		/// <summary>
		/// When true, a successful SetUHF reply shows no message; a failure is still shown.
		/// </summary>
		public static bool IsSetPCOK = false;
		/// <summary>
		/// Raises ReceiveString's line limit from 64 to 264 bytes. It is checked before IsGPIO.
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
		/// Set by the setting readers when they finish, on success or failure, and by
		/// CloseSerialPort. Cleared at the start of each send.
		/// </summary>
		public static volatile bool isSettingOK = false;
		/// <summary>
		/// Puts the setting readers into a mode where the reply only updates this flag and shows
		/// nothing: a reply with NG or 0 (and neither OK with a message nor 1) turns it false.
		/// Only the module test's "Test" branch sets it, and clears it when done.
		/// </summary>
		public static bool isOldModule = false;
		/// <summary>
		/// Outcome of the latest exchange, cleared at each send. None after a reader has run means
		/// no branch classified the reply.
		/// </summary>
		public static CommResultType LastResultType = CommResultType.None;
		/// <summary>
		/// Milliseconds each read waits for its next byte; Send adds the time its data takes on the
		/// line, since the reply comes only after the printer has received it all.
		/// </summary>
		internal static int ReadTimeout = 5000;
		private const string ChannelName = "RS232";
		#endregion
		#region 連線
		private static void Trace(string direction, CommResultType resultType, string message)
		{
			Log_Tool.Trace(ChannelName, direction, resultType, message);
		}

		private static void SetCommResult(CommResultType resultType, string message)
		{
			LastResultType = resultType;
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
		/// Ends a reader that gave up: a read timeout is recorded as Timeout, anything else as
		/// TransportError.
		/// </summary>
		private static void Fail(Exception ex)
		{
			Console.WriteLine(ex.Message + "\r\n");
			SetCommResult(ex is TimeoutException ? CommResultType.Timeout : CommResultType.TransportError, ex.Message);
			isTimeout = true;
			isReceiveData = true;
		}

		/// <summary>
		/// Opens portName with the baud rate, data bits, parity, stop bits and flow control kept in
		/// the application properties (set at start-up and by ConnectSettings). Returns false when
		/// the port is open; on failure shows errMsg and returns true.
		/// </summary>
		public static bool OpenSerialPort(string portName, string errMsg)
		{
			try
			{
				IDictionary settings = Application.Current.Properties;
				ComPort = new SerialPort(portName, (int)settings["BaudRateSetting"], (Parity)settings["ParitySetting"], (int)settings["DataBitsSetting"], (StopBits)settings["StopBitsSetting"]);
				ComPort.Handshake = (Handshake)settings["FlowContorlSetting"];
				ComPort.ReadTimeout = ReadTimeout;
				ComPort.Open();
				return false;
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.ToString());
				ComPort = null;
				ShowResult(CommResultType.TransportError, errMsg);
				return true;
			}
		}
		#endregion
		#region Serial Port發送指令
		/// <summary>
		/// Discards input already waiting on the port, so a leftover reply from an earlier exchange
		/// is not read as the answer to the next one.
		/// </summary>
		private static void FlushSerialPortBuffer()
		{
			int stale = ComPort.BytesToRead;
			ComPort.DiscardInBuffer();
			Trace("FLUSH", CommResultType.None, stale == 0 ? "無舊資料需要清空" : string.Format("丟棄 {0} bytes 舊資料", stale));
		}

		/// <summary>
		/// Optionally flushes, starts reader (if any) on a background thread and writes data. A
		/// failed write is recorded as TransportError and sets isReceiveData.
		/// </summary>
		private static void Send(byte[] data, ThreadStart reader, bool flush)
		{
			try
			{
				if (flush)
				{
					FlushSerialPortBuffer();
				}
				if (reader != null)
				{
					// A start bit, the data bits, a parity bit and at most two stop bits a byte.
					int bitsPerByte = 1 + ComPort.DataBits + (ComPort.Parity == Parity.None ? 0 : 1) + 2;
					ComPort.ReadTimeout = ReadTimeout + (int)((long)data.Length * bitsPerByte * 1000 / ComPort.BaudRate);
					ThreadClient = new Thread(reader);
					ThreadClient.IsBackground = true;
					ThreadClient.Start();
				}
				Trace("SEND", CommResultType.None, Log_Tool.PreviewBytes(data));
				ComPort.Write(data, 0, data.Length);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.ToString());
				SetCommResult(CommResultType.TransportError, ex.Message);
				isReceiveData = true;
			}
		}

		/// <summary>
		/// Sends data as cmdType and returns isReceiveData as it stands right after: true only if
		/// the port was not open, writing failed or the reader already finished. isSetWifi is passed
		/// by every caller; the exchange does not depend on it.
		/// </summary>
		public static bool SerialPortSendCMD(string cmdType, byte[] data, string dataCmd, string msg, string errMsg, bool isSetWifi)
		{
			isReceiveData = false;
			mRecevieData = null;
			isSettingOK = false;
			isTimeout = false;
			LastResultType = CommResultType.None;
			if (ComPort != null && ComPort.IsOpen)
			{
				if (cmdType == "Size")
				{
					// Two-phase read: ReceiveSize reads an "FB:<n>" size line and then itself sends
					// dataCmd as a "Data" command whose reply ReceiveInfo reads.
					receiveFunc.dataCmd = dataCmd;
					Send(data, receiveFunc.ReceiveSize, true);
				}
				else if (cmdType == "Data" && dataCmd == null)
				{
					Send(data, receiveFunc.ReceiveInfo, false);
				}
				else if (cmdType == "ReceiveString" && dataCmd == null)
				{
					Send(data, receiveFunc.ReceiveString, true);
				}
				else if (cmdType == "APTest" && dataCmd == null)
				{
					Send(data, receiveFunc.ReceiveAPSearchData, true);
				}
				else if ((cmdType == "CALIBRATE" || cmdType == "UNCALIBRATE" || cmdType == "AUTODETECT") && dataCmd == null)
				{
					// No reader is started, so isReceiveData stays false after a successful write.
					SetCommResult(CommResultType.NoResponseExpected, "No response expected");
					Send(data, null, false);
				}
				else if (cmdType == "Default" && dataCmd == null)//20190919 為了切換模組 DEFAULT CASE
				{
					SetCommResult(CommResultType.NoResponseExpected, "No response expected");
					Send(data, null, false);
					// A success message is shown only for a sensor calibration file.
					if (!isReceiveData && Encoding.Default.GetString(data).Contains("GAPADCFILEALL"))
					{
						ShowResult(CommResultType.Success, msg);
					}
				}
				else if ((cmdType == "Set" || cmdType == "SetUHF") && dataCmd == null)
				{
					// Setting commands pass the popup texts to the reader.
					receiveFunc.msg = msg;
					receiveFunc.errMsg = errMsg;
					Send(data, cmdType == "Set" ? new ThreadStart(receiveFunc.ReceiveSettingResult) : receiveFunc.ReceiveSettingResultUHF, true);
				}
			}
			else
			{
				SetCommResult(CommResultType.TransportError, "Serial port not open");
				isReceiveData = true;
				isSettingOK = true;
			}
			return isReceiveData;
		}
		#endregion

		#region 接收
		private class ReceiveClass
		{
			/// <summary>
			/// Payload length parsed by ReceiveSize and read by ReceiveInfo.
			/// </summary>
			public int dataLength;

			/// <summary>
			/// Text of the data command sent after a successful size reply.
			/// </summary>
			public string dataCmd { get; set; }

			/// <summary>
			/// Texts shown on success and on failure by the setting readers.
			/// </summary>
			public string msg { get; set; }

			public string errMsg { get; set; }

			/// <summary>
			/// Fills buffer until the first CRLF or its end, whichever comes first, and returns the
			/// number of bytes read. A read timeout throws TimeoutException and leaves the bytes
			/// read so far in buffer.
			/// </summary>
			private static int ReceiveUntilCrlf(byte[] buffer)
			{
				int count = 0;
				while (count < buffer.Length && !(count >= 2 && buffer[count - 2] == ConstCommand.Const_Command.CR && buffer[count - 1] == ConstCommand.Const_Command.LF))
				{
					buffer[count++] = (byte)ComPort.ReadByte();
				}
				return count;
			}

			/// <summary>
			/// Reads one line of at most 64 bytes. A line USBConnect.ParseSizeReply rejects is kept
			/// as the reply, after ErrorMsg is set; otherwise it stores the length and sends dataCmd
			/// as a "Data" command.
			/// </summary>
			public void ReceiveSize()
			{
				try
				{
					ErrorMsg = "";
					byte[] buffer = new byte[64];
					buffer = buffer.Take(ReceiveUntilCrlf(buffer)).ToArray();
					Trace("RECV", CommResultType.None, Log_Tool.PreviewBytes(buffer));
					string errorMsg;
					string message;
					CommResultType sizeResult = USBConnect.ParseSizeReply(buffer, out dataLength, out errorMsg, out message);
					if (sizeResult == CommResultType.None)
					{
						Trace("RECV", CommResultType.None, "Size=" + dataLength.ToString());
						// This nested send runs on the current receive thread; it resets the flags
						// and starts ReceiveInfo as the new ThreadClient.
						SerialPortSendCMD("Data", Encoding.Default.GetBytes(dataCmd), null, null, null, false);
						return;
					}
					ErrorMsg = errorMsg;
					SetCommResult(sizeResult, message);
					mRecevieData = buffer;
					isReceiveData = true;
				}
				catch (Exception ex)
				{
					Fail(ex);
				}
			}

			/// <summary>
			/// Reads exactly dataLength + 5 bytes and stores them.
			/// </summary>
			public void ReceiveInfo()
			{
				try
				{
					byte[] buffer = new byte[dataLength + 5];
					int received = 0;
					while (received < buffer.Length)
					{
						received += ComPort.Read(buffer, received, buffer.Length - received);
					}
					mRecevieData = buffer;
					SetCommResult(CommResultType.Success, Log_Tool.PreviewBytes(buffer));
					isReceiveData = true;
				}
				catch (Exception ex)
				{
					Fail(ex);
				}
			}

			/// <summary>
			/// Reads one reply line and reports Success if it ends in CRLF, or UnknownAck if the
			/// length limit cut it off. When the read gives up, the whole buffer is stored after
			/// isTimeout is set, zero where nothing arrived, so a loop that waits only for
			/// mRecevieData also ends and sees an empty reply.
			/// </summary>
			public void ReceiveString()
			{
				byte[] buffer = new byte[IsReadRFID ? 264 : IsGPIO ? 512 : 64];
				try
				{
					byte[] reply = buffer.Take(ReceiveUntilCrlf(buffer)).ToArray();
					SetCommResult(USBConnect.EndsWithCrlf(reply) ? CommResultType.Success : CommResultType.UnknownAck, Log_Tool.PreviewBytes(reply));
					mRecevieData = reply;
					isReceiveData = true;
				}
				catch (Exception ex)
				{
					Fail(ex);
					mRecevieData = buffer;
				}
			}

			/// <summary>
			/// Waits a fixed time for the printer's access-point scan, then takes a single read of
			/// up to 64 bytes and stores the whole buffer.
			/// </summary>
			public void ReceiveAPSearchData()
			{
				try
				{
					byte[] buffer = new byte[64];
					Thread.Sleep(11500); //20191119 掃描需要11秒
					ComPort.Read(buffer, 0, buffer.Length);
					mRecevieData = buffer;
					SetCommResult(CommResultType.Success, Log_Tool.PreviewBytes(buffer));
					isReceiveData = true;
				}
				catch (Exception ex)
				{
					Fail(ex);
				}
			}

			public void ReceiveSettingResult()
			{
				ReceiveSetting(false);
			}

			// AP
			public void ReceiveSettingResultUHF()
			{
				ReceiveSetting(true);
			}

			/// <summary>
			/// Reads one reply line of at most 7 bytes and classifies it as
			/// USBConnect.ClassifySettingReply does. A SetUHF reply is kept in UHFMsg. Either way it
			/// ends by setting isReceiveData and isSettingOK.
			/// </summary>
			private void ReceiveSetting(bool isUHF)
			{
				try
				{
					if (isUHF)
					{
						UHFMsg = "";
					}
					byte[] buffer = new byte[7];
					string str = Encoding.Default.GetString(buffer, 0, ReceiveUntilCrlf(buffer));
					string preview = Log_Tool.PreviewString(str);
					if (isOldModule == true)
					{//設定模式 只更新isOldModule 不開啟msg
						if (USBConnect.ClassifySettingReply(str, false, msg != null) == CommResultType.FailAck)
						{//不須更新chip
							isOldModule = false;
						}
						SetCommResult(CommResultType.UnknownAck, preview);
					}
					else
					{
						CommResultType result = USBConnect.ClassifySettingReply(str, isUHF, msg != null);
						if (isUHF)
						{
							UHFMsg = str;
						}
						SetCommResult(result, preview);
						if (result == CommResultType.Success && (!isUHF || !IsSetPCOK))
						{
							ShowResult(CommResultType.Success, msg);
						}
						else if (result == CommResultType.FailAck)
						{
							ShowResult(CommResultType.FailAck, errMsg);
						}
					}
					isReceiveData = true;
					isSettingOK = true;
				}
				catch (Exception ex)
				{
					Fail(ex);
					isSettingOK = true;
				}
			}
		}
		#endregion
		#region 斷線
		/// <summary>
		/// Stops the receive thread, closes the port and sets the completion flags, so anything
		/// waiting on them is released.
		/// </summary>
		public static void CloseSerialPort()
		{
			try
			{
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
				ThreadClient = null;
			}

			try
			{
				if (ComPort != null)
				{
					ComPort.Close();
					ComPort = null;
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.ToString());
			}
			finally
			{
				isReceiveData = true;
				isSettingOK = true;
			}
		}
		#endregion
	}
}
