/*
 * Another WPF window whose code only loads its XAML layout.
 */
using System.Windows;

namespace PirnterUtility
{
  /// <summary>
  /// EnqueryIP.xaml 的交互逻辑
  /// </summary>
  public partial class EnqueryIP : Window
  {
    public EnqueryIP()
    {
      InitializeComponent();
    }
  }
}
