/*
 * Handles the button clicks for GJB tag operations (password setup, data write, status set, data
 * read, kill), paper feed, and the GPO/GPI signal settings. Each handler first checks the form
 * fields it needs. If a check fails it shows a localized ColumnEmpty or length hint and sends
 * nothing; otherwise it picks a send call by the DeviceType string: USB, RS232, or socket calls
 * marked "E" for Ethernet and "W" for WIFI. Every GJB command is wrapped in an &RFID_ANTENNA
 * command ending in 1 before it and 0 after it, with the transport letter U, R, E or W inside.
 * Read handlers raise the transport object's IsReadRFID or IsGPIO flag only around the named read
 * command. The feed, GPIO default, checkbox and hyperlink handlers run directly; the others run
 * inside ExecuteDeviceAction or ExecuteReadAction with a localized action label.
 */
using PirnterUtility.Tool;
using System;
using System.Collections.Concurrent;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PirnterUtility
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        #region GJB

        /// <summary>
        /// Writes new GJB passwords for any checked mix of the write, read, status and remove
        /// kinds. Each checked kind needs both an old and a new password of exactly 8 characters.
        /// </summary>
        private void PwdSetupGJBBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteDeviceAction(L("ActionWriteGjbPasswordSettings", "写入 GJB 密码设置"), delegate
            {
                // These two flags collect problems across all four password kinds. Each message is
                // then shown at most once per click, however many rows fail.
                bool isEmpty = false;
                bool isWrongLength = false;
                // With no password kind checked, the whole block is skipped: no message is shown
                // and nothing is sent.
                if (SetWritePwdCheckbox.IsChecked == true || SetReadPwdCheckbox.IsChecked == true || SetStatusPwdCheckbox.IsChecked == true || SetRemovePwdCheckbox.IsChecked == true)
                {
                    // For a checked kind, old "12345678" with new "ABCDEFGH" passes both tests. A
                    // new password of "1234" sets isWrongLength.
                    if (SetWritePwdCheckbox.IsChecked == true)
                    {
                        if (OldSetWritePwdTxt.Text == "" || NewSetWritePwdTxt.Text == "")
                            isEmpty = true;

                        // An empty box also has length 0, so it fails this test too. An empty
                        // field therefore makes the user see both the empty message and the
                        // 8-character message.
                        if (OldSetWritePwdTxt.Text.Length != 8 || NewSetWritePwdTxt.Text.Length != 8)
                            isWrongLength = true;
                    }
                    // The read, status and remove passwords go through the same two checks as the
                    // write password, each against its own old/new text boxes.
                    if (SetReadPwdCheckbox.IsChecked == true)
                    {
                        if (OldSetReadPwdTxt.Text == "" || NewSetReadPwdTxt.Text == "")
                            isEmpty = true;

                        if (OldSetReadPwdTxt.Text.Length != 8 || NewSetReadPwdTxt.Text.Length != 8)
                            isWrongLength = true;
                    }
                    if (SetStatusPwdCheckbox.IsChecked == true)
                    {
                        if (OldSetStatusPwdTxt.Text == "" || NewSetStatusPwdTxt.Text == "")
                            isEmpty = true;

                        if (OldSetStatusPwdTxt.Text.Length != 8 || NewSetStatusPwdTxt.Text.Length != 8)
                            isWrongLength = true;
                    }
                    if (SetRemovePwdCheckbox.IsChecked == true)
                    {
                        if (OldSetRemovePwdTxt.Text == "" || NewSetRemovePwdTxt.Text == "")
                            isEmpty = true;

                        if (OldSetRemovePwdTxt.Text.Length != 8 || NewSetRemovePwdTxt.Text.Length != 8)
                            isWrongLength = true;
                    }

                    // Both messages can appear in one click. Showing them does not end the method;
                    // only the combined guard below decides whether anything is sent.
                    if (isEmpty)
                        MessageBox.Show(FindResource("ColumnEmpty") as String);
                    if (isWrongLength)
                        MessageBox.Show(FindResource("HintPwd8Len") as String);

                    if (!isEmpty && !isWrongLength)
                    {
                        // A DeviceType other than these four strings matches no case, so nothing
                        // is sent and no message is shown.
                        switch (DeviceType)
                        {
                            case "USB":
                                // The antenna command ending in 1 is sent before the GJB command
                                // and the one ending in 0 after it. The letter after RFID_ANTENNA
                                // matches the transport, U for USB.
                                USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n", null);
                                // The named GJB command is passed with null command text, unlike
                                // the Default calls around it, which carry a literal string.
                                USBConnectAndSendCmd("WritePwdGJB", null, null);
                                USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n", null);
                                // Only the USB branch clears USBConnect.isCMDPass after the three
                                // sends; the RS232 and socket branches do not touch a matching
                                // flag here.
                                USBConnect.isCMDPass = false;
                                break;
                            case "RS232":
                                // RS232 uses the same antenna-on, command, antenna-off order, with
                                // R as the transport letter.
                                SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n", null);
                                SerialPortConnect("WritePwdGJB", null, null);
                                SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n", null);
                                break;
                            case "Ethernet":
                                // Ethernet and WIFI share SocketConnectAndSendCmd. The first
                                // argument "E" or "W" tells them apart and matches the letter in
                                // the antenna command.
                                SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n", null);
                                SocketConnectAndSendCmd("E", "WritePwdGJB", null, null);
                                SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n", null);
                                break;
                            case "WIFI":
                                SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n", null);
                                SocketConnectAndSendCmd("W", "WritePwdGJB", null, null);
                                SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n", null);
                                break;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Writes hex data to a GJB tag. It needs a starting block, an 8-character password, a
        /// chosen memory bank, and data whose length is a multiple of 4 characters.
        /// </summary>
        private void WriteDataGJBBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteDeviceAction(L("ActionWriteGjbData", "写入 GJB 数据"), delegate
            {
                bool isEmpty = false;
                bool isWrongLength = false;
                // The starting block is only tested for being blank; its content is not checked
                // here.
                if (StartingBlockGJBTxt.Text == "")
                    isEmpty = true;

                // SelectedIndex -1 means no memory bank is chosen, which counts as an empty field
                // just like a blank password.
                if (WritePwdGJBTxt.Text == "" || WriteDataMemoryBankCom.SelectedIndex == -1)
                    isEmpty = true;

                // The three literal strings are the hint text in English, Simplified and
                // Traditional Chinese. Data still showing the hint is treated as empty rather than
                // as data.
                if (WriteDataGJBTxt.Text == "" || WriteDataGJBTxt.Text == "Please input Hex format." || WriteDataGJBTxt.Text == "请输入Hex格式" || WriteDataGJBTxt.Text == "請輸入Hex格式")
                    isEmpty = true;
                else if (!(WriteDataGJBTxt.Text == "Please input Hex format." || WriteDataGJBTxt.Text == "请输入Hex格式" || WriteDataGJBTxt.Text == "請輸入Hex格式"))
                {
                    // The data length must be a multiple of 4 characters. "ABCD1234" (8) passes,
                    // while "ABC123" (6) gives 6 % 4 = 2 and is rejected.
                    if (WriteDataGJBTxt.Text.Length % 4 != 0)
                    {
                        isWrongLength = true;
                        // The length hint is shown right away, so it can appear before the
                        // ColumnEmpty message shown further down.
                        MessageBox.Show(FindResource("HintData4MultipleLen") as String);
                    }
                }
                // The password length is tested even when the password is blank. A blank password
                // therefore shows the 8-character hint and then the ColumnEmpty message.
                if (WritePwdGJBTxt.Text.Length != 8)
                {
                    isWrongLength = true;
                    MessageBox.Show(FindResource("HintPwd8Len") as String);
                }

                if (isEmpty)
                    MessageBox.Show(FindResource("ColumnEmpty") as String);

                // Nothing is sent unless every check passed, even though several messages may
                // already have been shown.
                if (!isEmpty && !isWrongLength)
                {
                    switch (DeviceType)
                    {
                        case "USB":
                            USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n", null);
                            // The data write uses the same antenna bracket as the other GJB
                            // commands on every transport.
                            USBConnectAndSendCmd("WriteGJB", null, null);
                            USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n", null);
                            USBConnect.isCMDPass = false;
                            break;
                        case "RS232":
                            SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n", null);
                            SerialPortConnect("WriteGJB", null, null);
                            SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n", null);
                            break;
                        case "Ethernet":
                            SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n", null);
                            SocketConnectAndSendCmd("E", "WriteGJB", null, null);
                            SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n", null);
                            break;
                        case "WIFI":
                            SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n", null);
                            SocketConnectAndSendCmd("W", "WriteGJB", null, null);
                            SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n", null);
                            break;
                    }
                }
            });
        }


        /// <summary>
        /// Sets a GJB status. It needs a status password of exactly 8 characters and selections in
        /// both the memory bank and status combo boxes.
        /// </summary>
        private void SetStatusGJBBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteDeviceAction(L("ActionWriteGjbStatus", "写入 GJB 状态"), delegate
            {
                bool isEmpty = false;
                bool isWrongLength = false;
                // Any blank or unselected field shows the empty message at once, but the method
                // keeps going to the length test.
                if (StatusPwdGJBTxt.Text == "" || StatusMemoryBankCom.SelectedIndex == -1 || StatusCom.SelectedIndex == -1)
                {
                    isEmpty = true;
                    MessageBox.Show(FindResource("ColumnEmpty") as String);
                }
                // This is tested independently of the empty check, so a blank password shows both
                // messages before the guard below blocks the send.
                if (StatusPwdGJBTxt.Text.Length != 8)
                {
                    isWrongLength = true;
                    MessageBox.Show(FindResource("HintPwd8Len") as String);
                }

                if (!isEmpty && !isWrongLength)
                {
                    switch (DeviceType)
                    {
                        case "USB":
                            USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n", null);
                            // SetStatusGJB is sent between antenna on and off, the same as the
                            // write commands.
                            USBConnectAndSendCmd("SetStatusGJB", null, null);
                            USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n", null);
                            USBConnect.isCMDPass = false;
                            break;
                        case "RS232":
                            SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n", null);
                            SerialPortConnect("SetStatusGJB", null, null);
                            SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n", null);
                            break;
                        case "Ethernet":
                            SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n", null);
                            SocketConnectAndSendCmd("E", "SetStatusGJB", null, null);
                            SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n", null);
                            break;
                        case "WIFI":
                            SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n", null);
                            SocketConnectAndSendCmd("W", "SetStatusGJB", null, null);
                            SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n", null);
                            break;
                    }
                }
            });
        }

        /// <summary>
        /// Reads GJB tag data. It needs a memory bank, a character count and a starting block; a
        /// password is needed only for some banks.
        /// </summary>
        private void ReadDataGJBBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteReadAction(L("ActionReadGjbData", "读取 GJB 数据"), delegate
            {
                // If any of the three required inputs is missing, the else branch at the end shows
                // ColumnEmpty.
                if (ReadDataMemoryBankGJBCom.SelectedIndex != -1 && NumberOfCharactersReadGJBTxt.Text != "" && ReadStartingBlockGJBTxt.Text != "")
                {
                    // Memory bank index 0 is read without a password. Any other index needs a
                    // non-empty password of exactly 8 characters.
                    if (ReadDataMemoryBankGJBCom.SelectedIndex != 0 && ReadPwdGJBTxt.Text == "")
                    {
                        MessageBox.Show(FindResource("ColumnEmpty") as String);
                        // This return leaves only the delegate handed to ExecuteReadAction, ending
                        // the read without sending anything.
                        return;
                    }
                    if (ReadDataMemoryBankGJBCom.SelectedIndex != 0 && ReadPwdGJBTxt.Text.Length != 8)
                    {
                        MessageBox.Show(FindResource("HintPwd8Len") as String);
                        return;
                    }
                    // Int32.Parse throws FormatException on non-numeric text and OverflowException
                    // beyond the int range. The count must be even: 6 passes, and 5 gives 5 % 2 =
                    // 1 and is rejected.
                    if (Int32.Parse(NumberOfCharactersReadGJBTxt.Text) % 2 != 0)
                    {
                        MessageBox.Show(FindResource("Char2MultipleLen") as String);
                        return;
                    }

                    switch (DeviceType)
                    {
                        case "USB":
                            USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n", null);
                            // IsReadRFID is raised only for the ReadGJB exchange, not for the
                            // antenna commands around it, and is lowered as soon as that call
                            // returns.
                            USBConnect.IsReadRFID = true;
                            USBConnectAndSendCmd("ReadGJB", null, null);
                            USBConnect.IsReadRFID = false;
                            USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n", null);
                            // As in the write handlers, only the USB path clears isCMDPass once
                            // the sequence ends.
                            USBConnect.isCMDPass = false;
                            break;
                        case "RS232":
                            SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n", null);
                            // RS232 uses the flag on RS232Connect, following the same raise-before
                            // and lower-after order.
                            RS232Connect.IsReadRFID = true;
                            SerialPortConnect("ReadGJB", null, null);
                            RS232Connect.IsReadRFID = false;
                            SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n", null);
                            break;
                        case "Ethernet":
                            SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n", null);
                            // Ethernet and WIFI both use SocketConnect's single IsReadRFID flag;
                            // only the "E"/"W" argument differs.
                            SocketConnect.IsReadRFID = true;
                            SocketConnectAndSendCmd("E", "ReadGJB", null, null);
                            SocketConnect.IsReadRFID = false;
                            SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n", null);
                            break;
                        case "WIFI":
                            SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n", null);
                            SocketConnect.IsReadRFID = true;
                            SocketConnectAndSendCmd("W", "ReadGJB", null, null);
                            SocketConnect.IsReadRFID = false;
                            SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n", null);
                            break;
                    }
                }
                else
                    MessageBox.Show(FindResource("ColumnEmpty") as String);
            });
        }


        /// <summary>
        /// Kills a GJB tag with an 8-character kill password. A blank password shows ColumnEmpty,
        /// and a wrong length shows the length hint.
        /// </summary>
        private void KillTagGJBBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteDeviceAction(L("ActionExecuteGjbKillTag", "执行 GJB Kill Tag"), delegate
            {
                if (KillPwdGJBTxt.Text != "")
                {
                    // Unlike the write handlers, this check returns at once, so only one message
                    // is ever shown.
                    if (KillPwdGJBTxt.Text.Length != 8)
                    {
                        MessageBox.Show(FindResource("HintPwd8Len") as String);
                        return;
                    }

                    switch (DeviceType)
                    {
                        case "USB":
                            USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n", null);
                            // KillTagGJB is sent inside the same antenna-on and antenna-off
                            // bracket.
                            USBConnectAndSendCmd("KillTagGJB", null, null);
                            USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n", null);
                            USBConnect.isCMDPass = false;
                            break;
                        case "RS232":
                            SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n", null);
                            SerialPortConnect("KillTagGJB", null, null);
                            SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n", null);
                            break;
                        case "Ethernet":
                            SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n", null);
                            SocketConnectAndSendCmd("E", "KillTagGJB", null, null);
                            SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n", null);
                            break;
                        case "WIFI":
                            SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n", null);
                            SocketConnectAndSendCmd("W", "KillTagGJB", null, null);
                            SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n", null);
                            break;
                    }
                }
                else
                    MessageBox.Show(FindResource("ColumnEmpty") as String);
            });
        }
        #endregion

        /// <summary>
        /// Sends the FORMFEED command straight away, with no wrapper action and no antenna bracket.
        /// </summary>
        private void FeedBtn_Click(object sender, RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":
                    USBConnectAndSendCmd("Default", "FORMFEED\r\n", null);
                    break;
                case "RS232":
                    SerialPortConnect("Default", "FORMFEED\r\n", null);
                    break;
                case "Ethernet":
                    SocketConnectAndSendCmd("E", "Default", "FORMFEED\r\n", null);
                    break;
                case "WIFI":
                    SocketConnectAndSendCmd("W", "Default", "FORMFEED\r\n", null);
                    break;
            }
        }

        /// <summary>
        /// Each click creates a new UHF_Gen2ErrorCode object and passes it to widowInitial.
        /// </summary>
        private void Hyperlink_Click(object sender, MouseButtonEventArgs e)
        {
            PrinterUtility.UHF_Gen2ErrorCode errorCode = new PrinterUtility.UHF_Gen2ErrorCode();
            widowInitial(errorCode);
        }

        #region GPIO


        /// <summary>
        /// Keeps the data-lock and access-lock checkboxes exclusive: after this click the
        /// access-lock box is cleared if it was checked.
        /// </summary>
        private void WriteDataLockCheckboxBtn_Click(object sender, RoutedEventArgs e)
        {
            if (WriteAccessLockCheckbox.IsChecked.Value)
                WriteAccessLockCheckbox.IsChecked = false;
        }

        /// <summary>
        /// This is the mirror of the handler above: after this click the data-lock box is cleared
        /// if it was checked.
        /// </summary>
        private void WriteAccessLockCheckboxBtn_Click(object sender, RoutedEventArgs e)
        {
            if (WriteDataLockCheckbox.IsChecked.Value)
                WriteDataLockCheckbox.IsChecked = false;
        }


        /// <summary>
        /// Reads the GPO settings. It first blanks all seven GPO rows (signal state, condition, and
        /// both delay and pulse pairs), so nothing from an earlier read or edit remains on screen
        /// while ReadGPO runs.
        /// </summary>
        private void ReadGPOBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteReadAction(L("ActionReadGpo", "读取 GPO"), delegate
            {
                SignalStateGPO1Com.SelectedIndex = -1;
                ConditionGPO1Com.SelectedIndex = -1;
                delay0GPO1Txt.Text = "";
                pulse0GPO1Txt.Text = "";
                delay1GPO1Txt.Text = "";
                pulse1GPO1Txt.Text = "";

                SignalStateGPO2Com.SelectedIndex = -1;
                ConditionGPO2Com.SelectedIndex = -1;
                delay0GPO2Txt.Text = "";
                pulse0GPO2Txt.Text = "";
                delay1GPO2Txt.Text = "";
                pulse1GPO2Txt.Text = "";

                SignalStateGPO3Com.SelectedIndex = -1;
                ConditionGPO3Com.SelectedIndex = -1;
                delay0GPO3Txt.Text = "";
                pulse0GPO3Txt.Text = "";
                delay1GPO3Txt.Text = "";
                pulse1GPO3Txt.Text = "";

                SignalStateGPO4Com.SelectedIndex = -1;
                ConditionGPO4Com.SelectedIndex = -1;
                delay0GPO4Txt.Text = "";
                pulse0GPO4Txt.Text = "";
                delay1GPO4Txt.Text = "";
                pulse1GPO4Txt.Text = "";

                SignalStateGPO5Com.SelectedIndex = -1;
                ConditionGPO5Com.SelectedIndex = -1;
                delay0GPO5Txt.Text = "";
                pulse0GPO5Txt.Text = "";
                delay1GPO5Txt.Text = "";
                pulse1GPO5Txt.Text = "";

                SignalStateGPO6Com.SelectedIndex = -1;
                ConditionGPO6Com.SelectedIndex = -1;
                delay0GPO6Txt.Text = "";
                pulse0GPO6Txt.Text = "";
                delay1GPO6Txt.Text = "";
                pulse1GPO6Txt.Text = "";

                SignalStateGPO7Com.SelectedIndex = -1;
                ConditionGPO7Com.SelectedIndex = -1;
                delay0GPO7Txt.Text = "";
                pulse0GPO7Txt.Text = "";
                delay1GPO7Txt.Text = "";
                pulse1GPO7Txt.Text = "";

                // IsGPIO is raised only around the ReadGPO exchange. GPO reads use no antenna
                // commands.
                switch (DeviceType)
                {
                    case "USB":
                        USBConnect.IsGPIO = true;
                        USBConnectAndSendCmd("ReadGPO", null, null);
                        USBConnect.IsGPIO = false;
                        break;
                    case "RS232":
                        RS232Connect.IsGPIO = true;
                        SerialPortConnect("ReadGPO", null, null);
                        RS232Connect.IsGPIO = false;
                        break;
                    case "Ethernet":
                        SocketConnect.IsGPIO = true;
                        SocketConnectAndSendCmd("E", "ReadGPO", null, null);
                        SocketConnect.IsGPIO = false;
                        break;
                    case "WIFI":
                        SocketConnect.IsGPIO = true;
                        SocketConnectAndSendCmd("W", "ReadGPO", null, null);
                        SocketConnect.IsGPIO = false;
                        break;
                }
            });
        }

        /// <summary>
        /// Writes the GPO settings. Each checked row among GPO1 to GPO7 must have its state,
        /// condition, both delays and both pulses filled in; unchecked rows are not checked at all.
        /// </summary>
        private void SetGPOBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteDeviceAction(L("ActionWriteGpo", "写入 GPO"), delegate
            {
                // The first incomplete checked row shows ColumnEmpty and returns. Later rows are
                // not examined, and nothing is sent.
                if (GPO1Checkbox.IsChecked.Value)
                    if (SignalStateGPO1Com.SelectedIndex == -1 || ConditionGPO1Com.SelectedIndex == -1 || delay0GPO1Txt.Text == "" || delay1GPO1Txt.Text == "" || pulse0GPO1Txt.Text == "" || pulse1GPO1Txt.Text == "")
                    {
                        MessageBox.Show(FindResource("ColumnEmpty") as String);
                        return;
                    }

                if (GPO2Checkbox.IsChecked.Value)
                    if (SignalStateGPO2Com.SelectedIndex == -1 || ConditionGPO2Com.SelectedIndex == -1 || delay0GPO2Txt.Text == "" || delay1GPO2Txt.Text == "" || pulse0GPO2Txt.Text == "" || pulse1GPO2Txt.Text == "")
                    {
                        MessageBox.Show(FindResource("ColumnEmpty") as String);
                        return;
                    }
                if (GPO3Checkbox.IsChecked.Value)
                    if (SignalStateGPO3Com.SelectedIndex == -1 || ConditionGPO3Com.SelectedIndex == -1 || delay0GPO3Txt.Text == "" || delay1GPO3Txt.Text == "" || pulse0GPO3Txt.Text == "" || pulse1GPO3Txt.Text == "")
                    {
                        MessageBox.Show(FindResource("ColumnEmpty") as String);
                        return;
                    }

                if (GPO4Checkbox.IsChecked.Value)
                    if (SignalStateGPO4Com.SelectedIndex == -1 || ConditionGPO4Com.SelectedIndex == -1 || delay0GPO4Txt.Text == "" || delay1GPO4Txt.Text == "" || pulse0GPO4Txt.Text == "" || pulse1GPO4Txt.Text == "")
                    {
                        MessageBox.Show(FindResource("ColumnEmpty") as String);
                        return;
                    }

                if (GPO5Checkbox.IsChecked.Value)
                    if (SignalStateGPO5Com.SelectedIndex == -1 || ConditionGPO5Com.SelectedIndex == -1 || delay0GPO5Txt.Text == "" || delay1GPO5Txt.Text == "" || pulse0GPO5Txt.Text == "" || pulse1GPO5Txt.Text == "")
                    {
                        MessageBox.Show(FindResource("ColumnEmpty") as String);
                        return;
                    }

                if (GPO6Checkbox.IsChecked.Value)
                    if (SignalStateGPO6Com.SelectedIndex == -1 || ConditionGPO6Com.SelectedIndex == -1 || delay0GPO6Txt.Text == "" || delay1GPO6Txt.Text == "" || pulse0GPO6Txt.Text == "" || pulse1GPO6Txt.Text == "")
                    {
                        MessageBox.Show(FindResource("ColumnEmpty") as String);
                        return;
                    }

                if (GPO7Checkbox.IsChecked.Value)
                    if (SignalStateGPO7Com.SelectedIndex == -1 || ConditionGPO7Com.SelectedIndex == -1 || delay0GPO7Txt.Text == "" || delay1GPO7Txt.Text == "" || pulse0GPO7Txt.Text == "" || pulse1GPO7Txt.Text == "")
                    {
                        MessageBox.Show(FindResource("ColumnEmpty") as String);
                        return;
                    }
                // SetGPO is sent with no IsGPIO flag and no antenna commands, unlike the read
                // handlers and the GJB handlers.
                switch (DeviceType)
                {
                    case "USB":
                        USBConnectAndSendCmd("SetGPO", null, null);
                        break;
                    case "RS232":
                        SerialPortConnect("SetGPO", null, null);
                        break;
                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "SetGPO", null, null);
                        break;
                    case "WIFI":
                        SocketConnectAndSendCmd("W", "SetGPO", null, null);
                        break;
                }
            });
        }

        /// <summary>
        /// Reads the GPI settings after blanking the signal state, condition, unit and pulse fields
        /// of all four GPI rows.
        /// </summary>
        private void ReadGPIBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteReadAction(L("ActionReadGpi", "读取 GPI"), delegate
            {
                SignalStateGPI1Com.SelectedIndex = -1;
                ConditionGPI1Com.SelectedIndex = -1;
                GPI1UnitTxt.Text = "";
                pulseGPI1Txt.Text = "";

                SignalStateGPI2Com.SelectedIndex = -1;
                ConditionGPI2Com.SelectedIndex = -1;
                GPI2UnitTxt.Text = "";
                pulseGPI2Txt.Text = "";

                SignalStateGPI3Com.SelectedIndex = -1;
                ConditionGPI3Com.SelectedIndex = -1;
                GPI3UnitTxt.Text = "";
                pulseGPI3Txt.Text = "";

                SignalStateGPI4Com.SelectedIndex = -1;
                ConditionGPI4Com.SelectedIndex = -1;
                GPI4UnitTxt.Text = "";
                pulseGPI4Txt.Text = "";

                // As with GPO, IsGPIO is raised only around the ReadGPI exchange on whichever
                // transport object is in use.
                switch (DeviceType)
                {
                    case "USB":
                        USBConnect.IsGPIO = true;
                        USBConnectAndSendCmd("ReadGPI", null, null);
                        USBConnect.IsGPIO = false;
                        break;
                    case "RS232":
                        RS232Connect.IsGPIO = true;
                        SerialPortConnect("ReadGPI", null, null);
                        RS232Connect.IsGPIO = false;
                        break;
                    case "Ethernet":
                        SocketConnect.IsGPIO = true;
                        SocketConnectAndSendCmd("E", "ReadGPI", null, null);
                        SocketConnect.IsGPIO = false;
                        break;
                    case "WIFI":
                        SocketConnect.IsGPIO = true;
                        SocketConnectAndSendCmd("W", "ReadGPI", null, null);
                        SocketConnect.IsGPIO = false;
                        break;
                }
            });
        }

        /// <summary>
        /// Writes the GPI settings. Each checked row among GPI1 to GPI4 needs a state, a condition
        /// and a pulse value; the unit field depends on the condition.
        /// </summary>
        private void SetGPIBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteDeviceAction(L("ActionWriteGpi", "写入 GPI"), delegate
            {
                if (GPI1Checkbox.IsChecked.Value)
                {
                    if (SignalStateGPI1Com.SelectedIndex == -1 || ConditionGPI1Com.SelectedIndex == -1 || pulseGPI1Txt.Text == "")
                    {
                        MessageBox.Show(FindResource("ColumnEmpty") as String);
                        return;
                    }
                    // The unit text is required only for condition index 4 or 6. With index 4 and
                    // a blank unit, the message is shown and the method returns; with index 5, a
                    // blank unit is accepted.
                    if (ConditionGPI1Com.SelectedIndex == 4 || ConditionGPI1Com.SelectedIndex == 6)
                    {
                        if (GPI1UnitTxt.Text == "")
                        {
                            MessageBox.Show(FindResource("ColumnEmpty") as String);
                            return;
                        }
                    }
                }


                // GPI2 to GPI4 repeat the same two checks. The first failure returns before any
                // command is sent.
                if (GPI2Checkbox.IsChecked.Value)
                {
                    if (SignalStateGPI2Com.SelectedIndex == -1 || ConditionGPI2Com.SelectedIndex == -1 || pulseGPI2Txt.Text == "")
                    {
                        MessageBox.Show(FindResource("ColumnEmpty") as String);
                        return;
                    }
                    if (ConditionGPI2Com.SelectedIndex == 4 || ConditionGPI2Com.SelectedIndex == 6)
                    {
                        if (GPI2UnitTxt.Text == "")
                        {
                            MessageBox.Show(FindResource("ColumnEmpty") as String);
                            return;
                        }
                    }
                }

                if (GPI3Checkbox.IsChecked.Value)
                {
                    if (SignalStateGPI3Com.SelectedIndex == -1 || ConditionGPI3Com.SelectedIndex == -1 || pulseGPI3Txt.Text == "")
                    {
                        MessageBox.Show(FindResource("ColumnEmpty") as String);
                        return;
                    }
                    if (ConditionGPI3Com.SelectedIndex == 4 || ConditionGPI3Com.SelectedIndex == 6)
                    {
                        if (GPI3UnitTxt.Text == "")
                        {
                            MessageBox.Show(FindResource("ColumnEmpty") as String);
                            return;
                        }
                    }
                }

                if (GPI4Checkbox.IsChecked.Value)
                {
                    if (SignalStateGPI4Com.SelectedIndex == -1 || ConditionGPI4Com.SelectedIndex == -1 || pulseGPI4Txt.Text == "")
                    {
                        MessageBox.Show(FindResource("ColumnEmpty") as String);
                        return;
                    }
                    if (ConditionGPI4Com.SelectedIndex == 4 || ConditionGPI4Com.SelectedIndex == 6)
                    {
                        if (GPI4UnitTxt.Text == "")
                        {
                            MessageBox.Show(FindResource("ColumnEmpty") as String);
                            return;
                        }
                    }
                }

                // SetGPI is sent on its own, with no flag and no antenna bracket.
                switch (DeviceType)
                {
                    case "USB":
                        USBConnectAndSendCmd("SetGPI", null, null);
                        break;
                    case "RS232":
                        SerialPortConnect("SetGPI", null, null);
                        break;
                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "SetGPI", null, null);
                        break;
                    case "WIFI":
                        SocketConnectAndSendCmd("W", "SetGPI", null, null);
                        break;
                }
            });
        }

        /// <summary>
        /// Sends the GPIO default command straight away. Its last field is the transport letter U,
        /// R, E or W, matching the connection in use.
        /// </summary>
        private void DefaultGPIOBtn_Click(object sender, RoutedEventArgs e)
        {
            switch (DeviceType)
            {
                case "USB":
                    USBConnectAndSendCmd("Default", "&SET,GPIO,DEFAULT,U\r\n", null);
                    break;
                case "RS232":
                    SerialPortConnect("Default", "&SET,GPIO,DEFAULT,R\r\n", null);
                    break;
                case "Ethernet":
                    SocketConnectAndSendCmd("E", "Default", "&SET,GPIO,DEFAULT,E\r\n", null);
                    break;
                case "WIFI":
                    SocketConnectAndSendCmd("W", "Default", "&SET,GPIO,DEFAULT,W\r\n", null);
                    break;
            }
        }
        #endregion



    }
}
