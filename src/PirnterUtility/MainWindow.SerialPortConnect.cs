/*
 * Sends one printer command over the RS232 serial port and, for most commands, waits for the reply
 * and puts it into the window's controls. SerialPortConnect first closes any open port, opens
 * RS232PortName, and then picks a branch by the dataType string. Each branch builds the command
 * bytes from fixed text, from the caller's sizeCmd, or from the current combo boxes, text boxes
 * and check boxes, and hands them to RS232Connect.SerialPortSendCMD together with localized
 * resource messages. Replies come back through RS232Connect's static fields (mRecevieData,
 * isSettingOK, UHFMsg, isTimeout, isReceiveData). Many branches poll those fields in a loop until
 * the awaited value appears, then update controls, report through ShowOperationResultOrMessageBox
 * and re-enable buttons with EnableOrDisableBtn. The file-list branch calls SerialPortConnect
 * again to reload the list, so the port is closed and reopened inside one outer call.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Windows;

namespace PirnterUtility
{
    public partial class MainWindow
    {
        /// <summary>
        /// 打開串口並傳送命令給印表機的函式
        /// </summary>
        /// <param name="dataType">傳送給印表機的設定之資料型態</param>
        /// <param name="sizeCmd">傳送給印表機的取得尺寸方法</param>
        /// <param name="dataCmd">傳送給印表機的取得資料方法</param>
        private void SerialPortConnect(string dataType, string sizeCmd = null, string dataCmd = null, bool isSetWifi = false)
        {
            // Closing first means each call starts from a closed port, including the nested calls
            // made by the file-list branch. A port left open by an earlier call is dropped here
            // before RS232PortName is opened again.
            PirnterUtility.Tool.RS232Connect.CloseSerialPort();

            // Only a null name reaches the final else, which traces the missing port, shows
            // NotSettingComport and closes the port again. An empty or whitespace name is not
            // null, so it still goes on to the open attempt.
            if (RS232PortName != null)
            {
                // OpenSerialPort's result is negated. A false return leads into the command
                // dispatch below, and a true return goes to the else branch that traces an open
                // failure with the port name. The CannotOpenComport resource text is handed to
                // OpenSerialPort for its own use.
                if (!PirnterUtility.Tool.RS232Connect.OpenSerialPort(RS232PortName, this.FindResource("CannotOpenComport") as string))
                {
                    // The dispatch compares dataType by exact string equality, except for the
                    // ReceiveStr, APTest and FileList branches further down, which use Contains.
                    // Their place in the chain matters: any name not matched earlier and
                    // containing those words falls into them instead of the final size-read
                    // branch.
                    if (dataType == "SetGN")
                    {
                        //透過RS232下要Set 送資料
                        byte[] data = ConvertGNColumntoArray("R");
                        // SetGN sends the bytes built by ConvertGNColumntoArray("R") in Set mode
                        // and ignores the returned flag. There is no wait loop here, so any result
                        // message and button state come from SerialPortSendCMD itself, not from
                        // this method.
                        PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("Set", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                    }
                    else if (dataType == "SetSensor")
                    {
                        // Same pattern as SetGN: the sensor settings are serialized by
                        // ConvertSensorColumntoArray("R") and sent once in Set mode with no
                        // polling afterwards.
                        byte[] data = ConvertSensorColumntoArray("R");
                        PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("Set", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                    }
                    else if (dataType == "ReadREWINDER")
                    {
                        // The query text comes entirely from the caller's sizeCmd and is encoded
                        // with Encoding.Default. A null sizeCmd makes GetBytes throw
                        // ArgumentNullException before anything is sent.
                        byte[] data = System.Text.Encoding.Default.GetBytes(sizeCmd);

                        // ReceiveString mode passes no success or fail texts, so this branch
                        // itself turns the reply into UI state and messages.
                        bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("ReceiveString", data, null, null, null, isSetWifi);
                        // The loop runs only when SerialPortSendCMD returns false. It re-reads the
                        // shared mRecevieData field on each pass and leaves only through the break
                        // once that field is non-null.
                        while (!isSent)
                        {
                            if (PirnterUtility.Tool.RS232Connect.mRecevieData != null)
                            {
                                // The reply is decoded with Encoding.Default and searched, not
                                // parsed. "FB:ON" selects combo index 0 and "FB:OFF" selects index
                                // 1; "FB:OFF" does not contain "FB:ON", so the two tests cannot
                                // both match.
                                if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.RS232Connect.mRecevieData).Contains("FB:ON"))
                                {
                                    RewinderOnOffCom.SelectedIndex = 0;
                                    // The write button is enabled only after a recognized on/off
                                    // state has been loaded into the combo.
                                    RewinderOnOffWriteBtn.IsEnabled = true;
                                }
                                else if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.RS232Connect.mRecevieData).Contains("FB:OFF"))
                                {
                                    RewinderOnOffCom.SelectedIndex = 1;
                                    RewinderOnOffWriteBtn.IsEnabled = true;
                                }
                                else
                                {
                                    // Any other reply leaves the combo as it was, keeps the write
                                    // button in its current state and reports LoadFail.
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, this.FindResource("LoadFail") as string);
                                }
                                // Once a reply has arrived, the buttons are re-enabled whichever
                                // of the three outcomes ran.
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                    }
                    else if (dataType == "SetREWINDER")
                    {
                        // Index 0 maps to ON and index 1 to OFF. Any other index, such as -1 with
                        // nothing selected, leaves onOff empty, and the command then ends in "R,"
                        // followed directly by the newline.
                        string onOff = "";
                        if (RewinderOnOffCom.SelectedIndex == 0)
                        {
                            onOff = "ON";
                        }
                        else if (RewinderOnOffCom.SelectedIndex == 1)
                        {
                            onOff = "OFF";
                        }

                        //透過RS232下要Set 送資料
                        byte[] data = System.Text.Encoding.Default.GetBytes("&SET,Rewinder,R," + onOff + Environment.NewLine);
                        // Set mode hands SettingComplete and SetFail to SerialPortSendCMD. The
                        // loop below only waits for isSettingOK before re-enabling the buttons.
                        bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("Set", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                        while (!isSent)
                        {
                            // Only a true isSettingOK ends this loop. A reply that never sets it
                            // keeps the loop polling.
                            if (PirnterUtility.Tool.RS232Connect.isSettingOK)
                            {
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                    }
                    else if (dataType == "ReadCutter")
                    {
                        // ReadCutter follows ReadREWINDER step for step, with the caller's sizeCmd
                        // as the query and the cutter combo and write button as targets.
                        byte[] data = System.Text.Encoding.Default.GetBytes(sizeCmd);

                        bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("ReceiveString", data, null, null, null, isSetWifi);
                        while (!isSent)
                        {
                            if (PirnterUtility.Tool.RS232Connect.mRecevieData != null)
                            {
                                // "FB:ON" selects index 0 and "FB:OFF" selects index 1, and the
                                // cutter write button is enabled only for these two replies.
                                if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.RS232Connect.mRecevieData).Contains("FB:ON"))
                                {
                                    CutterOnOffCom.SelectedIndex = 0;
                                    CutterOnOffWriteBtn.IsEnabled = true;
                                }
                                else if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.RS232Connect.mRecevieData).Contains("FB:OFF"))
                                {
                                    CutterOnOffCom.SelectedIndex = 1;
                                    CutterOnOffWriteBtn.IsEnabled = true;
                                }
                                else
                                {
                                    // An unrecognized reply leaves the cutter combo unchanged and
                                    // reports LoadFail; the buttons are still re-enabled just
                                    // after.
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, this.FindResource("LoadFail") as string);
                                }
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                    }
                    else if (dataType == "SetCutter")
                    {
                        // Same mapping as the rewinder: index 0 is ON, index 1 is OFF, and
                        // anything else sends an empty value. The command keyword here is written
                        // as "CUTTER" in capitals, while the rewinder command uses "Rewinder".
                        string onOff = "";
                        if (CutterOnOffCom.SelectedIndex == 0)
                        {
                            onOff = "ON";
                        }
                        else if (CutterOnOffCom.SelectedIndex == 1)
                        {
                            onOff = "OFF";
                        }

                        //透過RS232下要Set 送資料
                        byte[] data = System.Text.Encoding.Default.GetBytes("&SET,CUTTER,R," + onOff + Environment.NewLine);
                        // As with SetREWINDER, the result text is left to SerialPortSendCMD, and
                        // the loop only waits for isSettingOK.
                        bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("Set", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                        while (!isSent)
                        {
                            if (PirnterUtility.Tool.RS232Connect.isSettingOK)
                            {
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                    }
                    else if (dataType == "ReadGPO")
                    {
                        // The GPO query is a fixed string, so sizeCmd is ignored in this branch.
                        byte[] data = System.Text.Encoding.Default.GetBytes("&GET,GPO,VALUE,R" + Environment.NewLine);

                        bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("ReceiveString", data, null, null, null, isSetWifi);
                        while (!isSent)
                        {
                            if (PirnterUtility.Tool.RS232Connect.mRecevieData != null)
                            {
                                // All three conditions must hold before parsing: no "NULL" text,
                                // no "FB:0" text, and a first byte other than zero. If they fail,
                                // exactly one of the two else-if branches below matches, so one of
                                // the three outcomes always runs once data is present.
                                if (!System.Text.Encoding.Default.GetString(PirnterUtility.Tool.RS232Connect.mRecevieData).Contains("NULL")
                                 && !System.Text.Encoding.Default.GetString(PirnterUtility.Tool.RS232Connect.mRecevieData).Contains("FB:0")
                                 && PirnterUtility.Tool.RS232Connect.mRecevieData[0] != 0)
                                {
                                    // Any exception while splitting or indexing the reply, such as
                                    // a piece with too few fields, is caught below and reported as
                                    // LoadFail. Controls already filled from earlier pieces keep
                                    // their new values.
                                    try
                                    {
                                        // Regex.Split on "GPO" cuts the reply at each output
                                        // marker. Element 0 is whatever came before the first
                                        // marker and is skipped by starting the loop at 1. For
                                        // example, a reply "FB:GPO1 a,b,c,d,e,f" gives ["FB:", "1
                                        // a,b,c,d,e,f"].
                                        string[] stringSplit = System.Text.RegularExpressions.Regex.Split(System.Text.Encoding.Default.GetString(PirnterUtility.Tool.RS232Connect.mRecevieData), "GPO");
                                        for (int i = 1; i < stringSplit.Length; i++)
                                        {
                                            // The first character after "GPO" is the output
                                            // number. Only '1' through '7' update controls, and a
                                            // piece with any other digit is passed over silently.
                                            char indexId = stringSplit[i][0];
                                            // Substring(2) drops the number and the one separator
                                            // after it, so "1 a,b,c,d,e,f" becomes "a,b,c,d,e,f".
                                            // A piece shorter than two characters throws here and
                                            // ends in the catch.
                                            stringSplit[i] = stringSplit[i].Substring(2);
                                            // Six comma fields are read in a fixed order: signal
                                            // state, delay0, pulse0, delay1, pulse1 and condition.
                                            // Fewer than six fields throws
                                            // IndexOutOfRangeException, which the catch reports as
                                            // LoadFail.
                                            string[] Parameter = stringSplit[i].Split(',');
                                            if (indexId == '1')
                                            {
                                                // The state and the condition go through
                                                // ReadGPIOParameter with the mode strings "Y" and
                                                // "N" to get combo indices. The four timing fields
                                                // are copied into the text boxes exactly as
                                                // received, including any trailing CR or LF left on
                                                // the last field.
                                                SignalStateGPO1Com.SelectedIndex = ReadGPIOParameter("Y", Parameter[0]);
                                                delay0GPO1Txt.Text = Parameter[1];
                                                pulse0GPO1Txt.Text = Parameter[2];
                                                delay1GPO1Txt.Text = Parameter[3];
                                                pulse1GPO1Txt.Text = Parameter[4];
                                                ConditionGPO1Com.SelectedIndex = ReadGPIOParameter("N", Parameter[5]);
                                            }
                                            else if (indexId == '2')
                                            {
                                                SignalStateGPO2Com.SelectedIndex = ReadGPIOParameter("Y", Parameter[0]);
                                                delay0GPO2Txt.Text = Parameter[1];
                                                pulse0GPO2Txt.Text = Parameter[2];
                                                delay1GPO2Txt.Text = Parameter[3];
                                                pulse1GPO2Txt.Text = Parameter[4];
                                                ConditionGPO2Com.SelectedIndex = ReadGPIOParameter("N", Parameter[5]);
                                            }
                                            else if (indexId == '3')
                                            {
                                                SignalStateGPO3Com.SelectedIndex = ReadGPIOParameter("Y", Parameter[0]);
                                                delay0GPO3Txt.Text = Parameter[1];
                                                pulse0GPO3Txt.Text = Parameter[2];
                                                delay1GPO3Txt.Text = Parameter[3];
                                                pulse1GPO3Txt.Text = Parameter[4];
                                                ConditionGPO3Com.SelectedIndex = ReadGPIOParameter("N", Parameter[5]);
                                            }
                                            else if (indexId == '4')
                                            {
                                                SignalStateGPO4Com.SelectedIndex = ReadGPIOParameter("Y", Parameter[0]);
                                                delay0GPO4Txt.Text = Parameter[1];
                                                pulse0GPO4Txt.Text = Parameter[2];
                                                delay1GPO4Txt.Text = Parameter[3];
                                                pulse1GPO4Txt.Text = Parameter[4];
                                                ConditionGPO4Com.SelectedIndex = ReadGPIOParameter("N", Parameter[5]);
                                            }
                                            else if (indexId == '5')
                                            {
                                                SignalStateGPO5Com.SelectedIndex = ReadGPIOParameter("Y", Parameter[0]);
                                                delay0GPO5Txt.Text = Parameter[1];
                                                pulse0GPO5Txt.Text = Parameter[2];
                                                delay1GPO5Txt.Text = Parameter[3];
                                                pulse1GPO5Txt.Text = Parameter[4];
                                                ConditionGPO5Com.SelectedIndex = ReadGPIOParameter("N", Parameter[5]);
                                            }
                                            else if (indexId == '6')
                                            {
                                                SignalStateGPO6Com.SelectedIndex = ReadGPIOParameter("Y", Parameter[0]);
                                                delay0GPO6Txt.Text = Parameter[1];
                                                pulse0GPO6Txt.Text = Parameter[2];
                                                delay1GPO6Txt.Text = Parameter[3];
                                                pulse1GPO6Txt.Text = Parameter[4];
                                                ConditionGPO6Com.SelectedIndex = ReadGPIOParameter("N", Parameter[5]);
                                            }
                                            else if (indexId == '7')
                                            {
                                                SignalStateGPO7Com.SelectedIndex = ReadGPIOParameter("Y", Parameter[0]);
                                                delay0GPO7Txt.Text = Parameter[1];
                                                pulse0GPO7Txt.Text = Parameter[2];
                                                delay1GPO7Txt.Text = Parameter[3];
                                                pulse1GPO7Txt.Text = Parameter[4];
                                                ConditionGPO7Com.SelectedIndex = ReadGPIOParameter("N", Parameter[5]);
                                            }
                                        }
                                        // Success is reported only after every piece has been
                                        // processed without an exception, even if no piece carried
                                        // a known output number.
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, this.FindResource("LoadOK") as string);
                                    }
                                    catch
                                    {
                                        // The catch swallows every exception type from the parsing
                                        // block, so a malformed reply never escapes this method
                                        // and only shows LoadFail.
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, this.FindResource("LoadFail") as string);
                                    }
                                }
                                else if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.RS232Connect.mRecevieData).Contains("NULL"))
                                {
                                    // A reply containing "NULL" is reported as GPONoExist, meaning
                                    // no GPO data is available for this query.
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, this.FindResource("GPONoExist") as string);
                                }
                                else if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.RS232Connect.mRecevieData).Contains("FB:0")
                                      || PirnterUtility.Tool.RS232Connect.mRecevieData[0] == 0)
                                {
                                    // An "FB:0" reply or a reply whose first byte is zero is
                                    // treated as a failed load.
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, this.FindResource("LoadFail") as string);
                                }
                                // The buttons are re-enabled after any of the three outcomes, and
                                // the single break ends the polling loop.
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                    }
                    else if (dataType == "SetGPO")
                    {
                        // Each GPO whose checkbox is ticked is sent as its own Set command, in
                        // order from 1 to 7. The results of these sends are ignored, and this
                        // branch does not call EnableOrDisableBtn.
                        if (GPO1Checkbox.IsChecked == true)
                        {
                            // The command has the shape "&SET,CMD,GPO,R,<n>
                            // <state>,<delay0>,<pulse0>,<delay1>,<pulse1>,<condition>" and a
                            // newline. The number and the state are separated by a space, not a
                            // comma. The timing values are inserted exactly as typed in the text
                            // boxes.
                            byte[] data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,R,1" + " " + SetGPIOSignalState(SignalStateGPO1Com.SelectedIndex) + ","
                                                                                                                                             + delay0GPO1Txt.Text + ","
                                                                                                                                             + pulse0GPO1Txt.Text + ","
                                                                                                                                             + delay1GPO1Txt.Text + ","
                                                                                                                                             + pulse1GPO1Txt.Text + ","
                                                                                                                                             + SetGPOCondition(ConditionGPO1Com.SelectedIndex)
                                                                                                                                             + Environment.NewLine);
                            // Each send goes out without waiting for the previous reply, so with
                            // several boxes ticked the commands follow one another back to back.
                            PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("Set", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                        }

                        if (GPO2Checkbox.IsChecked == true)
                        {
                            byte[] data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,R,2" + " " + SetGPIOSignalState(SignalStateGPO2Com.SelectedIndex) + ","
                                                                                                                                             + delay0GPO2Txt.Text + ","
                                                                                                                                             + pulse0GPO2Txt.Text + ","
                                                                                                                                             + delay1GPO2Txt.Text + ","
                                                                                                                                             + pulse1GPO2Txt.Text + ","
                                                                                                                                             + SetGPOCondition(ConditionGPO2Com.SelectedIndex)
                                                                                                                                             + Environment.NewLine);
                            PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("Set", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                        }

                        if (GPO3Checkbox.IsChecked == true)
                        {
                            byte[] data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,R,3" + " " + SetGPIOSignalState(SignalStateGPO3Com.SelectedIndex) + ","
                                                                                                                                             + delay0GPO3Txt.Text + ","
                                                                                                                                             + pulse0GPO3Txt.Text + ","
                                                                                                                                             + delay1GPO3Txt.Text + ","
                                                                                                                                             + pulse1GPO3Txt.Text + ","
                                                                                                                                             + SetGPOCondition(ConditionGPO3Com.SelectedIndex)
                                                                                                                                             + Environment.NewLine);
                            PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("Set", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                        }

                        if (GPO4Checkbox.IsChecked == true)
                        {
                            byte[] data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,R,4" + " " + SetGPIOSignalState(SignalStateGPO4Com.SelectedIndex) + ","
                                                                                                                                             + delay0GPO4Txt.Text + ","
                                                                                                                                             + pulse0GPO4Txt.Text + ","
                                                                                                                                             + delay1GPO4Txt.Text + ","
                                                                                                                                             + pulse1GPO4Txt.Text + ","
                                                                                                                                             + SetGPOCondition(ConditionGPO4Com.SelectedIndex)
                                                                                                                                             + Environment.NewLine);
                            PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("Set", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                        }

                        if (GPO5Checkbox.IsChecked == true)
                        {
                            byte[] data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,R,5" + " " + SetGPIOSignalState(SignalStateGPO5Com.SelectedIndex) + ","
                                                                                                                                             + delay0GPO5Txt.Text + ","
                                                                                                                                             + pulse0GPO5Txt.Text + ","
                                                                                                                                             + delay1GPO5Txt.Text + ","
                                                                                                                                             + pulse1GPO5Txt.Text + ","
                                                                                                                                             + SetGPOCondition(ConditionGPO5Com.SelectedIndex)
                                                                                                                                             + Environment.NewLine);
                            PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("Set", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                        }

                        if (GPO6Checkbox.IsChecked == true)
                        {
                            byte[] data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,R,6" + " " + SetGPIOSignalState(SignalStateGPO6Com.SelectedIndex) + ","
                                                                                                                                             + delay0GPO6Txt.Text + ","
                                                                                                                                             + pulse0GPO6Txt.Text + ","
                                                                                                                                             + delay1GPO6Txt.Text + ","
                                                                                                                                             + pulse1GPO6Txt.Text + ","
                                                                                                                                             + SetGPOCondition(ConditionGPO6Com.SelectedIndex)
                                                                                                                                             + Environment.NewLine);
                            PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("Set", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                        }

                        if (GPO7Checkbox.IsChecked == true)
                        {
                            byte[] data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,R,7" + " " + SetGPIOSignalState(SignalStateGPO7Com.SelectedIndex) + ","
                                                                                                                                             + delay0GPO7Txt.Text + ","
                                                                                                                                             + pulse0GPO7Txt.Text + ","
                                                                                                                                             + delay1GPO7Txt.Text + ","
                                                                                                                                             + pulse1GPO7Txt.Text + ","
                                                                                                                                             + SetGPOCondition(ConditionGPO7Com.SelectedIndex)
                                                                                                                                             + Environment.NewLine);
                            PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("Set", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                        }

                    }
                    else if (dataType == "ReadGPI")
                    {
                        // The GPI query is fixed text, and this branch follows the ReadGPO branch
                        // with three fields per input instead of six.
                        byte[] data = System.Text.Encoding.Default.GetBytes("&GET,GPI,VALUE,R" + Environment.NewLine);

                        bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("ReceiveString", data, null, null, null, isSetWifi);
                        while (!isSent)
                        {
                            if (PirnterUtility.Tool.RS232Connect.mRecevieData != null)
                            {
                                // The same three-way gate as ReadGPO is used: "NULL" maps to
                                // GPINoExist, "FB:0" or a zero first byte maps to LoadFail, and
                                // anything else is parsed.
                                if (!System.Text.Encoding.Default.GetString(PirnterUtility.Tool.RS232Connect.mRecevieData).Contains("NULL")
                                 && !System.Text.Encoding.Default.GetString(PirnterUtility.Tool.RS232Connect.mRecevieData).Contains("FB:0")
                                 && PirnterUtility.Tool.RS232Connect.mRecevieData[0] != 0)
                                {
                                    try
                                    {
                                        // The reply is split on "GPI". Each later piece starts
                                        // with the input number and one separator character. Only
                                        // inputs '1' to '4' are handled.
                                        string[] stringSplit = System.Text.RegularExpressions.Regex.Split(System.Text.Encoding.Default.GetString(PirnterUtility.Tool.RS232Connect.mRecevieData), "GPI");
                                        for (int i = 1; i < stringSplit.Length; i++)
                                        {
                                            char indexId = stringSplit[i][0];
                                            stringSplit[i] = stringSplit[i].Substring(2);
                                            // Three fields are expected per input: signal state,
                                            // pulse and condition. The condition field can also
                                            // carry a unit after a space.
                                            string[] Parameter = stringSplit[i].Split(',');
                                            if (indexId == '1')
                                            {
                                                // The state uses ReadGPIOParameter mode "Y" and the
                                                // condition uses mode "I". The pulse field is copied
                                                // into its text box as received.
                                                SignalStateGPI1Com.SelectedIndex = ReadGPIOParameter("Y", Parameter[0]);
                                                pulseGPI1Txt.Text = Parameter[1];
                                                ConditionGPI1Com.SelectedIndex = ReadGPIOParameter("I", Parameter[2]);
                                                // Only condition indices 4 and 6 carry a unit value.
                                                // For other conditions the unit text box keeps
                                                // whatever it held before.
                                                if (ConditionGPI1Com.SelectedIndex == 4 || ConditionGPI1Com.SelectedIndex == 6)
                                                {
                                                    // The unit is the second token when the condition
                                                    // field is split on space and CR. For example, "x
                                                    // 25\r" splits into ["x", "25", ""] and gives "25".
                                                    // A field with neither separator has no second token
                                                    // and throws, which the catch turns into LoadFail.
                                                    GPI1UnitTxt.Text = Parameter[2].Split(' ', '\r')[1];
                                                }
                                            }
                                            else if (indexId == '2')
                                            {
                                                SignalStateGPI2Com.SelectedIndex = ReadGPIOParameter("Y", Parameter[0]);
                                                pulseGPI2Txt.Text = Parameter[1];
                                                ConditionGPI2Com.SelectedIndex = ReadGPIOParameter("I", Parameter[2]);
                                                if (ConditionGPI2Com.SelectedIndex == 4 || ConditionGPI2Com.SelectedIndex == 6)
                                                {
                                                    GPI2UnitTxt.Text = Parameter[2].Split(' ', '\r')[1];
                                                }
                                            }
                                            else if (indexId == '3')
                                            {
                                                SignalStateGPI3Com.SelectedIndex = ReadGPIOParameter("Y", Parameter[0]);
                                                pulseGPI3Txt.Text = Parameter[1];
                                                ConditionGPI3Com.SelectedIndex = ReadGPIOParameter("I", Parameter[2]);
                                                if (ConditionGPI3Com.SelectedIndex == 4 || ConditionGPI3Com.SelectedIndex == 6)
                                                {
                                                    GPI3UnitTxt.Text = Parameter[2].Split(' ', '\r')[1];
                                                }
                                            }
                                            else if (indexId == '4')
                                            {
                                                SignalStateGPI4Com.SelectedIndex = ReadGPIOParameter("Y", Parameter[0]);
                                                pulseGPI4Txt.Text = Parameter[1];
                                                ConditionGPI4Com.SelectedIndex = ReadGPIOParameter("I", Parameter[2]);
                                                if (ConditionGPI4Com.SelectedIndex == 4 || ConditionGPI4Com.SelectedIndex == 6)
                                                {
                                                    GPI4UnitTxt.Text = Parameter[2].Split(' ', '\r')[1];
                                                }
                                            }

                                        }
                                        // As for GPO, success is shown only after all pieces were
                                        // read without an exception.
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, this.FindResource("LoadOK") as string);
                                    }
                                    catch
                                    {
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, this.FindResource("LoadFail") as string);
                                    }
                                }
                                else if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.RS232Connect.mRecevieData).Contains("NULL"))
                                {
                                    // GPINoExist is shown for a reply containing "NULL", parallel
                                    // to the GPO branch.
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, this.FindResource("GPINoExist") as string);
                                }
                                else if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.RS232Connect.mRecevieData).Contains("FB:0")
                                      || PirnterUtility.Tool.RS232Connect.mRecevieData[0] == 0)
                                {
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, this.FindResource("LoadFail") as string);
                                }
                                // The buttons are re-enabled after any of the three outcomes
                                // before leaving the polling loop.
                                EnableOrDisableBtn(true);
                                break;
                            }

                        }
                    }
                    else if (dataType == "SetGPI")
                    {
                        // Each ticked input 1 to 4 gets its own Set command, sent in order without
                        // waiting between sends and with the returned flags ignored.
                        if (GPI1Checkbox.IsChecked == true)
                        {
                            // The command is "&SET,CMD,GPI,R,<n> <state>,<pulse>,<function>"
                            // followed by a newline, with the pulse text inserted exactly as
                            // typed.
                            byte[] data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,R,1 " + SetGPIOSignalState(SignalStateGPI1Com.SelectedIndex) + "," + pulseGPI1Txt.Text + "," + SetGPIFunction(ConditionGPI1Com.SelectedIndex)
                                                                                                                                                                      + Environment.NewLine);

                            // For conditions 4 and 6 the bytes are rebuilt with the unit text
                            // appended right after the SetGPIFunction text, with no separator
                            // added here. The first array is then discarded. This mirrors the read
                            // side, which takes the unit only for the same two indices.
                            if (ConditionGPI1Com.SelectedIndex == 4 || ConditionGPI1Com.SelectedIndex == 6)
                            {
                                data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,R,1 " + SetGPIOSignalState(SignalStateGPI1Com.SelectedIndex) + "," + pulseGPI1Txt.Text + "," + SetGPIFunction(ConditionGPI1Com.SelectedIndex)
                                                                                                                                                                      + GPI1UnitTxt.Text + Environment.NewLine);
                            }

                            PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("Set", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                        }

                        if (GPI2Checkbox.IsChecked == true)
                        {
                            byte[] data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,R,2 " + SetGPIOSignalState(SignalStateGPI2Com.SelectedIndex) + "," + pulseGPI2Txt.Text + "," + SetGPIFunction(ConditionGPI2Com.SelectedIndex)
                                                                                                                                                                      + Environment.NewLine);

                            if (ConditionGPI2Com.SelectedIndex == 4 || ConditionGPI2Com.SelectedIndex == 6)
                            {
                                data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,R,2 " + SetGPIOSignalState(SignalStateGPI2Com.SelectedIndex) + "," + pulseGPI2Txt.Text + "," + SetGPIFunction(ConditionGPI2Com.SelectedIndex)
                                                                                                                                                                      + GPI2UnitTxt.Text + Environment.NewLine);
                            }

                            PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("Set", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                        }

                        if (GPI3Checkbox.IsChecked == true)
                        {
                            byte[] data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,R,3 " + SetGPIOSignalState(SignalStateGPI3Com.SelectedIndex) + "," + pulseGPI3Txt.Text + "," + SetGPIFunction(ConditionGPI3Com.SelectedIndex)
                                                                                                                                                                      + Environment.NewLine);

                            if (ConditionGPI3Com.SelectedIndex == 4 || ConditionGPI3Com.SelectedIndex == 6)
                            {
                                data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,R,3 " + SetGPIOSignalState(SignalStateGPI3Com.SelectedIndex) + "," + pulseGPI3Txt.Text + "," + SetGPIFunction(ConditionGPI3Com.SelectedIndex)
                                                                                                                                                                      + GPI3UnitTxt.Text + Environment.NewLine);
                            }

                            PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("Set", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                        }

                        if (GPI4Checkbox.IsChecked == true)
                        {
                            byte[] data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,R,4 " + SetGPIOSignalState(SignalStateGPI4Com.SelectedIndex) + "," + pulseGPI4Txt.Text + "," + SetGPIFunction(ConditionGPI4Com.SelectedIndex)
                                                                                                                                                                      + Environment.NewLine);

                            if (ConditionGPI4Com.SelectedIndex == 4 || ConditionGPI4Com.SelectedIndex == 6)
                            {
                                data = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,R,4 " + SetGPIOSignalState(SignalStateGPI4Com.SelectedIndex) + "," + pulseGPI4Txt.Text + "," + SetGPIFunction(ConditionGPI4Com.SelectedIndex)
                                                                                                                                                                      + GPI4UnitTxt.Text + Environment.NewLine);
                            }

                            PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("Set", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                        }
                    }
                    else if (dataType == "ReadRFIDTagType")
                    {
                        // The tag-type query is fixed text. Its reply only sets the IsRFID_Q
                        // field, which ReadUHFGen2 later uses to choose the starting-block offset.
                        byte[] data = System.Text.Encoding.Default.GetBytes("&GET RFID R TagType" + Environment.NewLine);

                        bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("ReceiveString", data, null, null, null, isSetWifi);
                        while (!isSent)
                        {
                            if (PirnterUtility.Tool.RS232Connect.mRecevieData != null)
                            {
                                // A reply without "FB:" ends the loop and leaves IsRFID_Q at its
                                // previous value.
                                if (!System.Text.Encoding.Default.GetString(PirnterUtility.Tool.RS232Connect.mRecevieData).Contains("FB:"))
                                {
                                    break;
                                }
                                // Any '1' anywhere in the reply, not only right after "FB:", sets
                                // IsRFID_Q to true. Every other reply that carries "FB:" sets it
                                // to false.
                                if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.RS232Connect.mRecevieData).Contains("1"))
                                {
                                    // This branch shows no message and does not re-enable buttons;
                                    // it only records the tag type.
                                    IsRFID_Q = true;
                                }
                                else
                                {
                                    IsRFID_Q = false;
                                }
                                break;
                            }
                        }
                    }
                    else if (dataType == "SetRFM")
                    {
                        // The RFM and RFID settings are serialized by their own
                        // Convert...ColumntoArray("R") helpers and sent once in Set mode with no
                        // wait afterwards.
                        byte[] data = ConvertRFMColumntoArray("R");
                        PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("Set", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                    }
                    else if (dataType == "SetRFID")
                    {
                        byte[] data = ConvertRFIDColumntoArray("R");
                        PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("Set", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                    }
                    else if (dataType == "SetANTENNA")
                    {
                        // SetANTENNA and SetOrigin send the same RFID_ANTENNA command and differ
                        // only in the value: 1 here and 0 for SetOrigin.
                        int index = 1;
                        byte[] data = System.Text.Encoding.Default.GetBytes("&RFID_ANTENNA,R," + index + Environment.NewLine);
                        PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("Set", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                    }
                    else if (dataType == "SetOrigin")
                    {
                        int index = 0;
                        byte[] data = System.Text.Encoding.Default.GetBytes("&RFID_ANTENNA,R," + index + Environment.NewLine);
                        PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("Set", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                    }
                    else if (dataType == "SetDataUHF")
                    {
                        // SetDataUHF runs up to five optional steps in a fixed order: unlock,
                        // protocol-control write, data write, lock, and access-password write
                        // followed by a second lock. Each step waits for its own reply before the
                        // next one starts. The strings declared here are shared across the steps.
                        string MB = "";
                        string unlockAndLock = "";
                        string unlockAndLockPwd = "";
                        string lockPwd = "";
                        // Only memory-bank index 1 maps to "U". Every other index, including 0 and
                        // no selection, maps to "E". The protocol-control step below checks for
                        // index 0, so it runs only when "E" is in use.
                        if (WriteDataMemoryBankGen2Com.SelectedIndex == 1)
                        {
                            MB = "U";
                        }
                        else
                        {
                            MB = "E";
                        }

                        // Unlock step. Combo index 1 sends mode "O" and any other index sends "U".
                        // An empty password field sends an empty quoted string.
                        if (WriteDataUnlockCheckbox.IsChecked == true)
                        {
                            if (WriteDataUnlockCom.SelectedIndex == 1)
                            {
                                unlockAndLock = "O";
                            }
                            else
                            {
                                unlockAndLock = "U";
                            }

                            if (WriteDataUnlockPwdTxt.Text != "")
                            {
                                unlockAndLockPwd = WriteDataUnlockPwdTxt.Text;
                            }

                            // Example: bank "E", mode "U" and an empty password give
                            // &RFID_GEN2,R,E,U,"" followed by a newline. The password is placed
                            // between quotes with no escaping of quote characters inside it.
                            byte[] data = System.Text.Encoding.Default.GetBytes("&RFID_GEN2,R," + MB + "," + unlockAndLock + ",\"" + unlockAndLockPwd + "\"" + Environment.NewLine);
                            // SetUHF mode reports the outcome through isSettingOK and the UHFMsg
                            // text. The loop waits for the flag and then decides between success
                            // and failure from UHFMsg alone.
                            bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("SetUHF", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                            while (!isSent)
                            {
                                if (PirnterUtility.Tool.RS232Connect.isSettingOK)
                                {
                                    // Any UHFMsg containing "FB:0" counts as success. Both zh-TW
                                    // and zh-CN show the same Chinese text, and every other
                                    // language shows "Success".
                                    if (PirnterUtility.Tool.RS232Connect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW" || Resourecs == "zh-CN")
                                            WriteDataUnlockResultTxt.Text = "成功";
                                        else
                                            WriteDataUnlockResultTxt.Text = "Success";
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                    else
                                    {
                                        // On failure the first three characters are stripped, so
                                        // "FB:7" shows "7". A UHFMsg of three characters or fewer
                                        // leaves the result box unchanged, but the buttons are
                                        // still re-enabled.
                                        if (PirnterUtility.Tool.RS232Connect.UHFMsg.Length > 3)
                                        {
                                            WriteDataUnlockResultTxt.Text = PirnterUtility.Tool.RS232Connect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }

                                }
                            }
                        }
                        // The data-write step is independent of the unlock result. It runs
                        // whenever its checkbox is ticked, even if the unlock above failed.
                        if (WriteDataCheckbox.IsChecked == true)
                        {
                            // isPCSetOK starts true, so the data write still runs when the
                            // protocol-control step is skipped. Only a failed protocol-control
                            // write turns it off.
                            bool isPCSetOK = true;
                            // The protocol-control word is written first only when its checkbox is
                            // ticked and bank index 0 ("E") is selected. Its length field is
                            // derived from the start block and the data length below.
                            if (WriteProtocolCtrlCheckbox.IsChecked == true && WriteDataMemoryBankGen2Com.SelectedIndex == 0)
                            {
                                // IsSetPCOK stays true only for this protocol-control exchange and
                                // is reset right after the loop, so later SetUHF sends in this
                                // call run with it false.
                                PirnterUtility.Tool.RS232Connect.IsSetPCOK = true;
                                string sizeStr = "";
                                int size = 0;
                                // Each block before the start is counted as four characters, after
                                // subtracting 2 blocks. For example, start block 3 with 8
                                // characters of data gives (3-2)*4+8 = 12. Convert.ToInt16 throws
                                // FormatException on non-numeric start-block text, and nothing
                                // catches it here.
                                size = (Convert.ToInt16(StartingBlockTxt.Text) - 2) * 4 + WriteDataTxt.Text.Length;
                                // Only remainders 4 and 0 produce a value. 12 gives 12%8 = 4, num
                                // 1 and "1C00"; 24 gives remainder 0, num 3 and "3400". Any other
                                // remainder, such as 10, leaves sizeStr empty, and the command
                                // below then carries a count of 0 and an empty quoted value.
                                if ((size % 8) == 4)
                                {
                                    int num = size / 8;
                                    sizeStr = num + "C00";
                                }
                                else if ((size % 8) == 0)
                                {
                                    int num = size / 8;
                                    sizeStr = num + "400";
                                }
                                // The count field is sizeStr.Length/2 by integer division. "1C00"
                                // gives 2, and a five-character value such as "10400" (size 80)
                                // also gives 2.
                                byte[] dataSet = System.Text.Encoding.Default.GetBytes("&RFID_UHF_WRITE,R,H,-1," + (sizeStr.Length / 2) + ",E,\"" + sizeStr + "\"" + Environment.NewLine);
                                bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("SetUHF", dataSet, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                                while (!isSent)
                                {
                                    if (PirnterUtility.Tool.RS232Connect.isSettingOK)
                                    {
                                        if (PirnterUtility.Tool.RS232Connect.UHFMsg.Contains("FB:0"))
                                        {
                                            // On success the buttons are not re-enabled, because
                                            // the data write follows straight after and re-enables
                                            // them when it finishes.
                                            isPCSetOK = true;
                                            if (Resourecs == "zh-TW")
                                            {
                                                WriteDataResultTxt.Text = "成功";
                                            }
                                            else if (Resourecs == "zh-CN")
                                            {
                                                WriteDataResultTxt.Text = "成功";
                                            }
                                            else
                                            {
                                                WriteDataResultTxt.Text = "Success";
                                            }

                                            break;
                                        }
                                        else
                                        {
                                            // A failed protocol-control write skips the data
                                            // write, shows the device text without its first three
                                            // characters, and re-enables the buttons. The lock
                                            // steps further down still run if they are ticked.
                                            isPCSetOK = false;
                                            if (PirnterUtility.Tool.RS232Connect.UHFMsg.Length > 3)
                                            {
                                                WriteDataResultTxt.Text = PirnterUtility.Tool.RS232Connect.UHFMsg.Remove(0, 3);
                                            }
                                            EnableOrDisableBtn(true);
                                            break;
                                        }
                                    }
                                }
                                PirnterUtility.Tool.RS232Connect.IsSetPCOK = false;
                            }

                            // The data write uses the bytes built by
                            // ConvertSetDataUHFColumntoArray("R") and reports into the same
                            // WriteDataResultTxt as the protocol-control step. It overwrites that
                            // step's success text.
                            if (isPCSetOK)
                            {
                                byte[] data = ConvertSetDataUHFColumntoArray("R");
                                bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("SetUHF", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                                while (!isSent)
                                {
                                    if (PirnterUtility.Tool.RS232Connect.isSettingOK)
                                    {
                                        if (PirnterUtility.Tool.RS232Connect.UHFMsg.Contains("FB:0"))
                                        {
                                            if (Resourecs == "zh-TW")
                                            {
                                                WriteDataResultTxt.Text = "成功";
                                            }
                                            else if (Resourecs == "zh-CN")
                                            {
                                                WriteDataResultTxt.Text = "成功";
                                            }
                                            else
                                            {
                                                WriteDataResultTxt.Text = "Success";
                                            }
                                            EnableOrDisableBtn(true);
                                            break;
                                        }
                                        else
                                        {
                                            if (PirnterUtility.Tool.RS232Connect.UHFMsg.Length > 3)
                                            {
                                                WriteDataResultTxt.Text = PirnterUtility.Tool.RS232Connect.UHFMsg.Remove(0, 3);
                                            }
                                            EnableOrDisableBtn(true);
                                            break;
                                        }

                                    }
                                }
                            }


                        }
                        // Lock step. Combo index 1 sends "P" and any other index sends "L", with
                        // the same bank letter MB used by the unlock step. It runs regardless of
                        // how the earlier steps ended.
                        if (WriteDataLockCheckbox.IsChecked == true)
                        {
                            if (WriteDataLockCom.SelectedIndex == 1)
                            {
                                unlockAndLock = "P";
                            }
                            else
                            {
                                unlockAndLock = "L";
                            }

                            if (WriteDataLockPwdTxt.Text != "")
                            {
                                lockPwd = WriteDataLockPwdTxt.Text;
                            }
                            // This is the same RFID_GEN2 command shape as the unlock, now carrying
                            // the lock mode and the lock password, quoted as typed.
                            byte[] data = System.Text.Encoding.Default.GetBytes("&RFID_GEN2,R," + MB + "," + unlockAndLock + ",\"" + lockPwd + "\"" + Environment.NewLine);
                            bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("SetUHF", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                            while (!isSent)
                            {
                                if (PirnterUtility.Tool.RS232Connect.isSettingOK)
                                {
                                    if (PirnterUtility.Tool.RS232Connect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW")
                                        {
                                            WriteDataLockResultTxt.Text = "成功";
                                        }
                                        else if (Resourecs == "zh-CN")
                                        {
                                            WriteDataLockResultTxt.Text = "成功";
                                        }
                                        else
                                        {
                                            WriteDataLockResultTxt.Text = "Success";
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                    else
                                    {
                                        if (PirnterUtility.Tool.RS232Connect.UHFMsg.Length > 3)
                                        {
                                            WriteDataLockResultTxt.Text = PirnterUtility.Tool.RS232Connect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                }
                            }
                        }
                        // Access-lock step. The lock password is first copied into the
                        // access-password box, so ConvertSetAccessPwdUHFColumntoArray, which reads
                        // that box's state, writes the lock password as the access password.
                        if (WriteAccessLockCheckbox.IsChecked == true)
                        {
                            WriteAccessPwdTxt.Text = WriteDataLockPwdTxt.Text;
                            // The copied text is shown in white in the access-password box.
                            WriteAccessPwdTxt.Foreground = System.Windows.Media.Brushes.White;
                            // The access password write is sent first. The lock command is re-sent
                            // only after its reply, so the tag is locked after the new password is
                            // in place.
                            byte[] data = ConvertSetAccessPwdUHFColumntoArray("R");
                            bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("SetUHF", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                            while (!isSent)
                            {
                                if (PirnterUtility.Tool.RS232Connect.isSettingOK)
                                {
                                    if (PirnterUtility.Tool.RS232Connect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW")
                                        {
                                            WriteAccessPwdResultTxt.Text = "成功";
                                        }
                                        else if (Resourecs == "zh-CN")
                                        {
                                            WriteAccessPwdResultTxt.Text = "成功";
                                        }
                                        else
                                        {
                                            WriteAccessPwdResultTxt.Text = "Success";
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                    else
                                    {
                                        if (PirnterUtility.Tool.RS232Connect.UHFMsg.Length > 3)
                                        {
                                            WriteAccessPwdResultTxt.Text = PirnterUtility.Tool.RS232Connect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                }
                            }
                            // The lock mode and password are read again from the lock controls, so
                            // this second lock uses the same "P"/"L" choice and password as the
                            // lock step above.
                            if (WriteDataLockCom.SelectedIndex == 1)
                            {
                                unlockAndLock = "P";
                            }
                            else
                            {
                                unlockAndLock = "L";
                            }

                            if (WriteDataLockPwdTxt.Text != "")
                            {
                                lockPwd = WriteDataLockPwdTxt.Text;
                            }
                            // data1 and isLockSent keep this second exchange separate from the
                            // access-password write just before it in the same block.
                            byte[] data1 = System.Text.Encoding.Default.GetBytes("&RFID_GEN2,R," + MB + "," + unlockAndLock + ",\"" + lockPwd + "\"" + Environment.NewLine);
                            bool isLockSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("SetUHF", data1, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                            while (!isLockSent)
                            {
                                if (PirnterUtility.Tool.RS232Connect.isSettingOK)
                                {
                                    if (PirnterUtility.Tool.RS232Connect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW")
                                        {
                                            WriteDataLockResultTxt.Text = "成功";
                                        }
                                        else if (Resourecs == "zh-CN")
                                        {
                                            WriteDataLockResultTxt.Text = "成功";
                                        }
                                        else
                                        {
                                            WriteDataLockResultTxt.Text = "Success";
                                        }
                                        // After either reply the WriteAccessPwdResultMessage text
                                        // is shown, and the lock result box holds either the
                                        // success text or the device's text.
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, this.FindResource("WriteAccessPwdResultMessage") as string);
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                    else
                                    {
                                        if (PirnterUtility.Tool.RS232Connect.UHFMsg.Length > 3)
                                        {
                                            WriteDataLockResultTxt.Text = PirnterUtility.Tool.RS232Connect.UHFMsg.Remove(0, 3);
                                        }
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, this.FindResource("WriteAccessPwdResultMessage") as string);
                                        EnableOrDisableBtn(true);
                                        break;
                                    }

                                }
                            }
                        }
                    }
                    else if (dataType == "ReadUHFGen2")
                    {

                        // The read bank mapping differs from the write side: index 1 is "T", index
                        // 2 is "U", and every other index, including 0, is "E".
                        string MB = "";
                        if (ReadDataMemoryBankCom.SelectedIndex == 1)
                        {
                            MB = "T";
                        }
                        else if (ReadDataMemoryBankCom.SelectedIndex == 2)
                        {
                            MB = "U";
                        }
                        else
                        {
                            MB = "E";
                        }
                        int nWord = 0;
                        // An empty count box sends 0. Any other text goes through int.Parse, so
                        // non-numeric or out-of-range text throws before anything is sent.
                        if (NumberOfCharactersReadTxt.Text != "")
                        {
                            nWord = int.Parse(NumberOfCharactersReadTxt.Text);
                        }
                        byte[] data;
                        // The offset depends on the tag type read earlier. With IsRFID_Q set,
                        // start block 3 is sent as 2; otherwise it is sent as 1. Convert.ToInt16
                        // throws on an empty or non-numeric start block.
                        if (IsRFID_Q)
                        {
                            data = System.Text.Encoding.Default.GetBytes("&RFID_UHF_READ,R," + (Convert.ToInt16(StartingBlockReadGen2Txt.Text) - 1) + "," + nWord + "," + MB + Environment.NewLine);
                        }
                        else
                        {
                            data = System.Text.Encoding.Default.GetBytes("&RFID_UHF_READ,R," + (Convert.ToInt16(StartingBlockReadGen2Txt.Text) - 2) + "," + nWord + "," + MB + Environment.NewLine);
                        }


                        bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("ReceiveString", data, null, null, null, isSetWifi);
                        while (!isSent)
                        {
                            if (PirnterUtility.Tool.RS232Connect.mRecevieData != null)
                            {
                                // Parsing and display of the read data are left entirely to
                                // ReadUHFGen2, which receives the raw reply bytes.
                                ReadUHFGen2(PirnterUtility.Tool.RS232Connect.mRecevieData);
                                break;
                            }
                        }
                    }
                    else if (dataType == "SetAccessPwdUHF")
                    {
                        // SetAccessPwdUHF runs up to three independent steps against bank "A" in
                        // this order: unlock, write the new access password, lock. Each step waits
                        // for its own reply.
                        string unlockAndLock = "";
                        string unlockAndLockPwd = "";
                        if (SetAccessPwdUnlockCheckbox.IsChecked == true)
                        {
                            if (SetAccessPwdUnlockCom.SelectedIndex == 1)
                            {
                                unlockAndLock = "O";
                            }
                            else
                            {
                                unlockAndLock = "U";
                            }

                            if (SetAccessPwdUnlockPwdTxt.Text != "")
                            {
                                unlockAndLockPwd = SetAccessPwdUnlockPwdTxt.Text;
                            }

                            // Example: unlock mode "U" with password p sends &RFID_GEN2,R,A,U,"p"
                            // followed by a newline. The bank letter is fixed to "A" here instead
                            // of coming from a combo.
                            byte[] data = System.Text.Encoding.Default.GetBytes("&RFID_GEN2,R,A," + unlockAndLock + ",\"" + unlockAndLockPwd + "\"" + Environment.NewLine);
                            bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("SetUHF", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                            while (!isSent)
                            {
                                if (PirnterUtility.Tool.RS232Connect.isSettingOK)
                                {
                                    if (PirnterUtility.Tool.RS232Connect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW")
                                        {
                                            AccessPwdUnlockResultTxt.Text = "成功";
                                        }
                                        else if (Resourecs == "zh-CN")
                                        {
                                            AccessPwdUnlockResultTxt.Text = "成功";
                                        }
                                        else
                                        {
                                            AccessPwdUnlockResultTxt.Text = "Success";
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                    else
                                    {
                                        if (PirnterUtility.Tool.RS232Connect.UHFMsg.Length > 3)
                                        {
                                            AccessPwdUnlockResultTxt.Text = PirnterUtility.Tool.RS232Connect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                }
                            }
                        }
                        // The new access password bytes come from
                        // ConvertSetAccessPwdUHFColumntoArray("R"), and the result goes to
                        // WriteAccessPwdResultTxt, the same box the SetDataUHF access-lock step
                        // uses.
                        if (SetAccessPwdCheckbox.IsChecked == true)
                        {
                            byte[] data = ConvertSetAccessPwdUHFColumntoArray("R");
                            bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("SetUHF", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                            while (!isSent)
                            {
                                if (PirnterUtility.Tool.RS232Connect.isSettingOK)
                                {
                                    if (PirnterUtility.Tool.RS232Connect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW")
                                        {
                                            WriteAccessPwdResultTxt.Text = "成功";
                                        }
                                        else if (Resourecs == "zh-CN")
                                        {
                                            WriteAccessPwdResultTxt.Text = "成功";
                                        }
                                        else
                                        {
                                            WriteAccessPwdResultTxt.Text = "Success";
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                    else
                                    {
                                        if (PirnterUtility.Tool.RS232Connect.UHFMsg.Length > 3)
                                        {
                                            WriteAccessPwdResultTxt.Text = PirnterUtility.Tool.RS232Connect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                }
                            }
                        }
                        // lockPwd is local to this block, so an empty lock password field always
                        // sends an empty quoted string.
                        if (SetAccessPwdLockCheckbox.IsChecked == true)
                        {
                            string lockPwd = "";
                            if (SetAccessPwdLockCom.SelectedIndex == 1)
                            {
                                unlockAndLock = "P";
                            }
                            else
                            {
                                unlockAndLock = "L";
                            }

                            if (SetAccessPwdLockPwdTxt.Text != "")
                            {
                                lockPwd = SetAccessPwdLockPwdTxt.Text;
                            }

                            // Same shape as the unlock command, with the lock mode "P" (index 1)
                            // or "L" (otherwise) and the lock password.
                            byte[] data = System.Text.Encoding.Default.GetBytes("&RFID_GEN2,R,A," + unlockAndLock + ",\"" + lockPwd + "\"" + Environment.NewLine);
                            bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("SetUHF", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                            while (!isSent)
                            {
                                if (PirnterUtility.Tool.RS232Connect.isSettingOK)
                                {
                                    if (PirnterUtility.Tool.RS232Connect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW")
                                        {
                                            AccessPwdLockResultTxt.Text = "成功";
                                        }
                                        else if (Resourecs == "zh-CN")
                                        {
                                            AccessPwdLockResultTxt.Text = "成功";
                                        }
                                        else
                                        {
                                            AccessPwdLockResultTxt.Text = "Success";
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                    else
                                    {
                                        if (PirnterUtility.Tool.RS232Connect.UHFMsg.Length > 3)
                                        {
                                            AccessPwdLockResultTxt.Text = PirnterUtility.Tool.RS232Connect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else if (dataType == "ReadAccessPwdUHF")
                    {
                        // Without the password checkbox, the command ends with a comma and no
                        // value. With it, the quoted password from ReadAccessPwdPwdTxt is sent in
                        // that position instead.
                        byte[] data = System.Text.Encoding.Default.GetBytes("&RFID_GEN2,R,A,R," + Environment.NewLine);
                        if (ReadAccessPwdPwdChk.IsChecked == true)
                        {
                            data = System.Text.Encoding.Default.GetBytes("&RFID_GEN2,R,A,R,\"" + ReadAccessPwdPwdTxt.Text + "\"" + Environment.NewLine);
                        }
                        bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("ReceiveString", data, null, null, null, isSetWifi);
                        while (!isSent)
                        {
                            if (PirnterUtility.Tool.RS232Connect.mRecevieData != null)
                            {
                                // ReadAccessPwdUHF receives the raw reply and does all decoding
                                // and display. Once a reply is present this loop only hands it
                                // over and exits.
                                ReadAccessPwdUHF(PirnterUtility.Tool.RS232Connect.mRecevieData);
                                break;
                            }
                        }
                    }
                    else if (dataType == "SetKillPwdUHF")
                    {
                        // SetKillPwdUHF mirrors SetAccessPwdUHF with bank "K": optional unlock,
                        // optional kill-password write, optional lock, in that order.
                        string unlockAndLock = "";
                        string unlockAndLockPwd = "";
                        if (KillUnlockCheckbox.IsChecked == true)
                        {
                            if (KillUnlockCom.SelectedIndex == 1)
                            {
                                unlockAndLock = "O";
                            }
                            else
                            {
                                unlockAndLock = "U";
                            }

                            if (SetKillPwdUnlockPwdTxt.Text != "")
                            {
                                unlockAndLockPwd = SetKillPwdUnlockPwdTxt.Text;
                            }

                            // The unlock mode is "O" for index 1 and "U" otherwise, and the result
                            // goes to KillUnlockResultTxt.
                            byte[] data = System.Text.Encoding.Default.GetBytes("&RFID_GEN2,R,K," + unlockAndLock + ",\"" + unlockAndLockPwd + "\"" + Environment.NewLine);
                            bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("SetUHF", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                            while (!isSent)
                            {
                                if (PirnterUtility.Tool.RS232Connect.isSettingOK)
                                {
                                    if (PirnterUtility.Tool.RS232Connect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW")
                                        {
                                            KillUnlockResultTxt.Text = "成功";
                                        }
                                        else if (Resourecs == "zh-CN")
                                        {
                                            KillUnlockResultTxt.Text = "成功";
                                        }
                                        else
                                        {
                                            KillUnlockResultTxt.Text = "Success";
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                    else
                                    {
                                        if (PirnterUtility.Tool.RS232Connect.UHFMsg.Length > 3)
                                        {
                                            KillUnlockResultTxt.Text = PirnterUtility.Tool.RS232Connect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                }
                            }
                        }
                        // The new kill password bytes come from
                        // ConvertKillPwdUHFColumntoArray("R").
                        if (WriteKillPasswordCheckbox.IsChecked == true)
                        {
                            byte[] data = ConvertKillPwdUHFColumntoArray("R");
                            bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("SetUHF", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                            while (!isSent)
                            {
                                if (PirnterUtility.Tool.RS232Connect.isSettingOK)
                                {
                                    if (PirnterUtility.Tool.RS232Connect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW")
                                        {
                                            WriteKillPwdResultTxt.Text = "成功";
                                        }
                                        else if (Resourecs == "zh-CN")
                                        {
                                            WriteKillPwdResultTxt.Text = "成功";
                                        }
                                        else
                                        {
                                            WriteKillPwdResultTxt.Text = "Success";
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                    else
                                    {
                                        if (PirnterUtility.Tool.RS232Connect.UHFMsg.Length > 3)
                                        {
                                            WriteKillPwdResultTxt.Text = PirnterUtility.Tool.RS232Connect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                }
                            }
                        }
                        // The lock mode is "P" for index 1 and "L" otherwise. lockPwd is declared
                        // fresh inside this block.
                        if (KillLockCheckbox.IsChecked == true)
                        {
                            string lockPwd = "";
                            if (KillLockCom.SelectedIndex == 1)
                            {
                                unlockAndLock = "P";
                            }
                            else
                            {
                                unlockAndLock = "L";
                            }

                            if (SetKillPwdLockPwdTxt.Text != "")
                            {
                                lockPwd = SetKillPwdLockPwdTxt.Text;
                            }

                            byte[] data = System.Text.Encoding.Default.GetBytes("&RFID_GEN2,R,K," + unlockAndLock + ",\"" + lockPwd + "\"" + Environment.NewLine);
                            bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("SetUHF", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                            while (!isSent)
                            {
                                if (PirnterUtility.Tool.RS232Connect.isSettingOK)
                                {
                                    if (PirnterUtility.Tool.RS232Connect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW")
                                        {
                                            KillLockResultTxt.Text = "成功";
                                        }
                                        else if (Resourecs == "zh-CN")
                                        {
                                            KillLockResultTxt.Text = "成功";
                                        }
                                        else
                                        {
                                            KillLockResultTxt.Text = "Success";
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                    else
                                    {
                                        if (PirnterUtility.Tool.RS232Connect.UHFMsg.Length > 3)
                                        {
                                            KillLockResultTxt.Text = PirnterUtility.Tool.RS232Connect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else if (dataType == "ReadKillPwdUHF")
                    {
                        // Unlike the access-password read, the command without a password has no
                        // trailing comma. With the checkbox ticked, the quoted password is
                        // appended after ",".
                        byte[] data = System.Text.Encoding.Default.GetBytes("&RFID_GEN2,R,K,R" + Environment.NewLine);
                        if (ReadKillPwdPwdChk.IsChecked == true)
                        {
                            data = System.Text.Encoding.Default.GetBytes("&RFID_GEN2,R,K,R,\"" + ReadKillPwdPwdTxt.Text + "\"" + Environment.NewLine);
                        }
                        bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("ReceiveString", data, null, null, null, isSetWifi);
                        while (!isSent)
                        {
                            if (PirnterUtility.Tool.RS232Connect.mRecevieData != null)
                            {
                                // ReadKillPwdUHF does the decoding and display of the
                                // kill-password reply.
                                ReadKillPwdUHF(PirnterUtility.Tool.RS232Connect.mRecevieData);
                                break;
                            }

                        }
                    }
                    else if (dataType == "KillTagUHF")
                    {
                        // The kill command carries the password from RemoveTagKillPwdTxt, quoted
                        // as typed, and is sent whether or not that box is empty.
                        byte[] data = System.Text.Encoding.Default.GetBytes("&RFID_GEN2,R,K,K,\"" + RemoveTagKillPwdTxt.Text + "\"" + Environment.NewLine);
                        bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("SetUHF", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                        while (!isSent)
                        {
                            if (PirnterUtility.Tool.RS232Connect.isSettingOK)
                            {
                                if (PirnterUtility.Tool.RS232Connect.UHFMsg.Contains("FB:0"))
                                {
                                    if (Resourecs == "zh-TW")
                                    {
                                        RemoveTagResultTxt.Text = "成功";
                                    }
                                    else if (Resourecs == "zh-CN")
                                    {
                                        RemoveTagResultTxt.Text = "成功";
                                    }
                                    else
                                    {
                                        RemoveTagResultTxt.Text = "Success";
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                                else
                                {
                                    if (PirnterUtility.Tool.RS232Connect.UHFMsg.Length > 3)
                                    {
                                        RemoveTagResultTxt.Text = PirnterUtility.Tool.RS232Connect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                    }
                    else if (dataType == "WritePwdGJB")
                    {
                        // WritePwdGJB runs up to four optional password changes in a fixed order:
                        // write, read, status, remove. Each one is sent and awaited before the
                        // next starts, and later steps run even if an earlier one failed.
                        if (SetWritePwdCheckbox.IsChecked == true)
                        {
                            // The shape is "&RFID_GJB R,<type>,S,"new","old"" with a newline. The
                            // type letter is A for this step, then R, S and K for the read, status
                            // and remove steps below. The command name is followed by a space, not
                            // a comma.
                            byte[] data = System.Text.Encoding.Default.GetBytes("&RFID_GJB R,A,S," +
                                                                                                            "\"" + NewSetWritePwdTxt.Text + "\",\"" + OldSetWritePwdTxt.Text + "\"" + Environment.NewLine);

                            bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("SetUHF", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                            while (!isSent)
                            {
                                if (PirnterUtility.Tool.RS232Connect.isSettingOK)
                                {
                                    if (PirnterUtility.Tool.RS232Connect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW")
                                        {
                                            SetWritePwdResultTxt.Text = "成功";
                                        }
                                        else if (Resourecs == "zh-CN")
                                        {
                                            SetWritePwdResultTxt.Text = "成功";
                                        }
                                        else
                                        {
                                            SetWritePwdResultTxt.Text = "Success";
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                    else
                                    {
                                        if (PirnterUtility.Tool.RS232Connect.UHFMsg.Length > 3)
                                        {
                                            SetWritePwdResultTxt.Text = PirnterUtility.Tool.RS232Connect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                }
                            }
                        }
                        // The read-password change uses type "R" and reports into
                        // SetReadPwdResultTxt.
                        if (SetReadPwdCheckbox.IsChecked == true)
                        {
                            byte[] data = System.Text.Encoding.Default.GetBytes("&RFID_GJB R,R,S," +
                                                                                                         "\"" + NewSetReadPwdTxt.Text + "\",\"" + OldSetReadPwdTxt.Text + "\"" + Environment.NewLine);

                            bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("SetUHF", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                            while (!isSent)
                            {
                                if (PirnterUtility.Tool.RS232Connect.isSettingOK)
                                {
                                    if (PirnterUtility.Tool.RS232Connect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW")
                                        {
                                            SetReadPwdResultTxt.Text = "成功";
                                        }
                                        else if (Resourecs == "zh-CN")
                                        {
                                            SetReadPwdResultTxt.Text = "成功";
                                        }
                                        else
                                        {
                                            SetReadPwdResultTxt.Text = "Success";
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                    else
                                    {
                                        if (PirnterUtility.Tool.RS232Connect.UHFMsg.Length > 3)
                                        {
                                            SetReadPwdResultTxt.Text = PirnterUtility.Tool.RS232Connect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                }
                            }
                        }
                        // The status-password change uses type "S" and reports into
                        // SetStatusPwdResultTxt.
                        if (SetStatusPwdCheckbox.IsChecked == true)
                        {
                            byte[] data = System.Text.Encoding.Default.GetBytes("&RFID_GJB R,S,S," +
                                                                                                         "\"" + NewSetStatusPwdTxt.Text + "\",\"" + OldSetStatusPwdTxt.Text + "\"" + Environment.NewLine);

                            bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("SetUHF", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                            while (!isSent)
                            {
                                if (PirnterUtility.Tool.RS232Connect.isSettingOK)
                                {
                                    if (PirnterUtility.Tool.RS232Connect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW")
                                        {
                                            SetStatusPwdResultTxt.Text = "成功";
                                        }
                                        else if (Resourecs == "zh-CN")
                                        {
                                            SetStatusPwdResultTxt.Text = "成功";
                                        }
                                        else
                                        {
                                            SetStatusPwdResultTxt.Text = "Success";
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                    else
                                    {
                                        if (PirnterUtility.Tool.RS232Connect.UHFMsg.Length > 3)
                                        {
                                            SetStatusPwdResultTxt.Text = PirnterUtility.Tool.RS232Connect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                }
                            }
                        }
                        // The remove-password change uses type "K" and reports into
                        // SetRemovePwdResultTxt.
                        if (SetRemovePwdCheckbox.IsChecked == true)
                        {
                            byte[] data = System.Text.Encoding.Default.GetBytes("&RFID_GJB R,K,S," +
                                                                                                         "\"" + NewSetRemovePwdTxt.Text + "\",\"" + OldSetRemovePwdTxt.Text + "\"" + Environment.NewLine);

                            bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("SetUHF", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                            while (!isSent)
                            {
                                if (PirnterUtility.Tool.RS232Connect.isSettingOK)
                                {
                                    if (PirnterUtility.Tool.RS232Connect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW")
                                        {
                                            SetRemovePwdResultTxt.Text = "成功";
                                        }
                                        else if (Resourecs == "zh-CN")
                                        {
                                            SetRemovePwdResultTxt.Text = "成功";
                                        }
                                        else
                                        {
                                            SetRemovePwdResultTxt.Text = "Success";
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                    else
                                    {
                                        if (PirnterUtility.Tool.RS232Connect.UHFMsg.Length > 3)
                                        {
                                            SetRemovePwdResultTxt.Text = PirnterUtility.Tool.RS232Connect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else if (dataType == "SetStatusGJB")
                    {
                        string index = "";
                        string memoryBank = "";

                        // Six banks are mapped by index: 0 "E", 1 "U", 2 "2", 3 "3", 4 "F", and
                        // any other index, including 5 and no selection, "T".
                        if (StatusMemoryBankCom.SelectedIndex == 0)
                        {
                            memoryBank = "E";
                        }
                        else if (StatusMemoryBankCom.SelectedIndex == 1)
                        {
                            memoryBank = "U";
                        }
                        else if (StatusMemoryBankCom.SelectedIndex == 2)
                        {
                            memoryBank = "2";
                        }
                        else if (StatusMemoryBankCom.SelectedIndex == 3)
                        {
                            memoryBank = "3";
                        }
                        else if (StatusMemoryBankCom.SelectedIndex == 4)
                        {
                            memoryBank = "F";
                        }
                        else
                        {
                            memoryBank = "T";
                        }

                        // The status is chosen by comparing the displayed text with localized
                        // resources, not by index. ReadWrite maps to "A", ReadNotWrite to "B" and
                        // NotReadWrite to "C". Any text that matches none of them, including one
                        // from a different language's resources, maps to "D".
                        if (StatusCom.Text == this.FindResource("ReadWrite") as string)
                        {
                            index = "A";
                        }
                        else if (StatusCom.Text == this.FindResource("ReadNotWrite") as string)
                        {
                            index = "B";
                        }
                        else if (StatusCom.Text == this.FindResource("NotReadWrite") as string)
                        {
                            index = "C";
                        }
                        else
                        {
                            index = "D";
                        }

                        // Example: bank "U", status "B" and password p send &RFID_GJB_SET_STATUS
                        // R,U,B,"p" followed by a newline.
                        byte[] data = System.Text.Encoding.Default.GetBytes("&RFID_GJB_SET_STATUS R," + memoryBank + "," + index
                                                                                                                                + ",\"" + StatusPwdGJBTxt.Text + "\"" + Environment.NewLine);

                        bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("SetUHF", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                        while (!isSent)
                        {
                            if (PirnterUtility.Tool.RS232Connect.isSettingOK)
                            {
                                if (PirnterUtility.Tool.RS232Connect.UHFMsg.Contains("FB:0"))
                                {
                                    if (Resourecs == "zh-TW")
                                    {
                                        StatusGJBResultTxt.Text = "成功";
                                    }
                                    else if (Resourecs == "zh-CN")
                                    {
                                        StatusGJBResultTxt.Text = "成功";
                                    }
                                    else
                                    {
                                        StatusGJBResultTxt.Text = "Success";
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                                else
                                {
                                    if (PirnterUtility.Tool.RS232Connect.UHFMsg.Length > 3)
                                    {
                                        StatusGJBResultTxt.Text = PirnterUtility.Tool.RS232Connect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                    }
                    else if (dataType == "WriteGJB")
                    {
                        string memoryBank = "";

                        // The write-side bank list is shorter than the status list: 0 "E", 1 "U",
                        // 2 "2", and everything else "3".
                        if (WriteDataMemoryBankCom.SelectedIndex == 0)
                        {
                            memoryBank = "E";
                        }
                        else if (WriteDataMemoryBankCom.SelectedIndex == 1)
                        {
                            memoryBank = "U";
                        }
                        else if (WriteDataMemoryBankCom.SelectedIndex == 2)
                        {
                            memoryBank = "2";
                        }
                        else
                        {
                            memoryBank = "3";
                        }

                        // The count field is the data text length halved by integer division, so 8
                        // characters send 4 and an odd 7 characters send 3. The start block, data
                        // and password are inserted as typed.
                        byte[] data = System.Text.Encoding.Default.GetBytes("&RFID_UHF_GJB_WRITE R,H,"
                                                                                                + StartingBlockGJBTxt.Text + ","
                                                                                                + WriteDataGJBTxt.Text.Length / 2 + ","
                                                                                                + memoryBank + ",\""
                                                                                                + WriteDataGJBTxt.Text + "\",\""
                                                                                                + WritePwdGJBTxt.Text + "\""
                                                                                                + Environment.NewLine);
                        bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("SetUHF", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                        while (!isSent)
                        {
                            if (PirnterUtility.Tool.RS232Connect.isSettingOK)
                            {
                                if (PirnterUtility.Tool.RS232Connect.UHFMsg.Contains("FB:0"))
                                {
                                    if (Resourecs == "zh-TW")
                                    {
                                        WriteDataGJBResultTxt.Text = "成功";
                                    }
                                    else if (Resourecs == "zh-CN")
                                    {
                                        WriteDataGJBResultTxt.Text = "成功";
                                    }
                                    else
                                    {
                                        WriteDataGJBResultTxt.Text = "Success";
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                                else
                                {
                                    if (PirnterUtility.Tool.RS232Connect.UHFMsg.Length > 3)
                                    {
                                        WriteDataGJBResultTxt.Text = PirnterUtility.Tool.RS232Connect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                    }
                    else if (dataType == "ReadGJB")
                    {
                        string memoryBank = "";

                        byte[] data = System.Text.Encoding.Default.GetBytes("");

                        // The read-side GJB bank order differs from the write side: 0 "E", 1 "T",
                        // 2 "U", 3 "2", and everything else "3".
                        if (ReadDataMemoryBankGJBCom.SelectedIndex == 0)
                        {
                            memoryBank = "E";
                        }
                        else if (ReadDataMemoryBankGJBCom.SelectedIndex == 1)
                        {
                            memoryBank = "T";
                        }
                        else if (ReadDataMemoryBankGJBCom.SelectedIndex == 2)
                        {
                            memoryBank = "U";
                        }
                        else if (ReadDataMemoryBankGJBCom.SelectedIndex == 3)
                        {
                            memoryBank = "2";
                        }
                        else
                        {
                            memoryBank = "3";
                        }

                        // The empty array built above is replaced here. The start block and the
                        // count are sent as the raw text box contents, so they are not converted
                        // or range-checked before sending.
                        data = System.Text.Encoding.Default.GetBytes("&RFID_UHF_GJB_READ R,"
                                                                                        + ReadStartingBlockGJBTxt.Text + ","
                                                                                        + NumberOfCharactersReadGJBTxt.Text + ","
                                                                                        + memoryBank + ",\"" + ReadPwdGJBTxt.Text + "\"" + Environment.NewLine);
                        bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("ReceiveString", data, null, null, null, isSetWifi);
                        while (!isSent)
                        {
                            if (PirnterUtility.Tool.RS232Connect.mRecevieData != null)
                            {
                                // ReadUHFGJB decodes and shows the read data from the raw reply
                                // bytes.
                                ReadUHFGJB(PirnterUtility.Tool.RS232Connect.mRecevieData);
                                break;
                            }
                        }
                    }
                    else if (dataType == "KillTagGJB")
                    {
                        // The GJB kill command uses type "K" and action "K" with the password from
                        // KillPwdGJBTxt.
                        byte[] data = System.Text.Encoding.Default.GetBytes("&RFID_GJB R,K,K,\"" + KillPwdGJBTxt.Text + "\"" + Environment.NewLine);
                        bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("SetUHF", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                        while (!isSent)
                        {
                            if (PirnterUtility.Tool.RS232Connect.isSettingOK)
                            {
                                if (PirnterUtility.Tool.RS232Connect.UHFMsg.Contains("FB:0"))
                                {
                                    if (Resourecs == "zh-TW")
                                    {
                                        KillResultGJBTxt.Text = "成功";
                                    }
                                    else if (Resourecs == "zh-CN")
                                    {
                                        KillResultGJBTxt.Text = "成功";
                                    }
                                    else
                                    {
                                        KillResultGJBTxt.Text = "Success";
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                                else
                                {
                                    if (PirnterUtility.Tool.RS232Connect.UHFMsg.Length > 3)
                                    {
                                        KillResultGJBTxt.Text = PirnterUtility.Tool.RS232Connect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                    }
                    else if (dataType == "SetRFIDModuleBrand")
                    {
                        // The brand value is the combo index plus one, so the first entry sends 1.
                        // The Wi-Fi module brand below sends its index unchanged.
                        int brand = ModuleBrandCom.SelectedIndex + 1;
                        byte[] data = System.Text.Encoding.Default.GetBytes("&TEST,RFID,MODULE,BRAND,R," + brand.ToString() + Environment.NewLine);
                        PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("Set", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                    }
                    else if (dataType == "SetWifiModuleBrand")
                    {
                        int brand = WifiModuleBrandCom.SelectedIndex;
                        // The Wi-Fi module command is prefixed with PrefaceCrLf10 and sends
                        // WifiModuleBrandCom.SelectedIndex as-is, so the first entry sends 0.
                        byte[] data = System.Text.Encoding.Default.GetBytes(PrefaceCrLf10 + "&WIFI_MODULE,R," + brand.ToString() + Environment.NewLine);
                        PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("Set", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                    }
                    else if (dataType == "SetWifiFreq")
                    {
                        // The band value is the combo index sent unchanged, for example index 1
                        // sends "&SET,WIFI,BAND,R,1".
                        int freq = WifiFreqCom.SelectedIndex;
                        byte[] data = System.Text.Encoding.Default.GetBytes("&SET,WIFI,BAND,R," + freq.ToString() + Environment.NewLine);
                        bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("Set", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                        // The loop only waits for isSettingOK to re-enable the buttons. The result
                        // text goes through the resources passed to SerialPortSendCMD.
                        while (!isSent)
                        {
                            if (PirnterUtility.Tool.RS232Connect.isSettingOK)
                            {
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                    }
                    else if (dataType == "ReadWifiFreq")
                    {
                        byte[] data = System.Text.Encoding.Default.GetBytes(sizeCmd);

                        bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("ReceiveString", data, null, null, null, isSetWifi);
                        while (!isSent)
                        {
                            if (PirnterUtility.Tool.RS232Connect.mRecevieData != null)
                            {
                                // The reply maps "FB:1" to index 0, "FB:2" to index 1 and "FB:3"
                                // to index 2. Anything else reports LoadFail and leaves the write
                                // button state unchanged.
                                if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.RS232Connect.mRecevieData).Contains("FB:1"))
                                {
                                    WifiFreqCom.SelectedIndex = 0;
                                    WifiFreqWriteBtn.IsEnabled = true;
                                }
                                else if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.RS232Connect.mRecevieData).Contains("FB:2"))
                                {
                                    WifiFreqCom.SelectedIndex = 1;
                                    WifiFreqWriteBtn.IsEnabled = true;
                                }
                                else if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.RS232Connect.mRecevieData).Contains("FB:3"))
                                {
                                    WifiFreqCom.SelectedIndex = 2;
                                    WifiFreqWriteBtn.IsEnabled = true;
                                }
                                else
                                {
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, this.FindResource("LoadFail") as string);
                                }
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                    }
                    else if (dataType == "SetSys")
                    {
                        //透過RS232下要Set 送資料
                        byte[] data = ConvertSYSColumntoArray("R");
                        // System settings are serialized by ConvertSYSColumntoArray("R") and sent
                        // once without waiting.
                        PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("Set", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                    }
                    else if (dataType == "SetDevice")
                    {
                        //透過RS232下要Set 送資料
                        byte[] data = ConvertDeviceColumntoArray("R");

                        // isSetWifi is forwarded to SerialPortSendCMD and also decides what
                        // happens after the acknowledgement below.
                        bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("Set", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                        while (!isSent)
                        {
                            // With isSetWifi true, an acknowledged device setting starts the
                            // timer, keeps the buttons disabled and opens an AlernDialog through
                            // widowInitial. With it false, the buttons are simply re-enabled.
                            if (PirnterUtility.Tool.RS232Connect.isSettingOK && isSetWifi == true)
                            {
                                startTimer();
                                EnableOrDisableBtn(false);
                                AlernDialog alernDlg = new AlernDialog();
                                widowInitial(alernDlg);


                                break;
                            }
                            else if (PirnterUtility.Tool.RS232Connect.isSettingOK && isSetWifi == false)
                            {
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                    }
                    else if (dataType == "CALIBRATE")
                    {
                        // CALIBRATE, UNCALIBRATE and AUTODETECT each send the caller's sizeCmd in
                        // a matching SerialPortSendCMD mode and do not wait here. Any follow-up is
                        // left to that call.
                        byte[] data = System.Text.Encoding.Default.GetBytes(sizeCmd);
                        PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("CALIBRATE", data, null, null, null, isSetWifi);
                    }
                    else if (dataType == "UNCALIBRATE")
                    {
                        byte[] data = System.Text.Encoding.Default.GetBytes(sizeCmd);
                        PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("UNCALIBRATE", data, null, null, null, isSetWifi);
                    }
                    else if (dataType == "AUTODETECT")
                    {
                        byte[] data = System.Text.Encoding.Default.GetBytes(sizeCmd);
                        PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("AUTODETECT", data, null, null, null, isSetWifi);
                    }
                    else if (dataType == "SensorADC")
                    {
                        // SensorADC has its own bounded retry loop instead of an open-ended poll:
                        // up to 3 sends, each waiting at most 1500 ms for a valid reply.
                        bool sensorAdcResponded = false;
                        byte[] cmd = System.Text.Encoding.Default.GetBytes(sizeCmd);
                        const int readTimeoutMs = 1500;
                        const int maxPollAttempts = 3;
                        byte[] lastResponse = null;

                        // The fields are cleared before the first attempt, so values from an
                        // earlier reading are never shown next to a failed one.
                        ClearSensorADCFields();

                        // Worst case: each failed attempt spends about 1500 ms polling plus a 150
                        // ms pause, so three attempts take roughly 3 × (1500 + 150) = 4950 ms
                        // before the timeout message appears.
                        for (int attempt = 1; attempt <= maxPollAttempts; attempt++)
                        {
                            // mRecevieData is reset to null before each send, so a reply left over
                            // from the previous attempt or another command is not mistaken for
                            // this one.
                            PirnterUtility.Tool.RS232Connect.mRecevieData = null;
                            PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("ReceiveString", cmd, null, null, null, isSetWifi);

                            var pollStopwatch = System.Diagnostics.Stopwatch.StartNew();
                            // The Stopwatch limits each attempt by elapsed time. WaitUiOrSleep(10)
                            // paces the checks in 10 ms steps instead of spinning.
                            while (pollStopwatch.ElapsedMilliseconds < readTimeoutMs)
                            {
                                WaitUiOrSleep(10);

                                // A timeout flagged by RS232Connect ends the current attempt
                                // early. The outer loop still pauses and tries again until all
                                // attempts are used.
                                if (PirnterUtility.Tool.RS232Connect.isTimeout)
                                {
                                    break;
                                }

                                if (PirnterUtility.Tool.RS232Connect.mRecevieData == null)
                                {
                                    continue;
                                }

                                // Every non-null reply is kept in lastResponse, including invalid
                                // ones, so the final failure message can show what the device last
                                // sent.
                                lastResponse = PirnterUtility.Tool.RS232Connect.mRecevieData;

                                // A reply that fails IsValidSensorADCResponse does not end the
                                // attempt. Polling continues in case a valid reply replaces it
                                // before the 1500 ms are up.
                                if (!IsValidSensorADCResponse(lastResponse))
                                {
                                    continue;
                                }

                                // Only a validated reply is written to the fields, and the flag
                                // set just after stops both loops.
                                SetSensorADCColumnData(lastResponse);
                                sensorAdcResponded = true;
                                break;
                            }
                            pollStopwatch.Stop();

                            if (sensorAdcResponded)
                            {
                                break;
                            }

                            // This 150 ms pause also runs after the third failed attempt, before
                            // the failure handling below.
                            WaitUiOrSleep(150);
                        }
                        if (!sensorAdcResponded)
                        {
                            // The fields are cleared again on failure, so nothing partial remains
                            // from the attempts.
                            ClearSensorADCFields();

                            string timeoutMessage = this.FindResource("TransferTimeout") as string;
                            if (lastResponse != null)
                            {
                                // The last raw reply, with NUL characters removed and whitespace
                                // trimmed, replaces the TransferTimeout text when anything is
                                // left. For example, a reply of "ERR\0\0" is shown as "ERR".
                                string rawResponse = System.Text.Encoding.Default.GetString(lastResponse).Replace("\0", "").Trim();
                                if (!string.IsNullOrEmpty(rawResponse))
                                {
                                    timeoutMessage = rawResponse;
                                }
                            }

                            ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Timeout, timeoutMessage);
                            // Buttons are re-enabled through Dispatcher.Invoke at Background
                            // priority on failure. The success path does not re-enable them here.
                            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new EnableOrDisableBtnDelegate(EnableOrDisableBtn), true);
                        }
                    }
                    else if (dataType == "Default")
                    {
                        // UTF-8 is used for combo index 0 and any unlisted index. Indices 1 to 4
                        // switch to code page 860, big5, gb2312 and code page 863 in that order. A
                        // null sizeCmd throws in the first GetBytes call.
                        byte[] data = System.Text.Encoding.UTF8.GetBytes(sizeCmd);
                        if (CommandEncodeingCom.SelectedIndex == 1)
                        {
                            data = System.Text.Encoding.GetEncoding(860).GetBytes(sizeCmd);
                        }
                        else if (CommandEncodeingCom.SelectedIndex == 2)
                        {
                            data = System.Text.Encoding.GetEncoding("big5").GetBytes(sizeCmd);
                        }
                        else if (CommandEncodeingCom.SelectedIndex == 3)
                        {
                            data = System.Text.Encoding.GetEncoding("gb2312").GetBytes(sizeCmd);
                        }
                        else if (CommandEncodeingCom.SelectedIndex == 4)
                        {
                            data = System.Text.Encoding.GetEncoding(863).GetBytes(sizeCmd);
                        }
                        // Commands containing GAPADCFILEALL pass the CalibrateSensordata text to
                        // SerialPortSendCMD. All others pass no messages. The check is made on the
                        // original string, not on the encoded bytes.
                        if (sizeCmd.Contains("GAPADCFILEALL"))
                        {
                            PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("Default", data, null, this.FindResource("CalibrateSensordata") as string, null, isSetWifi);
                        }
                        else
                        {
                            PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("Default", data, null, null, null, isSetWifi);
                        }
                    }
                    else if (dataType == "Test")
                    {
                        // isOldModule is set to true before sending, so the loop below can tell
                        // whether SerialPortSendCMD changed it to false while handling the reply.
                        PirnterUtility.Tool.RS232Connect.isOldModule = true;
                        byte[] data = System.Text.Encoding.Default.GetBytes(sizeCmd);
                        bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("Set", data, null, this.FindResource("ModuleCheckSuccess") as string, this.FindResource("ModuleCheckFail") as string, isSetWifi);
                        while (!isSent)
                        {
                            // The three exits depend on isSettingOK, isSetWifi and isOldModule.
                            // The Wi-Fi case starts a 30-unit timer and opens a WifiDefaultTimer
                            // window; the non-Wi-Fi case shows two success messages and re-enables
                            // the buttons. While isOldModule stays true and isSettingOK false, the
                            // loop keeps polling.
                            if (PirnterUtility.Tool.RS232Connect.isSettingOK && isSetWifi == true && PirnterUtility.Tool.RS232Connect.isOldModule == true)
                            {
                                // countTimer and timeoutSetting are raised to 30 just before
                                // startTimer for the Wi-Fi module case.
                                countTimer = 30;
                                timeoutSetting = 30;
                                startTimer();
                                EnableOrDisableBtn(false);
                                WifiDefaultTimer wifiDefaultTimer = new WifiDefaultTimer();
                                widowInitial(wifiDefaultTimer);
                                ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, this.FindResource("GNSettingComplete") as string);
                                break;
                            }
                            else if (PirnterUtility.Tool.RS232Connect.isSettingOK && isSetWifi == false && PirnterUtility.Tool.RS232Connect.isOldModule == true)
                            {
                                System.Console.WriteLine("藍芽需要更新");
                                ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, this.FindResource("ModuleCheckSuccess") as string);
                                ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, this.FindResource("GNSettingComplete") as string);
                                EnableOrDisableBtn(true);
                                break;
                            }
                            else if (PirnterUtility.Tool.RS232Connect.isOldModule == false)
                            {
                                // isOldModule turning false is reported as ModuleCheckFail, and
                                // the buttons are not re-enabled in this exit.
                                System.Console.WriteLine("不需要更新");
                                ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, this.FindResource("ModuleCheckFail") as string);
                                break;
                            }
                        }
                        // After the loop, on every exit, isOldModule is cleared and both timer
                        // values are set back to 7, the values used outside this command.
                        PirnterUtility.Tool.RS232Connect.isOldModule = false;
                        countTimer = 7;
                        timeoutSetting = 7;
                    }
                    else if (dataType == "File")
                    {
                        // File sends the class field binData, not sizeCmd, in Default mode. The
                        // calibration message is chosen the same way as in the Default branch. A
                        // null binData throws in GetString.
                        if (System.Text.Encoding.Default.GetString(binData).Contains("GAPADCFILEALL"))
                        {
                            PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("Default", binData, null, this.FindResource("CalibrateSensordata") as string, null, isSetWifi);
                        }
                        else
                        {
                            PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("Default", binData, null, null, null, isSetWifi);
                        }
                    }
                    else if (dataType.Contains("ReceiveStr"))
                    {
                        // Every dataType containing "ReceiveStr", including "ReceiveString", lands
                        // here. The same ReceiveString send is used, and only the handling of the
                        // reply differs by exact name.
                        byte[] data = System.Text.Encoding.Default.GetBytes(sizeCmd);
                        bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("ReceiveString", data, null, null, null, isSetWifi);
                        while (!isSent)
                        {
                            // Unlike several loops above, this one also stops on isTimeout, so no
                            // reply ends the call without updating anything.
                            if (PirnterUtility.Tool.RS232Connect.isTimeout)
                                break;

                            if (PirnterUtility.Tool.RS232Connect.mRecevieData != null)
                            {
                                if (dataType.Equals("ReceiveString"))
                                {
                                    // For plain ReceiveString the query text decides the target
                                    // window: "ETH_MAC" goes to the Ethernet MAC window,
                                    // "WIFI_MAC" to the Wi-Fi one, and any other query to the
                                    // Bluetooth MAC window.
                                    if (sizeCmd.Contains("ETH_MAC"))
                                    {
                                        setEquiryETHMacWindow(PirnterUtility.Tool.RS232Connect.mRecevieData);
                                    }
                                    else if (sizeCmd.Contains("WIFI_MAC"))
                                    {
                                        setEquiryWifiMacWindow(PirnterUtility.Tool.RS232Connect.mRecevieData);
                                    }
                                    else
                                    {
                                        setEquiryBTMacWindow(PirnterUtility.Tool.RS232Connect.mRecevieData);
                                    }
                                }
                                else if (dataType.Equals("ReceiveStrAuto"))
                                {
                                    // The reply is decoded with Encoding.Default and handed to
                                    // queryBASResutl as text.
                                    queryBASResutl(System.Text.Encoding.Default.GetString(PirnterUtility.Tool.RS232Connect.mRecevieData));
                                }
                                else if (dataType.Equals("ReceiveStrMS"))
                                {
                                    // Any "OK" in the reply counts as success for the storage and
                                    // format results. Every other reply is passed as false.
                                    if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.RS232Connect.mRecevieData).Contains("OK"))
                                    {
                                        enableMStorageResult(true);
                                    }
                                    else
                                    {
                                        enableMStorageResult(false);
                                    }
                                }
                                else if (dataType.Equals("ReceiveStrFormat"))
                                {
                                    if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.RS232Connect.mRecevieData).Contains("OK"))
                                    {
                                        formatResult(true);
                                    }
                                    else
                                    {
                                        formatResult(false);
                                    }
                                }
                                else if (dataType.Equals("ReceiveStrDInfo"))
                                {
                                    string reData = System.Text.Encoding.Default.GetString(PirnterUtility.Tool.RS232Connect.mRecevieData);

                                    setDiskInfo(reData);
                                }
                                else if (dataType.Equals("ReceiveStrBTName"))
                                {
                                    BTNameCompare(PirnterUtility.Tool.RS232Connect.mRecevieData);
                                }
                                else if (dataType.Equals("ReceiveStrBuzz"))
                                {
                                    // A '1' anywhere in the reply means success. A '3' anywhere in
                                    // the query picks the buzzer-on texts, and any other query
                                    // picks the buzzer-off texts.
                                    if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.RS232Connect.mRecevieData).Contains("1"))
                                    {
                                        if (sizeCmd.Contains("3"))
                                        {
                                            buzzResult(true, this.FindResource("BuzzerOnOK") as string);
                                        }
                                        else
                                        {
                                            buzzResult(true, this.FindResource("BuzzerOffOK") as string);
                                        }
                                    }
                                    else
                                    {
                                        if (sizeCmd.Contains("3"))
                                        {
                                            buzzResult(false, this.FindResource("BuzzerOnFail") as string);
                                        }
                                        else
                                        {
                                            buzzResult(false, this.FindResource("BuzzerOffFail") as string);
                                        }
                                    }
                                }
                                // One break covers all ReceiveStr variants. A name containing
                                // "ReceiveStr" that matches none of the cases still ends the loop
                                // without doing anything with the reply.
                                break;
                            }
                        }
                    }
                    else if (dataType.Contains("APTest"))
                    {
                        // APTest sends in its own mode and ignores the returned flag.
                        byte[] data = System.Text.Encoding.Default.GetBytes(sizeCmd);
                        PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("APTest", data, null, null, null, isSetWifi);

                        // This loop keeps polling until isReceiveData turns true or a reply
                        // appears. If isReceiveData is already true, the reply is not examined at
                        // all.
                        while (!PirnterUtility.Tool.RS232Connect.isReceiveData)
                        {
                            if (PirnterUtility.Tool.RS232Connect.mRecevieData != null)
                            {
                                // The tenth character of the decoded reply (index 9) decides the
                                // result: "1" is SearchOK and anything else is SearchFail. A reply
                                // shorter than ten characters makes Substring throw
                                // ArgumentOutOfRangeException, and nothing here catches it.
                                if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.RS232Connect.mRecevieData).Substring(9, 1) == "1")
                                {
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, this.FindResource("SearchOK") as string);
                                }
                                else
                                {
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, this.FindResource("SearchFail") as string);
                                }
                                break;
                            }
                        }
                    }
                    else if (dataType.Contains("FileList"))
                    {
                        // Upload and delete both send a command and, once the device answers,
                        // reload the file list from the selected memory.
                        byte[] data;
                        if (dataType.Equals("UploadFileList"))
                        {
                            // Upload bytes come from ConvertUploadFiletoArray("R"). The
                            // SendingWait message is raised on a pool task so it does not hold up
                            // the send below.
                            data = ConvertUploadFiletoArray("R");
                            //加這一行是因為，上傳檔案進去裝置後裝置會自己reset，處理完commond線程就會卡死造成程式當掉
                            System.Threading.Tasks.Task.Factory.StartNew(() =>
                            {
                                ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, this.FindResource("SendingWait") as string);
                            });
                        }
                        else
                        {
                            // Other FileList names, such as DeleteFileList, send the caller's
                            // sizeCmd as given.
                            data = System.Text.Encoding.Default.GetBytes(sizeCmd);
                        }

                        // The loop stops on isTimeout or on a reply. The reply content itself is
                        // not inspected, because any reply triggers the reload.
                        bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("ReceiveString", data, null, null, null, isSetWifi);
                        while (!isSent)
                        {
                            if (PirnterUtility.Tool.RS232Connect.isTimeout)
                                break;

                            if (PirnterUtility.Tool.RS232Connect.mRecevieData != null)
                            {
                                // The memory radio chosen decides the last letter of the reload
                                // queries: DramRadio uses "r", FlashRadio "f" and NandRadio "e".
                                // If none is checked, the loop keeps polling.
                                if (DramRadio.IsChecked == true)
                                {
                                    // The reload is a nested SerialPortConnect call in the final
                                    // size-read branch, with the size query as sizeCmd and the
                                    // data query as dataCmd. It closes and reopens the port,
                                    // resets no flags first, and returns only after its own loop
                                    // ends.
                                    SerialPortConnect("LoadMemoryFile", "&TEST,FILELIST,R,s,r" + Environment.NewLine, "&TEST,FILELIST,R,d,r" + Environment.NewLine, false);
                                    if (dataType.Equals("UploadFileList"))
                                    {
                                        // After the reload, a window with this title is looked up
                                        // and, if found, closed through EndDialog before
                                        // UploadCompleted is shown.
                                        IntPtr Win2000Button = PrinterUtility.Tool.MessageBoxManager.FindWindow(null, "圖示資訊");
                                        if (Win2000Button != IntPtr.Zero)
                                        {
                                            IntPtr dlgStatus;
                                            PrinterUtility.Tool.MessageBoxManager.EndDialog(Win2000Button, out dlgStatus);
                                        }
                                        // Each radio branch breaks only for UploadFileList or
                                        // DeleteFileList. Any other name containing "FileList"
                                        // reloads and then keeps polling.
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, this.FindResource("UploadCompleted") as string);
                                        break;
                                    }
                                    else if (dataType.Equals("DeleteFileList"))
                                    {
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, this.FindResource("DeleteCompleted") as string);
                                        break;
                                    }
                                }
                                else if (FlashRadio.IsChecked == true)
                                {
                                    // Same flow as the DRAM branch with the "f" queries.
                                    SerialPortConnect("LoadMemoryFile", "&TEST,FILELIST,R,s,f" + Environment.NewLine, "&TEST,FILELIST,R,d,f" + Environment.NewLine, false);
                                    if (dataType.Equals("UploadFileList"))
                                    {
                                        IntPtr Win2000Button = PrinterUtility.Tool.MessageBoxManager.FindWindow(null, "圖示資訊");
                                        if (Win2000Button != IntPtr.Zero)
                                        {
                                            IntPtr dlgStatus;
                                            PrinterUtility.Tool.MessageBoxManager.EndDialog(Win2000Button, out dlgStatus);
                                        }
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, this.FindResource("UploadCompleted") as string);
                                        break;
                                    }
                                    else if (dataType.Equals("DeleteFileList"))
                                    {
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, this.FindResource("DeleteCompleted") as string);
                                        break;
                                    }
                                }
                                else if (NandRadio.IsChecked == true)
                                {
                                    // Same flow with the "e" queries.
                                    SerialPortConnect("LoadMemoryFile", "&TEST,FILELIST,R,s,e" + Environment.NewLine, "&TEST,FILELIST,R,d,e" + Environment.NewLine, false);
                                    if (dataType.Equals("UploadFileList"))
                                    {
                                        IntPtr Win2000Button = PrinterUtility.Tool.MessageBoxManager.FindWindow(null, "圖示資訊");
                                        if (Win2000Button != IntPtr.Zero)
                                        {
                                            IntPtr dlgStatus;
                                            PrinterUtility.Tool.MessageBoxManager.EndDialog(Win2000Button, out dlgStatus);
                                        }
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, this.FindResource("UploadCompleted") as string);
                                        break;
                                    }
                                    else if (dataType.Equals("DeleteFileList"))
                                    {
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, this.FindResource("DeleteCompleted") as string);
                                        break;
                                    }
                                }

                            }
                        }
                    }
                    else if (dataType == "SetSNMPCommunity")
                    {
                        // The SNMP community command is encoded as UTF-8, unlike most commands in
                        // this method, which use Encoding.Default.
                        byte[] data = System.Text.Encoding.UTF8.GetBytes(sizeCmd);

                        bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("Set", data, null, this.FindResource("SettingComplete") as string, this.FindResource("SetFail") as string, isSetWifi);
                        while (!isSent)
                        {
                            // Either a timeout or an acknowledgement ends the wait. This branch
                            // shows nothing itself and does not touch the buttons.
                            if (PirnterUtility.Tool.RS232Connect.isTimeout || PirnterUtility.Tool.RS232Connect.isSettingOK)
                            {
                                break;
                            }
                        }
                    }
                    else if (dataType == "ReadChangelog")
                    {
                        // The changelog uses Size mode with both queries: sizeCmd is encoded and
                        // sent, and dataCmd is passed through as a string for SerialPortSendCMD to
                        // use.
                        byte[] data = System.Text.Encoding.Default.GetBytes(sizeCmd);
                        bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("Size", data, dataCmd, null, null, isSetWifi);
                        while (!isSent)
                        {
                            if (PirnterUtility.Tool.RS232Connect.isTimeout)
                                break;

                            if (PirnterUtility.Tool.RS232Connect.mRecevieData != null)
                            {
                                // Trailing NUL, CR and LF are trimmed, and a leading "FB:" is
                                // stripped before splitting.
                                string result = System.Text.Encoding.Default.GetString(PirnterUtility.Tool.RS232Connect.mRecevieData)
                                                                            .TrimEnd('\0', '\r', '\n');
                                if (result.StartsWith("FB:"))
                                {
                                    result = result.Substring(3);
                                }
                                var dates = new System.Collections.Generic.List<string>();
                                var versions = new System.Collections.Generic.List<string>();

                                // Entries are comma-separated and split on '/'. The first three
                                // segments become the date and the rest the version. For example,
                                // "a/b/c/1.2/x" gives date "a/b/c" and version "1.2/x". Entries
                                // with fewer than four segments are dropped.
                                foreach (var part in result.Split(','))
                                {
                                    var segments = part.Split('/');
                                    if (segments.Length >= 4)
                                    {
                                        var date = segments[0] + "/" + segments[1] + "/" + segments[2];
                                        var version = string.Join("/", segments.Skip(3));
                                        dates.Add(date);
                                        versions.Add(version);
                                    }
                                }

                                Console.WriteLine(dates);
                                Console.WriteLine(versions);
                                // The lists are stored only when a changelog window object exists.
                                // Otherwise the parsed data is discarded.
                                if (_Changelog != null)
                                {
                                    _Changelog.Date = dates.ToList();
                                    _Changelog.Version = versions.ToList();
                                }
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Every dataType not matched above reaches this size-then-data read,
                        // including PI, GN, SENSOR, RFM, RFID, ReadRFID, DV, SYS, IP,
                        // LoadMemoryFile and LoadSnmpFile.
                        byte[] data = System.Text.Encoding.Default.GetBytes(sizeCmd);

                        // Size mode gets sizeCmd as bytes and dataCmd as a string. The returned
                        // flag and the shared fields control the loop the same way as in the other
                        // read branches.
                        bool isSent = PirnterUtility.Tool.RS232Connect.SerialPortSendCMD("Size", data, dataCmd, null, null, isSetWifi);
                        while (!isSent)
                        {
                            if (PirnterUtility.Tool.RS232Connect.isTimeout)
                                break;

                            if (PirnterUtility.Tool.RS232Connect.mRecevieData != null)
                            {
                                System.Console.WriteLine("result:" + System.Text.Encoding.Default.GetString(PirnterUtility.Tool.RS232Connect.mRecevieData));
                                // ErrorMsg "0" reports ErrorReading and "N" reports
                                // ModelNotSupport. Both re-enable the buttons and skip the switch,
                                // so no fields are filled.
                                if (PirnterUtility.Tool.RS232Connect.ErrorMsg == "0")
                                {
                                    EnableOrDisableBtn(true);
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, this.FindResource("ErrorReading") as string);
                                    break;
                                }
                                else if (PirnterUtility.Tool.RS232Connect.ErrorMsg == "N")
                                {
                                    EnableOrDisableBtn(true);
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, this.FindResource("ModelNotSupport") as string);
                                    break;
                                }

                                // The switch hands the raw bytes to the parser for each dataType.
                                // An unlisted name falls to default and discards the reply.
                                // Nothing in this switch re-enables the buttons.
                                switch (dataType)
                                {
                                    case "PI":
                                        SetPIColumnData(PirnterUtility.Tool.RS232Connect.mRecevieData);
                                        break;
                                    case "GN":
                                        SetGNColumnData(PirnterUtility.Tool.RS232Connect.mRecevieData);
                                        break;
                                    case "SENSOR":
                                        // The sensor parser gets an extra argument of 3 that the
                                        // other parsers do not take.
                                        SetSensorColumnData(PirnterUtility.Tool.RS232Connect.mRecevieData, 3);
                                        break;
                                    case "RFM":
                                        SetRFMColumnData(PirnterUtility.Tool.RS232Connect.mRecevieData);
                                        break;
                                    case "RFID":
                                        SetRFIDColumnData(PirnterUtility.Tool.RS232Connect.mRecevieData);
                                        break;
                                    case "ReadRFID":
                                        SetReadRFIDColumnData(PirnterUtility.Tool.RS232Connect.mRecevieData);
                                        break;
                                    case "DV":

                                        // For DV the target is chosen by the deviceSetAndRead
                                        // field, which must already be set to rs232, ethernet,
                                        // wifi, bluetooth or TID. Any other value leaves the reply
                                        // unused.
                                        if (deviceSetAndRead == "rs232")
                                        {
                                            SetRS232ColumnData(PirnterUtility.Tool.RS232Connect.mRecevieData);
                                        }
                                        else if (deviceSetAndRead == "ethernet")
                                        {
                                            SetEhternetColumnData(PirnterUtility.Tool.RS232Connect.mRecevieData);
                                        }
                                        else if (deviceSetAndRead == "wifi")
                                        {
                                            SetWifiColumnData(PirnterUtility.Tool.RS232Connect.mRecevieData);
                                        }
                                        else if (deviceSetAndRead == "bluetooth")
                                        {
                                            SetBluetoothColumnData(PirnterUtility.Tool.RS232Connect.mRecevieData);
                                        }
                                        else if (deviceSetAndRead == "TID")
                                        {
                                            SetTIDColumnData(PirnterUtility.Tool.RS232Connect.mRecevieData);
                                        }
                                        break;

                                    case "SYS":

                                        setSysColumn(PirnterUtility.Tool.RS232Connect.mRecevieData);
                                        break;

                                    case "IP":
                                        setEquiryIPWindow(PirnterUtility.Tool.RS232Connect.mRecevieData);
                                        break;

                                    case "LoadMemoryFile":
                                        SETFileListData(PirnterUtility.Tool.RS232Connect.mRecevieData, 0);
                                        break;

                                    case "LoadSnmpFile":
                                        SNMPStatusDisplay(PirnterUtility.Tool.RS232Connect.mRecevieData);
                                        break;

                                    default:
                                        break;

                                }

                                break;
                            }
                        }
                    }

                }
                else
                {
                    // Reached when OpenSerialPort returns true. Only a trace is written here, with
                    // "NULL" in place of a blank port name, and no message box is shown.
                    TraceTransportError("RS232", string.Format("打开串口失败，dataType={0}，Port={1}", dataType, string.IsNullOrWhiteSpace(RS232PortName) ? "NULL" : RS232PortName));
                }
            }
            else
            {
                // No port chosen: the error is traced and shown to the user, and the port is
                // closed once more.
                TraceTransportError("RS232", string.Format("未选择串口，dataType={0}，RS232PortName为空", dataType));
                ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.TransportError, this.FindResource("NotSettingComport") as string);

                // Errors from this second close are swallowed, so the NotSettingComport message
                // above is the only visible outcome.
                try
                {
                    PirnterUtility.Tool.RS232Connect.CloseSerialPort();
                }
                catch
                {
                }
            }
        }
    }
}
