/*
 * Runs the main window's USB exchanges through one method that switches on a dataType tag. It
 * opens the device at USBpath, builds a command byte array from window controls or from the passed
 * strings, and hands it to Tool.USBConnect.USBSendCMD together with a send-mode name. Replies come
 * back through static members of Tool.USBConnect: isSettingOK, mRecevieData, UHFMsg, isTimeout,
 * isReceiveData and ErrorMsg. Most branches poll these in 10 ms steps through WaitUiOrSleep, write
 * the result into controls and call EnableOrDisableBtn(true). A failed open or an unset path
 * reports a transport error and calls closeHandle.
 */
using Microsoft.Win32;
using PirnterUtility.Tool;
using PrinterUtility.Tool;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace PirnterUtility
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// dataType selects the branch. sizeCmd carries the raw command text for the branches that
        /// send a typed or prepared string. dataCmd is forwarded as the third USBSendCMD argument
        /// only in the SetMac, ReadChangelog and fallback branches. isSetWifi is passed as the last
        /// USBSendCMD argument almost everywhere, and it also picks the follow-up action in
        /// SetDevice and Test. Most branches compare dataType with ==. The ReceiveStr, APTest and
        /// FileList families use Contains, so they catch any tag holding that text that no earlier
        /// branch matched.
        /// </summary>
        private void USBConnectAndSendCmd(string dataType, string sizeCmd = null, string dataCmd = null, bool isSetWifi = false)
        {
            // A null path skips the connection attempt and goes to the final else, which reports
            // that no USB port is set.
            if (USBpath != null)
            {
                // ConnectUSBDevice returning 1 is the only result treated as an open device. Any
                // other value goes to the else branch near the end, which sets
                // isUSBFinishReceiveData to true before it reports the failure.
                if (Tool.USBConnect.ConnectUSBDevice(USBpath) == 1)//USB可开
                {
                    // Shared by most branches. Each branch fills it with its own command bytes
                    // right before sending.
                    byte[] dataCmdArray;
                    // GN settings: the bytes come from ConvertGNColumntoArray("U") and are sent in
                    // the Set mode, passed along with the SettingComplete and SetFail resource
                    // strings.
                    if (dataType == "SetGN")
                    {

                        dataCmdArray = ConvertGNColumntoArray("U");
                        // The return value seeds isUSBFinishReceiveData. When it is already true,
                        // the wait loop below is skipped and the method ends without touching the
                        // buttons.
                        isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("Set", dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String,isSetWifi);

                        // Polls every 10 ms. The wait ends when the connector raises isSettingOK;
                        // the buttons are then re-enabled and the method returns.
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            // isSettingOK is a static flag on Tool.USBConnect that every Set-style
                            // branch here reads. This method only reads it and never resets it.
                            if (Tool.USBConnect.isSettingOK)
                            {

                                EnableOrDisableBtn(true);
                                return;
                            }
                        }
                    }
                    else if (dataType == "SetSensor")
                    {
                        // Same Set pattern as GN, with the bytes built from the sensor controls by
                        // ConvertSensorColumntoArray.
                        dataCmdArray = ConvertSensorColumntoArray("U");
                        isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("Set", dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);

                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            if (Tool.USBConnect.isSettingOK)
                            {
                                EnableOrDisableBtn(true);
                                return;
                            }

                        }

                    }
                    
                    else if (dataType == "SetMac")
                    {
                        // macArray is refreshed from collectMacAddress before getCmdArray builds
                        // the command bytes.
                        macArray = collectMacAddress();
                        dataCmdArray = getCmdArray();
                        // Unlike the Set branches, the mode passed is the SetMac tag itself,
                        // dataCmd is forwarded, isSetWifi is forced to false, and both message
                        // texts are null. The return value is ignored.
                        Tool.USBConnect.USBSendCMD(dataType, dataCmdArray, dataCmd, null, null, false);
                        // The finish flag is read from USBConnect.isReceiveData after the send,
                        // not from the call's return value.
                        isUSBFinishReceiveData = Tool.USBConnect.isReceiveData;
                        // Leaves the loop with break once isSettingOK is raised, then falls
                        // through to the end of the method.
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            if (Tool.USBConnect.isSettingOK)
                            {
                                break;
                            }
                        }
                    }
                    else if (dataType == "ReadREWINDER")
                    {
                        // sizeCmd holds the complete query text, encoded with the system default
                        // code page. The ReceiveString mode is used, and the loop reads the reply
                        // from mRecevieData.
                        dataCmdArray = Encoding.Default.GetBytes(sizeCmd);
                        isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("ReceiveString", dataCmdArray, null, null, null, isSetWifi);
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            // Any non-null reply ends the wait, whatever its content.
                            if (Tool.USBConnect.mRecevieData != null)
                            {
                                // The reply is matched as text. Containing FB:ON selects index 0
                                // and containing FB:OFF selects index 1; both enable the write
                                // button. The ON test runs first, and FB:OFF does not contain
                                // FB:ON, so the two cases cannot collide.
                                if (Encoding.Default.GetString(Tool.USBConnect.mRecevieData).Contains("FB:ON"))
                                {
                                    RewinderOnOffCom.SelectedIndex = 0;
                                    RewinderOnOffWriteBtn.IsEnabled = true;
                                }
                                else if (Encoding.Default.GetString(Tool.USBConnect.mRecevieData).Contains("FB:OFF"))
                                {
                                    RewinderOnOffCom.SelectedIndex = 1;
                                    RewinderOnOffWriteBtn.IsEnabled = true;
                                                        
                                }
                                else
                                {
                                    // Any other reply leaves the selection unchanged and reports
                                    // LoadFail with the FailAck type.
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, this.FindResource("LoadFail") as String);
                                }
                                // Runs for all three outcomes, so the buttons return even after a
                                // failed read.
                                EnableOrDisableBtn(true);
                                return;
                            }
                        }
                    }
                    else if (dataType == "SetREWINDER")
                    {
                        // Index 0 maps to ON and index 1 to OFF. Any other index, including -1
                        // with nothing selected, leaves On_Off empty, so the command ends right
                        // after "U," followed by the line break.
                        String On_Off = "";
                        if (RewinderOnOffCom.SelectedIndex == 0)
                            On_Off = "ON";
                        else if (RewinderOnOffCom.SelectedIndex == 1)
                            On_Off = "OFF";
                        // Like the other commands built here, the line ends with CR LF.
                        dataCmdArray = Encoding.Default.GetBytes("&SET,Rewinder,U," + On_Off + "\r\n");
                        // The reply is not parsed here; the wait only ends on isSettingOK.
                        isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("Set", dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            if (Tool.USBConnect.isSettingOK)
                            {
                                EnableOrDisableBtn(true);
                                return;
                            }

                        }
                    }
                    else if (dataType == "ReadCutter")
                    {
                        // The cutter read mirrors the rewinder read. FB:ON selects index 0, FB:OFF
                        // selects index 1, and anything else reports LoadFail. The buttons are
                        // re-enabled in every case.
                        dataCmdArray = Encoding.Default.GetBytes(sizeCmd);
                        isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("ReceiveString", dataCmdArray, null, null, null, isSetWifi);
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            if (Tool.USBConnect.mRecevieData != null)
                            {
                                if (Encoding.Default.GetString(Tool.USBConnect.mRecevieData).Contains("FB:ON"))
                                {
                                    CutterOnOffCom.SelectedIndex = 0;
                                    CutterOnOffWriteBtn.IsEnabled = true;
                                }
                                else if (Encoding.Default.GetString(Tool.USBConnect.mRecevieData).Contains("FB:OFF"))
                                {
                                    CutterOnOffCom.SelectedIndex = 1;
                                    CutterOnOffWriteBtn.IsEnabled = true;
                                }
                                else
                                {
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, this.FindResource("LoadFail") as String);
                                }
                                EnableOrDisableBtn(true);
                                return;
                            }
                        }
                    }
                    else if (dataType == "SetCutter")
                    {
                        // Same ON/OFF mapping as the rewinder write. The keyword is sent in the
                        // casing written here, CUTTER, while the rewinder command uses Rewinder.
                        String On_Off = "";
                        if (CutterOnOffCom.SelectedIndex == 0)
                            On_Off = "ON";
                        else if (CutterOnOffCom.SelectedIndex == 1)
                            On_Off = "OFF";
                        dataCmdArray = Encoding.Default.GetBytes("&SET,CUTTER,U," + On_Off + "\r\n");
                        isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("Set", dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            if (Tool.USBConnect.isSettingOK)
                            {
                                EnableOrDisableBtn(true);
                                return;
                            }

                        }
                    }
                    else if (dataType == "ReadGPO")
                    {
                        // The GPO query is fixed text rather than sizeCmd, so this branch needs no
                        // command from the caller.
                        dataCmdArray = Encoding.Default.GetBytes("&GET,GPO,VALUE,U\r\n");
                        isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("ReceiveString", dataCmdArray, null, null, null, isSetWifi);
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            if (Tool.USBConnect.mRecevieData != null)
                            {
                                // Parsing starts only when the reply has no NULL marker, no FB:0
                                // marker and a non-zero first byte. The else-if chain below covers
                                // the remaining cases: a NULL marker, FB:0, or a zero first byte.
                                // Every non-null reply therefore gets a message.
                                if (!Encoding.Default.GetString(Tool.USBConnect.mRecevieData).Contains("NULL") && !Encoding.Default.GetString(Tool.USBConnect.mRecevieData).Contains("FB:0") && Tool.USBConnect.mRecevieData[0] != 0)
                                {
                                    try
                                    {
                                        // Splitting on the literal GPO puts the text before the
                                        // first marker at index 0, which the loop skips. Each
                                        // later piece starts with the output number, then one
                                        // separator character, then comma-separated fields. For a
                                        // piece "1 a,b,c,d,e,f", the number is '1' and gpo becomes
                                        // a, b, c, d, e, f.
                                        string[] gpiString = Regex.Split(Encoding.Default.GetString(Tool.USBConnect.mRecevieData), "GPO");
                                        for (int i = 1; i < gpiString.Length; i++)
                                        {

                                            // Only the first character is read as the output
                                            // number. Digits 1 to 7 are recognised; any other
                                            // character leaves that piece unused.
                                            char selectGPO = gpiString[i][0];
                                            // Substring(2) drops the number and the separator. A
                                            // piece shorter than two characters throws here, and a
                                            // recognised output with fewer than six fields throws
                                            // at the indexing below. Both are caught and reported
                                            // as LoadFail.
                                            gpiString[i] = gpiString[i].Substring(2);
                                            string[] gpo = gpiString[i].Split(',');

                                            if (selectGPO == '1')
                                            {
                                                // Field 0 is the signal state, decoded with the Y
                                                // selector of ReadGPIOParameter. Fields 1 to 4 go
                                                // verbatim into the delay and pulse boxes. Field 5
                                                // is the condition, decoded with the N selector. The
                                                // same layout repeats for GPO2 to GPO7.
                                                SignalStateGPO1Com.SelectedIndex = ReadGPIOParameter("Y", gpo[0]);
                                                delay0GPO1Txt.Text = gpo[1];
                                                pulse0GPO1Txt.Text = gpo[2];
                                                delay1GPO1Txt.Text = gpo[3];
                                                pulse1GPO1Txt.Text = gpo[4];
                                                ConditionGPO1Com.SelectedIndex = ReadGPIOParameter("N", gpo[5]);
                                            }
                                            else if (selectGPO == '2')
                                            {
                                                SignalStateGPO2Com.SelectedIndex = ReadGPIOParameter("Y", gpo[0]);
                                                delay0GPO2Txt.Text = gpo[1];
                                                pulse0GPO2Txt.Text = gpo[2];
                                                delay1GPO2Txt.Text = gpo[3];
                                                pulse1GPO2Txt.Text = gpo[4];
                                                ConditionGPO2Com.SelectedIndex = ReadGPIOParameter("N", gpo[5]);
                                            }
                                            else if (selectGPO == '3')
                                            {
                                                SignalStateGPO3Com.SelectedIndex = ReadGPIOParameter("Y", gpo[0]);
                                                delay0GPO3Txt.Text = gpo[1];
                                                pulse0GPO3Txt.Text = gpo[2];
                                                delay1GPO3Txt.Text = gpo[3];
                                                pulse1GPO3Txt.Text = gpo[4];
                                                ConditionGPO3Com.SelectedIndex = ReadGPIOParameter("N", gpo[5]);
                                            }
                                            else if (selectGPO == '4')
                                            {
                                                SignalStateGPO4Com.SelectedIndex = ReadGPIOParameter("Y", gpo[0]);
                                                delay0GPO4Txt.Text = gpo[1];
                                                pulse0GPO4Txt.Text = gpo[2];
                                                delay1GPO4Txt.Text = gpo[3];
                                                pulse1GPO4Txt.Text = gpo[4];
                                                ConditionGPO4Com.SelectedIndex = ReadGPIOParameter("N", gpo[5]);
                                            }
                                            else if (selectGPO == '5')
                                            {
                                                SignalStateGPO5Com.SelectedIndex = ReadGPIOParameter("Y", gpo[0]);
                                                delay0GPO5Txt.Text = gpo[1];
                                                pulse0GPO5Txt.Text = gpo[2];
                                                delay1GPO5Txt.Text = gpo[3];
                                                pulse1GPO5Txt.Text = gpo[4];
                                                ConditionGPO5Com.SelectedIndex = ReadGPIOParameter("N", gpo[5]);
                                            }
                                            else if (selectGPO == '6')
                                            {
                                                SignalStateGPO6Com.SelectedIndex = ReadGPIOParameter("Y", gpo[0]);
                                                delay0GPO6Txt.Text = gpo[1];
                                                pulse0GPO6Txt.Text = gpo[2];
                                                delay1GPO6Txt.Text = gpo[3];
                                                pulse1GPO6Txt.Text = gpo[4];
                                                ConditionGPO6Com.SelectedIndex = ReadGPIOParameter("N", gpo[5]);
                                            }
                                            else if (selectGPO == '7')
                                            {
                                                SignalStateGPO7Com.SelectedIndex = ReadGPIOParameter("Y", gpo[0]);
                                                delay0GPO7Txt.Text = gpo[1];
                                                pulse0GPO7Txt.Text = gpo[2];
                                                delay1GPO7Txt.Text = gpo[3];
                                                pulse1GPO7Txt.Text = gpo[4];
                                                ConditionGPO7Com.SelectedIndex = ReadGPIOParameter("N", gpo[5]);
                                            }
                                        }
                                        // Success is reported once, after all pieces are applied.
                                        // An exception part-way leaves the outputs handled before
                                        // it already filled in.
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, this.FindResource("LoadOK") as String);
                                    }
                                    catch
                                    {
                                        // Any exception from splitting, Substring or the field
                                        // indexes ends up here as a LoadFail message.
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, this.FindResource("LoadFail") as String);
                                    }
                                }
                                else if (Encoding.Default.GetString(Tool.USBConnect.mRecevieData).Contains("NULL"))
                                {
                                    // NULL is tested before FB:0, so a reply holding both gives
                                    // the GPONoExist message.
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, this.FindResource("GPONoExist") as String);
                                }
                                else if (Encoding.Default.GetString(Tool.USBConnect.mRecevieData).Contains("FB:0")||Tool.USBConnect.mRecevieData[0] == 0)
                                {
                                    // A zero first byte means the reply text is not examined
                                    // further.
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, this.FindResource("LoadFail") as String);
                                }
                                // Reached for every non-null reply, so the buttons come back
                                // whichever message was shown.
                                EnableOrDisableBtn(true);
                                return;
                            }
                        }
                    }
                    else if (dataType == "SetGPO")
                    {
                        // Each ticked output is written with its own command and its own wait, in
                        // order 1 to 7. For example, ticking GPO1 and GPO3 sends two commands, the
                        // second after the first has reported isSettingOK.
                        if (GPO1Checkbox.IsChecked == true)
                        {
                            // The device is reopened before each output's command. The return
                            // value of this call is not checked.
                            Tool.USBConnect.ConnectUSBDevice(USBpath);
                            // Command layout: the output number and a space, then state, delay0,
                            // pulse0, delay1, pulse1 and condition, comma-separated.
                            // SetGPIOSignalState and SetGPOCondition turn the combo indexes into
                            // the text sent, and the delay and pulse boxes are inserted as typed.
                            dataCmdArray = Encoding.Default.GetBytes("&SET,CMD,GPO,U,1 " + SetGPIOSignalState(SignalStateGPO1Com.SelectedIndex) + "," + delay0GPO1Txt.Text + "," + pulse0GPO1Txt.Text + "," + delay1GPO1Txt.Text + "," + pulse1GPO1Txt.Text + "," + SetGPOCondition(ConditionGPO1Com.SelectedIndex) + "\r\n"); isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("Set", dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                            // Exits with break, not return, so the next ticked output is still
                            // processed and EnableOrDisableBtn can run once per output.
                            while (!isUSBFinishReceiveData)
                            {
                                WaitUiOrSleep(10);
                                if (Tool.USBConnect.isSettingOK)
                                {

                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        if (GPO2Checkbox.IsChecked == true)
                        {
                            Tool.USBConnect.ConnectUSBDevice(USBpath);
                            // Output 2 uses the same layout with its own controls; only the number
                            // after "U," changes.
                            dataCmdArray = Encoding.Default.GetBytes("&SET,CMD,GPO,U,2 " + SetGPIOSignalState(SignalStateGPO2Com.SelectedIndex) + "," + delay0GPO2Txt.Text + "," + pulse0GPO2Txt.Text + "," + delay1GPO2Txt.Text + "," + pulse1GPO2Txt.Text + "," + SetGPOCondition(ConditionGPO2Com.SelectedIndex) + "\r\n"); isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("Set", dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                            while (!isUSBFinishReceiveData)
                            {
                                WaitUiOrSleep(10);
                                if (Tool.USBConnect.isSettingOK)
                                {

                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        if (GPO3Checkbox.IsChecked == true)
                        {
                            Tool.USBConnect.ConnectUSBDevice(USBpath);
                            dataCmdArray = Encoding.Default.GetBytes("&SET,CMD,GPO,U,3 " + SetGPIOSignalState(SignalStateGPO3Com.SelectedIndex) + "," + delay0GPO3Txt.Text + "," + pulse0GPO3Txt.Text + "," + delay1GPO3Txt.Text + "," + pulse1GPO3Txt.Text + "," + SetGPOCondition(ConditionGPO3Com.SelectedIndex) + "\r\n"); isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("Set", dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                            while (!isUSBFinishReceiveData)
                            {
                                WaitUiOrSleep(10);
                                if (Tool.USBConnect.isSettingOK)
                                {

                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        if (GPO4Checkbox.IsChecked == true)
                        {
                            Tool.USBConnect.ConnectUSBDevice(USBpath);
                            dataCmdArray = Encoding.Default.GetBytes("&SET,CMD,GPO,U,4 " + SetGPIOSignalState(SignalStateGPO4Com.SelectedIndex) + "," + delay0GPO4Txt.Text + "," + pulse0GPO4Txt.Text + "," + delay1GPO4Txt.Text + "," + pulse1GPO4Txt.Text + "," + SetGPOCondition(ConditionGPO4Com.SelectedIndex) + "\r\n"); isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("Set", dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                            while (!isUSBFinishReceiveData)
                            {
                                WaitUiOrSleep(10);
                                if (Tool.USBConnect.isSettingOK)
                                {

                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        if (GPO5Checkbox.IsChecked == true)
                        {
                            Tool.USBConnect.ConnectUSBDevice(USBpath);
                            dataCmdArray = Encoding.Default.GetBytes("&SET,CMD,GPO,U,5 " + SetGPIOSignalState(SignalStateGPO5Com.SelectedIndex) + "," + delay0GPO5Txt.Text + "," + pulse0GPO5Txt.Text + "," + delay1GPO5Txt.Text + "," + pulse1GPO5Txt.Text + "," + SetGPOCondition(ConditionGPO5Com.SelectedIndex) + "\r\n"); isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("Set", dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                            while (!isUSBFinishReceiveData)
                            {
                                WaitUiOrSleep(10);
                                if (Tool.USBConnect.isSettingOK)
                                {

                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        if (GPO6Checkbox.IsChecked == true)
                        {
                            Tool.USBConnect.ConnectUSBDevice(USBpath);
                            dataCmdArray = Encoding.Default.GetBytes("&SET,CMD,GPO,U,6 " + SetGPIOSignalState(SignalStateGPO6Com.SelectedIndex) + "," + delay0GPO6Txt.Text + "," + pulse0GPO6Txt.Text + "," + delay1GPO6Txt.Text + "," + pulse1GPO6Txt.Text + "," + SetGPOCondition(ConditionGPO6Com.SelectedIndex) + "\r\n"); isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("Set", dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                            while (!isUSBFinishReceiveData)
                            {
                                WaitUiOrSleep(10);
                                if (Tool.USBConnect.isSettingOK)
                                {

                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        if (GPO7Checkbox.IsChecked == true)
                        {
                            Tool.USBConnect.ConnectUSBDevice(USBpath);
                            dataCmdArray = Encoding.Default.GetBytes("&SET,CMD,GPO,U,7 " + SetGPIOSignalState(SignalStateGPO7Com.SelectedIndex) + "," + delay0GPO7Txt.Text + "," + pulse0GPO7Txt.Text + "," + delay1GPO7Txt.Text + "," + pulse1GPO7Txt.Text + "," + SetGPOCondition(ConditionGPO7Com.SelectedIndex) + "\r\n"); isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("Set", dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                            while (!isUSBFinishReceiveData)
                            {
                                WaitUiOrSleep(10);
                                if (Tool.USBConnect.isSettingOK)
                                {

                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                    }

                    else if (dataType == "ReadGPI")
                    {
                        // Same validation and message chain as the GPO read, with the GPI query
                        // and GPINoExist for a NULL reply.
                        dataCmdArray = Encoding.Default.GetBytes("&GET,GPI,VALUE,U\r\n");
                        isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("ReceiveString", dataCmdArray, null, null, null, isSetWifi);
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            if (Tool.USBConnect.mRecevieData != null)
                            {
                                if (!Encoding.Default.GetString(Tool.USBConnect.mRecevieData).Contains("NULL") && !Encoding.Default.GetString(Tool.USBConnect.mRecevieData).Contains("FB:0") && Tool.USBConnect.mRecevieData[0] != 0)
                                {
                                    try
                                    {
                                        // Pieces are split on the literal GPI. Only inputs 1 to 4
                                        // are recognised, and each carries three fields: state,
                                        // pulse and condition.
                                        string[] gpiString = Regex.Split(Encoding.Default.GetString(Tool.USBConnect.mRecevieData), "GPI");
                                        for (int i = 1; i < gpiString.Length; i++)
                                        {

                                            // As with GPO, one character is the input number and
                                            // the next is a separator that Substring(2) removes.
                                            char selectGPI = gpiString[i][0];
                                            gpiString[i] = gpiString[i].Substring(2);
                                            string[] gpi = gpiString[i].Split(',');
                                            if (selectGPI == '1')
                                            {
                                                SignalStateGPI1Com.SelectedIndex = ReadGPIOParameter("Y", gpi[0]);
                                                pulseGPI1Txt.Text = gpi[1];
                                                ConditionGPI1Com.SelectedIndex = ReadGPIOParameter("I", gpi[2]);
                                                if (ConditionGPI1Com.SelectedIndex == 4 || ConditionGPI1Com.SelectedIndex == 6)
                                                {
                                                    // A condition field at index 4 or 6 with no space or
                                                    // CR yields a single token, so [1] throws and the
                                                    // catch reports LoadFail.
                                                    GPI1UnitTxt.Text = gpi[2].Split(new Char[] { ' ', '\r' })[1];
                                                }
                                            }
                                            else if (selectGPI == '2')
                                            {
                                                SignalStateGPI2Com.SelectedIndex = ReadGPIOParameter("Y", gpi[0]);
                                                pulseGPI2Txt.Text = gpi[1];
                                                ConditionGPI2Com.SelectedIndex = ReadGPIOParameter("I", gpi[2]);
                                                if (ConditionGPI2Com.SelectedIndex == 4 || ConditionGPI2Com.SelectedIndex == 6)
                                                {
                                                    GPI2UnitTxt.Text = gpi[2].Split(new Char[] { ' ', '\r' })[1];
                                                }
                                            }
                                            else if (selectGPI == '3')
                                            {
                                                SignalStateGPI3Com.SelectedIndex = ReadGPIOParameter("Y", gpi[0]);
                                                pulseGPI3Txt.Text = gpi[1];
                                                ConditionGPI3Com.SelectedIndex = ReadGPIOParameter("I", gpi[2]);
                                                if (ConditionGPI3Com.SelectedIndex == 4 || ConditionGPI3Com.SelectedIndex == 6)
                                                {
                                                    GPI3UnitTxt.Text = gpi[2].Split(new Char[] { ' ', '\r' })[1];
                                                }
                                            }
                                            else if (selectGPI == '4')
                                            {
                                                SignalStateGPI4Com.SelectedIndex = ReadGPIOParameter("Y", gpi[0]);
                                                pulseGPI4Txt.Text = gpi[1];
                                                ConditionGPI4Com.SelectedIndex = ReadGPIOParameter("I", gpi[2]);
                                                if (ConditionGPI4Com.SelectedIndex == 4 || ConditionGPI4Com.SelectedIndex == 6)
                                                {
                                                    GPI4UnitTxt.Text = gpi[2].Split(new Char[] { ' ', '\r' })[1];
                                                }
                                            }
                                        }
                                        // Shown once after every recognised input has been
                                        // applied.
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, this.FindResource("LoadOK") as String);

                                    }
                                    catch
                                    {
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, this.FindResource("LoadFail") as String);

                                    }
                                }
                                else if (Encoding.Default.GetString(Tool.USBConnect.mRecevieData).Contains("NULL"))
                                {
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, this.FindResource("GPINoExist") as String);
                                }
                                else if (Encoding.Default.GetString(Tool.USBConnect.mRecevieData).Contains("FB:0") || Tool.USBConnect.mRecevieData[0] == 0)
                                {
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, this.FindResource("LoadFail") as String);
                                }
                                EnableOrDisableBtn(true);
                                return;
                            }
                        }
                    }
                    else if (dataType == "SetGPI")
                    {
                        // Each ticked input is written in order 1 to 4, with its own reconnect,
                        // send and wait, like the GPO writes.
                        if (GPI1Checkbox.IsChecked == true)
                        {
                            Tool.USBConnect.ConnectUSBDevice(USBpath);
                            // Base command: the input number and a space, then state, pulse and
                            // function code.
                            dataCmdArray = Encoding.Default.GetBytes("&SET,CMD,GPI,U,1 " + SetGPIOSignalState(SignalStateGPI1Com.SelectedIndex) + "," + pulseGPI1Txt.Text + "," + SetGPIFunction(ConditionGPI1Com.SelectedIndex) + "\r\n");

                            // For condition indexes 4 and 6, the command is rebuilt with the unit
                            // text appended directly after the function code, with no separator.
                            // The read branch splits that unit off again at the space.
                            if (ConditionGPI1Com.SelectedIndex == 4 || ConditionGPI1Com.SelectedIndex == 6)
                            {
                                dataCmdArray = Encoding.Default.GetBytes("&SET,CMD,GPI,U,1 " + SetGPIOSignalState(SignalStateGPI1Com.SelectedIndex) + "," + pulseGPI1Txt.Text + "," + SetGPIFunction(ConditionGPI1Com.SelectedIndex) + GPI1UnitTxt.Text + "\r\n");
                            }
                            // The last built array is sent: the unit form for indexes 4 and 6, the
                            // base form otherwise.
                            isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("Set", dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                            while (!isUSBFinishReceiveData)
                            {
                                WaitUiOrSleep(10);
                                if (Tool.USBConnect.isSettingOK)
                                {

                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        if (GPI2Checkbox.IsChecked == true)
                        {
                            Tool.USBConnect.ConnectUSBDevice(USBpath);
                            dataCmdArray = Encoding.Default.GetBytes("&SET,CMD,GPI,U,2 " + SetGPIOSignalState(SignalStateGPI2Com.SelectedIndex) + "," + pulseGPI2Txt.Text + "," + SetGPIFunction(ConditionGPI2Com.SelectedIndex) + "\r\n");
                            if (ConditionGPI2Com.SelectedIndex == 4 || ConditionGPI2Com.SelectedIndex == 6)
                            {
                                dataCmdArray = Encoding.Default.GetBytes("&SET,CMD,GPI,U,2 " + SetGPIOSignalState(SignalStateGPI2Com.SelectedIndex) + "," + pulseGPI2Txt.Text + "," + SetGPIFunction(ConditionGPI2Com.SelectedIndex) + GPI2UnitTxt.Text + "\r\n");
                            }
                            isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("Set", dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                            while (!isUSBFinishReceiveData)
                            {
                                WaitUiOrSleep(10);
                                if (Tool.USBConnect.isSettingOK)
                                {

                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        if (GPI3Checkbox.IsChecked == true)
                        {
                            Tool.USBConnect.ConnectUSBDevice(USBpath);
                            dataCmdArray = Encoding.Default.GetBytes("&SET,CMD,GPI,U,3 " + SetGPIOSignalState(SignalStateGPI3Com.SelectedIndex) + "," + pulseGPI3Txt.Text + "," + SetGPIFunction(ConditionGPI3Com.SelectedIndex) + "\r\n");
                            if (ConditionGPI3Com.SelectedIndex == 4 || ConditionGPI3Com.SelectedIndex == 6)
                            {
                                dataCmdArray = Encoding.Default.GetBytes("&SET,CMD,GPI,U,3 " + SetGPIOSignalState(SignalStateGPI3Com.SelectedIndex) + "," + pulseGPI3Txt.Text + "," + SetGPIFunction(ConditionGPI3Com.SelectedIndex) + GPI3UnitTxt.Text + "\r\n");
                            }
                            isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("Set", dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                            while (!isUSBFinishReceiveData)
                            {
                                WaitUiOrSleep(10);
                                if (Tool.USBConnect.isSettingOK)
                                {

                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        if (GPI4Checkbox.IsChecked == true)
                        {
                            Tool.USBConnect.ConnectUSBDevice(USBpath);
                            dataCmdArray = Encoding.Default.GetBytes("&SET,CMD,GPI,U,4 " + SetGPIOSignalState(SignalStateGPI4Com.SelectedIndex) + "," + pulseGPI4Txt.Text + "," + SetGPIFunction(ConditionGPI4Com.SelectedIndex) + "\r\n");
                            if (ConditionGPI4Com.SelectedIndex == 4 || ConditionGPI4Com.SelectedIndex == 6)
                            {
                                dataCmdArray = Encoding.Default.GetBytes("&SET,CMD,GPI,U,4 " + SetGPIOSignalState(SignalStateGPI4Com.SelectedIndex) + "," + pulseGPI4Txt.Text + "," + SetGPIFunction(ConditionGPI4Com.SelectedIndex) + GPI4UnitTxt.Text + "\r\n");
                            }
                            isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("Set", dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                            while (!isUSBFinishReceiveData)
                            {
                                WaitUiOrSleep(10);
                                if (Tool.USBConnect.isSettingOK)
                                {

                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                    }
                    else if (dataType == "ReadRFIDTagType")
                    {
                        // Reads which RFID tag type the printer reports. The result only sets
                        // IsRFID_Q, which the ReadUHFGen2 branch later uses to choose its
                        // starting-block offset.
                        dataCmdArray = Encoding.Default.GetBytes("&GET RFID U TagType\r\n");
                        isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("ReceiveString", dataCmdArray, null, null, null, isSetWifi);
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            if (Tool.USBConnect.mRecevieData != null)
                            {
                                // A reply without FB: leaves IsRFID_Q as it was.
                                if(Encoding.Default.GetString(Tool.USBConnect.mRecevieData).Contains("FB:"))
                                {
                                    // A '1' anywhere in a reply holding FB: counts, not only in
                                    // the value after the marker.
                                    if (Encoding.Default.GetString(Tool.USBConnect.mRecevieData).Contains("1"))
                                    {
                                        IsRFID_Q = true;      
                                    }
                                    else
                                    {
                                        IsRFID_Q = false;
                                    }
                                }
                                // The buttons return for any non-null reply, whether or not it
                                // held FB:.
                                EnableOrDisableBtn(true);
                                return;
                            }
                        }
                    }
                    else if (dataType == "SetRFM")
                    {
                        // RF module settings, built by ConvertRFMColumntoArray, followed by the
                        // usual Set wait.
                        dataCmdArray = ConvertRFMColumntoArray("U");
                        isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("Set", dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            if (Tool.USBConnect.isSettingOK)
                            {

                                EnableOrDisableBtn(true);
                                return;
                            }
                        }
                    }
                    else if (dataType == "SetRFID")
                    {
                        // RFID settings from ConvertRFIDColumntoArray, with the same wait and exit
                        // as SetRFM.
                        dataCmdArray = ConvertRFIDColumntoArray("U");
                        isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("Set", dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            if (Tool.USBConnect.isSettingOK)
                            {

                                EnableOrDisableBtn(true);
                                return;
                            }
                        }
                    }
                    else if (dataType == "SetANTENNA")
                    {
                        // This branch and SetOrigin below send the same antenna command and differ
                        // only in the value: 1 here, 0 there, e.g. &RFID_ANTENNA,U,1.
                        int antennaValue = 1;
                        dataCmdArray = Encoding.Default.GetBytes("&RFID_ANTENNA,U," + antennaValue.ToString() + "\r\n");
                        isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("Set", dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            if (Tool.USBConnect.isSettingOK)
                            {

                                EnableOrDisableBtn(true);
                                return;
                            }
                        }
                    }
                    else if (dataType == "SetOrigin")
                    {
                        // Value 0 for the origin setting; the rest matches SetANTENNA.
                        int antennaValue = 0;
                        dataCmdArray = Encoding.Default.GetBytes("&RFID_ANTENNA,U," + antennaValue.ToString() + "\r\n");
                        isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("Set", dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            if (Tool.USBConnect.isSettingOK)
                            {

                                EnableOrDisableBtn(true);
                                return;
                            }
                        }
                    }
                    else if (dataType == "SetDataUHF")
                    {
                        // Clears isCMDPass before the tag sequence. The steps run in a fixed
                        // order: unlock, an optional PC write then the data write, lock, and
                        // access-password write plus lock. Each step runs only when its checkbox
                        // is ticked and reports into its own result box.
                        Tool.USBConnect.isCMDPass = false;
                        string writeDataMemoryBank = "";
                        string writeDataLock = "";
                        string writeDataPwd = "";
                        string writeDataLockPwd = "";
                        // A buffer separate from dataCmdArray. It starts empty and is replaced
                        // before each send in this branch.
                        byte[] dataCmdArray1 = Encoding.Default.GetBytes("");
                        // Memory bank index 1 gives U. Every other index, including -1 with
                        // nothing selected, gives E. Index 0 is also the only selection that
                        // allows the PC write below.
                        if (WriteDataMemoryBankGen2Com.SelectedIndex == 1)
                            writeDataMemoryBank = "U";
                        else
                            writeDataMemoryBank = "E";

                        if (WriteDataUnlockCheckbox.IsChecked == true)
                        {
                            Tool.USBConnect.ConnectUSBDevice(USBpath);
                            // Index 1 sends O, anything else sends U. An empty password box sends
                            // an empty quoted string. For example, bank E, index 0 and password
                            // 1234 give &RFID_GEN2,U,E,U,"1234".
                            if (WriteDataUnlockCom.SelectedIndex == 1)
                                writeDataLock = "O";
                            else
                                writeDataLock = "U";
                            if (WriteDataUnlockPwdTxt.Text != "")
                                writeDataPwd = WriteDataUnlockPwdTxt.Text;
                            dataCmdArray1 = Encoding.Default.GetBytes("&RFID_GEN2,U," + writeDataMemoryBank + "," + writeDataLock + ",\"" + writeDataPwd + "\"\r\n");
                            // SetUHF mode. Once isSettingOK is raised, the loop reads the
                            // printer's answer from UHFMsg.
                            isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("SetUHF", dataCmdArray1, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                            while (!isUSBFinishReceiveData)
                            {
                                WaitUiOrSleep(10);
                                if (Tool.USBConnect.isSettingOK)
                                {
                                    // A reply containing FB:0 counts as success and shows the
                                    // localized word: the same Chinese text for zh-TW and zh-CN,
                                    // Success otherwise.
                                    if (Tool.USBConnect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW")
                                            WriteDataUnlockResultTxt.Text = "成功";
                                        else if (Resourecs == "zh-CN")
                                            WriteDataUnlockResultTxt.Text = "成功";
                                        else
                                            WriteDataUnlockResultTxt.Text = "Success";
                                    }
                                    else
                                    {
                                        // Otherwise, the first three characters are removed and
                                        // the rest is shown, so FB:7 shows 7. A reply of three
                                        // characters or fewer leaves the result box unchanged.
                                        if (Tool.USBConnect.UHFMsg.Length > 3)
                                            WriteDataUnlockResultTxt.Text = Tool.USBConnect.UHFMsg.Remove(0, 3);
                                    }

                                    // Break rather than return, so the data, lock and password
                                    // steps below still run.
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }

                        // Data write step. It may first need a PC word write, whose outcome gates
                        // the data write.
                        if (WriteDataCheckbox.IsChecked == true)
                        {
                            // Starts true, so the data write proceeds when no PC write is needed.
                            bool IsRFID_UHF_Write_Ready = true;
                            // The PC word is written first only when protocol control is ticked
                            // and bank index 0 is selected.
                            if (WriteProtocolCtrlCheckbox.IsChecked == true &&  WriteDataMemoryBankGen2Com.SelectedIndex == 0)
                            {
                                Tool.USBConnect.ConnectUSBDevice(USBpath);
                                // IsSetPCOK is raised for the PC exchange only and lowered after
                                // its wait.
                                Tool.USBConnect.IsSetPCOK = true;
                                string pcc = "";
                                int epcl= 0;
                                // epcl counts characters from block 2: (start − 2) × 4 plus the
                                // length of the data text. StartingBlockTxt must hold an integer
                                // that Convert.ToInt16 accepts, otherwise a FormatException leaves
                                // the method. Example: start 3 with 12 characters gives 4 + 12 =
                                // 16.
                                epcl = (Convert.ToInt16(StartingBlockTxt.Text) - 2) * 4 + WriteDataTxt.Text.Length;
                                // A remainder of 4 gives the quotient followed by C00, and a
                                // remainder of 0 gives the quotient followed by 400. So 16 gives
                                // 2400 and 20 gives 2C00. Any other remainder leaves pcc empty.
                                if (epcl % 8 == 4)
                                    pcc = (epcl/8) + "C00";
                                else if (epcl % 8 == 0)
                                    pcc = (epcl / 8) + "400";
                                // The PC value is written to bank E at offset -1, with length
                                // pcc.Length / 2 in integer division: 2400 gives 2, and an empty
                                // pcc gives 0.
                                byte[] pcc_Array = Encoding.Default.GetBytes("&RFID_UHF_WRITE,U,H,-1," + pcc.Length/2 + ",E,\"" + pcc + "\"\r\n");
                                isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("SetUHF", pcc_Array, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                                while (!isUSBFinishReceiveData)
                                {
                                    WaitUiOrSleep(10);
                                    if (Tool.USBConnect.isSettingOK)
                                    {
                                        // Success keeps the data write enabled and shows the
                                        // localized success word in the data result box.
                                        if (Tool.USBConnect.UHFMsg.Contains("FB:0"))
                                        {
                                            IsRFID_UHF_Write_Ready = true;
                                            if (Resourecs == "zh-TW")
                                                WriteDataResultTxt.Text = "成功";
                                            else if (Resourecs == "zh-CN")
                                                WriteDataResultTxt.Text = "成功";
                                            else
                                                WriteDataResultTxt.Text = "Success";                                            
                                        }
                                        else
                                        {
                                            // Failure shows the trimmed message, skips the data
                                            // write below and re-enables the buttons.
                                            IsRFID_UHF_Write_Ready = false;
                                            if (Tool.USBConnect.UHFMsg.Length > 3)
                                                WriteDataResultTxt.Text = Tool.USBConnect.UHFMsg.Remove(0, 3);
                                            EnableOrDisableBtn(true);
                                        }
                                        break;

                                    }
                                }
                                // Lowered whatever the PC write result was, so later exchanges run
                                // without it.
                                Tool.USBConnect.IsSetPCOK = false;
                            }
                            // Still true when the PC step was not needed or succeeded.
                            if(IsRFID_UHF_Write_Ready)
                            {
                                Tool.USBConnect.ConnectUSBDevice(USBpath);
                                // The data command itself is built by
                                // ConvertSetDataUHFColumntoArray from the write controls.
                                dataCmdArray1 = ConvertSetDataUHFColumntoArray("U");
                                isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("SetUHF", dataCmdArray1, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                                while (!isUSBFinishReceiveData)
                                {
                                    WaitUiOrSleep(10);
                                    if (Tool.USBConnect.isSettingOK)
                                    {
                                        if (Tool.USBConnect.UHFMsg.Contains("FB:0"))
                                        {
                                            if (Resourecs == "zh-TW")
                                                WriteDataResultTxt.Text = "成功";
                                            else if (Resourecs == "zh-CN")
                                                WriteDataResultTxt.Text = "成功";
                                            else
                                                WriteDataResultTxt.Text = "Success";
                                        }
                                        else
                                        {
                                            if (Tool.USBConnect.UHFMsg.Length > 3)
                                                WriteDataResultTxt.Text = Tool.USBConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                }
                            }
                        }

                        // The lock step reuses writeDataLock: index 1 sends P, otherwise L. It
                        // uses the lock password box and the same bank letter as the unlock step.
                        if (WriteDataLockCheckbox.IsChecked == true)
                        {
                            Tool.USBConnect.ConnectUSBDevice(USBpath);
                            if (WriteDataLockCom.SelectedIndex == 1)
                                writeDataLock = "P";
                            else
                                writeDataLock = "L";
                            if (WriteDataLockPwdTxt.Text != "")
                                writeDataLockPwd = WriteDataLockPwdTxt.Text;
                            // Same command shape as the unlock step, with the lock letter and the
                            // lock password in quotes.
                            dataCmdArray1 = Encoding.Default.GetBytes("&RFID_GEN2,U," + writeDataMemoryBank + "," + writeDataLock + ",\"" + writeDataLockPwd + "\"\r\n");
                            isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("SetUHF", dataCmdArray1, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                            while (!isUSBFinishReceiveData)
                            {
                                WaitUiOrSleep(10);
                                if (Tool.USBConnect.isSettingOK)
                                {
                                    if (Tool.USBConnect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW")
                                            WriteDataLockResultTxt.Text = "成功";
                                        else if (Resourecs == "zh-CN")
                                            WriteDataLockResultTxt.Text = "成功";
                                        else
                                            WriteDataLockResultTxt.Text = "Success";
                                    }
                                    else
                                    {
                                        if (Tool.USBConnect.UHFMsg.Length > 3)
                                            WriteDataLockResultTxt.Text = Tool.USBConnect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }

                        // Access-password step. It writes the password, then repeats the lock
                        // command.
                        if (WriteAccessLockCheckbox.IsChecked == true)
                        {
                            Tool.USBConnect.ConnectUSBDevice(USBpath);
                            // The lock password is copied into WriteAccessPwdTxt before
                            // ConvertSetAccessPwdUHFColumntoArray runs, and the box text is turned
                            // white.
                            WriteAccessPwdTxt.Text = WriteDataLockPwdTxt.Text;
                            WriteAccessPwdTxt.Foreground = Brushes.White;
                            // The password write reports into WriteAccessPwdResultTxt.
                            dataCmdArray1 = ConvertSetAccessPwdUHFColumntoArray("U");
                            isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("SetUHF", dataCmdArray1, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                            while (!isUSBFinishReceiveData)
                            {
                                WaitUiOrSleep(10);
                                if (Tool.USBConnect.isSettingOK)
                                {
                                    if (Tool.USBConnect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW")
                                            WriteAccessPwdResultTxt.Text = "成功";
                                        else if (Resourecs == "zh-CN")
                                            WriteAccessPwdResultTxt.Text = "成功";
                                        else
                                            WriteAccessPwdResultTxt.Text = "Success";
                                    }
                                    else
                                    {
                                        if (Tool.USBConnect.UHFMsg.Length > 3)
                                            WriteAccessPwdResultTxt.Text = Tool.USBConnect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }

                            // After the password write, the lock command is sent again with the
                            // same text as the lock step above. It reports into
                            // WriteDataLockResultTxt.
                            Tool.USBConnect.ConnectUSBDevice(USBpath);
                            if (WriteDataLockCom.SelectedIndex == 1)
                                writeDataLock = "P";
                            else
                                writeDataLock = "L";
                            if (WriteDataLockPwdTxt.Text != "")
                                writeDataLockPwd = WriteDataLockPwdTxt.Text;
                            dataCmdArray1 = Encoding.Default.GetBytes("&RFID_GEN2,U," + writeDataMemoryBank + "," + writeDataLock + ",\"" + writeDataLockPwd + "\"\r\n");
                            isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("SetUHF", dataCmdArray1, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                            while (!isUSBFinishReceiveData)
                            {
                                WaitUiOrSleep(10);
                                if (Tool.USBConnect.isSettingOK)
                                {
                                    if (Tool.USBConnect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW")
                                            WriteDataLockResultTxt.Text = "成功";
                                        else if (Resourecs == "zh-CN")
                                            WriteDataLockResultTxt.Text = "成功";
                                        else
                                            WriteDataLockResultTxt.Text = "Success";
                                        // The WriteAccessPwdResultMessage text is shown with the
                                        // Success type in both branches; only the result box text
                                        // differs.
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, FindResource("WriteAccessPwdResultMessage") as string);
                                    }
                                    else
                                    {
                                        if (Tool.USBConnect.UHFMsg.Length > 3)
                                            WriteDataLockResultTxt.Text = Tool.USBConnect.UHFMsg.Remove(0, 3);
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, FindResource("WriteAccessPwdResultMessage") as string);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }

                        }
                    }
                    else if (dataType == "ReadUHFGen2")
                    {
                        // Bank index 1 is T, 2 is U, anything else is E.
                        Tool.USBConnect.isCMDPass = false;
                        string readDataMemoryBankGen2 = "";
                        if (ReadDataMemoryBankCom.SelectedIndex == 1)
                            readDataMemoryBankGen2 = "T";
                        else if (ReadDataMemoryBankCom.SelectedIndex == 2)
                            readDataMemoryBankGen2 = "U";
                        else
                            readDataMemoryBankGen2 = "E";
                        int numberOfCharactersRead = 0;
                        // An empty count box sends 0. Any other text must parse with int.Parse.
                        if (NumberOfCharactersReadTxt.Text != "")
                            numberOfCharactersRead = int.Parse(NumberOfCharactersReadTxt.Text);

                        // The typed starting block is shifted by 1 for tag type Q and by 2
                        // otherwise, so a typed 3 is sent as 2 or 1. IsRFID_Q comes from the
                        // ReadRFIDTagType branch. The box must hold text Convert.ToInt16 accepts.
                        if (IsRFID_Q)
                        {
                            dataCmdArray = Encoding.Default.GetBytes("&RFID_UHF_READ,U," + (Convert.ToInt16(StartingBlockReadGen2Txt.Text) - 1) + "," + numberOfCharactersRead + "," + readDataMemoryBankGen2 + "\r\n");                       
                        }
                        else
                        {
                            dataCmdArray = Encoding.Default.GetBytes("&RFID_UHF_READ,U," + (Convert.ToInt16(StartingBlockReadGen2Txt.Text) - 2) + "," + numberOfCharactersRead + "," + readDataMemoryBankGen2 + "\r\n");
                        }                 
                        
                        
                        
                        isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("ReceiveString", dataCmdArray, null, null, null, isSetWifi);
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            if (Tool.USBConnect.mRecevieData != null)
                            {
                                // Decoding is left to ReadUHFGen2. Any non-null reply ends the
                                // wait.
                                ReadUHFGen2(Tool.USBConnect.mRecevieData);
                                EnableOrDisableBtn(true);
                                return;
                            }
                        }
                    }

                    else if (dataType == "SetAccessPwdUHF")
                    {
                        // Access password: the same unlock, write and lock sequence as the data
                        // steps, but the GEN2 commands name bank A instead of the selected memory
                        // bank.
                        Tool.USBConnect.isCMDPass = false;
                        string setAccessPwdLock = "";
                        string setAccessPwd = "";
                        string lockAccessPwdLock = "";
                        string lockAccessPwd = "";
                        byte[] dataCmdArray1 = Encoding.Default.GetBytes("");
                        
                        // Index 1 sends O, otherwise U. An empty password box sends an empty
                        // quoted string.
                        if (SetAccessPwdUnlockCheckbox.IsChecked == true)
                        {
                            Tool.USBConnect.ConnectUSBDevice(USBpath);
                            if (SetAccessPwdUnlockCom.SelectedIndex == 1)
                                setAccessPwdLock = "O";
                            else
                                setAccessPwdLock = "U";
                            if (SetAccessPwdUnlockPwdTxt.Text != "")
                                setAccessPwd = SetAccessPwdUnlockPwdTxt.Text;
                            // Example: index 0 with password 1234 sends &RFID_GEN2,U,A,U,"1234".
                            dataCmdArray1 = Encoding.Default.GetBytes("&RFID_GEN2,U,A," + setAccessPwdLock + ",\"" + setAccessPwd + "\"\r\n");
                            isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("SetUHF", dataCmdArray1, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                            while (!isUSBFinishReceiveData)
                            {
                                WaitUiOrSleep(10);
                                if (Tool.USBConnect.isSettingOK)
                                {
                                    if (Tool.USBConnect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW")
                                            AccessPwdUnlockResultTxt.Text = "成功";
                                        else if (Resourecs == "zh-CN")
                                            AccessPwdUnlockResultTxt.Text = "成功";
                                        else
                                            AccessPwdUnlockResultTxt.Text = "Success";
                                    }
                                    else
                                    {
                                        if (Tool.USBConnect.UHFMsg.Length > 3)
                                            AccessPwdUnlockResultTxt.Text = Tool.USBConnect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }

                        // The new access password is built by ConvertSetAccessPwdUHFColumntoArray
                        // and reported in WriteAccessPwdResultTxt.
                        if (SetAccessPwdCheckbox.IsChecked == true)
                        {
                            Tool.USBConnect.ConnectUSBDevice(USBpath);
                            dataCmdArray1 = ConvertSetAccessPwdUHFColumntoArray("U");
                            isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("SetUHF", dataCmdArray1, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                            while (!isUSBFinishReceiveData)
                            {
                                WaitUiOrSleep(10);
                                if (Tool.USBConnect.isSettingOK)
                                {
                                    if (Tool.USBConnect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW")
                                            WriteAccessPwdResultTxt.Text = "成功";
                                        else if (Resourecs == "zh-CN")
                                            WriteAccessPwdResultTxt.Text = "成功";
                                        else
                                            WriteAccessPwdResultTxt.Text = "Success";
                                    }
                                    else
                                    {
                                        if (Tool.USBConnect.UHFMsg.Length > 3)
                                            WriteAccessPwdResultTxt.Text = Tool.USBConnect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }

                        // Index 1 sends P, otherwise L, with the lock password box in quotes.
                        if (SetAccessPwdLockCheckbox.IsChecked == true)
                        {
                            Tool.USBConnect.ConnectUSBDevice(USBpath);
                            if (SetAccessPwdLockCom.SelectedIndex == 1)
                                lockAccessPwdLock = "P";
                            else
                                lockAccessPwdLock = "L";
                            if (SetAccessPwdLockPwdTxt.Text != "")
                                lockAccessPwd = SetAccessPwdLockPwdTxt.Text;
                            dataCmdArray1 = Encoding.Default.GetBytes("&RFID_GEN2,U,A," + lockAccessPwdLock + ",\"" + lockAccessPwd + "\"\r\n");
                            isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("SetUHF", dataCmdArray1, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                            while (!isUSBFinishReceiveData)
                            {
                                WaitUiOrSleep(10);
                                if (Tool.USBConnect.isSettingOK)
                                {
                                    if (Tool.USBConnect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW")
                                            AccessPwdLockResultTxt.Text = "成功";
                                        else if (Resourecs == "zh-CN")
                                            AccessPwdLockResultTxt.Text = "成功";
                                        else
                                            AccessPwdLockResultTxt.Text = "Success";
                                    }
                                    else
                                    {
                                        if (Tool.USBConnect.UHFMsg.Length > 3)
                                            AccessPwdLockResultTxt.Text = Tool.USBConnect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                    }
                    else if (dataType == "ReadAccessPwdUHF")
                    {
                        // Reads the access password. The bare form is replaced by one carrying the
                        // quoted text of ReadAccessPwdPwdTxt when its checkbox is ticked.
                        Tool.USBConnect.isCMDPass = false;
                        dataCmdArray = Encoding.Default.GetBytes("&RFID_GEN2,U,A,R\r\n");
                        if (ReadAccessPwdPwdChk.IsChecked == true)
                            dataCmdArray = Encoding.Default.GetBytes("&RFID_GEN2,U,A,R,\"" + ReadAccessPwdPwdTxt.Text + "\"\r\n");
                        isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("ReceiveString", dataCmdArray, null, null, null, isSetWifi);
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            if (Tool.USBConnect.mRecevieData != null)
                            {                               
                                // ReadAccessPwdUHF parses the raw bytes. Any non-null reply ends
                                // the wait.
                                ReadAccessPwdUHF(Tool.USBConnect.mRecevieData);   
                                EnableOrDisableBtn(true);
                                return;
                            }
                        }
                    }

                    else if (dataType == "SetKillPwdUHF")
                    {
                        // Kill password steps use K in place of A. The device is opened once here
                        // and again before the write and lock steps. The unlock step has no reopen
                        // of its own and relies on this first call.
                        Tool.USBConnect.isCMDPass = false;
                        Tool.USBConnect.ConnectUSBDevice(USBpath);
                        string setAccessPwdLock = "";
                        string setAccessPwd = "";
                        string setKillPwdLock = "";
                        string setKillPwd = "";
                        byte[] dataCmdArray1 = Encoding.Default.GetBytes("");

                        // Index 1 sends O, otherwise U. An empty password box sends an empty
                        // quoted string.
                        if (KillUnlockCheckbox.IsChecked == true)
                        {
                            if (KillUnlockCom.SelectedIndex == 1)
                                setAccessPwdLock = "O";
                            else
                                setAccessPwdLock = "U";
                            if (SetKillPwdUnlockPwdTxt.Text != "")
                                setAccessPwd = SetKillPwdUnlockPwdTxt.Text;
                            // Example: index 0 with password 1234 sends &RFID_GEN2,U,K,U,"1234".
                            dataCmdArray1 = Encoding.Default.GetBytes("&RFID_GEN2,U,K," + setAccessPwdLock + ",\"" + setAccessPwd + "\"\r\n");
                            isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("SetUHF", dataCmdArray1, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                            while (!isUSBFinishReceiveData)
                            {
                                WaitUiOrSleep(10);
                                if (Tool.USBConnect.isSettingOK)
                                {
                                    if (Tool.USBConnect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW")
                                            KillUnlockResultTxt.Text = "成功";
                                        else if (Resourecs == "zh-CN")
                                            KillUnlockResultTxt.Text = "成功";
                                        else
                                            KillUnlockResultTxt.Text = "Success";
                                    }
                                    else
                                    {
                                        if (Tool.USBConnect.UHFMsg.Length > 3)
                                            KillUnlockResultTxt.Text = Tool.USBConnect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }

                        // The new kill password is built by ConvertKillPwdUHFColumntoArray.
                        if (WriteKillPasswordCheckbox.IsChecked == true)
                        {
                            Tool.USBConnect.ConnectUSBDevice(USBpath);
                            dataCmdArray1 = ConvertKillPwdUHFColumntoArray("U");
                            isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("SetUHF", dataCmdArray1, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                            while (!isUSBFinishReceiveData)
                            {
                                WaitUiOrSleep(10);
                                if (Tool.USBConnect.isSettingOK)
                                {
                                    if (Tool.USBConnect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW")
                                            WriteKillPwdResultTxt.Text = "成功";
                                        else if (Resourecs == "zh-CN")
                                            WriteKillPwdResultTxt.Text = "成功";
                                        else
                                            WriteKillPwdResultTxt.Text = "Success";
                                    }
                                    else
                                    {
                                        if (Tool.USBConnect.UHFMsg.Length > 3)
                                            WriteKillPwdResultTxt.Text = Tool.USBConnect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        // Index 1 sends P, otherwise L.
                        if (KillLockCheckbox.IsChecked == true)
                        {
                            Tool.USBConnect.ConnectUSBDevice(USBpath);
                            if (KillLockCom.SelectedIndex == 1)
                                setKillPwdLock = "P";
                            else
                                setKillPwdLock = "L";
                            if (SetKillPwdLockPwdTxt.Text != "")
                                setKillPwd = SetKillPwdLockPwdTxt.Text;
                            dataCmdArray1 = Encoding.Default.GetBytes("&RFID_GEN2,U,K," + setKillPwdLock + ",\"" + setKillPwd + "\"\r\n");
                            isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("SetUHF", dataCmdArray1, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                            while (!isUSBFinishReceiveData)
                            {
                                WaitUiOrSleep(10);
                                if (Tool.USBConnect.isSettingOK)
                                {
                                    if (Tool.USBConnect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW")
                                            KillLockResultTxt.Text = "成功";
                                        else if (Resourecs == "zh-CN")
                                            KillLockResultTxt.Text = "成功";
                                        else
                                            KillLockResultTxt.Text = "Success";
                                    }
                                    else
                                    {
                                        if (Tool.USBConnect.UHFMsg.Length > 3)
                                            KillLockResultTxt.Text = Tool.USBConnect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                    }
                    else if (dataType == "ReadKillPwdUHF")
                    {
                        // Reads the kill password, optionally with the quoted password from
                        // ReadKillPwdPwdTxt. ReadKillPwdUHF parses the reply.
                        Tool.USBConnect.isCMDPass = false;
                        dataCmdArray = Encoding.Default.GetBytes("&RFID_GEN2,U,K,R\r\n");
                        if (ReadKillPwdPwdChk.IsChecked == true)
                            dataCmdArray = Encoding.Default.GetBytes("&RFID_GEN2,U,K,R,\"" + ReadKillPwdPwdTxt.Text + "\"\r\n");
                        isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("ReceiveString", dataCmdArray, null, null, null, isSetWifi);
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            if (Tool.USBConnect.mRecevieData != null)
                            {                               
                                ReadKillPwdUHF(Tool.USBConnect.mRecevieData);     
                                EnableOrDisableBtn(true);
                                return;
                            }
                        }
                    }
                    else if (dataType == "KillTagUHF")
                    {
                        // Kills the tag using the typed kill password in quotes. No checkbox gates
                        // this, so one call sends exactly one kill command.
                        Tool.USBConnect.isCMDPass = false;
                        dataCmdArray = Encoding.Default.GetBytes("&RFID_GEN2,U,K,K,\"" + RemoveTagKillPwdTxt.Text + "\"\r\n");
                        isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("SetUHF", dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            if (Tool.USBConnect.isSettingOK)
                            {
                                if (Tool.USBConnect.UHFMsg.Contains("FB:0"))
                                {
                                    if (Resourecs == "zh-TW")
                                        RemoveTagResultTxt.Text = "成功";
                                    else if (Resourecs == "zh-CN")
                                        RemoveTagResultTxt.Text = "成功";
                                    else
                                        RemoveTagResultTxt.Text = "Success";
                                }
                                else
                                {
                                    if (Tool.USBConnect.UHFMsg.Length > 3)
                                        RemoveTagResultTxt.Text = Tool.USBConnect.UHFMsg.Remove(0, 3);
                                }
                                EnableOrDisableBtn(true);
                                return;
                            }
                        }
                    }
                    else if (dataType == "WritePwdGJB")
                    {
                        // Each ticked password — write (A), read (R), status (S) and remove (K) —
                        // is sent in that order, with the new password first and the old second,
                        // both quoted.
                        Tool.USBConnect.isCMDPass = false;
                        if (SetWritePwdCheckbox.IsChecked == true)
                        {
                            Tool.USBConnect.ConnectUSBDevice(USBpath);
                            // Example: new 1111 and old 2222 give &RFID_GJB U,A,S,"1111","2222".
                            dataCmdArray = Encoding.Default.GetBytes("&RFID_GJB U,A,S,\"" + NewSetWritePwdTxt.Text + "\",\"" + OldSetWritePwdTxt.Text + "\"\r\n");
                            isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("SetUHF",dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                            while (!isUSBFinishReceiveData)
                            {
                                WaitUiOrSleep(10);
                                if (Tool.USBConnect.isSettingOK)
                                {
                                    if (Tool.USBConnect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW")
                                            SetWritePwdResultTxt.Text = "成功";
                                        else if (Resourecs == "zh-CN")
                                            SetWritePwdResultTxt.Text = "成功";
                                        else
                                            SetWritePwdResultTxt.Text = "Success";
                                    }
                                    else
                                    {
                                        if (Tool.USBConnect.UHFMsg.Length > 3)
                                            SetWritePwdResultTxt.Text = Tool.USBConnect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        // The read password uses R in the second field; otherwise it is the same
                        // as above.
                        if (SetReadPwdCheckbox.IsChecked == true)
                        {
                            Tool.USBConnect.ConnectUSBDevice(USBpath);
                            dataCmdArray = Encoding.Default.GetBytes("&RFID_GJB U,R,S,\"" + NewSetReadPwdTxt.Text + "\",\"" + OldSetReadPwdTxt.Text + "\"\r\n");
                            isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("SetUHF", dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                            while (!isUSBFinishReceiveData)
                            {
                                WaitUiOrSleep(10);
                                if (Tool.USBConnect.isSettingOK)
                                {
                                    if (Tool.USBConnect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW")
                                            SetReadPwdResultTxt.Text = "成功";
                                        else if (Resourecs == "zh-CN")
                                            SetReadPwdResultTxt.Text = "成功";
                                        else
                                            SetReadPwdResultTxt.Text = "Success";
                                    }
                                    else
                                    {
                                        if (Tool.USBConnect.UHFMsg.Length > 3)
                                            SetReadPwdResultTxt.Text = Tool.USBConnect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        // The status password uses S in the second field.
                        if (SetStatusPwdCheckbox.IsChecked == true)
                        {
                            Tool.USBConnect.ConnectUSBDevice(USBpath);
                            dataCmdArray = Encoding.Default.GetBytes("&RFID_GJB U,S,S,\"" + NewSetStatusPwdTxt.Text + "\",\"" + OldSetStatusPwdTxt.Text + "\"\r\n");
                            isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("SetUHF", dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                            while (!isUSBFinishReceiveData)
                            {
                                WaitUiOrSleep(10);
                                if (Tool.USBConnect.isSettingOK)
                                {
                                    if (Tool.USBConnect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW")
                                            SetStatusPwdResultTxt.Text = "成功";
                                        else if (Resourecs == "zh-CN")
                                            SetStatusPwdResultTxt.Text = "成功";
                                        else
                                            SetStatusPwdResultTxt.Text = "Success";
                                    }
                                    else
                                    {
                                        if (Tool.USBConnect.UHFMsg.Length > 3)
                                            SetStatusPwdResultTxt.Text = Tool.USBConnect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        // The remove password uses K in the second field.
                        if (SetRemovePwdCheckbox.IsChecked == true)
                        {
                            Tool.USBConnect.ConnectUSBDevice(USBpath);
                            dataCmdArray = Encoding.Default.GetBytes("&RFID_GJB U,K,S,\"" + NewSetRemovePwdTxt.Text + "\",\"" + OldSetRemovePwdTxt.Text + "\"\r\n");
                            isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("SetUHF", dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                            while (!isUSBFinishReceiveData)
                            {
                                WaitUiOrSleep(10);
                                if (Tool.USBConnect.isSettingOK)
                                {
                                    if (Tool.USBConnect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW")
                                            SetRemovePwdResultTxt.Text = "成功";
                                        else if (Resourecs == "zh-CN")
                                            SetRemovePwdResultTxt.Text = "成功";
                                        else
                                            SetRemovePwdResultTxt.Text = "Success";
                                    }
                                    else
                                    {
                                        if (Tool.USBConnect.UHFMsg.Length > 3)
                                            SetRemovePwdResultTxt.Text = Tool.USBConnect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    // Return rather than break; this is the last step of the
                                    // branch, so the effect is the same.
                                    return;
                                }
                            }
                        }
                    }
                    else if (dataType == "SetStatusGJB")
                    {
                        // Memory index mapping: 0 is E, 1 is U, 2 is "2", 3 is "3", 4 is F,
                        // anything else is T.
                        Tool.USBConnect.isCMDPass = false;
                        string memory = "";
                        string area = "";
                        if (StatusMemoryBankCom.SelectedIndex == 0)
                            memory = "E";
                        else if (StatusMemoryBankCom.SelectedIndex == 1)
                            memory = "U";
                        else if (StatusMemoryBankCom.SelectedIndex == 2)
                            memory = "2";
                        else if (StatusMemoryBankCom.SelectedIndex == 3)
                            memory = "3";
                        else if (StatusMemoryBankCom.SelectedIndex == 4)
                            memory = "F";
                        else
                            memory = "T";
                        // The area letter is chosen by comparing the displayed text with the
                        // localized resource strings, so it follows whichever language is loaded.
                        // Text matching none of the three gives D.
                        if (StatusCom.Text == FindResource("ReadWrite") as string)
                            area = "A";
                        else if (StatusCom.Text == FindResource("ReadNotWrite") as string)
                            area = "B";
                        else if (StatusCom.Text == FindResource("NotReadWrite") as string)
                            area = "C";
                        else
                            area = "D";
                        // The status password is inserted in quotes as typed.
                        dataCmdArray = Encoding.Default.GetBytes("&RFID_GJB_SET_STATUS U," + memory + "," + area + ",\"" + StatusPwdGJBTxt.Text + "\"\r\n");
                        isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("SetUHF",dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            if (Tool.USBConnect.isSettingOK)
                            {
                                if (Tool.USBConnect.UHFMsg.Contains("FB:0"))
                                {
                                    if (Resourecs == "zh-TW")
                                        StatusGJBResultTxt.Text = "成功";
                                    else if (Resourecs == "zh-CN")
                                        StatusGJBResultTxt.Text = "成功";
                                    else
                                        StatusGJBResultTxt.Text = "Success";
                                }
                                else
                                {
                                    if (Tool.USBConnect.UHFMsg.Length > 3)
                                        StatusGJBResultTxt.Text = Tool.USBConnect.UHFMsg.Remove(0, 3);
                                }
                                EnableOrDisableBtn(true);
                                return;
                            }
                        }
                    }
                    else if (dataType == "WriteGJB")
                    {
                        // Index 0 is E, 1 is U, 2 is "2", anything else is "3".
                        Tool.USBConnect.isCMDPass = false;
                        string readDataMemoryBankGen2 = "";
                        if (WriteDataMemoryBankCom.SelectedIndex == 0)
                            readDataMemoryBankGen2 = "E";
                        else if (WriteDataMemoryBankCom.SelectedIndex == 1)
                            readDataMemoryBankGen2 = "U";
                        else if (WriteDataMemoryBankCom.SelectedIndex == 2)
                            readDataMemoryBankGen2 = "2";
                        else
                            readDataMemoryBankGen2 = "3";
                        // The length field is the data text length divided by two in integer
                        // division: 8 characters give 4, 7 give 3. The start block, data and
                        // password go in as typed.
                        dataCmdArray = Encoding.Default.GetBytes("&RFID_UHF_GJB_WRITE U,H," + StartingBlockGJBTxt.Text + "," + WriteDataGJBTxt.Text.Length / 2 + "," + readDataMemoryBankGen2 + ",\"" + WriteDataGJBTxt.Text + "\",\"" + WritePwdGJBTxt.Text + "\"\r\n");
                        isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("SetUHF",dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            if (Tool.USBConnect.isSettingOK)
                            {
                                if (Tool.USBConnect.UHFMsg.Contains("FB:0"))
                                {
                                    if (Resourecs == "zh-TW")
                                        WriteDataGJBResultTxt.Text = "成功";
                                    else if (Resourecs == "zh-CN")
                                        WriteDataGJBResultTxt.Text = "成功";
                                    else
                                        WriteDataGJBResultTxt.Text = "Success";
                                }
                                else
                                {
                                    if (Tool.USBConnect.UHFMsg.Length > 3)
                                        WriteDataGJBResultTxt.Text = Tool.USBConnect.UHFMsg.Remove(0, 3);
                                }
                                EnableOrDisableBtn(true);
                                return;
                            }
                        }
                    }
                    else if (dataType == "ReadGJB")
                    {
                        // Index 0 is E, 1 is T, 2 is U, 3 is "2", anything else is "3". Note that
                        // T is in this list but not in the GJB write list.
                        Tool.USBConnect.isCMDPass = false;
                        string readDataMemoryBankGJB = "";
                        dataCmdArray = Encoding.Default.GetBytes("");
                        if (ReadDataMemoryBankGJBCom.SelectedIndex == 0)
                            readDataMemoryBankGJB = "E";
                        else if (ReadDataMemoryBankGJBCom.SelectedIndex == 1)
                            readDataMemoryBankGJB = "T";
                        else if (ReadDataMemoryBankGJBCom.SelectedIndex == 2)
                            readDataMemoryBankGJB = "U";
                        else if(ReadDataMemoryBankGJBCom.SelectedIndex==3)
                            readDataMemoryBankGJB = "2";
                        else
                            readDataMemoryBankGJB = "3";

                        // The start block and count are sent as typed text, without parsing,
                        // unlike the Gen2 read.
                        dataCmdArray = Encoding.Default.GetBytes("&RFID_UHF_GJB_READ U," + ReadStartingBlockGJBTxt.Text + "," + NumberOfCharactersReadGJBTxt.Text + "," + readDataMemoryBankGJB + ",\"" + ReadPwdGJBTxt.Text + "\"\r\n");
                        isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("ReceiveString", dataCmdArray, null, null, null, isSetWifi);
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            if (Tool.USBConnect.mRecevieData != null)
                            {
                                // ReadUHFGJB parses the raw bytes. Any non-null reply ends the
                                // wait.
                                ReadUHFGJB(Tool.USBConnect.mRecevieData);                       
                                EnableOrDisableBtn(true);
                                return;
                            }
                        }
                    }
                    else if (dataType == "KillTagGJB")
                    {
                        // Kills a GJB tag with the typed kill password, in the same SetUHF pattern
                        // as KillTagUHF.
                        Tool.USBConnect.isCMDPass = false;
                        dataCmdArray = Encoding.Default.GetBytes("&RFID_GJB U,K,K,\"" + KillPwdGJBTxt.Text + "\"\r\n");
                        isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("SetUHF", dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            if (Tool.USBConnect.isSettingOK)
                            {
                                if (Tool.USBConnect.UHFMsg.Contains("FB:0"))
                                {
                                    if (Resourecs == "zh-TW")
                                        KillResultGJBTxt.Text = "成功";
                                    else if (Resourecs == "zh-CN")
                                        KillResultGJBTxt.Text = "成功";
                                    else
                                        KillResultGJBTxt.Text = "Success";
                                }
                                else
                                {
                                    if (Tool.USBConnect.UHFMsg.Length > 3)
                                        KillResultGJBTxt.Text = Tool.USBConnect.UHFMsg.Remove(0, 3);
                                }
                                EnableOrDisableBtn(true);
                                return;
                            }
                        }
                    }
                    else if (dataType == "SetRFIDModuleBrand")
                    {
                        // The module brand is sent one-based: the first combo entry sends 1, and
                        // -1 with nothing selected sends 0.
                        int moduleBrand = ModuleBrandCom.SelectedIndex + 1;
                        dataCmdArray = Encoding.Default.GetBytes("&TEST,RFID,MODULE,BRAND,U," + moduleBrand.ToString() + "\r\n");
                        isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("Set", dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            if (Tool.USBConnect.isSettingOK)
                            {
                                EnableOrDisableBtn(true);
                                return;
                            }
                        }
                    }
                    else if (dataType == "SetWifiModuleBrand")
                    {
                        // The combo index is sent unchanged, zero-based. Ten CR LF pairs go out
                        // ahead of the command itself.
                        int RFID_VALIDNO = WifiModuleBrandCom.SelectedIndex;
                        dataCmdArray = Encoding.Default.GetBytes("\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n&WIFI_MODULE,U," + RFID_VALIDNO.ToString() + "\r\n");
                        isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("Set", dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            if (Tool.USBConnect.isSettingOK)
                            {
                                EnableOrDisableBtn(true);
                                return;
                            }
                        }
                    }
                    else if (dataType == "SetWifiFreq")
                    {
                        // The band index is sent zero-based. The read branch below maps FB:1, FB:2
                        // and FB:3 back to indexes 0, 1 and 2.
                        int band = WifiFreqCom.SelectedIndex;
                        dataCmdArray = Encoding.Default.GetBytes("&SET,WIFI,BAND,U," + band.ToString() + "\r\n");
                        isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("Set", dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            if (Tool.USBConnect.isSettingOK)
                            {
                                EnableOrDisableBtn(true);
                                return;
                            }

                        }
                    }
                    else if (dataType == "ReadWifiFreq")
                    {
                        // The query text comes from sizeCmd, as in the rewinder and cutter reads.
                        dataCmdArray = Encoding.Default.GetBytes(sizeCmd);
                        isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("ReceiveString", dataCmdArray, null, null, null, isSetWifi);
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            if (Tool.USBConnect.mRecevieData != null)
                            {
                                // Tested in order FB:1, FB:2, FB:3. A reply holding none of them
                                // reports LoadFail and leaves the selection as it was.
                                if (Encoding.Default.GetString(Tool.USBConnect.mRecevieData).Contains("FB:1"))
                                {
                                    WifiFreqCom.SelectedIndex = 0;
                                    WifiFreqWriteBtn.IsEnabled = true;
                                }
                                else if (Encoding.Default.GetString(Tool.USBConnect.mRecevieData).Contains("FB:2"))
                                {
                                    WifiFreqCom.SelectedIndex = 1;
                                    WifiFreqWriteBtn.IsEnabled = true;

                                }
                                else if (Encoding.Default.GetString(Tool.USBConnect.mRecevieData).Contains("FB:3"))
                                {
                                    WifiFreqCom.SelectedIndex = 2;
                                    WifiFreqWriteBtn.IsEnabled = true;

                                }
                                else
                                {
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, this.FindResource("LoadFail") as String);
                                }
                                EnableOrDisableBtn(true);
                                return;
                            }
                        }
                    }
                    else if (dataType == "CALIBRATE")
                    {
                        // Calibration sends sizeCmd in a mode named after the tag and does not
                        // wait for a reply; the method ends right after the send.
                        dataCmdArray = Encoding.Default.GetBytes(sizeCmd);
                        Tool.USBConnect.USBSendCMD("CALIBRATE", dataCmdArray, null, null, null, isSetWifi);
                    }
                    else if (dataType == "UNCALIBRATE")
                    {
                        // Same fire-and-return pattern as CALIBRATE.
                        dataCmdArray = Encoding.Default.GetBytes(sizeCmd);
                        Tool.USBConnect.USBSendCMD("UNCALIBRATE", dataCmdArray, null, null, null, isSetWifi);
                    }
                    else if (dataType == "AUTODETECT")
                    {
                        dataCmdArray = Encoding.Default.GetBytes(sizeCmd);
                        Tool.USBConnect.USBSendCMD("AUTODETECT", dataCmdArray, null, null, null, isSetWifi);
                    }
                    else if (dataType == "SetSys")
                    {
                        // System settings from ConvertSYSColumntoArray, with the usual Set wait.
                        dataCmdArray = ConvertSYSColumntoArray("U");
                        isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("Set", dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            if (Tool.USBConnect.isSettingOK)
                            {
                                EnableOrDisableBtn(true);
                                return;
                            }

                        }
                    }
                    else if (dataType == "SetDevice")
                    {
                        // Device settings from ConvertDeviceColumntoArray. The follow-up depends
                        // on isSetWifi.
                        dataCmdArray = ConvertDeviceColumntoArray("U");
                        isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("Set", dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                        while (!isUSBFinishReceiveData)
                        {

                            WaitUiOrSleep(10);

                            // With isSetWifi, a completed setting starts the timer, keeps the
                            // buttons disabled and opens an AlernDialog through widowInitial. The
                            // single & evaluates both operands but gives the same result as && for
                            // these bool values.
                            if (Tool.USBConnect.isSettingOK & isSetWifi)
                            {
                                startTimer();
                                EnableOrDisableBtn(false);
                                AlernDialog alernDia = new AlernDialog();
                                widowInitial(alernDia);
                                break;
                            }
                            else if (Tool.USBConnect.isSettingOK && !isSetWifi)
                            {
                                // Without isSetWifi, the buttons are simply re-enabled.
                                EnableOrDisableBtn(true);
                                break;
                            }

                        }

                    }
                    else if (dataType == "SensorADC")
                    {
                        // Sensor ADC read with retries: up to three attempts. Each attempt clears
                        // mRecevieData, sends sizeCmd in ReceiveString mode and polls for up to
                        // 1500 ms.
                        bool sensorAdcResponded = false;
                        byte[] sensorAdcResponse = null;
                        // Fields are cleared before the first attempt and again after a final
                        // failure, so values from an older read are not left on screen.
                        ClearSensorADCFields();

                        for (int attempt = 1; attempt <= 3; attempt++)
                        {
                            // Clearing before the send matters, because the loop treats any
                            // non-null mRecevieData as this attempt's reply.
                            Tool.USBConnect.mRecevieData = null;
                            dataCmdArray = Encoding.Default.GetBytes(sizeCmd);
                            Tool.USBConnect.USBSendCMD("ReceiveString", dataCmdArray, null, null, null, isSetWifi);

                            var responseTimer = Stopwatch.StartNew();
                            // Unless mRecevieData changes, an invalid reply is rechecked on each
                            // 10 ms pass until the window ends. Only IsValidSensorADCResponse
                            // returning true stops the wait early.
                            while (responseTimer.ElapsedMilliseconds < 1500)
                            {
                                WaitUiOrSleep(10);
                                if (Tool.USBConnect.mRecevieData != null)
                                {
                                    sensorAdcResponse = Tool.USBConnect.mRecevieData;
                                    // The last reply is kept in sensorAdcResponse even when
                                    // invalid, so the failure message below can show it.
                                    if (IsValidSensorADCResponse(sensorAdcResponse))
                                    {
                                        SetSensorADCColumnData(sensorAdcResponse);
                                        sensorAdcResponded = true;
                                        break;
                                    }
                                }
                            }

                            responseTimer.Stop();
                            if (sensorAdcResponded)
                                break;

                            // The 150 ms pause also follows the third failed attempt. The worst
                            // case is therefore about 3 × 1500 + 3 × 150 = 4950 ms of waiting
                            // before the timeout message.
                            WaitUiOrSleep(150);
                        }

                        // Reached only when all three attempts produced no valid reply.
                        if (!sensorAdcResponded)
                        {
                            ClearSensorADCFields();
                            string timeoutMessage = this.FindResource("TransferTimeout") as string;
                            // The last raw reply, with NUL characters removed and trimmed,
                            // replaces the TransferTimeout text when anything is left, so the
                            // printer's own text is shown instead.
                            if (sensorAdcResponse != null)
                            {
                                string responseText = Encoding.Default.GetString(sensorAdcResponse).Replace("\0", "").Trim();
                                if (!string.IsNullOrEmpty(responseText))
                                    timeoutMessage = responseText;
                            }

                            ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Timeout, timeoutMessage);
                            // Buttons are re-enabled through Dispatcher.Invoke at Background
                            // priority, as in the other timeout paths of this method.
                            this.Dispatcher.Invoke(DispatcherPriority.Background,
                                                                        (EnableOrDisableBtnDelegate)EnableOrDisableBtn, true);
                        }

                    }
                    else if (dataType == "Default")
                    {
                        // Free-typed commands. Text holding ",U," but not GPIO sets isCMDPass and
                        // a receive time of 1 for SET or 3 for GET. SET is tested first, so text
                        // holding both gets 1. Text with neither keeps the previous
                        // receiveSeconds.
                        if (sizeCmd.Contains(",U,") && !sizeCmd.Contains("GPIO"))
                        {
                            Tool.USBConnect.isCMDPass = true;
                            if (sizeCmd.Contains("SET"))
                                Tool.USBConnect.receiveSeconds = 1;
                            else if (sizeCmd.Contains("GET"))
                                Tool.USBConnect.receiveSeconds = 3;
                        }
                        else if (sizeCmd.Contains("DEFAULT") || sizeCmd.Contains("TESTPRINT") || sizeCmd.Contains("RFID_VALIDNO") || sizeCmd.Contains("&RFID_VOIDNO") || sizeCmd.Contains("FORMFEED") || sizeCmd.Contains("RESET"))
                        {
                            // The listed reset-style words set receiveSeconds to 0. This test only
                            // runs when the ",U," test above failed.
                            Tool.USBConnect.receiveSeconds = 0;
                        }
                        // UTF-8 is used for index 0 or any unlisted index. Indexes 1 to 4
                        // re-encode the same text with code page 860, big5, gb2312 and code page
                        // 863. Only the chosen encoding's bytes are sent.
                        dataCmdArray = Encoding.UTF8.GetBytes(sizeCmd);
                        if (CommandEncodeingCom.SelectedIndex == 1)
                        {
                            dataCmdArray = Encoding.GetEncoding(860).GetBytes(sizeCmd);

                        }
                        else if (CommandEncodeingCom.SelectedIndex == 2)
                        {
                            dataCmdArray = Encoding.GetEncoding("big5").GetBytes(sizeCmd);
                        }
                        else if(CommandEncodeingCom.SelectedIndex==3)
                        {
                            dataCmdArray = Encoding.GetEncoding("gb2312").GetBytes(sizeCmd);
                        }
                        else if(CommandEncodeingCom.SelectedIndex==4)
                        {
                            dataCmdArray = Encoding.GetEncoding(863).GetBytes(sizeCmd);
                        }
                        // A GAPADCFILEALL command passes the CalibrateSensordata text as the
                        // fourth argument; everything else passes null. No wait follows in either
                        // case.
                        if (sizeCmd.Contains("GAPADCFILEALL"))
                            Tool.USBConnect.USBSendCMD("Default", dataCmdArray, null, this.FindResource("CalibrateSensordata") as String, null, isSetWifi);
                        else
                            Tool.USBConnect.USBSendCMD("Default", dataCmdArray, null, null, null, isSetWifi);
                    }
                    else if (dataType == "Test")
                    {

                        // isOldModule is set before the send. The wait loop reads it back to
                        // choose the outcome, and it is reset to false after the loop.
                        Tool.USBConnect.isOldModule = true;
                        dataCmdArray = Encoding.Default.GetBytes(sizeCmd);
                        isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("Set", dataCmdArray, null, this.FindResource("ModuleCheckSuccess") as String, this.FindResource("ModuleCheckFail") as String, isSetWifi);
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            // With Wi-Fi and an old module: countTimer and timeoutSetting become
                            // 30, the timer starts, the buttons are disabled, and WifiDefaultTimer
                            // opens before the success message. Without Wi-Fi, two success
                            // messages are shown and the buttons return.
                            if (Tool.USBConnect.isSettingOK & isSetWifi && Tool.USBConnect.isOldModule)
                            {
                                countTimer = 30;
                                timeoutSetting = 30;
                                startTimer();
                                EnableOrDisableBtn(false);
                                WifiDefaultTimer wifiDefaultTimerWindow = new WifiDefaultTimer();
                                widowInitial(wifiDefaultTimerWindow);
                                ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, this.FindResource("GNSettingComplete") as string);
                                break;
                            }
                            else if (Tool.USBConnect.isSettingOK && !isSetWifi && Tool.USBConnect.isOldModule)
                            {
                                Console.WriteLine("藍芽需要更新");  
                                ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, this.FindResource("ModuleCheckSuccess") as string);
                                ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, this.FindResource("GNSettingComplete") as string);
                                EnableOrDisableBtn(true);
                                break;
                            }
                            else if(!Tool.USBConnect.isOldModule)
                            {
                                // When isOldModule is cleared during the wait, ModuleCheckFail is
                                // shown. This test runs on every pass, not only after isSettingOK.
                                Console.WriteLine("不需要更新");
                                ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, this.FindResource("ModuleCheckFail") as string);
                                break;

                            }
                        }
                        // Reset after the loop whichever branch ended it, including straight after
                        // the Wi-Fi branch set the two values to 30.
                        Tool.USBConnect.isOldModule = false;
                        countTimer = 7;
                        timeoutSetting = 7;
                    }
                    else if (dataType == "File")
                    {
                        // binData is a window field, not a parameter. It is decoded with the
                        // default code page only to classify the command; the raw bytes are what
                        // is sent.
                        string CMD = Encoding.Default.GetString(binData);
                        if (CMD.Contains(",U,"))
                        {
                            Tool.USBConnect.isCMDPass = true;
                            if (CMD.Contains("SET"))
                                Tool.USBConnect.receiveSeconds = 1;
                            else if (CMD.Contains("GET"))
                                Tool.USBConnect.receiveSeconds = 3;
                        }
                        else if (CMD.Contains("DEFAULT") || CMD.Contains("TESTPRINT"))
                        {
                            Tool.USBConnect.receiveSeconds = 0;
                        }
                        // The same GAPADCFILEALL rule as the Default branch. The classification
                        // above differs from Default: no GPIO exclusion and a shorter list of
                        // reset words.
                        if (CMD.Contains("GAPADCFILEALL"))
                            Tool.USBConnect.USBSendCMD("Default", binData, null, this.FindResource("CalibrateSensordata") as String, null, isSetWifi);
                        else
                            Tool.USBConnect.USBSendCMD("Default", binData, null, null, null, isSetWifi);
                    }
                    else if (dataType.Contains("ReceiveStr"))
                    {
                        // Covers every tag containing ReceiveStr. The sub-branch is picked by
                        // exact match below; an unmatched variant just returns once a reply
                        // arrives.
                        dataCmdArray = Encoding.Default.GetBytes(sizeCmd);
                        isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("ReceiveString", dataCmdArray, null, this.FindResource("GNSettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            // Timeout is tested before the reply on each pass, so the timeout flag
                            // wins even if data arrived in the same interval.
                            if (Tool.USBConnect.isTimeout)
                            {
                                ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Timeout, this.FindResource("TransferTimeout") as string);
                                this.Dispatcher.Invoke(DispatcherPriority.Background,
                                                                        (EnableOrDisableBtnDelegate)EnableOrDisableBtn, true);
                                return;
                            }
                            // Any non-null reply ends the wait after its sub-branch runs.
                            if (Tool.USBConnect.mRecevieData != null)
                            {
                                if (dataType.Equals("ReceiveString"))
                                {
                                    // Plain ReceiveString picks the MAC window by the query text:
                                    // ETH_MAC first, then WIFI_MAC, otherwise Bluetooth.
                                    if (sizeCmd.Contains("ETH_MAC"))
                                        setEquiryETHMacWindow(Tool.USBConnect.mRecevieData);
                                    else if (sizeCmd.Contains("WIFI_MAC"))
                                        setEquiryWifiMacWindow(Tool.USBConnect.mRecevieData);
                                    else
                                        setEquiryBTMacWindow(Tool.USBConnect.mRecevieData);
                                }
                                else if (dataType.Equals("ReceiveStrAuto"))
                                {
                                    // ReceiveStrAuto passes the reply as text to queryBASResutl.
                                    queryBASResutl(Encoding.Default.GetString(Tool.USBConnect.mRecevieData));
                                }
                                else if (dataType.Equals("ReceiveStrMS"))
                                {
                                    // Storage and format replies count as success when they
                                    // contain OK anywhere.
                                    if (Encoding.Default.GetString(Tool.USBConnect.mRecevieData).Contains("OK"))
                                        enableMStorageResult(true);
                                    else
                                        enableMStorageResult(false);
                                }
                                else if (dataType.Equals("ReceiveStrFormat"))
                                {
                                    if (Encoding.Default.GetString(Tool.USBConnect.mRecevieData).Contains("OK"))
                                        formatResult(true);
                                    else
                                        formatResult(false);
                                }

                                else if (dataType.Equals("ReceiveStrDInfo"))
                                {

                                    // Disk info is handed over as text decoded with the default
                                    // code page.
                                    string fbString = Encoding.Default.GetString(Tool.USBConnect.mRecevieData);
                                    setDiskInfo(fbString);
                                }
                                else if (dataType.Equals("ReceiveStrBTName"))
                                {
                                    // The Bluetooth name comparison receives the raw bytes.
                                    BTNameCompare(Tool.USBConnect.mRecevieData);
                                }
                                else if (dataType.Equals("ReceiveStrBuzz"))
                                {
                                    // A reply containing 1 counts as success. A query containing 3
                                    // selects the "on" messages, and any other query selects the
                                    // "off" messages.
                                    if (Encoding.Default.GetString(Tool.USBConnect.mRecevieData).Contains("1"))
                                    {
                                        if (sizeCmd.Contains("3"))
                                            buzzResult(true, this.FindResource("BuzzerOnOK") as String);
                                        else
                                            buzzResult(true, this.FindResource("BuzzerOffOK") as String);
                                    }
                                    else
                                    {
                                        if (sizeCmd.Contains("3"))
                                            buzzResult(false, this.FindResource("BuzzerOnFail") as String);
                                        else
                                            buzzResult(false, this.FindResource("BuzzerOffFail") as String);

                                    }
                                }
                                // Returns without calling EnableOrDisableBtn; button state is left
                                // to the called handlers.
                                return;
                            }
                        }
                    }
                    else if (dataType.Contains("APTest"))
                    {
                        // The AP test sends sizeCmd in the APTest mode and waits for a timeout or
                        // a reply.
                        dataCmdArray = Encoding.Default.GetBytes(sizeCmd);
                        isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("APTest", dataCmdArray, null, this.FindResource("GNSettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            if (Tool.USBConnect.isTimeout)
                            {
                                ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Timeout, this.FindResource("TransferTimeout") as string);
                                this.Dispatcher.Invoke(DispatcherPriority.Background,
                                                                        (EnableOrDisableBtnDelegate)EnableOrDisableBtn, true);
                                return;
                            }
                            if (Tool.USBConnect.mRecevieData != null)
                            {
                                // The character at index 9 of the reply decides the outcome: 1
                                // gives SearchOK, anything else SearchFail.
                                if (Encoding.Default.GetString(Tool.USBConnect.mRecevieData).Substring(9, 1) == "1")
                                {
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, this.FindResource("SearchOK") as String);
                                }
                                else
                                {
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, this.FindResource("SearchFail") as String);

                                }
                                return;
                            }
                        }
                    }

                    else if (dataType.Contains("FileList"))
                    {
                        // Upload builds the bytes with ConvertUploadFiletoArray. Delete and other
                        // list tags send sizeCmd as is.
                        if (dataType.Equals("UploadFileList"))
                        {
                            dataCmdArray = ConvertUploadFiletoArray("U");
                            // The SendingWait message is shown on a thread-pool task, so this
                            // method goes on to send without waiting for that box to close.
                            Task.Factory.StartNew(() =>
                            {
                                ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, this.FindResource("SendingWait") as String);
                            });
                        }
                        else
                            dataCmdArray = Encoding.Default.GetBytes(sizeCmd);
                        // Memory selections 1 and 2 use the ReceiveString_NOR mode; any other
                        // selection uses ReceiveString.
                        if (MemoryCom.SelectedIndex == 1 || (MemoryCom.SelectedIndex == 2))
                        {
                            isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("ReceiveString_NOR", dataCmdArray, null, this.FindResource("GNSettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                        }
                        else
                        {
                            isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("ReceiveString", dataCmdArray, null, this.FindResource("GNSettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                        }
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            // Timeout is checked first, as in the ReceiveStr branch.
                            if (Tool.USBConnect.isTimeout)
                            {
                                ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Timeout, this.FindResource("TransferTimeout") as string);
                                this.Dispatcher.Invoke(DispatcherPriority.Background,
                                                                        (EnableOrDisableBtnDelegate)EnableOrDisableBtn, true);
                                return;
                            }
                            else if (Tool.USBConnect.mRecevieData != null)
                            {
                                // After the reply, the list is reloaded by calling this method
                                // recursively with LoadMemoryFile and the list query for the
                                // ticked memory. That tag falls through to the last else, whose
                                // LoadMemoryFile case passes the reply to SETFileListData.
                                if (DramRadio.IsChecked == true)
                                {

                                    USBConnectAndSendCmd("LoadMemoryFile", "&TEST,FILELIST,U,s,r\r\n", "&TEST,FILELIST,U,d,r\r\n", false);
                                    // The nested call shares isUSBFinishReceiveData and the
                                    // USBConnect state. This outer call only shows its final
                                    // message and returns after it.
                                    if (dataType.Equals("UploadFileList"))
                                    {
                                        IntPtr dialogHandle = PrinterUtility.Tool.MessageBoxManager.FindWindow(null, this.FindResource("SendingWait") as String); //获取消息对话框句柄
                                        if (dialogHandle != IntPtr.Zero)     //如果窗口存在，则关闭
                                        {
                                            IntPtr result_id;
                                            PrinterUtility.Tool.MessageBoxManager.EndDialog(dialogHandle, out result_id); //可以关闭消息框
                                        }
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, this.FindResource("UploadCompleted") as String);
                                    }
                                    else if (dataType.Equals("DeleteFileList"))
                                    {
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, this.FindResource("DeleteCompleted") as String);
                                    }
                                    return;
                                }
                                else if (FlashRadio.IsChecked == true)
                                {
                                    // Flash uses the f suffix in both queries; the rest is the
                                    // same as the DRAM case.
                                    USBConnectAndSendCmd("LoadMemoryFile", "&TEST,FILELIST,U,s,f\r\n", "&TEST,FILELIST,U,d,f\r\n", false);
                                    if (dataType.Equals("UploadFileList"))
                                    {
                                        IntPtr dialogHandle = PrinterUtility.Tool.MessageBoxManager.FindWindow(null, this.FindResource("SendingWait") as String); //获取消息对话框句柄
                                        if (dialogHandle != IntPtr.Zero)     //如果窗口存在，则关闭
                                        {
                                            IntPtr result_id;
                                            PrinterUtility.Tool.MessageBoxManager.EndDialog(dialogHandle, out result_id); //可以关闭消息框
                                        }
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, this.FindResource("UploadCompleted") as String);
                                    }
                                    else if (dataType.Equals("DeleteFileList"))
                                    {
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, this.FindResource("DeleteCompleted") as String);
                                    }
                                    return;
                                }
                                else if (NandRadio.IsChecked == true)
                                {
                                    // NAND uses the e suffix.
                                    USBConnectAndSendCmd("LoadMemoryFile", "&TEST,FILELIST,U,s,e\r\n", "&TEST,FILELIST,U,d,e\r\n", false);
                                    if (dataType.Equals("UploadFileList"))
                                    {
                                        IntPtr dialogHandle = PrinterUtility.Tool.MessageBoxManager.FindWindow(null, this.FindResource("SendingWait") as String); //获取消息对话框句柄
                                        if (dialogHandle != IntPtr.Zero)     //如果窗口存在，则关闭
                                        {
                                            IntPtr result_id;
                                            PrinterUtility.Tool.MessageBoxManager.EndDialog(dialogHandle, out result_id); //可以关闭消息框
                                        }
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, this.FindResource("UploadCompleted") as String);
                                    }
                                    else if (dataType.Equals("DeleteFileList"))
                                    {
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, this.FindResource("DeleteCompleted") as String);
                                    }
                                    return;
                                }
                                // With no memory radio ticked, the reply is dropped and nothing is
                                // reloaded.
                                return;
                            }
                        }
                    }
                    else if (dataType == "SetSNMPCommunity")
                    {
                        // The community text is encoded as UTF-8, unlike the default code page
                        // used by most branches.
                        dataCmdArray = Encoding.UTF8.GetBytes(sizeCmd);
                        isUSBFinishReceiveData = Tool.USBConnect.USBSendCMD("Set", dataCmdArray, null, this.FindResource("SettingComplete") as String, this.FindResource("SetFail") as String, isSetWifi);
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            if (Tool.USBConnect.isSettingOK)
                            {
                                // Leaves the loop on isSettingOK and falls through to the end of
                                // the method.
                                break;
                            }

                        }
                    }
                    else if (dataType == "ReadChangelog")
                    {
                        // The changelog read uses the Size mode with dataCmd, the same transport
                        // as the fallback branch, but parses the reply itself.
                        dataCmdArray = Encoding.Default.GetBytes(sizeCmd);
                        Tool.USBConnect.USBSendCMD("Size", dataCmdArray, dataCmd, null, null, isSetWifi);
                        // As in the fallback, the finish flag comes from isReceiveData after the
                        // call.
                        isUSBFinishReceiveData = Tool.USBConnect.isReceiveData;
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            if (Tool.USBConnect.isTimeout)
                            {
                                ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Timeout, this.FindResource("TransferTimeout") as string);
                                this.Dispatcher.Invoke(DispatcherPriority.Background,
                                                                        (EnableOrDisableBtnDelegate)EnableOrDisableBtn, true);
                                return;
                            }
                            if (Tool.USBConnect.mRecevieData != null)
                            {
                                // Trailing NUL, CR and LF are trimmed, and a leading FB: is
                                // removed.
                                string str = Encoding.Default.GetString(Tool.USBConnect.mRecevieData).TrimEnd('\0', '\r', '\n');
                                if (str.StartsWith("FB:"))
                                {
                                    str = str.Substring(3);
                                }
                                // Entries are comma-separated, and each is split on slashes. The
                                // first three parts form the date and the rest the version. For
                                // example, a/b/c/1.0,x/y/z/2.0/rc gives dates a/b/c and x/y/z, and
                                // versions 1.0 and 2.0/rc.
                                string[] entries = str.Split(',');
                                List<string> dateList = new List<string>();
                                List<string> versionList = new List<string>();
                                foreach (var entry in entries)
                                {
                                    string[] parts = entry.Split('/');
                                    // Entries with fewer than four parts are skipped, so the two
                                    // lists always stay the same length.
                                    if (parts.Length >= 4)
                                    {
                                        string date = parts[0] + "/" + parts[1] + "/" + parts[2];
                                        string vers = string.Join("/", parts.Skip(3));
                                        dateList.Add(date);
                                        versionList.Add(vers);
                                    }
                                }
                                Console.WriteLine(dateList);
                                Console.WriteLine(versionList);
                                // With no _Changelog window, the parsed lists are discarded.
                                // Otherwise copies made by ToList are assigned.
                                if (_Changelog != null)
                                {
                                    _Changelog.Date = dateList.ToList();
                                    _Changelog.Version = versionList.ToList();
                                }
                                return;
                            }
                        }
                    }
                    else
                    {
                        // Fallback read for the tags handled in the switch below. isCMDPass is
                        // cleared and the command is sent in Size mode with dataCmd.
                        dataCmdArray = Encoding.Default.GetBytes(sizeCmd);
                        Tool.USBConnect.isCMDPass = false;
                        Tool.USBConnect.USBSendCMD("Size", dataCmdArray, dataCmd, null, null, isSetWifi);
                        // The finish flag comes from isReceiveData after the call, not from the
                        // return value.
                        isUSBFinishReceiveData = Tool.USBConnect.isReceiveData;
                        while (!isUSBFinishReceiveData)
                        {
                            WaitUiOrSleep(10);
                            if (Tool.USBConnect.isTimeout)
                            {
                                ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Timeout, this.FindResource("TransferTimeout") as string);
                                this.Dispatcher.Invoke(DispatcherPriority.Background,
                                                                        (EnableOrDisableBtnDelegate)EnableOrDisableBtn, true);
                                return;
                            }
                            // Finishing without data counts as a failure. None or Success from
                            // LastResultType is replaced by ValidationFail, so it cannot be shown
                            // as a success.
                            if (Tool.USBConnect.isReceiveData && Tool.USBConnect.mRecevieData == null)
                            {
                                PrinterUtility.Tool.CommResultType resultType = Tool.USBConnect.LastResultType;
                                if (resultType == PrinterUtility.Tool.CommResultType.None ||
                                    resultType == PrinterUtility.Tool.CommResultType.Success)
                                {
                                    resultType = PrinterUtility.Tool.CommResultType.ValidationFail;
                                }

                                // Only the Timeout type shows the TransferTimeout text; every
                                // other type shows LoadFail.
                                ShowOperationResultOrMessageBox(resultType,
                                    resultType == PrinterUtility.Tool.CommResultType.Timeout
                                        ? this.FindResource("TransferTimeout") as string
                                        : this.FindResource("LoadFail") as string);
                                EnableOrDisableBtn(true);
                                return;
                            }
                            else if (Tool.USBConnect.mRecevieData != null)
                            {
                                Console.WriteLine("result:" + Encoding.Default.GetString(Tool.USBConnect.mRecevieData));
                                // ErrorMsg values 0 and N are checked before dispatch, and each
                                // stops the read with its own message.
                                if (Tool.USBConnect.ErrorMsg == "0")//0notexsit
                                {
                                    EnableOrDisableBtn(true);
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, this.FindResource("ErrorReading") as string);
                                    return;
                                }
                                if (Tool.USBConnect.ErrorMsg == "N")//error
                                {
                                    EnableOrDisableBtn(true);
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, this.FindResource("ModelNotSupport") as string);
                                    return;
                                }
                                // Each case hands the raw bytes to its parser and returns. An
                                // unlisted dataType reaches the return after the switch with the
                                // reply unused.
                                switch (dataType)
                                {
                                    case "PI":
                                        SetPIColumnData(Tool.USBConnect.mRecevieData);
                                        return;
                                    case "GN":
                                        SetGNColumnData(Tool.USBConnect.mRecevieData);
                                        return;
                                    case "SENSOR":
                                        SetSensorColumnData(Tool.USBConnect.mRecevieData, 0);
                                        return;
                                    case "RFM":
                                        SetRFMColumnData(Tool.USBConnect.mRecevieData);
                                        return;
                                    case "RFID":
                                        SetRFIDColumnData(Tool.USBConnect.mRecevieData);
                                        return;
                                    case "ReadRFID":
                                        SetReadRFIDColumnData(Tool.USBConnect.mRecevieData);
                                        return;
                                    case "DV":
                                        // DV needs deviceSetAndRead set beforehand to rs232,
                                        // ethernet, wifi, bluetooth or TID. Any other value leaves
                                        // the reply unused.
                                        if (deviceSetAndRead == "rs232")
                                        {
                                            SetRS232ColumnData(Tool.USBConnect.mRecevieData);
                                        }
                                        else if (deviceSetAndRead == "ethernet")
                                        {
                                            SetEhternetColumnData(Tool.USBConnect.mRecevieData);
                                        }
                                        else if (deviceSetAndRead == "wifi")
                                        {
                                            SetWifiColumnData(Tool.USBConnect.mRecevieData);
                                        }
                                        else if (deviceSetAndRead == "bluetooth")
                                        {
                                            SetBluetoothColumnData(Tool.USBConnect.mRecevieData);
                                        }
                                        else if (deviceSetAndRead == "TID")
                                        {
                                            SetTIDColumnData(Tool.USBConnect.mRecevieData);
                                        }
                                        return;
                                    case "SYS":
                                        setSysColumn(Tool.USBConnect.mRecevieData);
                                        return;
                                    case "IP":
                                        setEquiryIPWindow(Tool.USBConnect.mRecevieData);
                                        return;
                                    case "LoadMemoryFile":
                                        SETFileListData(Tool.USBConnect.mRecevieData, 0);
                                        return;
                                    case "LoadSnmpFile":
                                        SNMPStatusDisplay(Tool.USBConnect.mRecevieData);
                                        return;

                                }
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // Marks the exchange finished before reporting, so anything polling
                    // isUSBFinishReceiveData stops waiting. The trace records dataType and the
                    // path, writing NULL for a blank path.
                    isUSBFinishReceiveData = true;
                    EnableOrDisableBtn(true);
                    TraceTransportError("USB", string.Format("开启USB端口失败，dataType={0}，USBpath={1}",
                        dataType,
                        string.IsNullOrWhiteSpace(USBpath) ? "NULL" : USBpath));
                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.TransportError, this.FindResource("NotSettingUSBport") as String);
                    // closeHandle is called on both failure paths.
                    PirnterUtility.Tool.USBConnect.closeHandle();
                }
            }
            else
            {
                // No path chosen: the same message as a failed open, but isUSBFinishReceiveData is
                // not set here.
                EnableOrDisableBtn(true);
                TraceTransportError("USB", string.Format("未选择USB端口，dataType={0}，USBpath为空", dataType));
                ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.TransportError, this.FindResource("NotSettingUSBport") as String);
                PirnterUtility.Tool.USBConnect.closeHandle();
            }
        }
    }
}
