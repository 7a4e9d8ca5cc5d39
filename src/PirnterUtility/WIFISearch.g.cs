using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PirnterUtility {
    public class WifiSearch : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        private Models.Wifi selectedItem;
        public static string Mac1;
        public static string Mac2;
        public static string Mac3;
        internal ListView WifiList;
        internal TextBlock ScanfailureTxt;
        internal TextBox PortText;
        internal Button SearchBtn;
        internal Button SelectBtn;
        internal Button ExitBtn;
        private bool _contentLoaded;

        public WifiSearch() {
            InitializeComponent();
            ContentRendered += new EventHandler(WindowThd_ContentRendered);
        }

        private void WindowThd_ContentRendered(object sender, EventArgs e) {
            this.KeyDown += new KeyEventHandler(WifiSearch_KeyDown);
        }

        private void WifiSearch_KeyDown(object sender, KeyEventArgs e) {
            if (Keyboard.IsKeyDown(Key.S) && Keyboard.IsKeyDown(Key.M)) {
                PrinterUtility.SetMacAddr setMacAddr = new PrinterUtility.SetMacAddr();
                widowInitial(setMacAddr);
            }
        }

        private void TCPIPList_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            object item = (sender as ListView).SelectedItem;
            if (item != null) {
                selectedItem = (Models.Wifi)item;
            }
        }

        private void SearchBtn_Click(object sender, RoutedEventArgs e) {
            Console.WriteLine("1:" + Mac1 + " 2:" + Mac2 + " 3:" + Mac3);
            WifiList.Items.Clear();
            getWIFIIP();
        }

        private void SelectBtn_Click(object sender, RoutedEventArgs e) {
            if (selectedItem != null) {
                int port = 8899;
                if (PortText.Text != "") {
                    port = int.Parse(PortText.Text);
                }
                Models.Device device = new Models.Device() { DeviceType = "wifi", WIFIIP = selectedItem.IP, WIFIPort = port };
                Application.Current.Properties["Device"] = device;
                ((MainWindow)Application.Current.MainWindow).USBRadio.IsChecked = true;
                ((MainWindow)Application.Current.MainWindow).WIFIRadio.IsChecked = true;
                Close();
                return;
            }
            MessageBox.Show(FindResource("NotSelectDevice") as string);
        }

        private void ExitBtn_Click(object sender, RoutedEventArgs e) {
            Close();
        }

        public List<MacIpPair> GetAllMacAddressesAndIppairs() {
            List<MacIpPair> pairs = new List<MacIpPair>();
            using Process process = new Process() {
                StartInfo = { FileName = "arp", Arguments = "-a", UseShellExecute = false, RedirectStandardOutput = true, CreateNoWindow = true }
            };
            process.Start();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            Console.WriteLine(output);
            string pattern = "(?<ip>([0-9]{1,3}\\.?){4})\\s*(?<mac>([a-f0-9]{2}-?){6})";
            foreach (Match match in Regex.Matches(output, pattern, RegexOptions.IgnoreCase)) {
                pairs.Add(new MacIpPair() { MacAddress = match.Groups["mac"].Value, IpAddress = match.Groups["ip"].Value });
            }
            return pairs;
        }

        private void getWIFIIP() {
            List<MacIpPair> pairs = GetAllMacAddressesAndIppairs();
            string customMac = Mac1 + "-" + Mac2 + "-" + Mac3;
            for (int i = 0; i < pairs.Count; i++) {
                if (pairs[i].MacAddress.Contains("98-d8-63") || pairs[i].MacAddress.Contains("34-ea-e7") || pairs[i].MacAddress.Contains("e8-68-e7") || pairs[i].MacAddress.Contains("e8-fd-f8") || pairs[i].MacAddress.Contains("a4-e5-7c") || pairs[i].IpAddress.Equals("10.10.100.254") || pairs[i].MacAddress.Contains("28-9c-6e") || pairs[i].MacAddress.Contains(customMac)) {
                    Models.Wifi wifi = new Models.Wifi() { IP = pairs[i].IpAddress, MAC = pairs[i].MacAddress.Replace("-", ":") };
                    WifiList.Items.Add(wifi);
                }
            }
        }

        private void NumberWithoutDotValidationTextBox(object sender, TextCompositionEventArgs e) {
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        private void LimitChk_LostFocus(object sender, RoutedEventArgs e) {
            if (PortText.Text != "") {
                try {
                    if (int.Parse(PortText.Text) > 65535) {
                        MessageBox.Show(FindResource("ExceedLimits") as string);
                        PortText.Text = "8899";
                    }
                } catch (Exception) {
                    MessageBox.Show(FindResource("ErrorFormat") as string);
                    PortText.Text = "8899";
                }
            } else {
                PortText.Text = "8899";
            }
        }

        private void widowInitial(Window window) {
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.Owner = this;
            ResourceDictionary dictionary = Application.LoadComponent(new Uri("Language\\" + MainWindow.Resourecs + ".xaml ", UriKind.Relative)) as ResourceDictionary;
            int count = window.Resources.MergedDictionaries.Count;
            if (count > 0) {
                for (int i = 1; i < count; i++) {
                    window.Resources.MergedDictionaries.RemoveAt(1);
                }
            }
            window.Resources.MergedDictionaries.Add(dictionary);
            window.ShowDialog();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            global::System.Uri resourceLocater = new global::System.Uri("/PrinterUtility;component/wifisearch.xaml", global::System.UriKind.Relative);
            global::System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.WifiList = ((System.Windows.Controls.ListView)(target));
            
            #line 36 "..\..\wifisearch.xaml"
            this.WifiList.PreviewMouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.TCPIPList_PreviewMouseLeftButtonUp);
            
            #line default
            #line hidden
            return;
            case 2:
            this.ScanfailureTxt = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 3:
            this.PortText = ((System.Windows.Controls.TextBox)(target));
            
            #line 49 "..\..\wifisearch.xaml"
            this.PortText.LostFocus += new System.Windows.RoutedEventHandler(this.LimitChk_LostFocus);
            
            #line default
            #line hidden
            
            #line 50 "..\..\wifisearch.xaml"
            this.PortText.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(this.NumberWithoutDotValidationTextBox);
            
            #line default
            #line hidden
            return;
            case 4:
            this.SearchBtn = ((System.Windows.Controls.Button)(target));
            
            #line 53 "..\..\wifisearch.xaml"
            this.SearchBtn.Click += new System.Windows.RoutedEventHandler(this.SearchBtn_Click);
            
            #line default
            #line hidden
            return;
            case 5:
            this.SelectBtn = ((System.Windows.Controls.Button)(target));
            
            #line 54 "..\..\wifisearch.xaml"
            this.SelectBtn.Click += new System.Windows.RoutedEventHandler(this.SelectBtn_Click);
            
            #line default
            #line hidden
            return;
            case 6:
            this.ExitBtn = ((System.Windows.Controls.Button)(target));
            
            #line 55 "..\..\wifisearch.xaml"
            this.ExitBtn.Click += new System.Windows.RoutedEventHandler(this.ExitBtn_Click);
            
            #line default
            #line hidden
            return;
            }
            this._contentLoaded = true;
        }

        public struct MacIpPair {
            public string MacAddress;
            public string IpAddress;
        }
    }
}
