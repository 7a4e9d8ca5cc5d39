/*
 * Shows the connection the main window is using: its kind and the printer's USB path, serial
 * port, or IP address and port.
 */
using System.Windows;

namespace PrinterUtility
{
    public partial class ImplicitFunction : Window
    {
        /// <summary>
        /// DeviceType picks which of the connection properties below Window_Loaded shows, so the
        /// caller sets them all after construction and before the window loads.
        /// </summary>
        public string DeviceType { get; set; }
        public string USBpath { get; set; }
        public string WIFIIPAddress { get; set; }
        /// <summary>
        /// Joined to WIFIIPAddress with a colon, so an address with port 9100 shows as
        /// address:9100.
        /// </summary>
        public int WifiProtNo { get; set; }
        public string RS232PortName { get; set; }
        public string EthernetIP { get; set; }
        public string EthernetPort { get; set; }

        public ImplicitFunction()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DeviceTypeTxt.Text = DeviceType;
            // The match is exact and case-sensitive; any other DeviceType, null included, leaves
            // ConnectionTxt as it was.
            switch (DeviceType)
            {
                case "USB":
                    ConnectionTxt.Text = USBpath;
                    break;
                case "WIFI":
                    ConnectionTxt.Text = WIFIIPAddress + ":" + WifiProtNo;
                    break;
                case "RS232":
                    ConnectionTxt.Text = RS232PortName;
                    break;
                case "Ethernet":
                    ConnectionTxt.Text = EthernetIP + ":" + EthernetPort;
                    break;
            }
        }
    }
}
