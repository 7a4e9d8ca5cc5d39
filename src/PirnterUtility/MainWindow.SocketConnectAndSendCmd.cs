/*
 * Opens a socket to the printer, sends one command and acts on the reply. The channel letter picks
 * the endpoint and the dataType string picks the command. SocketConnectAndSendCmd connects through
 * SocketConnect.SocketConnectStatus, builds the command bytes from UI controls or from the
 * caller's sizeCmd, and sends them with SocketConnect.SocketSendCmd. Most branches then poll the
 * shared static fields isReceiveData, mRecevieData, isSettingOK and UHFMsg until a reply arrives,
 * and copy the parsed result into combo boxes, text boxes or result labels. After the branch runs,
 * SocketConnect's own connectStatus is checked, the socket is disconnected and the buttons are
 * re-enabled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace PirnterUtility
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        #region 組合、設定共用 SocketConnect
        /// <summary>
        /// channel "E" means Ethernet, or the WAN endpoint when IsWAN is true, and "W" means WIFI.
        /// Any other letter leaves connectStatus at 0, so the method only reports a connect
        /// failure. dataType chooses the branch below. sizeCmd is the raw command text for the
        /// branches that send caller text. dataCmd is only forwarded in the "Size" send mode.
        /// isSetWIFI changes how the SetDevice and Test branches wait and what they do afterwards.
        /// </summary>
        private void SocketConnectAndSendCmd(string channel, string dataType, string sizeCmd = null, string dataCmd = null, bool isSetWIFI = false)
        {
            // Starts at 0 and changes only if a connect attempt runs. The switch below treats 0 as
            // failure, 1 as connected and 2 as timeout, going by the messages it shows. So an
            // unknown channel or a missing address ends in the failure case, and nothing is sent.
            int connectStatus = 0;
            // One stopwatch serves every branch that bounds its wait. A branch starts it only
            // after sending, so the elapsed time measures the wait for the reply, and those loops
            // give up at 5000 ms.
            Stopwatch sw = new Stopwatch();

            // 連線
            if (channel == "E")
            {
                // With IsWAN false the LAN address and port are used. EthernetPort is held as a
                // string and parsed here, so a non-numeric port makes Int32.Parse throw a
                // FormatException out of this method.
                if (IsWAN == false)
                {
                    // Only null is tested here. An empty EthernetIP or EthernetPort passes this
                    // check and reaches the parse and connect call, and an empty port string makes
                    // Int32.Parse throw.
                    if (EthernetIP != null && EthernetPort != null)
                    {
                        connectStatus = PirnterUtility.Tool.SocketConnect.SocketConnectStatus(EthernetIP, Int32.Parse(EthernetPort));
                    }
                    else
                    {
                        // The trace prints NULL for a blank or whitespace value, so the log shows
                        // which of the two settings is missing. connectStatus stays 0, so the
                        // switch below adds its own connect-failure trace and message after this
                        // one.
                        TraceTransportError("SOCKET", $"未设置网口参数，channel={channel}，EthernetIP={(string.IsNullOrWhiteSpace(EthernetIP) ? "NULL" : EthernetIP)}，EthernetPort={(string.IsNullOrWhiteSpace(EthernetPort) ? "NULL" : EthernetPort)}");
                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.TransportError, FindResource("NotSettingEthernet") as string);
                    }
                }
                else
                {
                    // WAN mode needs WANURL to differ from the empty string and WANPort to be
                    // non-zero. WANPort is already an int, so no parse happens here. A null WANURL
                    // is not equal to "", so it passes this test.
                    if (WANURL != "" && WANPort != 0)
                    {
                        // 外網用
                        connectStatus = PirnterUtility.Tool.SocketConnect.SocketConnectStatus(WANURL, WANPort);
                    }
                    else
                    {
                        // The trace records both WAN settings, printing NULL for a blank URL and
                        // the raw number for the port, even when that number is 0.
                        TraceTransportError("SOCKET", $"未设置外网参数，channel={channel}，WANURL={(string.IsNullOrWhiteSpace(WANURL) ? "NULL" : WANURL)}，WANPort={WANPort}");
                        // The WAN branch reuses the NotSettingEthernet resource, so the user sees
                        // the same text as for missing LAN settings.
                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.TransportError, FindResource("NotSettingEthernet") as string);

                    }
                }
            }
            else if (channel == "W")
            {
                // Only null is tested for the WIFI address. The port comes from the integer
                // WifiProtNo, so no parse is needed.
                if (WIFIIPAddress != null)
                {
                    // Same connect helper as the Ethernet path. Its integer result feeds the
                    // switch below.
                    connectStatus = PirnterUtility.Tool.SocketConnect.SocketConnectStatus(WIFIIPAddress, WifiProtNo);
                    // The connect result is written to the console only on the WIFI path. It is a
                    // diagnostic and does not affect control flow.
                    System.Console.WriteLine("wifi connect:" + connectStatus.ToString());
                }
                else
                {
                    // The WIFI path also shows the NotSettingEthernet text when no address is set,
                    // followed by the generic failure from the switch.
                    TraceTransportError("WIFI", $"未设置WIFI IP，channel={channel}，WIFIIPAddress为空");
                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.TransportError, FindResource("NotSettingEthernet") as string);
                }
            }

            // 接收和讀取
            switch (connectStatus)
            {
                // Connect failed or was never tried. The error is traced with a WIFI or SOCKET tag
                // chosen by the channel letter, the failure message is shown, and no command is
                // sent.
                case 0:
                    TraceTransportError(channel == "W" ? "WIFI" : "SOCKET", $"连线失败，channel={channel}");
                    // No disconnect is called on this path. The buttons are re-enabled only by the
                    // final call after the switch.
                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.TransportError, FindResource("ConnectEhternetFail") as string);
                    break;
                // Connected. One branch of the if-else chain builds and sends the command and
                // waits as it needs to. Then the shared status check, the disconnect and the
                // button re-enable run after the chain.
                case 1:
                    // Every branch that sends something other than binData assigns commandData
                    // before the send.
                    byte[] commandData;
                    // SetGN, SetSensor, SetRFM, SetRFID and SetSys share one pattern. A
                    // Convert...ColumntoArray helper builds the bytes from the form for this
                    // channel, SocketSendCmd sends them in "Set" mode with the SettingComplete and
                    // SetFail texts, and a bounded loop waits for the reply.
                    if (dataType == "SetGN")
                    {
                        // The helper takes the channel letter so the bytes it builds can name the
                        // interface in use.
                        commandData = ConvertGNColumntoArray(channel);
                        // In the "Set" mode the fourth and fifth arguments carry the localized
                        // success and failure texts. The null third argument is the dataCmd slot,
                        // which only the "Size" mode fills.
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("Set", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                        // The stopwatch starts after the send returns, so the 5000 ms limit counts
                        // only the wait for the reply.
                        sw.Start();
                        // Spins without sleeping. It leaves when isReceiveData turns true, when
                        // any bytes appear in mRecevieData, or once 5000 ms have passed. For
                        // example, with no reply at all the loop ends after about 5000 ms and
                        // re-enables the buttons.
                        while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                        {
                            if (PirnterUtility.Tool.SocketConnect.mRecevieData != null || sw.ElapsedMilliseconds >= 5000)
                            {
                                // The buttons are re-enabled as soon as a reply or the timeout
                                // ends the wait. They are not re-enabled if the loop ended because
                                // isReceiveData turned true.
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                        // Stopping is only tidy-up. Each call creates its own stopwatch, and each
                        // branch starts it at most once.
                        sw.Stop();
                    }
                    else if (dataType == "SetSensor")
                    {
                        // Same send-and-wait pattern as SetGN, but the command bytes come from the
                        // sensor fields.
                        commandData = ConvertSensorColumntoArray(channel);
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("Set", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                        sw.Start();
                        while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                        {
                            // Same exit rule as the GN wait: any reply bytes, or 5000 ms elapsed.
                            if (PirnterUtility.Tool.SocketConnect.mRecevieData != null || sw.ElapsedMilliseconds >= 5000)
                            {
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                        sw.Stop();
                    }
                    else if (dataType == "ReadREWINDER")
                    {
                        // ReadREWINDER sends the caller's sizeCmd unchanged in the system default
                        // encoding. It uses the "ReceiveString" mode, which takes no result texts,
                        // because this branch shows its own outcome.
                        commandData = System.Text.Encoding.Default.GetBytes(sizeCmd);
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("ReceiveString", commandData, null, null, null);
                        // This wait has no time limit. It ends only when isReceiveData turns true
                        // or reply bytes arrive. If isReceiveData turns true first, the controls
                        // are not touched here.
                        while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                        {
                            if (PirnterUtility.Tool.SocketConnect.mRecevieData != null)
                            {
                                // The reply is matched by substring. "FB:ON" selects index 0 of
                                // the rewinder combo box and enables its write button.
                                if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.SocketConnect.mRecevieData).Contains("FB:ON"))
                                {
                                    RewinderOnOffCom.SelectedIndex = 0;
                                    RewinderOnOffWriteBtn.IsEnabled = true;
                                }
                                else if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.SocketConnect.mRecevieData).Contains("FB:OFF"))
                                {
                                    RewinderOnOffCom.SelectedIndex = 1;
                                    RewinderOnOffWriteBtn.IsEnabled = true;
                                }
                                else
                                {
                                    // Any other reply is shown as LoadFail, and the combo box and
                                    // write button keep their previous state.
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, FindResource("LoadFail") as string);
                                }
                                // Runs for every reply, matched or not, before the loop is left.
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                    }
                    else if (dataType == "SetREWINDER")
                    {
                        // Maps the combo box index to the value sent: 0 gives "ON" and 1 gives
                        // "OFF". Any other index, such as -1 with nothing selected, leaves the
                        // value empty, so the command ends with an empty field, as in
                        // "&SET,Rewinder,E,\r\n".
                        string rewindSetting = "";
                        if (RewinderOnOffCom.SelectedIndex == 0)
                        {
                            rewindSetting = "ON";
                        }
                        else if (RewinderOnOffCom.SelectedIndex == 1)
                        {
                            rewindSetting = "OFF";
                        }
                        // The channel letter is repeated inside the command text. Any channel
                        // other than "W" is written as E.
                        if (channel == "W")
                        {
                            commandData = System.Text.Encoding.Default.GetBytes("&SET,Rewinder,W," + rewindSetting + "\r\n");
                        }
                        else
                        {
                            commandData = System.Text.Encoding.Default.GetBytes("&SET,Rewinder,E," + rewindSetting + "\r\n");
                        }
                        // Sent in "Set" mode with the usual success and failure texts, then the
                        // same 5000 ms bounded wait as the other set branches.
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("Set", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                        sw.Start();
                        while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                        {
                            // Leaves on any reply or after 5000 ms, whichever comes first.
                            if (PirnterUtility.Tool.SocketConnect.mRecevieData != null || sw.ElapsedMilliseconds >= 5000)
                            {
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                        sw.Stop();
                    }
                    else if (dataType == "ReadCutter")
                    {
                        // ReadCutter mirrors ReadREWINDER. The caller's sizeCmd is sent unchanged
                        // and the reply is awaited with no time limit.
                        commandData = System.Text.Encoding.Default.GetBytes(sizeCmd);
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("ReceiveString", commandData, null, null, null);
                        while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                        {
                            if (PirnterUtility.Tool.SocketConnect.mRecevieData != null)
                            {
                                // "FB:ON" selects index 0 of the cutter combo box and "FB:OFF"
                                // selects index 1. Either one enables the cutter write button.
                                if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.SocketConnect.mRecevieData).Contains("FB:ON"))
                                {
                                    CutterOnOffCom.SelectedIndex = 0;
                                    CutterOnOffWriteBtn.IsEnabled = true;
                                }
                                else if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.SocketConnect.mRecevieData).Contains("FB:OFF"))
                                {
                                    CutterOnOffCom.SelectedIndex = 1;
                                    CutterOnOffWriteBtn.IsEnabled = true;
                                }
                                else
                                {
                                    // Any reply without either marker is reported as LoadFail. The
                                    // combo box is left as it was.
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, FindResource("LoadFail") as string);
                                }
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                    }
                    else if (dataType == "SetCutter")
                    {
                        // Same index-to-text mapping as the rewinder: 0 gives ON, 1 gives OFF,
                        // anything else leaves the field empty.
                        string cutterSetting = "";
                        if (CutterOnOffCom.SelectedIndex == 0)
                        {
                            cutterSetting = "ON";
                        }
                        else if (CutterOnOffCom.SelectedIndex == 1)
                        {
                            cutterSetting = "OFF";
                        }
                        // The keyword here is the upper-case CUTTER, unlike the mixed-case
                        // Rewinder keyword above. Anything other than "W" is sent as E.
                        if (channel == "W")
                        {
                            commandData = System.Text.Encoding.Default.GetBytes("&SET,CUTTER,W," + cutterSetting + "\r\n");
                        }
                        else
                        {
                            commandData = System.Text.Encoding.Default.GetBytes("&SET,CUTTER,E," + cutterSetting + "\r\n");
                        }
                        // Sent and then awaited with the same 5000 ms limit.
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("Set", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                        sw.Start();
                        while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                        {
                            if (PirnterUtility.Tool.SocketConnect.mRecevieData != null || sw.ElapsedMilliseconds >= 5000)
                            {
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                        sw.Stop();
                    }
                    else if (dataType == "ReadGPO")
                    {
                        // ReadGPO sends a fixed query instead of sizeCmd. The reply lists each
                        // output as the text "GPO" followed by its number and comma-separated
                        // fields.
                        if (channel == "W")
                        {
                            commandData = System.Text.Encoding.Default.GetBytes("&GET,GPO,VALUE,W\r\n");
                        }
                        else
                        {
                            commandData = System.Text.Encoding.Default.GetBytes("&GET,GPO,VALUE,E\r\n");
                        }
                        // "ReceiveString" mode, so this branch reads mRecevieData itself and shows
                        // its own messages.
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("ReceiveString", commandData, null, null, null);
                        // This wait has no time limit. The first non-null reply is handled once,
                        // and then the loop is left.
                        while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                        {
                            if (PirnterUtility.Tool.SocketConnect.mRecevieData != null)
                            {
                                // A reply is parsed only if it has no "NULL", no "FB:0" and a
                                // non-zero first byte, so a reply starting with a zero byte counts
                                // as empty. "NULL" leads to GPONoExist, while "FB:0" or a leading
                                // zero byte leads to LoadFail.
                                if (!System.Text.Encoding.Default.GetString(PirnterUtility.Tool.SocketConnect.mRecevieData).Contains("NULL") && !System.Text.Encoding.Default.GetString(PirnterUtility.Tool.SocketConnect.mRecevieData).Contains("FB:0") && PirnterUtility.Tool.SocketConnect.mRecevieData[0] != 0)
                                {
                                    try
                                    {
                                        // Regex.Split on the literal "GPO" puts any text before
                                        // the first tag into element 0, which the loop skips. For
                                        // example, "x GPO1 a,1,2,3,4,b GPO2 c,5,6,7,8,d" splits
                                        // into "x ", "1 a,1,2,3,4,b " and "2 c,5,6,7,8,d".
                                        string[] gpoAry = System.Text.RegularExpressions.Regex.Split(System.Text.Encoding.Default.GetString(PirnterUtility.Tool.SocketConnect.mRecevieData), "GPO");
                                        for (int i = 1; i < gpoAry.Length; i++)
                                        {
                                            // The first character is read as the output number.
                                            // Substring(2) then drops that digit and the single
                                            // separator after it, so the layout assumes a
                                            // one-character number. For example, "3
                                            // s,100,50,0,0,c" gives inputSignal '3' and the fields
                                            // s, 100, 50, 0, 0, c.
                                            char inputSignal = gpoAry[i][0];
                                            gpoAry[i] = gpoAry[i].Substring(2);
                                            // At least six comma fields are needed. With fewer, an
                                            // IndexOutOfRangeException is thrown and the catch
                                            // below reports LoadFail, but outputs already filled
                                            // in keep their new values.
                                            string[] tmpAry = gpoAry[i].Split(',');
                                            // Outputs '1' to '7' each fill their own row of
                                            // controls. Any other character is skipped silently.
                                            if (inputSignal == '1')
                                            {
                                                // ReadGPIOParameter turns the field text into a
                                                // combo index, with mode "Y" for the signal state
                                                // and mode "N" for the condition. The four middle
                                                // fields go into the text boxes unchanged.
                                                SignalStateGPO1Com.SelectedIndex = ReadGPIOParameter("Y", tmpAry[0]);
                                                delay0GPO1Txt.Text = tmpAry[1];
                                                pulse0GPO1Txt.Text = tmpAry[2];
                                                delay1GPO1Txt.Text = tmpAry[3];
                                                pulse1GPO1Txt.Text = tmpAry[4];
                                                // The sixth field is the last one in the layout and
                                                // may still carry the reply's line ending when it is
                                                // passed to ReadGPIOParameter.
                                                ConditionGPO1Com.SelectedIndex = ReadGPIOParameter("N", tmpAry[5]);
                                            }
                                            else if (inputSignal == '2')
                                            {
                                                // Output 2 fills its own controls with the same
                                                // six-field layout as output 1.
                                                SignalStateGPO2Com.SelectedIndex = ReadGPIOParameter("Y", tmpAry[0]);
                                                delay0GPO2Txt.Text = tmpAry[1];
                                                pulse0GPO2Txt.Text = tmpAry[2];
                                                delay1GPO2Txt.Text = tmpAry[3];
                                                pulse1GPO2Txt.Text = tmpAry[4];
                                                ConditionGPO2Com.SelectedIndex = ReadGPIOParameter("N", tmpAry[5]);
                                            }
                                            else if (inputSignal == '3')
                                            {
                                                // Output 3 uses the same field order: state, delay0,
                                                // pulse0, delay1, pulse1, condition.
                                                SignalStateGPO3Com.SelectedIndex = ReadGPIOParameter("Y", tmpAry[0]);
                                                delay0GPO3Txt.Text = tmpAry[1];
                                                pulse0GPO3Txt.Text = tmpAry[2];
                                                delay1GPO3Txt.Text = tmpAry[3];
                                                pulse1GPO3Txt.Text = tmpAry[4];
                                                ConditionGPO3Com.SelectedIndex = ReadGPIOParameter("N", tmpAry[5]);
                                            }
                                            else if (inputSignal == '4')
                                            {
                                                // Output 4 follows the same layout with its own
                                                // controls.
                                                SignalStateGPO4Com.SelectedIndex = ReadGPIOParameter("Y", tmpAry[0]);
                                                delay0GPO4Txt.Text = tmpAry[1];
                                                pulse0GPO4Txt.Text = tmpAry[2];
                                                delay1GPO4Txt.Text = tmpAry[3];
                                                pulse1GPO4Txt.Text = tmpAry[4];
                                                ConditionGPO4Com.SelectedIndex = ReadGPIOParameter("N", tmpAry[5]);
                                            }
                                            else if (inputSignal == '5')
                                            {
                                                // Output 5 follows the same layout with its own
                                                // controls.
                                                SignalStateGPO5Com.SelectedIndex = ReadGPIOParameter("Y", tmpAry[0]);
                                                delay0GPO5Txt.Text = tmpAry[1];
                                                pulse0GPO5Txt.Text = tmpAry[2];
                                                delay1GPO5Txt.Text = tmpAry[3];
                                                pulse1GPO5Txt.Text = tmpAry[4];
                                                ConditionGPO5Com.SelectedIndex = ReadGPIOParameter("N", tmpAry[5]);
                                            }
                                            else if (inputSignal == '6')
                                            {
                                                // Output 6 follows the same layout with its own
                                                // controls.
                                                SignalStateGPO6Com.SelectedIndex = ReadGPIOParameter("Y", tmpAry[0]);
                                                delay0GPO6Txt.Text = tmpAry[1];
                                                pulse0GPO6Txt.Text = tmpAry[2];
                                                delay1GPO6Txt.Text = tmpAry[3];
                                                pulse1GPO6Txt.Text = tmpAry[4];
                                                ConditionGPO6Com.SelectedIndex = ReadGPIOParameter("N", tmpAry[5]);
                                            }
                                            else if (inputSignal == '7')
                                            {
                                                // Output 7 is the highest number handled here.
                                                SignalStateGPO7Com.SelectedIndex = ReadGPIOParameter("Y", tmpAry[0]);
                                                delay0GPO7Txt.Text = tmpAry[1];
                                                pulse0GPO7Txt.Text = tmpAry[2];
                                                delay1GPO7Txt.Text = tmpAry[3];
                                                pulse1GPO7Txt.Text = tmpAry[4];
                                                ConditionGPO7Com.SelectedIndex = ReadGPIOParameter("N", tmpAry[5]);
                                            }
                                        }
                                        // Reached only when every tag was parsed without an
                                        // exception. A reply that has no GPO tag at all also ends
                                        // up here and reports LoadOK.
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, FindResource("LoadOK") as string);
                                    }
                                    catch
                                    {
                                        // Any exception during splitting or indexing becomes
                                        // LoadFail. Controls filled before the failure keep their
                                        // values.
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, FindResource("LoadFail") as string);
                                    }
                                }
                                else if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.SocketConnect.mRecevieData).Contains("NULL"))
                                {
                                    // A "NULL" reply is taken to mean the outputs do not exist,
                                    // and GPONoExist is shown.
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, FindResource("GPONoExist") as string);
                                }
                                else if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.SocketConnect.mRecevieData).Contains("FB:0") || PirnterUtility.Tool.SocketConnect.mRecevieData[0] == 0)
                                {
                                    // An "FB:0" reply or an empty buffer is shown as LoadFail. A
                                    // reply with both "NULL" and "FB:0" takes the NULL message
                                    // instead.
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, FindResource("LoadFail") as string);
                                }
                                // Whatever the outcome, the first non-null reply ends the wait and
                                // re-enables the buttons.
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                    }
                    else if (dataType == "SetGPO")
                    {
                        // Each checked output is sent as its own command and awaited in turn, in
                        // order 1 to 7. Unchecked outputs are skipped. The line sent is
                        // "&SET,CMD,GPO,<channel>,<n>
                        // <state>,<delay0>,<pulse0>,<delay1>,<pulse1>,<condition>", with the text
                        // box values inserted as typed.
                        if (GPO1Checkbox.IsChecked == true)
                        {
                            if (channel == "W")
                            {
                                // SetGPIOSignalState and SetGPOCondition turn the combo indexes
                                // into command text. The space after the output number matches the
                                // separator the read side skips with Substring(2).
                                commandData = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,W,1 " + SetGPIOSignalState(SignalStateGPO1Com.SelectedIndex) + "," + delay0GPO1Txt.Text + "," + pulse0GPO1Txt.Text + "," + delay1GPO1Txt.Text + "," + pulse1GPO1Txt.Text + "," + SetGPOCondition(ConditionGPO1Com.SelectedIndex) + "\r\n");
                            }
                            else
                            {
                                commandData = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,E,1 " + SetGPIOSignalState(SignalStateGPO1Com.SelectedIndex) + "," + delay0GPO1Txt.Text + "," + pulse0GPO1Txt.Text + "," + delay1GPO1Txt.Text + "," + pulse1GPO1Txt.Text + "," + SetGPOCondition(ConditionGPO1Com.SelectedIndex) + "\r\n");
                            }
                            // Sent in "Set" mode with the usual success and failure texts.
                            PirnterUtility.Tool.SocketConnect.SocketSendCmd("Set", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                            // There is no time limit. The loop ends only when isReceiveData turns
                            // true or isSettingOK is true. Because of this, the next checked
                            // output is not sent until this one has finished.
                            while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                            {
                                if (PirnterUtility.Tool.SocketConnect.isSettingOK)
                                {
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        // Output 2 is handled the same way and only after output 1's wait has
                        // ended.
                        if (GPO2Checkbox.IsChecked == true)
                        {
                            if (channel == "W")
                            {
                                commandData = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,W,2 " + SetGPIOSignalState(SignalStateGPO2Com.SelectedIndex) + "," + delay0GPO2Txt.Text + "," + pulse0GPO2Txt.Text + "," + delay1GPO2Txt.Text + "," + pulse1GPO2Txt.Text + "," + SetGPOCondition(ConditionGPO2Com.SelectedIndex) + "\r\n");
                            }
                            else
                            {
                                commandData = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,E,2 " + SetGPIOSignalState(SignalStateGPO2Com.SelectedIndex) + "," + delay0GPO2Txt.Text + "," + pulse0GPO2Txt.Text + "," + delay1GPO2Txt.Text + "," + pulse1GPO2Txt.Text + "," + SetGPOCondition(ConditionGPO2Com.SelectedIndex) + "\r\n");
                            }
                            // Same "Set" send as for output 1.
                            PirnterUtility.Tool.SocketConnect.SocketSendCmd("Set", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                            while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                            {
                                if (PirnterUtility.Tool.SocketConnect.isSettingOK)
                                {
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        // Output 3 uses the same sequence of build, send and wait on isSettingOK.
                        if (GPO3Checkbox.IsChecked == true)
                        {
                            if (channel == "W")
                            {
                                commandData = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,W,3 " + SetGPIOSignalState(SignalStateGPO3Com.SelectedIndex) + "," + delay0GPO3Txt.Text + "," + pulse0GPO3Txt.Text + "," + delay1GPO3Txt.Text + "," + pulse1GPO3Txt.Text + "," + SetGPOCondition(ConditionGPO3Com.SelectedIndex) + "\r\n");
                            }
                            else
                            {
                                commandData = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,E,3 " + SetGPIOSignalState(SignalStateGPO3Com.SelectedIndex) + "," + delay0GPO3Txt.Text + "," + pulse0GPO3Txt.Text + "," + delay1GPO3Txt.Text + "," + pulse1GPO3Txt.Text + "," + SetGPOCondition(ConditionGPO3Com.SelectedIndex) + "\r\n");
                            }
                            PirnterUtility.Tool.SocketConnect.SocketSendCmd("Set", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                            while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                            {
                                if (PirnterUtility.Tool.SocketConnect.isSettingOK)
                                {
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        // Output 4 uses the same sequence.
                        if (GPO4Checkbox.IsChecked == true)
                        {
                            if (channel == "W")
                            {
                                commandData = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,W,4 " + SetGPIOSignalState(SignalStateGPO4Com.SelectedIndex) + "," + delay0GPO4Txt.Text + "," + pulse0GPO4Txt.Text + "," + delay1GPO4Txt.Text + "," + pulse1GPO4Txt.Text + "," + SetGPOCondition(ConditionGPO4Com.SelectedIndex) + "\r\n");
                            }
                            else
                            {
                                commandData = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,E,4 " + SetGPIOSignalState(SignalStateGPO4Com.SelectedIndex) + "," + delay0GPO4Txt.Text + "," + pulse0GPO4Txt.Text + "," + delay1GPO4Txt.Text + "," + pulse1GPO4Txt.Text + "," + SetGPOCondition(ConditionGPO4Com.SelectedIndex) + "\r\n");
                            }
                            PirnterUtility.Tool.SocketConnect.SocketSendCmd("Set", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                            while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                            {
                                if (PirnterUtility.Tool.SocketConnect.isSettingOK)
                                {
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        // Output 5 uses the same sequence.
                        if (GPO5Checkbox.IsChecked == true)
                        {
                            if (channel == "W")
                            {
                                commandData = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,W,5 " + SetGPIOSignalState(SignalStateGPO5Com.SelectedIndex) + "," + delay0GPO5Txt.Text + "," + pulse0GPO5Txt.Text + "," + delay1GPO5Txt.Text + "," + pulse1GPO5Txt.Text + "," + SetGPOCondition(ConditionGPO5Com.SelectedIndex) + "\r\n");
                            }
                            else
                            {
                                commandData = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,E,5 " + SetGPIOSignalState(SignalStateGPO5Com.SelectedIndex) + "," + delay0GPO5Txt.Text + "," + pulse0GPO5Txt.Text + "," + delay1GPO5Txt.Text + "," + pulse1GPO5Txt.Text + "," + SetGPOCondition(ConditionGPO5Com.SelectedIndex) + "\r\n");
                            }
                            PirnterUtility.Tool.SocketConnect.SocketSendCmd("Set", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                            while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                            {
                                if (PirnterUtility.Tool.SocketConnect.isSettingOK)
                                {
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        // Output 6 uses the same sequence.
                        if (GPO6Checkbox.IsChecked == true)
                        {
                            if (channel == "W")
                            {
                                commandData = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,W,6 " + SetGPIOSignalState(SignalStateGPO6Com.SelectedIndex) + "," + delay0GPO6Txt.Text + "," + pulse0GPO6Txt.Text + "," + delay1GPO6Txt.Text + "," + pulse1GPO6Txt.Text + "," + SetGPOCondition(ConditionGPO6Com.SelectedIndex) + "\r\n");
                            }
                            else
                            {
                                commandData = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,E,6 " + SetGPIOSignalState(SignalStateGPO6Com.SelectedIndex) + "," + delay0GPO6Txt.Text + "," + pulse0GPO6Txt.Text + "," + delay1GPO6Txt.Text + "," + pulse1GPO6Txt.Text + "," + SetGPOCondition(ConditionGPO6Com.SelectedIndex) + "\r\n");
                            }
                            PirnterUtility.Tool.SocketConnect.SocketSendCmd("Set", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                            while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                            {
                                if (PirnterUtility.Tool.SocketConnect.isSettingOK)
                                {
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        // Output 7 is the last output sent. When nothing is checked, no command
                        // goes out, and the socket is still closed after the chain.
                        if (GPO7Checkbox.IsChecked == true)
                        {
                            if (channel == "W")
                            {
                                commandData = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,W,7 " + SetGPIOSignalState(SignalStateGPO7Com.SelectedIndex) + "," + delay0GPO7Txt.Text + "," + pulse0GPO7Txt.Text + "," + delay1GPO7Txt.Text + "," + pulse1GPO7Txt.Text + "," + SetGPOCondition(ConditionGPO7Com.SelectedIndex) + "\r\n");
                            }
                            else
                            {
                                commandData = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPO,E,7 " + SetGPIOSignalState(SignalStateGPO7Com.SelectedIndex) + "," + delay0GPO7Txt.Text + "," + pulse0GPO7Txt.Text + "," + delay1GPO7Txt.Text + "," + pulse1GPO7Txt.Text + "," + SetGPOCondition(ConditionGPO7Com.SelectedIndex) + "\r\n");
                            }
                            PirnterUtility.Tool.SocketConnect.SocketSendCmd("Set", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                            while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                            {
                                if (PirnterUtility.Tool.SocketConnect.isSettingOK)
                                {
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                    }
                    else if (dataType == "ReadGPI")
                    {
                        // ReadGPI mirrors ReadGPO with a fixed "&GET,GPI,VALUE" query. Each GPI
                        // tag carries three fields: state, pulse and function.
                        if (channel == "W")
                        {
                            commandData = System.Text.Encoding.Default.GetBytes("&GET,GPI,VALUE,W\r\n");
                        }
                        else
                        {
                            commandData = System.Text.Encoding.Default.GetBytes("&GET,GPI,VALUE,E\r\n");
                        }
                        // This reply is awaited with no time limit, like the GPO read.
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("ReceiveString", commandData, null, null, null);
                        while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                        {
                            if (PirnterUtility.Tool.SocketConnect.mRecevieData != null)
                            {
                                // Same acceptance test as the GPO read: no "NULL", no "FB:0" and a
                                // non-zero first byte.
                                if (!System.Text.Encoding.Default.GetString(PirnterUtility.Tool.SocketConnect.mRecevieData).Contains("NULL") && !System.Text.Encoding.Default.GetString(PirnterUtility.Tool.SocketConnect.mRecevieData).Contains("FB:0") && PirnterUtility.Tool.SocketConnect.mRecevieData[0] != 0)
                                {
                                    try
                                    {
                                        // Splits on the literal "GPI". Element 0 holds any text
                                        // before the first tag and is skipped.
                                        string[] gpiAry = System.Text.RegularExpressions.Regex.Split(System.Text.Encoding.Default.GetString(PirnterUtility.Tool.SocketConnect.mRecevieData), "GPI");
                                        for (int i = 1; i < gpiAry.Length; i++)
                                        {
                                            // The same one-character number and Substring(2)
                                            // layout as the outputs. Inputs '1' to '4' are
                                            // handled, and other characters are ignored.
                                            char inputSignal = gpiAry[i][0];
                                            gpiAry[i] = gpiAry[i].Substring(2);
                                            string[] tmpAry = gpiAry[i].Split(',');
                                            if (inputSignal == '1')
                                            {
                                                SignalStateGPI1Com.SelectedIndex = ReadGPIOParameter("Y", tmpAry[0]);
                                                pulseGPI1Txt.Text = tmpAry[1];
                                                // The function field is mapped with mode "I". For
                                                // the function at index 4 or 6, the field also
                                                // carries a value after a space, which goes into the
                                                // unit text box.
                                                ConditionGPI1Com.SelectedIndex = ReadGPIOParameter("I", tmpAry[2]);
                                                // For example, a field "f 25\r\n" split on space and
                                                // CR gives "f", "25" and "\n", so the unit box shows
                                                // "25". A field without a space makes index [1]
                                                // throw, and the catch reports LoadFail.
                                                if (ConditionGPI1Com.SelectedIndex == 4 || ConditionGPI1Com.SelectedIndex == 6)
                                                {
                                                    GPI1UnitTxt.Text = tmpAry[2].Split(new char[] { ' ', '\r' })[1];
                                                }
                                            }
                                            else if (inputSignal == '2')
                                            {
                                                // Input 2 uses the same three fields and the same
                                                // unit rule.
                                                SignalStateGPI2Com.SelectedIndex = ReadGPIOParameter("Y", tmpAry[0]);
                                                pulseGPI2Txt.Text = tmpAry[1];
                                                ConditionGPI2Com.SelectedIndex = ReadGPIOParameter("I", tmpAry[2]);
                                                if (ConditionGPI2Com.SelectedIndex == 4 || ConditionGPI2Com.SelectedIndex == 6)
                                                {
                                                    GPI2UnitTxt.Text = tmpAry[2].Split(new char[] { ' ', '\r' })[1];
                                                }

                                            }
                                            else if (inputSignal == '3')
                                            {
                                                // Input 3 uses the same layout.
                                                SignalStateGPI3Com.SelectedIndex = ReadGPIOParameter("Y", tmpAry[0]);
                                                pulseGPI3Txt.Text = tmpAry[1];
                                                ConditionGPI3Com.SelectedIndex = ReadGPIOParameter("I", tmpAry[2]);
                                                if (ConditionGPI3Com.SelectedIndex == 4 || ConditionGPI3Com.SelectedIndex == 6)
                                                {
                                                    GPI3UnitTxt.Text = tmpAry[2].Split(new char[] { ' ', '\r' })[1];
                                                }
                                            }
                                            else if (inputSignal == '4')
                                            {
                                                // Input 4 is the highest input handled.
                                                SignalStateGPI4Com.SelectedIndex = ReadGPIOParameter("Y", tmpAry[0]);
                                                pulseGPI4Txt.Text = tmpAry[1];
                                                ConditionGPI4Com.SelectedIndex = ReadGPIOParameter("I", tmpAry[2]);
                                                if (ConditionGPI4Com.SelectedIndex == 4 || ConditionGPI4Com.SelectedIndex == 6)
                                                {
                                                    GPI4UnitTxt.Text = tmpAry[2].Split(new char[] { ' ', '\r' })[1];
                                                }
                                            }
                                        }
                                        // LoadOK is shown only after every tag parsed without an
                                        // exception.
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, FindResource("LoadOK") as string);
                                    }
                                    catch
                                    {
                                        // A parse failure leaves any earlier inputs already filled
                                        // in.
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, FindResource("LoadFail") as string);
                                    }
                                }
                                else if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.SocketConnect.mRecevieData).Contains("NULL"))
                                {
                                    // A "NULL" reply is taken as "inputs do not exist" and shows
                                    // GPINoExist.
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, FindResource("GPINoExist") as string);
                                }
                                else if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.SocketConnect.mRecevieData).Contains("FB:0") || PirnterUtility.Tool.SocketConnect.mRecevieData[0] == 0)
                                {
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, FindResource("LoadFail") as string);
                                }
                                // The first reply of any kind re-enables the buttons and ends the
                                // wait.
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                    }
                    else if (dataType == "SetGPI")
                    {
                        // Each checked input is sent separately, in order 1 to 4:
                        // "&SET,CMD,GPI,<channel>,<n> <state>,<pulse>,<function>". For the
                        // function at index 4 or 6, the unit text is appended straight after the
                        // function code with no separator.
                        if (GPI1Checkbox.IsChecked == true)
                        {
                            if (channel == "W")
                            {
                                // The command is first built without a unit. It is then rebuilt
                                // with the unit when the index is 4 or 6, to match the read side,
                                // where those two indexes carry a unit value.
                                commandData = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,W,1 " + SetGPIOSignalState(SignalStateGPI1Com.SelectedIndex) + "," + pulseGPI1Txt.Text + "," + SetGPIFunction(ConditionGPI1Com.SelectedIndex) + "\r\n");
                                if (ConditionGPI1Com.SelectedIndex == 4 || ConditionGPI1Com.SelectedIndex == 6)
                                {
                                    commandData = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,W,1 " + SetGPIOSignalState(SignalStateGPI1Com.SelectedIndex) + "," + pulseGPI1Txt.Text + "," + SetGPIFunction(ConditionGPI1Com.SelectedIndex) + GPI1UnitTxt.Text + "\r\n");
                                }
                            }
                            else
                            {
                                commandData = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,E,1 " + SetGPIOSignalState(SignalStateGPI1Com.SelectedIndex) + "," + pulseGPI1Txt.Text + "," + SetGPIFunction(ConditionGPI1Com.SelectedIndex) + "\r\n");
                                if (ConditionGPI1Com.SelectedIndex == 4 || ConditionGPI1Com.SelectedIndex == 6)
                                {
                                    commandData = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,E,1 " + SetGPIOSignalState(SignalStateGPI1Com.SelectedIndex) + "," + pulseGPI1Txt.Text + "," + SetGPIFunction(ConditionGPI1Com.SelectedIndex) + GPI1UnitTxt.Text + "\r\n");
                                }
                            }
                            // Sent in "Set" mode, followed by a wait with no time limit on
                            // isSettingOK or isReceiveData.
                            PirnterUtility.Tool.SocketConnect.SocketSendCmd("Set", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                            while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                            {
                                if (PirnterUtility.Tool.SocketConnect.isSettingOK)
                                {
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        // Input 2 repeats the same build, optional unit, send and wait.
                        if (GPI2Checkbox.IsChecked == true)
                        {
                            if (channel == "W")
                            {
                                commandData = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,W,2 " + SetGPIOSignalState(SignalStateGPI2Com.SelectedIndex) + "," + pulseGPI2Txt.Text + "," + SetGPIFunction(ConditionGPI2Com.SelectedIndex) + "\r\n");
                                if (ConditionGPI2Com.SelectedIndex == 4 || ConditionGPI2Com.SelectedIndex == 6)
                                {
                                    commandData = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,W,2 " + SetGPIOSignalState(SignalStateGPI2Com.SelectedIndex) + "," + pulseGPI2Txt.Text + "," + SetGPIFunction(ConditionGPI2Com.SelectedIndex) + GPI2UnitTxt.Text + "\r\n");
                                }
                            }
                            else
                            {
                                commandData = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,E,2 " + SetGPIOSignalState(SignalStateGPI2Com.SelectedIndex) + "," + pulseGPI2Txt.Text + "," + SetGPIFunction(ConditionGPI2Com.SelectedIndex) + "\r\n");
                                if (ConditionGPI2Com.SelectedIndex == 4 || ConditionGPI2Com.SelectedIndex == 6)
                                {
                                    commandData = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,E,2 " + SetGPIOSignalState(SignalStateGPI2Com.SelectedIndex) + "," + pulseGPI2Txt.Text + "," + SetGPIFunction(ConditionGPI2Com.SelectedIndex) + GPI2UnitTxt.Text + "\r\n");
                                }
                            }
                            PirnterUtility.Tool.SocketConnect.SocketSendCmd("Set", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                            while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                            {
                                if (PirnterUtility.Tool.SocketConnect.isSettingOK)
                                {
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        // Input 3 repeats the same sequence.
                        if (GPI3Checkbox.IsChecked == true)
                        {
                            if (channel == "W")
                            {
                                commandData = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,W,3 " + SetGPIOSignalState(SignalStateGPI3Com.SelectedIndex) + "," + pulseGPI3Txt.Text + "," + SetGPIFunction(ConditionGPI3Com.SelectedIndex) + "\r\n");
                                if (ConditionGPI3Com.SelectedIndex == 4 || ConditionGPI3Com.SelectedIndex == 6)
                                {
                                    commandData = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,W,3 " + SetGPIOSignalState(SignalStateGPI3Com.SelectedIndex) + "," + pulseGPI3Txt.Text + "," + SetGPIFunction(ConditionGPI3Com.SelectedIndex) + GPI3UnitTxt.Text + "\r\n");
                                }
                            }
                            else
                            {
                                commandData = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,E,3 " + SetGPIOSignalState(SignalStateGPI3Com.SelectedIndex) + "," + pulseGPI3Txt.Text + "," + SetGPIFunction(ConditionGPI3Com.SelectedIndex) + "\r\n");
                                if (ConditionGPI3Com.SelectedIndex == 4 || ConditionGPI3Com.SelectedIndex == 6)
                                {
                                    commandData = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,E,3 " + SetGPIOSignalState(SignalStateGPI3Com.SelectedIndex) + "," + pulseGPI3Txt.Text + "," + SetGPIFunction(ConditionGPI3Com.SelectedIndex) + GPI3UnitTxt.Text + "\r\n");
                                }
                            }
                            PirnterUtility.Tool.SocketConnect.SocketSendCmd("Set", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                            while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                            {
                                if (PirnterUtility.Tool.SocketConnect.isSettingOK)
                                {
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                        // Input 4 repeats the same sequence and is the last input sent.
                        if (GPI4Checkbox.IsChecked == true)
                        {
                            if (channel == "W")
                            {
                                commandData = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,W,4 " + SetGPIOSignalState(SignalStateGPI4Com.SelectedIndex) + "," + pulseGPI4Txt.Text + "," + SetGPIFunction(ConditionGPI4Com.SelectedIndex) + "\r\n");
                                if (ConditionGPI4Com.SelectedIndex == 4 || ConditionGPI4Com.SelectedIndex == 6)
                                {
                                    commandData = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,W,4 " + SetGPIOSignalState(SignalStateGPI4Com.SelectedIndex) + "," + pulseGPI4Txt.Text + "," + SetGPIFunction(ConditionGPI4Com.SelectedIndex) + GPI4UnitTxt.Text + "\r\n");
                                }
                            }
                            else
                            {
                                commandData = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,E,4 " + SetGPIOSignalState(SignalStateGPI4Com.SelectedIndex) + "," + pulseGPI4Txt.Text + "," + SetGPIFunction(ConditionGPI4Com.SelectedIndex) + "\r\n");
                                if (ConditionGPI4Com.SelectedIndex == 4 || ConditionGPI4Com.SelectedIndex == 6)
                                {
                                    commandData = System.Text.Encoding.Default.GetBytes("&SET,CMD,GPI,E,4 " + SetGPIOSignalState(SignalStateGPI4Com.SelectedIndex) + "," + pulseGPI4Txt.Text + "," + SetGPIFunction(ConditionGPI4Com.SelectedIndex) + GPI4UnitTxt.Text + "\r\n");
                                }
                            }
                            PirnterUtility.Tool.SocketConnect.SocketSendCmd("Set", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                            while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                            {
                                if (PirnterUtility.Tool.SocketConnect.isSettingOK)
                                {
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                    }
                    else if (dataType == "ReadRFIDTagType")
                    {
                        // This query separates its fields with spaces rather than commas.
                        if (channel == "W")
                        {
                            commandData = System.Text.Encoding.Default.GetBytes("&GET RFID W TagType\r\n");
                        }
                        else
                        {
                            commandData = System.Text.Encoding.Default.GetBytes("&GET RFID E TagType\r\n");
                        }
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("ReceiveString", commandData, null, null, null);
                        while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                        {
                            if (PirnterUtility.Tool.SocketConnect.mRecevieData != null)
                            {
                                // Any reply containing "FB:" sets IsRFID_Q: true if the character
                                // "1" appears anywhere in the text, false otherwise. A reply
                                // without "FB:" leaves IsRFID_Q unchanged. The ReadUHFGen2 branch
                                // later uses IsRFID_Q to choose the start-block offset.
                                if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.SocketConnect.mRecevieData).Contains("FB:"))
                                {
                                    if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.SocketConnect.mRecevieData).Contains("1"))
                                    {
                                        IsRFID_Q = true;
                                    }
                                    else
                                    {
                                        IsRFID_Q = false;
                                    }
                                }
                                // This branch does not re-enable the buttons inside its loop. That
                                // happens after the chain.
                                break;
                            }
                        }
                    }
                    else if (dataType == "SetRFM")
                    {
                        commandData = ConvertRFMColumntoArray(channel);
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("Set", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                        sw.Start();
                        while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                        {
                            if (PirnterUtility.Tool.SocketConnect.mRecevieData != null || sw.ElapsedMilliseconds >= 5000)
                            {
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                        sw.Stop();
                    }
                    else if (dataType == "SetRFID")
                    {
                        commandData = ConvertRFIDColumntoArray(channel);
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("Set", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                        sw.Start();
                        while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                        {
                            if (PirnterUtility.Tool.SocketConnect.mRecevieData != null || sw.ElapsedMilliseconds >= 5000)
                            {
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                        sw.Stop();
                    }
                    else if (dataType == "SetANTENNA")
                    {
                        // SetANTENNA sends station 1 and SetOrigin sends station 0 in the same
                        // "&RFID_ANTENNA,<channel>,<station>" command. The channel letter is
                        // inserted unchanged.
                        int Station = 1;
                        commandData = System.Text.Encoding.Default.GetBytes("&RFID_ANTENNA," + channel + "," + Station.ToString()  + "\r\n");
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("Set", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                        // Instead of polling for a reply, the thread sleeps a fixed 500 ms and
                        // then goes on to the shared status check and disconnect.
                        System.Threading.Thread.Sleep(500);
                    }
                    else if (dataType == "SetOrigin")
                    {
                        // SetOrigin differs from SetANTENNA only in sending station 0.
                        int Station = 0;
                        commandData = System.Text.Encoding.Default.GetBytes("&RFID_ANTENNA," + channel + "," + Station.ToString() + "\r\n");
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("Set", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                        System.Threading.Thread.Sleep(500);
                    }
                    else if (dataType == "SetDataUHF")
                    {
                        // Four stages run in order, each only when its checkbox is ticked: unlock,
                        // data write (optionally preceded by a PC write), lock, and an
                        // access-password write followed by a second lock. memBank is chosen once
                        // and used by both the unlock and the lock commands.
                        string memBank = "", location = "", lockStatus = "", password = "";

                        // Index 1 selects bank "U". Every other index, including no selection,
                        // selects "E".
                        if (WriteDataMemoryBankGen2Com.SelectedIndex == 1)
                        {
                            memBank = "U";
                        }
                        else
                        {
                            memBank = "E";
                        }
                        // The unlock command is "&RFID_GEN2,<channel>,<bank>,<O or
                        // U>,"<password>"". Index 1 gives O and anything else gives U.
                        if (WriteDataUnlockCheckbox.IsChecked == true)
                        {
                            if (WriteDataUnlockCom.SelectedIndex == 1)
                            {
                                location = "O";
                            }
                            else
                            {
                                location = "U";
                            }
                            if (WriteDataUnlockPwdTxt.Text != "")
                            {
                                // The unlock password is kept in lockStatus. The lock stage
                                // overwrites that variable with P or L later. An empty box sends
                                // an empty quoted password.
                                lockStatus = WriteDataUnlockPwdTxt.Text;
                            }
                            byte[] unlockCmd = System.Text.Encoding.Default.GetBytes("&RFID_GEN2," + channel + "," + memBank + "," + location + ",\"" + lockStatus + "\"\r\n");
                            // Every UHF write uses the "SetUHF" mode. Its outcome is read from
                            // isSettingOK and UHFMsg, not from mRecevieData.
                            PirnterUtility.Tool.SocketConnect.SocketSendCmd("SetUHF", unlockCmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                            // There is no time limit. The loop waits for isSettingOK before
                            // looking at UHFMsg, or leaves silently if isReceiveData turns true
                            // first.
                            while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                            {
                                if (PirnterUtility.Tool.SocketConnect.isSettingOK)
                                {
                                    // A UHFMsg containing "FB:0" counts as success. The label
                                    // shows 成功 for zh-TW or zh-CN and Success for any other
                                    // language setting.
                                    if (PirnterUtility.Tool.SocketConnect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW")
                                        {
                                            WriteDataUnlockResultTxt.Text = "成功";
                                        }
                                        else if (Resourecs == "zh-CN")
                                        {
                                            WriteDataUnlockResultTxt.Text = "成功";
                                        }
                                        else
                                        {
                                            WriteDataUnlockResultTxt.Text = "Success";
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                    else
                                    {
                                        // 已存在cmd粗體錯誤訊息
                                        if (PirnterUtility.Tool.SocketConnect.UHFMsg.Length > 3)
                                        {
                                            // Remove(0, 3) strips the first three characters. For
                                            // example, "FB:1" becomes "1". A reply of three
                                            // characters or fewer leaves the previous label text
                                            // in place.
                                            WriteDataUnlockResultTxt.Text = PirnterUtility.Tool.SocketConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                }
                            }
                        }
                        if (WriteDataCheckbox.IsChecked == true)
                        {
                            // Starts true, so the data write runs when the PC step is skipped. A
                            // failed PC write sets it to false, and the data write is then
                            // skipped.
                            bool bIsWriteOk = true;
                            // write protocol control before write
                            if (WriteProtocolCtrlCheckbox.IsChecked == true && WriteDataMemoryBankGen2Com.SelectedIndex == 0)
                            {
                                // IsSetPCOK on SocketConnect is raised only for the PC write and
                                // lowered again right after its wait.
                                PirnterUtility.Tool.SocketConnect.IsSetPCOK = true;
                                string PC_dataHEX2;
                                int PC_bit_hex_len;
                                long sum_PC_bit;
                                PC_bit_hex_len = 0;
                                PC_dataHEX2 = "";
                                // sum_PC_bit = (starting block - 2) * 4 + number of typed data
                                // characters. For example, block 2 with 24 characters gives 0*4 +
                                // 24 = 24. Convert.ToInt16 throws on an empty or non-numeric block
                                // text.
                                sum_PC_bit = (Convert.ToInt16(StartingBlockTxt.Text) - 2) * 4 + WriteDataTxt.Text.Length;
                                // Only remainders 4 and 0 modulo 8 are handled. For example, 28
                                // gives remainder 4, so PC_bit_hex_len = 3 and the text is "3C00".
                                // Any other remainder leaves PC_dataHEX2 empty.
                                if (sum_PC_bit % 8 == 4)
                                {
                                    PC_bit_hex_len = (int)sum_PC_bit / 8;
                                    PC_dataHEX2 = PC_bit_hex_len.ToString() + "C00";
                                }
                                else if (sum_PC_bit % 8 == 0)
                                {
                                    // For example, 24 gives remainder 0, 24/8 = 3, and the text is
                                    // "3400". The length is written in decimal, so a length of 10
                                    // or more makes a five-character string.
                                    PC_bit_hex_len = (int)sum_PC_bit / 8;
                                    PC_dataHEX2 = PC_bit_hex_len.ToString() + "400";
                                }
                                // The byte count is PC_dataHEX2.Length / 2, so "3400" is sent as 2
                                // bytes. An empty string sends a count of 0 and an empty quoted
                                // field. The "H,-1" and "E" fields are fixed.
                                byte[] PC_Gen2_Cmd = System.Text.Encoding.Default.GetBytes("&RFID_UHF_WRITE," + channel + ",H,-1," + (PC_dataHEX2.Length / 2).ToString() + ",E,\""+PC_dataHEX2+"\"\r\n");
                                PirnterUtility.Tool.SocketConnect.SocketSendCmd("SetUHF", PC_Gen2_Cmd, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                                // Waits with no time limit for the PC write result before the data
                                // write may start.
                                while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                                {
                                    if (PirnterUtility.Tool.SocketConnect.isSettingOK)
                                    {
                                        if (PirnterUtility.Tool.SocketConnect.UHFMsg.Contains("FB:0"))
                                        {
                                            // On success the buttons stay disabled, because the
                                            // data write still follows.
                                            bIsWriteOk = true;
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
                                            // A failed PC write shows its error, re-enables the
                                            // buttons and blocks the data write through
                                            // bIsWriteOk.
                                            bIsWriteOk = false;
                                            // 已存在cmd粗體錯誤訊息
                                            if (PirnterUtility.Tool.SocketConnect.UHFMsg.Length > 3)
                                            {
                                                WriteDataResultTxt.Text = PirnterUtility.Tool.SocketConnect.UHFMsg.Remove(0, 3);
                                            }
                                            EnableOrDisableBtn(true);
                                            break;
                                        }
                                    }
                                }
                                // Lowered whatever the PC result was.
                                PirnterUtility.Tool.SocketConnect.IsSetPCOK = false;
                            }
                            if (bIsWriteOk)
                            {
                                // ConvertSetDataUHFColumntoArray builds the data write from the
                                // form for this channel. Its result label is the same one the PC
                                // step used, so it overwrites the PC result.
                                commandData = ConvertSetDataUHFColumntoArray(channel);
                                PirnterUtility.Tool.SocketConnect.SocketSendCmd("SetUHF", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                                // Same wait as the other UHF writes: isSettingOK, then the UHFMsg
                                // check.
                                while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                                {
                                    if (PirnterUtility.Tool.SocketConnect.isSettingOK)
                                    {
                                        if (PirnterUtility.Tool.SocketConnect.UHFMsg.Contains("FB:0"))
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
                                            // 已存在cmd粗體錯誤訊息
                                            if (PirnterUtility.Tool.SocketConnect.UHFMsg.Length > 3)
                                            {
                                                WriteDataResultTxt.Text = PirnterUtility.Tool.SocketConnect.UHFMsg.Remove(0, 3);
                                            }
                                            EnableOrDisableBtn(true);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        // Lock stage. Index 1 gives "P" and anything else gives "L". It reuses the
                        // memBank chosen above.
                        if (WriteDataLockCheckbox.IsChecked == true)
                        {
                            if (WriteDataLockCom.SelectedIndex == 1)
                            {
                                lockStatus = "P";
                            }
                            else
                            {
                                lockStatus = "L";
                            }
                            // When the box is empty, password stays empty and the command carries
                            // "".
                            if (WriteDataLockPwdTxt.Text != "")
                            {
                                password = WriteDataLockPwdTxt.Text;
                            }
                            // Same "&RFID_GEN2" command shape as the unlock, with P or L in the
                            // action field.
                            byte[] lockCmmand = System.Text.Encoding.Default.GetBytes("&RFID_GEN2," + channel + "," + memBank + "," + lockStatus + ",\"" + password + "\"\r\n");
                            PirnterUtility.Tool.SocketConnect.SocketSendCmd("SetUHF", lockCmmand, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                            while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                            {
                                if (PirnterUtility.Tool.SocketConnect.isSettingOK)
                                {
                                    // The result goes to the lock label, using the same "FB:0"
                                    // test and prefix stripping.
                                    if (PirnterUtility.Tool.SocketConnect.UHFMsg.Contains("FB:0"))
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
                                        // 已存在cmd粗體錯誤訊息
                                        if (PirnterUtility.Tool.SocketConnect.UHFMsg.Length > 3)
                                        {
                                            WriteDataLockResultTxt.Text = PirnterUtility.Tool.SocketConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                }
                            }
                        }
                        // Copies the lock password into the access-password box, writes the access
                        // password, and then sends the same lock command again. The lock runs
                        // whether or not the access-password write succeeded.
                        if (WriteAccessLockCheckbox.IsChecked == true)
                        {
                            // 切成明碼
                            WriteAccessPwdTxt.Text = WriteDataLockPwdTxt.Text;
                            // The text colour is changed only after the copy.
                            // ConvertSetAccessPwdUHFColumntoArray is called after the copy, so it
                            // sees the updated box.
                            WriteAccessPwdTxt.Foreground = Brushes.White;

                            // Builds the access-password write for this channel from the current
                            // form.
                            commandData = ConvertSetAccessPwdUHFColumntoArray(channel);
                            PirnterUtility.Tool.SocketConnect.SocketSendCmd("SetUHF", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                            while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                            {
                                if (PirnterUtility.Tool.SocketConnect.isSettingOK)
                                {
                                    // The result goes to WriteAccessPwdResultTxt.
                                    if (PirnterUtility.Tool.SocketConnect.UHFMsg.Contains("FB:0"))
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
                                        // 已存在cmd粗體錯誤訊息
                                        if (PirnterUtility.Tool.SocketConnect.UHFMsg.Length > 3)
                                        {
                                            WriteAccessPwdResultTxt.Text = PirnterUtility.Tool.SocketConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                }
                            }

                            // lockStatus and password are worked out again from the same controls
                            // as the lock stage, so this lock command equals that one.
                            if (WriteDataLockCom.SelectedIndex == 1)
                            {
                                lockStatus = "P";
                            }
                            else
                            {
                                lockStatus = "L";
                            }
                            if (WriteDataLockPwdTxt.Text != "")
                            {
                                password = WriteDataLockPwdTxt.Text;
                            }
                            // The same lock command is sent a second time, now after the access
                            // password has changed.
                            byte[] lockCmmand = System.Text.Encoding.Default.GetBytes("&RFID_GEN2," + channel + "," + memBank + "," + lockStatus + ",\"" + password + "\"\r\n");
                            PirnterUtility.Tool.SocketConnect.SocketSendCmd("SetUHF", lockCmmand, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                            while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                            {
                                if (PirnterUtility.Tool.SocketConnect.isSettingOK)
                                {
                                    if (PirnterUtility.Tool.SocketConnect.UHFMsg.Contains("FB:0"))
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
                                        // Success and failure both show
                                        // WriteAccessPwdResultMessage with the Success type. Only
                                        // the label text differs.
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, FindResource("WriteAccessPwdResultMessage") as string);
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                    else
                                    {
                                        // 已存在cmd粗體錯誤訊息
                                        if (PirnterUtility.Tool.SocketConnect.UHFMsg.Length > 3)
                                        {
                                            WriteDataLockResultTxt.Text = PirnterUtility.Tool.SocketConnect.UHFMsg.Remove(0, 3);
                                        }
                                        // The failure path shows the same success-typed message
                                        // box as the success path.
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, FindResource("WriteAccessPwdResultMessage") as string);
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else if (dataType == "ReadUHFGen2")
                    {
                        // 讀 Gen2 固定為 T=Tid U=User E=Epc
                        string memBank = "";
                        // Index 1 reads bank T, index 2 reads U, and anything else reads E.
                        if (ReadDataMemoryBankCom.SelectedIndex == 1)
                        {
                            memBank = "T";
                        }
                        else if (ReadDataMemoryBankCom.SelectedIndex == 2)
                        {
                            memBank = "U";
                        }
                        else
                        {
                            memBank = "E";
                        }

                        // charNum is 0 when the box is empty. A non-numeric entry makes
                        // Int32.Parse throw.
                        int charNum = 0;
                        if (NumberOfCharactersReadTxt.Text != "")
                        {
                            charNum = Int32.Parse(NumberOfCharactersReadTxt.Text);
                        }

                        // The start block sent is the typed block minus 1 when IsRFID_Q is true
                        // and minus 2 otherwise. For example, block 3 sends 2 when IsRFID_Q is
                        // true and 1 when it is false. IsRFID_Q comes from the ReadRFIDTagType
                        // branch.
                        if (IsRFID_Q)
                        {
                            commandData = System.Text.Encoding.Default.GetBytes("&RFID_UHF_READ," + channel + "," + (Convert.ToInt16((StartingBlockReadGen2Txt.Text)) - 1) + "," + charNum + "," + memBank + "\r\n");
                        }
                        else
                        {
                            commandData = System.Text.Encoding.Default.GetBytes("&RFID_UHF_READ," + channel + "," + (Convert.ToInt16((StartingBlockReadGen2Txt.Text)) - 2) + "," + charNum + "," + memBank + "\r\n");
                        }
                        // "ReceiveString" mode, so the raw reply stays in mRecevieData for this
                        // branch.
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("ReceiveString", commandData, null, null, null);
                        while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                        {
                            if (PirnterUtility.Tool.SocketConnect.mRecevieData != null)
                            {
                                // ReadUHFGen2 does all parsing and display of the raw reply bytes.
                                // The loop then ends.
                                ReadUHFGen2(PirnterUtility.Tool.SocketConnect.mRecevieData);
                                break;
                            }
                        }
                    }
                    else if (dataType == "SetAccessPwdUHF")
                    {
                        // Three optional stages against the access-password bank "A": unlock,
                        // write a new access password, and lock. Each stage is sent and awaited
                        // before the next one starts.
                        string location = "", lockStatus = "", password = "", lockPassword = "";
                        // Index 1 gives O and anything else gives U. An empty password box sends
                        // "".
                        if (SetAccessPwdUnlockCheckbox.IsChecked == true)
                        {
                            if (SetAccessPwdUnlockCom.SelectedIndex == 1)
                            {
                                location = "O";
                            }
                            else
                            {
                                location = "U";
                            }
                            if (SetAccessPwdUnlockPwdTxt.Text != "")
                            {
                                password = SetAccessPwdUnlockPwdTxt.Text;
                            }
                            //CMD < &RFID_GEN2,W,A,U,"00000000"\r\n Unlock pwd
                            byte[] unlockCmmand = System.Text.Encoding.Default.GetBytes("&RFID_GEN2," + channel + ",A," + location + ",\"" + password + "\"\r\n");
                            // Sent in "SetUHF" mode and awaited with no time limit on isSettingOK.
                            PirnterUtility.Tool.SocketConnect.SocketSendCmd("SetUHF", unlockCmmand, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                            while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                            {
                                if (PirnterUtility.Tool.SocketConnect.isSettingOK)
                                {
                                    if (PirnterUtility.Tool.SocketConnect.UHFMsg.Contains("FB:0"))
                                    {
                                        // Both Chinese locales are tested in one condition here,
                                        // and they get the same text as in the three-way tests
                                        // elsewhere.
                                        if (Resourecs == "zh-TW" || Resourecs == "zh-CN")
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
                                        // 已存在cmd粗體錯誤訊息
                                        if (PirnterUtility.Tool.SocketConnect.UHFMsg.Length > 3)
                                        {
                                            AccessPwdUnlockResultTxt.Text = PirnterUtility.Tool.SocketConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                }
                            }
                        }
                        // ConvertSetAccessPwdUHFColumntoArray builds the access-password write
                        // from the form. Its result label is WriteAccessPwdResultTxt.
                        if (SetAccessPwdCheckbox.IsChecked == true)
                        {
                            commandData = ConvertSetAccessPwdUHFColumntoArray(channel);
                            PirnterUtility.Tool.SocketConnect.SocketSendCmd("SetUHF", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                            while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                            {
                                if (PirnterUtility.Tool.SocketConnect.isSettingOK)
                                {
                                    if (PirnterUtility.Tool.SocketConnect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW" || Resourecs == "zh-CN")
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
                                        // 已存在cmd粗體錯誤訊息
                                        if (PirnterUtility.Tool.SocketConnect.UHFMsg.Length > 3)
                                        {
                                            WriteAccessPwdResultTxt.Text = PirnterUtility.Tool.SocketConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                }
                            }
                        }
                        // Index 1 gives P and anything else gives L. The password comes from its
                        // own lock password box.
                        if (SetAccessPwdLockCheckbox.IsChecked == true)
                        {
                            if (SetAccessPwdLockCom.SelectedIndex == 1)
                            {
                                lockStatus = "P";
                            }
                            else
                            {
                                lockStatus = "L";
                            }
                            if (SetAccessPwdLockPwdTxt.Text != "")
                            {
                                lockPassword = SetAccessPwdLockPwdTxt.Text;
                            }
                            // Same "A" bank command as the unlock, with P or L as the action.
                            byte[] accessUnlockCommand = System.Text.Encoding.Default.GetBytes("&RFID_GEN2," + channel + ",A," + lockStatus + ",\"" + lockPassword + "\"\r\n");
                            PirnterUtility.Tool.SocketConnect.SocketSendCmd("SetUHF", accessUnlockCommand, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                            while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                            {
                                if (PirnterUtility.Tool.SocketConnect.isSettingOK)
                                {
                                    if (PirnterUtility.Tool.SocketConnect.UHFMsg.Contains("FB:0"))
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
                                        // 已存在cmd粗體錯誤訊息
                                        if (PirnterUtility.Tool.SocketConnect.UHFMsg.Length > 3)
                                        {
                                            AccessPwdLockResultTxt.Text = PirnterUtility.Tool.SocketConnect.UHFMsg.Remove(0, 3);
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
                        // Sends the plain read "&RFID_GEN2,<channel>,A,R". When the checkbox is
                        // ticked, it sends a variant with the quoted password instead.
                        commandData = System.Text.Encoding.Default.GetBytes("&RFID_GEN2," + channel + ",A,R\r\n");
                        if (ReadAccessPwdPwdChk.IsChecked == true)
                        {
                            commandData = System.Text.Encoding.Default.GetBytes("&RFID_GEN2," + channel + ",A,R,\"" + ReadAccessPwdPwdTxt.Text + "\"\r\n");
                        }
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("ReceiveString", commandData, null, null, null);
                        while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                        {
                            if (PirnterUtility.Tool.SocketConnect.mRecevieData != null)
                            {
                                // ReadAccessPwdUHF parses and shows the raw reply. The loop has no
                                // time limit.
                                ReadAccessPwdUHF(PirnterUtility.Tool.SocketConnect.mRecevieData);
                                break;
                            }
                        }
                    }
                    else if (dataType == "SetKillPwdUHF")
                    {
                        // Same three-stage sequence as SetAccessPwdUHF, but against bank "K" and
                        // the kill-password controls.
                        string parameter = "", lockStatus = "", password = "", lockPassword = "";
                        if (KillUnlockCheckbox.IsChecked == true)
                        {
                            // Index 1 gives O and anything else gives U.
                            if (KillUnlockCom.SelectedIndex == 1)
                            {
                                parameter = "O";
                            }
                            else
                            {
                                parameter = "U";
                            }
                            if (SetKillPwdUnlockPwdTxt.Text != "")
                            {
                                password = SetKillPwdUnlockPwdTxt.Text;
                            }
                            byte[] unlockCmmand = System.Text.Encoding.Default.GetBytes("&RFID_GEN2," + channel + ",K," + parameter + ",\"" + password + "\"\r\n");
                            PirnterUtility.Tool.SocketConnect.SocketSendCmd("SetUHF", unlockCmmand, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                            while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                            {
                                if (PirnterUtility.Tool.SocketConnect.isSettingOK)
                                {
                                    if (PirnterUtility.Tool.SocketConnect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW" || Resourecs == "zh-CN")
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
                                        // 已存在cmd粗體錯誤訊息
                                        if (PirnterUtility.Tool.SocketConnect.UHFMsg.Length > 3)
                                        {
                                            KillUnlockResultTxt.Text = PirnterUtility.Tool.SocketConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                }
                            }
                        }
                        if (WriteKillPasswordCheckbox.IsChecked == true)
                        {
                            // ConvertKillPwdUHFColumntoArray builds the kill-password write. Its
                            // result goes to WriteKillPwdResultTxt.
                            commandData = ConvertKillPwdUHFColumntoArray(channel);
                            PirnterUtility.Tool.SocketConnect.SocketSendCmd("SetUHF", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                            while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                            {
                                if (PirnterUtility.Tool.SocketConnect.isSettingOK)
                                {
                                    if (PirnterUtility.Tool.SocketConnect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW" || Resourecs == "zh-CN")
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
                                        // 已存在cmd粗體錯誤訊息
                                        if (PirnterUtility.Tool.SocketConnect.UHFMsg.Length > 3)
                                        {
                                            WriteKillPwdResultTxt.Text = PirnterUtility.Tool.SocketConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                }
                            }
                        }
                        if (KillLockCheckbox.IsChecked == true)
                        {
                            // Index 1 gives P and anything else gives L. The lock password comes
                            // from SetKillPwdLockPwdTxt.
                            if (KillLockCom.SelectedIndex == 1)
                            {
                                lockStatus = "P";
                            }
                            else
                            {
                                lockStatus = "L";
                            }
                            if (SetKillPwdLockPwdTxt.Text != "")
                            {
                                lockPassword = SetKillPwdLockPwdTxt.Text;
                            }
                            byte[] lock_unlockCmmand = System.Text.Encoding.Default.GetBytes("&RFID_GEN2," + channel + ",K," + lockStatus + ",\"" + lockPassword + "\"\r\n");
                            PirnterUtility.Tool.SocketConnect.SocketSendCmd("SetUHF", lock_unlockCmmand, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                            while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                            {
                                if (PirnterUtility.Tool.SocketConnect.isSettingOK)
                                {
                                    if (PirnterUtility.Tool.SocketConnect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW" || Resourecs == "zh-CN")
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
                                        // 已存在cmd粗體錯誤訊息
                                        if (PirnterUtility.Tool.SocketConnect.UHFMsg.Length > 3)
                                        {
                                            KillLockResultTxt.Text = PirnterUtility.Tool.SocketConnect.UHFMsg.Remove(0, 3);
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
                        // Plain "K,R" read, or a variant with the quoted password when the
                        // checkbox is ticked.
                        commandData = System.Text.Encoding.Default.GetBytes("&RFID_GEN2," + channel + ",K,R\r\n");
                        if (ReadKillPwdPwdChk.IsChecked == true)
                        {
                            commandData = System.Text.Encoding.Default.GetBytes("&RFID_GEN2," + channel + ",K,R,\"" + ReadKillPwdPwdTxt.Text + "\"\r\n");
                        }
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("ReceiveString", commandData, null, null, null);
                        while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                        {
                            if (PirnterUtility.Tool.SocketConnect.mRecevieData != null)
                            {
                                // ReadKillPwdUHF handles the raw reply.
                                ReadKillPwdUHF(PirnterUtility.Tool.SocketConnect.mRecevieData);
                                break;
                            }
                        }

                    }
                    else if (dataType == "KillTagUHF")
                    {
                        // The "K,K" action sends the typed kill password in quotes. The outcome
                        // appears in RemoveTagResultTxt.
                        commandData = System.Text.Encoding.Default.GetBytes("&RFID_GEN2," + channel + ",K,K,\"" + RemoveTagKillPwdTxt.Text + "\"\r\n");
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("SetUHF", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                        while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                        {
                            if (PirnterUtility.Tool.SocketConnect.isSettingOK)
                            {
                                if (PirnterUtility.Tool.SocketConnect.UHFMsg.Contains("FB:0"))
                                {
                                    if (Resourecs == "zh-TW" || Resourecs == "zh-CN")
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
                                    // 已存在cmd粗體錯誤訊息
                                    if (PirnterUtility.Tool.SocketConnect.UHFMsg.Length > 3)
                                    {
                                        RemoveTagResultTxt.Text = PirnterUtility.Tool.SocketConnect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                    }
                    else if (dataType == "WritePwdGJB")
                    {
                        // Up to four password changes, for A, R, S and K. Each sends the new
                        // password first and the old one second, both quoted. The command name and
                        // channel are separated by a space, not a comma.
                        if (SetWritePwdCheckbox.IsChecked == true)
                        {
                            // Starts as an empty byte array, so a channel other than "W" or "E"
                            // sends an empty command.
                            commandData = System.Text.Encoding.Default.GetBytes("");
                            if (channel == "W")
                            {
                                commandData = System.Text.Encoding.Default.GetBytes("&RFID_GJB W,A,S,\"" + NewSetWritePwdTxt.Text + "\",\"" + OldSetWritePwdTxt.Text + "\"\r\n");
                            }
                            else if (channel == "E")
                            {
                                commandData = System.Text.Encoding.Default.GetBytes("&RFID_GJB E,A,S,\"" + NewSetWritePwdTxt.Text + "\",\"" + OldSetWritePwdTxt.Text + "\"\r\n");
                            }
                            // Each change is sent and awaited before the next one starts.
                            PirnterUtility.Tool.SocketConnect.SocketSendCmd("SetUHF", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                            while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                            {
                                if (PirnterUtility.Tool.SocketConnect.isSettingOK)
                                {
                                    if (PirnterUtility.Tool.SocketConnect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW" || Resourecs == "zh-CN")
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
                                        // 已存在cmd粗體錯誤訊息
                                        if (PirnterUtility.Tool.SocketConnect.UHFMsg.Length > 3)
                                        {
                                            SetWritePwdResultTxt.Text = PirnterUtility.Tool.SocketConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                }
                            }
                        }
                        // The R password change follows the same pattern.
                        if (SetReadPwdCheckbox.IsChecked == true)
                        {
                            commandData = System.Text.Encoding.Default.GetBytes("");
                            if (channel == "W")
                            {
                                commandData = System.Text.Encoding.Default.GetBytes("&RFID_GJB W,R,S,\"" + NewSetReadPwdTxt.Text + "\",\"" + OldSetReadPwdTxt.Text + "\"\r\n");
                            }
                            else if (channel == "E")
                            {
                                commandData = System.Text.Encoding.Default.GetBytes("&RFID_GJB E,R,S,\"" + NewSetReadPwdTxt.Text + "\",\"" + OldSetReadPwdTxt.Text + "\"\r\n");
                            }
                            PirnterUtility.Tool.SocketConnect.SocketSendCmd("SetUHF", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                            while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                            {
                                if (PirnterUtility.Tool.SocketConnect.isSettingOK)
                                {
                                    if (PirnterUtility.Tool.SocketConnect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW" || Resourecs == "zh-CN")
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
                                        // 已存在cmd粗體錯誤訊息
                                        if (PirnterUtility.Tool.SocketConnect.UHFMsg.Length > 3)
                                        {
                                            SetReadPwdResultTxt.Text = PirnterUtility.Tool.SocketConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                }
                            }
                        }
                        // The S password change follows the same pattern.
                        if (SetStatusPwdCheckbox.IsChecked == true)
                        {
                            commandData = System.Text.Encoding.Default.GetBytes("");
                            if (channel == "W")
                            {
                                commandData = System.Text.Encoding.Default.GetBytes("&RFID_GJB W,S,S,\"" + NewSetStatusPwdTxt.Text + "\",\"" + OldSetStatusPwdTxt.Text + "\"\r\n");
                            }
                            else if (channel == "E")
                            {
                                commandData = System.Text.Encoding.Default.GetBytes("&RFID_GJB E,S,S,\"" + NewSetStatusPwdTxt.Text + "\",\"" + OldSetStatusPwdTxt.Text + "\"\r\n");
                            }
                            PirnterUtility.Tool.SocketConnect.SocketSendCmd("SetUHF", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                            while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                            {
                                if (PirnterUtility.Tool.SocketConnect.isSettingOK)
                                {
                                    if (PirnterUtility.Tool.SocketConnect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW" || Resourecs == "zh-CN")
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
                                        // 已存在cmd粗體錯誤訊息
                                        if (PirnterUtility.Tool.SocketConnect.UHFMsg.Length > 3)
                                        {
                                            SetStatusPwdResultTxt.Text = PirnterUtility.Tool.SocketConnect.UHFMsg.Remove(0, 3);
                                        }
                                        EnableOrDisableBtn(true);
                                        break;
                                    }
                                }
                            }
                        }
                        // The K password change follows the same pattern.
                        if (SetRemovePwdCheckbox.IsChecked == true)
                        {
                            commandData = System.Text.Encoding.Default.GetBytes("");
                            if (channel == "W")
                            {
                                commandData = System.Text.Encoding.Default.GetBytes("&RFID_GJB W,K,S,\"" + NewSetRemovePwdTxt.Text + "\",\"" + OldSetRemovePwdTxt.Text + "\"\r\n");
                            }
                            else if (channel == "E")
                            {
                                commandData = System.Text.Encoding.Default.GetBytes("&RFID_GJB E,K,S,\"" + NewSetRemovePwdTxt.Text + "\",\"" + OldSetRemovePwdTxt.Text + "\"\r\n");
                            }
                            PirnterUtility.Tool.SocketConnect.SocketSendCmd("SetUHF", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                            while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                            {
                                if (PirnterUtility.Tool.SocketConnect.isSettingOK)
                                {
                                    if (PirnterUtility.Tool.SocketConnect.UHFMsg.Contains("FB:0"))
                                    {
                                        if (Resourecs == "zh-TW" || Resourecs == "zh-CN")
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
                                        // 已存在cmd粗體錯誤訊息
                                        if (PirnterUtility.Tool.SocketConnect.UHFMsg.Length > 3)
                                        {
                                            SetRemovePwdResultTxt.Text = PirnterUtility.Tool.SocketConnect.UHFMsg.Remove(0, 3);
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
                        string memBank = "", status = "";
                        // Index 0 to 4 maps to E, U, 2, 3 and F. Any other index, including no
                        // selection, gives T.
                        if (StatusMemoryBankCom.SelectedIndex == 0)
                        {
                            memBank = "E";
                        }
                        else if (StatusMemoryBankCom.SelectedIndex == 1)
                        {
                            memBank = "U";
                        }
                        else if (StatusMemoryBankCom.SelectedIndex == 2)
                        {
                            memBank = "2";
                        }
                        else if (StatusMemoryBankCom.SelectedIndex == 3)
                        {
                            memBank = "3";
                        }
                        else if (StatusMemoryBankCom.SelectedIndex == 4)
                        {
                            memBank = "F";
                        }
                        else
                        {
                            memBank = "T";
                        }
                        // The status letter is chosen by comparing the displayed text with
                        // localized resource strings, so the match depends on the loaded language.
                        // Unmatched text gives D.
                        if (StatusCom.Text == FindResource("ReadWrite") as string)
                        {
                            status = "A";
                        }
                        else if (StatusCom.Text == FindResource("ReadNotWrite") as string)
                        {
                            status = "B";
                        }
                        else if (StatusCom.Text == FindResource("NotReadWrite") as string)
                        {
                            status = "C";
                        }
                        else
                        {
                            status = "D";
                        }
                        commandData = System.Text.Encoding.Default.GetBytes("");
                        // Two separate ifs. Any other channel keeps the empty byte array.
                        if (channel == "W")
                        {
                            commandData = System.Text.Encoding.Default.GetBytes("&RFID_GJB_SET_STATUS W," + memBank + "," + status + ",\"" + StatusPwdGJBTxt.Text + "\"\r\n");
                        }
                        if (channel == "E")
                        {
                            commandData = System.Text.Encoding.Default.GetBytes("&RFID_GJB_SET_STATUS E," + memBank + "," + status + ",\"" + StatusPwdGJBTxt.Text + "\"\r\n");
                        }
                        // Sent in "SetUHF" mode. The wait tests isSettingOK explicitly for true,
                        // which behaves the same as the other loops.
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("SetUHF", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                        while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                        {
                            if (PirnterUtility.Tool.SocketConnect.isSettingOK == true)
                            {
                                if (PirnterUtility.Tool.SocketConnect.UHFMsg.Contains("FB:0"))
                                {
                                    if (Resourecs == "zh-TW" || Resourecs == "zh-CN")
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
                                    // 已存在cmd粗體錯誤訊息
                                    if (PirnterUtility.Tool.SocketConnect.UHFMsg.Length > 3)
                                    {
                                        StatusGJBResultTxt.Text = PirnterUtility.Tool.SocketConnect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                    }
                    else if (dataType == "WriteGJB")
                    {
                        string memBank = "";
                        // Index 0 to 2 maps to E, U and 2. Anything else gives 3.
                        if (WriteDataMemoryBankCom.SelectedIndex == 0)
                        {
                            memBank = "E";
                        }
                        else if (WriteDataMemoryBankCom.SelectedIndex == 1)
                        {
                            memBank = "U";
                        }
                        else if (WriteDataMemoryBankCom.SelectedIndex == 2)
                        {
                            memBank = "2";
                        }
                        else
                        {
                            memBank = "3";
                        }
                        commandData = System.Text.Encoding.Default.GetBytes("");
                        if (channel == "W")
                        {
                            // The length field is the hex text length divided by two. For example,
                            // "A1B2C3D4" has 8 characters and sends 4, and 7 characters would send
                            // 3 because of integer division.
                            commandData = System.Text.Encoding.Default.GetBytes("&RFID_UHF_GJB_WRITE W,H," + StartingBlockGJBTxt.Text + "," + (WriteDataGJBTxt.Text.Length / 2) + "," + memBank + ",\"" + WriteDataGJBTxt.Text + "\",\"" + WritePwdGJBTxt.Text + "\"\r\n");
                        }
                        if (channel == "E")
                        {
                            commandData = System.Text.Encoding.Default.GetBytes("&RFID_UHF_GJB_WRITE E,H," + StartingBlockGJBTxt.Text + "," + (WriteDataGJBTxt.Text.Length / 2) + "," + memBank + ",\"" + WriteDataGJBTxt.Text + "\",\"" + WritePwdGJBTxt.Text + "\"\r\n");
                        }
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("SetUHF", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                        while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                        {
                            if (PirnterUtility.Tool.SocketConnect.isSettingOK == true)
                            {
                                if (PirnterUtility.Tool.SocketConnect.UHFMsg.Contains("FB:0"))
                                {
                                    if (Resourecs == "zh-TW" || Resourecs == "zh-CN")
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
                                    // 已存在cmd粗體錯誤訊息
                                    if (PirnterUtility.Tool.SocketConnect.UHFMsg.Length > 3)
                                    {
                                        WriteDataGJBResultTxt.Text = PirnterUtility.Tool.SocketConnect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                    }
                    else if (dataType == "ReadGJB")
                    {
                        string memBank = "";
                        commandData = System.Text.Encoding.Default.GetBytes("");
                        // Index 0 to 3 maps to E, T, U and 2. Anything else gives 3.
                        if (ReadDataMemoryBankGJBCom.SelectedIndex == 0)
                        {
                            memBank = "E";
                        }
                        else if (ReadDataMemoryBankGJBCom.SelectedIndex == 1)
                        {
                            memBank = "T";
                        }
                        else if (ReadDataMemoryBankGJBCom.SelectedIndex == 2)
                        {
                            memBank = "U";
                        }
                        else if (ReadDataMemoryBankGJBCom.SelectedIndex == 3)
                        {
                            memBank = "2";
                        }
                        else
                        {
                            memBank = "3";
                        }
                        commandData = System.Text.Encoding.Default.GetBytes("");
                        if (channel == "W")
                        {
                            // Start block and character count are sent exactly as typed, followed
                            // by the quoted read password.
                            commandData = System.Text.Encoding.Default.GetBytes("&RFID_UHF_GJB_READ W," + ReadStartingBlockGJBTxt.Text + "," + NumberOfCharactersReadGJBTxt.Text + "," + memBank + ",\"" + ReadPwdGJBTxt.Text + "\"\r\n");
                        }
                        if (channel == "E")
                        {
                            commandData = System.Text.Encoding.Default.GetBytes("&RFID_UHF_GJB_READ E," + ReadStartingBlockGJBTxt.Text + "," + NumberOfCharactersReadGJBTxt.Text + "," + memBank + ",\"" + ReadPwdGJBTxt.Text + "\"\r\n");
                        }
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("ReceiveString", commandData, null, null, null);
                        while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                        {
                            if (PirnterUtility.Tool.SocketConnect.mRecevieData != null)
                            {
                                // ReadUHFGJB parses the raw reply.
                                ReadUHFGJB(PirnterUtility.Tool.SocketConnect.mRecevieData);
                                break;
                            }
                        }
                    }
                    else if (dataType == "KillTagGJB")
                    {
                        commandData = System.Text.Encoding.Default.GetBytes("");
                        if (channel == "W")
                        {
                            // Kill command for this tag type, with the quoted kill password.
                            commandData = System.Text.Encoding.Default.GetBytes("&RFID_GJB W,K,K,\"" + KillPwdGJBTxt.Text + "\"\r\n");
                        }
                        if (channel == "E")
                        {
                            commandData = System.Text.Encoding.Default.GetBytes("&RFID_GJB E,K,K,\"" + KillPwdGJBTxt.Text + "\"\r\n");
                        }
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("SetUHF", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                        while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                        {
                            if (PirnterUtility.Tool.SocketConnect.isSettingOK == true)
                            {
                                if (PirnterUtility.Tool.SocketConnect.UHFMsg.Contains("FB:0"))
                                {
                                    if (Resourecs == "zh-TW" || Resourecs == "zh-CN")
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
                                    // 已存在cmd粗體錯誤訊息
                                    if (PirnterUtility.Tool.SocketConnect.UHFMsg.Length > 3)
                                    {
                                        KillResultGJBTxt.Text = PirnterUtility.Tool.SocketConnect.UHFMsg.Remove(0, 3);
                                    }
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                        }
                    }
                    else if (dataType == "SetRFIDModuleBrand")
                    {
                        // The brand number sent is the combo index plus one, so the first entry
                        // sends 1. With nothing selected (-1), 0 is sent.
                        int brandIdx = ModuleBrandCom.SelectedIndex + 1;
                        commandData = System.Text.Encoding.Default.GetBytes("&TEST,RFID,MODULE,BRAND," + channel + "," + brandIdx.ToString() + "\r\n");
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("Set", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                        sw.Start();
                        while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                        {
                            if (PirnterUtility.Tool.SocketConnect.mRecevieData != null || sw.ElapsedMilliseconds >= 5000)
                            {
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                        sw.Stop();
                    }
                    else if (dataType == "SetWifiModuleBrand")
                    {
                        // The WIFI module brand index is sent as is, without the +1 used for the
                        // RFID module. The command is preceded by ten CR LF pairs.
                        int brandIdx = WifiModuleBrandCom.SelectedIndex;
                        commandData = System.Text.Encoding.Default.GetBytes("\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n" + "&WIFI_MODULE," + channel + "," + brandIdx.ToString() + "\r\n");
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("Set", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                        sw.Start();
                        while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                        {
                            if (PirnterUtility.Tool.SocketConnect.mRecevieData != null || sw.ElapsedMilliseconds >= 5000)
                            {
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                        sw.Stop();
                    }
                    else if (dataType == "SetWifiFreq")
                    {
                        // The frequency index is written as is (0, 1 or 2). The ReadWifiFreq
                        // branch maps the replies FB:1 to FB:3 to indexes 0 to 2.
                        int wifiFreq = WifiFreqCom.SelectedIndex;
                        commandData = System.Text.Encoding.Default.GetBytes("&SET,WIFI,BAND," + channel + "," + wifiFreq.ToString() + "\r\n");
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("Set", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                        sw.Start();
                        while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                        {
                            if (PirnterUtility.Tool.SocketConnect.mRecevieData != null || sw.ElapsedMilliseconds >= 5000)
                            {
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                        sw.Stop();
                    }
                    else if (dataType == "ReadWifiFreq")
                    {
                        commandData = System.Text.Encoding.Default.GetBytes(sizeCmd);
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("ReceiveString", commandData, null, null, null);
                        while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                        {
                            if (PirnterUtility.Tool.SocketConnect.mRecevieData != null)
                            {
                                // Checked in the order FB:1, FB:2, FB:3. Any match selects the
                                // matching index and enables the write button. Anything else shows
                                // LoadFail.
                                if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.SocketConnect.mRecevieData).Contains("FB:1"))
                                {
                                    WifiFreqCom.SelectedIndex = 0;
                                    WifiFreqWriteBtn.IsEnabled = true;
                                }
                                else if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.SocketConnect.mRecevieData).Contains("FB:2"))
                                {
                                    WifiFreqCom.SelectedIndex = 1;
                                    WifiFreqWriteBtn.IsEnabled = true;
                                }
                                else if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.SocketConnect.mRecevieData).Contains("FB:3"))
                                {
                                    WifiFreqCom.SelectedIndex = 2;
                                    WifiFreqWriteBtn.IsEnabled = true;
                                }
                                else
                                {
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, FindResource("LoadFail") as string);
                                }
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                    }
                    else if (dataType == "SetSys")
                    {
                        // ConvertSYSColumntoArray builds the system settings from the form. The
                        // usual 5000 ms wait follows.
                        commandData = ConvertSYSColumntoArray(channel);
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("Set", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                        sw.Start();
                        while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                        {
                            if (PirnterUtility.Tool.SocketConnect.mRecevieData != null || sw.ElapsedMilliseconds >= 5000)
                            {
                                EnableOrDisableBtn(true);
                                break;
                            }
                        }
                        sw.Stop();
                    }
                    else if (dataType == "SetDevice")
                    {
                        commandData = ConvertDeviceColumntoArray(channel);
                        // The send result is kept, because the follow-up below acts only when it
                        // is false.
                        bool isSendGNOK = PirnterUtility.Tool.SocketConnect.SocketSendCmd("Set", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);

                        // 解決韌體更新阻斷GN值
                        if (isSetWIFI)
                        {
                            // For a WIFI setting the thread sleeps a fixed 4500 ms instead of
                            // polling for a reply.
                            System.Threading.Thread.Sleep(4500);
                        }
                        else
                        {
                            // Other device settings use the usual 5000 ms bounded wait.
                            sw.Start();
                            while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                            {
                                if (PirnterUtility.Tool.SocketConnect.mRecevieData != null || sw.ElapsedMilliseconds >= 5000)
                                {
                                    EnableOrDisableBtn(true);
                                    break;
                                }
                            }
                            sw.Stop();
                        }

                        // wifi出現逾時才進入
                        if (!isSendGNOK)
                        {
                            // The non-short-circuit & gives the same truth value as && here. An
                            // accepted WIFI setting sent over Ethernet starts the timer, disables
                            // the buttons and opens an AlernDialog through widowInitial.
                            if (PirnterUtility.Tool.SocketConnect.isSettingOK & isSetWIFI & channel == "E")
                            {
                                startTimer();
                                EnableOrDisableBtn(false);
                                AlernDialog alernDialog = new AlernDialog();
                                widowInitial(alernDialog);
                            }
                            else if (PirnterUtility.Tool.SocketConnect.isSettingOK && isSetWIFI == false)
                            {
                                // An accepted non-WIFI setting just re-enables the buttons.
                                EnableOrDisableBtn(true);
                            }
                            else if (isSetWIFI == true && channel == "W")
                            {
                                // A WIFI setting sent over the WIFI channel shows WIFISetChange
                                // whether or not isSettingOK is set. Other combinations show
                                // nothing.
                                ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, FindResource("WIFISetChange") as string);
                            }
                        }
                    }
                    else if (dataType == "CALIBRATE")
                    {
                        // CALIBRATE, UNCALIBRATE and AUTODETECT send sizeCmd in a mode of the same
                        // name, and this method does not wait for a reply in them.
                        commandData = System.Text.Encoding.Default.GetBytes(sizeCmd);
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("CALIBRATE", commandData, null, null, null);
                    }
                    else if (dataType == "UNCALIBRATE")
                    {
                        commandData = System.Text.Encoding.Default.GetBytes(sizeCmd);
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("UNCALIBRATE", commandData, null, null, null);
                    }
                    else if (dataType == "AUTODETECT")
                    {
                        commandData = System.Text.Encoding.Default.GetBytes(sizeCmd);
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("AUTODETECT", commandData, null, null, null);
                    }
                    else if (dataType == "SensorADC")
                    {
                        // Up to three attempts. Each clears mRecevieData, resends sizeCmd and
                        // polls for 1500 ms, and only a reply accepted by IsValidSensorADCResponse
                        // counts. Worst case: 3 × (1500 + 150) ms, about 4950 ms.
                        bool isSuccess = false;
                        byte[] lastData = null;
                        // The fields are cleared before the first attempt, so stale values are not
                        // shown while waiting.
                        ClearSensorADCFields();

                        // 感光值讀取偶發回空，改為短重試再判定結果
                        for (int attempt = 1; attempt <= 3; attempt++)
                        {
                            // Clearing the shared buffer before each send means a reply left from
                            // an earlier attempt is not tested again.
                            PirnterUtility.Tool.SocketConnect.mRecevieData = null;
                            commandData = System.Text.Encoding.Default.GetBytes(sizeCmd);
                            PirnterUtility.Tool.SocketConnect.SocketSendCmd("ReceiveString", commandData, null, null, null);

                            // 等待回應時允許重新整理 UI，避免 UI 執行緒阻塞造成看起來閃退
                            Stopwatch swRetry = new Stopwatch();
                            swRetry.Start();
                            while (swRetry.ElapsedMilliseconds < 1500)
                            {
                                // WaitUiOrSleep(10) runs between checks. An invalid reply is kept
                                // in lastData, and polling goes on until the 1500 ms are up in
                                // case a valid one replaces it.
                                WaitUiOrSleep(10);

                                if (PirnterUtility.Tool.SocketConnect.mRecevieData != null)
                                {
                                    lastData = PirnterUtility.Tool.SocketConnect.mRecevieData;
                                    if (IsValidSensorADCResponse(lastData))
                                    {
                                        // A valid reply fills the fields, and both loops end.
                                        SetSensorADCColumnData(lastData);
                                        isSuccess = true;
                                        break;
                                    }
                                }
                            }
                            swRetry.Stop();

                            if (isSuccess)
                            {
                                break;
                            }

                            // A 150 ms pause follows each failed attempt, including the third.
                            WaitUiOrSleep(150);
                        }

                        if (!isSuccess)
                        {
                            ClearSensorADCFields();
                            string timeoutMessage = FindResource("TransferTimeout") as string;
                            if (lastData != null)
                            {
                                // The last reply, with NUL characters removed and trimmed,
                                // replaces the TransferTimeout text so the printer's own answer is
                                // shown. An empty result keeps the timeout text.
                                string parsedMessage = System.Text.Encoding.Default.GetString(lastData).Replace("\0", "").Trim();
                                if (!string.IsNullOrEmpty(parsedMessage))
                                {
                                    timeoutMessage = parsedMessage;
                                }
                            }

                            ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Timeout, timeoutMessage);
                            // The buttons are re-enabled through the Dispatcher at Background
                            // priority.
                            this.Dispatcher.Invoke(DispatcherPriority.Background, new EnableOrDisableBtnDelegate(EnableOrDisableBtn), true);
                        }
                    }
                    else if (dataType == "Default")
                    {
                        // The command is encoded according to CommandEncodeingCom. Index 0 or any
                        // unlisted index uses UTF-8, index 2 big5, index 3 gb2312, and indexes 1
                        // and 4 numeric code pages.
                        commandData = System.Text.Encoding.UTF8.GetBytes(sizeCmd);
                        if (CommandEncodeingCom.SelectedIndex == 1)
                        {
                            commandData = System.Text.Encoding.GetEncoding(860).GetBytes(sizeCmd);
                        }
                        else if (CommandEncodeingCom.SelectedIndex == 2)
                        {
                            commandData = System.Text.Encoding.GetEncoding("big5").GetBytes(sizeCmd);
                        }
                        else if (CommandEncodeingCom.SelectedIndex == 3)
                        {
                            commandData = System.Text.Encoding.GetEncoding("gb2312").GetBytes(sizeCmd);
                        }
                        else if (CommandEncodeingCom.SelectedIndex == 4)
                        {
                            commandData = System.Text.Encoding.GetEncoding(863).GetBytes(sizeCmd);
                        }
                        // Text containing GAPADCFILEALL is sent with CalibrateSensordata as the
                        // success text.
                        if (sizeCmd.Contains("GAPADCFILEALL"))// 校正格式指令發送
                        {
                            PirnterUtility.Tool.SocketConnect.SocketSendCmd("Default", commandData, null, FindResource("CalibrateSensordata") as string, null);
                        }
                        else if (sizeCmd.Contains("&DEFAULT,w"))
                        {
                            PirnterUtility.Tool.SocketConnect.SocketSendCmd("Default", commandData, null, null, null);
                            WifiDefaultTimer wifiDefault = new WifiDefaultTimer();
                            widowInitial(wifiDefault);
                        }
                        else
                        {
                            PirnterUtility.Tool.SocketConnect.SocketSendCmd("Default", commandData, null, null, null);
                        }
                    }
                    else if (dataType == "Test")
                    {
                        // isOldModule is raised before the send and cleared after the loop.
                        // countTimer and timeoutSetting are raised to 30 on the WIFI path and set
                        // back to 7 at the end.
                        PirnterUtility.Tool.SocketConnect.isOldModule = true;
                        commandData = System.Text.Encoding.Default.GetBytes(sizeCmd);
                        // The loop below runs only when this send returns false.
                        bool isReadyDownloadBas = PirnterUtility.Tool.SocketConnect.SocketSendCmd("Set", commandData, null, FindResource("ModuleCheckSuccess") as string, FindResource("ModuleCheckFail") as string);

                        // 解決模組測試可能出現時間耍太大導致錯誤，出現錯誤就是需要更新所以runTimeError1可作為開啟更新依據
                        while (!isReadyDownloadBas)
                        {
                            // The loop has no time limit. An accepted check with isSetWIFI and
                            // isOldModule still set starts a 30-second timer, disables the
                            // buttons, opens a WifiDefaultTimer window and shows
                            // GNSettingComplete.
                            if (PirnterUtility.Tool.SocketConnect.isSettingOK & isSetWIFI & PirnterUtility.Tool.SocketConnect.isOldModule)
                            {
                                countTimer = 30;
                                timeoutSetting = 30;
                                startTimer();
                                EnableOrDisableBtn(false);
                                WifiDefaultTimer wifiDefault = new WifiDefaultTimer();
                                widowInitial(wifiDefault);
                                ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, FindResource("GNSettingComplete") as string);
                                break;
                            }
                            else if (PirnterUtility.Tool.SocketConnect.isSettingOK && isSetWIFI == false && PirnterUtility.Tool.SocketConnect.isOldModule)
                            {
                                // An accepted check without WIFI shows both success messages and
                                // re-enables the buttons.
                                Console.WriteLine("藍芽需要更新");
                                ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, FindResource("ModuleCheckSuccess") as string);
                                ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, FindResource("GNSettingComplete") as string);
                                // 只有藍牙也要解鎖，因為失敗會Timeout==0 解鎖
                                EnableOrDisableBtn(true);
                                break;
                            }
                            else if (PirnterUtility.Tool.SocketConnect.isOldModule == false)
                            {
                                Console.WriteLine("不需要更新");
                                // If isOldModule has been cleared, ModuleCheckFail is shown and
                                // the loop ends.
                                ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, FindResource("ModuleCheckFail") as string);
                                break;
                            }
                        }
                        // Cleared on every path that leaves the loop, so the next call starts with
                        // it false unless it sets the flag again.
                        PirnterUtility.Tool.SocketConnect.isOldModule = false;
                        // 改回測試的countTimer = 7;
                        countTimer = 7;
                        timeoutSetting = 7;
                    }
                    else if (dataType == "File")
                    {
                        // Sends the binData field rather than sizeCmd. Calibration files are
                        // recognised by GAPADCFILEALL in their text.
                        if (System.Text.Encoding.Default.GetString(binData).Contains("GAPADCFILEALL"))
                        {
                            PirnterUtility.Tool.SocketConnect.SocketSendCmd("Default", binData, null, FindResource("CalibrateSensordata") as string, null);
                        }
                        else
                        {
                            PirnterUtility.Tool.SocketConnect.SocketSendCmd("Default", binData, null, null, null);
                        }
                    }
                    else if (dataType.Contains("ReceiveStr"))
                    {
                        // Every dataType containing "ReceiveStr" lands here, and the exact name
                        // then picks the handler. A name that contains it but matches none of them
                        // only ends the wait.
                        commandData = System.Text.Encoding.Default.GetBytes(sizeCmd);
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("ReceiveString", commandData, null, null, null);
                        while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                        {
                            if (PirnterUtility.Tool.SocketConnect.mRecevieData != null)
                            {
                                if (dataType.Equals("ReceiveString"))
                                {
                                    // Plain ReceiveString picks the MAC window from the command
                                    // text: ETH_MAC, then WIFI_MAC, and otherwise the BT window.
                                    if (sizeCmd.Contains("ETH_MAC"))
                                    {
                                        setEquiryETHMacWindow(PirnterUtility.Tool.SocketConnect.mRecevieData);
                                    }
                                    else if (sizeCmd.Contains("WIFI_MAC"))
                                    {
                                        setEquiryWifiMacWindow(PirnterUtility.Tool.SocketConnect.mRecevieData);
                                    }
                                    else
                                    {
                                        setEquiryBTMacWindow(PirnterUtility.Tool.SocketConnect.mRecevieData);
                                    }
                                }
                                else if (dataType.Equals("ReceiveStrAuto"))
                                {
                                    // The decoded reply text goes to queryBASResutl.
                                    queryBASResutl(System.Text.Encoding.Default.GetString(PirnterUtility.Tool.SocketConnect.mRecevieData));
                                }
                                else if (dataType.Equals("ReceiveStrMS"))
                                {
                                    // Any "OK" in the reply counts as success for mass storage.
                                    // The same rule applies to format below.
                                    if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.SocketConnect.mRecevieData).Contains("OK"))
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
                                    if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.SocketConnect.mRecevieData).Contains("OK"))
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
                                    // The whole decoded reply is passed to setDiskInfo as one
                                    // string.
                                    string line = System.Text.Encoding.Default.GetString(PirnterUtility.Tool.SocketConnect.mRecevieData);
                                    setDiskInfo(line);
                                }
                                else if (dataType.Equals("ReceiveStrBTName"))
                                {
                                    BTNameCompare(PirnterUtility.Tool.SocketConnect.mRecevieData);
                                }
                                else if (dataType.Equals("ReceiveStrBuzz"))
                                {
                                    // A reply containing "1" counts as OK. A command containing
                                    // "3" is treated as the buzzer-on command when choosing the
                                    // message.
                                    if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.SocketConnect.mRecevieData).Contains("1"))
                                    {
                                        if (sizeCmd.Contains("3"))
                                        {
                                            buzzResult(true, FindResource("BuzzerOnOK") as string);

                                        }
                                        else
                                        {
                                            buzzResult(true, FindResource("BuzzerOffOK") as string);
                                        }
                                    }
                                    else
                                    {
                                        if (sizeCmd.Contains("3"))
                                        {
                                            buzzResult(false, FindResource("BuzzerOnFail") as string);

                                        }
                                        else
                                        {
                                            buzzResult(false, FindResource("BuzzerOffFail") as string);
                                        }
                                    }
                                }
                                // Every handled reply ends the wait here.
                                break;
                            }
                        }
                    }
                    else if (dataType.Contains("APTest"))
                    {
                        commandData = System.Text.Encoding.Default.GetBytes(sizeCmd);
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("APTest", commandData, null, null, null);
                        while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                        {
                            if (PirnterUtility.Tool.SocketConnect.mRecevieData != null)
                            {
                                // The outcome is the character at index 9 of the decoded reply. A
                                // reply shorter than ten characters makes Substring throw
                                // ArgumentOutOfRangeException.
                                if (System.Text.Encoding.Default.GetString(PirnterUtility.Tool.SocketConnect.mRecevieData).Substring(9, 1) == "1")
                                {
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, FindResource("SearchOK") as string);
                                }
                                else
                                {
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, FindResource("SearchFail") as string);
                                }
                                break;
                            }
                        }
                    }
                    else if (dataType.Contains("FileList"))
                    {
                        // UploadFileList builds the upload bytes for E or W and shows SendingWait
                        // from a thread-pool task, so this thread sends without waiting for that
                        // message. Other names, such as DeleteFileList, send sizeCmd.
                        if (channel == "E" && dataType.Equals("UploadFileList"))
                        {
                            commandData = ConvertUploadFiletoArray("E");
                            System.Threading.Tasks.Task.Factory.StartNew(() =>
                            {
                                ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, FindResource("SendingWait") as string);
                            });
                        }
                        else if (channel == "W" && dataType.Equals("UploadFileList"))
                        {
                            commandData = ConvertUploadFiletoArray("W");
                            System.Threading.Tasks.Task.Factory.StartNew(() =>
                            {
                                ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, FindResource("SendingWait") as string);
                            });
                        }
                        else
                        {
                            commandData = System.Text.Encoding.Default.GetBytes(sizeCmd);
                        }
                        // Every file-list command is sent in "ReceiveString" mode and awaited with
                        // no time limit.
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("ReceiveString", commandData, null, null, null);
                        while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                        {
                            if (PirnterUtility.Tool.SocketConnect.mRecevieData != null)
                            {
                                // The DRAM, Flash and NAND radios run the same code. If none is
                                // checked, the reply still ends the wait but no message is shown.
                                if (DramRadio.IsChecked == true)
                                {
                                    if (dataType.Equals("UploadFileList"))
                                    {
                                        // Looks up a window titled with three spaces and closes it
                                        // with EndDialog if it is found, before UploadCompleted is
                                        // shown.
                                        IntPtr hwnd = PrinterUtility.Tool.MessageBoxManager.FindWindow(null, "   ");
                                        if (hwnd != IntPtr.Zero)
                                        {
                                            IntPtr n;
                                            PrinterUtility.Tool.MessageBoxManager.EndDialog(hwnd, out n);
                                        }

                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, FindResource("UploadCompleted") as string);
                                    }
                                    else if (dataType.Equals("DeleteFileList"))
                                    {
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, FindResource("DeleteCompleted") as string);
                                    }
                                }
                                else if (FlashRadio.IsChecked == true)
                                {
                                    if (dataType.Equals("UploadFileList"))
                                    {
                                        IntPtr hwnd = PrinterUtility.Tool.MessageBoxManager.FindWindow(null, "   ");
                                        if (hwnd != IntPtr.Zero)
                                        {
                                            IntPtr n;
                                            PrinterUtility.Tool.MessageBoxManager.EndDialog(hwnd, out n);
                                        }
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, FindResource("UploadCompleted") as string);
                                    }
                                    else if (dataType.Equals("DeleteFileList"))
                                    {
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, FindResource("DeleteCompleted") as string);
                                    }
                                }
                                else if (NandRadio.IsChecked == true)
                                {
                                    if (dataType.Equals("UploadFileList"))
                                    {
                                        IntPtr hwnd = PrinterUtility.Tool.MessageBoxManager.FindWindow(null, "   ");
                                        if (hwnd != IntPtr.Zero)
                                        {
                                            IntPtr n;
                                            PrinterUtility.Tool.MessageBoxManager.EndDialog(hwnd, out n);
                                        }
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, FindResource("UploadCompleted") as string);
                                    }
                                    else if (dataType.Equals("DeleteFileList"))
                                    {
                                        ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, FindResource("DeleteCompleted") as string);
                                    }
                                }
                                break;
                            }
                        }
                    }
                    else if (dataType == "SetSNMPCommunity")
                    {
                        // The SNMP community text is encoded as UTF-8. The wait has no time limit,
                        // and the branch shows nothing itself.
                        commandData = System.Text.Encoding.UTF8.GetBytes(sizeCmd);
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("Set", commandData, null, FindResource("SettingComplete") as string, FindResource("SetFail") as string);
                        while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                        {
                            if (PirnterUtility.Tool.SocketConnect.isSettingOK)
                            {
                                break;
                            }
                        }
                    }
                    else if (dataType == "ReadChangelog")
                    {
                        commandData = System.Text.Encoding.UTF8.GetBytes(sizeCmd);
                        // "Size" mode forwards dataCmd along with the command.
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("Size", commandData, dataCmd, null, null);
                        while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                        {
                            if (PirnterUtility.Tool.SocketConnect.mRecevieData != null)
                            {
                                // Trailing NUL, CR and LF characters are trimmed before parsing.
                                // The reply is "FB:" followed by comma-separated records.
                                string line = System.Text.Encoding.Default.GetString(PirnterUtility.Tool.SocketConnect.mRecevieData).TrimEnd('\0', '\r', '\n');

                                // 移除開頭 FB:
                                if (line.StartsWith("FB:"))
                                    line = line.Substring(3);

                                // 拆分 records
                                var records = line.Split(',');

                                List<string> dateList = new List<string>();
                                List<string> versionList = new List<string>();

                                foreach (var rec in records)
                                {
                                    // Each record needs at least four '/'-separated parts: the
                                    // first three form the date and the rest the version. For
                                    // example, "a/b/c/d/e" gives "a/b/c" and "d/e". Records with
                                    // fewer parts are dropped.
                                    var parts = rec.Split('/');

                                    // 需要 >= 4 段
                                    if (parts.Length >= 4)
                                    {
                                        // 日期 = 第0, 第1, 第2 段
                                        string date = parts[0] + "/" + parts[1] + "/" + parts[2];

                                        // 版本 = 第3段開始(0-based)
                                        string version = string.Join("/", parts.Skip(3));

                                        dateList.Add(date);
                                        versionList.Add(version);
                                    }
                                }

                                // Console.WriteLine on a List prints its type name, not its items.
                                System.Console.WriteLine(dateList);   // 日期
                                System.Console.WriteLine(versionList); // 版本

                                // 更新綁定值
                                if (_Changelog != null)
                                {
                                    // ToList hands fresh copies to the bound object. Nothing is
                                    // assigned when _Changelog is null.
                                    _Changelog.Date = dateList.ToList();
                                    _Changelog.Version = versionList.ToList();
                                }

                                break;
                            }
                        }
                    }
                    else
                    {
                        // All remaining dataType names use "Size" mode with dataCmd.
                        commandData = System.Text.Encoding.Default.GetBytes(sizeCmd);
                        PirnterUtility.Tool.SocketConnect.SocketSendCmd("Size", commandData, dataCmd, null, null);
                        while (!PirnterUtility.Tool.SocketConnect.isReceiveData)
                        {
                            if (PirnterUtility.Tool.SocketConnect.mRecevieData != null)
                            {
                                System.Console.WriteLine("result:" + System.Text.Encoding.Default.GetString(PirnterUtility.Tool.SocketConnect.mRecevieData));
                                // ErrorMsg "0" reports ErrorReading and "N" reports
                                // ModelNotSupport, before any parsing.
                                if (PirnterUtility.Tool.SocketConnect.ErrorMsg == "0")
                                {
                                    EnableOrDisableBtn(true);
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, FindResource("ErrorReading") as string);
                                    break;
                                }
                                else if (PirnterUtility.Tool.SocketConnect.ErrorMsg == "N")
                                {
                                    EnableOrDisableBtn(true);
                                    ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.FailAck, FindResource("ModelNotSupport") as string);
                                    break;
                                }
                                // Each known name passes the raw reply to its column setter. DV
                                // dispatches again on deviceSetAndRead. Unknown names and unknown
                                // devices do nothing.
                                switch (dataType)
                                {
                                    case "PI":
                                        SetPIColumnData(PirnterUtility.Tool.SocketConnect.mRecevieData);
                                        break;
                                    case "GN":
                                        SetGNColumnData(PirnterUtility.Tool.SocketConnect.mRecevieData);
                                        break;
                                    case "SENSOR":
                                        // SENSOR passes 3 as the second argument, unlike the other
                                        // setters here.
                                        SetSensorColumnData(PirnterUtility.Tool.SocketConnect.mRecevieData, 3);
                                        break;
                                    case "RFM":
                                        SetRFMColumnData(PirnterUtility.Tool.SocketConnect.mRecevieData);
                                        break;
                                    case "RFID":
                                        SetRFIDColumnData(PirnterUtility.Tool.SocketConnect.mRecevieData);
                                        break;
                                    case "ReadRFID":
                                        SetReadRFIDColumnData(PirnterUtility.Tool.SocketConnect.mRecevieData);
                                        break;
                                    case "DV":
                                        if (deviceSetAndRead == "rs232")
                                        {
                                            SetRS232ColumnData(PirnterUtility.Tool.SocketConnect.mRecevieData);
                                        }
                                        else if (deviceSetAndRead == "ethernet")
                                        {
                                            SetEhternetColumnData(PirnterUtility.Tool.SocketConnect.mRecevieData);
                                        }
                                        else if (deviceSetAndRead == "wifi")
                                        {
                                            SetWifiColumnData(PirnterUtility.Tool.SocketConnect.mRecevieData);
                                        }
                                        else if (deviceSetAndRead == "bluetooth")
                                        {
                                            SetBluetoothColumnData(PirnterUtility.Tool.SocketConnect.mRecevieData);
                                        }
                                        else if (deviceSetAndRead == "TID")
                                        {
                                            SetTIDColumnData(PirnterUtility.Tool.SocketConnect.mRecevieData);
                                        }
                                        break;
                                    case "SYS":
                                        setSysColumn(PirnterUtility.Tool.SocketConnect.mRecevieData);
                                        break;
                                    case "IP":
                                        setEquiryIPWindow(PirnterUtility.Tool.SocketConnect.mRecevieData);
                                        break;
                                    case "LoadMemoryFile":
                                        // LoadMemoryFile passes 0 as the second argument to
                                        // SETFileListData.
                                        SETFileListData(PirnterUtility.Tool.SocketConnect.mRecevieData, 0);
                                        break;
                                    case "LoadSnmpFile":
                                        SNMPStatusDisplay(PirnterUtility.Tool.SocketConnect.mRecevieData);
                                        break;
                                    default:
                                        break;
                                }
                                break;
                            }
                        }
                    }

                    // This is SocketConnect's own static connectStatus, separate from the local
                    // variable. 0 shows the failure message, 2 shows the timeout box, and any
                    // other value shows nothing.
                    switch (PirnterUtility.Tool.SocketConnect.connectStatus)
                    {
                        case 0:
                            ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.TransportError, FindResource("ConnectEhternetFail") as string);
                            break;
                        case 2:
                            MessageBox.Show(FindResource("ConnectTimeout") as string);
                            break;
                    }
                    // The disconnect runs on every connected path, including waits that ended by
                    // timeout.
                    PirnterUtility.Tool.SocketConnect.disconnect();
                    EnableOrDisableBtn(true);
                    break;
                case 2:
                    // Connect timed out. A plain MessageBox is used here, while the failure case
                    // uses ShowOperationResultOrMessageBox.
                    MessageBox.Show(FindResource("ConnectTimeout") as string);
                    EnableOrDisableBtn(true);
                    break;
            }
            // Runs on every path that does not throw, including connect failure, so the buttons
            // are enabled when the method returns.
            EnableOrDisableBtn(true);
        }
        #endregion
    }
}
