/*
 * Collects three MAC address parts typed by the user and stores them in WifiSearch.Mac1 to Mac3.
 */
using PirnterUtility;
using System.Windows;
using System.Windows.Controls;

namespace PrinterUtility
{
    /// <summary>
    /// Interaction logic for SetMacAddr.xaml
    /// </summary>
    public partial class SetMacAddr : Window
    {
        public SetMacAddr()
        {
            InitializeComponent();
        }

        private void OKDialogBtn_Click(object sender, RoutedEventArgs e)
        {
            // If any box is empty, only a message is shown and the stored values stay unchanged;
            // the window closes in both cases.
            if (this.MacAddrText1.Text == "" || this.MacAddrText2.Text == "" || this.MacAddrText3.Text == "")
            {
                MessageBox.Show(this.FindResource("MacAddrNotAllFill") as string);
            }
            else
            {
                /* 讀取設定MAC頁面的文字並繞過AP端 */
                WifiSearch.Mac1 = this.MacAddrText1.Text;
                WifiSearch.Mac2 = this.MacAddrText2.Text;
                WifiSearch.Mac3 = this.MacAddrText3.Text;
            }
            this.Close();
        }
    }
}
