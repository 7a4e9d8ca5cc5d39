using System;
using System.IO.Ports;
using System.Windows;
using Microsoft.Win32;
using System.Windows.Controls;
using Microsoft.Windows.Controls;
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
            ExecuteDeviceAction(L("ActionWriteRewinderFunction", "写入回卷器功能"), () =>
            {
                if (RewinderOnOffCom.SelectedIndex != -1)
                {
                    switch (DeviceType)
                    {
                        case "USB":
                            EnableOrDisableBtn(false);
                            Tool.USBConnect.USBConnectAndSendCmd("SetREWINDER");
                            break;
                        case "WIFI":
                            Tool.SocketConnect.SocketConnectAndSendCmd("W", "SetREWINDER");
                            break;
                        case "RS232":
                            Tool.RS232Connect.SerialPortConnect("SetREWINDER");
                            break;
                        case "Ethernet":
                            Tool.SocketConnect.SocketConnectAndSendCmd("E", "SetREWINDER");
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
            ExecuteReadAction(L("ActionReadLabelDetectionSettings", "读取标签识别设置"), () =>
            {
                deviceSetAndRead = "TID";
                switch (DeviceType)
                {
                    case "USB":
                        Tool.USBConnect.USBConnectAndSendCmd("DV", "&GET,DV,U,s\r\n", "&GET,DV,U,d\r\n");
                        break;
                    case "WIFI":
                        Tool.SocketConnect.SocketConnectAndSendCmd("W", "DV", "&GET,DV,W,s\r\n", "&GET,DV,W,d\r\n");
                        break;
                    case "RS232":
                        Tool.RS232Connect.SerialPortConnect("DV", "&GET,DV,R,s\r\n", "&GET,DV,R,d\r\n");
                        break;
                    case "Ethernet":
                        Tool.SocketConnect.SocketConnectAndSendCmd("E", "DV", "&GET,DV,E,s\r\n", "&GET,DV,E,d\r\n");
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
            ExecuteDeviceAction(L("ActionWriteLabelDetectionSettings", "写入标签识别设置"), () =>
            {
                deviceSetAndRead = "TID";
                if (GapDetTypeCom.SelectedIndex != -1)
                {
                    switch (DeviceType)
                    {
                        case "USB":
                            EnableOrDisableBtn(false);
                            Tool.USBConnect.USBConnectAndSendCmd("SetDevice");
                            break;
                        case "WIFI":
                            Tool.SocketConnect.SocketConnectAndSendCmd("W", "SetDevice");
                            break;
                        case "RS232":
                            Tool.RS232Connect.SerialPortConnect("SetDevice");
                            break;
                        case "Ethernet":
                            Tool.SocketConnect.SocketConnectAndSendCmd("E", "SetDevice");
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
            switch (DeviceType)
            {
                case "USB":
                    Tool.USBConnect.USBConnectAndSendCmd("", "\r\n");
                    break;
                case "WIFI":
                    Tool.SocketConnect.SocketConnectAndSendCmd("W", "", "\r\n");
                    break;
                case "RS232":
                    Tool.RS232Connect.SerialPortConnect("", "\n");
                    break;
                case "Ethernet":
                    Tool.SocketConnect.SocketConnectAndSendCmd("E", "", "\r\n");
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
            System.Windows.MessageBox.Show(FindResource("DumpModeMessage") as String);
            switch (DeviceType)
            {
                case "USB":
                    Tool.USBConnect.USBConnectAndSendCmd("Default", "&TEST,DUMP,U,1\r\n");
                    break;
                case "WIFI":
                    Tool.SocketConnect.SocketConnectAndSendCmd("W", "Default", "&TEST,DUMP,W,1\r\n");
                    break;
                case "RS232":
                    Tool.RS232Connect.SerialPortConnect("Default", "&TEST,DUMP,R,1\r\n");
                    break;
                case "Ethernet":
                    Tool.SocketConnect.SocketConnectAndSendCmd("E", "Default", "&TEST,DUMP,E,1\r\n");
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
            ExecuteReadAction(L("ActionReadUhfGen2Data", "读取 UHF Gen2 数据"), () =>
            {
                if ((ReadDataMemoryBankCom.SelectedIndex != -1) && (NumberOfCharactersReadTxt.Text != "") && (StartingBlockReadGen2Txt.Text != ""))
                {
                    if (int.Parse(NumberOfCharactersReadTxt.Text) % 2 != 0)
                        System.Windows.MessageBox.Show(FindResource("Char2MultipleLen") as String);
                    else
                    {
                        switch (DeviceType)
                        {
                            case "USB":
                                Tool.USBConnect.USBConnectAndSendCmd("ReadRFIDTagType");
                                Tool.USBConnect.USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n");
                                Tool.USBConnect.IsReadRFID = true;
                                Tool.USBConnect.USBConnectAndSendCmd("ReadUHFGen2");
                                Tool.USBConnect.IsReadRFID = false;
                                Tool.USBConnect.USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n");
                                Tool.USBConnect.isCMDPass = false;
                                break;
                            case "WIFI":
                                Tool.SocketConnect.SocketConnectAndSendCmd("W", "ReadRFIDTagType");
                                Tool.SocketConnect.SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n");
                                Tool.SocketConnect.IsReadRFID = true;
                                Tool.SocketConnect.SocketConnectAndSendCmd("W", "ReadUHFGen2");
                                Tool.SocketConnect.IsReadRFID = false;
                                Tool.SocketConnect.SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n");
                                break;
                            case "RS232":
                                Tool.RS232Connect.SerialPortConnect("ReadRFIDTagType");
                                    Tool.RS232Connect.SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n");
                                Tool.RS232Connect.IsReadRFID = true;
                                    Tool.RS232Connect.SerialPortConnect("ReadUHFGen2");
                                Tool.RS232Connect.IsReadRFID = false;
                                Tool.RS232Connect.SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n");
                                break;
                            case "Ethernet":
                                Tool.SocketConnect.SocketConnectAndSendCmd("E", "ReadRFIDTagType");
                                Tool.SocketConnect.SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n");
                                Tool.SocketConnect.IsReadRFID = true;
                                Tool.SocketConnect.SocketConnectAndSendCmd("E", "ReadUHFGen2");
                                Tool.SocketConnect.IsReadRFID = false;
                                Tool.SocketConnect.SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n");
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
            ExecuteDeviceAction(L("ActionWriteUhfGen2Data", "写入 UHF Gen2 数据"), () =>
            {
                bool isEmpty = false, isErr = false;
                if ((WriteDataUnlockCheckbox.IsChecked == true) || (WriteDataCheckbox.IsChecked == true) || (WriteDataLockCheckbox.IsChecked == true) || (WriteAccessLockCheckbox.IsChecked == true))
                {
                    if (WriteDataMemoryBankGen2Com.SelectedIndex != -1)
                    {
                        if (WriteDataUnlockCheckbox.IsChecked == true)
                        {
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
                        if (WriteDataCheckbox.IsChecked == true)
                        {
                            if ((WriteDataTxt.Text == "") || ((WriteDataTxt.Text == "Please input Hex format.") || (WriteDataTxt.Text == "请输入Hex格式" || WriteDataTxt.Text == "請輸入Hex格式")) || (StartingBlockTxt.Text == ""))
                                isEmpty = true;
                            else
                            {
                                if (WriteDataTxt.Text != "Please input Hex format." && WriteDataTxt.Text != "请输入Hex格式" && WriteDataTxt.Text != "請輸入Hex格式" && WriteDataTxt.Text.Length % 4 != 0)
                                {
                                    isErr = true;
                                    System.Windows.MessageBox.Show(FindResource("HintData4MultipleLen") as String);
                                }
                            }
                        }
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

                        if (!isEmpty && !isErr)
                        {
                            switch (DeviceType)
                            {
                                case "USB":
                                    Tool.USBConnect.USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n");
                                    Tool.USBConnect.USBConnectAndSendCmd("SetDataUHF");
                                    Tool.USBConnect.USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n");
                                    Tool.USBConnect.isCMDPass = false;
                                    break;
                                case "WIFI":
                                    Tool.SocketConnect.SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n");
                                    Tool.SocketConnect.SocketConnectAndSendCmd("W", "SetDataUHF");
                                    Tool.SocketConnect.SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n");
                                    break;
                                case "RS232":
                                    Tool.RS232Connect.SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n");
                                    Tool.RS232Connect.SerialPortConnect("SetDataUHF");
                                    Tool.RS232Connect.SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n");
                                    break;
                                case "Ethernet":
                                    Tool.SocketConnect.SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n");
                                    Tool.SocketConnect.SocketConnectAndSendCmd("E", "SetDataUHF");
                                    Tool.SocketConnect.SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n");
                                    break;
                            }
                        }
                        else
                        {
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
            ExecuteDeviceAction(L("ActionWriteAccessPwd", "写入 Access Pwd"), () =>
            {
                bool isEmpty = false, isErr = false;
                if ((SetAccessPwdUnlockCheckbox.IsChecked == true) || (SetAccessPwdLockCheckbox.IsChecked == true) || (SetAccessPwdCheckbox.IsChecked == true))
                {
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
                    if (SetAccessPwdCheckbox.IsChecked == true)
                    {
                        if ((WriteAccessPwdTxt.Text == "") || ((WriteAccessPwdTxt.Text == "Please input Hex format.") || (WriteAccessPwdTxt.Text == "请输入Hex格式" || WriteAccessPwdTxt.Text == "請輸入Hex格式")))
                            isEmpty = true;
                        else
                        {
                            if (WriteAccessPwdTxt.Text != "Please input Hex format." && WriteAccessPwdTxt.Text != "请输入Hex格式" && WriteAccessPwdTxt.Text != "請輸入Hex格式" && WriteAccessPwdTxt.Text.Length != 8)
                            {
                                isErr = true;
                                System.Windows.MessageBox.Show(FindResource("HintPwd8Len") as String);
                            }
                        }
                    }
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

                    if (!isEmpty && !isErr)
                    {
                        switch (DeviceType)
                        {
                            case "USB":
                                Tool.USBConnect.USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n");
                                Tool.USBConnect.USBConnectAndSendCmd("SetAccessPwdUHF");
                                Tool.USBConnect.USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n");
                                Tool.USBConnect.isCMDPass = false;
                                break;
                            case "WIFI":
                                Tool.SocketConnect.SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n");
                                Tool.SocketConnect.SocketConnectAndSendCmd("W", "SetAccessPwdUHF");
                                Tool.SocketConnect.SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n");
                                break;
                            case "RS232":
                                Tool.RS232Connect.SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n");
                                Tool.RS232Connect.SerialPortConnect("SetAccessPwdUHF");
                                Tool.RS232Connect.SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n");
                                break;
                            case "Ethernet":
                                Tool.SocketConnect.SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n");
                                Tool.SocketConnect.SocketConnectAndSendCmd("E", "SetAccessPwdUHF");
                                Tool.SocketConnect.SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n");
                                break;
                        }
                    }
                    else
                    {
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
            ExecuteReadAction(L("ActionReadAccessPwd", "读取 Access Pwd"), () =>
            {
                if (ReadAccessPwdPwdChk.IsChecked == true)
                {
                    if (ReadAccessPwdPwdTxt.Text != "")
                    {
                        if (ReadAccessPwdPwdTxt.Text.Length != 8)
                            System.Windows.MessageBox.Show(FindResource("HintPwd8Len") as String);
                        else
                        {
                            switch (DeviceType)
                            {
                                case "USB":
                                    Tool.USBConnect.USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n");
                                    Tool.USBConnect.USBConnectAndSendCmd("ReadAccessPwdUHF");
                                    Tool.USBConnect.USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n");
                                    Tool.USBConnect.isCMDPass = false;
                                    break;
                                case "WIFI":
                                    Tool.SocketConnect.SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n");
                                    Tool.SocketConnect.SocketConnectAndSendCmd("W", "ReadAccessPwdUHF");
                                    Tool.SocketConnect.SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n");
                                    break;
                                case "RS232":
                                    Tool.RS232Connect.SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n");
                                    Tool.RS232Connect.SerialPortConnect("ReadAccessPwdUHF");
                                    Tool.RS232Connect.SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n");
                                    break;
                                case "Ethernet":
                                    Tool.SocketConnect.SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n");
                                    Tool.SocketConnect.SocketConnectAndSendCmd("E", "ReadAccessPwdUHF");
                                    Tool.SocketConnect.SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n");
                                    break;
                            }
                        }
                    }
                    else
                        System.Windows.MessageBox.Show(FindResource("ColumnEmpty") as String);
                }
                else
                {
                    switch (DeviceType)
                    {
                        case "USB":
                            Tool.USBConnect.USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n");
                            Tool.USBConnect.USBConnectAndSendCmd("ReadAccessPwdUHF");
                            Tool.USBConnect.USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n");
                            Tool.USBConnect.isCMDPass = false;
                            break;
                        case "WIFI":
                            Tool.SocketConnect.SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n");
                            Tool.SocketConnect.SocketConnectAndSendCmd("W", "ReadAccessPwdUHF");
                            Tool.SocketConnect.SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n");
                            break;
                        case "RS232":
                            Tool.RS232Connect.SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n");
                            Tool.RS232Connect.SerialPortConnect("ReadAccessPwdUHF");
                            Tool.RS232Connect.SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n");
                            break;
                        case "Ethernet":
                            Tool.SocketConnect.SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n");
                            Tool.SocketConnect.SocketConnectAndSendCmd("E", "ReadAccessPwdUHF");
                            Tool.SocketConnect.SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n");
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
            ExecuteDeviceAction(L("ActionWriteKillPwd", "写入 Kill Pwd"), () =>
            {
                bool isEmpty = false, isErr = false;
                if ((KillUnlockCheckbox.IsChecked == true) || (WriteKillPasswordCheckbox.IsChecked == true) || (KillLockCheckbox.IsChecked == true))
                {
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
                    if (WriteKillPasswordCheckbox.IsChecked == true)
                    {
                        if ((WriteKillPwdTxt.Text == "") || ((WriteKillPwdTxt.Text == "Please input Hex format.") || (WriteKillPwdTxt.Text == "请输入Hex格式" || WriteKillPwdTxt.Text == "請輸入Hex格式")))
                            isEmpty = true;
                        else
                        {
                            if (WriteKillPwdTxt.Text != "Please input Hex format." && WriteKillPwdTxt.Text != "请输入Hex格式" && WriteKillPwdTxt.Text != "請輸入Hex格式" && WriteKillPwdTxt.Text.Length != 8)
                            {
                                isErr = true;
                                System.Windows.MessageBox.Show(FindResource("HintPwd8Len") as String);
                            }
                        }
                    }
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

                    if (!isEmpty && !isErr)
                    {
                        switch (DeviceType)
                        {
                            case "USB":
                                Tool.USBConnect.USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n");
                                Tool.USBConnect.USBConnectAndSendCmd("SetKillPwdUHF");
                                Tool.USBConnect.USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n");
                                Tool.USBConnect.isCMDPass = false;
                                break;
                            case "WIFI":
                                Tool.SocketConnect.SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n");
                                Tool.SocketConnect.SocketConnectAndSendCmd("W", "SetKillPwdUHF");
                                Tool.SocketConnect.SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n");
                                break;
                            case "RS232":
                                Tool.RS232Connect.SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n");
                                Tool.RS232Connect.SerialPortConnect("SetKillPwdUHF");
                                Tool.RS232Connect.SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n");
                                break;
                            case "Ethernet":
                                Tool.SocketConnect.SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n");
                                Tool.SocketConnect.SocketConnectAndSendCmd("E", "SetKillPwdUHF");
                                Tool.SocketConnect.SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n");
                                break;
                        }
                    }
                    else
                    {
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
            ExecuteReadAction(L("ActionReadKillPwd", "读取 Kill Pwd"), () =>
            {
                if (ReadKillPwdPwdChk.IsChecked == true)
                {
                    if (ReadKillPwdPwdTxt.Text != "")
                    {
                        if (ReadKillPwdPwdTxt.Text.Length != 8)
                            System.Windows.MessageBox.Show(FindResource("HintPwd8Len") as String);
                        else
                        {
                            switch (DeviceType)
                            {
                                case "USB":
                                    Tool.USBConnect.USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n");
                                    Tool.USBConnect.USBConnectAndSendCmd("ReadKillPwdUHF");
                                    Tool.USBConnect.USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n");
                                    Tool.USBConnect.isCMDPass = false;
                                    break;
                                case "WIFI":
                                    Tool.SocketConnect.SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n");
                                    Tool.SocketConnect.SocketConnectAndSendCmd("W", "ReadKillPwdUHF");
                                    Tool.SocketConnect.SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n");
                                    break;
                                case "RS232":
                                    Tool.RS232Connect.SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n");
                                    Tool.RS232Connect.SerialPortConnect("ReadKillPwdUHF");
                                    Tool.RS232Connect.SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n");
                                    break;
                                case "Ethernet":
                                    Tool.SocketConnect.SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n");
                                    Tool.SocketConnect.SocketConnectAndSendCmd("E", "ReadKillPwdUHF");
                                    Tool.SocketConnect.SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n");
                                    break;
                            }
                        }
                    }
                    else
                        System.Windows.MessageBox.Show(FindResource("ColumnEmpty") as String);
                }
                else
                {
                    switch (DeviceType)
                    {
                        case "USB":
                            Tool.USBConnect.USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n");
                            Tool.USBConnect.USBConnectAndSendCmd("ReadKillPwdUHF");
                            Tool.USBConnect.USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n");
                            Tool.USBConnect.isCMDPass = false;
                            break;
                        case "WIFI":
                            Tool.SocketConnect.SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n");
                            Tool.SocketConnect.SocketConnectAndSendCmd("W", "ReadKillPwdUHF");
                            Tool.SocketConnect.SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n");
                            break;
                        case "RS232":
                            Tool.RS232Connect.SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n");
                            Tool.RS232Connect.SerialPortConnect("ReadKillPwdUHF");
                            Tool.RS232Connect.SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n");
                            break;
                        case "Ethernet":
                            Tool.SocketConnect.SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n");
                            Tool.SocketConnect.SocketConnectAndSendCmd("E", "ReadKillPwdUHF");
                            Tool.SocketConnect.SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n");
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
            ExecuteDeviceAction(L("ActionExecuteKillTag", "执行 Kill Tag"), () =>
            {
                if (RemoveTagKillPwdTxt.Text != "")
                {
                    if (RemoveTagKillPwdTxt.Text.Length != 8)
                        System.Windows.MessageBox.Show(FindResource("HintPwd8Len") as String);
                    else
                    {
                        switch (DeviceType)
                        {
                            case "USB":
                                Tool.USBConnect.USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,1\r\n");
                                Tool.USBConnect.USBConnectAndSendCmd("KillTagUHF");
                                Tool.USBConnect.USBConnectAndSendCmd("Default", "&RFID_ANTENNA,U,0\r\n");
                                Tool.USBConnect.isCMDPass = false;
                                break;
                            case "WIFI":
                                Tool.SocketConnect.SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,1\r\n");
                                Tool.SocketConnect.SocketConnectAndSendCmd("W", "KillTagUHF");
                                Tool.SocketConnect.SocketConnectAndSendCmd("W", "Default", "&RFID_ANTENNA,W,0\r\n");
                                break;
                            case "RS232":
                                Tool.RS232Connect.SerialPortConnect("Default", "&RFID_ANTENNA,R,1\r\n");
                                Tool.RS232Connect.SerialPortConnect("KillTagUHF");
                                Tool.RS232Connect.SerialPortConnect("Default", "&RFID_ANTENNA,R,0\r\n");
                                break;
                            case "Ethernet":
                                Tool.SocketConnect.SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,1\r\n");
                                Tool.SocketConnect.SocketConnectAndSendCmd("E", "KillTagUHF");
                                Tool.SocketConnect.SocketConnectAndSendCmd("E", "Default", "&RFID_ANTENNA,E,0\r\n");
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
