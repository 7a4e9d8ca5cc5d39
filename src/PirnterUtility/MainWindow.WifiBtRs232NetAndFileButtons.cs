/*
 * Handles the printer utility's buttons for WiFi, Bluetooth, RS232 and TCP/IP settings, MAC and
 * DHCP queries, the printer web page, settings files, raw commands and file sending. Most device
 * handlers switch on the DeviceType string and route one request through USBConnectAndSendCmd,
 * SocketConnectAndSendCmd ("W" for WIFI, "E" for Ethernet) or SerialPortConnect. Each command text
 * carries a letter matching that transport. Read and write handlers set the shared
 * deviceSetAndRead field before sending, and the file handlers leave their payload in the shared
 * binData field. Settings files are BinaryFormatter streams of GenricSystemSensorSettings, read
 * through a binder that limits which types may be created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.IO;
using System.Net.Sockets;
using System.Diagnostics;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using PirnterUtility.Tool;
using PirnterUtility.Models;
using Microsoft.Win32;
using System.Windows.Threading;
using System.Reflection;
using System.Windows.Interactivity;

namespace PirnterUtility
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// Validates the WiFi form and sends the "SetDevice" write over the current transport. The
        /// work runs inside ExecuteDeviceAction under an action name from L. The return statements
        /// inside the delegate leave only the delegate, not the click handler.
        /// </summary>
        private void WriteWIFIBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string actionName = L("ActionWriteWifiSettings", "写入 WIFI 设置");
            ExecuteDeviceAction(actionName, delegate
            {
                deviceSetAndRead = "wifi";
                bool isEmpty = false;
                // An unselected encryption combo (index -1) blocks the write whatever WiFi mode is
                // chosen.
                if (EncrypCom.SelectedIndex == -1)
                {
                    MessageBox.Show(base.FindResource("ColumnEmpty") as string);
                    return;
                }

                // Mode index 1 requires the text boxes in both WiFi panels. For any authentication
                // choice other than index 0 it also needs a password of at least 8 characters, so
                // a 7-character password with index 2 stops here with Pwd_Warning. Mode index 0
                // needs only the AP name and port. Any other mode index leaves isEmpty false and
                // the write goes ahead.
                if (WifiModeCome.SelectedIndex == 1)
                {
                    isEmpty = CheckWifiTextBoxEmpty(WifiPanelLeft, WifiPanelRight);

                    if (AuthCom.SelectedIndex != 0 && PwdTxt.Password.Length < 8)
                    {
                        MessageBox.Show(base.FindResource("Pwd_Warning") as string);
                        return;
                    }
                }
                else if (WifiModeCome.SelectedIndex == 0)
                {
                    if (APNameTxt.Text == "" || APPortNoTxt.Text == "")
                    {
                        isEmpty = true;
                    }
                }

                if (!isEmpty)
                {
                    // A DeviceType outside these four cases falls through the switch and sends
                    // nothing, as in every switch below.
                    switch (DeviceType)
                    {
                        case "USB":
                            EnableOrDisableBtn(false);
                            USBConnectAndSendCmd("SetDevice", null, null, true);
                            break;
                        // On a WiFi link, the message box is shown and startTimer is called before
                        // the write goes out over the same socket ("W"). Only the USB and WIFI
                        // paths disable the buttons first.
                        case "WIFI":
                            EnableOrDisableBtn(false);
                            MessageBox.Show(this.FindResource("wifisetOK") as string);
                            startTimer();
                            SocketConnectAndSendCmd("W", "SetDevice", null, null, true);
                            break;
                        case "RS232":
                            SerialPortConnect("SetDevice", null, null, true);
                            break;
                        case "Ethernet":
                            SocketConnectAndSendCmd("E", "SetDevice", null, null, true);
                            break;
                    }
                }
                else if (isEmpty)
                {
                    MessageBox.Show(base.FindResource("ColumnEmpty") as string);
                }
            });
        }

        /// <summary>
        /// Queries the WiFi MAC in "ReceiveString" mode, which is also used for the Bluetooth and
        /// Ethernet MAC queries. The letter after the command name (U, W, R, E) matches the
        /// transport it is sent on.
        /// </summary>
        private void SearchWifiMac_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string actionName = L("ActionQueryWifiMac", "查询 WIFI MAC");
            ExecuteReadAction(actionName, delegate
            {
                switch (DeviceType)
                {
                    case "USB":
                        USBConnectAndSendCmd("ReceiveString", "&WIFI_MAC,U,0\r\n");
                        break;
                    case "WIFI":
                        SocketConnectAndSendCmd("W", "ReceiveString", "&WIFI_MAC,W,0\r\n");
                        break;
                    case "RS232":
                        SerialPortConnect("ReceiveString", "&WIFI_MAC,R,0\r\n");
                        break;
                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "ReceiveString", "&WIFI_MAC,E,0\r\n");
                        break;
                }
            });
        }

        /// <summary>
        /// Sends the WiFi reset-to-default command without the ExecuteDeviceAction wrapper. For
        /// USB, RS232 and Ethernet, the WifiDefaultTimer is passed to widowInitial after the send;
        /// on the WIFI path it is created but not passed on.
        /// </summary>
        private void DefaultWIFIBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            WifiDefaultTimer timer = new WifiDefaultTimer();

            switch (DeviceType)
            {
                case "USB":
                    USBConnectAndSendCmd("Default", "&DEFAULT,w\r\n");
                    widowInitial(timer);
                    break;
                case "WIFI":
                    SocketConnectAndSendCmd("W", "Default", "&DEFAULT,w\r\n");
                    break;
                case "RS232":
                    SerialPortConnect("Default", "&DEFAULT,w\r\n");
                    widowInitial(timer);
                    break;
                case "Ethernet":
                    SocketConnectAndSendCmd("E", "Default", "&DEFAULT,w\r\n");
                    widowInitial(timer);
                    break;
            }
        }

        /// <summary>
        /// Runs the WiFi module check. The trailing true is passed on all four transports, as in
        /// the Bluetooth test, and the transport letter here is lowercase.
        /// </summary>
        private void TestWIFIBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string actionName = L("ActionWifiModuleDetection", "WIFI 模块检测");
            ExecuteReadAction(actionName, delegate
            {
                switch (DeviceType)
                {
                    case "USB":
                        USBConnectAndSendCmd("Test", "&WIFI_OLDMODULECHECK,u\r\n", null, true);
                        break;
                    case "WIFI":
                        SocketConnectAndSendCmd("W", "Test", "&WIFI_OLDMODULECHECK,w\r\n", null, true);
                        break;
                    case "RS232":
                        SerialPortConnect("Test", "&WIFI_OLDMODULECHECK,r\r\n", null, true);
                        break;
                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "Test", "&WIFI_OLDMODULECHECK,e\r\n", null, true);
                        break;
                }
            });
        }

        /// <summary>
        /// Requests the Bluetooth name with the "g" suffix in "ReceiveStrBTName" mode. The
        /// comparison named in the action text is done wherever the reply for that mode is handled.
        /// </summary>
        private void CompareBTBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string actionName = L("ActionQueryCompareBluetoothName", "查询并比对蓝牙名称");
            ExecuteReadAction(actionName, delegate
            {
                switch (DeviceType)
                {
                    case "USB":
                        USBConnectAndSendCmd("ReceiveStrBTName", "&BT_NAME,U,g\r\n");
                        break;
                    case "WIFI":
                        SocketConnectAndSendCmd("W", "ReceiveStrBTName", "&BT_NAME,W,g\r\n");
                        break;
                    case "RS232":
                        SerialPortConnect("ReceiveStrBTName", "&BT_NAME,R,g\r\n");
                        break;
                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "ReceiveStrBTName", "&BT_NAME,E,g\r\n");
                        break;
                }
            });
        }

        /// <summary>
        /// Reads settings with the two-part "DV" request: an "s" line, then a "d" line. The
        /// Bluetooth, RS232 and TCP/IP read handlers send identical requests. Only the value
        /// written to deviceSetAndRead before the send tells them apart.
        /// </summary>
        private void LoadBlueBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string actionName = L("ActionReadBluetoothSettings", "读取蓝牙设置");
            ExecuteReadAction(actionName, delegate
            {
                deviceSetAndRead = "bluetooth";
                switch (DeviceType)
                {
                    case "USB":
                        USBConnectAndSendCmd("DV", "&GET,DV,U,s\r\n", "&GET,DV,U,d\r\n");
                        break;
                    case "WIFI":
                        SocketConnectAndSendCmd("W", "DV", "&GET,DV,W,s\r\n", "&GET,DV,W,d\r\n");
                        break;
                    case "RS232":
                        SerialPortConnect("DV", "&GET,DV,R,s\r\n", "&GET,DV,R,d\r\n");
                        break;
                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "DV", "&GET,DV,E,s\r\n", "&GET,DV,E,d\r\n");
                        break;
                }
            });
        }

        /// <summary>
        /// Writes Bluetooth settings only when both the PIN and the name are non-empty. The
        /// SetDevice calls receive no command text, so deviceSetAndRead, set just before them, is
        /// the only value in this handler that names the Bluetooth group.
        /// </summary>
        private void WriteBlueBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string actionName = L("ActionWriteBluetoothSettings", "写入蓝牙设置");
            ExecuteDeviceAction(actionName, delegate
            {
                deviceSetAndRead = "bluetooth";
                if (BluePinTxt.Text != "" && BlueNameTxt.Text != "")
                {
                    switch (DeviceType)
                    {
                        case "USB":
                            EnableOrDisableBtn(false);
                            USBConnectAndSendCmd("SetDevice");
                            break;
                        case "WIFI":
                            SocketConnectAndSendCmd("W", "SetDevice");
                            break;
                        case "RS232":
                            SerialPortConnect("SetDevice");
                            break;
                        case "Ethernet":
                            SocketConnectAndSendCmd("E", "SetDevice");
                            break;
                    }
                }
                else
                {
                    MessageBox.Show(base.FindResource("ColumnEmpty") as string);
                }
            });
        }

        /// <summary>
        /// Resets Bluetooth defaults with "&amp;DEFAULT,b". The WiFi, RS232 and TCP/IP default
        /// handlers differ only in the final letter (w, r, e).
        /// </summary>
        private void DefaultBlueBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":
                    USBConnectAndSendCmd("Default", "&DEFAULT,b\r\n");
                    break;
                case "WIFI":
                    SocketConnectAndSendCmd("W", "Default", "&DEFAULT,b\r\n");
                    break;
                case "RS232":
                    SerialPortConnect("Default", "&DEFAULT,b\r\n");
                    break;
                case "Ethernet":
                    SocketConnectAndSendCmd("E", "Default", "&DEFAULT,b\r\n");
                    break;
            }
        }

        /// <summary>
        /// Bluetooth module detection sends "BT_REINIT" in "Test" mode, with the same trailing true
        /// as the WiFi check.
        /// </summary>
        private void TestBlueBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string actionName = L("ActionBluetoothModuleDetection", "蓝牙模块检测");
            ExecuteReadAction(actionName, delegate
            {
                switch (DeviceType)
                {
                    case "USB":
                        USBConnectAndSendCmd("Test", "&BT_REINIT,u\r\n", null, true);
                        break;
                    case "WIFI":
                        SocketConnectAndSendCmd("W", "Test", "&BT_REINIT,w\r\n", null, true);
                        break;
                    case "RS232":
                        SerialPortConnect("Test", "&BT_REINIT,r\r\n", null, true);
                        break;
                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "Test", "&BT_REINIT,e\r\n", null, true);
                        break;
                }
            });
        }

        /// <summary>
        /// Bluetooth MAC query. Unlike the WiFi MAC query, its command has no trailing ",0" field.
        /// </summary>
        private void QueryBTMacBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string actionName = L("ActionQueryBluetoothMac", "查询蓝牙 MAC");
            ExecuteReadAction(actionName, delegate
            {
                switch (DeviceType)
                {
                    case "USB":
                        USBConnectAndSendCmd("ReceiveString", "&BT_MAC,U\r\n");
                        break;
                    case "WIFI":
                        SocketConnectAndSendCmd("W", "ReceiveString", "&BT_MAC,W\r\n");
                        break;
                    case "RS232":
                        SerialPortConnect("ReceiveString", "&BT_MAC,R\r\n");
                        break;
                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "ReceiveString", "&BT_MAC,E\r\n");
                        break;
                }
            });
        }

        /// <summary>
        /// Reads RS232 settings through the shared "DV" request, told apart from the other reads
        /// only by deviceSetAndRead = "rs232".
        /// </summary>
        private void ReadRS232Btn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string actionName = L("ActionReadRs232Settings", "读取 RS232 设置");
            ExecuteReadAction(actionName, delegate
            {
                deviceSetAndRead = "rs232";
                switch (DeviceType)
                {
                    case "USB":
                        USBConnectAndSendCmd("DV", "&GET,DV,U,s\r\n", "&GET,DV,U,d\r\n");
                        break;
                    case "WIFI":
                        SocketConnectAndSendCmd("W", "DV", "&GET,DV,W,s\r\n", "&GET,DV,W,d\r\n");
                        break;
                    case "RS232":
                        SerialPortConnect("DV", "&GET,DV,R,s\r\n", "&GET,DV,R,d\r\n");
                        break;
                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "DV", "&GET,DV,E,s\r\n", "&GET,DV,E,d\r\n");
                        break;
                }
            });
        }

        /// <summary>
        /// CheckComboBoxEmpty over both RS232 panels gates the write. One unselected combo shows
        /// ColumnEmpty instead of sending.
        /// </summary>
        private void SetRS232Btn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string actionName = L("ActionWriteRs232Settings", "写入 RS232 设置");
            ExecuteDeviceAction(actionName, delegate
            {
                deviceSetAndRead = "rs232";
                bool isEmpty = CheckComboBoxEmpty(RS232PanelLeft, RS232PanelRight);
                if (!isEmpty)
                {
                    switch (DeviceType)
                    {
                        case "USB":
                            EnableOrDisableBtn(false);
                            USBConnectAndSendCmd("SetDevice");
                            break;
                        case "WIFI":
                            SocketConnectAndSendCmd("W", "SetDevice");
                            break;
                        case "RS232":
                            SerialPortConnect("SetDevice");
                            break;
                        case "Ethernet":
                            SocketConnectAndSendCmd("E", "SetDevice");
                            break;
                    }
                }
                else if (isEmpty)
                {
                    MessageBox.Show(base.FindResource("ColumnEmpty") as string);
                }
            });
        }

        private void DefaultRS232Btn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":
                    USBConnectAndSendCmd("Default", "&DEFAULT,r\r\n");
                    break;
                case "WIFI":
                    SocketConnectAndSendCmd("W", "Default", "&DEFAULT,r\r\n");
                    break;
                case "RS232":
                    SerialPortConnect("Default", "&DEFAULT,r\r\n");
                    break;
                case "Ethernet":
                    SocketConnectAndSendCmd("E", "Default", "&DEFAULT,r\r\n");
                    break;
            }
        }

        /// <summary>
        /// The DHCP IP query uses the two-part "IP" request. openPrinterWebBtn_Click sends the same
        /// request and then reads the address bytes from the reply buffer.
        /// </summary>
        private void SearchDHCPIPBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string actionName = L("ActionQueryDhcpIp", "查询 DHCP IP");
            ExecuteReadAction(actionName, delegate
            {
                switch (DeviceType)
                {
                    case "USB":
                        USBConnectAndSendCmd("IP", "&GET,IP,U,s\r\n", "&GET,IP,U,d\r\n");
                        break;
                    case "WIFI":
                        SocketConnectAndSendCmd("W", "IP", "&GET,IP,W,s\r\n", "&GET,IP,W,d\r\n");
                        break;
                    case "RS232":
                        SerialPortConnect("IP", "&GET,IP,R,s\r\n", "&GET,IP,R,d\r\n");
                        break;
                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "IP", "&GET,IP,E,s\r\n", "&GET,IP,E,d\r\n");
                        break;
                }
            });
        }

        /// <summary>
        /// TCP/IP read, told apart from the Bluetooth and RS232 reads only by deviceSetAndRead =
        /// "ethernet".
        /// </summary>
        private void ReadNetBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string actionName = L("ActionReadTcpIpSettings", "读取 TCP/IP 设置");
            ExecuteReadAction(actionName, delegate
            {
                deviceSetAndRead = "ethernet";
                switch (DeviceType)
                {
                    case "USB":
                        USBConnectAndSendCmd("DV", "&GET,DV,U,s\r\n", "&GET,DV,U,d\r\n");
                        break;
                    case "WIFI":
                        SocketConnectAndSendCmd("W", "DV", "&GET,DV,W,s\r\n", "&GET,DV,W,d\r\n");
                        break;
                    case "RS232":
                        SerialPortConnect("DV", "&GET,DV,R,s\r\n", "&GET,DV,R,d\r\n");
                        break;
                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "DV", "&GET,DV,E,s\r\n", "&GET,DV,E,d\r\n");
                        break;
                }
            });
        }

        /// <summary>
        /// CheckNetSettingTextBoxEmpty gates the TCP/IP write. As with RS232, only the USB path
        /// disables the buttons before sending.
        /// </summary>
        private void WriteNetBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string actionName = L("ActionWriteTcpIpSettings", "写入 TCP/IP 设置");
            ExecuteDeviceAction(actionName, delegate
            {
                deviceSetAndRead = "ethernet";
                bool isEmpty = CheckNetSettingTextBoxEmpty();
                if (!isEmpty)
                {
                    switch (DeviceType)
                    {
                        case "USB":
                            EnableOrDisableBtn(false);
                            USBConnectAndSendCmd("SetDevice");
                            break;
                        case "WIFI":
                            SocketConnectAndSendCmd("W", "SetDevice");
                            break;
                        case "RS232":
                            SerialPortConnect("SetDevice");
                            break;
                        case "Ethernet":
                            SocketConnectAndSendCmd("E", "SetDevice");
                            break;
                    }
                }
                else if (isEmpty)
                {
                    MessageBox.Show(base.FindResource("ColumnEmpty") as string);
                }
            });
        }

        private void DefaultNetSettingBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":
                    USBConnectAndSendCmd("Default", "&DEFAULT,e\r\n");
                    break;
                case "WIFI":
                    SocketConnectAndSendCmd("W", "Default", "&DEFAULT,e\r\n");
                    break;
                case "RS232":
                    SerialPortConnect("Default", "&DEFAULT,e\r\n");
                    break;
                case "Ethernet":
                    SocketConnectAndSendCmd("E", "Default", "&DEFAULT,e\r\n");
                    break;
            }
        }

        /// <summary>
        /// Reads the Ethernet MAC through a "&amp;TEST,READ" command rather than the MAC commands
        /// used for WiFi and Bluetooth.
        /// </summary>
        private void ReadMACAddressBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string actionName = L("ActionReadMacAddress", "读取 MAC 地址");
            ExecuteReadAction(actionName, delegate
            {
                switch (DeviceType)
                {
                    case "USB":
                        USBConnectAndSendCmd("ReceiveString", "&TEST,READ,U,ETH_MAC\r\n");
                        break;
                    case "RS232":
                        SerialPortConnect("ReceiveString", "&TEST,READ,R,ETH_MAC\r\n");
                        break;
                    case "WIFI":
                        SocketConnectAndSendCmd("W", "ReceiveString", "&TEST,READ,W,ETH_MAC\r\n");
                        break;
                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "ReceiveString", "&TEST,READ,E,ETH_MAC\r\n");
                        break;
                }
            });
        }
        /// <summary>
        /// Always goes through USBConnectAndSendCmd, whatever DeviceType is selected.
        /// </summary>
        private void SetMacAddressBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string actionName = L("ActionWriteMacAddress", "写入 MAC 地址");
            ExecuteDeviceAction(actionName, delegate
            {
                USBConnectAndSendCmd("SetMac");
            });
        }
        private void openPrinterWebBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            IsEnqueryIPWindowVisible = false;
            string uri = "http://";

            switch (DeviceType)
            {
                case "USB":
                    USBConnectAndSendCmd("IP", "&GET,IP,U,s\r\n", "&GET,IP,U,d\r\n");
                    uri = uri + USBConnect.mRecevieData[3].ToString() + "." + USBConnect.mRecevieData[4].ToString() + "." + USBConnect.mRecevieData[5].ToString() + "." + USBConnect.mRecevieData[6].ToString();
                    break;
                case "WIFI":
                    SocketConnectAndSendCmd("W", "IP", "&GET,IP,W,s\r\n", "&GET,IP,W,d\r\n");
                    uri = uri + SocketConnect.mRecevieData[3].ToString() + "." + SocketConnect.mRecevieData[4].ToString() + "." + SocketConnect.mRecevieData[5].ToString() + "." + SocketConnect.mRecevieData[6].ToString();
                    break;
                case "RS232":
                    SerialPortConnect("IP", "&GET,IP,R,s\r\n", "&GET,IP,R,d\r\n");
                    uri = uri + RS232Connect.mRecevieData[3].ToString() + "." + RS232Connect.mRecevieData[4].ToString() + "." + RS232Connect.mRecevieData[5].ToString() + "." + RS232Connect.mRecevieData[6].ToString();
                    break;
                case "Ethernet":
                    SocketConnectAndSendCmd("E", "IP", "&GET,IP,E,s\r\n", "&GET,IP,E,d\r\n");
                    uri = uri + SocketConnect.mRecevieData[3].ToString() + "." + SocketConnect.mRecevieData[4].ToString() + "." + SocketConnect.mRecevieData[5].ToString() + "." + SocketConnect.mRecevieData[6].ToString();
                    break;
            }

            IsEnqueryIPWindowVisible = true;
            Process.Start(new ProcessStartInfo(uri));
        }

        /// <summary>
        /// Loads a .settings file into the general, system and sensor panels and enables the
        /// matching write buttons.
        /// </summary>
        private void LoadFileBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // A PrinterDPI of 0 triggers sendPICMD before the file dialog opens.
            if(UnitChange.PrinterDPI == 0)
            {
                sendPICMD();
            }

            IFormatter formatter = new BinaryFormatter();
            // The binder limits deserialization to the types SettingsFileBinder allows. Any other
            // type makes Deserialize throw SerializationException, which is reported below as
            // ErrorFormat.
            formatter.Binder = new SettingsFileBinder();
            try
            {
                OpenFileDialog fileDlg = new OpenFileDialog
                {
                    Title = "Select Setting File",
                    Filter = "Setting Files (*.settings)|*.settings",

                    DefaultExt = ".settings",
                    CheckFileExists = true,
                    CheckPathExists = true,
                    Multiselect = false
                };

                bool? result = fileDlg.ShowDialog();
                if (result == true)
                {
                    using (Stream stream = new FileStream(fileDlg.FileName,
                                   FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        // A zero-length file gets GNSYSSRSettingEmpty instead of a deserialization
                        // attempt.
                        if (stream.Length > 0)
                        {
                            // If the stream's root object is a different allowed type, this cast
                            // throws InvalidCastException, which is caught below.
                            GenricSystemSensorSettings data = (GenricSystemSensorSettings)formatter.Deserialize(stream);

                            // Non-zero Speed and Density together mark the file as holding general
                            // settings. In that case the unit combo is set to index 0 before
                            // LoadGNSYSSRsettings and to index 1 after it.
                            if ((data.Speed != 0) && (data.Density != 0))
                            {
                                UnitCom.SelectedIndex = 0;
                            }

                            ComboBox comboboxdummy = new ComboBox();
                            if ((data.Speed != 0) && (data.Density != 0))
                            {
                                comboboxdummy.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(UnitCom_SelectionChanged);
                            }
                            

                            // The file is closed before the panels are filled. The using block's
                            // later Dispose on the already-closed stream has nothing more to
                            // release.
                            stream.Close();

                            LoadGNSYSSRsettings(data);

                            if ((data.Speed != 0) && (data.Density != 0))
                            {
                                UnitCom.SelectedIndex = 1;
                                comboboxdummy.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(UnitCom_SelectionChanged);
                            }

                            if ((data.Speed != 0) && (data.Density != 0))
                            {
                                isReadGNData = true;
                                isEnabledLengthColumn();
                            }

                            // isReadGNData is not cleared in this handler, so a value set earlier
                            // enables WriteGNBtn even when this file has no general settings. The
                            // same holds for isReadSensorSetting and SetSensorBtn.
                            if (isReadGNData)
                            {
                                WriteGNBtn.IsEnabled = true;
                            }

                            // A -1 in a system or sensor field marks that value as absent. Any
                            // single field other than -1 is enough to enable the matching write
                            // button.
                            if (data.AutoEmulate != -1 || data.CodePage != -1 || data.PrinterLanguage != -1 || data.CharBits != -1)
                            {
                                SetSysBtn.IsEnabled = true;
                            }

                            if (data.Ref_SensorLevel != -1 || data.See_SensorLevel != -1)
                            {
                                isReadSensorSetting = true;
                            }

                            if (isReadSensorSetting)
                            {
                                SetSensorBtn.IsEnabled = true;
                            }
                        }
                        else
                        {
                            MessageBox.Show(base.FindResource("GNSYSSRSettingEmpty") as string);
                        }
                    }
                }
            }
            catch (FileNotFoundException)
            {
                MessageBox.Show(base.FindResource("NotFoundSettingFile") as string);
            }
            catch (Exception ex) when (ex is SerializationException || ex is InvalidCastException)
            {
                MessageBox.Show(base.FindResource("ErrorFormat") as string);
            }
        }

        /// <summary>
        /// Resolves each type named in the stream and refuses anything outside a small allowed set
        /// before BinaryFormatter creates it.
        /// </summary>
        private sealed class SettingsFileBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // With throwOnError false, an unresolvable name returns null. It then takes the
                // same rejection path as a disallowed type.
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !IsAllowedType(type))
                {
                    throw new SerializationException("Unexpected type in setting file: " + typeName);
                }
                return type;
            }

            /// <summary>
            /// Checks types recursively. Arrays are judged by their element type, and generics are
            /// allowed only as List&lt;&gt; or Nullable&lt;&gt; with every argument allowed. Also
            /// allowed are types in GenricSystemSensorSettings' own assembly and namespace,
            /// primitives, enums, string, decimal and DateTime. For example, int[][] passes via
            /// int[] and then int, List&lt;string&gt; passes, and Dictionary&lt;string,int&gt;
            /// fails on its definition.
            /// </summary>
            private static bool IsAllowedType(Type type)
            {
                if (type.IsArray)
                {
                    return IsAllowedType(type.GetElementType());
                }

                if (type.IsGenericType)
                {
                    Type definition = type.GetGenericTypeDefinition();
                    return (definition == typeof(List<>) || definition == typeof(Nullable<>)) && type.GetGenericArguments().All(IsAllowedType);
                }

                if (type.Assembly == typeof(GenricSystemSensorSettings).Assembly && type.Namespace == typeof(GenricSystemSensorSettings).Namespace)
                {
                    return true;
                }

                return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime);
            }
        }

        /// <summary>
        /// Saves the general, system and sensor settings to a timestamped .settings file when at
        /// least one group is completely filled.
        /// </summary>
        private void SaveFileBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            bool gnTextEmpty = CheckTextBoxEmpty(GNPanelLeft, GNPanelRight);
            bool gnComboEmpty = CheckComboBoxEmpty(GNPanelLeft, GNPanelRight);

            bool gnEmpty = false;

            bool sysEmpty = false;
            bool sensorEmpty = false;

            // The general group counts as empty if any text box or any combo in its two panels is
            // empty.
            if (gnTextEmpty || gnComboEmpty)
            {
                gnEmpty = true;
            }

            if (AutoEmulateCom.SelectedIndex == -1 || CodePageCom.SelectedIndex == -1 || LcdLanCom.SelectedIndex == -1 || CharBitCom.SelectedIndex == -1)
            {
                sysEmpty = true;
            }

            if (AutoSeeLevelCom.SelectedIndex == -1 || AutoRefLevelCom.SelectedIndex == -1)
            {
                sensorEmpty = true;
            }

            // The file is written unless all three groups are empty, so a single complete group is
            // enough. The else-if condition is the exact negation, so one of the two branches
            // always runs.
            if (!gnEmpty || !sysEmpty || !sensorEmpty)
            {
                IFormatter formatter = new BinaryFormatter();
                // The relative name puts the file in the process's current directory. It is built
                // from the local time as year, month, day, underscore, hours, minutes and seconds.
                // FileMode.Create overwrites a file saved within the same second.
                Stream stream = new FileStream(string.Format("{0:yyyyMMdd_HHmmss}_SettingFile.settings", DateTime.Now), FileMode.Create, FileAccess.Write, FileShare.None);
                formatter.Serialize(stream, SaveGNSYSSRsettings());
                stream.Close();
            }
            else if (gnEmpty && sysEmpty && sensorEmpty)
            {
                MessageBox.Show(base.FindResource("ColumnEmpty") as string);
            }
        }

        /// <summary>
        /// Sends the text of CommandContentTxt as a raw command in "Default" mode, with CR LF
        /// appended.
        /// </summary>
        private void SendCommandBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string command = CommandContentTxt.Text + "\r\n";

            // The check runs after the command is built, so an empty box is rejected even though
            // the command would then be only CR LF.
            if(CommandContentTxt.Text == "")
            {
                MessageBox.Show(base.FindResource("CommandEmpty") as string);
                return;
            }

            switch (DeviceType)
            {
                case "USB":
                    USBConnectAndSendCmd("Default", command);
                    break;
                case "WIFI":
                    SocketConnectAndSendCmd("W", "Default", command);
                    break;
                case "RS232":
                    SerialPortConnect("Default", command);
                    break;
                case "Ethernet":
                    SocketConnectAndSendCmd("E", "Default", command);
                    break;
            }
        }
        /// <summary>
        /// Reads a chosen file whole into binData, optionally converts its text to another code
        /// page, then sends binData in "File" mode.
        /// </summary>
        private void SendFileBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new OpenFileDialog();

            if (openFileDialog.ShowDialog() == true)
            {
                FileStream stream = new FileStream(openFileDialog.FileName, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(stream);
                // Convert.ToInt32 throws OverflowException for a file longer than int.MaxValue
                // bytes.
                binData = br.ReadBytes(Convert.ToInt32(stream.Length));

                string TheString = "";

                Encoding cp860 = Encoding.GetEncoding(860);
                Encoding cpBig5 = Encoding.GetEncoding("big5");
                Encoding cpGB2312 = Encoding.GetEncoding("gb2312");
                Encoding cp863 = Encoding.GetEncoding(863);

                // OriginalEncodingCom indices 0 to 7 choose the decoding: ASCII, UTF-8, UTF-16
                // big-endian, UTF-16 little-endian, code page 860, Big5, GB2312 or code page 863.
                // With no selection, TheString stays empty.
                if (OriginalEncodingCom.SelectedIndex == 0)
                {
                    TheString = Encoding.ASCII.GetString(binData);
                }
                else if (OriginalEncodingCom.SelectedIndex == 1)
                {
                    TheString = Encoding.UTF8.GetString(binData);
                }
                else if (OriginalEncodingCom.SelectedIndex == 2)
                {
                    TheString = Encoding.BigEndianUnicode.GetString(binData);
                }
                else if (OriginalEncodingCom.SelectedIndex == 3)
                {
                    TheString = Encoding.Unicode.GetString(binData);
                }
                else if (OriginalEncodingCom.SelectedIndex == 4)
                {
                    TheString = cp860.GetString(binData);
                }
                else if (OriginalEncodingCom.SelectedIndex == 5)
                {
                    TheString = cpBig5.GetString(binData);
                }
                else if (OriginalEncodingCom.SelectedIndex == 6)
                {
                    TheString = cpGB2312.GetString(binData);
                }
                else if (OriginalEncodingCom.SelectedIndex == 7)
                {
                    TheString = cp863.GetString(binData);
                }

                // CommandEncodeingCom indices 1 to 4 re-encode to 860, Big5, GB2312 or 863. The
                // step is skipped when the source already uses that encoding (original index 4, 5,
                // 6 or 7), so such files are sent byte for byte, and index 0 also keeps the
                // original bytes. For example, a UTF-8 file with target index 2 is rewritten as
                // Big5, and characters Big5 cannot encode become '?'.
                if (CommandEncodeingCom.SelectedIndex == 1 && OriginalEncodingCom.SelectedIndex != 4)
                {
                    binData = new byte[0];
                    binData = Encoding.GetEncoding(860).GetBytes(TheString);
                }
                else if (CommandEncodeingCom.SelectedIndex == 2 && OriginalEncodingCom.SelectedIndex != 5)
                {
                    binData = new byte[0];
                    binData = Encoding.GetEncoding("big5").GetBytes(TheString);
                }
                else if (CommandEncodeingCom.SelectedIndex == 3 && OriginalEncodingCom.SelectedIndex != 6)
                {
                    binData = new byte[0];
                    binData = Encoding.GetEncoding("gb2312").GetBytes(TheString);
                }
                else if (CommandEncodeingCom.SelectedIndex == 4 && OriginalEncodingCom.SelectedIndex != 7)
                {
                    binData = new byte[0];
                    binData = Encoding.GetEncoding(863).GetBytes(TheString);
                }

                // The file stays open until after any conversion. binData already holds its own
                // byte array, so closing the stream does not change what is sent.
                stream.Close();
                br.Close();

                switch (DeviceType)
                {
                    case "USB":
                        USBConnectAndSendCmd("File");
                        break;
                    case "WIFI":
                        SocketConnectAndSendCmd("W", "File");
                        break;
                    case "RS232":
                        SerialPortConnect("File");
                        break;
                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "File");
                        break;
                }
            }
        }

        /// <summary>
        /// Loads a file for later upload. It rejects paths that isFileNameContainCN flags, reads
        /// the bytes into binData, shows the file name and size, and enables UploadFileBtn.
        /// </summary>
        private void SelectFileBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new OpenFileDialog();
            string FileName;


            if (openFileDialog.ShowDialog() == true)
            {
                FileName = openFileDialog.FileName;

                if (isFileNameContainCN(FileName))
                {
                    MessageBox.Show(base.FindResource("PathContainCN") as string);
                    return;
                }

                FileStream stream = new FileStream(FileName, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(stream);
                binData = br.ReadBytes(Convert.ToInt32(stream.Length));

                stream.Close();
                br.Close();

                FileNameTxt.Text = System.IO.Path.GetFileName(openFileDialog.FileName);
                // The size is read again from disk and suffixed with "(Byte)", so a 1024-byte file
                // shows "1024(Byte)".
                FileSizeTxt.Text = new System.IO.FileInfo(openFileDialog.FileName).Length.ToString() + "(Byte)";

                if (FileNameTxt.Text != null && FileSizeTxt.Text != null)
                {
                    UploadFileBtn.IsEnabled = true;
                }
            }
        }
    }
}
