/*
 * Builds and tears down the main printer-utility window, and runs the shared flow around every
 * device read or write action. The constructor checks the installed framework and loads language,
 * theme and layout settings. It then binds a DeviceViewModel, disables the write buttons and
 * applies brand-specific title and logo changes; key handling, USB detection and serial defaults
 * wait until the content has rendered. Each action goes through ExecuteDeviceAction:
 * BeginDeviceAction validates the connection type and opens a progress window, RecordActionResult
 * keeps the highest-priority result reported meanwhile, and EndDeviceAction resolves, shows and
 * closes the final result. Closing and Closed both break pending waits and release events, timers,
 * connections and child windows, with a flag that makes the cleanup run once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Dynamic;
using System.Diagnostics;
using PirnterUtility.Models;
using PirnterUtility.ViewModels;
using PirnterUtility.Tool;
using PirnterUtility;
using PrinterUtility.Tool;
namespace PirnterUtility
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Message paired with _currentActionResultType for the running action; it is cleared by
        /// ResetActionResult and replaced whenever a result of equal or higher priority is
        /// recorded.
        /// </summary>
        private string _currentActionResultMessage = string.Empty;

        /// <summary>
        /// Assigned in the constructor after InitializeComponent and set as the window's
        /// DataContext, so bindings resolve against it from then on.
        /// </summary>
        private DeviceViewModel viewmodel { get; set; }        
        public static bool isFormat { get; set; }
        /// <summary>
        /// HKEY_LOCAL_MACHINE root used by DetectFrawework; as a field initializer it already
        /// exists when the constructor calls that method first.
        /// </summary>
        private Microsoft.Win32.RegistryKey rkLocalMachine = Microsoft.Win32.Registry.LocalMachine;

        //USB
        private List<Device> deviceList = new List<Device>();

        /// <summary>
        /// Expected RFM payload length, starting at the legacy size constant.
        /// </summary>
        private int _rfmPayloadLength = RFM_LEGACY_PAYLOAD_SIZE;
        private int GN_SETTING = 1;
        private int SYSTEM_SETTING = 2;
        private int RF_SETTING = 4;
        private int RFM_SETTING = 5;
        private int SENSOR_SETTING = 6;
        /// <summary>
        /// Expected device-setting payload length, starting at the legacy size constant.
        /// </summary>
        private int _currentDeviceSettingPayloadLength = DEVICE_SETTING_LEGACY_SIZE;
        private int timeoutSetting = 7;
        private int countTimer = 7;

        private List<FileListItems> items = new List<FileListItems>();
        /// <summary>
        /// True while the constructor runs InitializeComponent and subscribes events, and false
        /// from then on, so it marks the phase in which controls raise events during their own
        /// initialization.
        /// </summary>
        private bool InitialNoEvents = true;        
        private bool IsEnqueryIPWindowVisible = true;

        public MainWindow()
        {
            // The framework check runs before InitializeComponent and can call Close when no v4
            // registry subkey is found.
            DetectFrawework();  //偵測.Net Frawework 版本
            // Cleanup later aborts ThreadPingIP if it is still alive, so the ping work started
            // here is stopped when the window closes.
            startPingThread();

            // Registers this instance as the static target of ShowOperationResultOrMessageBox;
            // cleanup clears it only while it still points to this window.
            _currentMainWindow = this;
            // Runs before InitializeComponent and before the language and theme loading below, so
            // those steps read the migrated preferences.
            MigrateLegacyUserPreferences();
            InitializeComponent();
            //確保Close後AppDomain是否存在
            System.Windows.Application.Current.ShutdownMode = ShutdownMode.OnMainWindowClose;
            // The static hub keeps a reference to this handler until CleanupRuntimeResources
            // unsubscribes it; entries raised on other threads are marshalled inside the handler.
            CommTraceHub.TraceAdded += CommTraceHub_TraceAdded;
            // Closing and Closed both run the same cleanup; _cleanupDone turns the second run into
            // a no-op, and only the Closed handler calls Shutdown.
            this.Closing += MainWindow_Closing_ForCleanup;
            Closed += MainWindow_Closed_ForShutdown;
            InitialNoEvents = false;

            setDefaultLanguage();   //讀取設定檔, 設定軟體語系    
            setDefaultTheme();
            setDefaultUI();

            //原第二介面半截半收設定啊要讀取前面語系結果, 故該函式改放這
            setDefaultPrinterConfigExpand();

                                
            // Created after the language, theme and UI defaults are applied, then bound as
            // DataContext.
            viewmodel = new DeviceViewModel();
            this.DataContext = viewmodel;

            System.OperatingSystem osInfo = System.Environment.OSVersion;            
            // Keeps only major and minor; for example major 6 and minor 2 become "6.2", and build
            // and revision are dropped.
            OSVersion = osInfo.Version.Major.ToString() + "." + osInfo.Version.Minor.ToString();                     
            
          
            USBRadio.IsChecked = true;  //預設USB連線

            initialCombobox();                        

            //視窗讀完再initial
            this.ContentRendered += WindowThd_ContentRendered;

            // All write and set buttons start disabled, and the optional-device buttons are turned
            // off through isOptionDeviceBtnEnabled with all three flags false.
            WriteGNBtn.IsEnabled = false;
            SetRFIDBtn.IsEnabled = false;
            WriteRFIDModuleBtn.IsEnabled = false;
            SetSensorBtn.IsEnabled = false;
            isOptionDeviceBtnEnabled(false, false, false);

            // Register lets the OK caption be replaced with the localized "OK" resource;
            // CleanupRuntimeResources calls Unregister.
            MessageBoxManager.Register();           
            MessageBoxManager.OK = this.FindResource("OK") as string;            
            
            // The brand checks are exclusive and ordered: IsIxvenor wins over IsRelease, which
            // wins over IsNoBrand; when none is set, the title and logo from XAML stay unchanged.
            if(IsIxvenor)     //客製ROM版 歷史版本
            {                
                this.WindowTitle.Title = this.FindResource("WindowTitleIxvenor") as string;
                Logo.Source = new BitmapImage(new Uri("Images/ixvenor_icon.png", UriKind.RelativeOrAbsolute));
                Logo.Margin = new Thickness(0,6,0,0);
                Logo.Height = 58;
            }
            else if(IsRelease)      //Release, 內部非上市舊版
            {
                this.WindowTitle.Title = this.FindResource("WindowTitleRelease") as string;
            }
            else if(IsNoBrand)      //無Logo, 他牌開發
            {
                this.WindowTitle.Title = this.FindResource("WindowTitleNoBrand") as string;
                // The logo row collapses to zero height and the second row takes a fixed 415, so
                // the info area uses the space the logo had.
                this.LogoHeightRowDefin1.Height = new GridLength(0);
                this.LogoHeightRowDefin2.Height = new GridLength(415);

                this.Logo.Visibility = Visibility.Collapsed;

                //Bootstrap Version重排位置
                UIElement labelO = this.PrinterMoreInfoStackPanel.FindName("BootstrapeVersionLab") as UIElement;
                // The label and value are looked up by name in the more-info panel's name scope
                // before they are moved.
                UIElement valueO = this.PrinterMoreInfoStackPanel.FindName("BootstrapeVersionTxt") as UIElement;

                // Both elements are removed from their current panel before insertion, because a
                // WPF element can have only one logical parent and Insert would otherwise throw.
                this.PrinterMoreInfoStackPanel.Children.Remove(labelO);
                this.PrinterMoreInfoStackPanel.Children.Remove(valueO);

                // Indices 11 and 12 put the label and value at fixed positions, which needs
                // PrinterInfoStackPanel to already hold at least 11 children; otherwise Insert
                // throws.
                this.PrinterInfoStackPanel.Children.Insert(11, labelO);
                this.PrinterInfoStackPanel.Children.Insert(12, valueO);

                // Margins and width are adjusted so the moved Bootstrap fields line up in their
                // new panel.
                this.uBootVersionTxt.Margin = new Thickness(10, 0, 10, 5);
                this.BootstrapeVersionTxt.Width = 225;
                this.BootstrapeVersionTxt.Margin = new Thickness(0,0,0,5);
            }
        }

        /// <summary>
        /// 主視窗關閉前只做清理，不主導 Shutdown()，避免與 Closed 重入造成延遲或卡住。
        /// </summary>
        private void MainWindow_Closing_ForCleanup(object sender, CancelEventArgs e)
        {
            // _isClosing is set and pending waits are broken before connections are closed, so
            // polling loops can exit instead of waiting on handles that are going away.
            _isClosing = true;
            ForceBreakPendingCommWaits();
            CleanupRuntimeResources();
        }

        /// <summary>
        /// 主視窗完成關閉後釋放資源，並統一收掉應用程式。
        /// </summary>
        private void MainWindow_Closed_ForShutdown(object sender, EventArgs e)
        {
            // Repeating these steps does no harm: the flags are simply set again, and
            // CleanupRuntimeResources returns at once when _cleanupDone is already set.
            _isClosing = true;
            ForceBreakPendingCommWaits();
            CleanupRuntimeResources();

            // Any exception from Shutdown is swallowed so the Closed handler always completes.
            try
            {
                System.Windows.Application.Current.Shutdown();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 解除主視窗關閉時可能仍在等待回應的同步迴圈。
        /// </summary>
        private void ForceBreakPendingCommWaits()
        {
            // Setting received, setting-OK and timeout to true lets any loop polling these static
            // USB flags see completion; each transport has its own try, so a failure in one does
            // not skip the others.
            try
            {
                USBConnect.isReceiveData = true;
                USBConnect.isSettingOK = true;
                USBConnect.isTimeout = true;
            }
            catch
            {
            }

            try
            {
                RS232Connect.isReceiveData = true;
                RS232Connect.isSettingOK = true;
                RS232Connect.isTimeout = true;
            }
            catch
            {
            }

            try
            {
                // For sockets, connectStatus is set to 0 in place of a timeout flag, next to the
                // same received and setting-OK flags.
                SocketConnect.isReceiveData = true;
                SocketConnect.isSettingOK = true;
                SocketConnect.connectStatus = 0;
            }
            catch
            {
            }
        }

        /// <summary>
        /// 統一釋放事件、計時器、通訊連線與子視窗。
        /// </summary>
        private void CleanupRuntimeResources()
        {
            // Guard that makes cleanup idempotent; whichever of Closing or Closed runs first does
            // all the work.
            if (_cleanupDone)
            {
                return;
            }
            _cleanupDone = true;

            try
            {
                CommTraceHub.TraceAdded -= CommTraceHub_TraceAdded;
            }
            catch
            {
            }

            // The static pointer is cleared only if it still refers to this instance, so a main
            // window registered later is not detached.
            if (ReferenceEquals(_currentMainWindow, this))
            {
                _currentMainWindow = null;
            }

            try
            {
                MessageBoxManager.Unregister();
            }
            catch
            {
            }

            try
            {
                USBDetector.UnregisterUsbDeviceNotification();
            }
            catch
            {
            }

            try
            {
                // The timer is stopped, timerTick is detached, and the timer is disposed and
                // nulled; removing a newly built handler works because delegate equality compares
                // target and method.
                if (timer != null)
                {
                    timer.Stop();
                    timer.Elapsed -= new System.Timers.ElapsedEventHandler(timerTick);
                    timer.Dispose();
                    timer = null;
                }
            }
            catch
            {
            }

            try
            {
                // Aborts the ping thread only while it is still alive; the field is cleared either
                // way.
                if (ThreadPingIP != null && ThreadPingIP.IsAlive)
                {
                    ThreadPingIP.Abort();
                }
                ThreadPingIP = null;
            }
            catch
            {
            }

            try
            {
                // Releases run in order (USB background receive, USB handle, serial port, socket),
                // each in its own try so one failure does not stop the rest.
                USBConnect.StopBackgroundReceive();
            }
            catch
            {
            }

            try
            {
                USBConnect.closeHandle();
            }
            catch
            {
            }

            try
            {
                RS232Connect.CloseSerialPort();
            }
            catch
            {
            }

            try
            {
                SocketConnect.disconnect();
            }
            catch
            {
            }

            // Child windows are closed and their fields nulled; the progress window is closed
            // through CloseByCode rather than Close.
            if (_readLogWindow != null)
            {
                try
                {
                    _readLogWindow.Close();
                }
                catch
                {
                }
                _readLogWindow = null;
            }

            if (_readProgressWindow != null)
            {
                try
                {
                    _readProgressWindow.CloseByCode();
                }
                catch
                {
                }
                _readProgressWindow = null;
            }
        }

        /// <summary>
        /// 接收全局通訊紀錄事件，並保證跨執行緒安全寫入通訊紀錄框。
        /// </summary>
        private void CommTraceHub_TraceAdded(CommTraceEntry entry)
        {
            // Trace events can arrive on any thread; off-thread calls re-post themselves with
            // BeginInvoke, so the raising thread never blocks on the UI.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(() => CommTraceHub_TraceAdded(entry)));
                return;
            }

            // Produces lines such as "[14:03:07.250] [channel] [direction] [result] message", with
            // milliseconds in the time stamp.
            string line = string.Format("[{0:HH:mm:ss.fff}] [{1}] [{2}] [{3}] {4}",
                entry.Timestamp,
                entry.Channel,
                entry.Direction,
                entry.ResultType,
                entry.Message);

            // Append, then trim to the last 400 lines, then scroll, so the newest line stays in
            // view after trimming.
            if (CommLogTextBox != null)
            {
                CommLogTextBox.AppendText(line + Environment.NewLine);
                TrimCommunicationLog();
                CommLogTextBox.ScrollToEnd();
            }

            // Only a log window that has finished loading receives the entry.
            if (_readLogWindow != null && _readLogWindow.IsLoaded)
            {
                _readLogWindow.AppendEntry(entry);
            }
        }

        /// <summary>
        /// 限制通訊紀錄長度，避免長時間執行後框內內容無限制增加。
        /// </summary>
        private void TrimCommunicationLog()
        {
            // Each appended line ends in a newline, so the split ends with an empty element: 400
            // elements are 399 lines plus that empty tail. With 401 elements, Skip(1) drops only
            // the oldest line, and Join keeps the trailing newline.
            string[] lines = CommLogTextBox.Text.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            const int maxLines = 400;

            if (lines.Length <= maxLines)
            {
                return;
            }

            CommLogTextBox.Text = string.Join(Environment.NewLine, lines.Skip(lines.Length - maxLines));
            // Puts the caret at the end of the trimmed text after the whole Text is replaced.
            CommLogTextBox.CaretIndex = CommLogTextBox.Text.Length;
        }

        /// <summary>
        /// 清除主視窗通訊紀錄框內容。
        /// </summary>
        private void ClearCommLogBtn_Click(object sender, RoutedEventArgs e)
        {
            // Clears only the main box; an open log window keeps its entries.
            if (CommLogTextBox != null)
            {
                CommLogTextBox.Clear();
            }
        }

        /// <summary>
        /// 開啟讀取 Log 子視窗；該視窗會同步顯示本次啟動後的通訊紀錄。
        /// </summary>
        private void ReadLogBtn_Click(object sender, RoutedEventArgs e)
        {
            // A new log window is created when none exists or the old one is not loaded; its
            // Closed handler nulls the field so the next click builds a fresh one, and otherwise
            // the existing window is restored and activated.
            if (_readLogWindow == null || !_readLogWindow.IsLoaded)
            {
                _readLogWindow = CreateReadLogWindow();
                _readLogWindow.Owner = this;
                _readLogWindow.Closed += delegate
                {
                    _readLogWindow = null;
                };
                _readLogWindow.Show();
            }
            else
            {
                if (_readLogWindow.WindowState == WindowState.Minimized)
                {
                    _readLogWindow.WindowState = WindowState.Normal;
                }
                _readLogWindow.Activate();
            }
        }

        /// <summary>
        /// 開啟或更新讀取中提示視窗；用來取代每次彈出的「讀取完成」提示框。  
        /// </summary>
        private void ShowReadProgress(string actionName)
        {
            // Uses synchronous Invoke, unlike the trace handler, so the progress window exists and
            // shows the pending state before the caller continues.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action(() => ShowReadProgress(actionName)));
                return;
            }

            // Recreated if the user closed it; SetPending runs before Show, so the first frame
            // already shows this action.
            if (_readProgressWindow == null || !_readProgressWindow.IsLoaded)
            {
                _readProgressWindow = CreateReadProgressWindow();
                _readProgressWindow.Owner = this;
                _readProgressWindow.Closed += delegate
                {
                    _readProgressWindow = null;
                };
            }

            _readProgressWindow.SetPending(actionName);
            if (!_readProgressWindow.IsVisible)
            {
                _readProgressWindow.Show();
            }
            if (_readProgressWindow.WindowState == WindowState.Minimized)
            {
                _readProgressWindow.WindowState = WindowState.Normal;
            }
            _readProgressWindow.Activate();
        }

        /// <summary>
        /// 將讀取中提示視窗切換成完成或錯誤狀態。  
        /// </summary>
        private void ShowReadResult(string actionName, CommResultType resultType, string message)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action(() => ShowReadResult(actionName, resultType, message)));
                return;
            }

            // If the progress window was closed meanwhile, a new one is created and shown so the
            // result is still visible.
            if (_readProgressWindow == null || !_readProgressWindow.IsLoaded)
            {
                _readProgressWindow = CreateReadProgressWindow();
                _readProgressWindow.Owner = this;
                _readProgressWindow.Closed += delegate
                {
                    _readProgressWindow = null;
                };
                _readProgressWindow.Show();
            }

            // An explicit message wins; a null, empty or whitespace message falls back to the
            // generic detail text for the result type.
            _readProgressWindow.SetResult(
                actionName,
                GetResultCaption(resultType),
                string.IsNullOrWhiteSpace(message) ? GetResultDetail(resultType) : message,
                resultType);
            _readProgressWindow.Activate();
        }

        /// <summary>
        /// 關閉讀取中提示視窗。  
        /// </summary>
        private void CloseReadProgress()
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action(CloseReadProgress));
                return;
            }

            if (_readProgressWindow != null)
            {
                try
                {
                    // Any close failure is swallowed, and the field is nulled either way.
                    _readProgressWindow.CloseByCode();
                }
                catch
                {
                }
                _readProgressWindow = null;
            }
        }

        /// <summary>
        /// 取得目前語系資源，缺少時回傳 fallback。
        /// </summary>
        private string L(string resourceKey, string fallback)
        {
            // TryFindResource gives null for a missing key, and "as string" gives null for a
            // non-string resource; both cases, like empty or whitespace text, return the fallback.
            try
            {
                string value = TryFindResource(resourceKey) as string;
                return string.IsNullOrWhiteSpace(value) ? fallback : value;
            }
            catch
            {
                return fallback;
            }
        }

        /// <summary>
        /// 建立讀取進度視窗。
        /// </summary>
        private ReadProgressWindow CreateReadProgressWindow()
        {
            // The four strings are resolved when the window is created, so a later language change
            // affects only progress windows created afterwards.
            return new ReadProgressWindow(
                L("DeviceCommunicationTitle", "设备通讯"),
                L("ReadProgressProcessing", "处理中，请稍候..."),
                L("ReadProgressWaitingForResponse", "收到设备响应后会显示结果。"),
                L("ResultCompleted", "完成"));
        }

        /// <summary>
        /// 建立通訊日志窗口。
        /// </summary>
        private ReadLogWindow CreateReadLogWindow()
        {
            return new ReadLogWindow(
                L("ReadLogWindowTitle", "通讯日志"),
                L("ReadLogClearDisplay", "清空显示"));
        }

        /// <summary>
        /// 將結果類型轉為讀取進度視窗的中文標題。
        /// </summary>
        private string GetResultCaption(CommResultType resultType)
        {
            // All five failure kinds share one "failed" caption, and only the detail text tells
            // them apart; None, ActionStart and any other value fall to "completed".
            switch (resultType)
            {
                case CommResultType.Success:
                    return L("ResultSuccess", "成功");
                case CommResultType.Timeout:
                    return L("ResultTimeout", "超时");
                case CommResultType.NoResponseExpected:
                    return L("ResultSent", "已发送");
                case CommResultType.ValidationFail:
                case CommResultType.UiError:
                case CommResultType.FailAck:
                case CommResultType.UnknownAck:
                case CommResultType.TransportError:
                    return L("ResultFailed", "失败");
                default:
                    return L("ResultCompleted", "完成");
            }
        }

        /// <summary>
        /// 將結果類型轉為讀取進度視窗的說明文字。
        /// </summary>
        private string GetResultDetail(CommResultType resultType)
        {
            switch (resultType)
            {
                case CommResultType.Success:
                    return L("ResultDetailSuccess", "设备已返回成功结果。");
                case CommResultType.Timeout:
                    return L("ResultDetailTimeout", "等待设备响应超时。");
                case CommResultType.NoResponseExpected:
                    return L("ResultDetailNoResponseExpected", "命令已发送，此操作不需要等待设备回传。");
                case CommResultType.FailAck:
                    return L("ResultDetailFailAck", "设备已返回失败结果。");
                case CommResultType.UnknownAck:
                    return L("ResultDetailUnknownAck", "已收到设备回传，但结果无法识别。");
                case CommResultType.TransportError:
                    return L("ResultDetailTransportError", "通信失败，请检查连接状态。");
                case CommResultType.ValidationFail:
                    return L("ResultDetailValidationFail", "当前操作未通过前置检查。");
                case CommResultType.UiError:
                    return L("ResultDetailUiError", "界面执行过程中发生异常。");
                default:
                    return L("ResultDetailCompleted", "操作结束。");
            }
        }

        /// <summary>
        /// 同一次讀寫動作可能收到多次通訊結果，保留最高優先級結果用於進度視窗顯示。  
        /// </summary>
        private static int GetResultPriority(CommResultType resultType)
        {
            // Higher wins in RecordActionResult. For example, Success (20) is replaced by FailAck
            // (40), a later Success is then ignored, and Timeout (60) beats everything; None maps
            // to 0 through default.
            switch (resultType)
            {
                case CommResultType.Timeout:
                    return 60;
                case CommResultType.ValidationFail:
                case CommResultType.UiError:
                case CommResultType.TransportError:
                    return 50;
                case CommResultType.FailAck:
                    return 40;
                case CommResultType.UnknownAck:
                    return 30;
                case CommResultType.Success:
                    return 20;
                case CommResultType.NoResponseExpected:
                    return 10;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// 清空本次動作累積的通訊結果。  
        /// </summary>
        private void ResetActionResult()
        {
            // None has priority 0, so after a reset any recorded result replaces it.
            _currentActionResultType = CommResultType.None;
            _currentActionResultMessage = string.Empty;
        }

        /// <summary>
        /// 記錄本次動作最重要的結果，並刷新讀取中提示視窗。  
        /// </summary>
        private void RecordActionResult(CommResultType resultType, string message)
        {
            // From worker threads the call is queued with BeginInvoke, so the result is applied
            // later in dispatcher order rather than before this call returns.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(() => RecordActionResult(resultType, message)));
                return;
            }

            // Only strictly lower priorities are dropped; an equal priority replaces the previous
            // message.
            if (GetResultPriority(resultType) < GetResultPriority(_currentActionResultType))
            {
                return;
            }

            _currentActionResultType = resultType;
            // A null message is stored as empty, so the detail falls back to the generic text.
            _currentActionResultMessage = message ?? string.Empty;

            if (_readProgressWindow != null && _readProgressWindow.IsLoaded)
            {
                // Passes null as the action name and updates caption and detail live while the
                // action is still running.
                _readProgressWindow.SetResult(null,
                    GetResultCaption(resultType),
                    string.IsNullOrWhiteSpace(_currentActionResultMessage) ? GetResultDetail(resultType) : _currentActionResultMessage,
                    resultType);
            }
        }

        /// <summary>
        /// 動作結束後解析最終結果；若 UI 層沒有特別記錄，就根據當前傳輸端最後結果判斷。  
        /// </summary>
        private CommResultType ResolveFinalActionResult()
        {
            // Resolution order: a result recorded during the action, then the transport's
            // LastResultType for the current DeviceType, then Success.
            if (_currentActionResultType != CommResultType.None)
            {
                return _currentActionResultType;
            }

            CommResultType transportResult = CommResultType.None;
            // WIFI and Ethernet both read SocketConnect; any other DeviceType leaves None and ends
            // as Success.
            switch (DeviceType)
            {
                case "USB":
                    transportResult = USBConnect.LastResultType;
                    break;
                case "RS232":
                    transportResult = RS232Connect.LastResultType;
                    break;
                case "WIFI":
                case "Ethernet":
                    transportResult = SocketConnect.LastResultType;
                    break;
            }

            if (transportResult != CommResultType.None)
            {
                // A transport result is cached with an empty message, so the progress window shows
                // its generic detail text.
                _currentActionResultType = transportResult;
                _currentActionResultMessage = string.Empty;
                return transportResult;
            }

            // With nothing recorded anywhere, the action counts as Success.
            _currentActionResultType = CommResultType.Success;
            return _currentActionResultType;
        }

        /// <summary>
        /// 驗證讀寫動作是否可以開始。  
        /// </summary>
        private bool ValidateReadAction(string actionName)
        {
            // A null or whitespace DeviceType fails first; after that only the four exact,
            // case-sensitive names are accepted.
            if (string.IsNullOrWhiteSpace(DeviceType))
            {
                TraceUiValidationFail(actionName, "DeviceType 为空");
                RecordActionResult(CommResultType.ValidationFail, L("ValidationNoConnectionType", "当前未选择连接方式。"));
                return false;
            }

            switch (DeviceType)
            {
                case "USB":
                case "WIFI":
                case "RS232":
                case "Ethernet":
                    return true;
                default:
                    TraceUiValidationFail(actionName, "DeviceType 不受支持：" + DeviceType);
                    // The user message is the localized prefix followed by the rejected
                    // DeviceType.
                    RecordActionResult(CommResultType.ValidationFail, L("ValidationUnsupportedConnectionType", "当前连接方式不受支持：") + DeviceType);
                    return false;
            }
        }

        /// <summary>
        /// 開始設備讀寫動作；重複點擊時只喚醒既有進度視窗。  
        /// </summary>
        private bool BeginDeviceAction(string actionName)
        {
            // Guard against a second click: while an action runs, it only brings the progress
            // window forward and returns false so the caller skips its work.
            if (_isReadActionRunning)
            {
                if (_readProgressWindow != null && _readProgressWindow.IsVisible)
                {
                    _readProgressWindow.Activate();
                }
                return false;
            }

            // Reset happens before validation, so a ValidationFail recorded there is the only
            // result this attempt holds.
            ResetActionResult();

            // A rejected action still shows progress and then its result for about 900 ms before
            // closing; _isReadActionRunning is never set, so nothing needs undoing beyond the
            // reset.
            if (!ValidateReadAction(actionName))
            {
                ShowReadProgress(actionName);
                ShowReadResult(actionName, ResolveFinalActionResult(), _currentActionResultMessage);
                WaitUiOrSleep(900);
                CloseReadProgress();
                ResetActionResult();
                return false;
            }

            // The running flag is set before the progress window appears, so clicks made meanwhile
            // are caught by the guard.
            TraceUiActionStart(actionName);
            _isReadActionRunning = true;
            ShowReadProgress(actionName);
            return true;
        }

        /// <summary>
        /// 結束設備讀寫動作，統一關閉進度視窗並恢復按鈕可用狀態。  
        /// </summary>
        private void EndDeviceAction(string actionName)
        {
            // Order matters: resolve the result, show it, pause 900 ms, close the window, clear
            // the running flag, then reset, so the next action starts from None.
            CommResultType finalResult = ResolveFinalActionResult();
            ShowReadResult(actionName, finalResult, _currentActionResultMessage);
            WaitUiOrSleep(900);
            CloseReadProgress();
            _isReadActionRunning = false;
            ResetActionResult();
        }

        /// <summary>
        /// 由內部極薄取代層呼叫；主畫面會把結果交回讀取進度視窗。  
        /// </summary>
        public static void ShowOperationResultOrMessageBox(CommResultType resultType, string message)
        {
            // Static entry point that forwards results to the registered main window; with no
            // window registered, the result is dropped.
            if (_currentMainWindow != null)
            {
                _currentMainWindow.RecordActionResult(resultType, message);
            }
        }

        /// <summary>
        /// An empty DeviceType is logged as "NULL".
        /// </summary>
        private void TraceUiActionStart(string actionName)
        {
            Log_Tool.Trace("UI", "CLICK", CommResultType.ActionStart,
                string.Format("点击按钮：{0}，DeviceType={1}", actionName, string.IsNullOrWhiteSpace(DeviceType) ? "NULL" : DeviceType));
        }

        private void TraceUiValidationFail(string actionName, string reason)
        {
            Log_Tool.Trace("UI", "VALIDATE", CommResultType.ValidationFail,
                string.Format("{0}未执行：{1}，DeviceType={2}", actionName, reason, string.IsNullOrWhiteSpace(DeviceType) ? "NULL" : DeviceType));
        }

        private void TraceUiError(string actionName, Exception ex)
        {
            // A null exception is logged as "UnknownException" with an empty message; otherwise
            // the message is shortened through PreviewString with a limit of 200.
            string exceptionName = ex == null ? "UnknownException" : ex.GetType().Name;
            string message = ex == null ? string.Empty : Log_Tool.PreviewString(ex.Message, 200);
            Log_Tool.Trace("UI", "CLICK", CommResultType.UiError,
                string.Format("{0}异常：{1} - {2}", actionName, exceptionName, message));
        }

        private void TraceTransportError(string channel, string message)
        {
            // A null message is logged as empty.
            Log_Tool.Trace(channel, "CONNECT", CommResultType.TransportError, message ?? string.Empty);
        }

        /// <summary>
        /// 保留舊呼叫名稱，但改為讀取進度 + 結果提示。      
        /// </summary>
        private void ExecuteReadAction(string actionName, Action action)
        {
            // Buttons are re-enabled in finally, even when BeginDeviceAction rejected the action
            // or the action threw.
            try
            {
                ExecuteDeviceAction(actionName, action);
            }
            finally
            {
                EnableOrDisableBtn(true);
            }
        }

        /// <summary>
        /// 開始設備讀寫動作；重複點擊時只喚醒既有進度視窗。  
        /// </summary>
        private void ExecuteDeviceAction(string actionName, Action action)
        {
            // Once BeginDeviceAction succeeds, EndDeviceAction always runs. Exceptions from the
            // action are traced and recorded as UiError with an empty message, so the generic
            // UiError detail is shown.
            if (!BeginDeviceAction(actionName))
            {
                return;
            }

            try
            {
                action();
            }
            catch (Exception ex)
            {
                TraceUiError(actionName, ex);
                RecordActionResult(CommResultType.UiError, string.Empty);
            }
            finally
            {
                EndDeviceAction(actionName);
            }
        }

        /// <summary>
        /// USB後台接收模式已停用。
        /// </summary>
        private bool IsUsbBackgroundReceiveModeEnabled()
        {
            // Always returns false.
            return false;
        }

        /// <summary>
        /// 舊 UI 可能仍訂閱此事件；不再常駐後台 Reader。
        /// </summary>
        private void UsbBackgroundReceiveModeCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Both checkbox handlers only stop background receive and write a trace; checking the
            // box does not start anything.
            USBConnect.StopBackgroundReceive();
            Log_Tool.Trace("USB_BG", "MODE", CommResultType.None,
                "3.4.2已停用常驻后台Reader；USB恢复为按操作读取/完成后关闭Handle。");
        }

        /// <summary>
        /// 舊 UI 可能仍訂閱此事件；停止後台接收。
        /// </summary>
        private void UsbBackgroundReceiveModeCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            USBConnect.StopBackgroundReceive();
            Log_Tool.Trace("USB_BG", "MODE", CommResultType.None,
                "USB后台接收模式已停止：后台线程已停止。");
        }

        /// <summary>
        /// 兼容舊呼叫；強制不使用常駐後台 Reader。
        /// </summary>
        private bool EnsureUsbBackgroundReceiver(string actionName)
        {
            // Always stops background receive, writes a trace with the action name (null becomes
            // empty) and returns false.
            USBConnect.StopBackgroundReceive();
            Log_Tool.Trace("USB_BG", "MODE", CommResultType.None,
                "3.4.2已停用常驻后台Reader：动作=" + (actionName ?? string.Empty) + "；请走按操作读取。");
            return false;
        }

        /// <summary>
        /// 兼容旧兩次式讀取；後台 Reader 已停用時直接返回 false。    
        /// </summary>
        private bool ExecuteUsbBackgroundTwoStepRead(string dataType, string sizeCmd, string dataCmd, string actionName)
        {
            // Since EnsureUsbBackgroundReceiver returns false, the method returns false here; the
            // steps below describe the read path behind this check.
            if (!EnsureUsbBackgroundReceiver(actionName))
            {
                return false;
            }

            // Shared static USB state is cleared before sending, so data or a timeout left from an
            // earlier action is not taken as this reply.
            USBConnect.ErrorMsg = string.Empty;
            USBConnect.isTimeout = false;
            USBConnect.isReceiveData = false;
            USBConnect.mRecevieData = null;

            System.Diagnostics.Stopwatch sw = Stopwatch.StartNew();
            Log_Tool.Trace("USB_BG", "READ", CommResultType.ActionStart,
                string.Format("读取开始：动作={0}；类型={1}；模式=常驻Reader+消费式Buffer", actionName, dataType));

            byte[] sizeCmdData = Encoding.Default.GetBytes(sizeCmd);
            // Sends the size command and passes the data command along to USBSendCMD.
            USBConnect.USBSendCMD("Size", sizeCmdData, dataCmd);

            // Polls every 20 ms until data arrives or the timeout flag is set; there is no local
            // deadline, so the loop depends on those flags, which ForceBreakPendingCommWaits also
            // sets on close.
            while (!USBConnect.isReceiveData)
            {
                WaitUiOrSleep(20);
                if (USBConnect.isTimeout)
                {
                    break;
                }
            }

            // Missing data or a timeout records the transport's LastResultType, or Timeout if that
            // is None.
            if (USBConnect.isTimeout || USBConnect.mRecevieData == null)
            {
                RecordActionResult(USBConnect.LastResultType == CommResultType.None ? CommResultType.Timeout : USBConnect.LastResultType,
                    L("UsbBackgroundReadFailed", "USB后台读取失败。"));
                return false;
            }

            // An ErrorMsg of "0" or "N" counts as a device failure and records the transport
            // result, or FailAck if that is None.
            if (USBConnect.ErrorMsg == "0" || USBConnect.ErrorMsg == "N")
            {
                RecordActionResult(USBConnect.LastResultType == CommResultType.None ? CommResultType.FailAck : USBConnect.LastResultType,
                    USBConnect.LastResultMessage);
                return false;
            }

            byte[] data = USBConnect.mRecevieData;
            // Only PI and GN data are parsed into columns; any other type is recorded as
            // ValidationFail with the type in the message.
            switch (dataType)
            {
                case "PI":
                    SetPIColumnData(data);
                    break;
                case "GN":
                    SetGNColumnData(data);
                    break;
                default:
                    RecordActionResult(CommResultType.ValidationFail,
                        string.Format(L("UsbBackgroundUnsupportedDataType", "USB后台接收模式暂不支持此DataType：{0}"), dataType));
                    return false;
            }

            sw.Stop();
            // Logs the declared payload length from mLength next to the actual frame length and
            // the elapsed milliseconds.
            Log_Tool.Trace("USB_BG", "READ", CommResultType.Success,
                string.Format("读取完成：动作={0}；类型={1}；声明Payload={2}字节；实际Frame={3}字节；总用时={4}ms；结果=OK",
                    actionName, dataType, USBConnect.mLength, data.Length, sw.ElapsedMilliseconds));
            return true;
        }

        private void WindowThd_ContentRendered(object sender, EventArgs e)
        {
            // Deferred to ContentRendered, so key handling, USB device notifications and serial
            // defaults start only after the window has drawn.
            this.KeyDown += MainWindow_KeyDown;
            registerUSBdetect();
            RS232Initial();
        }

        private void MainWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // Checks the live state of the left Ctrl and Alt keys only, so the right-hand keys do
            // not trigger it; ImplicitFunction receives only the fields of the current connection
            // type.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) &&                  //組合鍵 [Ctrl]+[Alt]+[M] 僅顯示Printer IP, Port
                Keyboard.IsKeyDown(Key.LeftAlt) &&
                Keyboard.IsKeyDown(Key.M))
            {
                PrinterUtility.ImplicitFunction printInfo = new PrinterUtility.ImplicitFunction();
                printInfo.DeviceType = DeviceType;
                switch (DeviceType)
                {
                    case "USB":
                        printInfo.USBpath = USBpath;
                        break;
                    case "WIFI":
                        printInfo.WIFIIPAddress = WIFIIPAddress;
                        printInfo.WifiProtNo = WifiProtNo;
                        break;
                    case "RS232":
                        printInfo.RS232PortName = RS232PortName;                       
                        break;
                    case "Ethernet":
                        printInfo.EthernetIP = EthernetIP;
                        printInfo.EthernetPort = EthernetPort;
                        break;
                }
                widowInitial(printInfo);
            }

            // Checked separately from the first combination, not as else-if; the letter after READ
            // and the first SocketConnectAndSendCmd argument match the transport, U, R, W or E.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) &&                  //組合鍵 [Ctrl]+[Alt]+[F] 讀取Gap ADC檔
                Keyboard.IsKeyDown(Key.LeftAlt) &&
                Keyboard.IsKeyDown(Key.F))
            {
                switch (DeviceType)
                {
                    case "USB":
                        USBConnectAndSendCmd("Default", "&TEST,READ,U,GAPADCFILEALL\r\n", null);
                        break;
                    case "RS232":
                        SerialPortConnect("Default", "&TEST,READ,R,GAPADCFILEALL\r\n", null);
                        break;
                    case "WIFI":
                        SocketConnectAndSendCmd("W", "Default", "&TEST,READ,W,GAPADCFILEALL\r\n", null);
                        break;
                    case "Ethernet":
                        SocketConnectAndSendCmd("E", "Default", "&TEST,READ,E,GAPADCFILEALL\r\n", null);
                        break;
                }
            }
        }

        public void DetectFrawework()
        {            
            // Looks for a subkey named exactly "v4" under the NDP key and stops at the first
            // match.
            Microsoft.Win32.RegistryKey dotNet4Key = rkLocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP");
            bool framework45Found = false;                       
            foreach (string versionKeyName in dotNet4Key.GetSubKeyNames())
            {
                if(versionKeyName == "v4")
                {
                    framework45Found = true;
                    break;
                }
            }
            // When no match is found, it shows the localized message and closes the window.
            if (!framework45Found)
            {                  
                MessageBox.Show(this.FindResource("NOFramework4.0") as string);                
                Close();
            }            
                       
        }


        /// <summary>
        /// Writes the serial defaults to application-wide Properties on each call: 9600 baud, 8
        /// data bits, no parity, one stop bit and RTS handshake, replacing any values stored
        /// earlier.
        /// </summary>
        private void RS232Initial()
        {
            //RS232 init Property value
            Application.Current.Properties["BaudRateSetting"] = 9600;
            Application.Current.Properties["DataBitsSetting"] = 8;
            Application.Current.Properties["ParitySetting"] = Parity.None;
            Application.Current.Properties["StopBitsSetting"] = StopBits.One;
            Application.Current.Properties["FlowContorlSetting"] = Handshake.RequestToSend;
        }

    }

}
