/*
 * A WPF window for choosing serial port settings (baud rate, data bits, parity, stop bits and flow
 * control) from five combo boxes. On opening, InitialUI fills the baud rate list and preselects
 * each combo box from values kept in Application.Current.Properties. One selection-changed handler
 * turns each combo box index into the matching property value. The set button copies the five
 * properties back into the application properties under the same keys, so the next ConnectSettings
 * window preselects them, while the close button leaves the stored values untouched.
 */
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;

namespace PirnterUtility
{
  /// <summary>
  /// ConnectSettings.xaml 的交互逻辑
  /// </summary>
  public partial class ConnectSettings : Window
  {
    /// <summary>
    /// Baud rate in bits per second, taken from one of the eight listed rates by its combo box
    /// index.
    /// </summary>
    public int BaudRateSetting             //波特率设定
    {
      get;
      set;
    }
    /// <summary>
    /// The handler assigns only None, Odd or Even.
    /// </summary>
    public Parity ParitySetting            //奇偶校验位设定
    {
      get;
      set;
    }
    /// <summary>
    /// The handler assigns only 7 or 8.
    /// </summary>
    public int DataBitsSetting             //数据位设定
    {
      get;
      set;
    }
    /// <summary>
    /// The handler assigns only One or Two.
    /// </summary>
    public StopBits StopBitsSetting        //停止位设定
    {
      get;
      set;
    }
    /// <summary>
    /// The handler assigns only None or RequestToSend.
    /// </summary>
    public Handshake FlowContorlSetting    //流控制器设定
    {
      get;
      set;
    }

    /// <summary>
    /// InitialUI reads and sets the named combo boxes, so it must run after InitializeComponent has
    /// created them.
    /// </summary>
    public ConnectSettings()
    {
      InitializeComponent();
      InitialUI();
    }

    /// <summary>
    /// 关闭页面事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void CloseRS232ConnectSetting_Click(object sender, RoutedEventArgs e)
    {
      // Closes without writing anything to the application properties, so earlier stored settings
      // stay in effect.
      this.Close();
    }

    /// <summary>
    /// 设置 COM 口参数
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void SetRS232ConnectSetting_Click(object sender, RoutedEventArgs e)
    {
      //将选择值保存到应用程序属性
      Application.Current.Properties["BaudRateSetting"] = BaudRateSetting;
      // These keys must match the ones InitialUI reads, including the "FlowContorlSetting"
      // spelling, or the next window cannot preselect the value.
      Application.Current.Properties["DataBitsSetting"] = DataBitsSetting;
      Application.Current.Properties["ParitySetting"] = ParitySetting;
      Application.Current.Properties["StopBitsSetting"] = StopBitsSetting;
      Application.Current.Properties["FlowContorlSetting"] = FlowContorlSetting;
      this.Close();
    }


    /// <summary>
    /// 初始化UI界面
    /// </summary>
    private void InitialUI()
    {
      // The list order fixes the index mapping used in both the switch below and
      // RS232SettngChanged; for example, 9600 sits at index 3 in all three places.
      List<int> baudRate = new List<int>();
      baudRate.Add(1200);
      baudRate.Add(2400);
      baudRate.Add(4800);
      baudRate.Add(9600);
      baudRate.Add(19200);
      baudRate.Add(38400);
      baudRate.Add(57600);
      baudRate.Add(115200);

      BaudRateSettingCom.ItemsSource = baudRate;
      //获取波特率并设定
      object setting = Application.Current.Properties["BaudRateSetting"];

      // A missing key gives null and fails this type test, as does a value of another type, so no
      // item is preselected.
      if (setting is int)
      {
        // A stored rate that is not in the list matches no case and leaves the selection as it is.
        switch ((int)setting)
        {
          case 1200:
            BaudRateSettingCom.SelectedIndex = 0;
            break;
          case 2400:
            BaudRateSettingCom.SelectedIndex = 1;
            break;
          case 4800:
            BaudRateSettingCom.SelectedIndex = 2;
            break;
          case 9600:
            BaudRateSettingCom.SelectedIndex = 3;
            break;
          case 19200:
            BaudRateSettingCom.SelectedIndex = 4;
            break;
          case 38400:
            BaudRateSettingCom.SelectedIndex = 5;
            break;
          case 57600:
            BaudRateSettingCom.SelectedIndex = 6;
            break;
          case 115200:
            BaudRateSettingCom.SelectedIndex = 7;
            break;
        }
      }
      //数据位获取并设定
      setting = Application.Current.Properties["DataBitsSetting"];

      if (setting is int)
      {
        // Index 0 means 7 data bits and index 1 means 8, the same mapping the handler uses.
        switch ((int)setting)
        {
          case 7:
            DatabitsSettingCom.SelectedIndex = 0;
            break;
          case 8:
            DatabitsSettingCom.SelectedIndex = 1;
            break;
        }
      }

      //检验位
      setting = Application.Current.Properties["ParitySetting"];

      // Parity values other than None, Odd and Even select nothing.
      if (setting is Parity)
      {
        switch ((Parity)setting)
        {
          case Parity.None:
            ParitySettingCom.SelectedIndex = 0;
            break;
          case Parity.Odd:
            ParitySettingCom.SelectedIndex = 1;
            break;
          case Parity.Even:
            ParitySettingCom.SelectedIndex = 2;
            break;
        }
      }

      // 停止位
      setting = Application.Current.Properties["StopBitsSetting"];
      if (setting is StopBits)
      {
        // StopBits values other than One and Two leave the combo box unselected.
        switch ((StopBits)setting)
        {
          case StopBits.One:
            StopBitsSettingCom.SelectedIndex = 0;
            break;
          case StopBits.Two:
            StopBitsSettingCom.SelectedIndex = 1;
            break;
        }
      }

      //流控制
      setting = Application.Current.Properties["FlowContorlSetting"];

      if (setting is Handshake)
      {
        // XOnXOff and RequestToSend both select index 1, and the handler maps index 1 back to
        // RequestToSend.
        switch ((Handshake)setting)
        {
          case Handshake.None:
            FlowControlSettingCom.SelectedIndex = 0;
            break;
          case Handshake.XOnXOff:
          case Handshake.RequestToSend:
            FlowControlSettingCom.SelectedIndex = 1;
            break;
        }
      }
    }

    /// <summary>
    /// 选项改变是变更设定
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void RS232SettngChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
      // One handler serves all five combo boxes and picks the branch by the sender's Name, so
      // these strings must match the names given in the XAML. The cast assumes the sender is a
      // ComboBox.
      string comboBoxName = ((ComboBox)sender).Name;

      switch (comboBoxName)
      {
        case "BaudRateSettingCom":
          // An index with no case, such as -1 when nothing is selected, leaves the property at its
          // previous value; for example, index 4 gives 19200.
          switch (BaudRateSettingCom.SelectedIndex)
          {
            case 0:
              BaudRateSetting = 1200;
              break;
            case 1:
              BaudRateSetting = 2400;
              break;
            case 2:
              BaudRateSetting = 4800;
              break;
            case 3:
              BaudRateSetting = 9600;
              break;
            case 4:
              BaudRateSetting = 19200;
              break;
            case 5:
              BaudRateSetting = 38400;
              break;
            case 6:
              BaudRateSetting = 57600;
              break;
            case 7:
              BaudRateSetting = 115200;
              break;
          }
          break;
        case "DatabitsSettingCom":
          switch (DatabitsSettingCom.SelectedIndex)
          {
            case 0:
              DataBitsSetting = 7;
              break;
            case 1:
              DataBitsSetting = 8;
              break;
          }
          break;
        case "ParitySettingCom":
          switch (ParitySettingCom.SelectedIndex)
          {
            case 0:
              ParitySetting = Parity.None;
              break;
            case 1:
              ParitySetting = Parity.Odd;
              break;
            case 2:
              ParitySetting = Parity.Even;
              break;
          }
          break;
        case "StopBitsSettingCom":
          switch (StopBitsSettingCom.SelectedIndex)
          {
            case 0:
              StopBitsSetting = StopBits.One;
              break;
            case 1:
              StopBitsSetting = StopBits.Two;
              break;
          }
          break;
        case "FlowControlSettingCom":
          switch (FlowControlSettingCom.SelectedIndex)
          {
            case 0:
              FlowContorlSetting = Handshake.None;
              break;
            case 1:
              // Index 1 always becomes RequestToSend, even when the stored value that selected it
              // was XOnXOff.
              FlowContorlSetting = Handshake.RequestToSend;
              break;
          }
          break;
      }
    }
  }

}
