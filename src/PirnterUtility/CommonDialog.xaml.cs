/*
 * A WPF window that loads its XAML layout and closes itself when its close button is clicked.
 */
using System.Windows;

namespace PirnterUtility
{
  /// <summary>
  /// CommonDialog.xaml 的交互逻辑
  /// </summary>
  public partial class CommonDialog : Window
  {
    public CommonDialog()
    {
      InitializeComponent();
    }

    private void CloseDialogBtn_Click(object sender, RoutedEventArgs e)
    {
      this.Close();
    }
  }
}
