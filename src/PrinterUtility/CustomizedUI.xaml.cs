/*
 * A WPF dialog that lets the user pick which tabs and which features inside them are shown, backed
 * by two flag strings held as static fields on MainWindow: UIVisibility and PrinterConfigExpand.
 * The constructor groups the named checkboxes into one array per tab, then AllLoadUIVisibility
 * copies one character per checkbox into IsChecked. In every group, index 0 is the tab's master
 * checkbox and the rest are its items, and the event handlers keep master, items and tree items in
 * step. The Write button copies the checkboxes back into the same character positions and sets
 * IsCancel to false before closing, while Cancel closes without writing.
 */
using System.Windows;
using System.Windows.Controls;
using PirnterUtility;

namespace PrinterUtility
{
    /// <summary>
    /// Interaction logic for CustomizedUI.xaml
    /// </summary>
    public partial class CustomizedUI : Window
    {
        /// <summary>
        /// Static, so its value outlives this window instance. It starts true, Write sets it false
        /// and Cancel sets it true, so it reports how the most recent of those two buttons left the
        /// dialog.
        /// </summary>
        public static bool IsCancel = true;

        /// <summary>
        /// Index 0 is the Printer Config tab checkbox and indexes 1 to 11 are its items. Item i
        /// lines up with PrinterConfigTreeViewItems[i - 1], which is why the handlers below index
        /// this array with count + 1.
        /// </summary>
        private CheckBox[] PrinterConfigChks;
        /// <summary>
        /// One expand flag per Printer Config item, stored by index in PrinterConfigExpand rather
        /// than UIVisibility.
        /// </summary>
        private CheckBox[] PrinterConfigSubItemChks;
        private CheckBox[] PrinterFunctionChks;
        private CheckBox[] CommandToolChks;
        private CheckBox[] FileManagerChks;
        private CheckBox[] RFIDTestChks;
        private CheckBox[] GPIOSettingChks;
        private CheckBox[] SNMPSettingChks;

        /// <summary>
        /// Set only while AllLoadUIVisibility fills the checkboxes. The Unchecked handlers return
        /// early while it is true, so loading a '0' cannot trigger the switch-the-master-off logic
        /// against a group that is only half loaded.
        /// </summary>
        public bool IsFirstLoad = false;
        /// <summary>
        /// Eleven tree items in the same order as PrinterConfigChks[1..11]. Reordering either array
        /// breaks the pairing used by the expand and uncheck handlers.
        /// </summary>
        private TreeViewItem[] PrinterConfigTreeViewItems;

        public CustomizedUI()
        {
            InitializeComponent();
            // The arrays must exist before AllLoadUIVisibility runs, because that method and every
            // handler index into them.
            UICheckboxToCheckboxArray();

            PrinterConfigTreeViewItems = new TreeViewItem[] { PrinterSettingsTreeViewItem, SystemSettingTreeViewItem, SensorSetupTreeViewItem,
                                                             RFIDModuleSetupTreeViewItem, RFIDSetupTreeViewItem, ReadRFIDSetupTreeViewItem, WifiModuleSettingTreeViewItem, 
                                                             BluetoothSetupTreeViewItem, RS232SetupTreeViewItem, EthernetSetupTreeViewItem, SettingFileTreeViewItem};
            // Runs after both arrays are built, so the stored flags appear in the checkboxes
            // before the window is shown.
            AllLoadUIVisibility();    
        }

        /// <summary>
        /// Maps one flag character to a checkbox: "1" checks it, "0" unchecks it, and any other
        /// character leaves the checkbox in its current state.
        /// </summary>
        public void SingleLoadUIVisibility(CheckBox checkBox, string c)
        {
            if (c == "1")
                checkBox.IsChecked = true;
            else if (c == "0")
                checkBox.IsChecked = false;
        }

        /// <summary>
        /// Each group reads its own block of UIVisibility: Printer Config from 0, Printer Function
        /// from 30, Command Tool from 60, File Manager from 70, RFID Test from 80, GPIO from 90 and
        /// SNMP from 100. For example, LoadListChk is FileManagerChks[2] and reads the character at
        /// 72. Substring throws ArgumentOutOfRangeException if the string is shorter than 101
        /// characters, or if PrinterConfigExpand is shorter than 11.
        /// </summary>
        public void AllLoadUIVisibility()
        {
            IsFirstLoad = true;
            // The master at index 0 loads before its items. If the master's Checked handler
            // auto-checks item 1, item 1's own stored character still overwrites it on a later
            // pass of the loop.
            for (int i = 0; i < PrinterConfigChks.Length; i++)
                SingleLoadUIVisibility(PrinterConfigChks[i], PirnterUtility.MainWindow.UIVisibility.Substring(i, 1));
            for (int i = 0; i < PrinterFunctionChks.Length; i++)
                SingleLoadUIVisibility(PrinterFunctionChks[i], PirnterUtility.MainWindow.UIVisibility.Substring(30 + i, 1));
            for (int i = 0; i < CommandToolChks.Length; i++)
                SingleLoadUIVisibility(CommandToolChks[i], PirnterUtility.MainWindow.UIVisibility.Substring(60 + i, 1));
            for (int i = 0; i < FileManagerChks.Length; i++)
                SingleLoadUIVisibility(FileManagerChks[i], PirnterUtility.MainWindow.UIVisibility.Substring(70 + i, 1));
            for (int i = 0; i < RFIDTestChks.Length; i++)
                SingleLoadUIVisibility(RFIDTestChks[i], PirnterUtility.MainWindow.UIVisibility.Substring(80 + i, 1));
            for (int i = 0; i < GPIOSettingChks.Length; i++)
                SingleLoadUIVisibility(GPIOSettingChks[i], PirnterUtility.MainWindow.UIVisibility.Substring(90 + i, 1));
            for (int i = 0; i < SNMPSettingChks.Length; i++)
                SingleLoadUIVisibility(SNMPSettingChks[i], PirnterUtility.MainWindow.UIVisibility.Substring(100 + i, 1));

            // The expand flags come from PrinterConfigExpand at positions 0 to 10, one per
            // sub-item checkbox.
            for (int i = 0; i < PrinterConfigSubItemChks.Length; i++)
                SingleLoadUIVisibility(PrinterConfigSubItemChks[i], PirnterUtility.MainWindow.PrinterConfigExpand.Substring(i, 1));

            // Cleared so that the Unchecked handlers respond to the user again.
            IsFirstLoad = false;
        }

        /// <summary>
        /// Only IsChecked == true writes '1'. Both false and an indeterminate null write '0'.
        /// </summary>
        public void SaveIsCheck(CheckBox checkBox, int index)
        {
            if (checkBox.IsChecked == true)
                PirnterUtility.MainWindow.UIVisibility = ModifyCharacterAtIndex(PirnterUtility.MainWindow.UIVisibility, index, '1');
            else
                PirnterUtility.MainWindow.UIVisibility = ModifyCharacterAtIndex(PirnterUtility.MainWindow.UIVisibility, index, '0');
        }

        /// <summary>
        /// Returns a copy of input with one character replaced; for example ("0101", 2, '1') gives
        /// "0111". An index outside the string returns input unchanged, so a flag string that is
        /// too short silently drops the write instead of growing.
        /// </summary>
        public static string ModifyCharacterAtIndex(string input, int index, char newChar)
        {
            if (index >= 0 && index < input.Length)
            {
                // 將字符串轉為字符數組
                char[] charArray = input.ToCharArray();

                // 修改指定索引的字符
                charArray[index] = newChar;

                // 返回新的字符串
                return new string(charArray);
            }

            // 如果索引無效，返回原字符串
            return input;
        }

        #region Checkbox
        /// <summary>
        /// Collapses each Printer Config tree item whose matching item checkbox is off. For
        /// example, tree item 2 (SensorSetupTreeViewItem) is collapsed when PrinterConfigChks[3]
        /// (SensorSetupChk) is unchecked, because the offset of one skips the master.
        /// </summary>
        private void PrinterConfigSubItems_Expanded(object sender, RoutedEventArgs e)
        {
            for (int count = 0; count < PrinterConfigTreeViewItems.Length; count++)
            {
                if (PrinterConfigChks[count + 1].IsChecked == false)
                {
                    PrinterConfigTreeViewItems[count].IsExpanded = false;
                }
            }
        }

        /// <summary>
        /// Undoes an expand of the top-level node right away while the tab's master checkbox is
        /// off.
        /// </summary>
        private void PrinterConfig_Expanded(object sender, RoutedEventArgs e)
        {
            if (PrinterConfigChks[0].IsChecked == false)
            {
                PrinterConfigTreeViewItem.IsExpanded = false;
            }
        }

        /// <summary>
        /// Handles both states of the master. When it is off, the handler hides all eleven tree
        /// items and closes the parent node. When it is on, the handler shows them all and makes
        /// sure at least one item is checked.
        /// </summary>
        private void TabItem_PrinterConfigChk_Checked(object sender, RoutedEventArgs e)
        {
            if (PrinterConfigChks[0].IsChecked == false)
            {
                for (int count = 0; count < PrinterConfigTreeViewItems.Length; count++)
                {
                    PrinterConfigTreeViewItems[count].Visibility = Visibility.Collapsed;
                }
                PrinterConfigTreeViewItem.IsExpanded = false;
            }
            else
            {
                for (int count = 0; count < PrinterConfigTreeViewItems.Length; count++)
                {
                    PrinterConfigTreeViewItems[count].Visibility = Visibility.Visible;
                }

                // Stops at the first checked item. Only when the scan reaches the last index with
                // every item unchecked does it check item 1 (PrinterSetupChk), so a tab turned on
                // with no items gets one by default.
                for (int count = 1; count < PrinterConfigChks.Length; count++)
                {
                    if (PrinterConfigChks[count].IsChecked == true)
                        break;
                    if (PrinterConfigChks[count].IsChecked == false && count == PrinterConfigChks.Length - 1)
                    {
                        PrinterConfigChks[1].IsChecked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Runs when any Printer Config item is unchecked. If that leaves items 1 to 11 all off,
        /// the handler switches the master off too and hides and collapses the group.
        /// </summary>
        private void PrinterConfig_Unchecked(object sender, RoutedEventArgs e)
        {
            if (IsFirstLoad)
                return;

            for (int count = 1; count < PrinterConfigChks.Length; count++)
            {
                if (PrinterConfigChks[count].IsChecked == true)
                    break;
                if (PrinterConfigChks[count].IsChecked == false && count == PrinterConfigChks.Length - 1)
                {
                    // Setting the master to false here can raise the master's own handlers, which
                    // repeat the hiding done on the next lines.
                    PrinterConfigChks[0].IsChecked = false;
                    for (int subCount = 0; subCount < PrinterConfigTreeViewItems.Length; subCount++)
                        PrinterConfigTreeViewItems[subCount].Visibility = Visibility.Collapsed;

                    PrinterConfigTreeViewItem.IsExpanded = false;
                }
            }
            // Runs even when other items remain checked, so the tree item belonging to the box
            // just cleared is closed.
            for (int count = 0; count < PrinterConfigTreeViewItems.Length; count++)
            {
                if (PrinterConfigChks[count + 1].IsChecked == false)
                {
                    PrinterConfigTreeViewItems[count].IsExpanded = false;
                }
            }
        }

        /// <summary>
        /// Same rule as PrinterConfig_Expanded, applied to the Printer Function node.
        /// </summary>
        private void PrinterFunction_Expanded(object sender, RoutedEventArgs e)
        {
            if (PrinterFunctionChks[0].IsChecked == false)
            {
                PrinterFunctionTreeViewItem.IsExpanded = false;
            }
        }

        /// <summary>
        /// The ten Printer Function tree items are toggled as a block by the master only. Unlike
        /// Printer Config, they are not paired with the 21 individual item checkboxes.
        /// </summary>
        private void TabItem_PrinterFunctionChk_Checked(object sender, RoutedEventArgs e)
        {
            if (PrinterFunctionChks[0].IsChecked == false)
            {
                PrinterFunction1TreeViewItem.Visibility = Visibility.Collapsed;
                PrinterFunction2TreeViewItem.Visibility = Visibility.Collapsed;
                PrinterFunction3TreeViewItem.Visibility = Visibility.Collapsed;
                PrinterFunction4TreeViewItem.Visibility = Visibility.Collapsed;
                PrinterFunction5TreeViewItem.Visibility = Visibility.Collapsed;
                PrinterFunction6TreeViewItem.Visibility = Visibility.Collapsed;
                PrinterFunction7TreeViewItem.Visibility = Visibility.Collapsed;
                PrinterFunction8TreeViewItem.Visibility = Visibility.Collapsed;
                PrinterFunction9TreeViewItem.Visibility = Visibility.Collapsed;
                PrinterFunction10TreeViewItem.Visibility = Visibility.Collapsed;

                PrinterFunctionTreeViewItem.IsExpanded = false;
            }
            else
            {
                PrinterFunction1TreeViewItem.Visibility = Visibility.Visible;
                PrinterFunction2TreeViewItem.Visibility = Visibility.Visible;
                PrinterFunction3TreeViewItem.Visibility = Visibility.Visible;
                PrinterFunction4TreeViewItem.Visibility = Visibility.Visible;
                PrinterFunction5TreeViewItem.Visibility = Visibility.Visible;
                PrinterFunction6TreeViewItem.Visibility = Visibility.Visible;
                PrinterFunction7TreeViewItem.Visibility = Visibility.Visible;
                PrinterFunction8TreeViewItem.Visibility = Visibility.Visible;
                PrinterFunction9TreeViewItem.Visibility = Visibility.Visible;
                PrinterFunction10TreeViewItem.Visibility = Visibility.Visible;
                // Same scan as for Printer Config: with master on and no item checked,
                // FactoryDefaultChk (index 1) is checked.
                for (int count = 1; count < PrinterFunctionChks.Length; count++)
                {
                    if (PrinterFunctionChks[count].IsChecked == true)
                        break;
                    if (PrinterFunctionChks[count].IsChecked == false && count == PrinterFunctionChks.Length - 1)
                    {
                        PrinterFunctionChks[1].IsChecked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Switches the Printer Function master off and hides its ten tree items once every item
        /// from index 1 onward is unchecked.
        /// </summary>
        private void PrinterFunction_Unchecked(object sender, RoutedEventArgs e)
        {
            if (IsFirstLoad)
                return;

            for (int count = 1; count < PrinterFunctionChks.Length; count++)
            {
                if (PrinterFunctionChks[count].IsChecked == true)
                    break;
                if (PrinterFunctionChks[count].IsChecked == false && count == PrinterFunctionChks.Length - 1)
                {
                    PrinterFunctionChks[0].IsChecked = false;
                    PrinterFunction1TreeViewItem.Visibility = Visibility.Collapsed;
                    PrinterFunction2TreeViewItem.Visibility = Visibility.Collapsed;
                    PrinterFunction3TreeViewItem.Visibility = Visibility.Collapsed;
                    PrinterFunction4TreeViewItem.Visibility = Visibility.Collapsed;
                    PrinterFunction5TreeViewItem.Visibility = Visibility.Collapsed;
                    PrinterFunction6TreeViewItem.Visibility = Visibility.Collapsed;
                    PrinterFunction7TreeViewItem.Visibility = Visibility.Collapsed;
                    PrinterFunction8TreeViewItem.Visibility = Visibility.Collapsed;
                    PrinterFunction9TreeViewItem.Visibility = Visibility.Collapsed;
                    PrinterFunction10TreeViewItem.Visibility = Visibility.Collapsed;

                    PrinterFunctionTreeViewItem.IsExpanded = false;
                }
            }
        }

        /// <summary>
        /// Keeps the Command Tool node closed while its master checkbox is off.
        /// </summary>
        private void CommandTool_Expanded(object sender, RoutedEventArgs e)
        {
            if (CommandToolChks[0].IsChecked == false)
            {
                CommandToolTreeViewItem.IsExpanded = false;
            }
        }

        /// <summary>
        /// Command Tool has a single child tree item. Turning the master on with neither
        /// SendCommandChk nor SendFileChk checked checks SendCommandChk.
        /// </summary>
        private void TabItem_CommandToolChk_Checked(object sender, RoutedEventArgs e)
        {
            if (CommandToolChks[0].IsChecked == false)
            {
                CommandTool1TreeViewItem.Visibility = Visibility.Collapsed;
                CommandToolTreeViewItem.IsExpanded = false;
            }
            else
            {
                CommandTool1TreeViewItem.Visibility = Visibility.Visible;
                for (int count = 1; count < CommandToolChks.Length; count++)
                {
                    if (CommandToolChks[count].IsChecked == true)
                        break;
                    if (CommandToolChks[count].IsChecked == false && count == CommandToolChks.Length - 1)
                    {
                        CommandToolChks[1].IsChecked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Turns the Command Tool master off and hides its child once both item checkboxes are
        /// clear.
        /// </summary>
        private void CommandTool_Unchecked(object sender, RoutedEventArgs e)
        {
            if (IsFirstLoad)
                return;

            for (int count = 1; count < CommandToolChks.Length; count++)
            {
                if (CommandToolChks[count].IsChecked == true)
                    break;
                if (CommandToolChks[count].IsChecked == false && count == CommandToolChks.Length - 1)
                {
                    CommandToolChks[0].IsChecked = false;
                    CommandTool1TreeViewItem.Visibility = Visibility.Collapsed;
                    CommandToolTreeViewItem.IsExpanded = false;
                }
            }
        }

        /// <summary>
        /// Keeps the File Manager node closed while its master checkbox is off.
        /// </summary>
        private void FileManager_Expanded(object sender, RoutedEventArgs e)
        {
            if (FileManagerChks[0].IsChecked == false)
            {
                FileManagerTreeViewItem.IsExpanded = false;
            }
        }

        /// <summary>
        /// Same master and item rule as Command Tool. The default item is ReadListChk.
        /// </summary>
        private void TabItem_FileManagerChk_Checked(object sender, RoutedEventArgs e)
        {
            if (FileManagerChks[0].IsChecked == false)
            {
                FileManager1TreeViewItem.Visibility = Visibility.Collapsed;
                FileManagerTreeViewItem.IsExpanded = false;
            }
            else
            {
                FileManager1TreeViewItem.Visibility = Visibility.Visible;
                for (int count = 1; count < FileManagerChks.Length; count++)
                {
                    if (FileManagerChks[count].IsChecked == true)
                        break;
                    if (FileManagerChks[count].IsChecked == false && count == FileManagerChks.Length - 1)
                    {
                        FileManagerChks[1].IsChecked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Turns the File Manager master off once ReadListChk and LoadListChk are both unchecked.
        /// </summary>
        private void FileManager_Unchecked(object sender, RoutedEventArgs e)
        {
            if (IsFirstLoad)
                return;

            for (int count = 1; count < FileManagerChks.Length; count++)
            {
                if (FileManagerChks[count].IsChecked == true)
                    break;
                if (FileManagerChks[count].IsChecked == false && count == FileManagerChks.Length - 1)
                {
                    FileManagerChks[0].IsChecked = false;
                    FileManager1TreeViewItem.Visibility = Visibility.Collapsed;
                    FileManagerTreeViewItem.IsExpanded = false;
                }
            }
        }

        /// <summary>
        /// Keeps the RFID Test node closed while its master checkbox is off.
        /// </summary>
        private void RFIDTest_Expanded(object sender, RoutedEventArgs e)
        {
            if (RFIDTestChks[0].IsChecked == false)
            {
                RFIDTestTreeViewItem.IsExpanded = false;
            }
        }

        /// <summary>
        /// Same master and item rule. The default item is UHFGen2TestChk.
        /// </summary>
        private void TabItem_RFIDTestChk_Checked(object sender, RoutedEventArgs e)
        {
            if (RFIDTestChks[0].IsChecked == false)
            {
                RFIDTest1TreeViewItem.Visibility = Visibility.Collapsed;
                RFIDTestTreeViewItem.IsExpanded = false;
            }
            else
            {
                RFIDTest1TreeViewItem.Visibility = Visibility.Visible;
                for (int count = 1; count < RFIDTestChks.Length; count++)
                {
                    if (RFIDTestChks[count].IsChecked == true)
                        break;
                    if (RFIDTestChks[count].IsChecked == false && count == RFIDTestChks.Length - 1)
                    {
                        RFIDTestChks[1].IsChecked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Turns the RFID Test master off once both test checkboxes are unchecked.
        /// </summary>
        private void RFIDTest_Unchecked(object sender, RoutedEventArgs e)
        {
            if (IsFirstLoad)
                return;

            for (int count = 1; count < RFIDTestChks.Length; count++)
            {
                if (RFIDTestChks[count].IsChecked == true)
                    break;
                if (RFIDTestChks[count].IsChecked == false && count == RFIDTestChks.Length - 1)
                {
                    RFIDTestChks[0].IsChecked = false;
                    RFIDTest1TreeViewItem.Visibility = Visibility.Collapsed;
                    RFIDTestTreeViewItem.IsExpanded = false;
                }
            }
        }

        /// <summary>
        /// Keeps the GPIO node closed while its master checkbox is off.
        /// </summary>
        private void GPIOSetting_Expanded(object sender, RoutedEventArgs e)
        {
            if (GPIOSettingChks[0].IsChecked == false)
            {
                GPIOSettingTreeViewItem.IsExpanded = false;
            }
        }

        /// <summary>
        /// GPIO has only one item, so the scan runs once with count 1. With master on and
        /// GPIOTestChk off, it checks GPIOTestChk.
        /// </summary>
        private void TabItem_GPIOSettingChk_Checked(object sender, RoutedEventArgs e)
        {
            if (GPIOSettingChks[0].IsChecked == false)
            {
                GPIOSetting1TreeViewItem.Visibility = Visibility.Collapsed;
                GPIOSettingTreeViewItem.IsExpanded = false;
            }
            else
            {
                GPIOSetting1TreeViewItem.Visibility = Visibility.Visible;
                for (int count = 1; count < GPIOSettingChks.Length; count++)
                {
                    if (GPIOSettingChks[count].IsChecked == true)
                        break;
                    if (GPIOSettingChks[count].IsChecked == false && count == GPIOSettingChks.Length - 1)
                    {
                        GPIOSettingChks[1].IsChecked = true;
                    }
                }
            }
        }

        /// <summary>
        /// With a single item, unchecking GPIOTestChk always turns the GPIO master off and hides
        /// its child.
        /// </summary>
        private void GPIOSetting_Unchecked(object sender, RoutedEventArgs e)
        {
            if (IsFirstLoad)
                return;

            for (int count = 1; count < GPIOSettingChks.Length; count++)
            {
                if (GPIOSettingChks[count].IsChecked == true)
                    break;
                if (GPIOSettingChks[count].IsChecked == false && count == GPIOSettingChks.Length - 1)
                {
                    GPIOSettingChks[0].IsChecked = false;
                    GPIOSetting1TreeViewItem.Visibility = Visibility.Collapsed;
                    GPIOSettingTreeViewItem.IsExpanded = false;
                }
            }
        }

        /// <summary>
        /// Array order defines string positions: element i of a group reads and writes its block
        /// offset plus i. Inserting or reordering entries therefore changes which stored character
        /// each checkbox uses. Each block after the first is 10 or 30 wide, so a group may not grow
        /// past its width without running into the next offset.
        /// </summary>
        public void UICheckboxToCheckboxArray()
        {
            PrinterConfigChks = new CheckBox[] { TabItem_PrinterConfigChk, PrinterSetupChk, SystemSettingChk, SensorSetupChk, RFIDModuleSetupChk, RFIDSetupChk,
                                                  ReadRFIDSetupChk, WifiModuleSettingChk, BluetoothSetupChk, RS232SetupChk, EthernetSetupChk, SettingFileChk};
            PrinterConfigSubItemChks = new CheckBox[] { PrintSettingIsExpandChk, SystemSettingIsExpandChk, SensorSetupIsExpandChk, RFIDModuleSetupIsExpandChk, RFIDSetupIsExpandChk,
                                                         ReadRFIDSetupIsExpandChk, WifiModuleSettingIsExpandChk, BluetoothSetupIsExpandChk, RS232SetupIsExpandChk, EthernetSetupIsExpandChk, SettingFileIsExpandChk};
            // 22 entries, which occupy positions 30 to 51 inside the 30-to-59 block.
            PrinterFunctionChks = new CheckBox[] { TabItem_PrinterFunctionChk, FactoryDefaultChk, PrintTestPageChk, RTCSetupChk, CutTestChk, QueryBasChk,
                                                    EnableStorageChk, DiskChk, BuzzerSwitchChk, WifiModuleBrandChk, RFIDModuleBrandChk, CutterChk, RewinderSettingChk,
                                                    TagIDSettingsChk, RFIDCalibrationChk, LabelCalibrationChk, WifiFreqChk, RestartChk, SkipAutoBASChk, EnterDumpModeChk,
                                                    AdvancedFeaturesChk, ChangeLogChk};
            // The remaining groups each use a 10-wide block starting at 60, 70, 80, 90 and 100.
            CommandToolChks = new CheckBox[] { TabItem_CommandToolChk, SendCommandChk, SendFileChk};
            FileManagerChks = new CheckBox[] { TabItem_FileManagerChk, ReadListChk, LoadListChk};
            RFIDTestChks = new CheckBox[] { TabItem_RFIDTestChk, UHFGen2TestChk, UHFGJBTestChk};
            GPIOSettingChks = new CheckBox[] { TabItem_GPIOSettingChk, GPIOTestChk};
            // SNMP has only a master checkbox, and no handlers here manage it.
            SNMPSettingChks = new CheckBox[] { TabItem_SNMPSettingChk};
        }

        #endregion

        /// <summary>
        /// Setting IsChecked raises the Checked handlers as the loop goes. Masters are set first,
        /// so any auto-check of item 1 is then followed by checking every item anyway.
        /// </summary>
        private void CustomizedUISelectAllButton_Click(object sender, RoutedEventArgs e)
        {

            for (int i = 0; i < PrinterConfigChks.Length; i++)
                PrinterConfigChks[i].IsChecked = true;
            for (int i = 0; i < PrinterFunctionChks.Length; i++)
                PrinterFunctionChks[i].IsChecked = true;
            for (int i = 0; i < CommandToolChks.Length; i++)
                CommandToolChks[i].IsChecked = true;
            for (int i = 0; i < FileManagerChks.Length; i++)
                FileManagerChks[i].IsChecked = true;
            for (int i = 0; i < RFIDTestChks.Length; i++)
                RFIDTestChks[i].IsChecked = true;
            for (int i = 0; i < GPIOSettingChks.Length; i++)
                GPIOSettingChks[i].IsChecked = true;
            for (int i = 0; i < SNMPSettingChks.Length; i++)
                SNMPSettingChks[i].IsChecked = true;
        }

        /// <summary>
        /// Clearing the master first runs its off branch. Clearing the items afterward can raise
        /// the Unchecked handlers, which find the master already off.
        /// </summary>
        private void CustomizedUIClearAllButton_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < PrinterConfigChks.Length; i++)
                PrinterConfigChks[i].IsChecked = false;
            for (int i = 0; i < PrinterFunctionChks.Length; i++)
                PrinterFunctionChks[i].IsChecked = false;
            for (int i = 0; i < CommandToolChks.Length; i++)
                CommandToolChks[i].IsChecked = false;
            for (int i = 0; i < FileManagerChks.Length; i++)
                FileManagerChks[i].IsChecked = false;
            for (int i = 0; i < RFIDTestChks.Length; i++)
                RFIDTestChks[i].IsChecked = false;
            for (int i = 0; i < GPIOSettingChks.Length; i++)
                GPIOSettingChks[i].IsChecked = false;
            for (int i = 0; i < SNMPSettingChks.Length; i++)
                SNMPSettingChks[i].IsChecked = false;
        }

        /// <summary>
        /// IsCancel is cleared before anything else, so the write counts as confirmed even if a
        /// later step throws.
        /// </summary>
        private void CustomizedUIWriteButton_Click(object sender, RoutedEventArgs e)
        {
            IsCancel = false;
            // When no tab master is checked, every item is cleared too, so no item flag is saved
            // as '1' under a tab that is entirely off.
            if (TabItem_PrinterConfigChk.IsChecked == false && TabItem_PrinterFunctionChk.IsChecked == false && TabItem_CommandToolChk.IsChecked == false &&
                TabItem_FileManagerChk.IsChecked == false && TabItem_RFIDTestChk.IsChecked == false && TabItem_GPIOSettingChk.IsChecked == false &&
                TabItem_SNMPSettingChk.IsChecked == false)
                CustomizedUIClearAllButton_Click(null, null);

            // Writes to the same offsets that AllLoadUIVisibility reads, so a Write followed by a
            // reload restores the same checkbox states.
            for (int i = 0; i < PrinterConfigChks.Length; i++)
                SaveIsCheck(PrinterConfigChks[i], i);
            for (int i = 0; i < PrinterFunctionChks.Length; i++)
                SaveIsCheck(PrinterFunctionChks[i], 30 + i);
            for (int i = 0; i < CommandToolChks.Length; i++)
                SaveIsCheck(CommandToolChks[i], 60 + i);
            for (int i = 0; i < FileManagerChks.Length; i++)
                SaveIsCheck(FileManagerChks[i], 70 + i);
            for (int i = 0; i < RFIDTestChks.Length; i++)
                SaveIsCheck(RFIDTestChks[i], 80 + i);
            for (int i = 0; i < GPIOSettingChks.Length; i++)
                SaveIsCheck(GPIOSettingChks[i], 90 + i);
            for (int i = 0; i < SNMPSettingChks.Length; i++)
                SaveIsCheck(SNMPSettingChks[i], 100 + i);

            // Expand flags go to PrinterConfigExpand at positions 0 to 10. A null IsChecked is
            // saved as '0'.
            for (int i = 0; i < PrinterConfigSubItemChks.Length; i++)
                if (PrinterConfigSubItemChks[i].IsChecked == true)
                    PirnterUtility.MainWindow.PrinterConfigExpand = ModifyCharacterAtIndex(PirnterUtility.MainWindow.PrinterConfigExpand, i, '1');
                else
                    PirnterUtility.MainWindow.PrinterConfigExpand = ModifyCharacterAtIndex(PirnterUtility.MainWindow.PrinterConfigExpand, i, '0');

            this.Close();
        }

        /// <summary>
        /// Closes without writing. The two shared strings keep their previous contents, and only
        /// the checkboxes on this closing window reflect the discarded edits.
        /// </summary>
        private void CustomizedUICancelButton_Click(object sender, RoutedEventArgs e)
        {
            IsCancel = true;
            this.Close();
        }
    }
}
