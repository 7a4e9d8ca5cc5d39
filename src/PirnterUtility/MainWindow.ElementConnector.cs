/*
 * Connects the main window's named interface elements to fields and event handlers. ConnectElement
 * receives an integer id and an element, casts the element to the type expected for that id,
 * stores it in the matching field and subscribes the handlers that carry user actions into the
 * rest of the window. HookNumberBox and HookInputBox bundle the text box subscriptions that recur,
 * so every box of one kind gets the same input filter and focus-loss check. A handler that reads
 * one of these fields depends on ConnectElement having already run for that id, because the field
 * stays null until then. Every subscription uses +=, so wiring the same id twice makes each of its
 * handlers run twice per event.
 */
namespace PirnterUtility
{
    using GalaSoft.MvvmLight.Messaging;
    using InTheHand.Net;
    using InTheHand.Net.Bluetooth;
    using InTheHand.Net.Sockets;
    using Link.WPF.Toolkit;
    using Microsoft.Win32;
    using System.Net.NetworkInformation;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;

    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Gives a numeric setting box three handlers: a filter on typed input, a check when focus
        /// leaves, and the caller's change handler. Passing the change handler in lets printer
        /// setup boxes report to GNTextbox_TextChanged and RFID boxes to RFIDTextbox_TextChanged,
        /// while the filter and the focus check stay the same for all of them. The helper keeps no
        /// state of its own. Because it uses +=, calling it twice for one box attaches every
        /// handler twice, so each box should pass through it exactly once.
        /// </summary>
        private void HookNumberBox(TextBox box, TextChangedEventHandler textChanged)
        {
            // LostFocus is raised when the box stops holding focus. LimitChk_LostFocus therefore
            // runs once per edit session rather than on every keystroke, which gives it the chance
            // to look at the finished value.
            box.LostFocus += LimitChk_LostFocus;
            // PreviewTextInput tunnels down to the box before the typed characters are inserted.
            // That lets NumberValidationTextBox set Handled and stop a character before it reaches
            // the text or raises TextChanged.
            box.PreviewTextInput += NumberValidationTextBox;
            // Only characters that get past the preview filter change the text, so the change
            // handler passed in runs after the filter has had its turn on each keystroke.
            box.TextChanged += textChanged;
        }

        /// <summary>
        /// Same pattern as HookNumberBox without the change subscription. The caller picks both the
        /// input filter (numeric, hex, numeric without dot, or number and letter) and the
        /// focus-loss handler (LimitChk_LostFocus or AddZero_LostFocus), so one helper serves port
        /// numbers, passwords, tag data and GPIO timing boxes alike. Boxes wired through it raise
        /// nothing while the user types apart from the filter; their value is only acted on when
        /// focus leaves or when some other handler reads the field.
        /// </summary>
        private void HookInputBox(TextBox box, TextCompositionEventHandler validation, RoutedEventHandler lostFocus)
        {
            box.PreviewTextInput += validation;
            box.LostFocus += lostFocus;
        }

        /// <summary>
        /// Maps each connection id to one element. A case casts target to that element's type,
        /// stores it in a field if one exists, and subscribes its handlers. Ids are fixed to
        /// elements, so reordering or renumbering cases would put elements in the wrong fields or
        /// fail the casts. A target of the wrong type throws InvalidCastException at the cast: for
        /// example, a CheckBox passed with id 21 cannot be cast to RadioButton. A null target
        /// leaves the field null, and in cases that subscribe handlers it throws
        /// NullReferenceException at the +=.
        /// </summary>
        private void ConnectElement(int connectionId, object target)
        {
            // There is no default case, so an id outside the listed range, for example 700,
            // matches nothing and returns without an exception or any change to state.
            switch (connectionId)
            {
                // The window itself is one of the connected objects, so WindowTitle ends up
                // referring to this same MainWindow instance.
                case 1: WindowTitle = (MainWindow)target; break;
                case 2: LogoHeightRowDefin1 = (RowDefinition)target; break;
                case 3: LogoHeightRowDefin2 = (RowDefinition)target; break;
                case 4: UnitHeightRowDefin = (RowDefinition)target; break;
                case 5: Logo = (Image)target; break;
                case 6: PrinterInfoStackPanel = (StackPanel)target; break;
                case 7: PirnterModuleNameTxt = (TextBox)target; break;
                case 8: PirnterSNTxt = (TextBox)target; break;
                case 9: KernelVersionTxt = (TextBox)target; break;
                case 10: PirnterStatusTxt = (TextBox)target; break;
                case 11: uBootVersionTxt = (TextBox)target; break;
                case 12: PrinterMoreInfoStackPanel = (StackPanel)target; break;
                case 13: BootstrapeVersionLab = (Label)target; break;
                case 14: BootstrapeVersionTxt = (TextBox)target; break;
                case 15: PrintedLengthTxt = (TextBox)target; break;
                case 16: PrintedLabelsTxt = (TextBox)target; break;
                case 17: CuttedCountTxt = (TextBox)target; break;
                case 18: DPITxt = (TextBox)target; break;
                // The click handler's name differs from the field name by one letter; the
                // subscription goes by the handler name exactly as it is written.
                case 19: UpdatePIBtn = (Button)target; UpdatePIBtn.Click += UpdatPIButton_Click; break;
                case 20: CommunicationUIStackPanel = (StackPanel)target; break;
                // All four transport radio buttons share ConnectType_SelectionChanged, and only on
                // Checked. Choosing a new transport raises Checked on the newly selected button
                // alone. The handler has to tell from sender, or from the fields it reads, which
                // transport was picked.
                case 21: USBRadio = (RadioButton)target; USBRadio.Checked += ConnectType_SelectionChanged; break;
                case 22: RS232Radio = (RadioButton)target; RS232Radio.Checked += ConnectType_SelectionChanged; break;
                case 23: EthernetRadio = (RadioButton)target; EthernetRadio.Checked += ConnectType_SelectionChanged; break;
                case 24: WIFIRadio = (RadioButton)target; WIFIRadio.Checked += ConnectType_SelectionChanged; break;
                // Checked and Unchecked go to separate handlers here, so turning background
                // receive on and turning it off each have their own path and never share logic by
                // accident.
                case 25:
                    UsbBackgroundReceiveModeCheckBox = (CheckBox)target;
                    UsbBackgroundReceiveModeCheckBox.Checked += UsbBackgroundReceiveModeCheckBox_Checked;
                    UsbBackgroundReceiveModeCheckBox.Unchecked += UsbBackgroundReceiveModeCheckBox_Unchecked;
                    break;
                // DeviceSelect is stored and also wired, so code elsewhere can both fill its item
                // list and respond when the user picks a device.
                case 26: DeviceSelect = (ComboBox)target; DeviceSelect.SelectionChanged += Device_SelectionChanged; break;
                case 27: ConnectSettingBtn = (Button)target; ConnectSettingBtn.Click += ConnectSettingBtn_Click; break;
                case 28: ScanDeviceBtn = (Button)target; ScanDeviceBtn.Click += ScanDeviceBtn_Click; break;
                case 29: WANAddressTxt = (TextBox)target; break;
                case 30: ScanEthernetBtn = (Button)target; ScanEthernetBtn.Click += ScanEthernetBtn_Click; break;
                case 31: WANConnectBtn = (Button)target; WANConnectBtn.Click += WANConnectBtn_Click; break;
                case 32: UnitStackPanel = (StackPanel)target; break;
                case 33: UnitCom = (ComboBox)target; UnitCom.SelectionChanged += UnitCom_SelectionChanged; break;
                case 34: UnitChageToolBtn = (Button)target; UnitChageToolBtn.Click += UnitChageToolBtn_Click; break;
                case 35: languageBorder = (Border)target; break;
                case 36: language = (ComboBox)target; language.SelectionChanged += Language_SelectionChanged; break;
                case 37: themeBorder = (Border)target; break;
                case 38: themeCombobox = (ComboBox)target; themeCombobox.SelectionChanged += Theme_SelectionChanged; break;
                // The button is not kept in a field; after this line its click handler is the only
                // link to it. Code that needs to reach the button itself has to go through sender.
                // The same applies to the exit button and to every later case that casts without
                // storing.
                case 39: ((Button)target).Click += CustomizedUIButton_Click; break;
                case 40: ReadLogBtn = (Button)target; ReadLogBtn.Click += ReadLogBtn_Click; break;
                case 41: ((Button)target).Click += ExitButton_Click; break;
                case 42: CommLogExpander = (Expander)target; break;
                case 43: ClearCommLogBtn = (Button)target; ClearCommLogBtn.Click += ClearCommLogBtn_Click; break;
                case 44: CommLogTextBox = (TextBox)target; break;
                case 45: PinterTabControl = (TabControl)target; break;
                case 46: PrinterConfigTab = (TabItem)target; break;
                case 47: PrinterSetupExpander = (Expander)target; break;
                case 48: LabelWidthLab = (Label)target; break;
                case 49: LabelHeightLab = (Label)target; break;
                case 50: LayoutHeightLab = (Label)target; break;
                case 51: GapDistanceLab = (Label)target; break;
                case 52: GapOffsetLab = (Label)target; break;
                case 53: BLineThicknessLab = (Label)target; break;
                case 54: BLineFeedLenLab = (Label)target; break;
                case 55: ContinueOffsetLab = (Label)target; break;
                case 56: ShiftYLab = (Label)target; break;
                case 57: GNPanelLeft = (StackPanel)target; break;
                // SpeedCom and nearly every other printer setup combo box share
                // GNCombobox_SelectionChanged. A change to any one of them runs the same code, and
                // sender tells the handler which control fired.
                case 58: SpeedCom = (ComboBox)target; SpeedCom.SelectionChanged += GNCombobox_SelectionChanged; break;
                case 59: DensityCom = (ComboBox)target; DensityCom.SelectionChanged += GNCombobox_SelectionChanged; break;
                case 60: ThermalModeCom = (ComboBox)target; ThermalModeCom.SelectionChanged += GNCombobox_SelectionChanged; break;
                case 61: LabelTypeCom = (ComboBox)target; LabelTypeCom.SelectionChanged += GNCombobox_SelectionChanged; break;
                // Tracing this case: LabelWidthTxt is stored, then HookNumberBox attaches its
                // three handlers. A typed character first meets NumberValidationTextBox. If the
                // character is kept, the text changes and GNTextbox_TextChanged runs. When the
                // user tabs away, LimitChk_LostFocus runs. Every printer setup text box from here
                // on follows this same path.
                case 62: LabelWidthTxt = (TextBox)target; HookNumberBox(LabelWidthTxt, GNTextbox_TextChanged); break;
                case 63: LabelHeightTxt = (TextBox)target; HookNumberBox(LabelHeightTxt, GNTextbox_TextChanged); break;
                case 64: LayoutHeightTxt = (TextBox)target; HookNumberBox(LayoutHeightTxt, GNTextbox_TextChanged); break;
                case 65: GapDistanceTxt = (TextBox)target; HookNumberBox(GapDistanceTxt, GNTextbox_TextChanged); break;
                case 66: GapOffsetTxt = (TextBox)target; HookNumberBox(GapOffsetTxt, GNTextbox_TextChanged); break;
                case 67: BLineThicknessTxt = (TextBox)target; HookNumberBox(BLineThicknessTxt, GNTextbox_TextChanged); break;
                case 68: BLineFeedLenTxt = (TextBox)target; HookNumberBox(BLineFeedLenTxt, GNTextbox_TextChanged); break;
                case 69: ContinueOffsetTxt = (TextBox)target; HookNumberBox(ContinueOffsetTxt, GNTextbox_TextChanged); break;
                case 70: ShiftYTxt = (TextBox)target; HookNumberBox(ShiftYTxt, GNTextbox_TextChanged); break;
                case 71: ReferenceXLab = (Label)target; break;
                case 72: ReferenceYLab = (Label)target; break;
                case 73: FeedOffsetLab = (Label)target; break;
                case 74: ShiftXLab = (Label)target; break;
                case 75: GNPanelRight = (StackPanel)target; break;
                case 76: DirectionCom = (ComboBox)target; DirectionCom.SelectionChanged += GNCombobox_SelectionChanged; break;
                case 77: MirrorCom = (ComboBox)target; MirrorCom.SelectionChanged += GNCombobox_SelectionChanged; break;
                case 78: ReferenceXTxt = (TextBox)target; HookNumberBox(ReferenceXTxt, GNTextbox_TextChanged); break;
                case 79: ReferenceYTxt = (TextBox)target; HookNumberBox(ReferenceYTxt, GNTextbox_TextChanged); break;
                case 80: DrawReverseCom = (ComboBox)target; DrawReverseCom.SelectionChanged += GNCombobox_SelectionChanged; break;
                case 81: PostPrintActionCom = (ComboBox)target; PostPrintActionCom.SelectionChanged += GNCombobox_SelectionChanged; break;
                case 82: OnDemandCom = (ComboBox)target; OnDemandCom.SelectionChanged += GNCombobox_SelectionChanged; break;
                case 83: TypeCom = (ComboBox)target; TypeCom.SelectionChanged += GNCombobox_SelectionChanged; break;
                case 84: ReverseSensorCom = (ComboBox)target; ReverseSensorCom.SelectionChanged += GNCombobox_SelectionChanged; break;
                case 85: FeedOffsetBox = (TextBox)target; HookNumberBox(FeedOffsetBox, GNTextbox_TextChanged); break;
                case 86: CoverCloseAutoFeedCom = (ComboBox)target; CoverCloseAutoFeedCom.SelectionChanged += GNCombobox_SelectionChanged; break;
                case 87: ShiftXTxt = (TextBox)target; HookNumberBox(ShiftXTxt, GNTextbox_TextChanged); break;
                case 88: CutNumberTxt = (TextBox)target; HookNumberBox(CutNumberTxt, GNTextbox_TextChanged); break;
                case 89: BackAfterCut = (ComboBox)target; BackAfterCut.SelectionChanged += GNCombobox_SelectionChanged; break;
                case 90: CutActionCom = (ComboBox)target; CutActionCom.SelectionChanged += GNCombobox_SelectionChanged; break;
                case 91: CutModeCom = (ComboBox)target; CutModeCom.SelectionChanged += GNCombobox_SelectionChanged; break;
                case 92: ContinueLabelRemoveBlankGroupBox = (GroupBox)target; break;
                case 93: RemoveBlankCom = (ComboBox)target; RemoveBlankCom.SelectionChanged += GNCombobox_SelectionChanged; break;
                case 94: ReserveBlankLenLab = (Label)target; break;
                case 95: ReserveBlankLenTxt = (TextBox)target; HookNumberBox(ReserveBlankLenTxt, GNTextbox_TextChanged); break;
                case 96: DefalutGNBtn = (Button)target; DefalutGNBtn.Click += DefalutGNBtn_Click; break;
                // The read and write buttons call handlers whose names do not follow the button
                // names: ReadConfigurationButton_Click and CompleteSettingButton_Click. A search
                // by button name will not find them.
                case 97: ReadGNBtn = (Button)target; ReadGNBtn.Click += ReadConfigurationButton_Click; break;
                case 98: WriteGNBtn = (Button)target; WriteGNBtn.Click += CompleteSettingButton_Click; break;
                case 99: SystemSettingExpander = (Expander)target; break;
                case 100: AutoEmulateLab = (Label)target; break;
                case 101: EmulateTypeLab = (Label)target; break;
                case 102: StorageDevLab = (Label)target; break;
                case 103: AutoRunFileLab = (Label)target; break;
                case 104: SysPanelLeft = (StackPanel)target; break;
                // Among the system settings, only AutoEmulateCom and CharBitCom react to a change
                // of selection. The emulation, storage, code page and language boxes are stored
                // without handlers, so they only matter when some other handler reads them.
                case 105: AutoEmulateCom = (ComboBox)target; AutoEmulateCom.SelectionChanged += AutoEmulateCom_SelectionChanged; break;
                case 106: EmulationTypeCom = (ComboBox)target; break;
                case 107: StorageDeveCom = (ComboBox)target; break;
                case 108: AutoRunFileTxt = (TextBox)target; break;
                case 109: CharBitLab = (Label)target; break;
                case 110: CodePageLab = (Label)target; break;
                case 111: KbdLanLab = (Label)target; break;
                case 112: LcdLanLab = (Label)target; break;
                case 113: SysPanelRight = (StackPanel)target; break;
                // The handler's name mentions Selected, but it is attached to SelectionChanged, so
                // it runs on every change of selection.
                case 114: CharBitCom = (ComboBox)target; CharBitCom.SelectionChanged += CharBitCom_Selected; break;
                case 115: CodePageCom = (ComboBox)target; break;
                case 116: KBDLanCom = (ComboBox)target; break;
                case 117: LcdLanCom = (ComboBox)target; break;
                case 118: DefaultSysBtn = (Button)target; DefaultSysBtn.Click += DefaultSysBtn_Click; break;
                case 119: ReadSysBtn = (Button)target; ReadSysBtn.Click += ReadSysBtn_Click; break;
                case 120: SetSysBtn = (Button)target; SetSysBtn.Click += SetSysBtn_Click; break;
                // The RFID module text boxes get the numeric filter and RFMTextbox_TextChanged
                // directly, without HookNumberBox, so no LimitChk_LostFocus runs when they lose
                // focus.
                case 121: CutterRewinderSettingExpander = (Expander)target; break;
                case 122: CutterImg = (Image)target; break;
                case 123: CutterLab = (Label)target; break;
                case 124: CutterOnOffCom = (ComboBox)target; break;
                case 125: CutterOnOffLoadBtn = (Button)target; CutterOnOffLoadBtn.Click += CutterOnOffLoadBtn_Click; break;
                case 126: CutterOnOffWriteBtn = (Button)target; CutterOnOffWriteBtn.Click += CutterOnOffWriteBtn_Click; break;
                case 127: RewinderImg = (Image)target; break;
                case 128: RewinderLab = (Label)target; break;
                case 129: RewinderOnOffCom = (ComboBox)target; break;
                case 130: RewinderOnOffLoadBtn = (Button)target; RewinderOnOffLoadBtn.Click += RewinderOnOffLoadBtn_Click; break;
                // These combo box items are kept as fields, so code can refer to one specific item
                // (to select it, or to change it) without searching the Items collection by
                // content.
                case 131: RewinderOnOffWriteBtn = (Button)target; RewinderOnOffWriteBtn.Click += RewinderOnOffWriteBtn_Click; break;
                case 132: SensorSetupExpander = (Expander)target; break;
                case 133: AutoSeeLevelLab = (Label)target; break;
                case 134: ManSeeReadLevelLab = (Label)target; break;
                case 135: ManSeeEmitLevelLab = (Label)target; break;
                case 136: SensorPanelLeft = (StackPanel)target; break;
                // The RFID setup controls report to two shared handlers,
                // RFIDCombobox_SelectionChanged for combo boxes and RFIDTextbox_TextChanged for
                // text boxes. This mirrors how the printer setup section uses its own pair of
                // shared handlers.
                case 137: AutoSeeLevelCom = (ComboBox)target; AutoSeeLevelCom.SelectionChanged += SensorCombobox_SelectionChanged; break;
                case 138: ManSeeReadLevelCom = (ComboBox)target; ManSeeReadLevelCom.SelectionChanged += SensorCombobox_SelectionChanged; break;
                case 139: ManSeeEmitLevelCom = (ComboBox)target; ManSeeEmitLevelCom.SelectionChanged += SensorCombobox_SelectionChanged; break;
                case 140: AutoRefLevelLab = (Label)target; break;
                case 141: ManRefReadLevelLab = (Label)target; break;
                // Only Checked is subscribed for these two check boxes. Unchecking one raises
                // nothing in this code, so anything that depends on the cleared state has to read
                // IsChecked directly.
                case 142: ManRefEmitLevelLab = (Label)target; break;
                case 143: SensorPanelRight = (StackPanel)target; break;
                case 144: AutoRefLevelCom = (ComboBox)target; AutoRefLevelCom.SelectionChanged += SensorCombobox_SelectionChanged; break;
                case 145: ManRefReadLevelCom = (ComboBox)target; ManRefReadLevelCom.SelectionChanged += SensorCombobox_SelectionChanged; break;
                case 146: ManRefEmitLevelCom = (ComboBox)target; ManRefEmitLevelCom.SelectionChanged += SensorCombobox_SelectionChanged; break;
                // RFID numeric boxes are passed through HookNumberBox with
                // RFIDTextbox_TextChanged, so they keep the same filter and LimitChk_LostFocus as
                // the printer setup boxes but report changes to the RFID handler instead.
                case 147: ReadSensorADCBtn = (Button)target; ReadSensorADCBtn.Click += ReadSensorADCBtn_Click; break;
                case 148: SensorADCFValueTxt = (TextBox)target; break;
                case 149: SensorADCSValueTxt = (TextBox)target; break;
                case 150: SensorADCRValueTxt = (TextBox)target; break;
                case 151: SensorADCPValueTxt = (TextBox)target; break;
                case 152: SensorADCTValueTxt = (TextBox)target; break;
                case 153: SensorADCVValueTxt = (TextBox)target; break;
                case 154: SensorADCDValueTxt = (TextBox)target; break;
                case 155: SensorADCWValueTxt = (TextBox)target; break;
                case 156: SensorADCEValueTxt = (TextBox)target; break;
                case 157: SensorADCResultTxt = (TextBox)target; break;
                case 158: RibbonSilverTailLab = (Label)target; break;
                case 159: RibbonSilverTailCom = (ComboBox)target; RibbonSilverTailCom.SelectionChanged += SensorCombobox_SelectionChanged; break;
                case 160: DefaultSensorBtn = (Button)target; DefaultSensorBtn.Click += DefaultSensorBtn_Click; break;
                case 161: ReadSensorBtn = (Button)target; ReadSensorBtn.Click += ReadSensorBtn_Click; break;
                case 162: SetSensorBtn = (Button)target; SetSensorBtn.Click += SetSensorBtn_Click; break;
                case 163: RFIDModuleSetupExpander = (Expander)target; break;
                case 164: RFIDWritePowerLab = (Label)target; break;
                // SendBtn and the two combo boxes after it are stored with no handlers, so
                // clicking SendBtn runs nothing that is wired in this method.
                case 165:
                    ModuleTypeTxt = (TextBox)target;
                    ModuleTypeTxt.PreviewTextInput += NumberValidationTextBox;
                    // These two boxes get the numeric filter and the focus check but no change
                    // handler, so editing them alone never raises one of the RFID change handlers.
                    ModuleTypeTxt.TextChanged += RFMTextbox_TextChanged;
                    break;
                case 166:
                    ModuleProtocolTxt = (TextBox)target;
                    ModuleProtocolTxt.PreviewTextInput += NumberValidationTextBox;
                    ModuleProtocolTxt.TextChanged += RFMTextbox_TextChanged;
                    // The boxes in the read section get only a typing filter, with no focus or
                    // change handler. Their text is used only where other code reads the fields.
                    // ProtocolBitsTxt, TidInformationTxt and PasswordStatusTxt use the hex filter
                    // instead of the numeric one.
                    break;
                case 167: RFOutputPowerCom = (ComboBox)target; RFOutputPowerCom.SelectionChanged += RFMCombobox_SelectionChanged; break;
                case 168: RFWritePowerCom = (ComboBox)target; RFWritePowerCom.SelectionChanged += RFMCombobox_SelectionChanged; break;
                case 169: ModuleVersionLab = (Label)target; break;
                case 170: ModuleNumberLab = (Label)target; break;
                case 171: RFIDRegulationsLab = (Label)target; break;
                case 172:
                    ModuleVersionTxt = (TextBox)target;
                    ModuleVersionTxt.PreviewTextInput += NumberValidationTextBox;
                    ModuleVersionTxt.TextChanged += RFMTextbox_TextChanged;
                    break;
                case 173:
                    ModuleNumberTxt = (TextBox)target;
                    ModuleNumberTxt.PreviewTextInput += NumberValidationTextBox;
                    ModuleNumberTxt.TextChanged += RFMTextbox_TextChanged;
                    break;
                case 174: RFRegulationsCom = (ComboBox)target; RFRegulationsCom.SelectionChanged += RFMCombobox_SelectionChanged; break;
                case 175: RFID0EComboboxItem = (ComboBoxItem)target; break;
                case 176: RFID0FComboboxItem = (ComboBoxItem)target; break;
                case 177: RFID10ComboboxItem = (ComboBoxItem)target; break;
                case 178: RFIDModuleDeafultBtn = (Button)target; RFIDModuleDeafultBtn.Click += DeafultRFIDModuleBtn_Click; break;
                case 179: ReadRFIDModuleBtn = (Button)target; ReadRFIDModuleBtn.Click += ReadRFIDModuleBtn_Click; break;
                case 180: WriteRFIDModuleBtn = (Button)target; WriteRFIDModuleBtn.Click += SetRFIDModuleBtn_Click; break;
                case 181: RFIDSetupExpander = (Expander)target; break;
                case 182: TagTypeLab = (Label)target; break;
                case 183: AdaptiveAntennaLab = (Label)target; break;
                case 184: PositionTagLab = (Label)target; break;
                case 185: ReadWriteAfterCutLab = (Label)target; break;
                case 186: NumOfValidLabelCheckbox = (CheckBox)target; NumOfValidLabelCheckbox.Checked += NumOfValidLabelCheckbox_Checked; break;
                case 187: NumOfVoidLabelCheckbox = (CheckBox)target; NumOfVoidLabelCheckbox.Checked += NumOfVoidLabelCheckbox_Checked; break;
                case 188: TagSettingsLeft = (StackPanel)target; break;
                case 189: TagTypeCom = (ComboBox)target; TagTypeCom.SelectionChanged += RFIDCombobox_SelectionChanged; break;
                case 190: AdaptiveAntennaCom = (ComboBox)target; AdaptiveAntennaCom.SelectionChanged += RFIDCombobox_SelectionChanged; break;
                case 191: PositionTagTxt = (TextBox)target; HookNumberBox(PositionTagTxt, RFIDTextbox_TextChanged); break;
                case 192: ReadWriteAfterCutCom = (ComboBox)target; ReadWriteAfterCutCom.SelectionChanged += RFIDCombobox_SelectionChanged; break;
                case 193: NumOfValidLabelTxt = (TextBox)target; HookNumberBox(NumOfValidLabelTxt, RFIDTextbox_TextChanged); break;
                case 194: NumOfVoidLabelTxt = (TextBox)target; HookNumberBox(NumOfVoidLabelTxt, RFIDTextbox_TextChanged); break;
                // The Wi-Fi address boxes use the toolkit's IPAddrBox type. Each one, in both the
                // Wi-Fi and Ethernet sections, sends LostFocus to IPSubZero_LostFocus, so all
                // address boxes share one focus-loss path.
                case 195: AutoCalibrationBtn = (Button)target; AutoCalibrationBtn.Click += AutoCalibrationBtn_Click; break;
                case 196: WriteRetriesLab = (Label)target; break;
                // Port boxes use NumberWithoutDotValidationTextBox rather than
                // NumberValidationTextBox, together with the usual LimitChk_LostFocus.
                case 197: TryEncodingLabelsLab = (Label)target; break;
                case 198: LengthOfVoidPrintoutLab = (Label)target; break;
                // Only the authentication and IP mode selections carry handlers in this panel; the
                // SSID, name and encryption fields are stored with nothing attached.
                case 199: VoidPrintSpeedLab = (Label)target; break;
                case 200: ErrorHandlingLab = (Label)target; break;
                case 201: HandlingErrorsRight = (StackPanel)target; break;
                case 202: WriteRetriesCom = (ComboBox)target; WriteRetriesCom.SelectionChanged += RFIDCombobox_SelectionChanged; break;
                case 203: TryEncodingLabelsCom = (ComboBox)target; TryEncodingLabelsCom.SelectionChanged += RFIDCombobox_SelectionChanged; break;
                case 204: LengthOfVoidPrintoutTxt = (TextBox)target; HookNumberBox(LengthOfVoidPrintoutTxt, RFIDTextbox_TextChanged); break;
                case 205: VoidPrintSpeedCom = (ComboBox)target; VoidPrintSpeedCom.SelectionChanged += RFIDCombobox_SelectionChanged; break;
                case 206: ErrorHandlingCom = (ComboBox)target; ErrorHandlingCom.SelectionChanged += RFIDCombobox_SelectionChanged; break;
                case 207: ShiftRWPositionLab = (Label)target; break;
                case 208: ShiftRWPositionCom = (ComboBox)target; ShiftRWPositionCom.SelectionChanged += RFIDCombobox_SelectionChanged; break;
                case 209: SendBtn = (Button)target; break;
                case 210: TestModeCom = (ComboBox)target; break;
                case 211: MemoryAreaCom = (ComboBox)target; break;
                case 212: ContentsTxt = (TextBox)target; HookInputBox(ContentsTxt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 213: LengthByteTxt = (TextBox)target; HookInputBox(LengthByteTxt, NumberValidationTextBox, LimitChk_LostFocus); break;
                // PwdTxt is a PasswordBox with no handlers, so its value is only read when other
                // code asks for it.
                case 214: DeafultRFIDBtn = (Button)target; DeafultRFIDBtn.Click += DeafultRFIDBtn_Click; break;
                case 215: ReadRFIDBtn = (Button)target; ReadRFIDBtn.Click += ReadRFIDBtn_Click; break;
                case 216: SetRFIDBtn = (Button)target; SetRFIDBtn.Click += SetRFIDBtn_Click; break;
                case 217: ReadRFIDSetupExpander = (Expander)target; break;
                case 218: TagDataTxt = (TextBox)target; TagDataTxt.PreviewTextInput += NumberValidationTextBox; break;
                case 219: MemoryBankSizeTxt = (TextBox)target; MemoryBankSizeTxt.PreviewTextInput += NumberValidationTextBox; break;
                case 220: ProtocolBitsTxt = (TextBox)target; ProtocolBitsTxt.PreviewTextInput += HexValidationTextBox; break;
                case 221: TidInformationTxt = (TextBox)target; TidInformationTxt.PreviewTextInput += HexValidationTextBox; break;
                case 222: PasswordStatusTxt = (TextBox)target; PasswordStatusTxt.PreviewTextInput += HexValidationTextBox; break;
                case 223: LoadReadRFIDBtn = (Button)target; LoadReadRFIDBtn.Click += LoadReadRFIDBtn_Click; break;
                case 224: HFRFIDExpander = (Expander)target; break;
                case 225: HFUIDTxt = (TextBox)target; break;
                case 226: HFITTxt = (TextBox)target; break;
                case 227: HFDKTxt = (TextBox)target; break;
                // The Bluetooth name box uses NumberAndLetterValidationTextBox and the PIN box
                // uses the no-dot numeric filter. Both run LimitChk_LostFocus when focus leaves.
                case 228: HFRMTxt = (TextBox)target; break;
                case 229: HFCRCTxt = (TextBox)target; break;
                case 230: HFBATxt = (TextBox)target; break;
                case 231: HFReadCurrentBtn = (Button)target; HFReadCurrentBtn.Click += HFReadCurrentBtn_Click; break;
                case 232: HFHistoryGrid = (DataGrid)target; break;
                case 233: HFReadHistoryBtn = (Button)target; HFReadHistoryBtn.Click += HFReadHistoryBtn_Click; break;
                case 234: WifiModuleSettingExpander = (Expander)target; break;
                case 235: WifiDeviceImg = (Image)target; break;
                case 236: WifiStatusLabel = (Label)target; break;
                case 237: UpdatePI_W = (Button)target; UpdatePI_W.Click += UpdatePI_W_Click; break;
                // The serial port combo boxes have no selection handlers. Their choices only take
                // effect when the default, read or set button handler reads them.
                case 238: WifiModeCome = (ComboBox)target; WifiModeCome.SelectionChanged += WifiMode_SelectionChanged; break;
                case 239: WifiConnectImg = (Image)target; break;
                case 240: WifiConnectLabel = (Label)target; break;
                case 241: SSIDNoteLabel = (Label)target; break;
                case 242: SearchWifiMacBtn = (Button)target; SearchWifiMacBtn.Click += SearchWifiMac_Click; break;
                case 243: WifiMacLabel = (Label)target; break;
                case 244: SearchAPBtn = (Button)target; SearchAPBtn.Click += SearchAPBtn_Click; break;
                case 245: APNameLabel = (Label)target; break;
                case 246: APAddressLabel = (Label)target; break;
                case 247: APPortNumberLabel = (Label)target; break;
                case 248: APSSIDLabel = (Label)target; break;
                case 249: AuthLabel = (Label)target; break;
                case 250: IPModeLabel = (Label)target; break;
                case 251: PrinterNameLabel = (Label)target; break;
                case 252: PortNumberLabel = (Label)target; break;
                case 253: WifiPanelLeft = (StackPanel)target; break;
                case 254: APNameTxt = (TextBox)target; break;
                // Ethernet repeats the Wi-Fi pattern: an IP mode combo box with its own selection
                // handler, port-style boxes with the no-dot filter plus LimitChk_LostFocus, and
                // IPAddrBox fields sharing IPSubZero_LostFocus.
                case 255: APTxtBorder = (Border)target; break;
                case 256: APTxt = (IPAddrBox)target; APTxt.LostFocus += IPSubZero_LostFocus; break;
                case 257: APPortNoTxt = (TextBox)target; HookInputBox(APPortNoTxt, NumberWithoutDotValidationTextBox, LimitChk_LostFocus); break;
                case 258: APSSIDTxt = (TextBox)target; break;
                case 259: AuthCom = (ComboBox)target; AuthCom.SelectionChanged += AuthCom_SelectionChanged; break;
                case 260: IPModeCome = (ComboBox)target; IPModeCome.SelectionChanged += IPModeCome_SelectionChanged; break;
                case 261: PrinterNameTxt = (TextBox)target; break;
                case 262: PortNoTxt = (TextBox)target; HookInputBox(PortNoTxt, NumberWithoutDotValidationTextBox, LimitChk_LostFocus); break;
                case 263: EncryLabel = (Label)target; break;
                case 264: PwdLabel = (Label)target; break;
                case 265: IPAddressLabel = (Label)target; break;
                case 266: GatewayLabel = (Label)target; break;
                case 267: MaskLabel = (Label)target; break;
                case 268: FirewallIPLabel = (Label)target; break;
                case 269: WifiPanelRight = (StackPanel)target; break;
                case 270: EncrypCom = (ComboBox)target; break;
                case 271: NONEComboBoxItem = (ComboBoxItem)target; break;
                case 272: TKIPComboBoxItem = (ComboBoxItem)target; break;
                case 273: AESComboBoxItem = (ComboBoxItem)target; break;
                case 274: PwdTxt = (PasswordBox)target; break;
                case 275: IPTxt = (IPAddrBox)target; IPTxt.LostFocus += IPSubZero_LostFocus; break;
                case 276: GatewayTxt = (IPAddrBox)target; GatewayTxt.LostFocus += IPSubZero_LostFocus; break;
                case 277: MaskTxt = (IPAddrBox)target; MaskTxt.LostFocus += IPSubZero_LostFocus; break;
                case 278: FirewallIPBorder = (Border)target; break;
                case 279: FirewallIPTxt = (IPAddrBox)target; FirewallIPTxt.LostFocus += IPSubZero_LostFocus; break;
                case 280: DefaultWIFIBtn = (Button)target; DefaultWIFIBtn.Click += DefaultWIFIBtn_Click; break;
                case 281: TestWIFIBtn = (Button)target; TestWIFIBtn.Click += TestWIFIBtn_Click; break;
                case 282: LoadWIFIBtn = (Button)target; LoadWIFIBtn.Click += LoadWIFIBtn_Click; break;
                case 283: WriteWIFIBtn = (Button)target; WriteWIFIBtn.Click += WriteWIFIBtn_Click; break;
                case 284: BluetoothSetupExpander = (Expander)target; break;
                case 285: BlueDeviceImg = (Image)target; break;
                case 286: BluetoothStatusLabel = (Label)target; break;
                case 287: UpdatePI_B = (Button)target; UpdatePI_B.Click += UpdatePI_B_Click; break;
                case 288: BlueNameTxt = (TextBox)target; HookInputBox(BlueNameTxt, NumberAndLetterValidationTextBox, LimitChk_LostFocus); break;
                case 289: BluePinTxt = (TextBox)target; HookInputBox(BluePinTxt, NumberWithoutDotValidationTextBox, LimitChk_LostFocus); break;
                case 290: QueryBTMacBtn = (Button)target; QueryBTMacBtn.Click += QueryBTMacBtn_Click; break;
                case 291: CompareBTBtn = (Button)target; CompareBTBtn.Click += CompareBTBtn_Click; break;
                case 292: DefaultBlueBtn = (Button)target; DefaultBlueBtn.Click += DefaultBlueBtn_Click; break;
                case 293: TestBlueBtn = (Button)target; TestBlueBtn.Click += TestBlueBtn_Click; break;
                case 294: LoadBlueBtn = (Button)target; LoadBlueBtn.Click += LoadBlueBtn_Click; break;
                case 295: WriteBlueBtn = (Button)target; WriteBlueBtn.Click += WriteBlueBtn_Click; break;
                case 296: RS232SetupExpander = (Expander)target; break;
                case 297: RS232PanelLeft = (StackPanel)target; break;
                case 298: BaudRateCom = (ComboBox)target; break;
                case 299: ParityCom = (ComboBox)target; break;
                case 300: FlowControlCom = (ComboBox)target; break;
                case 301: RS232PanelRight = (StackPanel)target; break;
                case 302: DatabitsCom = (ComboBox)target; break;
                case 303: StopBitsCom = (ComboBox)target; break;
                case 304: DefaultRS232Btn = (Button)target; DefaultRS232Btn.Click += DefaultRS232Btn_Click; break;
                case 305: ReadRS232Btn = (Button)target; ReadRS232Btn.Click += ReadRS232Btn_Click; break;
                case 306: SetRS232Btn = (Button)target; SetRS232Btn.Click += SetRS232Btn_Click; break;
                // This second calibration button shares AutoCalibrationBtn_Click with
                // AutoCalibrationBtn, so both buttons run the same code. The handler can only tell
                // them apart through sender.
                case 307: EthernetSetupExpander = (Expander)target; break;
                case 308: EtherDeviceImg = (Image)target; break;
                case 309: EthernetStatusLabel = (Label)target; break;
                case 310: UpdatePI_E = (Button)target; UpdatePI_E.Click += UpdatePI_E_Click; break;
                case 311: NetMacAddLabel = (Label)target; break;
                case 312: ReadMACAddressBtn = (Button)target; ReadMACAddressBtn.Click += ReadMACAddressBtn_Click; break;
                case 313: SearchDHCPIPBtn = (Button)target; SearchDHCPIPBtn.Click += SearchDHCPIPBtn_Click; break;
                case 314: EthernetPanelLeft = (StackPanel)target; break;
                case 315: NetIPModeCome = (ComboBox)target; NetIPModeCome.SelectionChanged += NetIPModeCome_SelectionChanged; break;
                case 316: NetPrinterNameTxt = (TextBox)target; break;
                case 317: NetPortNoTxt = (TextBox)target; HookInputBox(NetPortNoTxt, NumberWithoutDotValidationTextBox, LimitChk_LostFocus); break;
                case 318: DHCPTimeoutTxt = (TextBox)target; HookInputBox(DHCPTimeoutTxt, NumberWithoutDotValidationTextBox, LimitChk_LostFocus); break;
                case 319: NetIPLabel = (Label)target; break;
                case 320: NetGatewayLabel = (Label)target; break;
                case 321: NetMaskLabel = (Label)target; break;
                case 322: EthernetPanelRight = (StackPanel)target; break;
                case 323: NetIPTxt = (IPAddrBox)target; NetIPTxt.LostFocus += IPSubZero_LostFocus; break;
                case 324: NetGatewayTxt = (IPAddrBox)target; NetGatewayTxt.LostFocus += IPSubZero_LostFocus; break;
                case 325: NetMaskTxt = (IPAddrBox)target; NetMaskTxt.LostFocus += IPSubZero_LostFocus; break;
                // Every button on the Ethernet panel, including the one that opens the printer's
                // web page, is stored and wired to a handler of its own.
                case 326: openPrinterWebBtn = (Button)target; openPrinterWebBtn.Click += openPrinterWebBtn_Click; break;
                case 327: DefaultNetSettingBtn = (Button)target; DefaultNetSettingBtn.Click += DefaultNetSettingBtn_Click; break;
                case 328: SetMacAddressBtn = (Button)target; SetMacAddressBtn.Click += SetMacAddressBtn_Click; break;
                case 329: ReadNetBtn = (Button)target; ReadNetBtn.Click += ReadNetBtn_Click; break;
                case 330: WriteNetBtn = (Button)target; WriteNetBtn.Click += WriteNetBtn_Click; break;
                case 331: SettingFileExpander = (Expander)target; break;
                case 332: LoadFileBtn = (Button)target; LoadFileBtn.Click += LoadFileBtn_Click; break;
                case 333: SaveFileBtn = (Button)target; SaveFileBtn.Click += SaveFileBtn_Click; break;
                case 334: PrinterFunctionTab = (TabItem)target; break;
                case 335: RestartBtn = (Button)target; RestartBtn.Click += RestartBtn_Click; break;
                case 336: FactoryDefaultBtn = (Button)target; FactoryDefaultBtn.Click += FactoryDefaultBtn_Click; break;
                // MemoryCom's selection changes go to UnitCom_SelectionChanged, the same handler
                // attached to UnitCom.
                case 337: PrintTestPageBtn = (Button)target; PrintTestPageBtn.Click += PrintTestPageBtn_Click; break;
                case 338: RTCBtn = (Button)target; RTCBtn.Click += RTCBtn_Click; break;
                case 339: CutForwardBtn = (Button)target; CutForwardBtn.Click += CutForwardBtn_Click; break;
                case 340: CutBackwardBtn = (Button)target; CutBackwardBtn.Click += CutBackwardBtn_Click; break;
                case 341: QueryBasBtn = (Button)target; QueryBasBtn.Click += QueryBasBtn_Click; break;
                case 342: ExitBasicBtn = (Button)target; ExitBasicBtn.Click += ExitBasicBtn_Click; break;
                // The same handler is attached to both Checked and Unchecked, so it runs on every
                // toggle and has to read IsChecked to know which way the box went.
                case 343: EnableMStorageBtn = (Button)target; EnableMStorageBtn.Click += EnableMStorageBtn_Click; break;
                // The lock check boxes subscribe only Checked, through handlers with Btn_Click
                // names, so clearing them raises nothing here.
                case 344: DiskCom = (ComboBox)target; DiskCom.SelectionChanged += DiskCom_SelectionChanged; break;
                case 345: FormatDiskBtn = (Button)target; FormatDiskBtn.Click += FormatDiskBtn_Click; break;
                case 346: GetDiskInfoBtn = (Button)target; GetDiskInfoBtn.Click += GetDiskInfoBtn_Click; break;
                case 347: BuzzOnBtn = (Button)target; BuzzOnBtn.Click += BuzzOnBtn_Click; break;
                // Boxes that take a new value for the tag use AddZero_LostFocus when focus leaves.
                // Boxes that take an existing unlock or access password use LimitChk_LostFocus.
                // Both kinds filter typed input as hex.
                case 348: BuzzOffBtn = (Button)target; BuzzOffBtn.Click += BuzzOffBtn_Click; break;
                case 349: WifiModuleBrandImg = (Image)target; break;
                case 350: WifiModuleBrandLab = (Label)target; break;
                case 351: WifiModuleBrandCom = (ComboBox)target; break;
                case 352: WifiModuleBrandSetBtn = (Button)target; WifiModuleBrandSetBtn.Click += SetWifiModuleBrandBtn_Click; break;
                case 353: WifiFreqImg = (Image)target; break;
                case 354: WifiFreqLab = (Label)target; break;
                // StartingBlockTxt is the only HookInputBox box that also gets a TextChanged
                // handler. Each keystroke that passes the no-dot filter runs
                // StartingBlockTxt_TextChanged, and LimitChk_LostFocus runs when focus leaves.
                case 355: WifiFreqCom = (ComboBox)target; break;
                case 356: WifiFreqLoadBtn = (Button)target; WifiFreqLoadBtn.Click += WifiFreqLoadBtn_Click; break;
                case 357: WifiFreqWriteBtn = (Button)target; WifiFreqWriteBtn.Click += WifiFreqWriteBtn_Click; break;
                // Result TextBlocks subscribe PreviewMouseDown, a tunneling event, so
                // Hyperlink_Click runs on any mouse button press over the block before its child
                // elements see the press. Every result block in the Gen2 and GJB sections shares
                // this one handler.
                case 358: RFIDModuleBrandImg = (Image)target; break;
                // The result text boxes get only a numeric typing filter, with no change or focus
                // handler.
                case 359: RFIDModuleBrandLab = (Label)target; break;
                case 360: ModuleBrandCom = (ComboBox)target; break;
                case 361: ModuleBrandSetBtn = (Button)target; ModuleBrandSetBtn.Click += SetRFIDModuleBrandBtn_Click; break;
                // This button is not stored; only its click handler connects to it.
                case 362: TagIDSettingsImg = (Image)target; break;
                case 363: TagIDSettingsLab = (Label)target; break;
                case 364: GapDetTypeCom = (ComboBox)target; break;
                case 365: GapDetTypeLoadBtn = (Button)target; GapDetTypeLoadBtn.Click += GapDetTypeLoadBtn_Click; break;
                case 366: GapDetTypeWriteBtn = (Button)target; GapDetTypeWriteBtn.Click += GapDetTypeWriteBtn_Click; break;
                case 367: AutoCalibrationBtn_Copy = (Button)target; AutoCalibrationBtn_Copy.Click += AutoCalibrationBtn_Click; break;
                case 368: LabelAutoCalibrationBtn = (Button)target; LabelAutoCalibrationBtn.Click += LabelAutoCalibrationBtn_Click; break;
                case 369: SkipAutoBasBtn = (Button)target; SkipAutoBasBtn.Click += SkipAutoBasBtn_Click; break;
                // FeedBtn_Click is attached to this stored button and again to an unnamed button
                // in the GJB section, so both feed buttons run the same code.
                case 370: EnterDumpModeBtn = (Button)target; EnterDumpModeBtn.Click += EnterDumpModeBtn_Click; break;
                case 371: DisplayAdvancedFeatures = (Button)target; DisplayAdvancedFeatures.Click += DisplayAdvancedFeatures_Click; break;
                case 372: DisplayChangeLog = (Button)target; DisplayChangeLog.Click += DisplayChangeLog_Click; break;
                case 373: CommandToolTab = (TabItem)target; break;
                case 374: SendCommandExpander = (Expander)target; break;
                case 375: CommandContentTxt = (TextBox)target; break;
                case 376: CommandEncodeingCom = (ComboBox)target; break;
                case 377: SendCommandBtn = (Button)target; SendCommandBtn.Click += SendCommandBtn_Click; break;
                case 378: CommandSendImg = (Image)target; break;
                case 379: SendFileExpander = (Expander)target; break;
                // Unnamed TextBlocks like this one still get Hyperlink_Click, so that handler has
                // to find out which block was pressed through sender rather than through a field.
                case 380: OriginalEncodingCom = (ComboBox)target; break;
                case 381: SendFileBtn = (Button)target; SendFileBtn.Click += SendFileBtn_Click; break;
                case 382: FileSendImg = (Image)target; break;
                case 383: FileManagerTab = (TabItem)target; break;
                case 384: ReadListExpander = (Expander)target; break;
                case 385: FileContentTxt = (TextBox)target; break;
                case 386: lvUsers1 = (ListView)target; break;
                // The returned password boxes accept hex typing only; they have no focus or change
                // handlers.
                case 387: DramRadio = (RadioButton)target; break;
                case 388: FlashRadio = (RadioButton)target; break;
                case 389: NandRadio = (RadioButton)target; break;
                case 390: LoadFileListBtn = (Button)target; LoadFileListBtn.Click += LoadFileListBotton_Click; break;
                case 391: DeleteFileListBtn = (Button)target; DeleteFileListBtn.Click += DeleteFileListBotton_Click; break;
                case 392: FileNameTxt1 = (TextBox)target; break;
                case 393: FileNameTxt2 = (TextBox)target; break;
                case 394: LoadListExpander = (Expander)target; break;
                // The kill password section repeats the access password layout: unlock, write and
                // lock rows, hex filters, AddZero_LostFocus on the new password box, and
                // LimitChk_LostFocus on the existing passwords.
                case 395: FileNameTxt = (TextBox)target; break;
                case 396: FileSizeTxt = (TextBox)target; break;
                case 397: MemoryCom = (ComboBox)target; MemoryCom.SelectionChanged += UnitCom_SelectionChanged; break;
                case 398: SelectFileBtn = (Button)target; SelectFileBtn.Click += SelectFileBtn_Click; break;
                case 399: UploadFileBtn = (Button)target; UploadFileBtn.Click += UpLoadFileBtn_Click; break;
                case 400: RFIDTestTab = (TabItem)target; break;
                case 401: UHFGen2TestExpander = (Expander)target; break;
                case 402: WriteDataUnlockCheckbox = (CheckBox)target; break;
                case 403:
                    WriteDataCheckbox = (CheckBox)target;
                    WriteDataCheckbox.Checked += WriteDataCheckbox_Checked;
                    WriteDataCheckbox.Unchecked += WriteDataCheckbox_Checked;
                    break;
                case 404: WriteDataLockCheckbox = (CheckBox)target; WriteDataLockCheckbox.Checked += WriteDataLockCheckboxBtn_Click; break;
                case 405: WriteAccessLockCheckbox = (CheckBox)target; WriteAccessLockCheckbox.Checked += WriteAccessLockCheckboxBtn_Click; break;
                case 406: WriteDataMemoryBankGen2Com = (ComboBox)target; WriteDataMemoryBankGen2Com.SelectionChanged += WriteDataMemoryBankGen2Com_SelectionChanged; break;
                case 407: WriteDataUnlockCom = (ComboBox)target; break;
                case 408: WriteDataTxt = (TextBox)target; HookInputBox(WriteDataTxt, HexValidationTextBox, AddZero_LostFocus); break;
                case 409: WriteProtocolCtrlCheckbox = (CheckBox)target; break;
                case 410: WriteProtocolCtrlTextblock = (TextBlock)target; break;
                case 411: WriteDataLockCom = (ComboBox)target; break;
                case 412: StartingBlockLab = (Label)target; break;
                case 413: UnlockAccessPwdLab = (Label)target; break;
                case 414: LockAccessPwdLab = (Label)target; break;
                // Each GJB password pair follows the same split as the Gen2 section: the old
                // password box runs LimitChk_LostFocus and the new one runs AddZero_LostFocus.
                case 415:
                    StartingBlockTxt = (TextBox)target;
                    HookInputBox(StartingBlockTxt, NumberWithoutDotValidationTextBox, LimitChk_LostFocus);
                    StartingBlockTxt.TextChanged += StartingBlockTxt_TextChanged;
                    break;
                case 416: WriteDataUnlockPwdTxt = (TextBox)target; HookInputBox(WriteDataUnlockPwdTxt, HexValidationTextBox, LimitChk_LostFocus); break;
                case 417: WriteDataLockPwdTxt = (TextBox)target; HookInputBox(WriteDataLockPwdTxt, HexValidationTextBox, AddZero_LostFocus); break;
                case 418: WriteDataResultGen2Lab = (TextBlock)target; WriteDataResultGen2Lab.PreviewMouseDown += Hyperlink_Click; break;
                case 419: WriteDataUnlockResultTxt = (TextBox)target; WriteDataUnlockResultTxt.PreviewTextInput += NumberValidationTextBox; break;
                case 420: WriteDataResultTxt = (TextBox)target; WriteDataResultTxt.PreviewTextInput += NumberValidationTextBox; break;
                case 421: WriteDataLockResultTxt = (TextBox)target; WriteDataLockResultTxt.PreviewTextInput += NumberValidationTextBox; break;
                case 422: ((Button)target).Click += WriteDataUHFBtn_Click; break;
                case 423: ReadDataMemoryBankCom = (ComboBox)target; break;
                case 424: NumberOfCharactersReadTxt = (TextBox)target; HookInputBox(NumberOfCharactersReadTxt, NumberWithoutDotValidationTextBox, LimitChk_LostFocus); break;
                // Among the GJB selections, only the status memory bank and the read memory bank
                // combo boxes carry selection handlers. The write memory bank and the status
                // choice are stored without any.
                case 425: ReadDataGen2Txt = (TextBox)target; ReadDataGen2Txt.PreviewTextInput += HexValidationTextBox; break;
                case 426: StartingBlockReadGen2Lab = (Label)target; break;
                case 427: StartingBlockReadGen2Txt = (TextBox)target; HookInputBox(StartingBlockReadGen2Txt, NumberWithoutDotValidationTextBox, LimitChk_LostFocus); break;
                case 428: ReadDataResultGen2Lab = (TextBlock)target; ReadDataResultGen2Lab.PreviewMouseDown += Hyperlink_Click; break;
                case 429: ReadDataResultGen2Txt = (TextBox)target; ReadDataResultGen2Txt.PreviewTextInput += NumberValidationTextBox; break;
                case 430: FeedBtn = (Button)target; FeedBtn.Click += FeedBtn_Click; break;
                case 431: ((Button)target).Click += ReadDataUHFBtn_Click; break;
                case 432: SetAccessPwdUnlockCheckbox = (CheckBox)target; break;
                case 433: SetAccessPwdCheckbox = (CheckBox)target; break;
                case 434: SetAccessPwdLockCheckbox = (CheckBox)target; break;
                case 435: SetAccessPwdUnlockCom = (ComboBox)target; break;
                case 436: WriteAccessPwdTxt = (TextBox)target; HookInputBox(WriteAccessPwdTxt, HexValidationTextBox, AddZero_LostFocus); break;
                case 437: SetAccessPwdLockCom = (ComboBox)target; break;
                case 438: SetAccessPwdUnlockPwdTxt = (TextBox)target; HookInputBox(SetAccessPwdUnlockPwdTxt, HexValidationTextBox, LimitChk_LostFocus); break;
                case 439: SetAccessPwdLockPwdTxt = (TextBox)target; HookInputBox(SetAccessPwdLockPwdTxt, HexValidationTextBox, LimitChk_LostFocus); break;
                case 440: ((TextBlock)target).PreviewMouseDown += Hyperlink_Click; break;
                case 441: AccessPwdUnlockResultTxt = (TextBox)target; AccessPwdUnlockResultTxt.PreviewTextInput += NumberValidationTextBox; break;
                case 442: WriteAccessPwdResultTxt = (TextBox)target; WriteAccessPwdResultTxt.PreviewTextInput += NumberValidationTextBox; break;
                case 443: AccessPwdLockResultTxt = (TextBox)target; AccessPwdLockResultTxt.PreviewTextInput += NumberValidationTextBox; break;
                case 444: ((Button)target).Click += SetAccessPwdUHFBtn_Click; break;
                case 445: ReadAccessPwdPwdChk = (CheckBox)target; break;
                case 446: ReadAccessPwdPwdTxt = (TextBox)target; HookInputBox(ReadAccessPwdPwdTxt, HexValidationTextBox, LimitChk_LostFocus); break;
                // This unnamed button shares FeedBtn_Click with FeedBtn above.
                case 447: ReturnAccessPwdTxt = (TextBox)target; ReturnAccessPwdTxt.PreviewTextInput += HexValidationTextBox; break;
                case 448: ((TextBlock)target).PreviewMouseDown += Hyperlink_Click; break;
                case 449: ReadAccessPwdResultTxt = (TextBox)target; ReadAccessPwdResultTxt.PreviewTextInput += NumberValidationTextBox; break;
                case 450: ((Button)target).Click += ReadAccessPwdUHFBtn_Click; break;
                case 451: KillUnlockCheckbox = (CheckBox)target; break;
                case 452: WriteKillPasswordCheckbox = (CheckBox)target; break;
                case 453: KillLockCheckbox = (CheckBox)target; break;
                case 454: KillUnlockCom = (ComboBox)target; break;
                // Each of the seven GPO outputs gets seven consecutive ids in this order: enable
                // check box, signal state combo box, four timing boxes, and condition combo box.
                // Adding an output means adding a full block of seven ids in the same order.
                case 455: WriteKillPwdTxt = (TextBox)target; HookInputBox(WriteKillPwdTxt, HexValidationTextBox, AddZero_LostFocus); break;
                case 456: KillLockCom = (ComboBox)target; break;
                // GPO timing boxes use the plain numeric filter with LimitChk_LostFocus and no
                // change handler, so their values only matter when SetGPOBtn_Click or another
                // handler reads them.
                case 457: SetKillPwdUnlockPwdTxt = (TextBox)target; HookInputBox(SetKillPwdUnlockPwdTxt, HexValidationTextBox, LimitChk_LostFocus); break;
                case 458: SetKillPwdLockPwdTxt = (TextBox)target; HookInputBox(SetKillPwdLockPwdTxt, HexValidationTextBox, LimitChk_LostFocus); break;
                case 459: ((TextBlock)target).PreviewMouseDown += Hyperlink_Click; break;
                case 460: KillUnlockResultTxt = (TextBox)target; KillUnlockResultTxt.PreviewTextInput += NumberValidationTextBox; break;
                case 461: WriteKillPwdResultTxt = (TextBox)target; WriteKillPwdResultTxt.PreviewTextInput += NumberValidationTextBox; break;
                case 462: KillLockResultTxt = (TextBox)target; KillLockResultTxt.PreviewTextInput += NumberValidationTextBox; break;
                case 463: ((Button)target).Click += SetKillPwdUHFBtn_Click; break;
                case 464: ReadKillPwdPwdChk = (CheckBox)target; break;
                case 465: ReadKillPwdPwdTxt = (TextBox)target; HookInputBox(ReadKillPwdPwdTxt, HexValidationTextBox, LimitChk_LostFocus); break;
                case 466: ReturnKillPwdTxt = (TextBox)target; ReturnKillPwdTxt.PreviewTextInput += HexValidationTextBox; break;
                case 467: ((TextBlock)target).PreviewMouseDown += Hyperlink_Click; break;
                case 468: ReadKillPwdResultTxt = (TextBox)target; ReadKillPwdResultTxt.PreviewTextInput += NumberValidationTextBox; break;
                case 469: ((Button)target).Click += ReadKillPwdUHFBtn_Click; break;
                case 470: RemoveTagKillPwdTxt = (TextBox)target; RemoveTagKillPwdTxt.PreviewTextInput += HexValidationTextBox; break;
                case 471: ((TextBlock)target).PreviewMouseDown += Hyperlink_Click; break;
                case 472: RemoveTagResultTxt = (TextBox)target; RemoveTagResultTxt.PreviewTextInput += NumberValidationTextBox; break;
                case 473: ((Button)target).Click += KillTagUHFBtn_Click; break;
                case 474: UHFGJBTestExpander = (Expander)target; break;
                case 475: SetWritePwdCheckbox = (CheckBox)target; break;
                case 476: SetReadPwdCheckbox = (CheckBox)target; break;
                case 477: SetStatusPwdCheckbox = (CheckBox)target; break;
                case 478: SetRemovePwdCheckbox = (CheckBox)target; break;
                case 479: OldSetWritePwdTxt = (TextBox)target; HookInputBox(OldSetWritePwdTxt, HexValidationTextBox, LimitChk_LostFocus); break;
                case 480: NewSetWritePwdTxt = (TextBox)target; HookInputBox(NewSetWritePwdTxt, HexValidationTextBox, AddZero_LostFocus); break;
                case 481: OldSetReadPwdTxt = (TextBox)target; HookInputBox(OldSetReadPwdTxt, HexValidationTextBox, LimitChk_LostFocus); break;
                case 482: NewSetReadPwdTxt = (TextBox)target; HookInputBox(NewSetReadPwdTxt, HexValidationTextBox, AddZero_LostFocus); break;
                case 483: OldSetStatusPwdTxt = (TextBox)target; HookInputBox(OldSetStatusPwdTxt, HexValidationTextBox, LimitChk_LostFocus); break;
                case 484: NewSetStatusPwdTxt = (TextBox)target; HookInputBox(NewSetStatusPwdTxt, HexValidationTextBox, AddZero_LostFocus); break;
                case 485: OldSetRemovePwdTxt = (TextBox)target; HookInputBox(OldSetRemovePwdTxt, HexValidationTextBox, LimitChk_LostFocus); break;
                case 486: NewSetRemovePwdTxt = (TextBox)target; HookInputBox(NewSetRemovePwdTxt, HexValidationTextBox, AddZero_LostFocus); break;
                case 487: ReturnResultGJB1 = (TextBlock)target; ReturnResultGJB1.PreviewMouseDown += Hyperlink_Click; break;
                case 488: SetWritePwdResultTxt = (TextBox)target; SetWritePwdResultTxt.PreviewTextInput += NumberValidationTextBox; break;
                case 489: SetReadPwdResultTxt = (TextBox)target; SetReadPwdResultTxt.PreviewTextInput += NumberValidationTextBox; break;
                case 490: SetStatusPwdResultTxt = (TextBox)target; SetStatusPwdResultTxt.PreviewTextInput += NumberValidationTextBox; break;
                case 491: SetRemovePwdResultTxt = (TextBox)target; SetRemovePwdResultTxt.PreviewTextInput += NumberValidationTextBox; break;
                case 492: ((Button)target).Click += PwdSetupGJBBtn_Click; break;
                case 493: StatusMemoryBankCom = (ComboBox)target; StatusMemoryBankCom.SelectionChanged += StatusMemoryBankCom_SelectionChanged; break;
                case 494: StatusPwdGJBTxt = (TextBox)target; HookInputBox(StatusPwdGJBTxt, HexValidationTextBox, LimitChk_LostFocus); break;
                case 495: StatusCom = (ComboBox)target; break;
                case 496: ((TextBlock)target).PreviewMouseDown += Hyperlink_Click; break;
                case 497: StatusGJBResultTxt = (TextBox)target; StatusGJBResultTxt.PreviewTextInput += NumberValidationTextBox; break;
                case 498: SetStatusGJBBtn = (Button)target; SetStatusGJBBtn.Click += SetStatusGJBBtn_Click; break;
                case 499: WriteDataMemoryBankCom = (ComboBox)target; break;
                case 500: StartingBlockGJBLab = (Label)target; break;
                case 501: StartingBlockGJBTxt = (TextBox)target; HookInputBox(StartingBlockGJBTxt, NumberWithoutDotValidationTextBox, LimitChk_LostFocus); break;
                case 502: WritePwdGJBTxt = (TextBox)target; HookInputBox(WritePwdGJBTxt, HexValidationTextBox, LimitChk_LostFocus); break;
                case 503: WriteDataGJBTxt = (TextBox)target; HookInputBox(WriteDataGJBTxt, HexValidationTextBox, AddZero_LostFocus); break;
                // The GPO and GPI default buttons both call DefaultGPIOBtn_Click, so the handler
                // has to use sender if it treats the two groups differently.
                case 504: ((TextBlock)target).PreviewMouseDown += Hyperlink_Click; break;
                case 505: WriteDataGJBResultTxt = (TextBox)target; WriteDataGJBResultTxt.PreviewTextInput += NumberValidationTextBox; break;
                case 506: ((Button)target).Click += WriteDataGJBBtn_Click; break;
                // Each of the four GPI inputs gets six consecutive ids in this order: enable check
                // box, signal state, pulse box, condition combo box, unit box and unit label.
                case 507: ReadDataMemoryBankGJBCom = (ComboBox)target; ReadDataMemoryBankGJBCom.SelectionChanged += ReadDataMemoryBankGJBCom_SelectionChanged; break;
                case 508: ReadStartingBlockGJBLab = (Label)target; break;
                case 509: ReadStartingBlockGJBTxt = (TextBox)target; HookInputBox(ReadStartingBlockGJBTxt, NumberWithoutDotValidationTextBox, LimitChk_LostFocus); break;
                // All four GPI condition combo boxes share GPIFunctionNum_SelectionChanged, so a
                // change in any one of them runs the same code.
                case 510: NumberOfCharactersReadGJBTxt = (TextBox)target; HookInputBox(NumberOfCharactersReadGJBTxt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 511: ReadPwdGJBTxt = (TextBox)target; HookInputBox(ReadPwdGJBTxt, HexValidationTextBox, LimitChk_LostFocus); break;
                case 512: ReadDataGJBTxt = (TextBox)target; ReadDataGJBTxt.PreviewTextInput += HexValidationTextBox; break;
                case 513: ((TextBlock)target).PreviewMouseDown += Hyperlink_Click; break;
                case 514: ReadDataResultGJBTxt = (TextBox)target; ReadDataResultGJBTxt.PreviewTextInput += NumberValidationTextBox; break;
                case 515: ((Button)target).Click += FeedBtn_Click; break;
                case 516: ((Button)target).Click += ReadDataGJBBtn_Click; break;
                case 517: KillPwdGJBTxt = (TextBox)target; HookInputBox(KillPwdGJBTxt, HexValidationTextBox, LimitChk_LostFocus); break;
                case 518: ((TextBlock)target).PreviewMouseDown += Hyperlink_Click; break;
                case 519: KillResultGJBTxt = (TextBox)target; KillResultGJBTxt.PreviewTextInput += NumberValidationTextBox; break;
                case 520: ((Button)target).Click += KillTagGJBBtn_Click; break;
                case 521: GPIOSettingTab = (TabItem)target; break;
                case 522: GPIOTestExpander = (Expander)target; break;
                case 523: GPO1Checkbox = (CheckBox)target; break;
                case 524: SignalStateGPO1Com = (ComboBox)target; break;
                case 525: delay0GPO1Txt = (TextBox)target; HookInputBox(delay0GPO1Txt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 526: pulse0GPO1Txt = (TextBox)target; HookInputBox(pulse0GPO1Txt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 527: delay1GPO1Txt = (TextBox)target; HookInputBox(delay1GPO1Txt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 528: pulse1GPO1Txt = (TextBox)target; HookInputBox(pulse1GPO1Txt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 529: ConditionGPO1Com = (ComboBox)target; break;
                case 530: GPO2Checkbox = (CheckBox)target; break;
                case 531: SignalStateGPO2Com = (ComboBox)target; break;
                case 532: delay0GPO2Txt = (TextBox)target; HookInputBox(delay0GPO2Txt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 533: pulse0GPO2Txt = (TextBox)target; HookInputBox(pulse0GPO2Txt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 534: delay1GPO2Txt = (TextBox)target; HookInputBox(delay1GPO2Txt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 535: pulse1GPO2Txt = (TextBox)target; HookInputBox(pulse1GPO2Txt, NumberValidationTextBox, LimitChk_LostFocus); break;
                // The SNMP combo boxes and text boxes carry no handlers. In this panel only the
                // buttons are wired, so nothing happens until one of them is clicked.
                case 536: ConditionGPO2Com = (ComboBox)target; break;
                case 537: GPO3Checkbox = (CheckBox)target; break;
                case 538: SignalStateGPO3Com = (ComboBox)target; break;
                case 539: delay0GPO3Txt = (TextBox)target; HookInputBox(delay0GPO3Txt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 540: pulse0GPO3Txt = (TextBox)target; HookInputBox(pulse0GPO3Txt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 541: delay1GPO3Txt = (TextBox)target; HookInputBox(delay1GPO3Txt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 542: pulse1GPO3Txt = (TextBox)target; HookInputBox(pulse1GPO3Txt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 543: ConditionGPO3Com = (ComboBox)target; break;
                case 544: GPO4Checkbox = (CheckBox)target; break;
                case 545: SignalStateGPO4Com = (ComboBox)target; break;
                case 546: delay0GPO4Txt = (TextBox)target; HookInputBox(delay0GPO4Txt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 547: pulse0GPO4Txt = (TextBox)target; HookInputBox(pulse0GPO4Txt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 548: delay1GPO4Txt = (TextBox)target; HookInputBox(delay1GPO4Txt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 549: pulse1GPO4Txt = (TextBox)target; HookInputBox(pulse1GPO4Txt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 550: ConditionGPO4Com = (ComboBox)target; break;
                // The eight SNMP labels are stored with no handlers, so code can set their content
                // directly.
                case 551: GPO5Checkbox = (CheckBox)target; break;
                case 552: SignalStateGPO5Com = (ComboBox)target; break;
                case 553: delay0GPO5Txt = (TextBox)target; HookInputBox(delay0GPO5Txt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 554: pulse0GPO5Txt = (TextBox)target; HookInputBox(pulse0GPO5Txt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 555: delay1GPO5Txt = (TextBox)target; HookInputBox(delay1GPO5Txt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 556: pulse1GPO5Txt = (TextBox)target; HookInputBox(pulse1GPO5Txt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 557: ConditionGPO5Com = (ComboBox)target; break;
                case 558: GPO6Checkbox = (CheckBox)target; break;
                // The last connected element is the alert read button. Higher ids fall outside the
                // switch and are ignored.
                case 559: SignalStateGPO6Com = (ComboBox)target; break;
                case 560: delay0GPO6Txt = (TextBox)target; HookInputBox(delay0GPO6Txt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 561: pulse0GPO6Txt = (TextBox)target; HookInputBox(pulse0GPO6Txt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 562: delay1GPO6Txt = (TextBox)target; HookInputBox(delay1GPO6Txt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 563: pulse1GPO6Txt = (TextBox)target; HookInputBox(pulse1GPO6Txt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 564: ConditionGPO6Com = (ComboBox)target; break;
                case 565: GPO7Checkbox = (CheckBox)target; break;
                case 566: SignalStateGPO7Com = (ComboBox)target; break;
                case 567: delay0GPO7Txt = (TextBox)target; HookInputBox(delay0GPO7Txt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 568: pulse0GPO7Txt = (TextBox)target; HookInputBox(pulse0GPO7Txt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 569: delay1GPO7Txt = (TextBox)target; HookInputBox(delay1GPO7Txt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 570: pulse1GPO7Txt = (TextBox)target; HookInputBox(pulse1GPO7Txt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 571: ConditionGPO7Com = (ComboBox)target; break;
                case 572: GPODeafultBtn = (Button)target; GPODeafultBtn.Click += DefaultGPIOBtn_Click; break;
                case 573: LoadAllGPOBtn = (Button)target; LoadAllGPOBtn.Click += ReadGPOBtn_Click; break;
                case 574: SetGPOBtn = (Button)target; SetGPOBtn.Click += SetGPOBtn_Click; break;
                case 575: GPI1Checkbox = (CheckBox)target; break;
                case 576: SignalStateGPI1Com = (ComboBox)target; break;
                case 577: pulseGPI1Txt = (TextBox)target; HookInputBox(pulseGPI1Txt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 578: ConditionGPI1Com = (ComboBox)target; ConditionGPI1Com.SelectionChanged += GPIFunctionNum_SelectionChanged; break;
                case 579: GPI1UnitTxt = (TextBox)target; HookInputBox(GPI1UnitTxt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 580: GPI1UnitLab = (Label)target; break;
                case 581: GPI2Checkbox = (CheckBox)target; break;
                case 582: SignalStateGPI2Com = (ComboBox)target; break;
                case 583: pulseGPI2Txt = (TextBox)target; HookInputBox(pulseGPI2Txt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 584: ConditionGPI2Com = (ComboBox)target; ConditionGPI2Com.SelectionChanged += GPIFunctionNum_SelectionChanged; break;
                case 585: GPI2UnitTxt = (TextBox)target; HookInputBox(GPI2UnitTxt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 586: GPI2UnitLab = (Label)target; break;
                case 587: GPI3Checkbox = (CheckBox)target; break;
                case 588: SignalStateGPI3Com = (ComboBox)target; break;
                case 589: pulseGPI3Txt = (TextBox)target; HookInputBox(pulseGPI3Txt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 590: ConditionGPI3Com = (ComboBox)target; ConditionGPI3Com.SelectionChanged += GPIFunctionNum_SelectionChanged; break;
                case 591: GPI3UnitTxt = (TextBox)target; HookInputBox(GPI3UnitTxt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 592: GPI3UnitLab = (Label)target; break;
                case 593: GPI4Checkbox = (CheckBox)target; break;
                case 594: SignalStateGPI4Com = (ComboBox)target; break;
                case 595: pulseGPI4Txt = (TextBox)target; HookInputBox(pulseGPI4Txt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 596: ConditionGPI4Com = (ComboBox)target; ConditionGPI4Com.SelectionChanged += GPIFunctionNum_SelectionChanged; break;
                case 597: GPI4UnitTxt = (TextBox)target; HookInputBox(GPI4UnitTxt, NumberValidationTextBox, LimitChk_LostFocus); break;
                case 598: GPI4UnitLab = (Label)target; break;
                case 599: GPIDeafultBtn = (Button)target; GPIDeafultBtn.Click += DefaultGPIOBtn_Click; break;
                case 600: LoadAllGPIBtn = (Button)target; LoadAllGPIBtn.Click += ReadGPIBtn_Click; break;
                case 601: SetGPIBtn = (Button)target; SetGPIBtn.Click += SetGPIBtn_Click; break;
                case 602: SNMPSettingTab = (TabItem)target; break;
                case 603: SNMPSetPanel = (StackPanel)target; break;
                case 604: comboSnmpEnable = (ComboBox)target; break;
                case 605: btnSnmpEnable = (Button)target; btnSnmpEnable.Click += btnSnmpEnable_Click; break;
                case 606: SNMPSettingExpander = (Expander)target; break;
                case 607: textGetName = (TextBox)target; break;
                case 608: textSetName = (TextBox)target; break;
                case 609: textTrapName = (TextBox)target; break;
                case 610: btnCommunitySetting = (Button)target; btnCommunitySetting.Click += btnCommunitySetting_Click; break;
                case 611: AlertSettingExpander = (Expander)target; break;
                case 612: textSnmpAlterAddress = (TextBox)target; break;
                case 613: textSnmpAlterPort = (TextBox)target; break;
                case 614: btnSnmpIPSetting = (Button)target; btnSnmpIPSetting.Click += btnSnmpIPSetting_Click; break;
                case 615: comboSnmpType = (ComboBox)target; break;
                case 616: comboSnmpMode = (ComboBox)target; break;
                case 617: btnAlterSetting = (Button)target; btnAlterSetting.Click += btnAlterSetting_Click; break;
                case 618: SNMPReadExpander = (Expander)target; break;
                case 619: label_Snmp0 = (Label)target; break;
                case 620: label_Snmp1 = (Label)target; break;
                case 621: label_Snmp2 = (Label)target; break;
                case 622: label_Snmp3 = (Label)target; break;
                case 623: label_Snmp4 = (Label)target; break;
                case 624: label_Snmp5 = (Label)target; break;
                case 625: label_Snmp6 = (Label)target; break;
                case 626: label_Snmp7 = (Label)target; break;
                case 627: btnAlterRead = (Button)target; btnAlterRead.Click += btnAlterRead_Click; break;
            }
        }
    }
}
