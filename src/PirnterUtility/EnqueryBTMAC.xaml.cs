/*
 * A WPF window whose code only loads its XAML-defined layout.
 */
using System.Windows;

namespace PirnterUtility
{
  /// <summary>
  /// EnqueryBTMAC.xaml 的交互逻辑
  /// </summary>
  public partial class EnqueryBTMAC : Window
  {
    public EnqueryBTMAC()
    {
      InitializeComponent();
    }
  }
}
