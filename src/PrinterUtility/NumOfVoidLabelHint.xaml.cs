/*
 * Shows a hint dialog whose static Result is true only after OK was clicked; the constructor
 * resets it to false, so callers read it once the window has closed.
 */
using System.Windows;

namespace PrinterUtility
{
    /// <summary>
    /// Interaction logic for NumOfVoidLabelHint.xaml
    /// </summary>
    public partial class NumOfVoidLabelHint : Window
    {
        public static bool Result;

        public NumOfVoidLabelHint()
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
