/*
 * Translates printer settings between the device's text and binary replies and the window's
 * controls, and builds the SNMP commands the window sends. The GPIO helpers map combo-box indexes
 * to and from the keywords the printer uses. The SNMP handlers check the inputs, then pick the
 * USB, WIFI, RS232 or Ethernet send path from DeviceType. The Set*ColumnData methods turn reply
 * bytes into settings structs and fill the controls. SetPIColumnData stores the printer DPI that
 * the unit converters rely on, and on its first USB run it starts the general-settings read that
 * SetGNColumnData later fills.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace PirnterUtility
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Maps a printer keyword to a combo index for one kind of GPIO field: "Y" for signal
        /// state, "N" for output condition, "I" for input function. Any kind or text that matches
        /// nothing gives 0. SetGPIOSignalState, SetGPOCondition and SetGPIFunction do the reverse
        /// mapping.
        /// </summary>
        private int ReadGPIOParameter(string parameterKind, string DataGPIO)
        {
            int returnData = 0;
            if (parameterKind == "Y")
            {
                // Signal states are compared whole, so "HIGH"→0, "LOW"→1, "POS"→2 and "NEG"→3; any
                // other text stays 0.
                if (DataGPIO == "HIGH")
                {
                    returnData = 0;
                }
                else if (DataGPIO == "LOW")
                {
                    returnData = 1;
                }
                else if (DataGPIO == "POS")
                {
                    returnData = 2;
                }
                else if (DataGPIO == "NEG")
                {
                    returnData = 3;
                }
            }
            else if (parameterKind == "N")
            {
                // Output conditions are matched by substring, so plain "FAULT" must exclude the
                // four longer FAULT keywords, or "FAULT PAPER" would also land on 0 instead of 2.
                if (DataGPIO.Contains("FAULT")
                    && !DataGPIO.Contains("FAULT RIBBON")
                    && !DataGPIO.Contains("FAULT PAPER")
                    && !DataGPIO.Contains("FAULT CARRIAGE")
                    && !DataGPIO.Contains("FAULT CUTTER"))
                {
                    returnData = 0;
                }
                else if (DataGPIO.Contains("FAULT RIBBON"))
                {
                    returnData = 1;
                }
                else if (DataGPIO.Contains("FAULT PAPER"))
                {
                    returnData = 2;
                }
                else if (DataGPIO.Contains("FAULT CARRIAGE"))
                {
                    returnData = 3;
                }
                else if (DataGPIO.Contains("FAULT CUTTER"))
                {
                    returnData = 4;
                }
                else if (DataGPIO.Contains("PAUSE"))
                {
                    returnData = 5;
                }
                else if (DataGPIO.Contains("TAKELABEL"))
                {
                    returnData = 6;
                }
                else if (DataGPIO.Contains("IDLE"))
                {
                    returnData = 7;
                }
                else if (DataGPIO.Contains("PRINT"))
                {
                    returnData = 8;
                }
            }
            else if (parameterKind == "I")
            {
                // Plain "PAUSE" has to exclude "PAUSE ON" and "PAUSE OFF", because both contain
                // it; "PAUSE ON" then gives 1 and "PAUSE OFF" gives 2.
                if (DataGPIO.Contains("PAUSE")
                    && !DataGPIO.Contains("PAUSE ON")
                    && !DataGPIO.Contains("PAUSE OFF"))
                {
                    returnData = 0;
                }
                else if (DataGPIO.Contains("PAUSE ON"))
                {
                    returnData = 1;
                }
                else if (DataGPIO.Contains("PAUSE OFF"))
                {
                    returnData = 2;
                }
                else if (DataGPIO.Contains("PRINT")
                    && !DataGPIO.Contains("PRINT "))
                {
                    returnData = 3;
                }
                else if (DataGPIO.Contains("PRINT "))
                {
                    returnData = 4;
                }
                else if (DataGPIO.Contains("CUT"))
                {
                    returnData = 5;
                }
                else if (DataGPIO.Contains("FEED "))
                {
                    returnData = 6;
                }
                else if (DataGPIO.Contains("FORMFEED"))
                {
                    returnData = 7;
                }
            }
            return returnData;
        }

        /// <summary>
        /// Reverse of the "Y" mapping in ReadGPIOParameter: 0–3 become HIGH, LOW, POS, NEG. Any
        /// other index, including -1 from an empty combo, gives an empty string.
        /// </summary>
        private string SetGPIOSignalState(int SignalStateIndex)
        {
            string SignalState = "";
            if (SignalStateIndex == 0)
            {
                SignalState = "HIGH";
            }
            else if (SignalStateIndex == 1)
            {
                SignalState = "LOW";
            }
            else if (SignalStateIndex == 2)
            {
                SignalState = "POS";
            }
            else if (SignalStateIndex == 3)
            {
                SignalState = "NEG";
            }
            return SignalState;
        }
        /// <summary>
        /// Reverse of the "N" mapping: index 0–8 gives the output-condition keyword, in the same
        /// order ReadGPIOParameter decodes it. Indexes outside 0–8 give an empty string.
        /// </summary>
        private string SetGPOCondition(int ConditionIndex)
        {
            string Condition = "";
            if (ConditionIndex == 0)
            {
                Condition = "FAULT";
            }
            else if (ConditionIndex == 1)
            {
                Condition = "FAULT RIBBON";
            }
            else if (ConditionIndex == 2)
            {
                Condition = "FAULT PAPER";
            }
            else if (ConditionIndex == 3)
            {
                Condition = "FAULT CARRIAGE";
            }
            else if (ConditionIndex == 4)
            {
                Condition = "FAULT CUTTER";
            }
            else if (ConditionIndex == 5)
            {
                Condition = "PAUSE";
            }
            else if (ConditionIndex == 6)
            {
                Condition = "TAKELABEL";
            }
            else if (ConditionIndex == 7)
            {
                Condition = "IDLE";
            }
            else if (ConditionIndex == 8)
            {
                Condition = "PRINT";
            }
            return Condition;
        }

        /// <summary>
        /// Reverse of the "I" mapping. Indexes 4 and 6 keep their trailing spaces, since
        /// ReadGPIOParameter tells "PRINT " from "PRINT" and finds "FEED " by those spaces. Indexes
        /// outside 0–7 give an empty string.
        /// </summary>
        private string SetGPIFunction(int FunctionIndex)
        {
            string Function = "";
            if (FunctionIndex == 0)
            {
                Function = "PAUSE";
            }
            else if (FunctionIndex == 1)
            {
                Function = "PAUSE ON";
            }
            else if (FunctionIndex == 2)
            {
                Function = "PAUSE OFF";
            }
            else if (FunctionIndex == 3)
            {
                Function = "PRINT";
            }
            else if (FunctionIndex == 4)
            {
                Function = "PRINT ";
            }
            else if (FunctionIndex == 5)
            {
                Function = "CUT";
            }
            else if (FunctionIndex == 6)
            {
                Function = "FEED ";
            }
            else if (FunctionIndex == 7)
            {
                Function = "FORMFEED";
            }
            return Function;
        }
        /// <summary>
        /// Sends the SNMP enable flag inside ExecuteDeviceAction. Combo index 0 is sent as "1", and
        /// every other selected index as "0". When nothing is selected it shows the ColumnEmpty
        /// message instead.
        /// </summary>
        private void btnSnmpEnable_Click(object sender, RoutedEventArgs e)
        {
            ExecuteDeviceAction(L("ActionWriteSnmpEnableSettings", "写入 SNMP 启用设置"), () =>
            {
                if (comboSnmpEnable.SelectedIndex != -1)
                {
                    string snmpEnableValue = "0";
                    if (comboSnmpEnable.SelectedIndex == 0)
                    {
                        snmpEnableValue = "1";
                    }
                    else
                    {
                        snmpEnableValue = "0";
                    }
                    // The letter after the keyword (U, W, R, E) must match the transport chosen
                    // here. Any DeviceType other than these four sends nothing and gives no
                    // message.
                    switch (DeviceType)
                    {
                        case "USB":
                            USBConnectAndSendCmd("SetSNMPCommunity", "&SNMP ENABLE,U," + snmpEnableValue + "\r\n", null, false);
                            break;
                        case "WIFI":
                            SocketConnectAndSendCmd("W", "SetSNMPCommunity", "&SNMP ENABLE,W," + snmpEnableValue + "\r\n", null, false);
                            break;
                        case "RS232":
                            SerialPortConnect("SetSNMPCommunity", "&SNMP ENABLE,R," + snmpEnableValue + "\r\n", null, false);
                            break;
                        case "Ethernet":
                            SocketConnectAndSendCmd("E", "SetSNMPCommunity", "&SNMP ENABLE,E," + snmpEnableValue + "\r\n", null, false);
                            break;
                    }
                }
                else
                {
                    MessageBox.Show(this.FindResource("ColumnEmpty") as string);
                }
            });
        }

        /// <summary>
        /// Writes the get, set and trap community names as one comma-separated command.
        /// </summary>
        private void btnCommunitySetting_Click(object sender, RoutedEventArgs e)
        {
            ExecuteDeviceAction(L("ActionWriteSnmpCommunity", "写入 SNMP Community"), () =>
            {
                // All three names must be non-empty and at most 32 characters. Lengths are checked
                // on the raw text, but the trimmed text is sent, so "  abc  " passes as 7
                // characters and goes out as "abc". Either failure shows the same ColumnEmpty
                // message.
                if ((textGetName.Text.Length > 0) && (textSetName.Text.Length > 0) && (textTrapName.Text.Length > 0))
                {
                    if ((textGetName.Text.Length <= 32) && (textSetName.Text.Length <= 32) && (textTrapName.Text.Length <= 32))
                    {
                        switch (DeviceType)
                        {
                            case "USB":
                                USBConnectAndSendCmd("SetSNMPCommunity", "&SNMP COMMUNITY,U," + textGetName.Text.ToString().Trim() + "," + textSetName.Text.ToString().Trim() + "," + textTrapName.Text.ToString().Trim() + "\r\n", null, false);
                                break;
                            case "WIFI":
                                SocketConnectAndSendCmd("W", "SetSNMPCommunity", "&SNMP COMMUNITY,W," + textGetName.Text.ToString().Trim() + "," + textSetName.Text.ToString().Trim() + "," + textTrapName.Text.ToString().Trim() + "\r\n", null, false);
                                break;
                            case "RS232":
                                SerialPortConnect("SetSNMPCommunity", "&SNMP COMMUNITY,R," + textGetName.Text.ToString().Trim() + "," + textSetName.Text.ToString().Trim() + "," + textTrapName.Text.ToString().Trim() + "\r\n", null, false);
                                break;
                            case "Ethernet":
                                SocketConnectAndSendCmd("E", "SetSNMPCommunity", "&SNMP COMMUNITY,E," + textGetName.Text.ToString().Trim() + "," + textSetName.Text.ToString().Trim() + "," + textTrapName.Text.ToString().Trim() + "\r\n", null, false);
                                break;
                        }
                    }
                    else
                    {
                        MessageBox.Show(this.FindResource("ColumnEmpty") as string);
                    }
                }
                else
                {
                    MessageBox.Show(this.FindResource("ColumnEmpty") as string);
                }
            });
        }

        /// <summary>
        /// Writes the SNMP trap destination address and port. The isWrite flag keeps the checks
        /// apart from the send, so a failed check shows one message and sends nothing.
        /// </summary>
        private void btnSnmpIPSetting_Click(object sender, RoutedEventArgs e)
        {
            ExecuteDeviceAction(L("ActionWriteSnmpIp", "写入 SNMP IP"), () =>
            {
                string txtIP = "";
                string txtPort = "";
                bool isWrite = false;
                if ((textSnmpAlterAddress.Text.Length > 0) && (textSnmpAlterPort.Text.Length > 0))
                {
                    //IsStrictIPv4 檢查IP格式
                    if (IsStrictIPv4(textSnmpAlterAddress.Text.ToString().Trim()) == true)
                    {
                        txtIP = textSnmpAlterAddress.Text.ToString().Trim();
                        txtPort = textSnmpAlterPort.Text.ToString();
                        isWrite = true;
                    }
                    else
                    {
                        MessageBox.Show(this.FindResource("ColumnEmpty") as string);
                    }
                }
                else
                {
                    MessageBox.Show(this.FindResource("ColumnEmpty") as string);
                }
                if (isWrite)
                {
                    switch (DeviceType)
                    {
                        case "USB":
                            USBConnectAndSendCmd("SetSNMPCommunity", "&SNMP IP,U," + txtIP + "," + txtPort + "\r\n", null, false);
                            break;
                        case "WIFI":
                            SocketConnectAndSendCmd("W", "SetSNMPCommunity", "&SNMP IP,W," + txtIP + "," + txtPort + "\r\n", null, false);
                            break;
                        case "RS232":
                            SerialPortConnect("SetSNMPCommunity", "&SNMP IP,R," + txtIP + "," + txtPort + "\r\n", null, false);
                            break;
                        case "Ethernet":
                            SocketConnectAndSendCmd("E", "SetSNMPCommunity", "&SNMP IP,E," + txtIP + "," + txtPort + "\r\n", null, false);
                            break;
                    }
                }
            });
        }

        /// <summary>
        /// Writes the trap type and mode as single characters. Type indexes 0–7 become the letters
        /// A–H and index 8 becomes "0". Mode indexes 0–3 are sent as the same digit. Both combos
        /// must have a selection. An index outside these cases leaves an empty field in the
        /// command, e.g. "&amp;SNMP TRAP,U,S,,0".
        /// </summary>
        private void btnAlterSetting_Click(object sender, RoutedEventArgs e)
        {
            ExecuteDeviceAction(L("ActionWriteSnmpTrap", "写入 SNMP Trap"), () =>
            {
                string Type = "";
                string Mode = "";
                if ((comboSnmpMode.SelectedIndex != -1) && (comboSnmpType.SelectedIndex != -1))
                {
                    switch (comboSnmpType.SelectedIndex)
                    {
                        case 0:
                            Type = "A";
                            break;
                        case 1:
                            Type = "B";
                            break;
                        case 2:
                            Type = "C";
                            break;
                        case 3:
                            Type = "D";
                            break;
                        case 4:
                            Type = "E";
                            break;
                        case 5:
                            Type = "F";
                            break;
                        case 6:
                            Type = "G";
                            break;
                        case 7:
                            Type = "H";
                            break;
                        case 8:
                            Type = "0";
                            break;
                    }

                    switch (comboSnmpMode.SelectedIndex)
                    {
                        case 0:
                            Mode = "0";
                            break;
                        case 1:
                            Mode = "1";
                            break;
                        case 2:
                            Mode = "2";
                            break;
                        case 3:
                            Mode = "3";
                            break;
                    }

                    switch (DeviceType)
                    {
                        case "USB":
                            USBConnectAndSendCmd("SetSNMPCommunity", "&SNMP TRAP,U,S," + Type + "," + Mode + "\r\n", null, false);
                            break;
                        case "WIFI":
                            SocketConnectAndSendCmd("W", "SetSNMPCommunity", "&SNMP TRAP,W,S," + Type + "," + Mode + "\r\n", null, false);
                            break;
                        case "RS232":
                            SerialPortConnect("SetSNMPCommunity", "&SNMP TRAP,R,S," + Type + "," + Mode + "\r\n", null, false);
                            break;
                        case "Ethernet":
                            SocketConnectAndSendCmd("E", "SetSNMPCommunity", "&SNMP TRAP,E,S," + Type + "," + Mode + "\r\n", null, false);
                            break;
                    }
                }
                else
                {
                    MessageBox.Show(this.FindResource("ColumnEmpty") as string);
                }
            });
        }
        /// <summary>
        /// Reads the trap settings under the "LoadSnmpFile" tag. It passes the S query and the D
        /// query for the current transport as the two command arguments. Unlike the write handlers,
        /// it runs through ExecuteReadAction and needs no input.
        /// </summary>
        private void btnAlterRead_Click(object sender, RoutedEventArgs e)
        {
            ExecuteReadAction(L("ActionReadSnmpTrap", "读取 SNMP Trap"), () =>
            {
                switch (DeviceType)
                {
                    case "USB":
                        USBConnectAndSendCmd("LoadSnmpFile", "&GET,SNMP TRAP,U,S\r\n", "&GET,SNMP TRAP,U,D\r\n", false);
                        break;
                    case "WIFI":
                        SocketConnectAndSendCmd("W", "LoadSnmpFile", "&GET,SNMP TRAP,W,S\r\n", "&GET,SNMP TRAP,W,D\r\n", false);
                        break;
                    case "RS232":
                        SerialPortConnect("LoadSnmpFile", "&GET,SNMP TRAP,R,S\r\n", "&GET,SNMP TRAP,R,D\r\n", false);
                        break;
                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "LoadSnmpFile", "&GET,SNMP TRAP,E,S\r\n", "&GET,SNMP TRAP,E,D\r\n", false);
                        break;
                }
            });
        }

        public static bool IsStrictIPv4(string input)
        {
            if (input.Split('.').Length != 4)
                return false;
            if (!System.Net.IPAddress.TryParse(input, out _))
                return false;
            return true;
        }
        /// <summary>
        /// Returns bit bitIndex of value as 0 or 1, counting from the least significant bit.
        /// Example: value 4 (binary 100) with bitIndex 2 gives (4 &gt;&gt; 2) &amp; 1 = 1. Indexes
        /// outside 0–7 throw, not wrap.
        /// </summary>
        public static int GetBitValue(byte value, int bitIndex)
        {
            if (bitIndex < 0 || bitIndex > 7)
                throw new ArgumentOutOfRangeException(nameof(bitIndex), "bitIndex 必須介於 0~7");

            return (value >> bitIndex) & 1;
        }
        /// <summary>
        /// Swaps the eight SNMP labels to the current language's resource text. A label changes
        /// only when its current content is a string key in SnmpMapping; any other label keeps what
        /// it shows.
        /// </summary>
        private void UpdateSnmpLabelsToCurrentLanguage()
        {
            Label[] snmpLabels = new Label[] {
                label_Snmp0,
                label_Snmp1,
                label_Snmp2,
                label_Snmp3,
                label_Snmp4,
                label_Snmp5,
                label_Snmp6,
                label_Snmp7
            };
            foreach (var label in snmpLabels)
            {
                if (label.Content is string currentText && SnmpMapping.TryGetValue(currentText, out string resourceKey))
                {
                    label.Content = this.FindResource(resourceKey) as string;
                }
            }
        }
        /// <summary>
        /// Turns a pair of 0/1 values into the matching SNMP_Mode resource text, e.g. (1, 0) gives
        /// SNMP_Mode_10. Any value other than 0 or 1 in either argument gives the literal "ERROR".
        /// </summary>
        public string ReadSnmpStatusString(int first, int second)
        {
            if (first == 1 && second == 1) return this.FindResource("SNMP_Mode_11") as string;
            if (first == 1 && second == 0) return this.FindResource("SNMP_Mode_10") as string;
            if (first == 0 && second == 1) return this.FindResource("SNMP_Mode_01") as string;
            if (first == 0 && second == 0) return this.FindResource("SNMP_Mode_00") as string;
            return "ERROR";
        }
        /// <summary>
        /// Turns a dot count into display text in the selected unit, with mm at 1 decimal, cm at 2
        /// and inch at 3. Until SetPIColumnData has stored a non-zero PrinterDPI, the raw dot count
        /// is returned whatever the unit. A unitType outside the four cases returns null.
        /// </summary>
        private string ChkDPIandChangePixelToUnit(int pixel)
        {
            string value = null;
            if (Tool.UnitChange.PrinterDPI != 0)
            {
                switch (this.unitType)
                {
                    case "dot":
                        value = pixel.ToString();
                        break;

                    case "mm":
                        value = Tool.UnitChange.PixeltoMillim(pixel).ToString("0.0");
                        break;

                    case "cm":
                        value = Tool.UnitChange.PixeltoCm(pixel).ToString("0.00");
                        break;

                    case "inch":
                        value = Tool.UnitChange.PixeltoInch(pixel).ToString("0.000");
                        break;
                }
            }
            else
            {
                value = pixel.ToString();
            }
            return value;
        }
        /// <summary>
        /// Inverse of ChkDPIandChangePixelToUnit. With DPI 0 or unit "dot", the value is cast,
        /// which drops the fraction, so 12.9 becomes 12. A unitType outside the four cases returns
        /// 0.
        /// </summary>
        private int ChkDPIandChangeUnitToPixel(double unit)
        {
            int value = 0;
            if (Tool.UnitChange.PrinterDPI != 0)
            {
                switch (this.unitType)
                {
                    case "dot":
                        value = (int)unit;
                        break;

                    case "mm":
                        value = Tool.UnitChange.MillimtoPixel(unit);
                        break;

                    case "cm":
                        value = Tool.UnitChange.CmtoPixel(unit);
                        break;

                    case "inch":
                        value = Tool.UnitChange.InchtoPixel(unit);
                        break;
                }
            }
            else
            {
                value = (int)unit;
            }
            return value;
        }

        private void SetPIColumnData(byte[] data)
        {

            // If the reply decodes to text containing "FB:", removeRedundantByte rebuilds the byte
            // array before any length check or struct conversion; otherwise the bytes are used as
            // they arrived.
            byte[] Data = null;
            if (Encoding.Default.GetString(data).Contains("FB:"))
            {
                Data = Tool.ConvertTool.removeRedundantByte(data);
            }
            else
            {
                Data = data;
            }

            // Only USB replies are length-checked. They must match one of three PI struct layouts
            // in size exactly. On a mismatch, the buttons are re-enabled so the window does not
            // stay locked, and nothing is parsed or stored.
            if (DeviceType == "USB")
            {
                int expectedLegacy128Len = Marshal.SizeOf(typeof(Struct.PrinterSettings.PI_SETTING_LEGACY_128));
                int expectedLegacy132Len = Marshal.SizeOf(typeof(Struct.PrinterSettings.PI_SETTING_LEGACY));
                int expectedStandardLen = Marshal.SizeOf(typeof(Struct.PrinterSettings.PI_SETTING));

                if (Data == null || (Data.Length != expectedLegacy128Len && Data.Length != expectedLegacy132Len && Data.Length != expectedStandardLen))
                {
                    ShowOperationResultOrMessageBox(
                        PrinterUtility.Tool.CommResultType.ValidationFail,
                        string.Format(
                            "PI 回包长度异常：实际 {0} 字节，应为 {1}、{2} 或 {3} 字节。",
                            Data == null ? 0 : Data.Length,
                            expectedLegacy128Len,
                            expectedLegacy132Len,
                            expectedStandardLen));
                    EnableOrDisableBtn(true);
                    return;
                }
            }


            // PIS is kept on the window, so later code sees the latest printer-info reply.
            PIS = Tool.ConvertTool.BytesToPISetting(Data);
       
            // When the version text contains "B:", its first two characters are dropped, e.g.
            // "B:1.2" becomes "1.2". The "U:" check below works the same way on the cleaned U-Boot
            // text.
            if (PIS.assBootstrapeVersion.Contains("B:"))
            {
                PIS.assBootstrapeVersion = PIS.assBootstrapeVersion.Remove(0, 2);
            }
            BootstrapeVersionTxt.Text = PIS.assBootstrapeVersion;
            getOptionDevice(PIS.umOptionDevice);

            string cleanedUBootVersion = CleanPIText(PIS.assuBootVersion);
            if (cleanedUBootVersion.Contains("U:"))
            {
                cleanedUBootVersion = cleanedUBootVersion.Remove(0, 2);
            }
            uBootVersionTxt.Text = cleanedUBootVersion;
            uBootVersionTxt.ToolTip = cleanedUBootVersion;


            string cleanedModelName = CleanPIText(PIS.assModelName);
            string modelSuffix;
            string displayModelName = SplitDisplayModelName(cleanedModelName, out modelSuffix);
            // The kernel text prefers the long version field and falls back to the short one. See
            // GetBestKernelVersionText.
            string bestKernelVersionText = GetBestKernelVersionText(PIS.assKernelVersion, PIS.assKernelVersionLong);
            KernelVersionTxt.Text = bestKernelVersionText;
            KernelVersionTxt.ToolTip = bestKernelVersionText;


            PirnterSNTxt.Text = CleanPIText(PIS.assSerialNumber);
            PirnterModuleNameTxt.Text = displayModelName;
            PrintedLengthTxt.Text = PIS.ulPrintedLength_mm.ToString();
            PrintedLabelsTxt.Text = PIS.ulPrintedLabels.ToString();
            CuttedCountTxt.Text = PIS.ulCuttedCount.ToString();
            getPrinterSatus((int)PIS.ulPrinterStatus);
            // Storing the DPI here is what enables the unit conversions in
            // ChkDPIandChangePixelToUnit and ChkDPIandChangeUnitToPixel. So the general settings,
            // whose fields are in dots, should be filled only after this reply.
            Tool.UnitChange.PrinterDPI = (int)PIS.ulDPI;
            DPITxt.Text = PIS.ulDPI.ToString() + "(dpi)";
            // Dispatcher.Invoke runs the calls synchronously at Background priority. Buttons are
            // re-enabled before the LoadOK message is posted.
            this.Dispatcher.Invoke(DispatcherPriority.Background, new EnableOrDisableBtnDelegate(EnableOrDisableBtn), true);
            this.Dispatcher.Invoke(DispatcherPriority.Background, new MessageBoxUIUpdateDelegate(MessageBoxUIUpdate), this.FindResource("LoadOK") as string);
            // On the first PI load over USB, this chains a two-step GN read (s then d), either in
            // background receive mode or through a direct USB send. isGetDPI is then set on every
            // path, including non-USB ones, so later PI loads do not start the GN read again.
            if (isGetDPI == false)
            {
                if (DeviceType == "USB")
                {
                    if (IsUsbBackgroundReceiveModeEnabled())
                    {
                        ExecuteUsbBackgroundTwoStepRead("GN",
                            "&GET,GN,U,s\r\n",
                            "&GET,GN,U,d\r\n",
                            "后台读取一般设置");
                    }
                    else
                    {
                        USBConnectAndSendCmd("GN", "&GET,GN,U,s\r\n", "&GET,GN,U,d\r\n", false);
                    }
                }
            }
            isGetDPI = true;
        }

        /// <summary>
        /// Cuts fixed-width device text at its first NUL, CR or LF and trims the rest. Example:
        /// "ABC \0junk" gives "ABC". Text that starts with a terminator, and null or empty input,
        /// give an empty string.
        /// </summary>
        private string CleanPIText(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            int terminatorIndex = 0;
            while (terminatorIndex < text.Length)
            {
                char current = text[terminatorIndex];
                if (current == '\0' || current == '\r' || current == '\n')
                {
                    break;
                }
                terminatorIndex++;
            }

            if (terminatorIndex <= 0)
            {
                return string.Empty;
            }

            return text.Substring(0, terminatorIndex).Trim();
        }

        /// <summary>
        /// Byte version of CleanPIText. It stops at byte 0, 13 or 10 and decodes only the bytes
        /// before that with Encoding.Default. An array that starts with a terminator gives an empty
        /// string.
        /// </summary>
        private string CleanPIText(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
            {
                return string.Empty;
            }

            int terminatorIndex = 0;
            while (terminatorIndex < bytes.Length)
            {
                byte current = bytes[terminatorIndex];
                if (current == 0 || current == 13 || current == 10)
                {
                    break;
                }
                terminatorIndex++;
            }

            if (terminatorIndex <= 0)
            {
                return string.Empty;
            }

            return Encoding.Default.GetString(bytes, 0, terminatorIndex).Trim();
        }

        /// <summary>
        /// Splits a cleaned model name at its last underscore when what follows is AXG, GS, A, G or
        /// X plus 1–3 digits, in any case. Example: "P_LINE_axg12" gives "P_LINE" with suffix
        /// "axg12". A name such as "P_G1234" has too many digits, so it is returned whole with an
        /// empty suffix.
        /// </summary>
        private string SplitDisplayModelName(string rawModelName, out string modelSuffix)
        {
            modelSuffix = string.Empty;
            string cleanedModelName = CleanPIText(rawModelName);
            if (string.IsNullOrEmpty(cleanedModelName))
            {
                return string.Empty;
            }

            Match match = Regex.Match(
                cleanedModelName,
                @"^(?<model>.+)_(?<suffix>(?:AXG|GS|A|G|X)\d{1,3})$",
                RegexOptions.IgnoreCase);

            if (!match.Success)
            {
                return cleanedModelName;
            }

            modelSuffix = match.Groups["suffix"].Value;
            return match.Groups["model"].Value;
        }

        /// <summary>
        /// Picks the long kernel text unless it is blank or only asterisks. Example: long "***"
        /// with short "2.1" gives "2.1". Both fields are cut at their first terminator before the
        /// comparison.
        /// </summary>
        private string GetBestKernelVersionText(byte[] shortVersionBytes, byte[] longVersionBytes)
        {
            string shortVersionText = CleanPIText(shortVersionBytes);
            string longVersionText = CleanPIText(longVersionBytes);
            if (!string.IsNullOrWhiteSpace(longVersionText) &&
                longVersionText != "*" &&
                !Regex.IsMatch(longVersionText, @"^\*+$"))
            {
                return longVersionText;
            }

            return shortVersionText;
        }

        /// <summary>
        /// Prefixes the kernel version with the model suffix, e.g. "1.0.3" with "G2" gives
        /// "G2_1.0.3". A version already starting with a suffix pattern such as "G2_" is returned
        /// unchanged, so the prefix is never doubled. If either part is empty, the cleaned version
        /// alone is returned.
        /// </summary>
        private string BuildDisplayKernelVersion(string rawKernelVersion, string modelSuffix)
        {
            string cleanedKernelVersion = CleanPIText(rawKernelVersion);
            string cleanedModelSuffix = CleanPIText(modelSuffix);
            if (string.IsNullOrEmpty(cleanedKernelVersion) || string.IsNullOrEmpty(cleanedModelSuffix))
            {
                return cleanedKernelVersion;
            }

            if (Regex.IsMatch(cleanedKernelVersion, @"^(?:AXG|GS|A|G|X)\d{1,3}_", RegexOptions.IgnoreCase))
            {
                return cleanedKernelVersion;
            }

            return cleanedModelSuffix + "_" + cleanedKernelVersion;
        }

        /// <summary>
        /// Fills the general-settings tab from a GN reply. Unlike the USB PI path, this reply has
        /// no length check before conversion. Every *_dot field goes through
        /// ChkDPIandChangePixelToUnit, so it shows in the current unit only when PrinterDPI is
        /// already set.
        /// </summary>
        private void SetGNColumnData(byte[] data)
        {
            byte[] Data = null;
            if (Encoding.Default.GetString(data).Contains("FB:"))
            {
                Data = Tool.ConvertTool.removeRedundantByte(data);
            }
            else
            {
                Data = data;
            }

            GNS = (Struct.GenericSettings.GN_SETTING)Tool.ConvertTool.BytesToStruct(Data, typeof(Struct.GenericSettings.GN_SETTING));
            FeedOffsetBox.Text = ChkDPIandChangePixelToUnit(GNS.slFeedOffset_dot).ToString();
            ShiftXTxt.Text = ChkDPIandChangePixelToUnit(GNS.smShift_X_dot).ToString();
            ShiftYTxt.Text = ChkDPIandChangePixelToUnit(GNS.smShift_Y_dot).ToString();
            // Speed is stored in ips starting at 1 and the combo starts at 0, so 4 ips selects
            // index 3.
            SpeedCom.SelectedIndex = GNS.slSpeed_ips - 1;
            DensityCom.SelectedIndex = GNS.slDensity;
            ThermalModeCom.SelectedIndex = GNS.slThermalMode;
            DirectionCom.SelectedIndex = GNS.slDirection;
            MirrorCom.SelectedIndex = GNS.slMirror;
            ReferenceXTxt.Text = ChkDPIandChangePixelToUnit(GNS.slReferenceX_dot).ToString();
            ReferenceYTxt.Text = ChkDPIandChangePixelToUnit(GNS.slReferenceY_dot).ToString();
            DrawReverseCom.SelectedIndex = GNS.slDrawReverse;
            TypeCom.SelectedIndex = GNS.slGapSensor;
            LabelTypeCom.SelectedIndex = GNS.slLabelType;
            LabelWidthTxt.Text = ChkDPIandChangePixelToUnit(GNS.slLabelWidth_dot).ToString();
            // When the stored mLength is at least 340, the calibrated label length is shown as the
            // label height. LayoutHeightTxt always shows slLabelHeight_dot.
            if (Tool.USBConnect.mLength >= 340)
            {
                LabelHeightTxt.Text = ChkDPIandChangePixelToUnit(GNS.umCalibrateLabelLen).ToString();
            }
            else
            {
                LabelHeightTxt.Text = ChkDPIandChangePixelToUnit(GNS.slLabelHeight_dot).ToString();
            }
            LayoutHeightTxt.Text = ChkDPIandChangePixelToUnit(GNS.slLabelHeight_dot).ToString();
            GapDistanceTxt.Text = ChkDPIandChangePixelToUnit(GNS.slGapDistance_dot).ToString();
            GapOffsetTxt.Text = ChkDPIandChangePixelToUnit(GNS.slGapOffset_dot).ToString();
            BLineThicknessTxt.Text = ChkDPIandChangePixelToUnit(GNS.slBLineThickness_dot).ToString();
            BLineFeedLenTxt.Text = ChkDPIandChangePixelToUnit(GNS.slBLineFeedLen_dot).ToString();
            ContinueOffsetTxt.Text = ChkDPIandChangePixelToUnit(GNS.slContinueOffset_dot).ToString();
            CutNumberTxt.Text = GNS.slCutNumber.ToString();
            CutActionCom.SelectedIndex = GNS.slCutAction;
            CutModeCom.SelectedIndex = GNS.slCutMode;
            BackAfterCut.SelectedIndex = GNS.slBackAfterCut;
            ReadWriteAfterCutCom.SelectedIndex = GNS.slBackAfterCut;
            // After-print value 5 is shifted down to index 4, and every other value is used as the
            // index directly. Values 4 and 5 therefore both select index 4.
            if (GNS.slAfterPrint == 5)
            {
                PostPrintActionCom.SelectedIndex = GNS.slAfterPrint - 1;
            }
            else
            {
                PostPrintActionCom.SelectedIndex = GNS.slAfterPrint;
            }
            OnDemandCom.SelectedIndex = GNS.slOnDemand;
            CoverCloseAutoFeedCom.SelectedIndex = GNS.slCoverCloseAutoFeed;
            // Any exception from setting the reverse-sensor index is swallowed, so the rest of the
            // load still runs and the combo keeps its previous selection.
            try
            {
                ReverseSensorCom.SelectedIndex = GNS.ulGapReverse;
            }
            catch { }
            RemoveBlankCom.SelectedIndex = GNS.usIsContinueLabelRemoveBlank;
            // With no blank-removal selection, the reserve length is cleared. Otherwise the stored
            // millimetres go to pixels and then back into the display unit, so the text follows
            // the unit the user picked.
            if (RemoveBlankCom.SelectedIndex == -1)
            {
                ReserveBlankLenTxt.Text = "";
            }
            else
            {
                ReserveBlankLenTxt.Text = ChkDPIandChangePixelToUnit(Tool.UnitChange.MillimtoPixel(GNS.usReserveBlankLen_mm)).ToString();
            }

            // isReadGNData is set before the buttons are re-enabled and before
            // isEnabledLengthColumn runs.
            isReadGNData = true;
            this.Dispatcher.Invoke(DispatcherPriority.Background, new EnableOrDisableBtnDelegate(EnableOrDisableBtn), true);
            isEnabledLengthColumn();
            this.Dispatcher.Invoke(DispatcherPriority.Background, new MessageBoxUIUpdateDelegate(MessageBoxUIUpdate), this.FindResource("LoadOK") as string);
        }

        /// <summary>
        /// Fills the system tab from an SY reply after the same "FB:" cleanup as the other loaders.
        /// It assigns controls and calls MessageBoxUIUpdate directly, without the Dispatcher, so it
        /// has to run on the UI thread.
        /// </summary>
        private void setSysColumn(byte[] data)
        {
            byte[] Data = null;
            if (Encoding.Default.GetString(data).Contains("FB:"))
            {
                Data = Tool.ConvertTool.removeRedundantByte(data);
            }
            else
            {
                Data = data;
            }


            SYS = (Struct.SystemSettings.SY_SETTING)Tool.ConvertTool.BytesToStruct(Data, typeof(Struct.SystemSettings.SY_SETTING));
            // The character-bit combo is always reset to its first entry, because the reply has no
            // field for it. Code page, emulation and keyboard country go through their own helpers
            // instead of raw index assignment.
            CharBitCom.SelectedIndex = 0;
            setCodePage(SYS.slCodePage);
            AutoRunFileTxt.Text = SYS.assAutoRunFile;
            StorageDeveCom.SelectedIndex = SYS.slStorageDeviceSel;
            AutoEmulateCom.SelectedIndex = SYS.slEnParserAuto;
            setEmulationType(SYS.slEmulationType);
            setKBDCountry(SYS.slKBD_Country);
            LcdLanCom.SelectedIndex = SYS.slLCD_Language;
            SetSysBtn.IsEnabled = true;


            MessageBoxUIUpdate(this.FindResource("LoadOK") as string);
        }


        /// <summary>
        /// Fills the sensor tab from a Sensor_SETTING reply after the same "FB:" cleanup, and
        /// finally sets isReadSensorSetting.
        /// </summary>
        private void SetSensorColumnData(byte[] data, int addFBLen)
        {
            byte[] Data = null;
            if (Encoding.Default.GetString(data).Contains("FB:"))
            {
                Data = Tool.ConvertTool.removeRedundantByte(data);
            }
            else
            {
                Data = data;
            }

            SNS = (Struct.SensorSettings.Sensor_SETTING)Tool.ConvertTool.BytesToStruct(Data, typeof(Struct.SensorSettings.Sensor_SETTING));
            AutoRefLevelCom.SelectedIndex = SNS.slRef_SensorLevel;
            AutoSeeLevelCom.SelectedIndex = SNS.slSee_SensorLevel;
            // Emit levels are stored starting at 1, so level 1 selects index 0. Read levels and
            // the auto levels are used as indexes directly.
            ManRefEmitLevelCom.SelectedIndex = SNS.slRefSensor_Emit_Level - 1;
            ManSeeEmitLevelCom.SelectedIndex = SNS.slSeeSensor_Emit_Level - 1;
            ManRefReadLevelCom.SelectedIndex = SNS.slRefSensor_Read_Level;
            ManSeeReadLevelCom.SelectedIndex = SNS.slSeeSensor_Read_Level;
            RibbonSilverTailCom.SelectedIndex = SNS.ssRibbonSilverTail;
            // Any ribbon silver-tail value other than 0 or 1 is forced back to index 0, so the
            // combo never stays on another entry or on no selection.
            if (RibbonSilverTailCom.SelectedIndex != 0 && RibbonSilverTailCom.SelectedIndex != 1)
            {
                RibbonSilverTailCom.SelectedIndex = 0;
            }

            // When a manual read-level label is not Visible, its auto-level combo gets a left
            // margin of 11 with language index 2 and 54 with any other language. Margins are not
            // reset when the label is visible.
            if (language.SelectedIndex != 2)
            {
                if (ManSeeReadLevelLab.Visibility != Visibility.Visible)
                {
                    AutoSeeLevelCom.Margin = new Thickness(54, 5, 0, 5);
                }
                if (ManRefReadLevelLab.Visibility != Visibility.Visible)
                {
                    AutoRefLevelCom.Margin = new Thickness(54, 5, 0, 5);
                }

            }
            else
            {

                if (ManSeeReadLevelLab.Visibility != Visibility.Visible)
                {
                    AutoSeeLevelCom.Margin = new Thickness(11, 5, 0, 5);
                }
                if (ManRefReadLevelLab.Visibility != Visibility.Visible)
                {
                    AutoRefLevelCom.Margin = new Thickness(11, 5, 0, 5);
                }
            }
            isReadSensorSetting = true;
            MessageBoxUIUpdate(this.FindResource("LoadOK") as string);
        }
    }
}
