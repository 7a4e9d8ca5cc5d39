/*
 * Lets the main window's buttons send printer commands over whichever link DeviceType names: USB,
 * WIFI, RS232 or Ethernet. Each handler reads DeviceType, picks USBConnectAndSendCmd,
 * SerialPortConnect or SocketConnectAndSendCmd (with "W" or "E"), and passes a mode name plus up
 * to two command strings. Most handlers run inside ExecuteDeviceAction or ExecuteReadAction with a
 * localized label, while the factory-default, restart, test-page and cut handlers call the
 * transports directly. The handlers share state: DeviceType, the DramRadio/FlashRadio/NandRadio
 * choice mapped to memory letters r/f/e, diskSelection, the static isFormat and
 * USBConnect.IsSetRFIDModule. A DeviceType other than the four known strings sends nothing.
 */
using System;
using System.CodeDom.Compiler;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using Microsoft.Win32;
using PirnterUtility.Models;
using PirnterUtility.Struct;
using PirnterUtility.Tool;
using PrinterUtility;

namespace PirnterUtility
{
	public partial class MainWindow : Window
	{
        /// <summary>
        /// Uploads files through the selected link. The letter passed to ConvertUploadFiletoArray
        /// matches the link (U for USB, W for WIFI, R for RS232, E for Ethernet), and it is called
        /// before the UploadFileList send on that same link.
        /// </summary>
        private void UpLoadFileBtn_Click(object sender, RoutedEventArgs e)
        {
            // ExecuteDeviceAction receives a label looked up through L, with the Chinese text as
            // the fallback, and the delegate that does the sends.
            ExecuteDeviceAction(L("ActionUploadFile", "上传文件"), delegate
            {
                string deviceType = DeviceType;
                if (deviceType == "USB")
                {
                    ConvertUploadFiletoArray("U");
                    // Both command slots are null for UploadFileList, so the mode name and the
                    // earlier ConvertUploadFiletoArray call are all that feed this send.
                    USBConnectAndSendCmd("UploadFileList", null, null, false);
                    return;
                }
                if (deviceType == "WIFI")
                {
                    // On WIFI the upload is followed by a file-list reload for whichever memory
                    // radio is checked; the USB and RS232 branches do not reload.
                    ConvertUploadFiletoArray("W");
                    SocketConnectAndSendCmd("W", "UploadFileList", null, null, false);
                    if (DramRadio.IsChecked == true)
                    {
                        // LoadMemoryFile takes two commands that differ only in the fourth field
                        // (s, then d). The last field is the memory letter: r for DramRadio, f for
                        // FlashRadio, e for NandRadio. If no radio is checked, no reload is sent.
                        SocketConnectAndSendCmd("W", "LoadMemoryFile", "&TEST,FILELIST,W,s,r\r\n", "&TEST,FILELIST,W,d,r\r\n", false);
                        return;
                    }
                    if (FlashRadio.IsChecked == true)
                    {
                        SocketConnectAndSendCmd("W", "LoadMemoryFile", "&TEST,FILELIST,W,s,f\r\n", "&TEST,FILELIST,W,d,f\r\n", false);
                        return;
                    }
                    if (NandRadio.IsChecked == true)
                    {
                        SocketConnectAndSendCmd("W", "LoadMemoryFile", "&TEST,FILELIST,W,s,e\r\n", "&TEST,FILELIST,W,d,e\r\n", false);
                        return;
                    }
                    return;
                }
                else if (deviceType == "RS232")
                {
                    ConvertUploadFiletoArray("R");
                    // SerialPortConnect takes no link selector, unlike SocketConnectAndSendCmd,
                    // whose first argument picks W or E.
                    SerialPortConnect("UploadFileList", null, null, false);
                    return;
                }
                else
                {
                    // Any other DeviceType, including null, ends here without sending.
                    if (!(deviceType == "Ethernet"))
                    {
                        return;
                    }
                    // Follows the same sequence as the WIFI branch, with E as both the socket
                    // selector and the command letter. For example, with Flash checked it sends
                    // "&TEST,FILELIST,E,s,f\r\n" and then "&TEST,FILELIST,E,d,f\r\n".
                    ConvertUploadFiletoArray("E");
                    SocketConnectAndSendCmd("E", "UploadFileList", null, null, false);
                    if (DramRadio.IsChecked == true)
                    {
                        SocketConnectAndSendCmd("E", "LoadMemoryFile", "&TEST,FILELIST,E,s,r\r\n", "&TEST,FILELIST,E,d,r\r\n", false);
                        return;
                    }
                    if (FlashRadio.IsChecked == true)
                    {
                        SocketConnectAndSendCmd("E", "LoadMemoryFile", "&TEST,FILELIST,E,s,f\r\n", "&TEST,FILELIST,E,d,f\r\n", false);
                        return;
                    }
                    if (NandRadio.IsChecked == true)
                    {
                        SocketConnectAndSendCmd("E", "LoadMemoryFile", "&TEST,FILELIST,E,s,e\r\n", "&TEST,FILELIST,E,d,e\r\n", false);
                    }
                    return;
                }
            });
        }

		/// <summary>
		/// Opens the RTC window after copying in the connection settings for the current link only.
		/// Settings for the other links are left unset on the new instance.
		/// </summary>
		private void RTCBtn_Click(object sender, RoutedEventArgs e)
		{
			RTC rtc = new RTC();
			rtc.DeviceType = this.DeviceType;
			switch (this.DeviceType)
			{
			case "USB":
				// The USB path comes from the static MainWindow.USBpath, while the other links
				// copy instance properties.
				rtc.USBpath = MainWindow.USBpath;
				break;
			case "WIFI":
				rtc.WIFIIPAddress = this.WIFIIPAddress;
				rtc.WifiProtNo = this.WifiProtNo;
				break;
			case "RS232":
				rtc.RS232PortName = this.RS232PortName;
				break;
			case "Ethernet":
				rtc.EthernetIP = this.EthernetIP;
				rtc.EthernetPort = this.EthernetPort;
				break;
			}
			// For an unrecognized DeviceType, the RTC window still opens with only DeviceType set.
			this.widowInitial(rtc);
		}

		/// <summary>
		/// Sends "&amp;DEFAULT,f" over the current link. This handler and the next four call the
		/// transports directly, not through ExecuteDeviceAction, so they get neither its label nor
		/// anything else it adds.
		/// </summary>
		private void FactoryDefaultBtn_Click(object sender, RoutedEventArgs e)
		{
			string deviceType = this.DeviceType;
			// The null check is needed because these handlers call Equals on the string. With it,
			// a null DeviceType sends nothing instead of throwing.
			if (deviceType != null)
			{
				if (deviceType.Equals("USB"))
				{
					// "Default" is the mode name used for one-line commands, which is why the
					// second command slot is null.
					this.USBConnectAndSendCmd("Default", "&DEFAULT,f\r\n", null, false);
					return;
				}
				if (deviceType.Equals("RS232"))
				{
					this.SerialPortConnect("Default", "&DEFAULT,f\r\n", null, false);
					return;
				}
				if (deviceType.Equals("WIFI"))
				{
					// WIFI and Ethernet share SocketConnectAndSendCmd, and its first argument "W"
					// or "E" selects the link.
					this.SocketConnectAndSendCmd("W", "Default", "&DEFAULT,f\r\n", null, false);
					return;
				}
				if (deviceType.Equals("Ethernet"))
				{
					this.SocketConnectAndSendCmd("E", "Default", "&DEFAULT,f\r\n", null, false);
					return;
				}
			}
		}

		/// <summary>
		/// Sends "&amp;RESET_PRINTER" using the same dispatch as FactoryDefaultBtn_Click.
		/// </summary>
		private void RestartBtn_Click(object sender, RoutedEventArgs e)
		{
			string deviceType = this.DeviceType;
			if (deviceType != null)
			{
				if (deviceType.Equals("USB"))
				{
					this.USBConnectAndSendCmd("Default", "&RESET_PRINTER\r\n", null, false);
					return;
				}
				if (deviceType.Equals("RS232"))
				{
					this.SerialPortConnect("Default", "&RESET_PRINTER\r\n", null, false);
					return;
				}
				if (deviceType.Equals("WIFI"))
				{
					this.SocketConnectAndSendCmd("W", "Default", "&RESET_PRINTER\r\n", null, false);
					return;
				}
				if (deviceType.Equals("Ethernet"))
				{
					this.SocketConnectAndSendCmd("E", "Default", "&RESET_PRINTER\r\n", null, false);
					return;
				}
			}
		}

		/// <summary>
		/// Sends "&amp;TESTPRINT,n" using the same dispatch.
		/// </summary>
		private void PrintTestPageBtn_Click(object sender, RoutedEventArgs e)
		{
			string deviceType = this.DeviceType;
			if (deviceType != null)
			{
				if (deviceType.Equals("USB"))
				{
					this.USBConnectAndSendCmd("Default", "&TESTPRINT,n\r\n", null, false);
					return;
				}
				if (deviceType.Equals("RS232"))
				{
					this.SerialPortConnect("Default", "&TESTPRINT,n\r\n", null, false);
					return;
				}
				if (deviceType.Equals("WIFI"))
				{
					this.SocketConnectAndSendCmd("W", "Default", "&TESTPRINT,n\r\n", null, false);
					return;
				}
				if (deviceType.Equals("Ethernet"))
				{
					this.SocketConnectAndSendCmd("E", "Default", "&TESTPRINT,n\r\n", null, false);
					return;
				}
			}
		}

		/// <summary>
		/// CutForwardBtn_Click and CutBackwardBtn_Click differ only in the CUT argument: 1 here, 0
		/// in the backward handler.
		/// </summary>
		private void CutForwardBtn_Click(object sender, RoutedEventArgs e)
		{
			string deviceType = this.DeviceType;
			if (deviceType != null)
			{
				if (deviceType.Equals("USB"))
				{
					this.USBConnectAndSendCmd("Default", "&CUT,1\r\n", null, false);
					return;
				}
				if (deviceType.Equals("RS232"))
				{
					this.SerialPortConnect("Default", "&CUT,1\r\n", null, false);
					return;
				}
				if (deviceType.Equals("WIFI"))
				{
					this.SocketConnectAndSendCmd("W", "Default", "&CUT,1\r\n", null, false);
					return;
				}
				if (deviceType.Equals("Ethernet"))
				{
					this.SocketConnectAndSendCmd("E", "Default", "&CUT,1\r\n", null, false);
					return;
				}
			}
		}

		private void CutBackwardBtn_Click(object sender, RoutedEventArgs e)
		{
			string deviceType = this.DeviceType;
			if (deviceType != null)
			{
				if (deviceType.Equals("USB"))
				{
					this.USBConnectAndSendCmd("Default", "&CUT,0\r\n", null, false);
					return;
				}
				if (deviceType.Equals("RS232"))
				{
					this.SerialPortConnect("Default", "&CUT,0\r\n", null, false);
					return;
				}
				if (deviceType.Equals("WIFI"))
				{
					this.SocketConnectAndSendCmd("W", "Default", "&CUT,0\r\n", null, false);
					return;
				}
				if (deviceType.Equals("Ethernet"))
				{
					this.SocketConnectAndSendCmd("E", "Default", "&CUT,0\r\n", null, false);
					return;
				}
			}
		}

        /// <summary>
        /// Reads auto.bas from the printer. Read-type handlers in this file are wrapped in
        /// ExecuteReadAction, and write-type ones in ExecuteDeviceAction.
        /// </summary>
        private void QueryBasBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteReadAction(L("ActionQueryAutoBas", "查询 auto.bas"), delegate
            {
                string deviceType = DeviceType;
                // The == comparisons are null-safe, so no separate null check is needed. A null or
                // unknown type reaches the final check and returns.
                if (deviceType == "USB")
                {
                    // The third field of the command names the link it goes over (U, W, R, E).
                    // Every command in this file that carries a link letter pairs it with the
                    // matching transport call.
                    USBConnectAndSendCmd("ReceiveStrAuto", "&TEST,READ,U,AUTOBAS\r\n", null, false);
                    return;
                }
                if (deviceType == "WIFI")
                {
                    SocketConnectAndSendCmd("W", "ReceiveStrAuto", "&TEST,READ,W,AUTOBAS\r\n", null, false);
                    return;
                }
                if (deviceType == "RS232")
                {
                    SerialPortConnect("ReceiveStrAuto", "&TEST,READ,R,AUTOBAS\r\n", null, false);
                    return;
                }
                if (deviceType != "Ethernet")
                {
                    return;
                }
                SocketConnectAndSendCmd("E", "ReceiveStrAuto", "&TEST,READ,E,AUTOBAS\r\n", null, false);
            });
        }

        /// <summary>
        /// Sends the escape character followed by "!C", with no "\r\n" terminator, unlike the
        /// ampersand commands elsewhere in this file.
        /// </summary>
        private void ExitBasicBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteDeviceAction(L("ActionExitBasic", "离开 BASIC"), delegate
            {
                string deviceType = DeviceType;
                if (deviceType == "USB")
                {
                    USBConnectAndSendCmd("Default", "\u001B!C", null, false);
                    return;
                }
                if (deviceType == "WIFI")
                {
                    SocketConnectAndSendCmd("W", "Default", "\u001B!C", null, false);
                    return;
                }
                if (deviceType == "RS232")
                {
                    SerialPortConnect("Default", "\u001B!C", null, false);
                    return;
                }
                if (deviceType != "Ethernet")
                {
                    return;
                }
                SocketConnectAndSendCmd("E", "Default", "\u001B!C", null, false);
            });
        }

        /// <summary>
        /// Sends the DISK ENABLE command with mode ReceiveStrMS over the current link.
        /// </summary>
        private void EnableMStorageBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteDeviceAction(L("ActionStartMassStorage", "启动 Mass Storage"), delegate
            {
                string deviceType = DeviceType;
                if (deviceType == "USB")
                {
                    USBConnectAndSendCmd("ReceiveStrMS", "&TEST,DISK,U,ENABLE\r\n", null, false);
                    return;
                }
                if (deviceType == "WIFI")
                {
                    SocketConnectAndSendCmd("W", "ReceiveStrMS", "&TEST,DISK,W,ENABLE\r\n", null, false);
                    return;
                }
                if (deviceType == "RS232")
                {
                    SerialPortConnect("ReceiveStrMS", "&TEST,DISK,R,ENABLE\r\n", null, false);
                    return;
                }
                if (deviceType != "Ethernet")
                {
                    return;
                }
                SocketConnectAndSendCmd("E", "ReceiveStrMS", "&TEST,DISK,E,ENABLE\r\n", null, false);
            });
        }

        /// <summary>
        /// Formats a disk after a confirmation step: a ChkFormat window is passed to widowInitial,
        /// and then the static MainWindow.isFormat is read. A format command is sent only when
        /// isFormat is true.
        /// </summary>
        private void FormatDiskBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteDeviceAction(L("ActionFormatDisk", "格式化磁盘"), delegate
            {
                ChkFormat chkFormat = new ChkFormat();
                widowInitial(chkFormat);
                // isFormat is set outside this method and read only after widowInitial returns, so
                // the order of these lines matters.
                if (MainWindow.isFormat)
                {
                    string deviceType = DeviceType;
                    if (deviceType == "USB")
                    {
                        // diskSelection is appended as text. For example, a value whose text is 1
                        // gives "&TEST,DISK,U,FORMAT,1\r\n" on USB. GetDiskInfoBtn_Click uses the
                        // same field.
                        USBConnectAndSendCmd("ReceiveStrFormat", "&TEST,DISK,U,FORMAT," + diskSelection.ToString() + "\r\n", null, false);
                        return;
                    }
                    if (deviceType == "WIFI")
                    {
                        SocketConnectAndSendCmd("W", "ReceiveStrFormat", "&TEST,DISK,W,FORMAT," + diskSelection.ToString() + "\r\n", null, false);
                        return;
                    }
                    if (deviceType == "RS232")
                    {
                        SerialPortConnect("ReceiveStrFormat", "&TEST,DISK,R,FORMAT," + diskSelection.ToString() + "\r\n", null, false);
                        return;
                    }
                    if (deviceType != "Ethernet")
                    {
                        return;
                    }
                    SocketConnectAndSendCmd("E", "ReceiveStrFormat", "&TEST,DISK,E,FORMAT," + diskSelection.ToString() + "\r\n", null, false);
                }
            });
        }

        /// <summary>
        /// Reads disk information for the disk in diskSelection, with the same link dispatch as
        /// FormatDiskBtn_Click but no confirmation step.
        /// </summary>
        private void GetDiskInfoBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteReadAction(L("ActionGetDiskInfo", "获取磁盘信息"), delegate
            {
                string deviceType = DeviceType;
                if (deviceType == "USB")
                {
                    USBConnectAndSendCmd("ReceiveStrDInfo", "&TEST,DISK,U,INFO," + diskSelection.ToString() + "\r\n", null, false);
                    return;
                }
                if (deviceType == "WIFI")
                {
                    SocketConnectAndSendCmd("W", "ReceiveStrDInfo", "&TEST,DISK,W,INFO," + diskSelection.ToString() + "\r\n", null, false);
                    return;
                }
                if (deviceType == "RS232")
                {
                    SerialPortConnect("ReceiveStrDInfo", "&TEST,DISK,R,INFO," + diskSelection.ToString() + "\r\n", null, false);
                    return;
                }
                if (deviceType != "Ethernet")
                {
                    return;
                }
                SocketConnectAndSendCmd("E", "ReceiveStrDInfo", "&TEST,DISK,E,INFO," + diskSelection.ToString() + "\r\n", null, false);
            });
        }

        /// <summary>
        /// Reloads the file list for the memory chosen by the radios. Each LoadMemoryFile call
        /// passes two commands whose fourth field is s and then d, ending with the memory letter.
        /// </summary>
        private void LoadFileListBotton_Click(object sender, RoutedEventArgs e)
        {
            ExecuteReadAction(L("ActionReadFileList", "读取文件列表"), delegate
            {
                string deviceType = DeviceType;
                if (deviceType == "USB")
                {
                    // isGetDPI is set only on the USB path, and before the radio check, so it is
                    // set even when no radio is checked and nothing is sent.
                    isGetDPI = true;
                    // The radios are tested in the fixed order Dram, Flash, Nand, and the first
                    // checked one decides the command.
                    if (DramRadio.IsChecked == true)
                    {
                        USBConnectAndSendCmd("LoadMemoryFile", "&TEST,FILELIST,U,s,r\r\n", "&TEST,FILELIST,U,d,r\r\n", false);
                        return;
                    }
                    if (FlashRadio.IsChecked == true)
                    {
                        USBConnectAndSendCmd("LoadMemoryFile", "&TEST,FILELIST,U,s,f\r\n", "&TEST,FILELIST,U,d,f\r\n", false);
                        return;
                    }
                    if (NandRadio.IsChecked == true)
                    {
                        USBConnectAndSendCmd("LoadMemoryFile", "&TEST,FILELIST,U,s,e\r\n", "&TEST,FILELIST,U,d,e\r\n", false);
                        return;
                    }
                    return;
                }
                else if (deviceType == "WIFI")
                {
                    if (DramRadio.IsChecked == true)
                    {
                        SocketConnectAndSendCmd("W", "LoadMemoryFile", "&TEST,FILELIST,W,s,r\r\n", "&TEST,FILELIST,W,d,r\r\n", false);
                        return;
                    }
                    if (FlashRadio.IsChecked == true)
                    {
                        SocketConnectAndSendCmd("W", "LoadMemoryFile", "&TEST,FILELIST,W,s,f\r\n", "&TEST,FILELIST,W,d,f\r\n", false);
                        return;
                    }
                    if (NandRadio.IsChecked == true)
                    {
                        SocketConnectAndSendCmd("W", "LoadMemoryFile", "&TEST,FILELIST,W,s,e\r\n", "&TEST,FILELIST,W,d,e\r\n", false);
                        return;
                    }
                    return;
                }
                else if (deviceType == "RS232")
                {
                    if (DramRadio.IsChecked == true)
                    {
                        SerialPortConnect("LoadMemoryFile", "&TEST,FILELIST,R,s,r\r\n", "&TEST,FILELIST,R,d,r\r\n", false);
                        return;
                    }
                    if (FlashRadio.IsChecked == true)
                    {
                        SerialPortConnect("LoadMemoryFile", "&TEST,FILELIST,R,s,f\r\n", "&TEST,FILELIST,R,d,f\r\n", false);
                        return;
                    }
                    if (NandRadio.IsChecked == true)
                    {
                        SerialPortConnect("LoadMemoryFile", "&TEST,FILELIST,R,s,e\r\n", "&TEST,FILELIST,R,d,e\r\n", false);
                        return;
                    }
                    return;
                }
                else
                {
                    // An unknown or null DeviceType sends nothing.
                    if (!(deviceType == "Ethernet"))
                    {
                        return;
                    }
                    if (DramRadio.IsChecked == true)
                    {
                        SocketConnectAndSendCmd("E", "LoadMemoryFile", "&TEST,FILELIST,E,s,r\r\n", "&TEST,FILELIST,E,d,r\r\n", false);
                        return;
                    }
                    if (FlashRadio.IsChecked == true)
                    {
                        SocketConnectAndSendCmd("E", "LoadMemoryFile", "&TEST,FILELIST,E,s,f\r\n", "&TEST,FILELIST,E,d,f\r\n", false);
                        return;
                    }
                    if (NandRadio.IsChecked == true)
                    {
                        SocketConnectAndSendCmd("E", "LoadMemoryFile", "&TEST,FILELIST,E,s,e\r\n", "&TEST,FILELIST,E,d,e\r\n", false);
                    }
                    return;
                }
            });
        }

        /// <summary>
        /// Deletes the first selected file from the memory chosen by the radios. On the WIFI and
        /// Ethernet links, it then reloads the list.
        /// </summary>
        private void DeleteFileListBotton_Click(object sender, RoutedEventArgs e)
        {
            ExecuteDeviceAction(L("ActionDeleteFile", "删除文件"), delegate
            {
                // memoryType stays null when no radio is checked. C# concatenation treats null as
                // empty, which gives, for example, "&FILEDELETE,U,,name\r\n".
                string memoryType = null;
                if (DramRadio.IsChecked == true)
                {
                    memoryType = "r";
                }
                else if (FlashRadio.IsChecked == true)
                {
                    memoryType = "f";
                }
                else if (NandRadio.IsChecked == true)
                {
                    memoryType = "e";
                }
                // Only SelectedItems[0] is used, so with several rows selected only the first is
                // deleted. Its ToString result becomes the file-name field.
                if (lvUsers1.SelectedItems.Count != 0)
                {
                    string fileName = lvUsers1.SelectedItems[0].ToString();
                    string deviceType = DeviceType;
                    if (deviceType == "USB")
                    {
                        string cmdString = "&FILEDELETE,U," + memoryType + "," + fileName + "\r\n";
                        USBConnectAndSendCmd("DeleteFileList", cmdString, null, false);
                        return;
                    }
                    if (deviceType == "WIFI")
                    {
                        string cmdString = "&FILEDELETE,W," + memoryType + "," + fileName + "\r\n";
                        SocketConnectAndSendCmd("W", "DeleteFileList", cmdString, null, false);
                        // After the delete on WIFI, the list is reloaded using the same
                        // radio-to-letter mapping as LoadFileListBotton_Click. The USB and RS232
                        // branches send only the delete command.
                        if (DramRadio.IsChecked == true)
                        {
                            SocketConnectAndSendCmd("W", "LoadMemoryFile", "&TEST,FILELIST,W,s,r\r\n", "&TEST,FILELIST,W,d,r\r\n", false);
                            return;
                        }
                        if (FlashRadio.IsChecked == true)
                        {
                            SocketConnectAndSendCmd("W", "LoadMemoryFile", "&TEST,FILELIST,W,s,f\r\n", "&TEST,FILELIST,W,d,f\r\n", false);
                            return;
                        }
                        if (NandRadio.IsChecked == true)
                        {
                            SocketConnectAndSendCmd("W", "LoadMemoryFile", "&TEST,FILELIST,W,s,e\r\n", "&TEST,FILELIST,W,d,e\r\n", false);
                            return;
                        }
                        return;
                    }
                    else if (deviceType == "RS232")
                    {
                        string cmdString = "&FILEDELETE,R," + memoryType + "," + fileName + "\r\n";
                        SerialPortConnect("DeleteFileList", cmdString, null, false);
                        return;
                    }
                    else
                    {
                        if (!(deviceType == "Ethernet"))
                        {
                            return;
                        }
                        string cmdString = "&FILEDELETE,E," + memoryType + "," + fileName + "\r\n";
                        SocketConnectAndSendCmd("E", "DeleteFileList", cmdString, null, false);
                        if (DramRadio.IsChecked == true)
                        {
                            SocketConnectAndSendCmd("E", "LoadMemoryFile", "&TEST,FILELIST,E,s,r\r\n", "&TEST,FILELIST,E,d,r\r\n", false);
                            return;
                        }
                        if (FlashRadio.IsChecked == true)
                        {
                            SocketConnectAndSendCmd("E", "LoadMemoryFile", "&TEST,FILELIST,E,s,f\r\n", "&TEST,FILELIST,E,d,f\r\n", false);
                            return;
                        }
                        if (NandRadio.IsChecked == true)
                        {
                            SocketConnectAndSendCmd("E", "LoadMemoryFile", "&TEST,FILELIST,E,s,e\r\n", "&TEST,FILELIST,E,d,e\r\n", false);
                        }
                        return;
                    }
                }
                else if (ListViewClickNumber == 0)
                {
                    // FindResource looks up the text in the window's resources. The as cast yields
                    // null if that resource is not a string.
                    MessageBox.Show(FindResource("NoFileSelected") as string);
                }
            });
        }

        /// <summary>
        /// BuzzOnBtn_Click and BuzzOffBtn_Click send the same BUZZER command with mode
        /// ReceiveStrBuzz, differing only in the last field: 3 here, 0 in the off handler.
        /// </summary>
        private void BuzzOnBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteDeviceAction(L("ActionEnableBuzzer", "开启蜂鸣器"), delegate
            {
                string deviceType = DeviceType;
                if (deviceType == "USB")
                {
                    USBConnectAndSendCmd("ReceiveStrBuzz", "&BUZZER,U,3\r\n", null, false);
                    return;
                }
                if (deviceType == "WIFI")
                {
                    SocketConnectAndSendCmd("W", "ReceiveStrBuzz", "&BUZZER,W,3\r\n", null, false);
                    return;
                }
                if (deviceType == "RS232")
                {
                    SerialPortConnect("ReceiveStrBuzz", "&BUZZER,R,3\r\n", null, false);
                    return;
                }
                if (deviceType != "Ethernet")
                {
                    return;
                }
                SocketConnectAndSendCmd("E", "ReceiveStrBuzz", "&BUZZER,E,3\r\n", null, false);
            });
        }

        private void BuzzOffBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteDeviceAction(L("ActionDisableBuzzer", "关闭蜂鸣器"), delegate
            {
                string deviceType = DeviceType;
                if (deviceType == "USB")
                {
                    USBConnectAndSendCmd("ReceiveStrBuzz", "&BUZZER,U,0\r\n", null, false);
                    return;
                }
                if (deviceType == "WIFI")
                {
                    SocketConnectAndSendCmd("W", "ReceiveStrBuzz", "&BUZZER,W,0\r\n", null, false);
                    return;
                }
                if (deviceType == "RS232")
                {
                    SerialPortConnect("ReceiveStrBuzz", "&BUZZER,R,0\r\n", null, false);
                    return;
                }
                if (deviceType != "Ethernet")
                {
                    return;
                }
                SocketConnectAndSendCmd("E", "ReceiveStrBuzz", "&BUZZER,E,0\r\n", null, false);
            });
        }

        /// <summary>
        /// Writes the WIFI module brand. It requires a selection in WifiModuleBrandCom, where
        /// SelectedIndex -1 means none. Both command slots are null, so the transport receives only
        /// the mode name SetWifiModuleBrand and, on sockets, the link letter.
        /// </summary>
        private void SetWifiModuleBrandBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteDeviceAction(L("ActionWriteWifiModuleBrand", "写入 WIFI 模块厂牌"), delegate
            {
                if (WifiModuleBrandCom.SelectedIndex != -1)
                {
                    string deviceType = DeviceType;
                    if (deviceType == "USB")
                    {
                        // On USB only, this disables buttons through EnableOrDisableBtn(false) and
                        // raises USBConnect.IsSetRFIDModule around the send. The other links get
                        // neither step.
                        EnableOrDisableBtn(false);
                        USBConnect.IsSetRFIDModule = true;
                        USBConnectAndSendCmd("SetWifiModuleBrand", null, null, false);
                        // The flag is cleared after the call returns. If the call throws, this
                        // line is skipped and the flag stays true.
                        USBConnect.IsSetRFIDModule = false;
                        return;
                    }
                    if (deviceType == "WIFI")
                    {
                        SocketConnectAndSendCmd("W", "SetWifiModuleBrand", null, null, false);
                        return;
                    }
                    if (deviceType == "RS232")
                    {
                        SerialPortConnect("SetWifiModuleBrand", null, null, false);
                        return;
                    }
                    if (deviceType != "Ethernet")
                    {
                        return;
                    }
                    SocketConnectAndSendCmd("E", "SetWifiModuleBrand", null, null, false);
                    return;
                }
                else
                {
                    MessageBox.Show(FindResource("ColumnEmpty") as string);
                }
            });
        }

        /// <summary>
        /// Reads the WIFI band with mode ReadWifiFreq, using a GET,WIFI,BAND command that ends in
        /// the link letter.
        /// </summary>
        private void WifiFreqLoadBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteReadAction(L("ActionReadWifiFrequency", "读取 WIFI 频率"), delegate
            {
                string deviceType = DeviceType;
                if (deviceType == "USB")
                {
                    USBConnectAndSendCmd("ReadWifiFreq", "&GET,WIFI,BAND,U\r\n", null, false);
                    return;
                }
                if (deviceType == "WIFI")
                {
                    SocketConnectAndSendCmd("W", "ReadWifiFreq", "&GET,WIFI,BAND,W\r\n", null, false);
                    return;
                }
                if (deviceType == "RS232")
                {
                    SerialPortConnect("ReadWifiFreq", "&GET,WIFI,BAND,R\r\n", null, false);
                    return;
                }
                if (deviceType != "Ethernet")
                {
                    return;
                }
                SocketConnectAndSendCmd("E", "ReadWifiFreq", "&GET,WIFI,BAND,E\r\n", null, false);
            });
        }

        /// <summary>
        /// Writes the frequency chosen in WifiFreqCom, sending only the mode name SetWifiFreq with
        /// null command slots and disabling buttons first on USB. Unlike the brand writers, it
        /// leaves USBConnect.IsSetRFIDModule untouched.
        /// </summary>
        private void WifiFreqWriteBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteDeviceAction(L("ActionWriteWifiFrequency", "写入 WIFI 频率"), delegate
            {
                if (WifiFreqCom.SelectedIndex != -1)
                {
                    string deviceType = DeviceType;
                    if (deviceType == "USB")
                    {
                        EnableOrDisableBtn(false);
                        USBConnectAndSendCmd("SetWifiFreq", null, null, false);
                        return;
                    }
                    if (deviceType == "WIFI")
                    {
                        SocketConnectAndSendCmd("W", "SetWifiFreq", null, null, false);
                        return;
                    }
                    if (deviceType == "RS232")
                    {
                        SerialPortConnect("SetWifiFreq", null, null, false);
                        return;
                    }
                    if (deviceType != "Ethernet")
                    {
                        return;
                    }
                    SocketConnectAndSendCmd("E", "SetWifiFreq", null, null, false);
                    return;
                }
                else
                {
                    MessageBox.Show(FindResource("ColumnEmpty") as string);
                }
            });
        }

        /// <summary>
        /// Follows the same flow as SetWifiModuleBrandBtn_Click, including the USB flag handling,
        /// but reads ModuleBrandCom and uses mode SetRFIDModuleBrand.
        /// </summary>
        private void SetRFIDModuleBrandBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteDeviceAction(L("ActionWriteRfidModuleBrand", "写入 RFID 模块厂牌"), delegate
            {
                if (ModuleBrandCom.SelectedIndex != -1)
                {
                    string deviceType = DeviceType;
                    if (deviceType == "USB")
                    {
                        EnableOrDisableBtn(false);
                        USBConnect.IsSetRFIDModule = true;
                        USBConnectAndSendCmd("SetRFIDModuleBrand", null, null, false);
                        USBConnect.IsSetRFIDModule = false;
                        return;
                    }
                    if (deviceType == "WIFI")
                    {
                        SocketConnectAndSendCmd("W", "SetRFIDModuleBrand", null, null, false);
                        return;
                    }
                    if (deviceType == "RS232")
                    {
                        SerialPortConnect("SetRFIDModuleBrand", null, null, false);
                        return;
                    }
                    if (deviceType != "Ethernet")
                    {
                        return;
                    }
                    SocketConnectAndSendCmd("E", "SetRFIDModuleBrand", null, null, false);
                    return;
                }
                else
                {
                    MessageBox.Show(FindResource("ColumnEmpty") as string);
                }
            });
        }

        /// <summary>
        /// Reads the cutter setting with mode ReadCutter, sending "&amp;GET,CUTTER," followed by
        /// the link letter.
        /// </summary>
        private void CutterOnOffLoadBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteReadAction(L("ActionReadCutterFunction", "读取切刀功能"), delegate
            {
                string deviceType = DeviceType;
                if (deviceType == "USB")
                {
                    USBConnectAndSendCmd("ReadCutter", "&GET,CUTTER,U\r\n", null, false);
                    return;
                }
                if (deviceType == "WIFI")
                {
                    SocketConnectAndSendCmd("W", "ReadCutter", "&GET,CUTTER,W\r\n", null, false);
                    return;
                }
                if (deviceType == "RS232")
                {
                    SerialPortConnect("ReadCutter", "&GET,CUTTER,R\r\n", null, false);
                    return;
                }
                if (deviceType != "Ethernet")
                {
                    return;
                }
                SocketConnectAndSendCmd("E", "ReadCutter", "&GET,CUTTER,E\r\n", null, false);
            });
        }

        /// <summary>
        /// Writes the cutter setting chosen in CutterOnOffCom with mode SetCutter. It shows the
        /// same empty-selection message and does the same USB-only button disabling as
        /// WifiFreqWriteBtn_Click.
        /// </summary>
        private void CutterOnOffWriteBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteDeviceAction(L("ActionWriteCutterFunction", "写入切刀功能"), delegate
            {
                if (CutterOnOffCom.SelectedIndex != -1)
                {
                    string deviceType = DeviceType;
                    if (deviceType == "USB")
                    {
                        EnableOrDisableBtn(false);
                        USBConnectAndSendCmd("SetCutter", null, null, false);
                        return;
                    }
                    if (deviceType == "WIFI")
                    {
                        SocketConnectAndSendCmd("W", "SetCutter", null, null, false);
                        return;
                    }
                    if (deviceType == "RS232")
                    {
                        SerialPortConnect("SetCutter", null, null, false);
                        return;
                    }
                    if (deviceType != "Ethernet")
                    {
                        return;
                    }
                    SocketConnectAndSendCmd("E", "SetCutter", null, null, false);
                    return;
                }
                else
                {
                    MessageBox.Show(FindResource("ColumnEmpty") as string);
                }
            });
        }

        /// <summary>
        /// Reads the rewinder switch setting with mode ReadREWINDER; the command carries the link
        /// letter in its last field.
        /// </summary>
        private void RewinderOnOffLoadBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteReadAction(L("ActionReadRewinderFunction", "读取回卷器功能"), delegate
            {
                string deviceType = DeviceType;
                if (deviceType == "USB")
                {
                    USBConnectAndSendCmd("ReadREWINDER", "&GET,REWINDER,SWITCH,U\r\n", null, false);
                    return;
                }
                if (deviceType == "WIFI")
                {
                    SocketConnectAndSendCmd("W", "ReadREWINDER", "&GET,REWINDER,SWITCH,W\r\n", null, false);
                    return;
                }
                if (deviceType == "RS232")
                {
                    SerialPortConnect("ReadREWINDER", "&GET,REWINDER,SWITCH,R\r\n", null, false);
                    return;
                }
                if (deviceType != "Ethernet")
                {
                    return;
                }
                SocketConnectAndSendCmd("E", "ReadREWINDER", "&GET,REWINDER,SWITCH,E\r\n", null, false);
            });
        }
    }
}
