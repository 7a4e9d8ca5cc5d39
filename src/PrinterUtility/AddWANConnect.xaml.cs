/*
 * Asks for the address (IPv4 address or host name) and port of a printer reached over the
 * internet and keeps them in MainWindow.WANURL and MainWindow.WANPort, which the Ethernet channel
 * connects to while MainWindow.IsWAN is set. IsValidIP tells SocketConnect whether an address is
 * a dotted IPv4 address or a host name to look up.
 */
using PirnterUtility;
using System.Text.RegularExpressions;
using System.Windows;

namespace PrinterUtility
{
    public partial class AddWANConnect : Window
    {
        public AddWANConnect()
        {
            InitializeComponent();
            WANURLTxt.Text = MainWindow.WANURL;
            if (MainWindow.WANPort != 0)
            {
                WANPortTxt.Text = MainWindow.WANPort.ToString();
            }
        }

        /// <summary>
        /// True for four dot-separated numbers of 0 to 255, such as "192.168.1.10".
        /// </summary>
        public static bool IsValidIP(string ip)
        {
            return Regex.IsMatch(ip, @"^((25[0-5]|2[0-4]\d|1\d\d|[1-9]?\d)\.){3}(25[0-5]|2[0-4]\d|1\d\d|[1-9]?\d)$");
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            int port;
            if (WANURLTxt.Text.Trim() == "" || WANPortTxt.Text == "")
            {
                MessageBox.Show(FindResource("ColumnEmpty") as string);
                return;
            }
            if (!int.TryParse(WANPortTxt.Text, out port) || port < 1 || port > 65535)
            {
                MessageBox.Show(FindResource("ErrorFormat") as string);
                return;
            }
            MainWindow.WANURL = WANURLTxt.Text.Trim();
            MainWindow.WANPort = port;
            Close();
        }
    }
}
