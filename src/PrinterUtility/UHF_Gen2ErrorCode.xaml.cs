/*
 * Displays an error-code dialog whose code-behind only closes the window when its close button is
 * clicked.
 */
using System.Windows;

namespace PrinterUtility
{
    /// <summary>
    /// Interaction logic for UHF_Gen2ErrorCode.xaml
    /// </summary>
    public partial class UHF_Gen2ErrorCode : Window
    {
        public UHF_Gen2ErrorCode()
        {
            InitializeComponent();
        }

        private void CloseDialogBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
