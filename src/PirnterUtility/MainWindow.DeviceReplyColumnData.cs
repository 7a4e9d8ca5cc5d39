/*
 * Turns printer replies into window state. Most handlers decode the raw bytes and, when the text
 * contains "FB:", pass them through ConvertTool.removeRedundantByte; the payload is then
 * marshalled into a struct or parsed as text and copied into the page's controls. The Ethernet,
 * RS-232, WiFi, gap-detection and Bluetooth handlers all overwrite the shared CIFS struct and
 * record the payload length first. The WiFi handler then uses that length to decide whether the
 * firewall field can be edited. The RFID module handler keeps its own length, which decides
 * whether write power is offered. Many handlers finish by re-enabling buttons and reporting
 * LoadOK.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using PirnterUtility.Struct;
using static PirnterUtility.Struct.CommInterfaceSetting;
using static PirnterUtility.Struct.IPINFO;
using static PirnterUtility.Struct.ReadRFIDSettings;
using static PirnterUtility.Struct.RFIDModuleSettings;
using static PirnterUtility.Struct.RFIDSettings;
using PirnterUtility.Tool;

namespace PirnterUtility;
using GalaSoft.MvvmLight;
using InTheHand.Net.Sockets;
using System.Windows.Threading;
using Button = System.Windows.Controls.Button;
using Point = System.Windows.Point;
using Timer = System.Timers.Timer;

using System.Windows.Markup;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using Color = System.Windows.Media.Color;
using Microsoft.Win32.SafeHandles;
using System.Runtime.ConstrainedExecution;
using System.Security.Policy;

public partial class MainWindow : Window
{
    #region "SensorADC"

    /// <summary>
    /// Parses a sensor ADC reply of comma-separated letter-number pairs into the read-only fields.
    /// For "FB:F120,S-3,R45,P7,T30,V12,D9", the text after "FB:" is split on commas and each item
    /// is matched as one letter plus an optional sign and digits. The F to D boxes get 120, -3, 45,
    /// 7, 30, 12 and 9, while W and E, absent here, show "--".
    /// </summary>
    private void SetSensorADCColumnData(byte[] data)
        {
        // A null reply becomes an empty string and takes the failure path below instead of
        // throwing.
        string rawPayload = data == null
            ? string.Empty
            : Encoding.Default.GetString(data).Replace("\0", "").Trim();
        // Only the text after the first "FB:" is kept; a reply without that marker is parsed
        // whole.
        int feedbackToken = rawPayload.IndexOf("FB:", StringComparison.OrdinalIgnoreCase);
        if (feedbackToken >= 0)
        {
            rawPayload = rawPayload.Substring(feedbackToken + 3);
        }

        rawPayload = rawPayload.Trim(new char[] { '\r', '\n', ' ' });

        // An empty payload clears the old readings, reports a failed load and re-enables the
        // buttons.
        if (string.IsNullOrEmpty(rawPayload))
        {
                ClearSensorADCFields();
                ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, FindResource("LoadFail") as string);
                EnableOrDisableBtn(true);
                return;
        }

        Dictionary<string, string> sensorValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        // RemoveEmptyEntries drops the blank items produced by ",," or by a trailing comma.
        string[] rawValues = rawPayload.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

        foreach (string rawValue in rawValues)
        {
            // An item such as "F12" matches; "F1.5", "FX12" or "12" do not, and they are skipped
            // without failing the whole reply.
            Match valueMatch = System.Text.RegularExpressions.Regex.Match(rawValue.Trim(), "^(?<key>[A-Za-z])(?<value>[-+]?\\d+)$");
            if (!valueMatch.Success)
            {
                continue;
            }

            // Keys are upper-cased and a repeated letter overwrites the earlier value, so "F1,F2"
            // leaves F as 2.
            sensorValues[valueMatch.Groups["key"].Value.ToUpper()] = valueMatch.Groups["value"].Value;
        }

        // All seven of F, S, R, P, T, V and D must be present; a missing W or E is tolerated.
        if (!HasRequiredSensorADCValues(sensorValues))
        {
            ClearSensorADCFields();
            ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, FindResource("LoadFail") as string);
            EnableOrDisableBtn(true);
            return;
        }

        SetSensorADCFieldText(SensorADCFValueTxt, GetSensorADCValue(sensorValues, "F"));
        SetSensorADCFieldText(SensorADCSValueTxt, GetSensorADCValue(sensorValues, "S"));
        SetSensorADCFieldText(SensorADCRValueTxt, GetSensorADCValue(sensorValues, "R"));
        SetSensorADCFieldText(SensorADCPValueTxt, GetSensorADCValue(sensorValues, "P"));
        SetSensorADCFieldText(SensorADCTValueTxt, GetSensorADCValue(sensorValues, "T"));
        SetSensorADCFieldText(SensorADCVValueTxt, GetSensorADCValue(sensorValues, "V"));
        SetSensorADCFieldText(SensorADCDValueTxt, GetSensorADCValue(sensorValues, "D"));
            SetSensorADCFieldText(SensorADCWValueTxt, GetSensorADCValue(sensorValues, "W"));
            SetSensorADCFieldText(SensorADCEValueTxt, GetSensorADCValue(sensorValues, "E"));

        // Success is reported through both ShowOperationResultOrMessageBox and MessageBoxUIUpdate
        // before the buttons are re-enabled.
        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, FindResource("LoadOK") as string);
        MessageBoxUIUpdate(FindResource("LoadOK") as string);
        EnableOrDisableBtn(true);
        }

    private bool HasRequiredSensorADCValues(Dictionary<string, string> values)
    {
        return values.ContainsKey("F") &&
               values.ContainsKey("S") &&
               values.ContainsKey("R") &&
               values.ContainsKey("P") &&
               values.ContainsKey("T") &&
               values.ContainsKey("V") &&
               values.ContainsKey("D");
    }

    /// <summary>
    /// Returns "--" for a missing key, so optional readings show a placeholder instead of an empty
    /// box.
    /// </summary>
    private string GetSensorADCValue(Dictionary<string, string> values, string key)
    {
        if (!values.ContainsKey(key))
        {
            return "--";
        }

        return values[key];
    }

    private void SetSensorADCFieldText(TextBox textBox, string value)
    {
        if (textBox != null)
        {
            textBox.Text = value;
        }
    }

    private void ClearSensorADCFields()
    {
        SetSensorADCFieldText(SensorADCFValueTxt, string.Empty);
        SetSensorADCFieldText(SensorADCSValueTxt, string.Empty);
        SetSensorADCFieldText(SensorADCRValueTxt, string.Empty);
        SetSensorADCFieldText(SensorADCPValueTxt, string.Empty);
        SetSensorADCFieldText(SensorADCTValueTxt, string.Empty);
        SetSensorADCFieldText(SensorADCVValueTxt, string.Empty);
        SetSensorADCFieldText(SensorADCDValueTxt, string.Empty);
            SetSensorADCFieldText(SensorADCWValueTxt, string.Empty);
            SetSensorADCFieldText(SensorADCEValueTxt, string.Empty);
        }

    /// <summary>
    /// A stricter test than the parser above: it needs "FB:" followed by F, S, R, P, T, V and D
    /// with digits in exactly that order, ignoring case, while the parser accepts the pairs in any
    /// order. W and E are not required.
    /// </summary>
    private bool IsValidSensorADCResponse(byte[] data)
    {
        if (data == null || data.Length == 0)
        {
            return false;
        }

        string response = Encoding.Default.GetString(data).Replace("\0", "").Trim();

        return System.Text.RegularExpressions.Regex.IsMatch(
            response,
            @"FB:.*F[-+]?\d+.*S[-+]?\d+.*R[-+]?\d+.*P[-+]?\d+.*T[-+]?\d+.*V[-+]?\d+.*D[-+]?\d+",
            RegexOptions.IgnoreCase);
    }

    #endregion

    #region"SetRFMColumnData 處理 RFID模組內容訊息"
    /// <summary>
    /// Loads the RFID module reply into RFM and the module fields. A null reply, a "0\r\n" reply, a
    /// payload shorter than RFM_LEGACY_PAYLOAD_SIZE, or a payload of exactly 131 bytes counts as a
    /// failure. Each failure leaves isReadRFIDeModule false and the write power box disabled.
    /// </summary>
    private void SetRFMColumnData(byte[] data)
    {
        if (data == null)
        {
            isReadRFIDeModule = false;
            RFWritePowerCom.IsEnabled = false;
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new EnableOrDisableBtnDelegate(EnableOrDisableBtn), true);
            ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, this.FindResource("LoadFail") as string);
            return;
        }
        byte[] realResult;
        // The whole reply is decoded only to look for "FB:"; when it is found, the bytes from
        // removeRedundantByte are marshalled, otherwise the reply is used as it is.
        if (System.Text.Encoding.Default.GetString(data).Contains("FB:"))
        {
            realResult = ConvertTool.removeRedundantByte(data);
        }
        else
        {
            realResult = data;
        }

        if (System.Text.Encoding.Default.GetString(realResult) == "0\r\n")
        {
            isReadRFIDeModule = false;
            RFWritePowerCom.IsEnabled = false;
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new EnableOrDisableBtnDelegate(EnableOrDisableBtn), true);
            ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, this.FindResource("LoadFail") as string);
        }
        else if (realResult.Length < RFM_LEGACY_PAYLOAD_SIZE || realResult.Length == 131)
        {
            // Length failures also set RFMData to null, so bytes from an earlier module are not
            // kept.
            isReadRFIDeModule = false;
            RFMData = null;
            RFWritePowerCom.IsEnabled = false;
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new EnableOrDisableBtnDelegate(EnableOrDisableBtn), true);
            ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, this.FindResource("RFMInvalidDataLength") as string);
        }
        else
        {

            // The payload length is kept in _rfmPayloadLength and decides below whether write
            // power is offered; ToArray stores a copy of the bytes in RFMData.
            _rfmPayloadLength = realResult.Length;
            RFMData = realResult.ToArray();
            RFM = (RFIDModule_SETTING)ConvertTool.BytesToStruct(realResult, typeof(RFIDModule_SETTING));
            ///序號
            ModuleTypeTxt.Text = RFM.assType;
            ///協議
            ModuleProtocolTxt.Text = RFM.assProtocol;
            ///初始化功率選單
            RFOutputPowerCom.Items.Clear();
            // Output power offers 1 to 30 as plain ints; SelectRfmPowerValue relies on the items
            // being ints.
            for (int i = 1; i <= 30; i++)
            {
                RFOutputPowerCom.Items.Add(i);

            }
            ///依型號顯示功率選項
            if (ModuleTypeTxt.Text.Contains("9810") || ModuleTypeTxt.Text.Contains("980C6"))
            {
                // The RFID0E, RFID0F and RFID10 items are shown only when the module type contains
                // "9810" or "980C6", and are collapsed otherwise, so they do not stay visible
                // after a different module is read.
                RFID0EComboboxItem.Visibility = Visibility.Visible;
                RFID0FComboboxItem.Visibility = Visibility.Visible;
                RFID10ComboboxItem.Visibility = Visibility.Visible;
            }
            else {
                RFID0EComboboxItem.Visibility = Visibility.Collapsed;
                RFID0FComboboxItem.Visibility = Visibility.Collapsed;
                RFID10ComboboxItem.Visibility = Visibility.Collapsed;
            }
            ///RF Power
            SelectRfmPowerValue(RFOutputPowerCom, RFM.usPowerLevel);
            //韌體版本
            ModuleVersionTxt.Text = RFM.assVer;
            //模組序 號
            ModuleNumberTxt.Text = RFM.assSN;
            //RF ShareMode
            RFRegulationsCom.SelectedIndex = Convert.ToInt32(RFM.usRegulation) - 1;
            
            // Write Power
            RFWritePowerCom.Items.Clear();
            // Only payloads of at least RFM_WRITE_POWER_PAYLOAD_SIZE bytes carry a write power;
            // shorter ones get one disabled placeholder item, selected so the box is not blank.
            if (_rfmPayloadLength >= RFM_WRITE_POWER_PAYLOAD_SIZE) {
                for (int i = 1; i <= 30; i++)
                {
                    RFWritePowerCom.Items.Add(i);
                }
                SelectRfmPowerValue(RFWritePowerCom, RFM.usWritePowerLevel);
                RFWritePowerCom.IsEnabled = true;
            } else {
                RFWritePowerCom.Items.Add(new ComboBoxItem() { Content = this.FindResource("RFMWritePowerUnsupported") as string, IsEnabled = false });
                RFWritePowerCom.SelectedIndex = 0;
                RFWritePowerCom.IsEnabled = false;
            }

            // Set only after every field is filled, so an exception above leaves the flag false.
            isReadRFIDeModule = true;
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new EnableOrDisableBtnDelegate(EnableOrDisableBtn), true);
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new MessageBoxUIUpdateDelegate(MessageBoxUIUpdate), this.FindResource("LoadOK") as string);
        }
    }

    /// <summary>
    /// Selects a power level in the combo box. Values 1 to 30 select the matching int item; the
    /// cast matters because a boxed byte does not equal a boxed int, so SelectedItem would find
    /// nothing. Any other value, such as 0 or 45, is inserted at the top as a disabled item showing
    /// the raw number, and selected, so the device's value stays visible.
    /// </summary>
    private void SelectRfmPowerValue(ComboBox comboBox, byte value)
    {
        if (comboBox == null) return;

        if (value >= 1 && value <= 30)
        {
            comboBox.SelectedItem = (int)value;
            return;
        }

        ComboBoxItem unsupportedItem = new ComboBoxItem()
        {
            Content = value.ToString(),
            IsEnabled = false
        };
        comboBox.Items.Insert(0, unsupportedItem);
        comboBox.SelectedItem = unsupportedItem;
    }
    #endregion

    #region"SetRFIDColumnData 處理 RFID設定內容訊息"
    /// <summary>
    /// Fills the RFID settings page from an RFID_SETTING struct. Each assignment has its own try,
    /// so a value that throws falls back to a fixed default without stopping the rest.
    /// </summary>
    private void SetRFIDColumnData(byte[] data) {
        byte[] realResult=null;
        if (System.Text.Encoding.Default.GetString(data).Contains("FB:")){
            realResult = ConvertTool.removeRedundantByte(data);
        }
        else {
            realResult = data;
        }

        RFID = (RFID_SETTING)ConvertTool.BytesToStruct(realResult, typeof(RFID_SETTING));
        //RFID傳送次數
        try
        {
            AdaptiveAntennaCom.SelectedIndex = RFID.usAdaptiveAntenna;
        }
        catch
        {
            AdaptiveAntennaCom.SelectedIndex = 0;
        }
        // 寫入重試次數
        try
        {
            WriteRetriesCom.SelectedIndex = RFID.usWriteRetries;
        }
        catch
        {
            WriteRetriesCom.SelectedIndex = 6;
        }
        //嘗試標籤編碼
        try
        {
            // The list starts at 1, so a device value of 3 selects index 2; if the assignment
            // throws, index 2 is used.
            TryEncodingLabelsCom.SelectedIndex = RFID.usLabelsTryEncoding-1;
        }
        catch
        {
            TryEncodingLabelsCom.SelectedIndex = 2;
        }
        ///Error handingling void printout or fault without label
        ///'E' 69=65+4 Void Printout or Fault without Label 整列印後倒退並噴印錯誤資訊在標籤上
        ///'P' 80=80+0 Only Void Printout 先噴印錯誤資訊在標籤上，再倒退整列印
        ///'D'68=64+4  Only Fault without Label 倒退下一張標籤並噴印錯誤資訊在標籤上
        if (RFID.usErrorHandling==69) {
            ErrorHandlingCom.SelectedIndex = 2;
        } else if (RFID.usErrorHandling==80) {
            ErrorHandlingCom.SelectedIndex = 1;
        } else {
            // Only codes 69 and 80 have their own entries; every other code, including 68, shows
            // index 0.
            ErrorHandlingCom.SelectedIndex = 0;
        }
        //VOID列印速度1:A、 2:B、 3:C、 4:D
        try
        {
            // The list starts at 2, so a speed of 4 selects index 2.
            VoidPrintSpeedCom.SelectedIndex = RFID.usVoidPrintSpeed-2;
        }
        catch {
            VoidPrintSpeedCom.SelectedIndex = 0;
        }
        ///Tag type  EPCC1/EPCGen2, ISO18000-6B
        try
        {
            // Tag types start at 1, so an smTagType of 1 selects index 0; if the assignment
            // throws, index 7 is used.
            TagTypeCom.SelectedIndex = RFID.smTagType - 1;
        }
        catch {
            TagTypeCom.SelectedIndex = 7;
        }
       
        /// 標籤位置 Tag step space(dot)
        try
        {
            // The value passes through ChkDPIandChangePixelToUnit before it is shown; if that
            // throws, the field shows 0.
            PositionTagTxt.Text = ChkDPIandChangePixelToUnit(RFID.smPositionTag).ToString();
        }
        catch {
            PositionTagTxt.Text = "0";
        }
        ///En Void輸出長度
        try
        {
            LengthOfVoidPrintoutTxt.Text = ChkDPIandChangePixelToUnit(RFID.smLengthVoidPrintout).ToString();
        }
        catch
        {
            LengthOfVoidPrintoutTxt.Text = "0";
        }
        ///貼標後讀寫
        try
        {
            ReadWriteAfterCutCom.SelectedIndex = RFID.usBackAfterReadWrite;
        }
        catch
        {
            ReadWriteAfterCutCom.SelectedIndex = 0;
        }
        ///有效標籤 Maximum valid label amount(if 0 no count function) 
        try
        {
            NumOfValidLabelTxt.Text = RFID.ulNumberOfValidLabels.ToString();
        }
        catch
        {
            NumOfValidLabelTxt.Text = "";
        }
        ///無效標籤 Maximum invalid label amount(if 0 no count function)
        try
        {
            NumOfVoidLabelTxt.Text = RFID.ulNumberOfInValidLabels.ToString();
        }
        catch {
            NumOfVoidLabelTxt.Text = "";
        }
        ///Position for starting to read/Write
        try
        {
            ShiftRWPositionCom.SelectedIndex = RFID.usShiftRW_Position;
        }
        catch {
            ShiftRWPositionCom.SelectedIndex = 0;
        }

        // Marks the RFID settings as loaded, then re-enables the buttons and reports LoadOK on the
        // dispatcher at Background priority.
        isReadRFIDSetting = true;
        this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new EnableOrDisableBtnDelegate(EnableOrDisableBtn), true);
        this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new MessageBoxUIUpdateDelegate(MessageBoxUIUpdate), this.FindResource("LoadOK") as string);
    }
    #endregion

    #region "SetReadRFIDColumnData 處理讀RFID 資訊"
    /// <summary>
    /// Shows the tag read reply; each text field has its own try, so a field that fails comes up
    /// empty.
    /// </summary>
    private void SetReadRFIDColumnData(byte[] data) {
        byte[] realResult=null;
        if (System.Text.Encoding.Default.GetString(data).Contains("FB:")){
            realResult = ConvertTool.removeRedundantByte(data);
        }
        else
            {
                realResult = data;
            }
        ReadRFID = (ReadRFID_SETTING) ConvertTool.BytesToStruct(realResult, typeof(ReadRFID_SETTING));
        ///Tag data
        try
        {
            TagDataTxt.Text = ReadRFID.assTagData;
        }
        catch
        {
            TagDataTxt.Text = "";
        }
        ///2.Memory bank size (bits)
        try {
            // Builds text such as "Tid:96,EPC:128,User:0" followed by the Bits resource;
            // FindResource throws when the key is missing, and the catch turns that into an empty
            // field.
            MemoryBankSizeTxt.Text = "Tid:" + ReadRFID.umTidBankSize.ToString() + ",EPC:" + ReadRFID.umEpcBankSize.ToString() + ",User:" + ReadRFID.umUserBankSize.ToString()+ FindResource("Bits")?.ToString();
        }
        catch {
            MemoryBankSizeTxt.Text = "";
        }

        ///3.Protocol bits (bits)
        try
        {
            ProtocolBitsTxt.Text = ReadRFID.umProtocalBits.ToString();
        }
        catch {
            ProtocolBitsTxt.Text = "";
        }

        ///5.TID information
        try
        {
            TidInformationTxt.Text = ReadRFID.assTidInfo;
        }
        catch
        {
            TidInformationTxt.Text = "";
        }

        ///2.Access Password & Kill Password
        try
        {
            PasswordStatusTxt.Text ="Access Pwd:"+ ReadRFID.assAccessPwd + ",Kill Pwd:" + ReadRFID.assKillPwd;
        }
        catch
        {
            PasswordStatusTxt.Text = "";
        }

        this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new EnableOrDisableBtnDelegate(EnableOrDisableBtn), true);
        this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new MessageBoxUIUpdateDelegate(MessageBoxUIUpdate), this.FindResource("LoadOK") as string);
    }
    #endregion

    #region "SetEhternetColumnData 處理乙太網路設定訊息"
    /// <summary>
    /// Fills the wired network fields from a DEVICE_SETTING. The payload length is recorded before
    /// the bytes are marshalled into the shared CIFS.
    /// </summary>
    private void SetEhternetColumnData(byte[] data) {
        byte[] realResult = null;
        if (System.Text.Encoding.Default.GetString(data).Contains("FB:"))
        {
            realResult = ConvertTool.removeRedundantByte(data);
        }
        else
        {
            realResult = data;
        }
        RecordDeviceSettingPayload(realResult);
        CIFS = (DEVICE_SETTING)ConvertTool.BytesToStruct(realResult, typeof(DEVICE_SETTING));
        ///IP
        NetIPTxt.Text = ConvertTool.getCombineValue(CIFS.ausEthernet_IP, "IP");
        //Mask
        NetMaskTxt.Text = ConvertTool.getCombineValue(CIFS.ausEthernet_NetMask, "MASK");
        ///Gateway
        NetGatewayTxt.Text = ConvertTool.getCombineValue(CIFS.ausEthernet_Gateway, "GATEWAY");
        //DHCP Timeout
        DHCPTimeoutTxt.Text = CIFS.umEthernet_DHCP_timeout.ToString();
        //Port NUmber
        NetPortNoTxt.Text = CIFS.umEthernet_PortNum.ToString();
          //Net Printer name
        NetPrinterNameTxt.Text = CIFS.assNETName;
        ///IP Mode 
        int netIPMode = CIFS.umEthernet_EnDHCP;
        // Only modes 0 and 1 are mapped; any other value leaves the previous selection.
        if (netIPMode == 0)
        {
            NetIPModeCome.SelectedIndex = 0;
        }
        else if (netIPMode == 1)
        {
            NetIPModeCome.SelectedIndex = 1;
        }
        // The write and web page buttons are enabled only after a load succeeds.
        WriteNetBtn.IsEnabled = true;
        openPrinterWebBtn.IsEnabled = true;
        isEthernetLoaded = true;
        MessageBoxUIUpdate(this.FindResource("LoadOK") as string);
    }
    #endregion

    #region"setEquiryIPWindow 處理查詢有線網路設備訊息"

    /// <summary>
    /// A new EnqueryIP window is filled on each reply, but widowInitial is given it only while
    /// IsEnqueryIPWindowVisible is set.
    /// </summary>
    private void setEquiryIPWindow(byte[] data)
    {
        EnqueryIP window = new EnqueryIP();
        byte[] realResult = null;
        if (System.Text.Encoding.Default.GetString(data).Contains("FB:"))
        {
            realResult = ConvertTool.removeRedundantByte(data);
        }
        else
        {
            realResult = data;
        }
        IP_INFO ipInfo = (IP_INFO)ConvertTool.BytesToStruct(realResult, typeof(IP_INFO));
        window.IPTxT.Text = ConvertTool.getCombineValue(ipInfo.ausAddr_IP, "IP");
        window.MaskTxt.Text = ConvertTool.getCombineValue(ipInfo.ausAddr_NetMask, "MASK");
        window.GatewayTxt.Text = ConvertTool.getCombineValue(ipInfo.ausAddr_Gateway, "GATEWAY");
        if (IsEnqueryIPWindowVisible)
        {
            widowInitial(window);
        }
    }
    #endregion

    #region "SetRS232ColumnData 處理RS-232設定訊息"
    /// <summary>
    /// Maps the serial settings. A baud rate outside the eight listed leaves BaudRateCom unchanged;
    /// data bits other than 7 or 8 and stop bits other than 1 or 2 leave their selections unchanged
    /// too.
    /// </summary>
    private void SetRS232ColumnData(byte[] data) {
        byte[] realResult = null;
        if (System.Text.Encoding.Default.GetString(data).Contains("FB:"))
        {
            realResult = ConvertTool.removeRedundantByte(data);
        }
        else
        {
            realResult = data;
        }
        RecordDeviceSettingPayload(realResult);
        CIFS = (DEVICE_SETTING)ConvertTool.BytesToStruct(realResult, typeof(DEVICE_SETTING));
        
        //BaudRate
        switch (CIFS.ulRS232_BaudRate)
        {
            case 1200: BaudRateCom.SelectedIndex = 0; break;
            case 2400: BaudRateCom.SelectedIndex = 1; break;
            case 4800: BaudRateCom.SelectedIndex = 2; break;
            case 9600: BaudRateCom.SelectedIndex = 3; break;
            case 19200: BaudRateCom.SelectedIndex = 4; break;
            case 38400: BaudRateCom.SelectedIndex = 5; break;
            case 57600: BaudRateCom.SelectedIndex = 6; break;
            case 115200: BaudRateCom.SelectedIndex = 7; break;
        }
        //DataBits
        if (CIFS.umRS232_DataBits == 7)
        {
            DatabitsCom.SelectedIndex = 0;
        }
        else if (CIFS.umRS232_DataBits == 8)
        {
            DatabitsCom.SelectedIndex = 1;
        }
        //Parity
        ParityCom.SelectedIndex = CIFS.umRS232_Parity;
        //Stop
        if (CIFS.umRS232_StopBits == 1)
        {
            StopBitsCom.SelectedIndex = 0;
        }
        else if (CIFS.umRS232_StopBits == 2)
        {
            StopBitsCom.SelectedIndex = 1;
        }
        // Parity and flow control are used directly as indexes, so the item order in those combo
        // boxes must match the device's numbering.
        FlowControlCom.SelectedIndex = CIFS.umRS232_FlowCtrl;
        SetRS232Btn.IsEnabled = true;
        MessageBoxUIUpdate(this.FindResource("LoadOK") as string);
    }
    #endregion

    #region "SetWifiColumnData 處理無線網路設定訊息"
    /// <summary>
    /// Stores the size of the last DEVICE_SETTING payload; null gives 0.
    /// </summary>
    private void RecordDeviceSettingPayload(byte[] buffer)
    {
        _currentDeviceSettingPayloadLength = buffer == null ? 0 : buffer.Length;
    }

    /// <summary>
    /// Returns the firewall field to its unsupported state: read-only, skipped by Tab, and empty.
    /// </summary>
    private void ResetWifiFirewallCapability()
    {
        _currentDeviceSupportsWifiFirewall = false;
        if (FirewallIPTxt != null)
        {
            FirewallIPTxt.IsReadOnly = true;
            FirewallIPTxt.IsTabStop = false;
            FirewallIPTxt.Text = string.Empty;
        }
    }

    /// <summary>
    /// The firewall field becomes editable only when the payload has at least
    /// DEVICE_SETTING_FIREWALL_SIZE bytes. This reads CIFS.ausWifi_Firewall, so it must run after
    /// CIFS has been marshalled from the same buffer, as SetWifiColumnData does.
    /// </summary>
    private void UpdateWifiFirewallCapability(byte[] buffer)
    {
        _currentDeviceSupportsWifiFirewall = buffer != null && buffer.Length >= DEVICE_SETTING_FIREWALL_SIZE;
        if (FirewallIPTxt != null)
        {
            FirewallIPTxt.IsReadOnly = !_currentDeviceSupportsWifiFirewall;
            FirewallIPTxt.IsTabStop = _currentDeviceSupportsWifiFirewall;
        }

        if (_currentDeviceSupportsWifiFirewall && CIFS.ausWifi_Firewall != null)
        {
            FirewallIPTxt.Text = ConvertTool.getCombineValue(CIFS.ausWifi_Firewall, "IP");
        }
        else if (FirewallIPTxt != null)
        {
            FirewallIPTxt.Text = string.Empty;
        }
    }

    private void SetWifiColumnData(byte[] data)
    {
        byte[] realResult = null;
        if (System.Text.Encoding.Default.GetString(data).Contains("FB:"))
        {
            realResult = ConvertTool.removeRedundantByte(data);
        }
        else
        {
            realResult = data;
        }

        RecordDeviceSettingPayload(realResult);
        CIFS = (DEVICE_SETTING)ConvertTool.BytesToStruct(realResult, typeof(DEVICE_SETTING));
        UpdateWifiFirewallCapability(realResult);
        ///WiFi Connect status
        if (Convert.ToInt32(CIFS.usWifi_Link) == 0)
        {
            WifiConnectLabel.Content = this.FindResource("Disonnected") as string;
            WifiConnectImg.Source = new BitmapImage(new Uri("Images/grey_circle.png", UriKind.Relative));
        }
        else
        {
            WifiConnectLabel.Content = this.FindResource("Connected") as string;
            WifiConnectImg.Source = new BitmapImage(new Uri("Images/green_circle.png", UriKind.Relative));
        }
        //WiFi-IP
        IPTxt.Text = ConvertTool.getCombineValue(CIFS.ausWifi_IP, "IP");

        //WiFi-Gateway
        GatewayTxt.Text = ConvertTool.getCombineValue(CIFS.ausWifi_Gateway, "GATEWAY");
       
        //WiFi-PortNumber
        PortNoTxt.Text = CIFS.umWifi_PortNum.ToString();
        // The same port number goes to both port fields.
        APPortNoTxt.Text = CIFS.umWifi_PortNum.ToString();
        //WiFi-Mask
        MaskTxt.Text = ConvertTool.getCombineValue(CIFS.ausWifi_NetMask, "MASK");
        //WiFi -印表機名稱
        PrinterNameTxt.Text = CIFS.assNETName;

        //IP-Mode
        IPModeCome.SelectedIndex = CIFS.umWifi_EnDHCP;

        //WiFi.Mode
        WifiModeCome.SelectedIndex = Convert.ToInt32(CIFS.usWifi_Mode);

        ///Encry
        int netWiFiEncryption = Convert.ToInt32(CIFS.usWifi_EncryptAlgorithm);
        ///Auth
        int netWiFiAuth = Convert.ToInt32(CIFS.usWifi_AuthMode);
        // Encryption codes 3, 4 and 0 map to indexes 1, 2 and 0; any other code leaves the
        // previous selection. Authentication codes 2, 3 and 0 are mapped the same way below.
        if (netWiFiEncryption == 3)
        {
            EncrypCom.SelectedIndex = 1;
        }
        else if (netWiFiEncryption == 4)
        {
            EncrypCom.SelectedIndex = 2;
        }
        else if (netWiFiEncryption == 0)
        {
            EncrypCom.SelectedIndex = 0;
        }
        //Auth
        if (netWiFiAuth == 2)
        {
            AuthCom.SelectedIndex = 1;
        }
        else if (netWiFiAuth == 3)
        {
            AuthCom.SelectedIndex = 2;
        }
        else if (netWiFiAuth == 0)
        {
            AuthCom.SelectedIndex = 0;
        }
       
        ///WiFi Name
        APNameTxt.Text = CIFS.assWifi_AP_Name;
        ///WiFi SSId
        APSSIDTxt.Text = CIFS.assAPSSID;
        ///WiFi passward
        PwdTxt.Password = CIFS.assPassword;
        // Writing is enabled and isWIFILoaded is set only after every field is filled.
        WriteWIFIBtn.IsEnabled = true;
        isWIFILoaded = true;
        MessageBoxUIUpdate(this.FindResource("LoadOK") as string);
    }
    #endregion

    #region "SetTIDColumnData 處理 設定gapdet type市的訊息"
    /// <summary>
    /// Only the gap detection type is read from this reply; the write button is enabled only for
    /// index 0 or 1, and any other index leaves it as it was.
    /// </summary>
    private void SetTIDColumnData(byte[] data)
    {
        byte[] realResult = null;
        if (System.Text.Encoding.Default.GetString(data).Contains("FB:"))
        {
            realResult = ConvertTool.removeRedundantByte(data);
        }
        else
        {
            realResult = data;
        }
        RecordDeviceSettingPayload(realResult);
        CIFS = (DEVICE_SETTING)ConvertTool.BytesToStruct(realResult, typeof(DEVICE_SETTING));

        GapDetTypeCom.SelectedIndex = CIFS.usGapDetType;
        if (GapDetTypeCom.SelectedIndex == 0 || GapDetTypeCom.SelectedIndex == 1)
        {
            GapDetTypeWriteBtn.IsEnabled = true;
        }
        MessageBoxUIUpdate(this.FindResource("LoadOK") as string);
    }
    #endregion

    #region "SetBluetoothColumnData 處理藍芽設定訊息"
    /// <summary>
    /// Fills the Bluetooth fields from a DEVICE_SETTING. The PIN bytes are decoded, then line
    /// breaks, tabs, spaces and nulls are removed, so "1234\0\0" shows as "1234".
    /// </summary>
    private void SetBluetoothColumnData(byte[] data)
    {
        byte[] realResult = null;
        if (System.Text.Encoding.Default.GetString(data).Contains("FB:"))
        {
            realResult = ConvertTool.removeRedundantByte(data);
        }
        else
        {
            realResult = data;
        }
        RecordDeviceSettingPayload(realResult);
        CIFS = (DEVICE_SETTING)ConvertTool.BytesToStruct(realResult, typeof(DEVICE_SETTING));

        //BT device name
        BlueNameTxt.Text = CIFS.ausBTDeviceName;
        //BT Pin
        BluePinTxt.Text = Encoding.Default.GetString(CIFS.ausBTPincode).Replace("\n", "").Replace(" ", "").Replace("\t", "").Replace("\r", "").Replace(" ", "").Replace("\0", "");
        WriteBlueBtn.IsEnabled = true;
        isBTLoaded = true;
        MessageBoxUIUpdate(this.FindResource("LoadOK") as string);
    }
    #endregion

    #region "setEquiryBTMacWindow 處理查詢藍芽MAC訊息"
    /// <summary>
    /// Skips the first three characters and puts a colon after every two characters: "001122AABBCC"
    /// becomes "00:11:22:AA:BB:CC". The pattern replaces each complete run of twelve characters,
    /// and characters left after the last run stay as they are. The window is opened for every
    /// reply.
    /// </summary>
    private void setEquiryBTMacWindow(byte[] data)
    {
        EnqueryBTMAC window = new EnqueryBTMAC();
        byte[] realResult = null;
        if (System.Text.Encoding.Default.GetString(data).Contains("FB:"))
        {
            realResult = ConvertTool.removeRedundantByte(data);
        }
        else
        {
            realResult = data;
        }
        string btMacData = System.Text.Encoding.Default.GetString(realResult).Substring(3);
        string parttern = "(.{2})(.{2})(.{2})(.{2})(.{2})(.{2})";
        string replacement = "$1:$2:$3:$4:$5:$6";
            string btMac = System.Text.RegularExpressions.Regex.Replace(btMacData, parttern, replacement);
        window.BtMaceTxt.Text = btMac;
        widowInitial(window);
    }
    #endregion

    #region "setEquiryETHMacWindow 處理查詢乙太網路設備MAC訊息"
    /// <summary>
    /// Byte 0 is skipped and bytes 1 to 6 are written as two-digit upper-case hex, so 0x0A shows as
    /// "0A"; a reply shorter than seven bytes throws IndexOutOfRangeException.
    /// </summary>
    private void setEquiryETHMacWindow(byte[] data)
    {
        byte[] realResult = null;
        if (System.Text.Encoding.Default.GetString(data).Contains("FB:"))
        {
            realResult = ConvertTool.removeRedundantByte(data);
        }
        else
        {
            realResult = data;
        }
        NetMacAddLabel.Content = realResult[1].ToString("X02") + ":" + realResult[2].ToString("X02") + ":" + realResult[3].ToString("X02") + ":" + realResult[4].ToString("X02") + ":" + realResult[5].ToString("X02") + ":" + realResult[6].ToString("X02");
    }
    #endregion

    #region "setEquiryWifiMacWindow 處理查詢無線網路設備MAC訊息"
    /// <summary>
    /// In this reply bytes 4 to 15 are already ASCII hex characters, taken two at a time: the
    /// characters "001A2B3C4D5E" become "00:1A:2B:3C:4D:5E".
    /// </summary>
    private void setEquiryWifiMacWindow(byte[] data)
    {      
        byte[] realResult = null;
        if (System.Text.Encoding.Default.GetString(data).Contains("FB:"))
        {
            realResult = ConvertTool.removeRedundantByte(data);
        }
        else
        {
            realResult = data;
        }
        string macAdd = Convert.ToChar(realResult[4]).ToString() + Convert.ToChar(realResult[5]) + ":" + Convert.ToChar(realResult[6]) + Convert.ToChar(realResult[7]) + ":" + Convert.ToChar(realResult[8]) + Convert.ToChar(realResult[9]) + ":" + Convert.ToChar(realResult[10]) + Convert.ToChar(realResult[11]) + ":" + Convert.ToChar(realResult[12]) + Convert.ToChar(realResult[13]) + ":" + Convert.ToChar(realResult[14]) + Convert.ToChar(realResult[15]);
        WifiMacLabel.Content = macAdd;
    }
    #endregion

    #region "ReadUHFGen2 處理讀UHF標籤訊息"

    /// <summary>
    /// Nulls and CRLF pairs are removed from the reply text. Text shorter than four characters is
    /// treated as a status message: it goes to the result box, and the data box is cleared and
    /// disabled. Longer text is the tag data, and the result box shows a success word in the UI
    /// language, the same Chinese text for zh-TW and zh-CN.
    /// </summary>
    private void ReadUHFGen2(byte[] data)
    {
        
        byte[] realResult = null;
        if (System.Text.Encoding.Default.GetString(data).Contains("FB:"))
        {
            realResult = ConvertTool.removeRedundantByte(data);
        }
        else
        {
            realResult = data;
        }
        string result = System.Text.Encoding.Default.GetString(realResult).Replace("\0", "").Replace("\r\n", "");
        if (result.Length < 4)
        {
            ReadDataResultGen2Txt.Text = result;
            ReadDataGen2Txt.Text = "";
            ReadDataGen2Txt.IsEnabled = false;
            return;
        }
        ReadDataGen2Txt.IsEnabled = true;
            ReadDataGen2Txt.Text = result;
        if (Resourecs == "zh-TW")
        {
            ReadDataResultGen2Txt.Text = "成功";
        }
        else if (Resourecs == "zh-CN")
        {
            ReadDataResultGen2Txt.Text = "成功";
        }
        else
        {
            ReadDataResultGen2Txt.Text = "Success";
        }
        this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new EnableOrDisableBtnDelegate(EnableOrDisableBtn), true);
        this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new MessageBoxUIUpdateDelegate(MessageBoxUIUpdate), this.FindResource("LoadOK") as string);
    }
    #endregion


}
