/*
 * Asks the user to confirm formatting and stores the answer in the static MainWindow.isFormat
 * flag: true for OK, false for Cancel. The flag is cleared when the prompt opens, so closing
 * from the title bar counts as Cancel.
 */
using PirnterUtility;
using System.Windows;
using System.Windows.Controls;

namespace PrinterUtility
{
    public partial class ChkFormat : Window
    {
        public ChkFormat()
        {
            MainWindow.isFormat = false;
            InitializeComponent();
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.isFormat = false;
            Close();
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.isFormat = true;
            Close();
        }
    }
}
