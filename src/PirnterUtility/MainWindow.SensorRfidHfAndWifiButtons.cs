/*
 * Button handlers for the printer's sensor, RFID module, RFID, calibration, changelog, HF RFID
 * consumable and WIFI pages. Nearly every handler switches on the DeviceType string and sends the
 * same logical command through one of three helpers: USBConnectAndSendCmd, SocketConnectAndSendCmd
 * with "W" for WIFI or "E" for Ethernet, or SerialPortConnect for RS232. Many handlers run inside
 * ExecuteDeviceAction or ExecuteReadAction under a label from L. They share window fields such as
 * _rfmPayloadLength, RFMData, isGetDPI, _Changelog and deviceSetAndRead, and flags on USBConnect.
 * The HF RFID path is USB only: TryReadHFRFIDUsb polls USBConnect until a reply or a timeout, and
 * two parsers turn the reply into text boxes or grid rows.
 */
using PirnterUtility.Tool;
using PrinterUtility;
using PrinterUtility.Tool;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Net.Sockets;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace PirnterUtility
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Validates the sensor combo boxes, then writes the sensor settings. Only the key
        /// "SetSensor" is passed, with no command string.
        /// </summary>
        private void SetSensorBtn_Click(object sender, RoutedEventArgs e)
        {
            // L is given a resource key and a Chinese label, and the validation and send run
            // inside ExecuteDeviceAction.
            ExecuteDeviceAction(L("ActionWriteSensorSettings", "写入感测器设置"), () =>
            {
                // CheckSensorComboBoxEmpty returns true when a field is empty, so false here means
                // the settings may be sent.
                bool sensor = CheckSensorComboBoxEmpty();

                if (!sensor)
                {
                    // A DeviceType other than the four listed strings matches no case, so nothing
                    // is sent and no message is shown.
                    switch (DeviceType)
                    {
                        case "USB":
                            // Only the USB branch calls EnableOrDisableBtn(false) before sending.
                            EnableOrDisableBtn(false);
                            USBConnectAndSendCmd("SetSensor");
                            break;
                        case "WIFI":
                            // The WIFI and Ethernet branches differ only in the first argument,
                            // "W" or "E".
                            SocketConnectAndSendCmd("W", "SetSensor");
                            break;
                        case "RS232":
                            SerialPortConnect("SetSensor");
                            break;
                        case "Ethernet":
                            SocketConnectAndSendCmd("E", "SetSensor");
                            break;
                    }
                }
                else if (sensor)
                {
                    // FindResource throws if the ColumnEmpty key cannot be found. The as-cast
                    // yields null if the resource is not a string.
                    MessageBox.Show(this.FindResource("ColumnEmpty") as string);
                }
            });
        }

        /// <summary>
        /// Sends the "&amp;DEFAULT,s" command under the "Default" key. It has no
        /// ExecuteDeviceAction wrapper, no validation and no confirmation.
        /// </summary>
        private void DefaultSensorBtn_Click(object sender, RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":
                    USBConnectAndSendCmd("Default", "&DEFAULT,s\r\n");
                    break;
                case "WIFI":
                    SocketConnectAndSendCmd("W", "Default", "&DEFAULT,s\r\n");
                    break;
                case "RS232":
                    SerialPortConnect("Default", "&DEFAULT,s\r\n");
                    break;
                case "Ethernet":
                    SocketConnectAndSendCmd("E", "Default", "&DEFAULT,s\r\n");
                    break;
            }
        }

        /// <summary>
        /// Reads the RFID module information. Before anything is sent, it clears the module state
        /// from any earlier read, so none of those values remain if this read produces no reply.
        /// </summary>
        private void ReadRFIDModuleBtn_Click(object sender, RoutedEventArgs e)
        {
            RFMData = null;
            // Resetting to RFM_LEGACY_PAYLOAD_SIZE matters to SetRFIDModuleBtn_Click. That method
            // validates the write power combo only when this length is at least
            // RFM_WRITE_POWER_PAYLOAD_SIZE, so after this reset the write power is not checked
            // until something raises the length again.
            _rfmPayloadLength = RFM_LEGACY_PAYLOAD_SIZE;
            isReadRFIDeModule = false;
            // The write power combo is disabled and cleared. A SelectedIndex of -1 means no item
            // is selected.
            RFWritePowerCom.IsEnabled = false;
            RFWritePowerCom.SelectedIndex = -1;

            ExecuteReadAction(L("ActionReadRfidModuleInfo", "读取 RFID 模块信息"), () =>
            {
                switch (DeviceType)
                {
                    case "USB":
                        // When PrinterDPI is still 0, a PI query is sent before the RFM query in
                        // the same action. Only the USB branch also sets isGetDPI.
                        if (UnitChange.PrinterDPI == 0)
                        {
                            isGetDPI = true;
                            // Each query passes two command strings that differ only in their last
                            // letter. The letter after the query name (U, W, R or E) matches the
                            // transport of the branch.
                            USBConnectAndSendCmd("PI", "&GET,PI,U,s\r\n", "&GET,PI,U,d\r\n");
                        }

                        EnableOrDisableBtn(false);
                        // In this method, EnableOrDisableBtn(false) comes after the optional DPI
                        // query. ReadRFIDBtn_Click calls it before the DPI query.
                        USBConnectAndSendCmd("RFM", "&GET,RFM,U,s\r\n", "&GET,RFM,U,d\r\n");
                        break;
                    case "WIFI":
                        if (UnitChange.PrinterDPI == 0)
                        {
                            SocketConnectAndSendCmd("W", "PI", "&GET,PI,W,s\r\n", "&GET,PI,W,d\r\n");
                        }

                        SocketConnectAndSendCmd("W", "RFM", "&GET,RFM,W,s\r\n", "&GET,RFM,W,d\r\n");
                        break;
                    case "RS232":
                        if (UnitChange.PrinterDPI == 0)
                        {
                            SerialPortConnect("PI", "&GET,PI,R,s\r\n", "&GET,PI,R,d\r\n");
                        }

                        SerialPortConnect("RFM", "&GET,RFM,R,s\r\n", "&GET,RFM,R,d\r\n");
                        break;
                    case "Ethernet":
                        if (UnitChange.PrinterDPI == 0)
                        {
                            SocketConnectAndSendCmd("E", "PI", "&GET,PI,E,s\r\n", "&GET,PI,E,d\r\n");
                        }

                        SocketConnectAndSendCmd("E", "RFM", "&GET,RFM,E,s\r\n", "&GET,RFM,E,d\r\n");
                        break;
                }
            });
        }

        /// <summary>
        /// Writes the RFID module settings after validation. The output power must parse as an
        /// integer from 1 to 30. Convert.ToString of a null SelectedItem gives an empty string, so
        /// an unselected combo fails TryParse. For example, "30" passes, while "31", "0" and an
        /// empty selection fail.
        /// </summary>
        private void SetRFIDModuleBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteDeviceAction(L("ActionWriteRfidModuleSettings", "写入 RFID 模块设置"), () =>
            {
                bool EmptyCheck = false;
                bool outputPowerValid = int.TryParse(Convert.ToString(RFOutputPowerCom.SelectedItem), out int outputPower) && outputPower >= 1 && outputPower <= 30;
                bool writePowerValid = true;
                // The write power is checked only when the last module read reported a payload of
                // at least RFM_WRITE_POWER_PAYLOAD_SIZE. Otherwise writePowerValid stays true, so
                // an empty, disabled write power combo does not block the write.
                if (_rfmPayloadLength >= RFM_WRITE_POWER_PAYLOAD_SIZE)
                {
                    writePowerValid = int.TryParse(Convert.ToString(RFWritePowerCom.SelectedItem), out int writePower) && writePower >= 1 && writePower <= 30;
                }

                // An out-of-range power, an invalid write power or a missing regulation all set
                // EmptyCheck. Each of these shows the same ColumnEmpty message.
                if (!outputPowerValid || !writePowerValid || RFRegulationsCom.SelectedIndex == -1)
                {
                    EmptyCheck = true;
                }

                if (!EmptyCheck)
                {
                    switch (DeviceType)
                    {
                        case "USB":
                            EnableOrDisableBtn(false);
                            // USBConnect.IsSetRFIDModule is true only for the duration of the
                            // SetRFM send and is lowered right after it.
                            USBConnect.IsSetRFIDModule = true;
                            USBConnectAndSendCmd("SetRFM");
                            USBConnect.IsSetRFIDModule = false;
                            break;
                        case "WIFI":
                            SocketConnectAndSendCmd("W", "SetRFM");
                            break;
                        case "RS232":
                            SerialPortConnect("SetRFM");
                            break;
                        case "Ethernet":
                            SocketConnectAndSendCmd("E", "SetRFM");
                            break;
                    }
                }
                else if (EmptyCheck)
                {
                    MessageBox.Show(this.FindResource("ColumnEmpty") as string);
                }

            });
        }

        /// <summary>
        /// Sends the "&amp;DEFAULT,M" command directly, with no wrapper or confirmation.
        /// </summary>
        private void DeafultRFIDModuleBtn_Click(object sender, RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":
                    USBConnectAndSendCmd("Default", "&DEFAULT,M\r\n");
                    break;
                case "WIFI":
                    SocketConnectAndSendCmd("W", "Default", "&DEFAULT,M\r\n");
                    break;
                case "RS232":
                    SerialPortConnect("Default", "&DEFAULT,M\r\n");
                    break;
                case "Ethernet":
                    SocketConnectAndSendCmd("E", "Default", "&DEFAULT,M\r\n");
                    break;
            }
        }

        /// <summary>
        /// Reads the RFID settings. On every transport, the optional DPI query comes first and the
        /// RF query second. After that, IsRFID_Q is checked, and when it is true
        /// StartingBlockReadGen2Txt is overwritten with "1".
        /// </summary>
        private void ReadRFIDBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteReadAction(L("ActionReadRfidInfo", "读取 RFID 信息"), () =>
            {
                switch (DeviceType)
                {
                    case "USB":
                        // Here EnableOrDisableBtn(false) comes before the DPI query, which is the
                        // reverse of ReadRFIDModuleBtn_Click.
                        EnableOrDisableBtn(false);
                        if (UnitChange.PrinterDPI == 0)
                        {
                            isGetDPI = true;
                            USBConnectAndSendCmd("PI", "&GET,PI,U,s\r\n", "&GET,PI,U,d\r\n");
                        }

                        USBConnectAndSendCmd("RFID", "&GET,RF,U,s\r\n", "&GET,RF,U,d\r\n");

                        // IsRFID_Q is read after the RF query call returns, so the "1" replaces
                        // whatever the text box held at that point.
                        if (IsRFID_Q)
                        {
                            StartingBlockReadGen2Txt.Text = "1";
                        }
                        break;
                    case "WIFI":
                        if (UnitChange.PrinterDPI == 0)
                        {
                            SocketConnectAndSendCmd("W", "PI", "&GET,PI,W,s\r\n", "&GET,PI,W,d\r\n");
                        }

                        SocketConnectAndSendCmd("W", "RFID", "&GET,RF,W,s\r\n", "&GET,RF,W,d\r\n");

                        if (IsRFID_Q)
                        {
                            StartingBlockReadGen2Txt.Text = "1";
                        }
                        break;
                    case "RS232":
                        if (UnitChange.PrinterDPI == 0)
                        {
                            SerialPortConnect("PI", "&GET,PI,R,s\r\n", "&GET,PI,R,d\r\n");
                        }

                        SerialPortConnect("RFID", "&GET,RF,R,s\r\n", "&GET,RF,R,d\r\n");

                        if (IsRFID_Q)
                        {
                            StartingBlockReadGen2Txt.Text = "1";
                        }
                        break;
                    case "Ethernet":
                        if (UnitChange.PrinterDPI == 0)
                        {
                            SocketConnectAndSendCmd("E", "PI", "&GET,PI,E,s\r\n", "&GET,PI,E,d\r\n");
                        }

                        SocketConnectAndSendCmd("E", "RFID", "&GET,RF,E,s\r\n", "&GET,RF,E,d\r\n");

                        if (IsRFID_Q)
                        {
                            StartingBlockReadGen2Txt.Text = "1";
                        }
                        break;
                }

            });
        }

        /// <summary>
        /// Writes the RFID settings. It checks the text boxes and combo boxes in the
        /// TagSettingsLeft and HandlingErrorsRight panels, plus ShiftRWPositionCom separately.
        /// </summary>
        private void SetRFIDBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteDeviceAction(L("ActionWriteRfidSettings", "写入 RFID 设置"), () =>
            {
                bool TextEmptyCheck = CheckTextBoxEmpty(TagSettingsLeft, HandlingErrorsRight);
                bool ComboEmptyCheck = CheckComboBoxEmpty(TagSettingsLeft, HandlingErrorsRight);

                // ShiftRWPositionCom is checked before the other results are looked at, and a
                // missing selection returns from the lambda at once.
                if (ShiftRWPositionCom.SelectedIndex == -1)
                {
                    MessageBox.Show(this.FindResource("ColumnEmpty") as string);
                    return;
                }

                if (!TextEmptyCheck && !ComboEmptyCheck)
                {
                    switch (DeviceType)
                    {
                        case "USB":
                            EnableOrDisableBtn(false);
                            USBConnectAndSendCmd("SetRFID");

                            // The two counter commands are sent after SetRFID and in a fixed
                            // order: valid count, then void count. IsChecked.Value expects true or
                            // false, because a null check state would throw. The Checked handlers
                            // below uncheck the box unless the user confirmed, so these extra
                            // commands are sent only after a confirmation.
                            if (NumOfValidLabelCheckbox.IsChecked.Value)
                                USBConnectAndSendCmd("Default", "&RFID_VALIDNO\r\n");

                            if (NumOfVoidLabelCheckbox.IsChecked.Value)
                                USBConnectAndSendCmd("Default", "&RFID_VOIDNO\r\n");
                            break;
                        case "WIFI":
                            SocketConnectAndSendCmd("W", "SetRFID");

                            if (NumOfValidLabelCheckbox.IsChecked.Value)
                                SocketConnectAndSendCmd("W", "Default", "&RFID_VALIDNO\r\n");

                            if (NumOfVoidLabelCheckbox.IsChecked.Value)
                                SocketConnectAndSendCmd("W", "Default", "&RFID_VOIDNO\r\n");
                            break;
                        case "RS232":
                            SerialPortConnect("SetRFID");

                            if (NumOfValidLabelCheckbox.IsChecked.Value)
                                SerialPortConnect("Default", "&RFID_VALIDNO\r\n");

                            if (NumOfVoidLabelCheckbox.IsChecked.Value)
                                SerialPortConnect("Default", "&RFID_VOIDNO\r\n");
                            break;
                        case "Ethernet":
                            SocketConnectAndSendCmd("E", "SetRFID");

                            if (NumOfValidLabelCheckbox.IsChecked.Value)
                                SocketConnectAndSendCmd("E", "Default", "&RFID_VALIDNO\r\n");

                            if (NumOfVoidLabelCheckbox.IsChecked.Value)
                                SocketConnectAndSendCmd("E", "Default", "&RFID_VOIDNO\r\n");
                            break;
                    }
                }
                else if (TextEmptyCheck | ComboEmptyCheck)
                {
                    MessageBox.Show(this.FindResource("ColumnEmpty") as string);
                }
            });
        }

        /// <summary>
        /// Sends the "&amp;DEFAULT,i" command under the "Default" key, with no wrapper or
        /// validation.
        /// </summary>
        private void DeafultRFIDBtn_Click(object sender, RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":
                    USBConnectAndSendCmd("Default", "&DEFAULT,i\r\n");
                    break;
                case "WIFI":
                    SocketConnectAndSendCmd("W", "Default", "&DEFAULT,i\r\n");
                    break;
                case "RS232":
                    SerialPortConnect("Default", "&DEFAULT,i\r\n");
                    break;
                case "Ethernet":
                    SocketConnectAndSendCmd("E", "Default", "&DEFAULT,i\r\n");
                    break;
            }
        }

        /// <summary>
        /// Asks for confirmation through a NumOfValidLabelHint window opened by widowInitial, and
        /// reads Result as soon as widowInitial returns.
        /// </summary>
        private void NumOfValidLabelCheckbox_Checked(object sender, RoutedEventArgs e)
        {
            NumOfValidLabelHint NumOfValidLabelHint = new NumOfValidLabelHint();
            widowInitial(NumOfValidLabelHint);

            // Result == true treats both false and null as a refusal.
            if (NumOfValidLabelHint.Result == true)
            {
                // On confirmation, the displayed count is set to "0".
                NumOfValidLabelTxt.Text = "0";
            }
            else
            {
                // Unchecking raises Unchecked rather than Checked, so this does not re-enter this
                // handler.
                NumOfValidLabelCheckbox.IsChecked = false;
            }
        }

        /// <summary>
        /// Works the same way as the valid-label handler, but for the void-label count and its own
        /// hint window.
        /// </summary>
        private void NumOfVoidLabelCheckbox_Checked(object sender, RoutedEventArgs e)
        {
            NumOfVoidLabelHint NumOfVoidLabelHint = new NumOfVoidLabelHint();
            widowInitial(NumOfVoidLabelHint);

            if (NumOfVoidLabelHint.Result == true)
            {
                NumOfVoidLabelTxt.Text = "0";
            }
            else
            {
                NumOfVoidLabelCheckbox.IsChecked = false;
            }
        }

        /// <summary>
        /// Sends the same "&amp;CALIBRATE,A,R" string on all four transports. Unlike the GET
        /// queries, the command carries no transport letter.
        /// </summary>
        private void AutoCalibrationBtn_Click(object sender, RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":
                    USBConnectAndSendCmd("CALIBRATE", "&CALIBRATE,A,R\r\n");
                    break;
                case "WIFI":
                    SocketConnectAndSendCmd("W", "CALIBRATE", "&CALIBRATE,A,R\r\n");
                    break;
                case "RS232":
                    SerialPortConnect("CALIBRATE", "&CALIBRATE,A,R\r\n");
                    break;
                case "Ethernet":
                    SocketConnectAndSendCmd("E", "CALIBRATE", "&CALIBRATE,A,R\r\n");
                    break;
            }
        }

        /// <summary>
        /// The "AUTODETECT" command has no leading "&amp;" and no transport letter. Only the USB
        /// call passes an explicit null third argument.
        /// </summary>
        private void LabelAutoCalibrationBtn_Click(object sender, RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":
                    USBConnectAndSendCmd("AUTODETECT", "AUTODETECT\r\n", null);
                    break;
                case "WIFI":
                    SocketConnectAndSendCmd("W", "AUTODETECT", "AUTODETECT\r\n");
                    break;
                case "RS232":
                    SerialPortConnect("AUTODETECT", "AUTODETECT\r\n");
                    break;
                case "Ethernet":
                    SocketConnectAndSendCmd("E", "AUTODETECT", "AUTODETECT\r\n");
                    break;
            }
        }

        /// <summary>
        /// Opens the ImplicitFunction window with DeviceType and only the connection fields of the
        /// current transport. The other transports' properties keep whatever the new instance
        /// starts with.
        /// </summary>
        private void DisplayAdvancedFeatures_Click(object sender, RoutedEventArgs e)
        {
            #region 進階功能視窗

            ImplicitFunction _ImplicitFunction = new ImplicitFunction();
            _ImplicitFunction.DeviceType = DeviceType;

            switch (DeviceType)
            {
                case "USB":
                    _ImplicitFunction.USBpath = USBpath;
                    break;
                case "WIFI":
                    _ImplicitFunction.WIFIIPAddress = WIFIIPAddress;
                    _ImplicitFunction.WifiProtNo = WifiProtNo;
                    break;
                case "RS232":
                    _ImplicitFunction.RS232PortName = RS232PortName;
                    break;
                case "Ethernet":
                    _ImplicitFunction.EthernetIP = EthernetIP;
                    _ImplicitFunction.EthernetPort = EthernetPort;
                    break;
            }
            // The window receives its connection values before widowInitial shows it.
            widowInitial(_ImplicitFunction);

            #endregion
        }

        /// <summary>
        /// Reads the changelog into a fresh ChangelogClass. A Changelog window opens only if the
        /// data gathered during the send is complete.
        /// </summary>
        private void DisplayChangeLog_Click(object sender, RoutedEventArgs e)
        {
            ExecuteReadAction(L("ActionReadChangelog", "读取更新日志"), () =>
            {
                // A new instance is created before sending, so Date and Version left from an
                // earlier read are never shown.
                _Changelog = new ChangelogClass();

                switch (DeviceType)
                {
                    case "USB":
                        USBConnectAndSendCmd("ReadChangelog", "&GET,Changelog,U,s\r\n", "&GET,Changelog,U,d\r\n");
                        break;
                    case "WIFI":
                        SocketConnectAndSendCmd("W", "ReadChangelog", "&GET,Changelog,W,s\r\n", "&GET,Changelog,W,d\r\n");
                        break;
                    case "RS232":
                        SerialPortConnect("ReadChangelog", "&GET,Changelog,R,s\r\n", "&GET,Changelog,R,d\r\n");
                        break;
                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "ReadChangelog", "&GET,Changelog,E,s\r\n", "&GET,Changelog,E,d\r\n");
                        break;
                }

                // The window opens only when both lists are non-null and have at least one entry.
                // An empty reply therefore shows nothing.
                if (_Changelog != null && _Changelog.Date != null && _Changelog.Version != null && _Changelog.Date.Count > 0 && _Changelog.Version.Count > 0)
                {
                    Changelog Changelog = new Changelog(_Changelog.Date, _Changelog.Version);
                    widowInitial(Changelog);
                }

                // _Changelog is cleared after every attempt, whether or not a window was opened.
                _Changelog = null;
            });
        }

        /// <summary>
        /// Reads the RFID tag information using three sends in a fixed order: &amp;RFID_ANTENNA
        /// with 1, then the RFTI query, then &amp;RFID_ANTENNA with 0. The final setting always
        /// follows the read.
        /// </summary>
        private void LoadReadRFIDBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteReadAction(L("ActionReadRfidTagInfo", "读取 RFID 标签信息"), () =>
            {
                switch (DeviceType)
                {
                    case "USB":

                        EnableOrDisableBtn(false);
                        USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n");
                        // USBConnect.IsReadRFIDTag is raised only around the RFTI query.
                        USBConnect.IsReadRFIDTag = true;
                        USBConnectAndSendCmd("ReadRFID", "&GET,RFTI,U,s\r\n", "&GET,RFTI,U,d\r\n");
                        USBConnect.IsReadRFIDTag = false;
                        USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n");
                        // After the closing antenna command, USBConnect.isCMDPass is cleared. Only
                        // the USB branch does this.
                        USBConnect.isCMDPass = false;
                        break;
                    case "WIFI":
                        SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n");
                        SocketConnectAndSendCmd("W", "ReadRFID", "&GET,RFTI,W,s\r\n", "&GET,RFTI,W,d\r\n");
                        SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n");
                        break;
                    case "RS232":
                        SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n");
                        SerialPortConnect("ReadRFID", "&GET,RFTI,R,s\r\n", "&GET,RFTI,R,d\r\n");
                        SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n");
                        break;
                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n");
                        SocketConnectAndSendCmd("E", "ReadRFID", "&GET,RFTI,E,s\r\n", "&GET,RFTI,E,d\r\n");
                        SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n");
                        break;
                }

            });
        }

        /// <summary>
        /// Sends one HF RFID command over USB and waits for the text reply. It returns false after
        /// reporting the error itself, so callers only need to return. responseText is empty on
        /// every failure path.
        /// </summary>
        private bool TryReadHFRFIDUsb(string command, bool waitForIdleBatch, out string responseText)
        {
            responseText = string.Empty;

            // The HF commands are only sent when DeviceType is "USB". Any other transport gets a
            // ValidationFail with the HFUsbOnly text.
            if (DeviceType != "USB")
            {
                ShowOperationResultOrMessageBox(CommResultType.ValidationFail, this.FindResource("HFUsbOnly") as string);
                return false;
            }

            // A null USBpath or a ConnectUSBDevice result other than 1 counts as a transport
            // error. USBConnect.LastResultMessage is used when it is not blank, and HFReadFail
            // otherwise.
            if (USBpath == null || USBConnect.ConnectUSBDevice(USBpath) != 1)
            {
                ShowOperationResultOrMessageBox(CommResultType.TransportError,
                    string.IsNullOrWhiteSpace(USBConnect.LastResultMessage) ? this.FindResource("HFReadFail") as string : USBConnect.LastResultMessage);
                return false;
            }

            // The receive flag, buffer and timeout flag are cleared before sending, so the loop
            // below cannot mistake a previous reply or timeout for this one.
            USBConnect.isReceiveData = false;
            USBConnect.mRecevieData = null;
            USBConnect.isTimeout = false;

            byte[] sendData = System.Text.Encoding.Default.GetBytes(command);
            // The tag passed to USBSendCMD is "HFHISINFO" for the history read and "HFTag" for the
            // current-tag read.
            USBConnect.USBSendCMD(waitForIdleBatch ? "HFHISINFO" : "HFTag", sendData);

            // Polls every 20 ms through WaitUiOrSleep. The loop ends only when
            // USBConnect.isReceiveData or USBConnect.isTimeout becomes true.
            while (!USBConnect.isReceiveData)
            {
                WaitUiOrSleep(20);
                if (USBConnect.isTimeout)
                {
                    break;
                }
            }

            // A timeout, a null buffer or a zero-length buffer all fail. If USBConnect still
            // reports Success, the failure is reported as Timeout; otherwise USBConnect's own
            // result type is passed on.
            if (USBConnect.isTimeout || USBConnect.mRecevieData == null || USBConnect.mRecevieData.Length == 0)
            {
                ShowOperationResultOrMessageBox(
                    USBConnect.LastResultType == CommResultType.Success ? CommResultType.Timeout : USBConnect.LastResultType,
                    this.FindResource("HFReadFail") as string);
                return false;
            }

            // The bytes are decoded with Encoding.Default, then NUL characters are removed and
            // whitespace is trimmed. A reply made only of NULs or spaces returns false without
            // showing a message.
            responseText = System.Text.Encoding.Default.GetString(USBConnect.mRecevieData).Replace("\0", string.Empty).Trim();
            return !string.IsNullOrWhiteSpace(responseText);
        }

        /// <summary>
        /// Converts a hexadecimal length into a decimal text with " mm". For example, "000003E8"
        /// becomes 1000, and displayValue is "1000 mm".
        /// </summary>
        private bool TryParseHFLength(string hex, out string displayValue)
        {
            displayValue = string.Empty;
            if (string.IsNullOrWhiteSpace(hex))
            {
                return false;
            }

            uint decimalValue;
            // NumberStyles.HexNumber accepts no "0x" prefix and no sign, so "0x10" fails. A value
            // above FFFFFFFF overflows uint and also fails.
            if (!uint.TryParse(hex.Trim(), System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out decimalValue))
            {
                return false;
            }

            displayValue = decimalValue.ToString(CultureInfo.InvariantCulture) + " mm";
            return true;
        }

        /// <summary>
        /// Parses a current-tag reply made of comma-separated KEY:VALUE fields and fills the six HF
        /// text boxes. The boxes are written only after every field has parsed, so a rejected reply
        /// leaves the earlier display unchanged.
        /// </summary>
        private bool TryParseHFCurrentTag(string raw)
        {
            if (string.IsNullOrWhiteSpace(raw))
            {
                return false;
            }

            Dictionary<string, string> fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // Line breaks are removed, then surrounding spaces, then leading and trailing commas.
            // Splitting drops empty entries, so ",,UID:1," yields just "UID:1".
            string[] segments = raw.Replace("\r", string.Empty)
                .Replace("\n", string.Empty)
                .Trim()
                .Trim(',')
                .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string segment in segments)
            {
                // The split is made at the first colon, so a value that itself contains colons is
                // kept whole. A segment with no colon (index -1), an empty key (index 0) or an
                // empty value is skipped.
                int separatorIndex = segment.IndexOf(':');
                if (separatorIndex <= 0 || separatorIndex >= segment.Length - 1)
                {
                    continue;
                }

                string key = segment.Substring(0, separatorIndex).Trim();
                string value = segment.Substring(separatorIndex + 1).Trim();
                // Keys are compared without regard to case. For a duplicate key, the later value
                // wins.
                fields[key] = value;
            }

            string uid;
            string itHex;
            string dkHex;
            string rmHex;
            string crc;
            string batch;

            // UID, IT, DK, RM, CRC and BA must all be present, or the whole reply is rejected.
            if (!fields.TryGetValue("UID", out uid)
                || !fields.TryGetValue("IT", out itHex)
                || !fields.TryGetValue("DK", out dkHex)
                || !fields.TryGetValue("RM", out rmHex)
                || !fields.TryGetValue("CRC", out crc)
                || !fields.TryGetValue("BA", out batch))
            {
                return false;
            }

            string itValue;
            string rmValue;

            // IT and RM are hex lengths converted to millimetres. For example, "IT:3E8" is shown
            // as "1000 mm". DK, UID, CRC and BA are shown as received.
            if (!TryParseHFLength(itHex, out itValue) || !TryParseHFLength(rmHex, out rmValue))
            {
                return false;
            }

            HFUIDTxt.Text = uid;
            HFITTxt.Text = itValue;
            HFDKTxt.Text = dkHex;
            HFRMTxt.Text = rmValue;
            HFCRCTxt.Text = crc;
            HFBATxt.Text = batch;

            return true;
        }

        /// <summary>
        /// Parses a history reply into grid rows. Each comma-separated block must be exactly 32
        /// characters: a 16-character UID, an 8-character hex remaining length and an 8-character
        /// batch.
        /// </summary>
        private bool TryParseHFHistory(string raw)
        {
            if (string.IsNullOrWhiteSpace(raw))
            {
                return false;
            }

            string payload = raw.Replace("\r", string.Empty)
                .Replace("\n", string.Empty)
                .Replace("\0", string.Empty)
                .Trim();

            // The optional "FB:" prefix is matched without regard to case, after the payload has
            // been trimmed.
            if (payload.StartsWith("FB:", StringComparison.OrdinalIgnoreCase))
            {
                payload = payload.Substring(3);
            }

            string[] blocks = payload.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            List<HFRFIDHistoryRow> rows = new List<HFRFIDHistoryRow>();

            foreach (string block in blocks)
            {
                string trimmedBlock = block.Trim();
                // Blocks made only of spaces are skipped rather than rejected.
                if (trimmedBlock.Length == 0)
                {
                    continue;
                }

                // A single block of the wrong length, or a single bad hex length, rejects the
                // whole reply, and the grid is left as it was.
                if (trimmedBlock.Length != 32)
                {
                    return false;
                }

                string uid = trimmedBlock.Substring(0, 16);
                // For example, in a block whose characters 16 to 23 are "000003E8",
                // RemainingLength becomes "1000 mm". The batch is kept as raw text.
                string rmHex = trimmedBlock.Substring(16, 8);
                string batch = trimmedBlock.Substring(24, 8);
                string rmValue;

                if (!TryParseHFLength(rmHex, out rmValue))
                {
                    return false;
                }

                rows.Add(new HFRFIDHistoryRow
                {
                    UID = uid,
                    RemainingLength = rmValue,
                    Batch = batch
                });
            }

            // A reply that has no blocks after the prefix counts as invalid.
            if (rows.Count == 0)
            {
                return false;
            }

            // The grid gets a new list only on success, so a failed read never partly replaces the
            // earlier rows.
            HFHistoryGrid.ItemsSource = rows;
            return true;
        }

        /// <summary>
        /// Reads the current HF consumable. The button is disabled while the read runs and
        /// re-enabled in finally, which also covers the early returns.
        /// </summary>
        private void HFReadCurrentBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteReadAction(L("ActionReadHfCurrentConsumable", "读取 HF RFID 当前耗材"), () =>
            {
                string response;
                HFReadCurrentBtn.IsEnabled = false;

                try
                {
                    if (!TryReadHFRFIDUsb("&GET,HF,TAG\r\n", false, out response))
                    {
                        // TryReadHFRFIDUsb has already reported this failure, so the handler just
                        // returns.
                        return;
                    }

                    if (!TryParseHFCurrentTag(response))
                    {
                        // A reply that arrived but cannot be parsed is reported separately, as
                        // ValidationFail with the HFInvalidData text.
                        ShowOperationResultOrMessageBox(CommResultType.ValidationFail, this.FindResource("HFInvalidData") as string);
                        return;
                    }

                    RecordActionResult(CommResultType.Success, this.FindResource("HFReadSuccess") as string);
                }
                finally
                {
                    HFReadCurrentBtn.IsEnabled = true;
                }
            });
        }

        /// <summary>
        /// Reads the HF consumable history in the same way as the current-tag read. It passes true
        /// so the send uses the "HFHISINFO" tag, and it parses the reply with TryParseHFHistory.
        /// </summary>
        private void HFReadHistoryBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteReadAction(L("ActionReadHfHistoryConsumable", "读取 HF RFID 历史耗材"), () =>
            {
                string response;
                HFReadHistoryBtn.IsEnabled = false;

                try
                {
                    if (!TryReadHFRFIDUsb("&GET,HF,HISINFO\r\n", true, out response))
                    {
                        return;
                    }

                    if (!TryParseHFHistory(response))
                    {
                        ShowOperationResultOrMessageBox(CommResultType.ValidationFail, this.FindResource("HFInvalidData") as string);
                        return;
                    }

                    RecordActionResult(CommResultType.Success, this.FindResource("HFReadSuccess") as string);
                }
                finally
                {
                    HFReadHistoryBtn.IsEnabled = true;
                }
            });
        }

        /// <summary>
        /// Runs the WIFI AP signal test for the SSID in APSSIDTxt.
        /// </summary>
        private void SearchAPBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteReadAction(L("ActionWifiApSignalTest", "WIFI AP基地台讯号测试"), () =>
            {
                string APSSID = APSSIDTxt.Text;
                // Only an exactly empty SSID is refused, and that is only traced, without a
                // message box. An SSID of spaces passes and is sent.
                if (APSSID.Equals(""))
                {
                    TraceUiValidationFail("WIFI AP基地台讯号测试", "APSSID 为空");
                    return;
                }

                // MessageBox.Show blocks until the user closes it, so the scan command is sent
                // only after this message is dismissed.
                MessageBox.Show(this.FindResource("Testing") as string);

                switch (DeviceType)
                {
                    case "USB":
                        // The SSID is placed verbatim between double quotes in the command.
                        USBConnectAndSendCmd("APTest", "&WIFI_WSCAN,U,\"" + APSSID + "\"\r\n");
                        break;
                    case "WIFI":
                        SocketConnectAndSendCmd("W", "APTest", "&WIFI_WSCAN,W,\"" + APSSID + "\"\r\n");
                        break;
                    case "RS232":
                        SerialPortConnect("APTest", "&WIFI_WSCAN,R,\"" + APSSID + "\"\r\n");
                        break;
                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "APTest", "&WIFI_WSCAN,E,\"" + APSSID + "\"\r\n");
                        break;
                }

            });
        }

        /// <summary>
        /// Reads the WIFI settings through the DV query. The surrounding read state is set before
        /// sending.
        /// </summary>
        private void LoadWIFIBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteReadAction(L("ActionReadWifiSettings", "读取 WIFI 设置"), () =>
            {
                // deviceSetAndRead is set to "wifi", the WIFI firewall capability is reset, and
                // the device setting payload length goes back to DEVICE_SETTING_LEGACY_SIZE. All
                // of this happens before any DV query, so none of it carries over from an earlier
                // read.
                deviceSetAndRead = "wifi";
                ResetWifiFirewallCapability();
                _currentDeviceSettingPayloadLength = DEVICE_SETTING_LEGACY_SIZE;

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

    }
}
