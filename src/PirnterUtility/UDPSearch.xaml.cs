/*
 * The window finds network printers by broadcasting a search command over UDP and collecting the
 * replies, then lets the user pick one or push new network settings to it. A search binds two
 * UdpClients on the fixed local ports 50001 (send) and 60001 (receive), starts a background thread
 * that turns each reply into an Ethernet row, starts a one-second timer that ends the search after
 * three ticks, and only then broadcasts. Setting packs the form into a PRINTER_INFO_SEND, wraps
 * its bytes in a SEND_CMD with command "S", and waits on a task for one reply. StructToBytes
 * serializes the SendPrinteInfo or SendData field, so the chosen field must be assigned before
 * each call. A separate button runs netstat and taskkill through a hidden cmd.exe to end processes
 * that hold the two ports.
 */
using Link.WPF.Toolkit;
using PirnterUtility.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace PirnterUtility
{
    /// <summary>
    /// UDPSearch.xaml 的互動邏輯
    /// </summary>
    public partial class UDPSearch : Window
    {
        #region Variables
        /// <summary>
        /// Recreated by every initialUDPClient call and closed straight after the broadcast in
        /// sendCmd, so each search or set needs a fresh pair of clients.
        /// </summary>
        UdpClient udpClientSend;
        /// <summary>
        /// Closing this client from another thread makes a blocked Receive throw; that exception is
        /// the only way the search thread's loop ends.
        /// </summary>
        UdpClient udpClientReceive;
        /// <summary>
        /// Last reply parsed by the receive thread; it is overwritten by every datagram.
        /// </summary>
        PirnterUtility.Struct.UDP.PRINTER_INFO_RECEIVE ReceivePrinterInfo;
        /// <summary>
        /// Read by StructToBytes when its argument is INFO (0).
        /// </summary>
        PirnterUtility.Struct.UDP.PRINTER_INFO_SEND SendPrinteInfo;
        /// <summary>
        /// Read by StructToBytes when its argument is SEND_DATA (1).
        /// </summary>
        Struct.UDP.SEND_CMD SendData;
        /// <summary>
        /// Row last clicked in the list; Select builds the Device from it and Set takes the MAC
        /// from it.
        /// </summary>
        Ethernet selectedItem;

        public static Thread ThreadReceivInfo;
        /// <summary>
        /// Set by GetPidByPort when netstat shows a UDP row for 60001; PidKill reads and clears it
        /// to choose which message to show.
        /// </summary>
        private static bool IsReceivePort;
        /// <summary>
        /// Set by GetPidByPort when netstat shows a UDP row for 50001; PidKill checks it before
        /// IsReceivePort.
        /// </summary>
        private static bool IsSendPort;
        /// <summary>
        /// Used both as the local bind port and as the broadcast target port. GetPidByPort looks
        /// for both ports in netstat's output.
        /// </summary>
        private int SendPort = 50001;
        private int ReceivePort = 60001;
        /// <summary>
        /// Selector values for StructToBytes: 1 serializes SendData, 0 serializes SendPrinteInfo.
        /// </summary>
        private int SEND_DATA = 1;
        private int INFO = 0;
        /// <summary>
        /// Number of timer ticks, one per 1000 ms, before a search is stopped, so a search lasts
        /// about three seconds.
        /// </summary>
        private int timeoutSetting = 3;
        private System.Timers.Timer timer;
        /// <summary>
        /// Counts up to timeoutSetting; countTimer counts down from 3 only for the button label,
        /// and the two are kept apart.
        /// </summary>
        private int timerCount;
        private int countTimer;
        #endregion
        public UDPSearch()
        {
            InitializeComponent();
        }
        #region page event
        /// <summary>
        /// PreviewTextInput fires before the text reaches the box, so marking the event handled
        /// drops any typed chunk that holds a non-digit.
        /// </summary>
        private void NumberWithoutDotValidationTextBox(object sender, TextCompositionEventArgs e) //只允許輸入數字、不允許小數點
        {
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text); //e.Handled是內建參數，設True的話輸入會沒反應
        }

        /// <summary>
        /// With digits-only input the catch mostly sees numbers too big for Int32: "70000" becomes
        /// 9100 after a message, while "99999999999" overflows Convert.ToInt32 and becomes 0. Empty
        /// text is left alone here and reported later by chekcEmpty.
        /// </summary>
        private void LimitChk_LostFocus(object sender, RoutedEventArgs e) //物件失去關注 限制文字輸入的數字上限
        {


            if (PortTxt.Text != "")
            {
                try
                {
                    if (Convert.ToInt32(PortTxt.Text) > 0xffff)
                    {
                        //超過限制，輸出訊息將數值改為9100
                        MessageBox.Show(FindResource("ExceedLimits") as string);
                        PortTxt.Text = "9100";
                    }
                }
                catch (Exception)
                {

                    MessageBox.Show(FindResource("ErrorFormat") as string);
                    PortTxt.Text = "0";
                }

            }



        }

        /// <summary>
        /// Disabled while a search runs and enabled again by stopReceiveInfoAndTimer, so a second
        /// search or a set cannot start over a running one.
        /// </summary>
        private void BtnIsEnabled(bool control) //設定button在連線後的開關
        {
            SearchBtn.IsEnabled = control;
            SelectBtn.IsEnabled = control;
            SetBtn.IsEnabled = control;
        }
        /// <summary>
        /// Applies one state, brush colour and width to all three address boxes. Callers pass alpha
        /// 255 for an opaque grey while disabled and alpha 0 for a transparent fill while enabled.
        /// </summary>
        private void IPAddrBoxIsEnabled(bool isEnabled, Color bakcgroundcolor, int uiWidth) //IPaddrBox物件透過函式設定
        {
            IPTxT.IsEnabled = isEnabled;
            MaskTxt.IsEnabled = isEnabled;
            GatewayTxt.IsEnabled = isEnabled;

            IPTxT.Background = new SolidColorBrush(bakcgroundcolor);
            IPTxT.BorderBrush = new SolidColorBrush(bakcgroundcolor);
            IPTxT.Width = uiWidth;

            MaskTxt.Background = new SolidColorBrush(bakcgroundcolor);
            MaskTxt.BorderBrush = new SolidColorBrush(bakcgroundcolor);
            MaskTxt.Width = uiWidth;

            GatewayTxt.Background = new SolidColorBrush(bakcgroundcolor);
            GatewayTxt.BorderBrush = new SolidColorBrush(bakcgroundcolor);
            GatewayTxt.Width = uiWidth;
        }

        /// <summary>
        /// The grey depends on MainWindow.CurrentTheme: "Light" gets a pale grey, any other value a
        /// dark grey. The locked boxes keep their text, which Set still checks for emptiness and
        /// still sends.
        /// </summary>
        private void DHCPCheckbox_Checked(object sender, RoutedEventArgs e)
        {
            if (MainWindow.CurrentTheme == "Light") //設定灰色
            {
                IPAddrBoxIsEnabled(false, Color.FromArgb(255, 241, 244, 247), 128);
            }
            else
            {
                IPAddrBoxIsEnabled(false, Color.FromArgb(255, 66, 66, 66), 128);
            }

        }
        /// <summary>
        /// Unlocks the address boxes with a transparent fill in the same theme split as the checked
        /// handler.
        /// </summary>
        private void DHCPCheckbox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (MainWindow.CurrentTheme == "Light")
            {
                IPAddrBoxIsEnabled(true, Color.FromArgb(0, 241, 244, 247), 128);

            }
            else
            {
                IPAddrBoxIsEnabled(true, Color.FromArgb(0, 66, 66, 66), 128);
            }

        }

        private void SearchBtn_Click(object sender, RoutedEventArgs e)
        {
            // Only the failure branch below sets this button again; the success path leaves it
            // disabled.
            CloseOccupiedPortBtn.IsEnabled = false;
            // The receive client is bound inside initialUDPClient before anything is sent, so
            // replies that come back at once are buffered until the thread reads them.
            if (initialUDPClient())//第一步初始化udpclient
            {
                TCPIPList.Items.Clear();

                SendData = new Struct.UDP.SEND_CMD();
                // A blank 255-byte payload; getSendingDataToStruct resizes to 255 anyway.
                byte[] payload = new byte[255];
                SendData = getSendingDataToStruct(SendData, payload, "R");
                // SendData was assigned on the line before, which StructToBytes needs because it
                // reads the field rather than a parameter.
                byte[] bytes = StructToBytes(SEND_DATA);

                //___________________開執行緒________________
                ThreadReceivInfo = new Thread(receiveINFOData);
                // A background thread does not keep the process alive after the window and
                // application close.
                ThreadReceivInfo.IsBackground = true;     //設置為背景執行緒，等程式結束後可以終止
                ThreadReceivInfo.Start();

                BtnIsEnabled(false);

                //___________________time開始等待________________
                startTimer();  //觸發時間控制項開關

                //___________________發送給Printers________________
                sendCmd(bytes);
            }
            else
            {
                // Binding fails, for example, when another process already holds port 50001 or
                // 60001. Both clients are closed so the next attempt can bind anew.
                MessageBox.Show(FindResource("FailToConnectUDP") as string);
                closeSend();
                closeReceive();
                BtnIsEnabled(true);

                // The list was not cleared on this path, so the port-closing button is offered
                // only when no earlier results are shown.
                if(TCPIPList.Items.Count != 0) CloseOccupiedPortBtn.IsEnabled = false;
                else  CloseOccupiedPortBtn.IsEnabled = true;

            }

        }

        /// <summary>
        /// Hands the clicked printer to the main window through
        /// Application.Current.Properties["Device"], with the port stored as a string, then closes
        /// this window. EthernetRadio is set after USBRadio so it is the one left checked.
        /// </summary>
        private void SelectBtn_Click(object sender, RoutedEventArgs e) //第一步執行搜尋，設定資料也會您要執行
        {
            if (selectedItem != null)
            {
                Device selectDevice = new Device
                {
                    DeviceType = "ethernet",
                    EthernetIP = selectedItem.IP,
                    EthernetPort = selectedItem.Port.ToString(),
                    PrinterName = selectedItem.PrinterName,
                    EthernetMac = selectedItem.MAC
                };

                Application.Current.Properties["Device"] = selectDevice;
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
                mainWindow.USBRadio.IsChecked = true;
                mainWindow.EthernetRadio.IsChecked = true;
                Close();
            }
            else
            {
                MessageBox.Show(FindResource("NotSelectDevice") as string);
            }
        }

        /// <summary>
        /// Order: check the fields, stop any running search, require a chosen printer, then build
        /// and broadcast the "S" command.
        /// </summary>
        private void SetBtn_Click(object sender, RoutedEventArgs e)
        {


            bool isDataEmpty = chekcEmpty();//____________________檢查設定欄位

            // Closing the search receiver ends a running search and its timer before the set.
            stopReceiveInfoAndTimer();//____________________1.先關閉接收
            // MACTxt is read-only and filled only by clicking a row, so empty text means no
            // printer was chosen. This also keeps selectedItem from being null in
            // getTextInfoToStruct.
            if (MACTxt.Text == "")
            {
                MessageBox.Show(FindResource("NonePrinterDontSet") as string);
                return;
            }

            if (!isDataEmpty)
            {


                SendPrinteInfo = new Struct.UDP.PRINTER_INFO_SEND();
                SendPrinteInfo = getTextInfoToStruct(SendPrinteInfo);////____________________2.將TEXTBOX的數值丟到INFO STRUCT 
                // These bytes become the payload of the "S" command; getSendingDataToStruct pads
                // them with zeros or cuts them to 255 bytes.
                byte[] payload = StructToBytes(INFO);////____________________3.將INFO轉CMDSTRUCT 

                SendData = new Struct.UDP.SEND_CMD();
                SendData = getSendingDataToStruct(SendData, payload, "S");
                byte[] bytes = StructToBytes(SEND_DATA);
                if (initialUDPClient())
                {
                    // The listening task starts before the broadcast so the printer's answer is
                    // read on the freshly bound receive client.
                    receiveResultData(); //開啟接收，等待回應  ->關閉接收await
                    sendCmd(bytes);//____________________發送板子，發送後會確認是否接收到資料，如果有會關閉
                }
                else
                {
                    MessageBox.Show(FindResource("FailToConnectUDP") as string);
                    closeSend();
                    closeReceive();
                }




            }
            else
            {
                MessageBox.Show(FindResource("ColumnEmpty") as string);
            }


        }
        /// <summary>
        /// Copies the clicked row into the form and remembers it in selectedItem.
        /// </summary>
        private void TCPIPList_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            object selectItem = (sender as ListView).SelectedItem;//若沒 Guard 先確認 SelectedItem 是不是 null
            if (selectItem != null)
            {
                selectedItem = (Ethernet)selectItem;

                PrinteNameTxt.Text = selectedItem.PrinterName;
                PortTxt.Text = selectedItem.Port.ToString();
                IPTxT.Text = selectedItem.IP;
                MaskTxt.Text = selectedItem.MASK;
                GatewayTxt.Text = selectedItem.GATEWAY;
                MACTxt.Text = selectedItem.MAC;

                // Only 1 counts as DHCP on; any other value is treated as off. Setting IsChecked
                // raises Checked or Unchecked only when the state changes, so the boxes are locked
                // or unlocked here directly as well.
                if (selectedItem.DHCP == 1)
                {

                    DHCPCheckbox.IsChecked = true;
                    if (MainWindow.CurrentTheme == "Light")
                    {
                        IPAddrBoxIsEnabled(false, Color.FromArgb(255, 241, 244, 247), 128);
                    }
                    else
                    {
                        IPAddrBoxIsEnabled(false, Color.FromArgb(255, 66, 66, 66), 128);
                    }


                }
                else
                {
                    DHCPCheckbox.IsChecked = false;

                    if (MainWindow.CurrentTheme == "Light")
                    {
                        IPAddrBoxIsEnabled(true, Color.FromArgb(0, 241, 244, 247), 128);
                    }
                    else
                    {
                        IPAddrBoxIsEnabled(true, Color.FromArgb(0, 66, 66, 66), 128);
                    }


                }
            }


        }
        /// <summary>
        /// Closing the receive client ends a running search thread through its catch block; the
        /// send client is already closed after each broadcast.
        /// </summary>
        private void ExitBtn_Click(object sender, RoutedEventArgs e)
        {
            closeReceive();
            Close();
        }
        #endregion

        #region UDP event
        /// <summary>
        /// Closes the previous receive client, which a set that got no reply leaves bound to 60001,
        /// then makes a new client pair and binds both fixed ports on all interfaces, so the
        /// broadcast leaves from 50001 and replies must come to 60001. It returns false on any bind
        /// error, leaving the caller to close both clients.
        /// </summary>
        private bool initialUDPClient()
        {
            bool isPortOpen = false;
            udpClientSend = new UdpClient();
            closeReceive();
            udpClientReceive = new UdpClient();

            try
            {
                udpClientSend.Client.Bind(new IPEndPoint(IPAddress.Any, SendPort));
                udpClientReceive.Client.Bind(new IPEndPoint(IPAddress.Any, ReceivePort));
                isPortOpen = true;
            }
            catch (Exception error)
            {
                Console.WriteLine(error.ToString());
                isPortOpen = false;
            }

            return isPortOpen;
        }
        private void sendCmd(byte[] data) //傳送搜尋設備的指令
        {
            //設定廣播的地址及端口
            udpClientSend.Send(data, data.Length, "255.255.255.255", SendPort);

            closeSend();
        }

        /// <summary>
        /// Runs on the background thread. Each datagram is read into PRINTER_INFO_RECEIVE, and only
        /// those whose signature reads "GSEP" become rows. The loop leaves only through the catch,
        /// which fires when the receive client is closed by stopReceiveInfoAndTimer, ExitBtn_Click
        /// or closeReceive, and which also stops the timer.
        /// </summary>
        private void receiveINFOData()//接收敲到的回應
        {
            IPEndPoint Remote = new IPEndPoint(IPAddress.Any, 0);



            // The running thread always sees itself as alive, so this test never ends the loop;
            // the break in the catch does.
            while (ThreadReceivInfo.IsAlive)
            {
                try
                {
                    byte[] receive_byte = udpClientReceive.Receive(ref Remote);// 接收其他設備回應的值
                    Console.WriteLine("receiveinfo:" + Encoding.ASCII.GetString(receive_byte));
                    // BytesToStruct copies Marshal.SizeOf bytes of the target type, so a datagram
                    // shorter than the struct throws, lands in the catch and ends the whole
                    // search.
                    ReceivePrinterInfo = (Struct.UDP.PRINTER_INFO_RECEIVE)BytesToStruct(receive_byte, typeof(Struct.UDP.PRINTER_INFO_RECEIVE));//將值換乘printerinfo的struct
                    // "X" gives hex digits with no padding: a signature of 0x47534550 prints as
                    // "47534550", which HexStringToString reads in pairs as "GSEP".
                    string header = ReceivePrinterInfo.ulSignature.ToString("X");


                    if (HexStringToString(header) == "GSEP")
                    {

                        Ethernet printerItem = new Ethernet
                        {
                            PrinterName = ReceivePrinterInfo.assNetName,
                            HW_Ver = ReceivePrinterInfo.assVersion,
                            IP = getCombineValue(ReceivePrinterInfo.ausAddr_IP, "IP"),
                            Port = ReceivePrinterInfo.umPortNum,
                            DHCP = ReceivePrinterInfo.umDHCP,
                            MAC = getCombineValue(ReceivePrinterInfo.ausAddr_MAC, "MAC"),
                            GATEWAY = getCombineValue(ReceivePrinterInfo.ausAddr_Gateway, "GATEWAY"),
                            MASK = getCombineValue(ReceivePrinterInfo.ausAddr_NetMask, "MASK"),
                        };

                        // The ListView belongs to the UI thread, so rows are queued through the
                        // Dispatcher. printerItem is declared inside the loop, so each queued
                        // action adds its own instance.
                        this.Dispatcher.BeginInvoke(
                         new Action(() =>
                         {
                             TCPIPList.Items.Add(printerItem);
                         })
                         );
                    }

                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    ThreadReceivInfo.Abort();
                    if (timer != null) timer.Stop();
                    break;
                }


            }


        }
        /// <summary>
        /// Waits on a task for one datagram and shows the completion message only if its ASCII text
        /// contains "OK"; any other reply is dropped silently. Either way the receive client is
        /// then closed. There is no timeout: the task stays blocked in Receive until a datagram
        /// arrives or another call closes the client.
        /// </summary>
        private void receiveResultData()
        {

            IPEndPoint Remote = new IPEndPoint(IPAddress.Any, 0);

            Task.Factory.StartNew(() =>
            {
                byte[] receive_byte = udpClientReceive.Receive(ref Remote);// 接收其他設備回應的值
                string result = Encoding.ASCII.GetString(receive_byte);
                if (result.Contains("OK"))
                {
                    this.Dispatcher.BeginInvoke(
                   new Action(() =>
                   {
                       MessageBox.Show(FindResource("GNSettingComplete") as string);


                   })
                   );
                }
                closeReceive();
            });



        }
        private void closeReceive()
        {
            if (udpClientReceive != null) udpClientReceive.Close();
        }

        private void closeSend()
        {
            if (udpClientSend != null) udpClientSend.Close();
        }

        /// <summary>
        /// Ends a search. Closing the receive client stops receiveINFOData's loop. Because this is
        /// also called from the timer's thread-pool thread, the label and buttons are updated
        /// through the Dispatcher.
        /// </summary>
        private void stopReceiveInfoAndTimer()
        {
            closeReceive();
            if (timer != null) timer.Stop();

            this.Dispatcher.BeginInvoke(
           new Action(() =>
           {
               SearchBtn.Content = FindResource("SearchTcp") as string;
               BtnIsEnabled(true);
           })
           );
        }
        #endregion

        #region time function
        /// <summary>
        /// Each search makes a new timer whose Elapsed handler runs on a thread-pool thread every
        /// 1000 ms. The label starts at "(3)" and timerTick lowers it to "(2)", "(1)" and "(0)";
        /// the third tick stops the search and restores the plain label.
        /// </summary>
        public void startTimer()
        {
            timer = new System.Timers.Timer();

            timerCount = 0;
            timer.Interval = 1000;
            timer.Elapsed += new System.Timers.ElapsedEventHandler(timerTick);

            timer.Start();


            countTimer = timeoutSetting;
            this.Dispatcher.BeginInvoke(
                          new Action(() =>
                          {

                              SearchBtn.Content = (FindResource("SearchTcp") as string) + "(" + countTimer.ToString() + ")";

                          })
                          );
        }

        /// <summary>
        /// countTimer is read when the Dispatcher runs the action, not when it is queued, so a late
        /// update can show a newer count. Once timerCount reaches timeoutSetting, three ticks or
        /// about three seconds, the search ends.
        /// </summary>
        private void timerTick(object sender, EventArgs e)
        {
            timerCount++;

            //---------
            countTimer--;
            this.Dispatcher.BeginInvoke(
                          new Action(() =>
                          {

                              SearchBtn.Content = (FindResource("SearchTcp") as string) + "(" + countTimer.ToString() + ")";

                          })
                          );
            //---------
            if (timerCount >= timeoutSetting) //如果期間沒有收到特定數值
            {
                stopReceiveInfoAndTimer();


                this.Dispatcher.BeginInvoke(
                new Action(() =>
                {

                    SearchBtn.Content = FindResource("SearchTcp") as string;

                })
                );
            }



        }
        #endregion

        #region Tools function
        /// <summary>
        /// Returns true if the name is empty, or if any TextBox in a StackPanel or any IPAddrBox in
        /// a Border inside SettingGrid has empty text. The read-only MACTxt counts too. Types are
        /// matched by a substring of their full type name.
        /// </summary>
        private bool chekcEmpty()
        {
            bool isDataEmpty = false;
            if (PrinteNameTxt.Text == "")
            {
                isDataEmpty = true;
                return isDataEmpty;
            }

            foreach (var item in SettingGrid.Children)//____________________檢查文字欄位除列印名稱
            {

                if (item.GetType().ToString().Contains("StackPanel"))//____________________檢查Port欄位
                {
                    // This break leaves only the inner loop, but isDataEmpty stays true whatever
                    // the later children hold.
                    foreach (var child in ((StackPanel)item).Children)
                    {
                        if (child.GetType().ToString().Contains("TextBox") && ((TextBox)child).Text == "")
                        {
                            isDataEmpty = true;
                            break;
                        }
                    }
                }

                if (item.GetType().ToString().Contains("Border"))//____________________檢查IP輸入欄位
                {
                    Border childBoder = (Border)item;
                    if (childBoder.Child.GetType().ToString().Contains("IPAddrBox") && ((IPAddrBox)childBoder.Child).Text == "")
                    {
                        isDataEmpty = true;
                        break;
                    }
                }





            }

            return isDataEmpty;
        }

        /// <summary>
        /// Fills the fixed command header. The MAC fields hold the ASCII character '0' six times,
        /// not zero bytes, and the three sub-command characters are '0'. Array.Resize pads with
        /// zeros or cuts to 255, so ulBufLen is always 255.
        /// </summary>
        private PirnterUtility.Struct.UDP.SEND_CMD getSendingDataToStruct(Struct.UDP.SEND_CMD SendData, byte[] data, string CmdType)
        {
            SendData.usFlag = Encoding.ASCII.GetBytes("FLAGCALNETIA0000");
            SendData.usMAC_Printer = Encoding.ASCII.GetBytes("000000");
            SendData.usMAC_PC = Encoding.ASCII.GetBytes("000000");
            SendData.usCmd = Convert.ToChar(CmdType); //指令類型
            SendData.usCmd1 = Convert.ToChar("0"); //--版版本
            SendData.usCmd2 = Convert.ToChar("0"); //--版型號
            SendData.usCmd3 = Convert.ToChar("0"); //--搜尋設備類型
            Array.Resize<byte>(ref data, 255);
            SendData.ulBufLen = (UInt32)(data.Length);
            SendData.usBuf = data;

            return SendData;
        }

        /// <summary>
        /// Copies the form into PRINTER_INFO_SEND. The signature is ConvertStringToInt("GSEP") =
        /// 0x47534550, the same value checked on replies. The port text is non-empty here because
        /// chekcEmpty ran first. The MAC comes from selectedItem, not from the text box.
        /// </summary>
        private Struct.UDP.PRINTER_INFO_SEND getTextInfoToStruct(PirnterUtility.Struct.UDP.PRINTER_INFO_SEND SendPrinteInfo)
        {
            SendPrinteInfo.ulSignature = ConvertStringToInt("GSEP");
            SendPrinteInfo.assNetName = PrinteNameTxt.Text;
            SendPrinteInfo.umPortNum = UInt16.Parse(PortTxt.Text);
            SendPrinteInfo.ausAddr_IP = StringToHexToByteArray(IPTxT.Text, "ip");
            SendPrinteInfo.ausAddr_NetMask = StringToHexToByteArray(MaskTxt.Text, "mask");
            SendPrinteInfo.ausAddr_Gateway = StringToHexToByteArray(GatewayTxt.Text, "gateway");
            SendPrinteInfo.ausAddr_MAC = StringToHexToByteArray(selectedItem.MAC, "mac");

            if (DHCPCheckbox.IsChecked == true)
            {
                SendPrinteInfo.umDHCP = 1;
            }
            else if (DHCPCheckbox.IsChecked == false)
            {
                SendPrinteInfo.umDHCP = 0;
            }

            return SendPrinteInfo;
        }

        /// <summary>
        /// Marshals the chosen field to an unmanaged buffer and copies Marshal.SizeOf bytes into a
        /// managed array. The buffer is freed in finally even if marshalling throws.
        /// </summary>
        private byte[] StructToBytes(int sendType)
        {
            int size = 0;
            switch (sendType)
            {
                case 0:
                    size = Marshal.SizeOf(SendPrinteInfo);
                    break;
                case 1:
                    size = Marshal.SizeOf(SendData);
                    break;
            }
            byte[] bytes = new byte[size];

            IntPtr ptr = Marshal.AllocHGlobal(size);
            try
            {
                if (sendType == 0)
                {
                    Marshal.StructureToPtr(SendPrinteInfo, ptr, true);
                }
                else
                {
                    Marshal.StructureToPtr(SendData, ptr, true);
                }

                Marshal.Copy(ptr, bytes, 0, size);
                return bytes;
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }

        /// <summary>
        /// Reads only the first Marshal.SizeOf(type) bytes, so longer input is cut off and shorter
        /// input makes Marshal.Copy throw.
        /// </summary>
        private object BytesToStruct(byte[] bytes, Type type)
        {
            int size = Marshal.SizeOf(type);
            IntPtr ptr = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.Copy(bytes, 0, ptr, size);
                for (int i = 0; i < size; i++)       //複製記憶體位置的內容
                {
                    Marshal.WriteByte(ptr, i, bytes[i]);
                }
                return Marshal.PtrToStructure(ptr, type);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }


        /// <summary>
        /// The regex splits after every two characters except at the end: "47534550" gives "47",
        /// "53", "45", "50", and each pair becomes one character, giving "GSEP". An odd-length
        /// string leaves a single final digit, which is read as one hex digit.
        /// </summary>
        private string HexStringToString(string hexString)
        {
            return string.Join("", Regex.Split(hexString, @"(?<=\G..)(?!$)").Select(x => (char)Convert.ToByte(x, 16)));
        }

        /// <summary>
        /// Each ASCII byte becomes two hex digits, which are read as one base-16 number: "GSEP"
        /// gives "47534550" and then 0x47534550. More than four characters would not fit in UInt32,
        /// and Convert throws.
        /// </summary>
        public UInt32 ConvertStringToInt(string input)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(input);

            StringBuilder sb = new StringBuilder(bytes.Length * 2);

            foreach (byte b in bytes)
            {
                sb.AppendFormat("{0:X2}", b);
            }
            return Convert.ToUInt32(sb.ToString(), 16);
        }

        public byte[] StringToHexToByteArray(string datastring, string type)
        {
            string beforeConvert = null;
            if (type == "mac")
            {
                beforeConvert = datastring.Replace(":", ""); //00:11:22:33:44:55 -> 001122334455
            }
            else
            {
                // int.Parse runs outside the try, so a non-numeric part throws to the caller
                // instead of showing the message.
                beforeConvert = string.Concat(datastring.Split('.').Select(x => int.Parse(x).ToString("X2"))); //172.30.0.214 -> AC1E00D6
            }
            string afterConvert = beforeConvert.Replace(" ", ""); //AC 1E 00 D6 -> AC1E00D6

            byte[] bytes = null;
            try
            {
                // Reads the string two characters at a time. An odd length makes the last
                // Substring throw, which is caught, a message is shown and null is returned.
                bytes = Enumerable.Range(0, afterConvert.Length)
                    .Where(x => x % 2 == 0)
                  .Select(x => Convert.ToByte(afterConvert.Substring(x, 2), 16))
                  .ToArray(); //反向解析AC1E00D6 -> new byte[] { 172, 30, 0, 214 }
            }
            catch (Exception)
            {

                MessageBox.Show(FindResource("HexStringError") as string);
            }

            return bytes;
        }

        private string getCombineValue(byte[] data, string dataType)
        {
            string combineValue = null;
            for (int i = 0; i < data.Length; i++)
            {
                if (dataType == "MAC")
                {
                    if (i == data.Length - 1) combineValue = combineValue + data[i].ToString("X2");
                    else combineValue = combineValue + data[i].ToString("X2") + ":";
                }
                else
                {
                    if (i == data.Length - 1) combineValue = combineValue + data[i].ToString();
                    else combineValue = combineValue + data[i].ToString() + ".";
                }
            }

            return combineValue;
        }

        private string ChkIPSubZero(string IPStr)
        {
            string[] StrIPaddr = { "", "", "", "" };
            //將IP依"."分割,儲存在StrIPaddr裡
            StrIPaddr = IPStr.Split('.');
            for (int i = 0; i < StrIPaddr.Length; i++)
            {
                StrIPaddr[i] = Convert.ToInt32(StrIPaddr[i]).ToString();    //把StrIPaddr轉換為整數再轉成字串儲存起來.
            }
            #region 將StrIPaddr[0～3]連結在一起再以"."分隔,儲存到IPStr
            IPStr = StrIPaddr[0] + "." + StrIPaddr[1] + "." + StrIPaddr[2] + "." + StrIPaddr[3];
            #endregion
            return IPStr;
        }

        /// <summary>
        /// One handler serves all three boxes, so leaving any of them rewrites every non-empty one.
        /// </summary>
        private void IPSubZero_LostFocus(object sender, RoutedEventArgs e) //物件失去關注 去除IP各段的前導零
        {
            if (IPTxT.Text != "")
            {
                IPTxT.Text = ChkIPSubZero(IPTxT.Text);
            }
            if (MaskTxt.Text != "")
            {
                MaskTxt.Text = ChkIPSubZero(MaskTxt.Text);
            }
            if (GatewayTxt.Text != "")
            {
                GatewayTxt.Text = ChkIPSubZero(GatewayTxt.Text);
            }


        }

        /// <summary>
        /// Restarts the shared cmd.exe once per PID, writes taskkill and then exit, and scans the
        /// output. A line containing "成功" or "SUCCESS" shows the success message, and otherwise any
        /// stderr text is shown. The send-port flag is checked first, and each flag is cleared
        /// after one message, so at most one message appears for each port.
        /// </summary>
        private void PidKill(Process p, List<int> list_pid)
        {
            foreach (var pid in list_pid)
            {
                p.Start();
                p.StandardInput.WriteLine("taskkill /pid " + pid + " /f");

                p.StandardInput.WriteLine("exit");

                StreamReader reader = p.StandardOutput;
                string strLine = reader.ReadLine();
                while (!reader.EndOfStream)       //判斷StandardOutput是否超出範圍
                {
                    strLine = strLine.Trim();
                    // ReadToEnd drains stderr on the first pass, so later lines of the same run
                    // see an empty result.
                    var result = p.StandardError.ReadToEnd();
                    if (strLine.Length > 0 && (strLine.Contains("成功") || strLine.Contains("SUCCESS")))
                    {

                        if (IsSendPort)
                        {

                            MessageBox.Show(FindResource("CloseSendPortPogram") as string);
                            IsSendPort = false;

                        }
                        else if (IsReceivePort)
                        {

                            MessageBox.Show(FindResource("CloseReceivePortPogram") as string);
                            IsReceivePort = false;
                        }


                    }
                    else if (result != "")
                    {
                        if (IsSendPort)
                        {
                            MessageBox.Show(FindResource("CloseSendPortPogramStatus") as string + "\n" + result);
                            IsSendPort = false;
                        }
                        else if (IsReceivePort)
                        {

                            MessageBox.Show(FindResource("CloseReceivePortPogramStatus") as string + "\n" + result);
                            IsReceivePort = false;

                        }



                    }
                    strLine = reader.ReadLine();
                }
                reader.Close();
                p.Close();
            }

        }

        private List<int> GetPidByPort(Process p)
        {
            int num;
            List<int> list_pid = new List<int>();
            int[] PortArray = new int[] { SendPort, ReceivePort };
            for (int i = 0; i < 2; i++)
            {

                p.Start();
                p.StandardInput.WriteLine(string.Format("netstat -ano|find \"{0}\"", PortArray[i]));

                p.StandardInput.WriteLine("exit");

                StreamReader reader = p.StandardOutput;
                string strLine = reader.ReadLine();
                while (!reader.EndOfStream)   //判斷StandardOutput是否超出範圍
                {
                    strLine = strLine.Trim();
                    if (strLine.Length > 0)
                    {

                        if (strLine.Contains("UDP"))
                        {
                            Regex reg = new Regex(@"\s+");

                            string[] Port_arry = reg.Split(strLine);
                            if (Port_arry.Length >= 4 && int.TryParse(Port_arry[3], out num) && !list_pid.Contains(num))
                            {
                                if (i == 0)
                                {
                                    IsSendPort = true;
                                }
                                else
                                {
                                    IsReceivePort = true;
                                }

                                list_pid.Add(num);
                            }

                        }
                    }
                    strLine = reader.ReadLine();
                }

                p.WaitForExit();
                reader.Close();
                p.Close();

            }



            return list_pid;

        }

        #endregion

        #region event
        /// <summary>
        /// Builds a hidden cmd.exe with redirected input, output and error streams, shared by
        /// GetPidByPort and PidKill. It kills the processes found, waits 500 ms and queries again,
        /// repeating until a query finds no PID, for at most three rounds since a kill can fail.
        /// </summary>
        private void CloseOccupiedPortBtn_Click(object sender, RoutedEventArgs e)
        {
            // Cleared so that only this run's netstat results decide which messages PidKill shows.
            IsSendPort = false;
            IsReceivePort = false;

            Process p = new Process();
            p.StartInfo.FileName = "cmd.exe";
            p.StartInfo.UseShellExecute = false;    //是否使用作業系統shell啟動
            p.StartInfo.RedirectStandardError = true;
            p.StartInfo.RedirectStandardInput = true;//接受來自呼叫程式的輸入資訊
            p.StartInfo.RedirectStandardOutput = true;//由呼叫程式獲取輸出資訊
            p.StartInfo.CreateNoWindow = true;          //不顯示程式視窗
            var list_pid = GetPidByPort(p);
            if (list_pid.Count == 0)
            {
                MessageBox.Show(FindResource("PortNotOccupiedByProgram") as string);
                return;
            }

            for (int attempt = 1; list_pid.Count != 0 && attempt <= 3; attempt++)
            {
                PidKill(p, list_pid);
                Thread.Sleep(500);
                list_pid = GetPidByPort(p);
            }
        }
        #endregion
    }
}
