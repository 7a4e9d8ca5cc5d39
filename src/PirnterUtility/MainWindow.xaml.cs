/*
 * Holds the shared state of the main window: fixed enable and disable lengths for each settings
 * section, cached printer identity, connection settings, and for each settings group (general,
 * sensor, RFID module, RFID, device, system) a raw byte buffer beside the structure it is parsed
 * into. Flags record which groups still need reading, which connection types have been loaded, and
 * how a device-setting payload is sized. The remaining fields track the read log and progress
 * windows, the result type of the current action and close-time cleanup. Buffers start null, and
 * the read flags start true.
 */
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Security.Principal;
using System.Windows.Media.Animation;
using PirnterUtility;
using PirnterUtility.Tool;
using PirnterUtility.Struct;
using GalaSoft.MvvmLight;
using System.Reflection;

namespace PirnterUtility
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Define
        /// <summary>
        /// The seven enable and disable pairs add up to the total length: 12+18, 22+8, 3+7, 3+7,
        /// 3+7, 2+8 and 1+19 give 30+30+10+10+10+10+20 = 120, which is 0x78.
        /// </summary>
        private const int CURRENT_PRINTER_CONFIG_ENABLE_LENGTH     = 0x0C;
        private const int CURRENT_PRINTER_CONFIG_DISABLE_LENGTH    = 0x12;
        private const int CURRENT_PRINTER_FEATURE_ENABLE_LENGTH    = 0x16;
        private const int CURRENT_PRINTER_FEATURE_DISABLE_LENGTH   = 0x08;
        private const int CURRENT_COMMAND_TOOL_ENABLE_LENGTH       = 0x03;
        private const int CURRENT_COMMAND_TOOL_DISABLE_LENGTH      = 0x07;
        private const int CURRENT_FILELIST_ENABLE_LENGTH           = 0x03;
        private const int CURRENT_FILELIST_DISABLE_LENGTH          = 0x07;
        private const int CURRENT_RFID_TEST_ENABLE_LENGTH          = 0x03;
        private const int CURRENT_RFID_TEST_DISABLE_LENGTH         = 0x07;
        //GPIO_ENABLE_LENGTH
        private const int CURRENT_GPIO_ENABLE_LENGTH               = 0x02;
        private const int CURRENT_GPIO_DISABLE_LENGTH              = 0x08;
        //CMD_NAME_SNMP_BYTELEN_DISABLE
        private const int CURRENT_SNMP_ENABLE_LENGTH               = 0x01;
        private const int CURRENT_SNMP_DISABLE_LENGTH              = 0x13;
        private const int CURRENT_TOTTAL_LENGTH                    = 0x78;
        //单位下拉框索引与预留长度输入框边距
        private const int Zero_Degree = 0;
        private const int One_Degree = 1;
        private const int Two_Degree = 2;
        /// <summary>
        /// Matches the SelectedIndex value of a WPF ComboBox with no item selected.
        /// </summary>
        private const int ComboBox_No_Selection = -1;
        /// <summary>
        /// Margin values in WPF device-independent units, kept as constants so reserved-length
        /// input boxes line up the same way each time.
        /// </summary>
        private const int Set_MarginLeft_One = 1;
        private const int Set_MarginLeft_Four = 4;
        private const int Set_MarginLeft_Eleven = 11;
        private const int Set_MarginLeft_Fifteen = 15;
        private const int Set_MarginTop_Five = 5;
        private const int Set_MarginBottom_Seven = 7;
        #endregion
        #region Printer Setting/General Settings/Sensor Settings/RFID Module Settings   
        //打印机信息，回读使用
        private string OSVersion = "";
        private string DeviceType = string.Empty;
        private bool IsRelease = false;
        private bool IsIxvenor = false;
        private bool IsNoBrand = false;

        //安装驱动相关
        public static string USBpath = "";

        //连接配置
        private string WIFIIPAddress = "";
        /// <summary>
        /// The default port is 0x2775, which is 10101 in decimal.
        /// </summary>
        private int WifiProtNo = 0x2775;
        private string RS232PortName = "";
        private string EthernetIP = "";
        private string EthernetPort = "";

        //支持语言列表
        public static string Resourecs = null;

        //当前主题
        public static string CurrentTheme = "";

        /// <summary>
        /// Six bytes hold one 48-bit MAC address.
        /// </summary>
        private byte[] macArray = new byte[6];

        /// <summary>
        /// Static, so the value is shared by every MainWindow instance.
        /// </summary>
        public static bool isBurnOK = false;

        //打印机配置参数
        PirnterUtility.Struct.PrinterSettings.PI_SETTING PIS;

        //解析general设置指令
        private byte[] GNData = null;

        //General设置结构体
        PirnterUtility.Struct.GenericSettings.GN_SETTING GNS;

        //解析sensor设置指令
        private byte[] SensorData = null;

        //Sensor设置结构体
        PirnterUtility.Struct.SensorSettings.Sensor_SETTING SNS;

        //解析RFIDModule设置指令
        // Legacy payload = rfidControl(65) + rfidProtocol(65): struct is 130 bytes. Device still
        // round-trips this legacy layout; Write Power fields use the extended 132-byte payload below.
        private byte[] RFMData = null;
        private const int RFM_LEGACY_PAYLOAD_SIZE = 130;  // sizeof(RFIDModule_SETTING)
        /// <summary>
        /// The extended layout is two bytes longer than the legacy 130-byte one, so the buffer size
        /// tells the two layouts apart.
        /// </summary>
        private const int RFM_WRITE_POWER_PAYLOAD_SIZE = 132;

        //RFIDModule设置结构体
        PirnterUtility.Struct.RFIDModuleSettings.RFIDModule_SETTING RFM;

        //解析RFID设置指令
        private byte[] RFIDData = null;

        //RFID设置结构体
        PirnterUtility.Struct.RFIDSettings.RFID_SETTING RFID;

        //ReadRFID设置结构体
        PirnterUtility.Struct.ReadRFIDSettings.ReadRFID_SETTING ReadRFID;


        //解析DEVICE设置指令
        private byte[] DeviceData = null;

        //DEVICE设置结构体
        PirnterUtility.Struct.CommInterfaceSetting.DEVICE_SETTING CIFS;

        //解析DEVICE设置指令
        private byte[] SYSData = null;

        //SYS设置结构体
        PirnterUtility.Struct.SystemSettings.SY_SETTING SYS;

        //以下配置是否需要读取
        int DEVICE_SETTING = 0;
        /// <summary>
        /// All four start true, so a read pass includes the general, sensor, RFID and RFID module
        /// groups unless one of these is cleared.
        /// </summary>
        bool isReadGNData = true;
        bool isReadSensorSetting = true;
        bool isReadRFIDSetting = true;
        bool isReadRFIDeModule = true;

        #endregion

        #region Calibration

        string unitType = "";

        //获取指令机器码
        byte[] binData = null;
        /// <summary>
        /// Starts false until a DPI value has been obtained for calibration.
        /// </summary>
        bool isGetDPI = false;

        #endregion

        #region BT

        bool IsRFID_Q = false;//resolve black:B3C103 is orange and B3C103-R12 is black
        #endregion

        #region USB

        private const int DEVICE_SETTING_LEGACY_SIZE = 0x120;   // 288 bytes — no WIFI Firewall
        /// <summary>
        /// The firewall layout is 8 bytes longer (296 − 288), so a payload length of 0x120 or 0x128
        /// selects the layout.
        /// </summary>
        private const int DEVICE_SETTING_FIREWALL_SIZE = 0x128; // 296 bytes — with WIFI Firewall
        /// <summary>
        /// Starts false, so the legacy 288-byte layout is the default.
        /// </summary>
        private bool _currentDeviceSupportsWifiFirewall = false;
        #region RS232
        #endregion
        #region TCP/IP
        #endregion
        #endregion
        #region Bluetooth
        //当前选择蓝牙类型
        private string deviceSetAndRead;

        //当前程序是否运行过BT，WIFI，Ethernet初始加载方法
        private bool isBTLoaded = false;
        /// <summary>
        /// Each load flag starts false, so the first visit to that connection type runs its initial
        /// load.
        /// </summary>
        private bool isWIFILoaded = false;
        private bool isEthernetLoaded = false;
        #endregion
        #region Handle Error
        #endregion

        #region Network/TCP/IP/Ethernet
        //Ping与arp方式并行，计时器周期0.5s
        private int timerCount = 0;
        //检测网关ip
        private string gateway;
        //procee线程集合
        private Thread ThreadPingIP;
        #endregion
        #region UHF Gen2

        #endregion

        #region Disk, File List and Device Actions
        int diskSelection = 0;//0:null 1:flash 2:nand
        int ListViewClickNumber = 0;

        /// <summary>
        /// Static, so one reference is shared across all MainWindow instances.
        /// </summary>
        private static MainWindow _currentMainWindow;

        private MainWindow.ReadLogWindow _readLogWindow;
        private MainWindow.ReadProgressWindow _readProgressWindow;
        /// <summary>
        /// These flags start false; keeping closing and cleanup separate lets close-time work be
        /// checked so that it runs once.
        /// </summary>
        private bool _isReadActionRunning;
        private bool _isClosing;
        private bool _cleanupDone;
        /// <summary>
        /// Starts at None so that no result type is reported before an action runs.
        /// </summary>
        private PrinterUtility.Tool.CommResultType _currentActionResultType = PrinterUtility.Tool.CommResultType.None;
        /// <summary>
        /// Ten CR LF pairs, 20 characters in all.
        /// </summary>
        private const string PrefaceCrLf10 = "\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n";

        public MainWindow.ChangelogClass _Changelog;

        #endregion

        // Registry path for saving user preferences
        private const string UserPreferencesRegistryPath = @"SOFTWARE\FentaTro";
    }
}
