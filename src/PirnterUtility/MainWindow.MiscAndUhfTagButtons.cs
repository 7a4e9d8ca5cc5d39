/*
 * Handles a set of device-setting buttons and UHF RFID tag buttons on the main window. Each
 * handler checks the form fields it needs. When a field is blank or the wrong length, it shows a
 * resource-based message box and sends nothing. Otherwise it branches on DeviceType and sends a
 * command key or raw command text through the USB, socket or serial-port helpers. Most handlers
 * run inside ExecuteDeviceAction or ExecuteReadAction with a label from L, while the SkipAutoBas
 * and dump-mode handlers call the helpers directly. Each tag operation sends its main step between
 * two RFID_ANTENNA commands, value 1 before and 0 after, and some steps also set or clear shared
 * flags on Tool.USBConnect, Tool.SocketConnect and Tool.RS232Connect.
 */
using System;
using System.IO.Ports;
using System.Windows;
using Microsoft.Win32;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace PirnterUtility
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        #region 雜項設定 按鈕事件

        /// <summary>
        /// 回卷器開關 寫入 事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RewinderOnOffWriteBtn_Click(object sender, RoutedEventArgs e)
        {
            // The whole check-and-send runs inside the lambda given to ExecuteDeviceAction,
            // together with a label that L builds from a resource key and a text. Any validation
            // or send added here should go inside the lambda so it runs under the same wrapper.
            ExecuteDeviceAction(L("ActionWriteRewinderFunction", "写入回卷器功能"), () =>
            {
                // SelectedIndex is -1 when nothing is chosen in RewinderOnOffCom, and then only
                // the ColumnEmpty text is shown. The chosen value is not passed to the helpers;
                // only the key SetREWINDER is.
                if (RewinderOnOffCom.SelectedIndex != -1)
                {
                    // DeviceType picks the transport by exact, case-sensitive string match. Any
                    // value other than USB, WIFI, RS232 or Ethernet matches no case, so the click
                    // sends nothing and shows nothing.
                    switch (DeviceType)
                    {
                        case "USB":
                            // Only the USB branch calls EnableOrDisableBtn(false) before sending;
                            // the WIFI, RS232 and Ethernet branches leave the buttons as they are.
                            EnableOrDisableBtn(false);
                            USBConnectAndSendCmd("SetREWINDER");
                            break;
                        case "WIFI":
                            // WIFI and Ethernet share SocketConnectAndSendCmd and differ only in
                            // the first argument, W here and E below, so the same key reaches both
                            // socket paths.
                            SocketConnectAndSendCmd("W", "SetREWINDER");
                            break;
                        case "RS232":
                            // The serial helper takes the key alone, with no transport letter in
                            // front.
                            SerialPortConnect("SetREWINDER");
                            break;
                        case "Ethernet":
                            SocketConnectAndSendCmd("E", "SetREWINDER");
                            break;
                    }
                }
                else
                    System.Windows.MessageBox.Show(FindResource("ColumnEmpty") as String);
            });
        }

        /// <summary>
        /// 間隙感知 讀取 事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GapDetTypeLoadBtn_Click(object sender, RoutedEventArgs e)
        {
            // Reads go through ExecuteReadAction rather than ExecuteDeviceAction, again with a
            // label from L.
            ExecuteReadAction(L("ActionReadLabelDetectionSettings", "读取标签识别设置"), () =>
            {
                // deviceSetAndRead is a window field shared with other handlers. It is set to TID
                // before any send, so it already holds that value when the helpers run.
                // GapDetTypeWriteBtn_Click sets the same value.
                deviceSetAndRead = "TID";
                switch (DeviceType)
                {
                    case "USB":
                        // Two raw query strings go out under the key DV, one ending in s and one
                        // in d. The third field is the transport letter: U here, and W, R and E in
                        // the other branches. Each string ends with CR LF.
                        USBConnectAndSendCmd("DV", "&GET,DV,U,s\r\n", "&GET,DV,U,d\r\n");
                        break;
                    case "WIFI":
                        SocketConnectAndSendCmd("W", "DV", "&GET,DV,W,s\r\n", "&GET,DV,W,d\r\n");
                        break;
                    case "RS232":
                        // The RS232 queries use the letter R and keep the same CR LF ending as the
                        // other transports.
                        SerialPortConnect("DV", "&GET,DV,R,s\r\n", "&GET,DV,R,d\r\n");
                        break;
                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "DV", "&GET,DV,E,s\r\n", "&GET,DV,E,d\r\n");
                        break;
                }
            });
        }

        /// <summary>
        /// 間隙感知 寫入 事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GapDetTypeWriteBtn_Click(object sender, RoutedEventArgs e)
        {
            // Writes run through ExecuteDeviceAction, with the label passed through L.
            ExecuteDeviceAction(L("ActionWriteLabelDetectionSettings", "写入标签识别设置"), () =>
            {
                // deviceSetAndRead is set before the selection check. It therefore becomes TID
                // even when GapDetTypeCom is empty and nothing is sent.
                deviceSetAndRead = "TID";
                // With no entry chosen in GapDetTypeCom, ColumnEmpty is shown and no command goes
                // out.
                if (GapDetTypeCom.SelectedIndex != -1)
                {
                    switch (DeviceType)
                    {
                        case "USB":
                            // As in the SetREWINDER write, only the USB branch disables the
                            // buttons first.
                            EnableOrDisableBtn(false);
                            // SetDevice is the single key for all four transports; the selected
                            // value is not passed from this handler.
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
                    System.Windows.MessageBox.Show(FindResource("ColumnEmpty") as string);
            });
        }

        /// <summary>
        /// 自動列印開關 寫入 事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SkipAutoBasBtn_Click(object sender, RoutedEventArgs e)
        {
            // This handler is not wrapped in ExecuteDeviceAction and checks no field, so every
            // click sends at once. It passes an empty key and only a line ending.
            switch (DeviceType)
            {
                case "USB":
                    USBConnectAndSendCmd("", "\r\n");
                    break;
                case "WIFI":
                    SocketConnectAndSendCmd("W", "", "\r\n");
                    break;
                case "RS232":
                    // The serial branch sends LF alone, while the USB, WIFI and Ethernet branches
                    // send CR LF.
                    SerialPortConnect("", "\n");
                    break;
                case "Ethernet":
                    SocketConnectAndSendCmd("E", "", "\r\n");
                    break;
            }
        }

        /// <summary>
        /// 進入黑標校正模式 按鈕事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EnterDumpModeBtn_Click(object sender, RoutedEventArgs e)
        {
            // MessageBox.Show is modal, so the DumpModeMessage text must be closed before the
            // command is sent. Its return value is not checked, so the command goes out however
            // the box is closed. The handler is not wrapped in ExecuteDeviceAction.
            System.Windows.MessageBox.Show(FindResource("DumpModeMessage") as String);
            switch (DeviceType)
            {
                case "USB":
                    // The raw command &TEST,DUMP carries the transport letter and the value 1,
                    // ends with CR LF, and is sent under the key Default. The other branches
                    // differ only in the letter.
                    USBConnectAndSendCmd("Default", "&TEST,DUMP,U,1\r\n");
                    break;
                case "WIFI":
                    SocketConnectAndSendCmd("W", "Default", "&TEST,DUMP,W,1\r\n");
                    break;
                case "RS232":
                    SerialPortConnect("Default", "&TEST,DUMP,R,1\r\n");
                    break;
                case "Ethernet":
                    SocketConnectAndSendCmd("E", "Default", "&TEST,DUMP,E,1\r\n");
                    break;
            }
        }

        #endregion

        #region UHF Tag 設定 按鈕事件

        /// <summary>
        /// 讀取資料 讀取
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReadDataUHFBtn_Click(object sender, RoutedEventArgs e)
        {
            // The Gen2 read runs as a read action with a label from L.
            ExecuteReadAction(L("ActionReadUhfGen2Data", "读取 UHF Gen2 数据"), () =>
            {
                // Three inputs are required: a memory bank selection, a character count and a
                // starting block. If any one is missing, ColumnEmpty is shown and nothing is sent.
                if ((ReadDataMemoryBankCom.SelectedIndex != -1) && (NumberOfCharactersReadTxt.Text != "") && (StartingBlockReadGen2Txt.Text != ""))
                {
                    // The character count must be even. For example, 6 gives 6 % 2 = 0 and the
                    // read proceeds, while 5 gives 1 and shows Char2MultipleLen. int.Parse runs
                    // only after the empty check, so it never sees an empty box.
                    if (int.Parse(NumberOfCharactersReadTxt.Text) % 2 != 0)
                        System.Windows.MessageBox.Show(FindResource("Char2MultipleLen") as String);
                    else
                    {
                        switch (DeviceType)
                        {
                            case "USB":
                                // The send order is ReadRFIDTagType, then RFID_ANTENNA with 1,
                                // then ReadUHFGen2, then RFID_ANTENNA with 0. The tag-type step
                                // goes out before the antenna command, unlike the other tag
                                // operations, which start with the antenna command.
                                USBConnectAndSendCmd("ReadRFIDTagType");
                                USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n");
                                // Tool.USBConnect.IsReadRFID is raised right before the
                                // ReadUHFGen2 send and lowered right after. It therefore frames
                                // only that send and is false again for the closing antenna
                                // command.
                                Tool.USBConnect.IsReadRFID = true;
                                USBConnectAndSendCmd("ReadUHFGen2");
                                Tool.USBConnect.IsReadRFID = false;
                                USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n");
                                // Only the USB branch clears Tool.USBConnect.isCMDPass at the end
                                // of the sequence.
                                Tool.USBConnect.isCMDPass = false;
                                break;
                            case "WIFI":
                                SocketConnectAndSendCmd("W", "ReadRFIDTagType");
                                SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n");
                                // WIFI and Ethernet both use the one flag
                                // Tool.SocketConnect.IsReadRFID; only the W or E argument tells
                                // the two paths apart.
                                Tool.SocketConnect.IsReadRFID = true;
                                SocketConnectAndSendCmd("W", "ReadUHFGen2");
                                Tool.SocketConnect.IsReadRFID = false;
                                SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n");
                                break;
                            case "RS232":
                                SerialPortConnect("ReadRFIDTagType");
                                    SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n");
                                // The serial path has its own flag on Tool.RS232Connect, raised
                                // and lowered around ReadUHFGen2 in the same way.
                                Tool.RS232Connect.IsReadRFID = true;
                                    SerialPortConnect("ReadUHFGen2");
                                Tool.RS232Connect.IsReadRFID = false;
                                SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n");
                                break;
                            case "Ethernet":
                                SocketConnectAndSendCmd("E", "ReadRFIDTagType");
                                SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n");
                                Tool.SocketConnect.IsReadRFID = true;
                                SocketConnectAndSendCmd("E", "ReadUHFGen2");
                                Tool.SocketConnect.IsReadRFID = false;
                                SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n");
                                break;
                        }
                    }
                }
                else
                    System.Windows.MessageBox.Show(FindResource("ColumnEmpty") as String);
            });
        }

        /// <summary>
        /// 寫入資料 寫入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WriteDataUHFBtn_Click(object sender, RoutedEventArgs e)
        {
            // The Gen2 write runs inside ExecuteDeviceAction with a label from L.
            ExecuteDeviceAction(L("ActionWriteUhfGen2Data", "写入 UHF Gen2 数据"), () =>
            {
                // isEmpty records any required field left blank, and isErr records any field with
                // the wrong length. Both start false and are only ever set to true, so every
                // ticked section is checked before the decision at the end.
                bool isEmpty = false, isErr = false;
                // At least one of the four checkboxes must be ticked. With none ticked, the lambda
                // ends with no send and no message.
                if ((WriteDataUnlockCheckbox.IsChecked == true) || (WriteDataCheckbox.IsChecked == true) || (WriteDataLockCheckbox.IsChecked == true) || (WriteAccessLockCheckbox.IsChecked == true))
                {
                    // A memory bank must be selected whichever boxes are ticked; without one,
                    // ColumnEmpty is shown.
                    if (WriteDataMemoryBankGen2Com.SelectedIndex != -1)
                    {
                        if (WriteDataUnlockCheckbox.IsChecked == true)
                        {
                            // For the unlock password, a blank box sets isEmpty. A non-blank value
                            // whose length is not 8 sets isErr and shows HintPwd8Len at once.
                            if ((WriteDataUnlockPwdTxt.Text == ""))
                                isEmpty = true;
                            else
                            {
                                if (WriteDataUnlockPwdTxt.Text.Length != 8)
                                {
                                    isErr = true;
                                    System.Windows.MessageBox.Show(FindResource("HintPwd8Len") as String);
                                }
                            }
                        }
                        // The data section needs both the data text and StartingBlockTxt.
                        if (WriteDataCheckbox.IsChecked == true)
                        {
                            // The data counts as blank when it is empty or still equals one of the
                            // three hint texts listed. A blank StartingBlockTxt also counts as
                            // blank.
                            if ((WriteDataTxt.Text == "") || ((WriteDataTxt.Text == "Please input Hex format.") || (WriteDataTxt.Text == "请输入Hex格式" || WriteDataTxt.Text == "請輸入Hex格式")) || (StartingBlockTxt.Text == ""))
                                isEmpty = true;
                            else
                            {
                                // The data length must be a multiple of 4 characters. For example,
                                // ABCD (4) passes, while ABCDEF (6) gives 6 % 4 = 2 and shows
                                // HintData4MultipleLen. The characters themselves are not checked
                                // here.
                                if (WriteDataTxt.Text != "Please input Hex format." && WriteDataTxt.Text != "请输入Hex格式" && WriteDataTxt.Text != "請輸入Hex格式" && WriteDataTxt.Text.Length % 4 != 0)
                                {
                                    isErr = true;
                                    System.Windows.MessageBox.Show(FindResource("HintData4MultipleLen") as String);
                                }
                            }
                        }
                        // The lock password follows the same rules: blank sets isEmpty, and any
                        // length other than 8 sets isErr.
                        if (WriteDataLockCheckbox.IsChecked == true)
                        {
                            if (WriteDataLockPwdTxt.Text == "")
                                isEmpty = true;
                            else
                            {
                                if (WriteDataLockPwdTxt.Text.Length != 8)
                                {
                                    isErr = true;
                                    System.Windows.MessageBox.Show(FindResource("HintPwd8Len") as String);
                                }
                            }
                        }

                        // The access-lock option checks WriteDataLockPwdTxt, the same box as the
                        // data-lock option. Ticking both with a wrong-length value therefore shows
                        // HintPwd8Len twice.
                        if (WriteAccessLockCheckbox.IsChecked == true)
                        {
                            if (WriteDataLockPwdTxt.Text == "")
                                isEmpty = true;
                            else
                            {
                                if (WriteDataLockPwdTxt.Text.Length != 8)
                                {
                                    isErr = true;
                                    System.Windows.MessageBox.Show(FindResource("HintPwd8Len") as String);
                                }
                            }
                        }

                        // A command is sent only when no section was blank or wrong. Each length
                        // error has already shown its own message box by this point.
                        if (!isEmpty && !isErr)
                        {
                            switch (DeviceType)
                            {
                                case "USB":
                                    // SetDataUHF is sent between RFID_ANTENNA 1 and RFID_ANTENNA
                                    // 0, using the branch's transport letter. New steps should
                                    // keep the antenna commands first and last.
                                    USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n");
                                    USBConnectAndSendCmd("SetDataUHF");
                                    USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n");
                                    // Only USB resets Tool.USBConnect.isCMDPass to false
                                    // afterwards.
                                    Tool.USBConnect.isCMDPass = false;
                                    break;
                                case "WIFI":
                                    SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n");
                                    SocketConnectAndSendCmd("W", "SetDataUHF");
                                    SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n");
                                    break;
                                case "RS232":
                                    SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n");
                                    SerialPortConnect("SetDataUHF");
                                    SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n");
                                    break;
                                case "Ethernet":
                                    SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n");
                                    SocketConnectAndSendCmd("E", "SetDataUHF");
                                    SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n");
                                    break;
                            }
                        }
                        else
                        {
                            // Length messages were already shown where they were found, so only
                            // the blank case adds ColumnEmpty here. If both flags are set, the
                            // user sees the length message first and then ColumnEmpty.
                            if (isEmpty == true)
                                System.Windows.MessageBox.Show(FindResource("ColumnEmpty") as String);
                        }
                    }
                    else
                        System.Windows.MessageBox.Show(FindResource("ColumnEmpty") as String);
                }
            });
        }

        /// <summary>
        /// 設定 Access Pwd 寫入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetAccessPwdUHFBtn_Click(object sender, RoutedEventArgs e)
        {
            // The access password write runs inside ExecuteDeviceAction with a label from L.
            ExecuteDeviceAction(L("ActionWriteAccessPwd", "写入 Access Pwd"), () =>
            {
                // This uses the same isEmpty and isErr pattern as the Gen2 data write, over three
                // options.
                bool isEmpty = false, isErr = false;
                // No memory bank is needed here. With none of the three boxes ticked, nothing is
                // sent and no message is shown.
                if ((SetAccessPwdUnlockCheckbox.IsChecked == true) || (SetAccessPwdLockCheckbox.IsChecked == true) || (SetAccessPwdCheckbox.IsChecked == true))
                {
                    // For the unlock password, a blank box sets isEmpty, and any length other than
                    // 8 sets isErr and shows HintPwd8Len.
                    if (SetAccessPwdUnlockCheckbox.IsChecked == true)
                    {
                        if (SetAccessPwdUnlockPwdTxt.Text == "")
                            isEmpty = true;
                        else
                        {
                            if (SetAccessPwdUnlockPwdTxt.Text.Length != 8)
                            {
                                isErr = true;
                                System.Windows.MessageBox.Show(FindResource("HintPwd8Len") as String);
                            }
                        }
                    }
                    // This section checks the new access password entered in WriteAccessPwdTxt.
                    if (SetAccessPwdCheckbox.IsChecked == true)
                    {
                        // The new access password counts as blank when it is empty or equal to one
                        // of the three hint texts.
                        if ((WriteAccessPwdTxt.Text == "") || ((WriteAccessPwdTxt.Text == "Please input Hex format.") || (WriteAccessPwdTxt.Text == "请输入Hex格式" || WriteAccessPwdTxt.Text == "請輸入Hex格式")))
                            isEmpty = true;
                        else
                        {
                            // The new access password must be exactly 8 characters, such as
                            // 12345678. Seven or nine characters show HintPwd8Len.
                            if (WriteAccessPwdTxt.Text != "Please input Hex format." && WriteAccessPwdTxt.Text != "请输入Hex格式" && WriteAccessPwdTxt.Text != "請輸入Hex格式" && WriteAccessPwdTxt.Text.Length != 8)
                            {
                                isErr = true;
                                System.Windows.MessageBox.Show(FindResource("HintPwd8Len") as String);
                            }
                        }
                    }
                    // The lock password uses the same blank and 8-character rules.
                    if (SetAccessPwdLockCheckbox.IsChecked == true)
                    {
                        if (SetAccessPwdLockPwdTxt.Text == "")
                            isEmpty = true;
                        else
                        {
                            if (SetAccessPwdLockPwdTxt.Text.Length != 8)
                            {
                                isErr = true;
                                System.Windows.MessageBox.Show(FindResource("HintPwd8Len") as String);
                            }
                        }
                    }

                    // The command is sent only after every ticked option has passed, wrapped in
                    // the same antenna-on and antenna-off pair as the other tag writes.
                    if (!isEmpty && !isErr)
                    {
                        switch (DeviceType)
                        {
                            case "USB":
                                // SetAccessPwdUHF goes between RFID_ANTENNA 1 and RFID_ANTENNA 0.
                                USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n");
                                USBConnectAndSendCmd("SetAccessPwdUHF");
                                USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n");
                                // Only the USB branch clears Tool.USBConnect.isCMDPass.
                                Tool.USBConnect.isCMDPass = false;
                                break;
                            case "WIFI":
                                SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n");
                                SocketConnectAndSendCmd("W", "SetAccessPwdUHF");
                                SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n");
                                break;
                            case "RS232":
                                SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n");
                                SerialPortConnect("SetAccessPwdUHF");
                                SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n");
                                break;
                            case "Ethernet":
                                SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n");
                                SocketConnectAndSendCmd("E", "SetAccessPwdUHF");
                                SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n");
                                break;
                        }
                    }
                    else
                    {
                        // Only the blank case shows ColumnEmpty here, because length problems were
                        // already reported.
                        if (isEmpty == true)
                            System.Windows.MessageBox.Show(FindResource("ColumnEmpty") as String);
                    }
                }
            });
        }

        /// <summary>
        /// 讀取 Access Pwd 讀取
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReadAccessPwdUHFBtn_Click(object sender, RoutedEventArgs e)
        {
            // The access password read runs as a read action with a label from L.
            ExecuteReadAction(L("ActionReadAccessPwd", "读取 Access Pwd"), () =>
            {
                // When ReadAccessPwdPwdChk is ticked, the password must be present and exactly 8
                // characters before the read is sent. When it is unticked, the read is sent with
                // no check.
                if (ReadAccessPwdPwdChk.IsChecked == true)
                {
                    if (ReadAccessPwdPwdTxt.Text != "")
                    {
                        // A length other than 8 shows HintPwd8Len and sends nothing; a 6-character
                        // entry, for example, stops here.
                        if (ReadAccessPwdPwdTxt.Text.Length != 8)
                            System.Windows.MessageBox.Show(FindResource("HintPwd8Len") as String);
                        else
                        {
                            // This send sequence is the same as the unticked branch below; the
                            // checkbox only decides whether validation runs first.
                            switch (DeviceType)
                            {
                                case "USB":
                                    USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n");
                                    USBConnectAndSendCmd("ReadAccessPwdUHF");
                                    USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n");
                                    // Only USB resets Tool.USBConnect.isCMDPass after the read.
                                    Tool.USBConnect.isCMDPass = false;
                                    break;
                                case "WIFI":
                                    SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n");
                                    SocketConnectAndSendCmd("W", "ReadAccessPwdUHF");
                                    SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n");
                                    break;
                                case "RS232":
                                    SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n");
                                    SerialPortConnect("ReadAccessPwdUHF");
                                    SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n");
                                    break;
                                case "Ethernet":
                                    SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n");
                                    SocketConnectAndSendCmd("E", "ReadAccessPwdUHF");
                                    SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n");
                                    break;
                            }
                        }
                    }
                    else
                        System.Windows.MessageBox.Show(FindResource("ColumnEmpty") as String);
                }
                else
                {
                    // On the unticked path, the same sequence runs with no field checks: antenna
                    // on, ReadAccessPwdUHF, then antenna off.
                    switch (DeviceType)
                    {
                        case "USB":
                            USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n");
                            USBConnectAndSendCmd("ReadAccessPwdUHF");
                            USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n");
                            Tool.USBConnect.isCMDPass = false;
                            break;
                        case "WIFI":
                            SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n");
                            SocketConnectAndSendCmd("W", "ReadAccessPwdUHF");
                            SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n");
                            break;
                        case "RS232":
                            SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n");
                            SerialPortConnect("ReadAccessPwdUHF");
                            SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n");
                            break;
                        case "Ethernet":
                            SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n");
                            SocketConnectAndSendCmd("E", "ReadAccessPwdUHF");
                            SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n");
                            break;
                    }
                }
            });
        }

        /// <summary>
        /// 設定 Kill Pwd 寫入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetKillPwdUHFBtn_Click(object sender, RoutedEventArgs e)
        {
            // The kill password write runs inside ExecuteDeviceAction with a label from L.
            ExecuteDeviceAction(L("ActionWriteKillPwd", "写入 Kill Pwd"), () =>
            {
                // This is the same validation pattern as the access password write, applied to the
                // kill password fields.
                bool isEmpty = false, isErr = false;
                // Nothing is sent and no message is shown unless at least one of the three kill
                // options is ticked.
                if ((KillUnlockCheckbox.IsChecked == true) || (WriteKillPasswordCheckbox.IsChecked == true) || (KillLockCheckbox.IsChecked == true))
                {
                    // For the unlock password, a blank box sets isEmpty, and any length other than
                    // 8 sets isErr and shows HintPwd8Len.
                    if (KillUnlockCheckbox.IsChecked == true)
                    {
                        if (SetKillPwdUnlockPwdTxt.Text == "")
                            isEmpty = true;
                        else
                        {
                            if (SetKillPwdUnlockPwdTxt.Text.Length != 8)
                            {
                                isErr = true;
                                System.Windows.MessageBox.Show(FindResource("HintPwd8Len") as String);
                            }
                        }
                    }
                    // This section checks the new kill password entered in WriteKillPwdTxt.
                    if (WriteKillPasswordCheckbox.IsChecked == true)
                    {
                        // The new kill password counts as blank when it is empty or still shows
                        // one of the three hint texts.
                        if ((WriteKillPwdTxt.Text == "") || ((WriteKillPwdTxt.Text == "Please input Hex format.") || (WriteKillPwdTxt.Text == "请输入Hex格式" || WriteKillPwdTxt.Text == "請輸入Hex格式")))
                            isEmpty = true;
                        else
                        {
                            // A non-blank new kill password must be exactly 8 characters, for
                            // example 12345678.
                            if (WriteKillPwdTxt.Text != "Please input Hex format." && WriteKillPwdTxt.Text != "请输入Hex格式" && WriteKillPwdTxt.Text != "請輸入Hex格式" && WriteKillPwdTxt.Text.Length != 8)
                            {
                                isErr = true;
                                System.Windows.MessageBox.Show(FindResource("HintPwd8Len") as String);
                            }
                        }
                    }
                    // The lock password follows the same blank and length rules.
                    if (KillLockCheckbox.IsChecked == true)
                    {
                        if (SetKillPwdLockPwdTxt.Text == "")
                            isEmpty = true;
                        else
                        {
                            if (SetKillPwdLockPwdTxt.Text.Length != 8)
                            {
                                isErr = true;
                                System.Windows.MessageBox.Show(FindResource("HintPwd8Len") as String);
                            }
                        }
                    }

                    // SetKillPwdUHF is sent between RFID_ANTENNA 1 and RFID_ANTENNA 0 only when
                    // all ticked options have passed.
                    if (!isEmpty && !isErr)
                    {
                        switch (DeviceType)
                        {
                            case "USB":
                                USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n");
                                USBConnectAndSendCmd("SetKillPwdUHF");
                                USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n");
                                // Only USB clears Tool.USBConnect.isCMDPass afterwards.
                                Tool.USBConnect.isCMDPass = false;
                                break;
                            case "WIFI":
                                SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n");
                                SocketConnectAndSendCmd("W", "SetKillPwdUHF");
                                SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n");
                                break;
                            case "RS232":
                                SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n");
                                SerialPortConnect("SetKillPwdUHF");
                                SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n");
                                break;
                            case "Ethernet":
                                SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n");
                                SocketConnectAndSendCmd("E", "SetKillPwdUHF");
                                SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n");
                                break;
                        }
                    }
                    else
                    {
                        // ColumnEmpty appears here only for blank fields; wrong lengths were
                        // reported where they were found.
                        if (isEmpty == true)
                            System.Windows.MessageBox.Show(FindResource("ColumnEmpty") as String);
                    }
                }
            });
        }

        /// <summary>
        /// 讀取 Kill Pwd 讀取
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReadKillPwdUHFBtn_Click(object sender, RoutedEventArgs e)
        {
            // The kill password read runs as a read action with a label from L.
            ExecuteReadAction(L("ActionReadKillPwd", "读取 Kill Pwd"), () =>
            {
                // When ReadKillPwdPwdChk is ticked, an 8-character password is required before the
                // read. When it is unticked, the read is sent with no checks.
                if (ReadKillPwdPwdChk.IsChecked == true)
                {
                    if (ReadKillPwdPwdTxt.Text != "")
                    {
                        // A length other than 8 shows HintPwd8Len and stops here.
                        if (ReadKillPwdPwdTxt.Text.Length != 8)
                            System.Windows.MessageBox.Show(FindResource("HintPwd8Len") as String);
                        else
                        {
                            // This sequence is the same as the unticked branch below: antenna on,
                            // ReadKillPwdUHF, then antenna off.
                            switch (DeviceType)
                            {
                                case "USB":
                                    USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n");
                                    USBConnectAndSendCmd("ReadKillPwdUHF");
                                    USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n");
                                    Tool.USBConnect.isCMDPass = false;
                                    break;
                                case "WIFI":
                                    SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n");
                                    SocketConnectAndSendCmd("W", "ReadKillPwdUHF");
                                    SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n");
                                    break;
                                case "RS232":
                                    SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n");
                                    SerialPortConnect("ReadKillPwdUHF");
                                    SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n");
                                    break;
                                case "Ethernet":
                                    SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n");
                                    SocketConnectAndSendCmd("E", "ReadKillPwdUHF");
                                    SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n");
                                    break;
                            }
                        }
                    }
                    else
                        System.Windows.MessageBox.Show(FindResource("ColumnEmpty") as String);
                }
                else
                {
                    // On the unticked path, the read is sent without validating any field.
                    switch (DeviceType)
                    {
                        case "USB":
                            USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n");
                            USBConnectAndSendCmd("ReadKillPwdUHF");
                            USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n");
                            // Only the USB branch resets Tool.USBConnect.isCMDPass.
                            Tool.USBConnect.isCMDPass = false;
                            break;
                        case "WIFI":
                            SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n");
                            SocketConnectAndSendCmd("W", "ReadKillPwdUHF");
                            SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n");
                            break;
                        case "RS232":
                            SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n");
                            SerialPortConnect("ReadKillPwdUHF");
                            SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n");
                            break;
                        case "Ethernet":
                            SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n");
                            SocketConnectAndSendCmd("E", "ReadKillPwdUHF");
                            SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n");
                            break;
                    }
                }
            });
        }

        /// <summary>
        /// Kill Tag 執行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KillTagUHFBtn_Click(object sender, RoutedEventArgs e)
        {
            // The kill-tag action runs inside ExecuteDeviceAction with a label from L.
            ExecuteDeviceAction(L("ActionExecuteKillTag", "执行 Kill Tag"), () =>
            {
                // The kill password is always required here, with no checkbox to skip it. A blank
                // box shows ColumnEmpty.
                if (RemoveTagKillPwdTxt.Text != "")
                {
                    // Any length other than 8 shows HintPwd8Len and sends nothing.
                    if (RemoveTagKillPwdTxt.Text.Length != 8)
                        System.Windows.MessageBox.Show(FindResource("HintPwd8Len") as String);
                    else
                    {
                        switch (DeviceType)
                        {
                            case "USB":
                                // KillTagUHF goes between RFID_ANTENNA 1 and RFID_ANTENNA 0, like
                                // the other tag operations.
                                USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n");
                                USBConnectAndSendCmd("KillTagUHF");
                                USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n");
                                // Only USB clears Tool.USBConnect.isCMDPass at the end.
                                Tool.USBConnect.isCMDPass = false;
                                break;
                            case "WIFI":
                                SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n");
                                SocketConnectAndSendCmd("W", "KillTagUHF");
                                SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n");
                                break;
                            case "RS232":
                                SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n");
                                SerialPortConnect("KillTagUHF");
                                SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n");
                                break;
                            case "Ethernet":
                                SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n");
                                SocketConnectAndSendCmd("E", "KillTagUHF");
                                SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n");
                                break;
                        }
                    }
                }
                else
                    System.Windows.MessageBox.Show(FindResource("ColumnEmpty") as String);
            });
        }

        #endregion
    }
}
