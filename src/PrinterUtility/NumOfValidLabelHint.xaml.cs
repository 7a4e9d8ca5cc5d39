/*
 * Shows a hint dialog and stores in the static Result whether it was closed with OK (true) or the
 * close button (false); the constructor resets Result, so any other way of closing leaves it
 * false.
 */
using System.Windows;

namespace PrinterUtility
{
    /// <summary>
    /// Interaction logic for NumOfValidLabelHint.xaml
    /// </summary>
    public partial class NumOfValidLabelHint : Window
    {
        public static bool Result;
        public NumOfValidLabelHint()
        {
            Result = false;
            InitializeComponent();
        }

        private void CloseDialogBtn_Click(object sender, RoutedEventArgs e)
        {
            Result = false;
            this.Close();
        }

        private void OKDialogBtn_Click(object sender, RoutedEventArgs e)
        {
            Result = true;
            this.Close();
        }

    }
}
