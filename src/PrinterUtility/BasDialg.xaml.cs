/*
 * Shows a fixed dialog of three labels and closes itself when its button is clicked.
 */
using System.Windows;
using System.Windows.Controls;

namespace PrinterUtility
{
    public partial class BasDialg : Window
    {
        public BasDialg()
        {
            InitializeComponent();
        }

        private void CloseDialogBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
