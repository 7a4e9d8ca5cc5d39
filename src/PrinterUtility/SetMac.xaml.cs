/*
 * Builds a six-byte MAC address for a device and writes it to the device over USB. During
 * construction, the first four bytes come from the current time in seconds written as hex, with
 * the first byte adjusted to an even value in the cases handled. The last two bytes come from the
 * local Ethernet adapter's address, and all six bytes are shown in the window's text boxes.
 * Clicking the burn button wraps the bytes in a text command ending in CRLF and connects to the
 * USB path taken from MainWindow. It then sends the command and polls until USBConnect reports the
 * setting is done, and shows a success or failure message.
 */
using PirnterUtility;
using PirnterUtility.Tool;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace PrinterUtility
{
    /// <summary>
    /// Interaction logic for SetMac.xaml
    /// </summary>
    public partial class SetMac : Window
    {
        #region 成員區域
        /// <summary>
        /// Holds the six address bytes after construction; getCmdArray replaces it with the
        /// complete command bytes.
        /// </summary>
        private Byte[] macArray;
        private String USBpath;
        private bool isUSBFinishReceiveData;
        /// <summary>
        /// Static flag read once USBConnect reports the setting is done; it chooses between the
        /// success and failure message.
        /// </summary>
        public static bool isBurnOK;
        #endregion
        #region 建構式
        public SetMac()
        {
            // InitializeComponent must run first because collectMacAddress writes into the
            // MacAddressText boxes.
            InitializeComponent();
            USBpath = MainWindow.USBpath;
            macArray = collectMacAddress();
        }
        #endregion
        #region 事件方法區域
        private void Burn_Btn_Click(object sender, RoutedEventArgs e)
        {
            byte[] cmdByteArray = getCmdArray();
            USBConnectAndSendCmd("SetMac", cmdByteArray, null);
            // Setting DialogResult closes the window when it was shown with ShowDialog.
            DialogResult = true;
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
        #endregion
        #region 私有方法區域

        /// <summary>
        /// Waits about delayMs without freezing the UI. On the dispatcher thread it runs a nested
        /// dispatcher frame that a Background-priority timer ends after one tick, so input and
        /// rendering keep being processed. On any other thread it simply sleeps.
        /// </summary>
        private void WaitUsbUi(int delayMs = 10)
        {
            if (this.Dispatcher.CheckAccess())
            {
                var frame = new System.Windows.Threading.DispatcherFrame();
                var timer = new System.Windows.Threading.DispatcherTimer(
                    System.Windows.Threading.DispatcherPriority.Background,
                    this.Dispatcher);
                timer.Interval = TimeSpan.FromMilliseconds(delayMs);
                timer.Tick += (sender, args) =>
                {
                    timer.Stop();
                    frame.Continue = false;
                };
                timer.Start();
                System.Windows.Threading.Dispatcher.PushFrame(frame);
            }
            else
            {
                System.Threading.Thread.Sleep(delayMs);
            }
        }

        /// <summary>
        /// Connects to USBpath and sends the command, where a connect code of 1 means success. When
        /// USBpath is null or connecting fails, it reports the missing port and closes the USB
        /// handle instead.
        /// </summary>
        private void USBConnectAndSendCmd(String dataType, Byte[] sendArray, String dataCmd)
        {
            if (USBpath != null)
            {
                int usbCode = USBConnect.ConnectUSBDevice(USBpath);
                if (usbCode == 1)
                {
                    USBConnect.USBSendCMD(dataType, sendArray, dataCmd, null, null, false);
                    isUSBFinishReceiveData = USBConnect.isReceiveData;
                    // Polls every 10 ms; the exit inside the loop is USBConnect.isSettingOK
                    // becoming true, after which isBurnOK picks the message.
                    while (!isUSBFinishReceiveData)   //等待回傳，若位完成則一直等待(10ms)
                    {
                        WaitUsbUi(10);
                        if (USBConnect.isSettingOK)  //設置成功結束迴圈
                        {
                            if (isBurnOK)
                            {
                                MessageBox.Show(this.FindResource("MacSetOk") as string);
                            }
                            else
                            {
                                MessageBox.Show(this.FindResource("MacSetFail") as string);
                            }
                            break;
                        }
                    }
                }
                else
                {
                    isUSBFinishReceiveData = true;
                    MessageBox.Show(this.FindResource("NotSettingUSBport") as string);
                    USBConnect.closeHandle();
                }
            }
            else
            {
                MessageBox.Show(this.FindResource("NotSettingUSBport") as string);
                USBConnect.closeHandle();
            }
        }

        /// <summary>
        /// Builds the command from the prefix encoded with Encoding.Default, the six raw address
        /// bytes and CRLF, e.g. prefix + 64 01 A3 F7 4D 5E + 0D 0A. The result is stored back into
        /// macArray.
        /// </summary>
        private byte[] getCmdArray()
        {
            string cmdString = "&TEST,WRITE,U,ETH_MAC,";
            byte[] cmdTagArray = Encoding.Default.GetBytes(cmdString);
            byte[] endCharArray = Encoding.Default.GetBytes("\r\n");
            List<byte> dataList = new List<byte>();
            for (int i = 0; i < cmdTagArray.Length; i++)
            {
                dataList.Add(cmdTagArray[i]);
            }
            for (int i = 0; i < macArray.Length; i++)
            {
                dataList.Add(macArray[i]);
            }
            for (int i = 0; i < endCharArray.Length; i++)
            {
                dataList.Add(endCharArray[i]);
            }
            macArray = dataList.ToArray();
            return macArray;
        }

        /// <summary>
        /// Makes the address from eight hex digits of the current seconds count plus the last two
        /// bytes of the first Ethernet adapter found.
        /// </summary>
        public byte[] collectMacAddress()
        {
            String A7_A6_Hex, A5_A4_Hex, A3_A2_Hex, A1_A0_Hex, MacAddress2;
            DateTime nowTime = DateTime.Now;
            TimeSpan span = nowTime.Subtract(new DateTime(1970, 1, 1));
            // Example: a seconds count of 0x6501A3F7 gives onlyTime 6501A3F7, which is split into
            // 65, 01, A3 and F7.
            string onlyTime = Convert.ToString((int)span.TotalSeconds, 16).ToUpper();
            A7_A6_Hex = onlyTime.Substring(0, 2); //取出前兩個字為A7_A6
            A5_A4_Hex = onlyTime.Substring(2, 2); //取出前四個字為A5_A4
            A3_A2_Hex = onlyTime.Substring(4, 2); //取出前六個字為A3_A2
            A1_A0_Hex = onlyTime.Substring(6, 2); //取出前八個字為A1_A0
            //------------------------------------------------------------------------------------------------
            //對A7_A6進行奇偶判斷確認為偶數，若為奇數做減少1操作
            if (A7_A6_Hex.All(char.IsDigit))   ////判斷取出的數值是否都是整數 ( IsDigit(c) && IsNumber(c) )   
            {
                // When the pair is all decimal digits, it is parsed as a decimal number and
                // lowered by one if odd, e.g. 65 becomes 64.
                if (Convert.ToInt32(A7_A6_Hex) % 2 == 1)
                {
                    A7_A6_Hex = (Convert.ToInt32(A7_A6_Hex) - 1).ToString();
                }
            }
            else
            {
                // IndexOf starting at the last index returns 1 only when the second character
                // matches. So a pair ending in B, D or F has that digit lowered to A, C or E, e.g.
                // 3B becomes 3A.
                if (A7_A6_Hex.IndexOf("B", A7_A6_Hex.Length - 1) == 1)
                {
                    A7_A6_Hex = A7_A6_Hex.Remove(A7_A6_Hex.Length - 1, 1) + "A";
                }
                else if (A7_A6_Hex.IndexOf("D", A7_A6_Hex.Length - 1) == 1)
                {
                    A7_A6_Hex = A7_A6_Hex.Remove(A7_A6_Hex.Length - 1, 1) + "C";
                }
                else if (A7_A6_Hex.IndexOf("F", A7_A6_Hex.Length - 1) == 1)
                {
                    A7_A6_Hex = A7_A6_Hex.Remove(A7_A6_Hex.Length - 1, 1) + "E";
                }
            }
            //------------------------------------------------------------------------------------------------抓取AP端傳來的Mac address丟入AP端
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();

            // Used when no Ethernet adapter exists, giving 00 and 00 for the last two bytes.
            MacAddress2 = "000000000000";
            foreach (var adapter in nics)
            {
                if (adapter.NetworkInterfaceType.Equals(NetworkInterfaceType.Ethernet))
                {
                    // Takes the first adapter of type Ethernet; BitConverter gives text such as
                    // 00-1A-2B-3C-4D-5E.
                    MacAddress2 = BitConverter.ToString(adapter.GetPhysicalAddress().GetAddressBytes());
                    break;
                }
            }
            MacAddress2 = MacAddress2.Replace("-", "");
            // After the dashes are removed, characters 8 to 11 are the fifth and sixth address
            // bytes, e.g. 4D and 5E.
            String A11_A10_A9_A8 = MacAddress2.Substring(8, 2);
            String A12_A13 = MacAddress2.Substring(10, 2);

            //將A7_A6_A5_A4_A3_A2_A1_A0_組合位址顯示到textbox上
            this.MacAddressText1.Text = A7_A6_Hex;
            this.MacAddressText2.Text = A5_A4_Hex;
            this.MacAddressText3.Text = A3_A2_Hex;
            this.MacAddressText4.Text = A1_A0_Hex;
            this.MacAddressText5.Text = A11_A10_A9_A8;
            this.MacAddressText6.Text = A12_A13;
            //------------------------------------------------------------------------------------------------轉換成Hex格式
            return StringToByteArray(A7_A6_Hex + A5_A4_Hex + A3_A2_Hex + A1_A0_Hex + A11_A10_A9_A8 + A12_A13);
        }

        /// <summary>
        /// 字串轉Byte
        /// </summary>
        /// <param name="hex"></param>
        /// <returns></returns>
        public byte[] StringToByteArray(String hex)
        {
            // Spaces are stripped, then each pair of characters at even offsets is parsed as base
            // 16, e.g. "64 01" gives 0x64, 0x01. An odd length or a non-hex character throws; the
            // exception is caught, a message is shown and null is returned.
            string afterConvert = hex.Replace(" ", "");
            byte[] buf = null;
            try
            {
                buf = (from x in Enumerable.Range(0, afterConvert.Length) where x % 2 == 0 select Convert.ToByte(afterConvert.Substring(x, 2), 16)).ToArray();
            }
            catch (Exception)
            {
                MessageBox.Show(this.FindResource("HexStringError") as string);
            }
            return buf;
        }
        #endregion
    }
}
