/*
 * Keeps the main window's printer-status display, operation buttons and device list in step with
 * the printer and the chosen connection type. A one-second timer counts up to timeoutSetting and
 * then re-enables the operation buttons on the UI thread. Status and option-device bit masks are
 * turned into localized texts, icons and button states. A window hook catches device-change
 * messages, resets per-device state on removal, and rebuilds the USB or RS232 list. USB, RS232,
 * WiFi and Ethernet entries are gathered into deviceList and viewmodel, and choosing one copies
 * its connection parameters (USB path, IP and port, serial port name) into window fields.
 */
namespace PirnterUtility
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO.Ports;
    using System.Linq;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Timers;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Interop;
    using System.Windows.Media.Imaging;
    using GalaSoft.MvvmLight.Threading;
    using Microsoft.Win32;
    using PirnterUtility.Models;
    using PirnterUtility.Tool;
    using PirnterUtility.ViewModels;
    using PrinterUtility.Tool;

    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Timer
        /// <summary>
        /// Creates a new timer on every call and resets timerCount to zero, so each operation's
        /// timeout is counted from its own start. countTimer is not reset here.
        /// </summary>
        public void startTimer()
        {
            timer = new System.Timers.Timer();
            this.timerCount = 0;
            // 1000 ms per tick, so timerCount counts whole seconds. With timeoutSetting 5, the
            // buttons come back after the fifth tick.
            timer.Interval = 1000;
            timer.Elapsed += timerTick;
            timer.Start();//启动计时器
        }

        /// <summary>
        /// Elapsed is raised on a thread-pool thread, because no SynchronizingObject is set.
        /// Controls are therefore touched only through the Dispatcher below.
        /// </summary>
        private void timerTick(object sender, EventArgs e)
        {
            this.timerCount++;
            // countTimer moves down by one on each tick while timerCount moves up by one.
            this.countTimer--;
            Console.WriteLine("timer:" + this.timerCount.ToString());
            // Uses >= rather than ==, so a timeoutSetting of 0 or below still stops the timer on
            // the first tick instead of letting it run on.
            if (this.timerCount >= this.timeoutSetting)
            {
                this.stopTimer();
                // BeginInvoke queues the button update on the UI thread without blocking the timer
                // thread.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    EnableOrDisableBtn(true);
                }), null);
            }
        }

        /// <summary>
        /// The null check covers a call made before startTimer ever ran. The field keeps the
        /// disposed timer afterwards, which is why startTimer builds a new one instead of
        /// restarting it.
        /// </summary>
        private void stopTimer()
        {
            if (timer != null)
            {
                this.timer.Stop();//停止计时器
                this.timer.Dispose();
            }
        }

        #endregion

        #region UIUpdate

        private void ReceiveMessageUIUpdate(TextBox txtName, string msg)
        {
            txtName.Text = msg;
        }

        private void ReceiveComboboxUIUpdate(ComboBox comboboxName, int index)
        {
            comboboxName.SelectedIndex = index;
        }

        private void MessageBoxUIUpdate(string msg)
        {
            ShowOperationResultOrMessageBox(PrinterUtility.Tool.CommResultType.Success, msg);
        }

        /// <summary>
        /// Switches the operation buttons together. Each write or set button follows isEnable only
        /// after its matching read has succeeded (isReadGNData, isReadSensorSetting,
        /// isReadRFIDSetting, isReadRFIDeModule). Until then it is forced off, even when enabling.
        /// </summary>
        private void EnableOrDisableBtn(bool isEnable)
        {
            UpdatePIBtn.IsEnabled = isEnable;
            ReadGNBtn.IsEnabled = isEnable;
            UpdatePI_W.IsEnabled = isEnable;
            UpdatePI_B.IsEnabled = isEnable;
            UpdatePI_E.IsEnabled = isEnable;
            ReadRFIDBtn.IsEnabled = isEnable;
            ReadSensorBtn.IsEnabled = isEnable;
            // Example: with isEnable true and isReadGNData false, WriteGNBtn stays disabled while
            // ReadGNBtn becomes enabled.
            if (isReadGNData)
            {
                WriteGNBtn.IsEnabled = isEnable;
            }
            else
            {
                WriteGNBtn.IsEnabled = false;
            }
            if (isReadSensorSetting)
            {
                SetSensorBtn.IsEnabled = isEnable;
            }
            else
            {
                SetSensorBtn.IsEnabled = false;
            }
            if (isReadRFIDSetting)
            {
                SetRFIDBtn.IsEnabled = isEnable;
            }
            else
            {
                SetRFIDBtn.IsEnabled = false;
            }
            if (isReadRFIDeModule)
            {
                WriteRFIDModuleBtn.IsEnabled = isEnable;
            }
            else
            {
                WriteRFIDModuleBtn.IsEnabled = false;
            }
            ReadSysBtn.IsEnabled = isEnable;
            ReadSensorBtn.IsEnabled = isEnable;
            TestWIFIBtn.IsEnabled = isEnable;
            // Unlike the write buttons above, these are not forced off when their loaded flag is
            // false. They simply keep whatever state isOptionDeviceBtnEnabled last gave them.
            if (isWIFILoaded)
            {
                this.LoadWIFIBtn.IsEnabled = isEnable;
                this.LoadWIFIBtn.IsEnabled = isEnable;
                this.SearchWifiMacBtn.IsEnabled = isEnable;
            }
            if (isBTLoaded)
            {
                this.QueryBTMacBtn.IsEnabled = isEnable;
                this.LoadBlueBtn.IsEnabled = isEnable;
            }
            if (isEthernetLoaded)
            {
                this.ReadMACAddressBtn.IsEnabled = isEnable;
                this.SearchDHCPIPBtn.IsEnabled = isEnable;
                this.ReadNetBtn.IsEnabled = isEnable;
            }
            ReadRS232Btn.IsEnabled = isEnable;
        }
        /// <summary>
        /// 打印机状态显示结果
        /// </summary>
        /// <param name="error">Printer status code.</param>
        public void getPrinterSatus(int error)
        {
            // Bits are tested in a fixed priority order and only the first match is shown. If both
            // the head-open and label-out bits are set, only the head-open text appears.
            // SetResourceReference ties the text to a resource key, so it follows the current
            // resource dictionary.
            if ((error & PirnterUtility.Tool.Config.EVENT_HEADOPEN) != 0)
            {
                this.PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_HEADOPEN");
            }
            else if ((error & PirnterUtility.Tool.Config.EVENT_LABELERROR) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_LABELERROR");
            }
            else if ((error & PirnterUtility.Tool.Config.EVENT_LABELOUT) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_LABELOUT");
            }
            else if ((error & PirnterUtility.Tool.Config.EVENT_RIBBONERROR) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_RIBBONERROR");
            }
            else if ((error & PirnterUtility.Tool.Config.EVENT_RIBBONOUT) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_RIBBONOUT");
            }
            else if ((error & PirnterUtility.Tool.Config.EVENT_GAPOUT) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_GAPOUT");
            }
            else if ((error & PirnterUtility.Tool.Config.EVENT_BATLOW) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_BATLOW");
            }
            else if ((error & PirnterUtility.Tool.Config.EVENT_POWERERROR) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_POWERERROR");
            }
            else if ((error & PirnterUtility.Tool.Config.EVENT_MEM_NOCAPACITY) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_MEM_NOCAPACITY");
            }
            else if ((error & PirnterUtility.Tool.Config.EVENT_SDLOCK) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_SDLOCK");
            }
            else if ((error & PirnterUtility.Tool.Config.EVENT_CUTTERJAM) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_CUTTERJAM");
            }
            else if ((error & PirnterUtility.Tool.Config.EVENT_SDNO) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_SDNO");
            }
            else if ((error & PirnterUtility.Tool.Config.EVENT_NOPEELER) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_NOPEELER");
            }
            else if ((error & PirnterUtility.Tool.Config.EVENT_NOCUTTER) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_NOCUTTER");
            }
            else if ((error & PirnterUtility.Tool.Config.EVENT_NOTPH) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_NOTPH");
            }
            else if ((error & PirnterUtility.Tool.Config.EVENT_RFID_WRONG) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_RFID_WRONG");
            }
            else if ((error & PirnterUtility.Tool.Config.EVENT_DEMAND) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_DEMAND");
            }
            else if ((error & PirnterUtility.Tool.Config.EVENT_PAUSE) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_PAUSE");
            }
            else if ((error & PirnterUtility.Tool.Config.EVENT_REWINDERFULL) != 0)
            {
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_REWINDERFULL");
            }
            else if (error == 0)
            {
                // Reached only when none of the known bits matched, so a zero code means no event.
                PirnterStatusTxt.SetResourceReference(TextBox.TextProperty, "EVENT_NONE");
            }
            else
            {
                // A nonzero code with no known bit is shown raw. The uint cast keeps negative
                // values as eight hex digits, for example -1 becomes 0xFFFFFFFF.
                PirnterStatusTxt.Text = "0x" + ((uint)error).ToString("X8");
            }
        }
        /// <summary>
        /// 可选设备状态显示结果
        /// </summary>
        /// <param name="deviceCode">Option device code.</param>
        public void getOptionDevice(int deviceCode)
        {
            // Each option bit is tested on its own, unlike the priority chain in getPrinterSatus,
            // so several modules can be shown as present at the same time. A present module gets
            // the green image and the "DeviceExit" text, an absent one the grey image and
            // "NotReady".
            bool isblueEnable = false;
            bool iswifiEnable = false;
            bool isEthernetEnable = false;
            if ((deviceCode & PirnterUtility.Tool.Config.SET_OPTION_DEVICE_BT) != 0)
            {
                this.BlueDeviceImg.Source = new BitmapImage(new Uri("Images/green_circle.png", UriKind.Relative));
                this.BluetoothStatusLabel.SetResourceReference(System.Windows.Controls.Label.ContentProperty, "DeviceExit");
                isblueEnable = true;
            }
            else
            {
                this.BlueDeviceImg.Source = new BitmapImage(new Uri("Images/grey_circle.png", UriKind.Relative));
                this.BluetoothStatusLabel.SetResourceReference(System.Windows.Controls.Label.ContentProperty, "NotReady");
                isblueEnable = false;
            }

            if ((deviceCode & PirnterUtility.Tool.Config.SET_OPTION_DEVICE_WIFI) != 0)
            {
                this.WifiDeviceImg.Source = new BitmapImage(new Uri("Images/green_circle.png", UriKind.Relative));
                this.WifiStatusLabel.SetResourceReference(System.Windows.Controls.Label.ContentProperty, "DeviceExit");
                iswifiEnable = true;
            }
            else
            {
                this.WifiDeviceImg.Source = new BitmapImage(new Uri("Images/grey_circle.png", UriKind.Relative));
                this.WifiStatusLabel.SetResourceReference(System.Windows.Controls.Label.ContentProperty, "NotReady");
                iswifiEnable = false;
            }

            if ((deviceCode & PirnterUtility.Tool.Config.SET_OPTION_DEVICE_ETH) != 0)
            {
                this.EtherDeviceImg.Source = new BitmapImage(new Uri("Images/green_circle.png", UriKind.Relative));
                this.EthernetStatusLabel.SetResourceReference(System.Windows.Controls.Label.ContentProperty, "DeviceExit");
                isEthernetEnable = true;

            }
            else
            {
                this.EtherDeviceImg.Source = new BitmapImage(new Uri("Images/grey_circle.png", UriKind.Relative));
                this.EthernetStatusLabel.SetResourceReference(System.Windows.Controls.Label.ContentProperty, "NotReady");
                isEthernetEnable = false;

            }

                // Passes the three presence flags on, so the button states match the icons just
                // set.
                isOptionDeviceBtnEnabled(isblueEnable, iswifiEnable, isEthernetEnable);
        }

        /// <summary>
        /// Query, load and setup buttons follow module presence directly. Each write button changes
        /// only once its data has been loaded (isBTLoaded, isWIFILoaded, isEthernetLoaded) and
        /// otherwise keeps its previous state. EnableOrDisableBtn writes to some of the same
        /// buttons, so whichever method runs last decides their state.
        /// </summary>
        private void isOptionDeviceBtnEnabled(bool isBlueEnabled, bool isWifiEnabled, bool isEthernetEnabled)
        {
            this.QueryBTMacBtn.IsEnabled = isBlueEnabled;
            this.LoadBlueBtn.IsEnabled = isBlueEnabled;
            this.CompareBTBtn.IsEnabled = isBlueEnabled;
            if (isBTLoaded)
            {
                this.WriteBlueBtn.IsEnabled = isBlueEnabled;
            }

            this.SearchAPBtn.IsEnabled = isWifiEnabled;
            this.LoadWIFIBtn.IsEnabled = isWifiEnabled;
            this.SearchWifiMacBtn.IsEnabled = isWifiEnabled;
            if (isWIFILoaded)
            {
                this.WriteWIFIBtn.IsEnabled = isWifiEnabled;
            }

            this.ReadMACAddressBtn.IsEnabled = isEthernetEnabled;
            this.SearchDHCPIPBtn.IsEnabled = isEthernetEnabled;
            this.DefaultNetSettingBtn.IsEnabled = isEthernetEnabled;
            this.ReadNetBtn.IsEnabled = isEthernetEnabled;
            this.SetMacAddressBtn.IsEnabled = isEthernetEnabled;
            if (isEthernetLoaded)
            {
                this.WriteNetBtn.IsEnabled = isEthernetEnabled;
            }
        }
        #endregion

        #region USB热插拔显示处理

        /// <summary>
        /// 注册USB设备检测
        /// </summary>
        private void registerUSBdetect()
        {
            // Looks up the window through the process's main window handle. If no HwndSource is
            // found, nothing is hooked or registered and no hot-plug updates arrive.
            HwndSource hWndSource = HwndSource.FromHwnd(Process.GetCurrentProcess().MainWindowHandle);
            if (hWndSource != null)
            {
                IntPtr hWnd = hWndSource.Handle;
                // The hook is attached before registering, so a notification that arrives right
                // after registration already has a handler.
                hWndSource.AddHook(UsbNotificationHandler);
                USBDetector.RegisterUsbDeviceNotification(hWnd);
            }
        }

        /// <summary>
        /// USB设备检测，参考MSDN
        /// </summary>
        private IntPtr UsbNotificationHandler(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam, ref bool handled)
        {
            // WM_DEVICECHANGE
            if (msg == 0x0219)
            {
                // DBT_DEVICEREMOVECOMPLETE
                if ((int)wparam.ToInt64() == 0x8004)
                {
                    // Removal only: WiFi firewall capability and the device-setting payload length
                    // go back to their defaults, so the next device does not inherit the removed
                    // one's settings, and USBConnect then does its own cleanup.
                    ResetWifiFirewallCapability();
                    _currentDeviceSettingPayloadLength = DEVICE_SETTING_LEGACY_SIZE;
                    USBConnect.HandleUsbDeviceRemovedNotification();
                }

                // The list refresh below runs for every WM_DEVICECHANGE, not only for removal.
                // WiFi and Ethernet lists are left alone because they do not come from hardware
                // enumeration. Selecting Count - 1 picks the last entry; with an empty list this
                // is -1, which clears the selection.
                if (USBRadio.IsChecked == true)
                {
                    viewmodel.removePort(deviceList);
                    deviceList.Clear();
                    getUSBInfoandUpdateView();
                    viewmodel.getDeviceObserve("usb");
                    DeviceSelect.SelectedIndex = viewmodel.Device.Count - 1;
                }
                else if (RS232Radio.IsChecked == true)
                {
                    viewmodel.removePort(deviceList);
                    deviceList.Clear();
                    getSerialPort();
                    viewmodel.getDeviceObserve("rs232");
                    DeviceSelect.SelectedIndex = viewmodel.Device.Count - 1;
                }
            }
            // handled stays false so other hooks and WPF still receive the message. The return
            // value is zero.
            handled = false;
            return IntPtr.Zero;
        }

        /// <summary>
        /// 获取注册表打印机相关信息
        /// </summary>
        public void getUSBSNandDescription()
        {
            //获取USB的SN号，用户后续比对指定USB端口
            RegistryKey usbSNKey = rkLocalMachine.OpenSubKey(
                "SYSTEM\\CurrentControlSet\\Control\\DeviceClasses\\{28d78fad-5a12-11d1-ae5b-0000f803a8c2}");

            // If the device-class key is missing, deviceList is left unchanged and no USB device
            // is found.
            if (usbSNKey != null)
            {
                foreach (string item in usbSNKey.GetSubKeyNames())
                {
                    // Only subkeys whose names contain the USB VID marker are treated as USB
                    // printers. Other device interfaces in the class are skipped.
                    if (item.Contains("##?#USB#VID"))
                    {
                        string usbDeviceInstance = (string)usbSNKey.OpenSubKey(item).GetValue("DeviceInstance");
                        string usbSN = null;
                        string usbVIDPID = null;
                        // DeviceInstance is split on backslashes; part 1 is the VID/PID and part 2
                        // the serial number. For example, "USB\VID_1111&PID_2222\SN01" gives
                        // usbVIDPID "VID_1111&PID_2222" and usbSN "SN01".
                        usbVIDPID = usbDeviceInstance.Split(@"\"[0])[1];
                        usbSN = usbDeviceInstance.Split(@"\"[0])[2];

                        RegistryKey deviceParameters =
                            usbSNKey.OpenSubKey(item + @"\#\Device Parameters");
                        string portDescription = null;
                        // A missing "Port Number" leaves 0, so the default port name becomes
                        // "USB000". The D3 format pads the number, for example 5 becomes "USB005".
                        int usbPortNumber = 0;
                        if (deviceParameters.GetValue("Port Number") != null)
                        {
                            usbPortNumber = (int)deviceParameters.GetValue("Port Number");
                        }
                        bool linked = false;
                        // In the "5.1" branch, the linked state comes from the Control key's
                        // "Linked" value, and the device is added only if that key exists. The
                        // other branch adds every match as unlinked and leaves the linked state to
                        // getUSBConnectStatus.
                        if (OSVersion == "5.1")
                        {
                            RegistryKey printerName =
                                usbSNKey.OpenSubKey(item + @"\#\Control");
                            if (printerName != null)
                            {
                                if (printerName.GetValue("Linked").ToString() == "1")
                                {
                                    linked = true;
                                }
                                else
                                {
                                    linked = false;
                                }
                                // ?? "" turns a missing description into an empty string, so the
                                // Contains check below works on it.
                                portDescription = (string)deviceParameters.GetValue("Port Description") ?? "";
                                if (portDescription.Contains("CALNETIA"))
                                {
                                    // Inserts a space at index 8 into descriptions that contain
                                    // the marker, so "ABCDEFGHIJ" becomes "ABCDEFGH IJ".
                                    // getUSBPortName later turns spaces into underscores before
                                    // matching hardware IDs, so this changes which IDs match.
                                    portDescription = portDescription.Insert(8, " ");
                                }
                                Device device = new Device
                                {
                                    DeviceType = "usb",
                                    USBSN = usbSN,
                                    USBPortDescription = portDescription,
                                    USBDeviceInstance = usbDeviceInstance,
                                    USBVIDPID = usbVIDPID,
                                    USBisLinked = linked,
                                    USBPortName = "USB" + usbPortNumber.ToString("D3")
                                };
                                deviceList.Add(device);
                            }
                        }
                        else
                        {
                            // An absent or empty description produces a device without
                            // USBPortDescription. Only a non-empty description reaches the else
                            // branch, so the cast there always yields a string.
                            if ((deviceParameters.GetValue("Port Description")?.ToString() ?? "") == "")
                            {

                                Device device = new Device
                                {
                                    DeviceType = "usb",
                                    USBSN = usbSN,
                                    USBDeviceInstance = usbDeviceInstance,
                                    USBVIDPID = usbVIDPID,
                                    USBPortName = "USB" + usbPortNumber.ToString("D3")
                                };
                                deviceList.Add(device);
                            }
                            else
                            {
                                portDescription = (string)deviceParameters.GetValue("Port Description");
                                if (portDescription.Contains("CALNETIA"))
                                {
                                    portDescription = portDescription.Insert(8, " ");
                                }
                                Device device = new Device
                                {
                                    DeviceType = "usb",
                                    USBSN = usbSN,
                                    USBPortDescription = portDescription,
                                    USBDeviceInstance = usbDeviceInstance,
                                    USBVIDPID = usbVIDPID,
                                    USBPortName = "USB" + usbPortNumber.ToString("D3")
                                };
                                deviceList.Add(device);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取注册表打印机相关信息
        /// </summary>
        public void getUSBPortName()
        {
            //获取USB虚拟端口（后续使用虚拟端口传输数据）
            RegistryKey usbPortNamekey = rkLocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Enum\\USBPRINT");
            // For each USBPRINT hardware ID and instance, the instance's PortName is written into
            // every device whose description, with spaces turned into underscores, contains that
            // hardware ID. A description "AB CD" becomes "AB_CD" and matches a hardware ID
            // "AB_CD". If several instances match, the last one wins.
            foreach (string hardwareId in usbPortNamekey.GetSubKeyNames())
            {
                RegistryKey usbDeviceObjecId = usbPortNamekey.OpenSubKey(hardwareId);
                foreach (string instanceId in usbDeviceObjecId.GetSubKeyNames())
                {
                    RegistryKey usbDeviceParameters =
                        usbDeviceObjecId.OpenSubKey(instanceId + @"\Device Parameters");

                    foreach (Device device in deviceList)
                    {
                        if (device.USBPortDescription.Replace(" ", "_").Contains(hardwareId))
                        {
                            device.USBPortName = (string)usbDeviceParameters.GetValue("PortName");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取USB连接状态
        /// </summary>
        public void getUSBConnectStatus()
        {
            // 获取USBprint设备连接状态信息
            RegistryKey usbConnectstatusKey = rkLocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Services\\usbprint\\Enum");
            // The usbprint Enum key holds a "Count" value and values named "0", "1" and so on,
            // each a device instance path. If the key or Count is missing or zero, no device is
            // marked linked, so getUSBInfoandUpdateView adds none outside the "5.1" case.
            if (usbConnectstatusKey != null && usbConnectstatusKey.GetValue("Count") != null && (int)usbConnectstatusKey.GetValue("Count") != 0)
            {
                for (int num = 0; num < (int)usbConnectstatusKey.GetValue("Count"); num++)
                {
                    // Writes each enumerated instance path to the console for diagnostics.
                    System.Console.WriteLine(usbConnectstatusKey.GetValue(num.ToString()));
                    foreach (Device item in deviceList)
                    {
                        // Exact, case-sensitive comparison with the DeviceInstance read in
                        // getUSBSNandDescription. Each match marks that device as linked.
                        if (item.USBDeviceInstance == (string)usbConnectstatusKey.GetValue(num.ToString()))
                        {
                            item.USBisLinked = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends to deviceList without clearing it, so callers clear the list first; the hot-plug
        /// handler and ConnectType_SelectionChanged both do. Only linked devices reach the
        /// viewmodel.
        /// </summary>
        public void getUSBInfoandUpdateView()
        {
            //获取USB总线经过usbprint驱动的设备信息
            getUSBSNandDescription();

            //WIN XP下无此判断语句
            if (OSVersion != "5.1")
            {
                // On "5.1", the linked state was already read from the Control key in
                // getUSBSNandDescription.
                getUSBConnectStatus();
            }

            //只搜索有效的连接进来
            foreach (Device newDevice in deviceList)
            {
                if (newDevice.USBisLinked)
                {
                    try
                    {
                        // Exceptions from addDevice are swallowed, so one rejected entry does not
                        // stop the rest of the list from being added.
                        viewmodel.addDevice(newDevice);
                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }

        #endregion

        #region 获取串口列表
        private void getSerialPort()
        {

            List<string> PortList = SerialPort.GetPortNames().ToList<string>();
            for (int i = 0; i < PortList.Count; i++)
            {
                for (int j = i + 1; j < PortList.Count; j++)
                {
                    if (PortList[i] == PortList[j])
                    {
                        PortList.Remove(PortList[i]);
                    }
                }
                // Each port name becomes an rs232 Device. It is added both to deviceList and
                // straight to the viewmodel, without the linked filter or exception guard used for
                // USB.
                Device device = new Device
                {
                    DeviceType = "rs232",
                    RS232PortName = PortList[i],
                };
                deviceList.Add(device);
                viewmodel.addDevice(device);
            }
        }
        #endregion

        /// <summary>
        /// Reads the one Device stored under the application-wide "Device" property. With nothing
        /// stored, the Ethernet list stays empty.
        /// </summary>
        private void getEthernetInfo()
        {
            if (Application.Current.Properties["Device"] != null)
            {
                Device device = (Device)Application.Current.Properties["Device"];
                viewmodel.addDevice(device);
            }
        }

        /// <summary>
        /// Reads the same "Device" property as getEthernetInfo. Both lists therefore show whatever
        /// single device is stored there.
        /// </summary>
        private void getWifiInfo()
        {
            if (Application.Current.Properties["Device"] != null)
            {
                Device device = (Device)Application.Current.Properties["Device"];
                viewmodel.addDevice(device);
            }
        }

        #region LeftViewEvents

        /// <summary>
        /// Every change of connection type resets the per-device state and sets DeviceType. It then
        /// adjusts the layout, rebuilds deviceList for that type, filters the viewmodel with
        /// getDeviceObserve, and selects the last entry. The UI is changed before the list is
        /// rebuilt, so the controls match the new type when the entries appear.
        /// </summary>
        private void ConnectType_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ResetWifiFirewallCapability();
            _currentDeviceSettingPayloadLength = DEVICE_SETTING_LEGACY_SIZE;
            if (USBRadio.IsChecked == true)
            {
                DeviceType = "USB";
                ChangeUI_AfterChangePort();
                deviceList.Clear();
                getUSBInfoandUpdateView();
                viewmodel.getDeviceObserve("usb");
                DeviceSelect.SelectedIndex = viewmodel.Device.Count - 1;
                // USB, WiFi and RS232 use a 60-unit row with a top margin of 13. Ethernet uses a
                // 45-unit row with a top margin of 5.
                UnitHeightRowDefin.Height = new GridLength(60);
                this.UnitStackPanel.Margin = new Thickness(10, 13, 10, 5);
            }
            else if (WIFIRadio.IsChecked == true)
            {
                DeviceType = "WIFI";
                ChangeUI_AfterChangePort();
                deviceList.Clear();
                getWifiInfo();
                viewmodel.getDeviceObserve("wifi");
                DeviceSelect.SelectedIndex = viewmodel.Device.Count - 1;
                UnitHeightRowDefin.Height = new GridLength(60);
                this.UnitStackPanel.Margin = new Thickness(10, 13, 10, 5);
            }
            else if (RS232Radio.IsChecked == true)
            {
                DeviceType = "RS232";

                ChangeUI_AfterChangePort();
                deviceList.Clear();
                getSerialPort();
                viewmodel.getDeviceObserve("rs232");
                DeviceSelect.SelectedIndex = viewmodel.Device.Count - 1;
                UnitHeightRowDefin.Height = new GridLength(60);
                this.UnitStackPanel.Margin = new Thickness(10, 13, 10, 5);
            }
            else if (EthernetRadio.IsChecked == true)
            {
                DeviceType = "Ethernet";
                ChangeUI_AfterChangePort();
                deviceList.Clear();
                getEthernetInfo();
                viewmodel.getDeviceObserve("ethernet");
                DeviceSelect.SelectedIndex = viewmodel.Device.Count - 1;
                UnitHeightRowDefin.Height = new GridLength(45);
                this.UnitStackPanel.Margin = new Thickness(10, 5, 10, 5);
            }
        }

        /// <summary>
        /// Sets which connection controls are shown for the checked radio button. USB uses the wide
        /// (243) list with no extra buttons. WiFi uses the narrow (153) list plus a scan button,
        /// and RS232 the narrow list plus a connection-settings button. Hidden rather than
        /// Collapsed keeps each control's space, so the layout does not shift. If no radio is
        /// checked, nothing changes.
        /// </summary>
        public void ChangeUI_AfterChangePort()
        {
            //根据端口类型调整UI界面
            if (USBRadio.IsChecked == true)
            {
                this.DeviceSelect.Visibility = Visibility.Visible;
                this.WANAddressTxt.Visibility = Visibility.Hidden;
                this.DeviceSelect.Width = 243;
                this.ScanDeviceBtn.Visibility = Visibility.Hidden;
                this.ConnectSettingBtn.Visibility = Visibility.Hidden;
                this.ScanEthernetBtn.Visibility = Visibility.Hidden;
                this.WANConnectBtn.Visibility = Visibility.Hidden;
            }
            else if (WIFIRadio.IsChecked == true)
            {
                this.DeviceSelect.Visibility = Visibility.Visible;
                this.WANAddressTxt.Visibility = Visibility.Hidden;
                this.DeviceSelect.Width = 153;
                this.ScanDeviceBtn.Visibility = Visibility.Visible;
                this.ConnectSettingBtn.Visibility = Visibility.Hidden;
                this.ScanEthernetBtn.Visibility = Visibility.Hidden;
                this.WANConnectBtn.Visibility = Visibility.Hidden;
            }
            else if (RS232Radio.IsChecked == true)
            {
                this.DeviceSelect.Visibility = Visibility.Visible;
                this.WANAddressTxt.Visibility = Visibility.Hidden;
                this.DeviceSelect.Width = 153;
                this.ConnectSettingBtn.Visibility = Visibility.Visible;
                this.DeviceSelect.Visibility = Visibility.Visible;
                this.ScanDeviceBtn.Visibility = Visibility.Hidden;
                this.ScanEthernetBtn.Visibility = Visibility.Hidden;
                this.WANConnectBtn.Visibility = Visibility.Hidden;
            }
            else if (EthernetRadio.IsChecked == true)
            {
                // In WAN mode the device list is replaced by the WAN address text box in the same
                // area.
                if (!IsWAN)
                {
                    this.DeviceSelect.Visibility = Visibility.Visible;
                    this.WANAddressTxt.Visibility = Visibility.Hidden;
                }
                else
                {
                    this.DeviceSelect.Visibility = Visibility.Hidden;
                    this.WANAddressTxt.Visibility = Visibility.Visible;
                }
                this.DeviceSelect.Width = 243;
                this.ScanDeviceBtn.Visibility = Visibility.Hidden;
                this.ConnectSettingBtn.Visibility = Visibility.Hidden;
                this.ScanEthernetBtn.Visibility = Visibility.Visible;
                this.WANConnectBtn.Visibility = Visibility.Visible;
            }
        }
        #endregion

        #region RightViewEvents

        /// <summary>
        /// Resets the same per-device state as a change of connection type, then stores the chosen
        /// device's connection parameters in window fields. Every branch except USB does nothing
        /// when SelectedIndex is -1.
        /// </summary>
        private void Device_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ResetWifiFirewallCapability();
            _currentDeviceSettingPayloadLength = DEVICE_SETTING_LEGACY_SIZE;
            if (USBRadio.IsChecked == true)
            {
                //打印端口
                Device device = DeviceSelect.SelectedItem as Device;
                // Stays null unless a registry subkey matches the selected device. If DeviceSelect
                // has no selection, device is null, nothing matches, and USBpath is left as it
                // was.
                string nameToFind = default(string);
                RegistryKey key = rkLocalMachine.OpenSubKey(
                 "SYSTEM\\CurrentControlSet\\Control\\DeviceClasses\\{28d78fad-5a12-11d1-ae5b-0000f803a8c2}");
                //获取USB的SN号，用户后续比对指定USB端口
                if (key != null)
                {
                    foreach (string item in key.GetSubKeyNames())
                    {
                        // A subkey matches only if it contains both the device's VID/PID and its
                        // serial number, so two printers of the same model are told apart by
                        // serial.
                        if (item.Contains("##?#USB#VID") && device != null && item.Contains(device.USBVIDPID) && (item.Contains(device.USBSN)))
                        {
                            // To avoid UnauthorizedAccessException
                            nameToFind = @"\\?\" + item.ToLowerInvariant().Substring(4);
                            break;
                        }
                    }
                    if (nameToFind != default(string))
                    {
                        string nextPath = nameToFind.Replace(device.USBSN.ToLowerInvariant(), device.USBSN);
                        // Compared ignoring case, so a path that differs only in letter case does
                        // not count as a new device.
                        bool pathChanged = !string.Equals(MainWindow.USBpath, nextPath, StringComparison.OrdinalIgnoreCase);

                        // The background receive session is stopped only when the path really
                        // changes. Reselecting the same printer keeps the existing session open.
                        if (USBConnect.IsBackgroundReceiveRunning && pathChanged)
                        {
                            PrinterUtility.Tool.Log_Tool.Trace(
                                "USB_BG",
                                "SESSION",
                                PrinterUtility.Tool.CommResultType.None,
                                $"USB设备发生变化，停止旧后台会话：Old={(string.IsNullOrWhiteSpace(MainWindow.USBpath) ? "NULL" : MainWindow.USBpath)}；New={nextPath}");
                            USBConnect.StopBackgroundReceive();
                        }
                        else if (USBConnect.IsBackgroundReceiveRunning)
                        {
                            PrinterUtility.Tool.Log_Tool.Trace(
                                "USB_BG",
                                "SESSION",
                                PrinterUtility.Tool.CommResultType.None,
                                "USB设备未变化，保留现有后台Handle/Reader会话。");
                        }

                        // USBpath is static, so the new path is shared by all MainWindow code that
                        // opens the USB connection.
                        MainWindow.USBpath = nextPath;
                    }
                }
            }
            else if (WIFIRadio.IsChecked == true)
            {
                //无线网连接
                if (DeviceSelect.SelectedIndex != -1)
                {
                    Device device = DeviceSelect.SelectedItem as Device;

                    // Copies the WiFi IP and port from the selected entry into the fields used for
                    // later connections.
                    this.WIFIIPAddress = device.WIFIIP;
                    this.WifiProtNo = device.WIFIPort;
                }
            }
            else if (RS232Radio.IsChecked == true)
            {
                //串口连接
                if (DeviceSelect.SelectedIndex != -1)
                {
                    Device device = DeviceSelect.SelectedItem as Device;
                    // Only the port name is stored here; the other serial settings are not taken
                    // from the Device.
                    this.RS232PortName = device.RS232PortName;


                }
            }
            else if (EthernetRadio.IsChecked == true)
            {

                if (DeviceSelect.SelectedIndex != -1)
                {
                    Device device = DeviceSelect.SelectedItem as Device;
                    //以太网连接
                    this.EthernetIP = device.EthernetIP;
                    this.EthernetPort = device.EthernetPort;
                    // Besides storing IP and port, the Ethernet branch shows the device's MAC
                    // address in NetMacAddLabel.
                    this.NetMacAddLabel.Content = device.EthernetMac;
                }
            }
        }
        #endregion
    }
}
