/*
 * Shown after a WiFi setting is written, while the printer restarts its WiFi; tells the user the
 * setting has changed and closes on OK.
 */
using System.Windows;

namespace PirnterUtility
{
    public partial class AlernDialog : Window
    {
        public AlernDialog()
        {
            InitializeComponent();
        }

        private void CloseDialogBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
