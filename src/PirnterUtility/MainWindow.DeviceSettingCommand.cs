/*
 * Turns the window's current settings into the byte commands sent to the printer, and shows two
 * kinds of printer reply on screen. For a device-setting command, the values on the form are
 * copied into the shared CIFS struct. That struct is then turned into raw bytes by StructToBytes,
 * cut or padded to the size the device expects, and framed as an "&SET,DV" line. A file upload
 * uses the same framing around the file bytes already held in binData. The two reply handlers
 * split a file-list reply into list rows, and turn two status bytes into eight SNMP status labels.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using System.Linq;
using InTheHand.Net;
using InTheHand.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using PirnterUtility.Struct;
using PirnterUtility.Tool;
using static PirnterUtility.Struct.CommInterfaceSetting;
using static PirnterUtility.Struct.GenericSettings;
using static PirnterUtility.Struct.SystemSettings;
using static PirnterUtility.Struct.PrinterSettings;
using static PirnterUtility.Struct.RFIDSettings;
using static PirnterUtility.Struct.RFIDModuleSettings;
using static PirnterUtility.Struct.SensorSettings;


namespace PirnterUtility
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Builds the "&amp;SET,DV" command for the interface named by deviceSetAndRead. It writes
        /// the form values into CIFS first, so the bytes sent reflect the form. The result is also
        /// stored in the DeviceData field.
        /// </summary>
        byte[] ConvertDeviceColumntoArray(String Interface)
        {
            if (deviceSetAndRead == "ethernet")    //
            {
                // Fields are copied only if this address is already set in CIFS. Otherwise CIFS is
                // sent as it is. ulReInitialDevice 1 asks the Ethernet side to reset.
                if (CIFS.ausEthernet_IP != null)
                {
                    CIFS.ausEthernet_IP = ConvertTool.StringToHexToByteArray(NetIPTxt.Text + ".0.0.0.0");
                    CIFS.ausEthernet_NetMask = ConvertTool.StringToHexToByteArray(NetMaskTxt.Text + ".0.0.0.0");
                    CIFS.ausEthernet_Gateway = ConvertTool.StringToHexToByteArray(NetGatewayTxt.Text + ".0.0.0.0");
                    // ushort.Parse throws on an empty or non-numeric value, or on one above 65535,
                    // and that stops the whole command.
                    CIFS.umEthernet_DHCP_timeout =  ushort.Parse(DHCPTimeoutTxt.Text);
                    CIFS.umEthernet_PortNum = ushort.Parse(NetPortNoTxt.Text);
                    CIFS.assNETName = NetPrinterNameTxt.Text;

                    // Index 0 clears the DHCP flag and index 1 sets it; any other index leaves the
                    // old value in place.
                    if (NetIPModeCome.SelectedIndex == 0)
                    {
                        CIFS.umEthernet_EnDHCP = 0;
                    }
                    else if (NetIPModeCome.SelectedIndex == 1)
                    {
                        CIFS.umEthernet_EnDHCP = 1;
                    }
                    
                    //重设设备
                    CIFS.ulReInitialDevice = 1;
                }
            }
            else if (deviceSetAndRead == "rs232")
            {
                // A baud rate of 0 means the RS-232 fields have not been filled in, so the block
                // is skipped. Here the reset code is 8.
                if (CIFS.ulRS232_BaudRate != 0)
                {
                    // This works only if each item's ToString() is a plain number.
                    CIFS.ulRS232_BaudRate = uint.Parse(BaudRateCom.SelectedItem.ToString());
                    
                    // Data bits and stop bits are mapped from the list position (0→7 or 1, 1→8 or
                    // 2). Other positions keep the previous value.
                    if (DatabitsCom.SelectedIndex == 0)
                    {
                        CIFS.umRS232_DataBits = 7;
                    }
                    else if (DatabitsCom.SelectedIndex == 1)
                    {
                        CIFS.umRS232_DataBits = 8;
                    }

                    // Parity and flow control are sent as the raw list index, so the order of the
                    // combo items must match the device's codes.
                    CIFS.umRS232_Parity = (ushort)(ParityCom.SelectedIndex);

                    if (StopBitsCom.SelectedIndex == 0)
                    {
                        CIFS.umRS232_StopBits = 1;
                    }
                    else if (StopBitsCom.SelectedIndex == 1)
                    {
                        CIFS.umRS232_StopBits = 2;
                    }

                    CIFS.umRS232_FlowCtrl = (ushort)FlowControlCom.SelectedIndex;

                    //重设设备
                    CIFS.ulReInitialDevice = 8;
                }
            }
            else if (deviceSetAndRead == "wifi")
            {
                // Wi-Fi fields are copied only if the Wi-Fi IP is set. Here the reset code is 2.
                if (CIFS.ausWifi_IP != null)
                {
                    CIFS.ausWifi_IP = ConvertTool.StringToHexToByteArray(IPTxt.Text + ".0.0.0.0");
                    CIFS.ausWifi_Gateway = ConvertTool.StringToHexToByteArray(GatewayTxt.Text + ".0.0.0.0");
                    CIFS.ausWifi_NetMask = ConvertTool.StringToHexToByteArray(MaskTxt.Text + ".0.0.0.0");
                    // The port comes from the AP box in AP mode (index 0) and from the STA box
                    // otherwise.
                    if (WifiModeCome.SelectedIndex == 0)//AP模式
                    {
                        CIFS.umWifi_PortNum = ushort.Parse(APPortNoTxt.Text);
                    }
                    else//STA模式
                    {
                        CIFS.umWifi_PortNum = ushort.Parse(PortNoTxt.Text);
                    }
                    CIFS.assNETName = PrinterNameTxt.Text;

                    // The DHCP flag and the Wi-Fi mode are the raw list indexes.
                    CIFS.umWifi_EnDHCP = (ushort)IPModeCome.SelectedIndex;

                    CIFS.usWifi_Mode = Convert.ToByte(WifiModeCome.SelectedIndex);
                    // Auth list positions 0/1/2 map to device codes 0/2/3. Any other position
                    // leaves usWifi_AuthMode unchanged.
                    if (AuthCom.SelectedIndex == 1)
                    {
                        CIFS.usWifi_AuthMode = Convert.ToByte(2);
                    }
                    else if (AuthCom.SelectedIndex == 2)
                    {
                        CIFS.usWifi_AuthMode = Convert.ToByte(3);
                    }
                    else if (AuthCom.SelectedIndex == 0)
                    {
                        CIFS.usWifi_AuthMode = Convert.ToByte(0);
                    }

                    // Encryption list positions 0/1/2 map to device codes 0/3/4, with the same
                    // fallback.
                    if (EncrypCom.SelectedIndex == 0)
                    {
                        CIFS.usWifi_EncryptAlgorithm = Convert.ToByte(0);
                    }
                    else if (EncrypCom.SelectedIndex == 1)
                    {
                        CIFS.usWifi_EncryptAlgorithm = Convert.ToByte(3);
                    }
                    else if (EncrypCom.SelectedIndex == 2)
                    {
                        CIFS.usWifi_EncryptAlgorithm = Convert.ToByte(4);
                    }
                    
                    CIFS.assWifi_AP_Name = APNameTxt.Text;
                    CIFS.assAPSSID = APSSIDTxt.Text;
                    CIFS.assPassword = PwdTxt.Password;

                    // The firewall address is written only for devices flagged as supporting it.
                    // Other devices keep whatever CIFS already holds.
                    if (_currentDeviceSupportsWifiFirewall)
                    {
                        CIFS.ausWifi_Firewall = ConvertTool.StringToHexToByteArray(FirewallIPTxt.Text + ".0.0.0.0");
                    }

                    //重设设备
                    CIFS.ulReInitialDevice = 2;
                }
            }
            else if (deviceSetAndRead == "bluetooth")
            {
                // Bluetooth fields are copied only if a device name is set. Here the reset code is
                // 4.
                if (CIFS.ausBTDeviceName != null)
                {
                    int len = BluePinTxt.Text.Length;
                    CIFS.ausBTDeviceName = BlueNameTxt.Text;
                    String s = BluePinTxt.Text;
                    // The PIN goes into a fixed 8-byte array, so a shorter PIN is padded with
                    // zeros. The loop runs over the character count, so a PIN longer than 8
                    // characters throws IndexOutOfRangeException.
                    byte[] b = new byte[8];
                    for (int i = 0; i < len; i++)
                    {
                        b[i] = System.Text.Encoding.Default.GetBytes(s)[i];
                    }
                    CIFS.ausBTPincode = b;

                    //重设设备
                    CIFS.ulReInitialDevice = 4;
                }
            }
            else if (deviceSetAndRead == "TID")
            {
                // This branch sets only the gap detection type. It has no guard and no reset code.
                CIFS.usGapDetType = Convert.ToByte(GapDetTypeCom.SelectedIndex);
            }

            // Returns the marshalled bytes of whichever struct DEVICE_SETTING selects in
            // StructToBytes.
            byte[] temp = StructToBytes(DEVICE_SETTING);

            // A device that reported a payload at least as large as the firewall layout gets the
            // firewall size. Any other device gets the legacy size.
            int payloadLength = _currentDeviceSettingPayloadLength >= DEVICE_SETTING_FIREWALL_SIZE
                ? DEVICE_SETTING_FIREWALL_SIZE
                : DEVICE_SETTING_LEGACY_SIZE;
            DeviceData = new byte[payloadLength];
            // The copy length is the smaller of the two sizes. A longer struct is cut off, and a
            // shorter one leaves zero bytes at the end.
            Array.Copy(temp, 0, DeviceData, 0, Math.Min(temp.Length, DeviceData.Length));
            int DataLen = DeviceData.Length;

            // DataLen is the payload size before the two zero bytes below are added. For example,
            // a payload of 100 bytes on "USB" gives the header "&SET,DV,USB,100,".
            string cmd1 = "&SET,DV," + Interface + "," + DataLen.ToString() + ",";

            byte[] cmd1Byte;    //转换成byte数组指令
            cmd1Byte = System.Text.Encoding.Default.GetBytes(cmd1);

            byte[] cmdEnd = System.Text.Encoding.Default.GetBytes("\r\n");     //回车

            List<byte> cmdByteList = new List<byte>();

            //依次添加数据进入List
            for (int i = 0; i < cmd1Byte.Length; i++)
            {
                cmdByteList.Add(cmd1Byte[i]);
            }

            for (int i = 0; i < DeviceData.Length; i++)
            {
                cmdByteList.Add(DeviceData[i]);
            }

            //需求变更，修改至倒数5、6位为0.
            cmdByteList.Insert(cmdByteList.Count - 4, 0x00);
            // Together with the previous Insert, this places two zeros before the last four bytes.
            // Take a list of N bytes: the first zero goes to N-4, and the second goes to (N+1)-4 =
            // N-3. The zeros become the 6th and 5th bytes from the end. This assumes the list
            // holds at least four bytes.
            cmdByteList.Insert(cmdByteList.Count - 4, 0x00);

            //添加回车
            for (int i = 0; i < cmdEnd.Length; i++)
            {
                cmdByteList.Add(cmdEnd[i]);
            }

            //List转Array
            DeviceData = cmdByteList.ToArray();

            // The framed command is header, payload, the two zeros, then CR LF.
            return DeviceData;
        }

        /// <summary>
        /// Marshals one of the settings structs into a new byte array, chosen by a number from 0 to
        /// 6 (CIFS, GNS, SYS, PIS, RFID, RFM, SNS). The size comes from the struct type's
        /// marshalled layout, not from any wire length.
        /// </summary>
        public byte[] StructToBytes(int sendStructType)
        {
            int size = 0;
            // A number outside 0–6 leaves size at 0, so the method returns an empty array.
            switch (sendStructType)
            {
                case 0:
                    size = Marshal.SizeOf(typeof(DEVICE_SETTING));
                    break;

                case 1:
                    size = Marshal.SizeOf(typeof(GN_SETTING));
                    break;

                case 2:
                    size = Marshal.SizeOf(typeof(SY_SETTING));
                    break;

                case 3:
                    size = Marshal.SizeOf(typeof(PI_SETTING));
                    break;

                case 4:
                    size = Marshal.SizeOf(typeof(RFID_SETTING));
                    break;

                case 5:
                    size = Marshal.SizeOf(typeof(RFIDModule_SETTING));
                    break;

                case 6:
                    size = Marshal.SizeOf(typeof(Sensor_SETTING));
                    break;
            }

            byte[] bytes = new byte[size];
            // The struct is written into unmanaged memory and copied out. The finally block frees
            // that memory even if marshalling throws.
            IntPtr structPtr = Marshal.AllocHGlobal(size);
            try
            {
                switch (sendStructType)
                {
                    case 0:
                        Marshal.StructureToPtr(CIFS, structPtr, true);
                        Marshal.Copy(structPtr, bytes, 0, size);
                        break;

                    case 1:
                        Marshal.StructureToPtr(GNS, structPtr, true);
                        Marshal.Copy(structPtr, bytes, 0, size);
                        break;

                    case 2:
                        Marshal.StructureToPtr(SYS, structPtr, true);
                        Marshal.Copy(structPtr, bytes, 0, size);
                        break;

                    case 3:
                        Marshal.StructureToPtr(PIS, structPtr, true);
                        Marshal.Copy(structPtr, bytes, 0, size);
                        break;

                    case 4:
                        Marshal.StructureToPtr(RFID, structPtr, true);
                        Marshal.Copy(structPtr, bytes, 0, size);
                        break;

                    case 5:
                        Marshal.StructureToPtr(RFM, structPtr, true);
                        Marshal.Copy(structPtr, bytes, 0, size);
                        break;

                    case 6:
                        Marshal.StructureToPtr(SNS, structPtr, true);
                        Marshal.Copy(structPtr, bytes, 0, size);
                        break;
                }

                return bytes;
            }
            finally
            {
                Marshal.FreeHGlobal(structPtr);
            }
        }

        /// <summary>
        /// Returns true as soon as any character falls in the range 0x4E00–0x9FBB. An empty name
        /// returns false.
        /// </summary>
        bool isFileNameContainCN(string fName)
        {
            bool hasChinese = false;
            char[] FileNameArr = fName.ToCharArray();

            for (int i = 0; i < FileNameArr.Length; i++)
            {
                if (FileNameArr[i] >= 0x4E00 && FileNameArr[i] <= 0x9FBB)//检测是否具备中文字符
                {
                    hasChinese = true;
                    break;
                }
                hasChinese = false;
            }
            return hasChinese;
        }

        /// <param name="Interface">USB或网口</param>
        byte[] ConvertUploadFiletoArray(string Interface)
        {
            string FileName = FileNameTxt.Text;//文件名
            // Every non-digit is removed before parsing, so "1,024 KB" becomes 1024. Text with no
            // digits makes Int32.Parse throw.
            int FileSize = Int32.Parse(Regex.Replace(FileSizeTxt.Text, @"[^0-9]", ""));//文件内容上传大小，从setting拿在转换
            string Memory = null;//存储区域

            // Storage indexes 0/1/2 give "r"/"f"/"e". Any other index leaves Memory null, and the
            // string concatenation turns that into an empty field.
            int memory = MemoryCom.SelectedIndex;
            switch (memory)
            {
                case 0:
                    Memory = "r";
                    break;
                case 1:
                    Memory = "f";
                    break;
                case 2:
                    Memory = "e";
                    break;
                default:
                    break;
            }

            // The size in the header comes from FileSizeTxt, not from binData.Length, so the two
            // must match for the device to read the right amount.
            String cmd1 = "&FILEUPLOAD," + Interface + "," + Memory + "," + FileSize + "," + FileName + ",";

            byte[] cmd1Byte = System.Text.Encoding.Default.GetBytes(cmd1);    //转换成byte数组指令

            byte[] cmdEnd = System.Text.Encoding.Default.GetBytes("\r\n");     //回车

            List<byte> cmdByteList = new List<byte>();

            //依次添加数据进入List
            for (int i = 0; i < cmd1Byte.Length; i++)
            {
                cmdByteList.Add(cmd1Byte[i]);
            }

            // The raw file content in binData follows the header unchanged, and CR LF ends the
            // command.
            for (int i = 0; i < binData.Length; i++)
            {
                cmdByteList.Add(binData[i]);
            }

            //添加回车
            for (int i = 0; i < cmdEnd.Length; i++)
            {
                cmdByteList.Add(cmdEnd[i]);
            }
            return cmdByteList.ToArray();
        }


        /// <summary>
        /// Set File List Data In.
        /// </summary>
        void SETFileListData(byte[] buffer, int addFBLen)
        {
            InitializeComponent();
            // A fresh list replaces the old one, and the ListView is unbound before it is filled
            // again.
            items = new List<FileListItems>();
            lvUsers1.ItemsSource = null;// 先清空listView

            string lineText = null;
            // Convert.ToChar(byte) maps each byte to the character with the same code. Multi-byte
            // names therefore show as separate characters, not decoded text.
            for (int d = addFBLen; d < buffer.Length; d++)
            {
                lineText += Convert.ToChar(buffer[d]).ToString();
            }
            // "FB:1\r\n" anywhere in the reply means there are no files, so a single placeholder
            // row is shown.
            if (lineText.Contains("FB:1\r\n"))
            {
                items.Add(new FileListItems { ItemName = this.FindResource("FileListNoData") as String });
                lvUsers1.ItemsSource = items;
                return;
            }

            lineText = null;
            // Second pass: bytes are collected until a CR LF follows, and each run of bytes
            // becomes one row. For example, "FB:a.txt\r\nb.prn\r\n" gives "a.txt" and "b.prn".
            for (int m = addFBLen; m < buffer.Length; m++)
            {
                // When the collected text is exactly "FB:", it is dropped, so the reply prefix
                // does not end up in the first row.
                if (lineText == "FB:")
                {
                    lineText = null;
                }

                lineText += Convert.ToChar(buffer[m]).ToString();
                // This limit keeps m+2 inside the buffer. A line that ends in the last two bytes
                // without CR LF is never added as a row.
                if (m < buffer.Length - 2)
                {
                    if (buffer[m + 1] == 0x0D && buffer[m + 2] == 0x0A)
                    {
                        items.Add(new FileListItems { ItemName = lineText });
                        lineText = null;
                        // Skips the CR LF pair, and the loop's own increment then moves to the
                        // next line.
                        m = m + 2;
                    }
                }
            }

            if (items != null)
            {
                lvUsers1.ItemsSource = items;
                // Any text left after the last CR LF is passed to FileContentTxt on the UI
                // dispatcher.
                this.Dispatcher.Invoke(DispatcherPriority.Background, new ReceiveMessageUIUpdateDelegate(ReceiveMessageUIUpdate), FileContentTxt, lineText);
                lineText = null;
            }
        }

        /// <summary>
        /// Reads two status bytes. The first is at offset 0 (or 3) and the second at offset 4 (or
        /// 7). Bit n of each is paired into one status for label_Snmp n. The buffer must reach the
        /// second offset.
        /// </summary>
        void SNMPStatusDisplay(byte[] buffer)
        {
            int bit0;
            int bit1;
            int pV = 0, pV2 = 4;//pV作为读第一行FB起始下标控制，pV2作为读第二行FB起始下标控制            

            string status = "";
            // When the buffer starts with the ASCII "FB:" prefix, both offsets move past it by
            // three bytes.
            if (buffer[0x00] == 0x46 && buffer[0x01] == 0x42 && buffer[0x02] == 0x3A)
            {
                pV = pV + 3;
                pV2 = pV2 + 3;
            }
            // For example, a first byte of 0x05 and a second byte of 0x01 give these pairs: bit0
            // (1,1), bit1 (0,0), bit2 (1,0).
            bit0 = GetBitValue(buffer[pV], 0);
            bit1 = GetBitValue(buffer[pV2], 0);
            status = ReadSnmpStatusString(bit0, bit1);
            label_Snmp0.Content = status;

            bit0 = GetBitValue(buffer[pV], 1);
            bit1 = GetBitValue(buffer[pV2], 1);
            status = ReadSnmpStatusString(bit0, bit1);
            label_Snmp1.Content = status;

            bit0 = GetBitValue(buffer[pV], 2);
            bit1 = GetBitValue(buffer[pV2], 2);
            status = ReadSnmpStatusString(bit0, bit1);
            label_Snmp2.Content = status;

            bit0 = GetBitValue(buffer[pV], 3);
            bit1 = GetBitValue(buffer[pV2], 3);
            status = ReadSnmpStatusString(bit0, bit1);
            label_Snmp3.Content = status;

            bit0 = GetBitValue(buffer[pV], 4);
            bit1 = GetBitValue(buffer[pV2], 4);
            status = ReadSnmpStatusString(bit0, bit1);
            label_Snmp4.Content = status;

            bit0 = GetBitValue(buffer[pV], 5);
            bit1 = GetBitValue(buffer[pV2], 5);
            status = ReadSnmpStatusString(bit0, bit1);
            label_Snmp5.Content = status;

            bit0 = GetBitValue(buffer[pV], 6);
            bit1 = GetBitValue(buffer[pV2], 6);
            status = ReadSnmpStatusString(bit0, bit1);
            label_Snmp6.Content = status;

            bit0 = GetBitValue(buffer[pV], 7);
            bit1 = GetBitValue(buffer[pV2], 7);
            status = ReadSnmpStatusString(bit0, bit1);
            label_Snmp7.Content = status;

            // Shows the "LoadOK" message once all eight labels are updated.
            this.Dispatcher.Invoke(DispatcherPriority.Background, new MessageBoxUIUpdateDelegate(MessageBoxUIUpdate), this.FindResource("LoadOK") as String);
        }

    }
}
