/*
 * Holds the main window's nested helper windows, shared static settings, an alarm-mode text
 * lookup, small row and list item types, and UI callback delegates. The progress window starts
 * with fallback texts. SetPending puts it in a waiting state and SetResult shows a coloured
 * outcome. The user cannot close it, so it goes away only through CloseByCode. The log window
 * fills itself from the trace hub snapshot when it is built. After that it takes entries through
 * AppendEntry from any thread, moves them to its dispatcher and trims the text to the newest
 * lines.
 */
using GalaSoft.MvvmLight;
using InTheHand.Net;
using InTheHand.Net.Sockets;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Serialization;


namespace PirnterUtility
{
    public partial class MainWindow : Window
    {
        #region Progress Window
        /// <summary>
        /// Small fixed-size tool window showing an action title, a status line and a detail line
        /// while a device exchange runs. It is built entirely in code, so all layout lives in the
        /// constructor.
        /// </summary>
        private sealed class ReadProgressWindow : Window
        {
            /// <summary>
            /// The three text lines, top to bottom: action name, status and detail. SetPending and
            /// SetResult rewrite them in place.
            /// </summary>
            private readonly TextBlock _actionText;
            private readonly TextBlock _statusText;
            private readonly TextBlock _detailText;
            /// <summary>
            /// Texts after fallback, kept so that SetPending and SetResult can restore them when
            /// given blank arguments.
            /// </summary>
            private readonly string _defaultActionText;
            private readonly string _processingText;
            private readonly string _waitingDetailText;
            private readonly string _completedText;
            /// <summary>
            /// Stays false until CloseByCode runs, so the Closing handler cancels every other close
            /// request.
            /// </summary>
            private bool _allowClose;

            public ReadProgressWindow(string titleText, string processingText, string waitingDetailText, string completedText)
            {
                // Each text falls back to a built-in default when it is null, empty or whitespace.
                // The title text also becomes the window title and the first action line.
                _defaultActionText = string.IsNullOrWhiteSpace(titleText) ? "设备通讯" : titleText;
                _processingText = string.IsNullOrWhiteSpace(processingText) ? "处理中，请稍候..." : processingText;
                _waitingDetailText = string.IsNullOrWhiteSpace(waitingDetailText) ? "收到设备响应后会显示结果。" : waitingDetailText;
                _completedText = string.IsNullOrWhiteSpace(completedText) ? "完成" : completedText;
                Title = _defaultActionText;
                Width = 360;
                Height = 190;
                MinWidth = 320;
                MinHeight = 170;
                // Fixed size, no taskbar entry and always on top. Centring on the owner only takes
                // effect if the caller sets Owner before showing the window.
                ResizeMode = ResizeMode.NoResize;
                WindowStyle = WindowStyle.ToolWindow;
                ShowInTaskbar = false;
                Topmost = true;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
                Background = Brushes.White;

                var border = new Border
                {
                    BorderBrush = new SolidColorBrush(Color.FromArgb(0x33, 0x00, 0x00, 0x00)),
                    BorderThickness = new Thickness(1),
                    Padding = new Thickness(16)
                };

                var content = new StackPanel();
                _actionText = new TextBlock
                {
                    Text = _defaultActionText,
                    FontSize = 18,
                    FontWeight = FontWeights.SemiBold,
                    TextAlignment = TextAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    TextWrapping = TextWrapping.Wrap,
                    Margin = new Thickness(0, 4, 0, 10)
                };

                _statusText = new TextBlock
                {
                    Text = _processingText,
                    FontSize = 16,
                    TextAlignment = TextAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    TextWrapping = TextWrapping.Wrap,
                    Margin = new Thickness(0, 0, 0, 10)
                };

                _detailText = new TextBlock
                {
                    Text = _waitingDetailText,
                    FontSize = 12,
                    Foreground = Brushes.Gray,
                    TextAlignment = TextAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    TextWrapping = TextWrapping.Wrap
                };

                content.Children.Add(_actionText);
                content.Children.Add(_statusText);
                content.Children.Add(_detailText);
                border.Child = content;
                Content = border;

                // Cancels closing from the title bar, the system menu or any Close call made
                // before CloseByCode has set the flag.
                Closing += (s, e) =>
                {
                    if (!_allowClose)
                    {
                        e.Cancel = true;
                    }
                };

                // Swallows Escape and Alt+F4. While Alt is held, WPF reports the key as Key.System
                // and puts the real key in SystemKey, which is why F4 is tested there.
                PreviewKeyDown += (s, e) =>
                {
                    if (e.Key == Key.Escape)
                        e.Handled = true;
                    if (e.SystemKey == Key.F4 && (Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt)
                        e.Handled = true;
                };
            }

            /// <summary>
            /// The only way this window closes: the flag is set first, so the Closing handler lets
            /// this Close call through.
            /// </summary>
            public void CloseByCode()
            {
                _allowClose = true;
                Close();
            }

            /// <summary>
            /// Returns the window to its waiting state. A blank action name falls back to the
            /// default title. Both colours go back to black and gray, so a previous result's colour
            /// does not linger.
            /// </summary>
            public void SetPending(string actionName)
            {
                _actionText.Text = string.IsNullOrWhiteSpace(actionName) ? _defaultActionText : actionName;
                _statusText.Text = _processingText;
                _statusText.Foreground = Brushes.Black;
                _detailText.Text = _waitingDetailText;
                _detailText.Foreground = Brushes.Gray;
            }

            /// <summary>
            /// Shows the outcome of an exchange. Unlike SetPending, a blank action name leaves the
            /// current action line as it is. A blank result shows the completed text, and a blank
            /// detail clears the detail line.
            /// </summary>
            public void SetResult(string actionName, string resultText, string detailText, PrinterUtility.Tool.CommResultType resultType)
            {
                if (!string.IsNullOrWhiteSpace(actionName))
                    _actionText.Text = actionName;

                _statusText.Text = string.IsNullOrWhiteSpace(resultText) ? _completedText : resultText;
                _detailText.Text = string.IsNullOrWhiteSpace(detailText) ? string.Empty : detailText;

                // Success and NoResponseExpected turn the status green, Timeout turns it orange,
                // and every other result type turns it red. The detail line is dim gray in all
                // cases.
                switch (resultType)
                {
                    case PrinterUtility.Tool.CommResultType.Success:
                    case PrinterUtility.Tool.CommResultType.NoResponseExpected:
                        _statusText.Foreground = Brushes.ForestGreen;
                        _detailText.Foreground = Brushes.DimGray;
                        break;
                    case PrinterUtility.Tool.CommResultType.Timeout:
                        _statusText.Foreground = Brushes.DarkOrange;
                        _detailText.Foreground = Brushes.DimGray;
                        break;
                    default:
                        _statusText.Foreground = Brushes.Firebrick;
                        _detailText.Foreground = Brushes.DimGray;
                        break;
                }
            }
        }
        #endregion

        #region Log Window
        /// <summary>
        /// Resizable window that lists communication trace entries, one formatted line each, with a
        /// button that clears the display.
        /// </summary>
        private sealed class ReadLogWindow : Window
        {
            private readonly TextBox _logTextBox;

            public ReadLogWindow(string titleText, string clearDisplayText)
            {
                Title = string.IsNullOrWhiteSpace(titleText) ? "通讯日志" : titleText;
                Width = 900;
                Height = 520;
                MinWidth = 700;
                MinHeight = 360;
                ResizeMode = ResizeMode.CanResize;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;

                var root = new Grid();
                // Row 0 sizes to the toolbar; row 1 takes all the remaining height for the log
                // text box.
                root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                var toolbar = new DockPanel
                {
                    Margin = new Thickness(0, 0, 0, 6)
                };
                var clearButton = new Button
                {
                    Content = string.IsNullOrWhiteSpace(clearDisplayText) ? "清空显示" : clearDisplayText,
                    Width = 90,
                    HorizontalAlignment = HorizontalAlignment.Right
                };
                // The lambda reads the field at click time, so it sees the text box assigned
                // further down. Only the displayed text is removed.
                clearButton.Click += (s, e) => _logTextBox.Clear();
                DockPanel.SetDock(clearButton, Dock.Right);
                toolbar.Children.Add(clearButton);
                Grid.SetRow(toolbar, 0);
                root.Children.Add(toolbar);

                // Read-only box in a monospaced font so the bracketed columns line up. Wrapping
                // adds no newline characters, so a long message still counts as one line when
                // trimming.
                _logTextBox = new TextBox
                {
                    IsReadOnly = true,
                    AcceptsReturn = true,
                    VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                    HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
                    TextWrapping = TextWrapping.Wrap,
                    FontFamily = new FontFamily("Consolas"),
                    FontSize = 12
                };
                Grid.SetRow(_logTextBox, 1);
                root.Children.Add(_logTextBox);

                Content = new Border
                {
                    BorderBrush = new SolidColorBrush(Color.FromArgb(0x33, 0x00, 0x00, 0x00)),
                    BorderThickness = new Thickness(1),
                    Padding = new Thickness(8),
                    Child = root
                };

                // Must run after the text box is created, because every snapshot entry is appended
                // to it.
                LoadSnapshot();
            }

            /// <summary>
            /// Replays the entries returned by the trace hub, in list order, through the same path
            /// that live entries take.
            /// </summary>
            private void LoadSnapshot()
            {
                var entries = PrinterUtility.Tool.CommTraceHub.GetSnapshot();
                for (int i = 0; i < entries.Count; i++)
                {
                    AppendEntry(entries[i]);
                }
            }

            public void AppendEntry(PrinterUtility.Tool.CommTraceEntry entry)
            {
                // When called from another thread, the call is queued to the window's dispatcher
                // and this call returns at once. Queued entries then appear in queue order.
                if (!Dispatcher.CheckAccess())
                {
                    Dispatcher.BeginInvoke(new Action(() => AppendEntry(entry)));
                    return;
                }

                // The line starts with the timestamp to the millisecond, e.g. [09:05:03.042].
                // Channel, direction and result type follow in brackets, then the message.
                var line = string.Format(
                    "[{0:HH:mm:ss.fff}] [{1}] [{2}] [{3}] {4}",
                    entry.Timestamp, entry.Channel, entry.Direction, entry.ResultType, entry.Message);
                _logTextBox.AppendText(line + Environment.NewLine);
                // Trimming happens before scrolling, so the view ends at the newest line of the
                // shortened text.
                TrimLogLines();
                _logTextBox.ScrollToEnd();
            }

            /// <summary>
            /// Keeps the last 1000 newline-separated pieces of the text. Every appended line ends
            /// with a newline, so the split leaves an empty last piece. With 1001 entries the split
            /// gives 1002 pieces; the last 1000 are kept, which is 999 entries followed by a
            /// newline.
            /// </summary>
            private void TrimLogLines()
            {
                var lines = _logTextBox.Text.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                if (lines.Length <= 1000)
                    return;
                _logTextBox.Text = string.Join(Environment.NewLine, lines.Skip(lines.Length - 1000));
                // Replacing Text moves the caret to the start; moving it to the end keeps the box
                // at the newest output.
                _logTextBox.CaretIndex = _logTextBox.Text.Length;
            }
        }
        #endregion

        #region 路径及变量声明

        public static bool IsWAN = false; //用于判断软件是否连接云端打印机 

        public static string ThemeFile = ""; //"风格0," + "风格1," + "风格2," + "风格3"
        
        public static string UIVisibility = ""; //界面上元素的显隐
        
        public static string PrinterConfigExpand = ""; //打印机配置页面的显隐

        public static string WANURL = ""; //连接云端打印编辑器时的网址

        public static int WANPort = 0; //连接云端打印编辑器时的端口

        /// <summary>
        /// Maps the alarm-mode texts in traditional Chinese, simplified Chinese and English to one
        /// key each. For example, No Alarm and both Chinese forms give SNMP_Mode_00. The two digits
        /// stand for triggered and cleared: triggered only is 10, cleared only is 01 and both is
        /// 11. Lookup uses the default comparer, so it is exact and case-sensitive.
        /// </summary>
        private static readonly Dictionary<string, string> SnmpMapping = new Dictionary<string, string>
        {
            {"不發警報", "SNMP_Mode_00"}, {"不发警报", "SNMP_Mode_00"}, {"No Alarm", "SNMP_Mode_00"},
            {"狀態觸發時警告", "SNMP_Mode_10"}, {"状态触发时警告", "SNMP_Mode_10"}, {"Triggered Only", "SNMP_Mode_10"},
            {"狀態清除時警告", "SNMP_Mode_01"}, {"状态清除时警告", "SNMP_Mode_01"}, {"Cleared Only", "SNMP_Mode_01"},
            {"狀態觸發及清除時警告", "SNMP_Mode_11"}, {"状态触发及清除时警告", "SNMP_Mode_11"}, {"Triggered or Cleared", "SNMP_Mode_11"}
        };
        #endregion

        /// <summary>
        /// One history row, with every value kept as text.
        /// </summary>
        private sealed class HFRFIDHistoryRow
        {
            public string UID { get; set; }
            public string RemainingLength { get; set; }
            public string Batch { get; set; }
        }

        public class ChangelogClass
        {
            public List<string> Date { get; set; }
            public List<string> Version { get; set; }
        }

        /// <summary>
        /// 用于文件列表控件的Class
        /// </summary>
        public class FileListItems
        {
            public string ItemName { get; set; }
            /// <summary>
            /// Returning ItemName lets list controls without an item template show the name,
            /// because they fall back to ToString.
            /// </summary>
            public override string ToString()
            {
                return ItemName;
            }
        }

        /// <summary>
        /// Delegate signatures for UI callbacks: a flag, a status or device code, a text box with
        /// text, a combo box with an index, or a message.
        /// </summary>
        private delegate void EnableOrDisableBtnDelegate(bool isEnable);
        private delegate void getPrinterSatusDelegate(int err);
        private delegate void getOptionDeviceDelegate(int deviceCode);
        private delegate void ReceiveMessageUIUpdateDelegate(TextBox txtName, string msg);
        private delegate void ReceiveComboboxUIUpdateDelegate(ComboBox comboboxName, int index);
        private delegate void MessageBoxUIUpdateDelegate(string msg);
    }
}
