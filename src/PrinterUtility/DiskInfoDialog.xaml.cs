using System.Windows;

namespace PrinterUtility
{
    /// <summary>
    /// Interaction logic for DiskInfoDialog.xaml
    /// </summary>
    public partial class DiskInfoDialog : Window
    {
        public DiskInfoDialog()
        {
            InitializeComponent();
        }

        #region Private Methods

        /// <summary>
        /// Handles the Click event of the CloseDialogBtn control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void CloseDialogBtn_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion
    }
}
