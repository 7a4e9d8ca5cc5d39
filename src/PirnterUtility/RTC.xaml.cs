/*
 * A WPF window that reads and writes a printer's real-time clock over USB, Wi-Fi, RS232 or
 * Ethernet, with the transport chosen by the DeviceType string. To set the clock, the six
 * date/time text boxes and the clock-format radio buttons are packed into RTC_DATA, marshalled to
 * bytes and framed as "&SET,TD,<interface>,<length>," followed by the payload and CRLF. To read
 * it, a size query and a data query go out, then the transport's shared static flags are polled on
 * the UI thread until a reply arrives. That reply is unpacked into the text boxes. RTC_Object is
 * shared by both directions, so any RTC_DATA fields the form does not set keep the values from the
 * last read.
 */
using static PirnterUtility.Struct.RTCStructure;
using PirnterUtility.Struct;
using PirnterUtility.Tool;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text;
using System.Runtime.InteropServices;
using PrinterUtility.Tool;
using System.Threading;
using System.Windows.Threading;
using System.Diagnostics;

namespace PirnterUtility {
    /// <summary>
    /// Interaction logic for RTC.xaml
    /// </summary>
    public partial class RTC : Window {
        /// <summary>
        /// Copied from USBConnect.isReceiveData right after the size request; the read loop in
        /// USBConnectAndSendCmd ends through its break statements.
        /// </summary>
        private bool isUSBFinishReceiveData = false; //USB 資料是否接收完畢
        /// <summary>
        /// Holds the marshalled RTC_DATA payload and is rebuilt on every set request.
        /// </summary>
        private Byte[] RTCData = null;
        private RTC_DATA RTC_Object;
        /// <summary>
        /// Passed to StructToBytes to pick the struct to marshal; RTC_DATA is the only type it
        /// handles.
        /// </summary>
        private int RTC_SETTING = (int)StructureType.RTC_DATA;
        /// <summary>
        /// Used with Dispatcher.Invoke to show the timeout message from inside the USB polling
        /// loop.
        /// </summary>
        private delegate void MessageBoxUIUpdateDelegate(string msg); //update msgbox from background
        private delegate void EnableOrDisableBtnDelegate(bool isEnable);
        /// <summary>
        /// The connection properties are assigned by whoever opens the window. A null value makes
        /// the matching transport show a "not set" message instead of connecting.
        /// </summary>
        public string USBpath { get; set; }
        public string WIFIIPAddress { get; set; }
        public int WifiProtNo { get; set; }
        public string RS232PortName { get; set; }
        public string EthernetIP { get; set; }
        public string EthernetPort { get; set; }
        /// <summary>
        /// Expected to be "USB", "WIFI", "RS232" or "Ethernet". Any other value makes every button
        /// handler do nothing.
        /// </summary>
        public string DeviceType { get; set; }
        public RTC() {
            InitializeComponent();
        }
        /// <summary>
        /// PreviewTextInput handler that rejects any typed text containing a non-digit, so the date
        /// boxes only take digits this way.
        /// </summary>
        private void NumberWithoutDotValidationTextBox(object sender, TextCompositionEventArgs e) {
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        /// <summary>
        /// Returns true only when every text box is filled and the joined "Y-M-D h:m:s" string
        /// parses as a DateTime. For example, month 2 with day 30 fails the parse and shows
        /// dateFormatError.
        /// </summary>
        private bool formatChk() {
            Boolean isempty = CheckTextBoxEmpty();
            if (!isempty) {
                DateTime time;
                if (DateTime.TryParse(YearTxt.Text + "-" + MonthTxt.Text + "-" + DayTxt.Text + " " + HourTxt.Text + ":" + MinTxt.Text + ":" + SecTxt.Text, out time)) {
                    return true;

                } else {
                    MessageBox.Show(FindResource("dateFormatError") as string);
                    return false;
                }
            } else {
                MessageBox.Show(FindResource("ColumnEmpty") as string);
                return false;
            }
        }

        /// <summary>
        /// Scans only the direct children of rtcGrid. Any child whose type name contains "TextBox"
        /// is checked, and the first empty one stops the scan; a box holding only spaces does not
        /// count as empty.
        /// </summary>
        private bool CheckTextBoxEmpty() {
            bool isempty = false;
            foreach (var i in rtcGrid.Children) {
                if (i.GetType().ToString().Contains("TextBox")) {
                    if (((TextBox)i).Text == "") {
                        isempty = true;
                        break;
                    }
                }
            }
            return isempty;
        }

        /// <summary>
        /// Local PC time, not UTC.
        /// </summary>
        public DateTime getCurrnetTime() {
            return DateTime.Now;
        }

        private void MessageBoxUIUpdate(string msg) {
            MessageBox.Show(msg);
        }

        /// <summary>
        /// CancelBtn is re-enabled whatever the argument, so the window can always be closed.
        /// </summary>
        private void EnableOrDisableBtn(bool isEnable) {
            getCurrentTimeBtn.IsEnabled = isEnable;
            getPrinterTimeBtn.IsEnabled = isEnable;
            SettingBtn.IsEnabled = isEnable;
            CancelBtn.IsEnabled = true;
        }

        /// <summary>
        /// Pushes a nested dispatcher frame that ends once Background-priority work queued ahead of
        /// it has run. This lets the UI render and handle input while a caller loops on the UI
        /// thread; the sleep then limits how fast the caller polls.
        /// </summary>
        private void WaitUiOrSleep(int milliseconds = 20) {
            var frame = new DispatcherFrame();
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(delegate(object f) {
                ((DispatcherFrame)f).Continue = false;
                return null;
            }), frame);
            Dispatcher.PushFrame(frame);
            if (milliseconds > 0) {
                Thread.Sleep(milliseconds);
            }
        }

        /// <summary>
        /// Polls until the USB layer reports success, a terminal failure, or the timeout passes,
        /// with each pass taking about 20 ms plus queued UI work. Buttons are re-enabled on every
        /// outcome. Success needs both isSettingOK and a Success result; otherwise a Timeout result
        /// or elapsed time shows TransferTimeout, and anything else shows SetFail.
        /// </summary>
        private bool WaitForUsbSettingResult(int timeoutMilliseconds = 12000) {
            Stopwatch sw = Stopwatch.StartNew();
            while (!USBConnect.isSettingOK && !USBConnect.HasTerminalOperationFailure && sw.ElapsedMilliseconds < timeoutMilliseconds) {
                WaitUiOrSleep(20);
            }
            sw.Stop();
            EnableOrDisableBtn(true);
            if (USBConnect.isSettingOK && USBConnect.LastResultType == CommResultType.Success) {
                return true;
            }
            if (USBConnect.LastResultType == CommResultType.Timeout || sw.ElapsedMilliseconds >= timeoutMilliseconds) {
                MessageBox.Show(FindResource("TransferTimeout") as string);
            } else {
                MessageBox.Show(FindResource("SetFail") as string);
            }
            return false;
        }

        /// <summary>
        /// Fills the boxes from the PC clock and sends at once without formatChk, since values
        /// taken from a DateTime always form a valid date.
        /// </summary>
        private void getCurrentTimeBtn_Click(object sender, RoutedEventArgs e) {
            DateTime time = getCurrnetTime();
            YearTxt.Text = time.Year.ToString();
            MonthTxt.Text = time.Month.ToString();
            DayTxt.Text = time.Day.ToString();
            HourTxt.Text = time.Hour.ToString();
            MinTxt.Text = time.Minute.ToString();
            SecTxt.Text = time.Second.ToString();
            switch (DeviceType) {
                case "USB":
                    // Only the USB path disables buttons, because only WaitForUsbSettingResult
                    // re-enables them afterwards.
                    EnableOrDisableBtn(false);
                    USBConnectAndSendCmd("SetRTC", null, null, false);
                    break;
                case "WIFI":
                    SocketConnectAndSendCmd("W", "SetRTC", null, null, false);
                    break;
                case "RS232":
                    SerialPortConnect("SetRTC", null, null, false);
                    break;
                case "Ethernet":
                    SocketConnectAndSendCmd("E", "SetRTC", null, null, false);
                    break;
                default:
                    break;
            }
        }
        private void SettingBtn_Click(object sender, RoutedEventArgs e) {
            // Sends only after formatChk passes, because ConvertRTCColumntoArray calls int.Parse
            // on every box.
            if (formatChk()) {
                switch (DeviceType) {
                    case "USB":
                        EnableOrDisableBtn(false);
                        USBConnectAndSendCmd("SetRTC", null, null, false);
                        break;
                    case "WIFI":
                        SocketConnectAndSendCmd("W", "SetRTC", null, null, false);
                        break;
                    case "RS232":
                        SerialPortConnect("SetRTC", null, null, false);
                        break;
                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "SetRTC", null, null, false);
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Each query pair is a size command ending in "s" and a data command ending in "d". The
        /// third field is the interface letter (U, W, R or E), which matches the transport used.
        /// </summary>
        private void getPrinterTimeBtn_Click(object sender, RoutedEventArgs e) {
            switch (DeviceType) {
                case "USB":
                    USBConnectAndSendCmd("GetRTC", "&GET,TD,U,s\r\n", "&GET,TD,U,d\r\n", false);
                    break;
                case "WIFI":
                    SocketConnectAndSendCmd("W", "GetRTC", "&GET,TD,W,s\r\n", "&GET,TD,W,d\r\n", false);
                    break;
                case "RS232":
                    SerialPortConnect("GetRTC", "&GET,TD,R,s\r\n", "&GET,TD,R,d\r\n", false);
                    break;
                case "Ethernet":
                    SocketConnectAndSendCmd("E", "GetRTC", "&GET,TD,E,s\r\n", "&GET,TD,E,d\r\n", false);
                    break;
                default:
                    break;
            }

        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }

        /// <summary>
        /// Closing first releases a port left open by an earlier call before opening RS232PortName.
        /// </summary>
        private void SerialPortConnect(string dataType, string sizeCmd, string dataCmd, bool isSetWifi) {
            RS232Connect.CloseSerialPort(); //連線Serial Port前，嚐試關閉Serial Port
            if (RS232PortName != null) {
                if (!RS232Connect.OpenSerialPort(RS232PortName, FindResource("CannotOpenComport") as string)) {
                    byte[] setting;
                    if (dataType == "SetRTC") {
                        setting = ConvertRTCColumntoArray("R");
                        RS232Connect.SerialPortSendCMD("Set", setting, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                    } else {
                        byte[] RS232Cmd_Size = Encoding.Default.GetBytes(sizeCmd);
                        // If SerialPortSendCMD returns true, the loop is skipped. Otherwise it
                        // polls the shared static flags on the UI thread without sleeping, until
                        // isTimeout is set or mRecevieData becomes non-null.
                        bool isFinish = RS232Connect.SerialPortSendCMD("Size", RS232Cmd_Size, dataCmd, null, null, isSetWifi);
                        while (!isFinish) {
                            if (RS232Connect.isTimeout) { //如果連線逾時，結束連線
                                break;
                            } else if (RS232Connect.mRecevieData != null) {
                                Console.WriteLine("result:" + Encoding.Default.GetString(RS232Connect.mRecevieData));
                                SetRTCColumnData(RS232Connect.mRecevieData);
                                break;
                            }
                        }
                    }
                }
            } else {
                // Reached only when no COM port name was assigned.
                MessageBox.Show(FindResource("NotSettingComport") as string);
                try {
                    RS232Connect.CloseSerialPort(); //通訊結束後關閉Serial Port         
                } catch {
                }
            }
        }

        private void USBConnectAndSendCmd(string dataType, string sizeCmd, string dataCmd, bool isSetWifi) {
            if (USBpath != null) {
                // ConnectUSBDevice returns 1 on success; any other value goes to the failure
                // branch below.
                if (USBConnect.ConnectUSBDevice(USBpath) == 1) { //USB連線成功
                    byte[] setting;
                    if (dataType == "SetRTC") {
                        setting = ConvertRTCColumntoArray("U");
                        USBConnect.USBSendCMD("Set", setting, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string, isSetWifi);
                        // Blocks on the UI thread, yielding through WaitUiOrSleep, for up to 12
                        // seconds while the set result arrives.
                        WaitForUsbSettingResult(12000);
                    } else {
                        byte[] USBSize = Encoding.Default.GetBytes(sizeCmd);
                        USBConnect.USBSendCMD("Size", USBSize, dataCmd, null, null, isSetWifi);
                        isUSBFinishReceiveData = USBConnect.isReceiveData;
                        // Each pass yields to the UI before checking. A terminal failure with no
                        // data ends the loop and shows a timeout message only if isTimeout is set.
                        // Otherwise the loop ends on a timeout or on the first non-null reply.
                        while (!isUSBFinishReceiveData) {
                            WaitUiOrSleep(20);
                            if (USBConnect.HasTerminalOperationFailure && USBConnect.mRecevieData == null) {
                                if (USBConnect.isTimeout) {
                                    // Dispatcher.Invoke called from the UI thread runs the
                                    // delegate at once, so the message shows before the loop
                                    // breaks.
                                    Dispatcher.Invoke(DispatcherPriority.Background, new MessageBoxUIUpdateDelegate(MessageBoxUIUpdate), FindResource("TransferTimeout") as string);
                                }
                                break;
                            } else {
                                if (USBConnect.isTimeout) {
                                    Dispatcher.Invoke(DispatcherPriority.Background, new MessageBoxUIUpdateDelegate(MessageBoxUIUpdate), FindResource("TransferTimeout") as string);
                                    break;
                                } else if (USBConnect.mRecevieData != null) {
                                    Console.WriteLine("result:" + Encoding.Default.GetString(USBConnect.mRecevieData));
                                    SetRTCColumnData(USBConnect.mRecevieData);
                                    break;
                                }
                            }
                        }
                    }
                } else { //USB連線失敗
                    //打開USB interface失敗
                    isUSBFinishReceiveData = true;
                    // Re-enabled here because the set paths disable the buttons before calling
                    // this method.
                    EnableOrDisableBtn(true);
                    MessageBox.Show(FindResource("NotSettingUSBport") as string);
                    // Releases the USB handle so a later attempt can reopen the device.
                    USBConnect.closeHandle();
                }
            } else {
                //USBpath字串為null
                EnableOrDisableBtn(true);
                MessageBox.Show(FindResource("NotSettingUSBport") as string);
                USBConnect.closeHandle();
            }
        }

        /// <summary>
        /// connectStatus stays 0 when the settings for the channel are missing, so that case shows
        /// both the "not set" message and the ConnectEhternetFail message. int.Parse throws a
        /// FormatException if EthernetPort is not numeric.
        /// </summary>
        private void SocketConnectAndSendCmd(string channel, string dataType, string sizeCmd, string dataCmd, bool isSetWIFI) {
            int connectStatus = 0;
            if (channel == "E") {
                if (EthernetIP != null && EthernetPort != null) {
                    // Status 0 means no network, 1 means connected and 2 means the connection
                    // timed out, as the switch below handles them.
                    connectStatus = SocketConnect.SocketConnectStatus(EthernetIP, int.Parse(EthernetPort));
                } else {
                    MessageBox.Show(FindResource("NotSettingEthernet") as string);
                }
            } else if (channel == "W") {
                if (WIFIIPAddress != null) {
                    connectStatus = SocketConnect.SocketConnectStatus(WIFIIPAddress, WifiProtNo);
                    Console.WriteLine("wifi connect:" + connectStatus);
                } else {
                    MessageBox.Show(FindResource("NotSettingEthernet") as string);
                }
            }
            switch (connectStatus) {
                case 0:
                    //無網路可用
                    MessageBox.Show(FindResource("ConnectEhternetFail") as string);
                    break;
                case 1: //可使用網路且連線成功
                    byte[] setting;
                    if (dataType == "SetRTC") {
                        setting = ConvertRTCColumntoArray(channel);
                        SocketConnect.SocketSendCmd("Set", setting, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                        // Blocks the UI for one second after the set command before
                        // SocketConnect.connectStatus is checked.
                        Thread.Sleep(1000);
                    } else {
                        byte[] dataSize = Encoding.Default.GetBytes(sizeCmd);
                        SocketConnect.SocketSendCmd("Size", dataSize, dataCmd, null, null);
                        // Exits only when isReceiveData becomes true or mRecevieData becomes
                        // non-null; nothing here sleeps or checks a timeout.
                        while (!SocketConnect.isReceiveData) {
                            if (SocketConnect.mRecevieData != null) { //接收到回傳資料
                                Console.WriteLine("result:" + Encoding.Default.GetString(SocketConnect.mRecevieData));
                                SetRTCColumnData(SocketConnect.mRecevieData);
                                break;
                            }
                        }
                    }
                    // Checks the link state again after the exchange, because the socket can fail
                    // or time out after the connect succeeded.
                    switch (SocketConnect.connectStatus) { //通訊結束後，檢查連線狀態
                        case 0:
                            //無網路可用
                            MessageBox.Show(FindResource("ConnectEhternetFail") as string);
                            break;
                        case 2:
                            //連線逾時
                            MessageBox.Show(FindResource("ConnectTimeout") as string);
                            break;
                        default:
                            break;
                    }
                    // Disconnect runs only on the connected path; the other cases never opened a
                    // session.
                    SocketConnect.disconnect();
                    break;
                case 2:
                    //連線逾時
                    MessageBox.Show(FindResource("ConnectTimeout") as string);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Replies whose default-encoding text contains "FB:" go through removeRedundantByte before
        /// the bytes are mapped onto RTC_DATA. Any clock-display value other than TWENTY_FOUR_HOUR
        /// selects the standard radio button.
        /// </summary>
        private void SetRTCColumnData(Byte[] data) {
            byte[] rtc_data = null;
            if (Encoding.Default.GetString(data).Contains("FB:")) {
                rtc_data = ConvertTool.removeRedundantByte(data);
            } else {
                rtc_data = data;
            }
            // The result is kept in RTC_Object, so a later set sends back the fields the form does
            // not edit unchanged.
            RTC_Object = (RTC_DATA)ConvertTool.BytesToStruct(rtc_data, typeof(RTC_DATA));
            YearTxt.Text = RTC_Object.slYear.ToString();
            MonthTxt.Text = RTC_Object.slMonth.ToString();
            DayTxt.Text = RTC_Object.slDay.ToString();
            HourTxt.Text = RTC_Object.slHour.ToString();
            MinTxt.Text = RTC_Object.slMinute.ToString();
            SecTxt.Text = RTC_Object.slSecond.ToString();
            if (RTC_Object.slClockDisplay == (int)ClockDisplay.TWENTY_FOUR_HOUR) {
                militaryRaido.IsChecked = true;
            } else {
                standardRaido.IsChecked = true;
            }
        }

        private byte[] ConvertRTCColumntoArray(string Interface) {
            //讀取回來的資料，整理回struct
            if (militaryRaido.IsChecked == true) {
                RTC_Object.slClockDisplay = (int)ClockDisplay.TWENTY_FOUR_HOUR;
            } else if (standardRaido.IsChecked == true) {
                RTC_Object.slClockDisplay = (int)ClockDisplay.NORMAL;
            }
            // The AM/PM field is always sent as 0, and the hour goes as typed.
            RTC_Object.slAmPm = 0;
            // int.Parse throws on an empty or non-numeric box. The two set paths call this only
            // after formatChk passes or after filling every box from DateTime.Now.
            RTC_Object.slYear = int.Parse(YearTxt.Text);
            RTC_Object.slMonth = int.Parse(MonthTxt.Text);
            RTC_Object.slDay = int.Parse(DayTxt.Text);
            RTC_Object.slHour = int.Parse(HourTxt.Text);
            RTC_Object.slMinute = int.Parse(MinTxt.Text);
            RTC_Object.slSecond = int.Parse(SecTxt.Text);

            RTCData = StructToBytes(RTC_SETTING);

            string senddata_Type;
            // The length is the marshalled struct size. For example, if RTC_DATA marshals to 40
            // bytes over USB, the header is "&SET,TD,U,40," followed by 40 payload bytes and then
            // CR LF.
            senddata_Type = "&" + "SET" + "," + "TD" + "," + Interface + "," + RTCData.Length.ToString() + ",";
            Byte[] senddata = Encoding.Default.GetBytes(senddata_Type);
            Byte[] end_op = Encoding.Default.GetBytes("\r\n");
            List<Byte> setting_data = new List<Byte>();

            for (int i = 0; i < senddata.Length; i++) {
                setting_data.Add(senddata[i]);
            }
            for (int i = 0; i < RTCData.Length; i++) {
                setting_data.Add(RTCData[i]);
            }
            for (int i = 0; i < end_op.Length; i++) {
                setting_data.Add(end_op[i]);
            }

            return setting_data.ToArray();

        }

        /// <summary>
        /// Marshals RTC_Object (not a parameter) to a byte array of Marshal.SizeOf(RTC_DATA). Any
        /// other type value gives a length of 0 and returns an empty array.
        /// </summary>
        public Byte[] StructToBytes(int sendStructType) {
            int setting_Length = 0;
            switch (sendStructType) {
                case (int)StructureType.RTC_DATA:
                    setting_Length = Marshal.SizeOf(typeof(RTC_DATA));
                    break;
            }

            Byte[] sendSetting = new Byte[setting_Length];
            IntPtr pSetting = Marshal.AllocHGlobal(setting_Length);

            try {
                if (sendStructType == (int)StructureType.RTC_DATA) {
                    Marshal.StructureToPtr(RTC_Object, pSetting, true);
                    // The struct is first written to unmanaged memory, then copied into the
                    // managed array that is sent.
                    Marshal.Copy(pSetting, sendSetting, 0, setting_Length);
                }

                return sendSetting;
            } finally {
                // The unmanaged buffer is freed in finally, so it is released even if marshalling
                // throws.
                Marshal.FreeHGlobal(pSetting);
            }
        }
    }
}
