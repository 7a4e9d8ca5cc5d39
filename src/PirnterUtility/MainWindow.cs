/*
 * Moves printer settings between the main window's form controls and the printer. GPI combos show
 * or hide their unit inputs. SaveGNSYSSRsettings and LoadGNSYSSRsettings turn the form into a
 * GenricSystemSensorSettings object and back, converting lengths with the shared
 * UnitChange.PrinterDPI, where 203 is treated as 200. The button handlers open helper windows or
 * send text commands over the transport named in DeviceType (USB, WIFI, RS232 or Ethernet). Each
 * command carries the matching channel letter U, W, R or E, and most reads and writes run inside
 * ExecuteReadAction or ExecuteDeviceAction with a label from L.
 */
using PirnterUtility.Models;
using PirnterUtility.Tool;
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace PirnterUtility
{
    public partial class MainWindow
    {
        /// <summary>
        /// Re-checks all four GPI condition combos on every selection change, not only the one that
        /// raised the event, so the unit box and label of each GPI always match its own combo.
        /// </summary>
        private void GPIFunctionNum_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Indices 4 and 6 both show the unit text box and its label and differ only in the
            // label text. For example, combo index 6 shows both controls with the "dot" resource
            // text, while index 2 collapses them.
            if (ConditionGPI1Com.SelectedIndex == 4 || ConditionGPI1Com.SelectedIndex == 6)
            {
                GPI1UnitTxt.Visibility = Visibility.Visible;
                GPI1UnitLab.Visibility = Visibility.Visible;
                if (ConditionGPI1Com.SelectedIndex == 4)
                {
                    GPI1UnitLab.Content = this.FindResource("GPISheet") as string;
                }
                else
                {
                    GPI1UnitLab.Content = this.FindResource("dot") as string;
                }
            }
            else
            {
                // Collapsed removes the controls from layout as well as hiding them, so the row
                // takes no space when no unit is needed.
                GPI1UnitTxt.Visibility = Visibility.Collapsed;
                GPI1UnitLab.Visibility = Visibility.Collapsed;
            }
            if (ConditionGPI2Com.SelectedIndex == 4 || ConditionGPI2Com.SelectedIndex == 6)
            {
                GPI2UnitTxt.Visibility = Visibility.Visible;
                GPI2UnitLab.Visibility = Visibility.Visible;
                if (ConditionGPI2Com.SelectedIndex == 4)
                {
                    GPI2UnitLab.Content = this.FindResource("GPISheet") as string;
                }
                else
                {
                    GPI2UnitLab.Content = this.FindResource("dot") as string;
                }
            }
            else
            {
                GPI2UnitTxt.Visibility = Visibility.Collapsed;
                GPI2UnitLab.Visibility = Visibility.Collapsed;
            }
            if (ConditionGPI3Com.SelectedIndex == 4 || ConditionGPI3Com.SelectedIndex == 6)
            {
                GPI3UnitTxt.Visibility = Visibility.Visible;
                GPI3UnitLab.Visibility = Visibility.Visible;
                if (ConditionGPI3Com.SelectedIndex == 4)
                {
                    GPI3UnitLab.Content = this.FindResource("GPISheet") as string;
                }
                else
                {
                    GPI3UnitLab.Content = this.FindResource("dot") as string;
                }
            }
            else
            {
                GPI3UnitTxt.Visibility = Visibility.Collapsed;
                GPI3UnitLab.Visibility = Visibility.Collapsed;
            }
            if (ConditionGPI4Com.SelectedIndex == 4 || ConditionGPI4Com.SelectedIndex == 6)
            {
                GPI4UnitTxt.Visibility = Visibility.Visible;
                GPI4UnitLab.Visibility = Visibility.Visible;
                if (ConditionGPI4Com.SelectedIndex == 4)
                {
                    GPI4UnitLab.Content = this.FindResource("GPISheet") as string;
                }
                else
                {
                    GPI4UnitLab.Content = this.FindResource("dot") as string;
                }
            }
            else
            {
                GPI4UnitTxt.Visibility = Visibility.Collapsed;
                GPI4UnitLab.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Builds a settings object from the form, converting each length box with
        /// ChkDPIandChangeUnitToPixel and taking each combo as its selected index. The general
        /// fields are filled only when CheckTextBoxEmpty and CheckComboBoxEmpty both return false
        /// for GNPanelLeft and GNPanelRight. The system and sensor fields from CharBits onward are
        /// always copied, so a partly filled form still yields them while the general fields keep
        /// the object's defaults. The returned object carries no flag that says whether the general
        /// block was skipped.
        /// </summary>
        private GenricSystemSensorSettings SaveGNSYSSRsettings()
        {
            bool txth = CheckTextBoxEmpty(GNPanelLeft, GNPanelRight);
            bool comh = CheckComboBoxEmpty(GNPanelLeft, GNPanelRight);
            bool Iserror = false;
            // Either check reporting an empty control skips the whole general block; there is no
            // per-field skipping.
            if (txth || comh)
            {
                Iserror = true;
            }
            GenricSystemSensorSettings setting = new GenricSystemSensorSettings();
            if (!Iserror)
            {
                setting.FeedOffset = ChkDPIandChangeUnitToPixel(double.Parse(FeedOffsetBox.Text));
                setting.ShiftX = ChkDPIandChangeUnitToPixel(double.Parse(ShiftXTxt.Text));
                setting.ShiftY = ChkDPIandChangeUnitToPixel(double.Parse(ShiftYTxt.Text));
                setting.Speed = SpeedCom.SelectedIndex;
                setting.Density = DensityCom.SelectedIndex;
                setting.ThermalMode = ThermalModeCom.SelectedIndex;
                setting.LabelType = LabelTypeCom.SelectedIndex;
                setting.LabelWidth = ChkDPIandChangeUnitToPixel(double.Parse(LabelWidthTxt.Text));
                // The boxes and fields cross over: LabelHeightTxt feeds CalibrateLabelLen and
                // LayoutHeightTxt feeds LabelHeight. LoadGNSYSSRsettings reverses this mapping, so
                // both methods must change together.
                setting.CalibrateLabelLen = ChkDPIandChangeUnitToPixel(double.Parse(LabelHeightTxt.Text));
                setting.LabelHeight = ChkDPIandChangeUnitToPixel(double.Parse(LayoutHeightTxt.Text));
                setting.GapDistance = ChkDPIandChangeUnitToPixel(double.Parse(GapDistanceTxt.Text));
                setting.GapOffset = ChkDPIandChangeUnitToPixel(double.Parse(GapOffsetTxt.Text));
                setting.BLineThickness = ChkDPIandChangeUnitToPixel(double.Parse(BLineThicknessTxt.Text));
                setting.BLineFeedLen = ChkDPIandChangeUnitToPixel(double.Parse(BLineFeedLenTxt.Text));
                setting.ContinueOffset = ChkDPIandChangeUnitToPixel(double.Parse(ContinueOffsetTxt.Text));
                setting.Direction = DirectionCom.SelectedIndex;
                setting.Mirror = MirrorCom.SelectedIndex;
                setting.ReferenceX = ChkDPIandChangeUnitToPixel(double.Parse(ReferenceXTxt.Text));
                setting.ReferenceY = ChkDPIandChangeUnitToPixel(double.Parse(ReferenceYTxt.Text));
                setting.DrawReverse = DrawReverseCom.SelectedIndex;
                // Combo index 4 is stored as 5 and every other index unchanged, e.g. 3 stays 3 and
                // 4 becomes 5. LoadGNSYSSRsettings maps 5 back to index 4.
                if (PostPrintActionCom.SelectedIndex == 4)
                {
                    setting.PostPrintAction = PostPrintActionCom.SelectedIndex + 1;
                }
                else
                {
                    setting.PostPrintAction = PostPrintActionCom.SelectedIndex;
                }
                setting.OnDemandCom = OnDemandCom.SelectedIndex;
                // CutNumber is parsed as a whole number and not passed through the pixel
                // conversion, unlike the length boxes around it.
                setting.CutNumber = int.Parse(CutNumberTxt.Text);
                setting.CutAction = CutActionCom.SelectedIndex;
                setting.CutMode = CutModeCom.SelectedIndex;
                setting.BackAfterCut = BackAfterCut.SelectedIndex;
                setting.SensorType = TypeCom.SelectedIndex;
                setting.CoverClose = CoverCloseAutoFeedCom.SelectedIndex;
                setting.ReverseSensor = ReverseSensorCom.SelectedIndex;
                // If reading the index or setting RemoveBlank throws, the exception text goes to
                // the console and RemoveBlank keeps the value the new object already had. The
                // assignments after this block still run.
                try
                {
                    setting.RemoveBlank = RemoveBlankCom.SelectedIndex;
                }
                catch (Exception exception)
                {
                    Console.WriteLine(exception.ToString());
                }
                setting.ReserveBlankLen = ChkDPIandChangeUnitToPixel(double.Parse(ReserveBlankLenTxt.Text));
            }
            // These combos are copied whether or not the general block ran.
            setting.CharBits = CharBitCom.SelectedIndex;
            setting.CodePage = CodePageCom.SelectedIndex;
            setting.AutoEmulate = AutoEmulateCom.SelectedIndex;
            setting.EmulationType = EmulationTypeCom.SelectedIndex;
            setting.PrinterLanguage = LcdLanCom.SelectedIndex;
            setting.Ref_SensorLevel = AutoRefLevelCom.SelectedIndex;
            setting.See_SensorLevel = AutoSeeLevelCom.SelectedIndex;
            setting.RefSensor_Emit_Level = ManRefEmitLevelCom.SelectedIndex;
            setting.SeeSensor_Emit_Level = ManSeeEmitLevelCom.SelectedIndex;
            setting.RefSensor_Read_Level = ManRefReadLevelCom.SelectedIndex;
            setting.SeeSensor_Read_Level = ManSeeReadLevelCom.SelectedIndex;
            setting.RibbonSilverTail = RibbonSilverTailCom.SelectedIndex;
            // The printer DPI from the shared static is stored with the settings, with 203 written
            // as 200. LoadGNSYSSRsettings applies the same rule to the current DPI, so loading on
            // a printer with the same resolution gives a scale of exactly 1.
            setting.DPI = PirnterUtility.Tool.UnitChange.PrinterDPI;
            if (setting.DPI == 203)
            {
                setting.DPI = 200;
            }
            return setting;
        }

        /// <summary>
        /// Fills the form from a settings object, which reverses SaveGNSYSSRsettings. Lengths are
        /// rescaled from the DPI they were saved at to the current printer DPI, rounded to whole
        /// pixels with Convert.ToInt32, which rounds .5 to the nearest even number, and then turned
        /// into display text by ChkDPIandChangePixelToUnit. The system and sensor combos at the end
        /// are always applied, even when the general block is skipped.
        /// </summary>
        private void LoadGNSYSSRsettings(GenricSystemSensorSettings GNSYSSRSetting)
        {
            // A DPI of 0 leaves the general fields untouched, and this check also keeps the
            // division below from using zero.
            if (GNSYSSRSetting.DPI != 0)
            {
                // A settings object whose Speed or Density index is 0 also leaves every general
                // field as it is on screen.
                if (GNSYSSRSetting.Speed != 0 && GNSYSSRSetting.Density != 0)
                {
                    int printerDpi = PirnterUtility.Tool.UnitChange.PrinterDPI;
                    if (PirnterUtility.Tool.UnitChange.PrinterDPI == 203)
                    {
                        printerDpi = 200;
                    }
                    // Worked example: saved at DPI 300 on a printer reporting 203, printerDpi
                    // becomes 200 and scale is 200/300 ≈ 0.667. A stored FeedOffset of 90 becomes
                    // Convert.ToInt32(60.0) = 60 pixels before unit conversion.
                    double scale = (double)printerDpi / GNSYSSRSetting.DPI;
                    FeedOffsetBox.Text = ChkDPIandChangePixelToUnit(Convert.ToInt32(GNSYSSRSetting.FeedOffset * scale));
                    ShiftXTxt.Text = ChkDPIandChangePixelToUnit(Convert.ToInt32(GNSYSSRSetting.ShiftX * scale));
                    ShiftYTxt.Text = ChkDPIandChangePixelToUnit(Convert.ToInt32(GNSYSSRSetting.ShiftY * scale));
                    SpeedCom.SelectedIndex = GNSYSSRSetting.Speed;
                    DensityCom.SelectedIndex = GNSYSSRSetting.Density;
                    ThermalModeCom.SelectedIndex = GNSYSSRSetting.ThermalMode;
                    LabelTypeCom.SelectedIndex = GNSYSSRSetting.LabelType;
                    LabelWidthTxt.Text = ChkDPIandChangePixelToUnit(Convert.ToInt32(GNSYSSRSetting.LabelWidth * scale));
                    // Only a nonzero value whose text is all digits, in practice a positive whole
                    // number, fills the label height box from CalibrateLabelLen. Zero, or text
                    // with a sign or separator, makes that box show LabelHeight, the same value as
                    // the layout height box.
                    if (Regex.IsMatch(GNSYSSRSetting.CalibrateLabelLen.ToString(), "^[0-9]+$") && GNSYSSRSetting.CalibrateLabelLen != 0)
                    {
                        LabelHeightTxt.Text = ChkDPIandChangePixelToUnit(Convert.ToInt32(GNSYSSRSetting.CalibrateLabelLen * scale));
                    }
                    else
                    {
                        LabelHeightTxt.Text = ChkDPIandChangePixelToUnit(Convert.ToInt32(GNSYSSRSetting.LabelHeight * scale));
                    }
                    // LayoutHeightTxt always comes from LabelHeight, mirroring the save side where
                    // LayoutHeightTxt feeds LabelHeight.
                    LayoutHeightTxt.Text = ChkDPIandChangePixelToUnit(Convert.ToInt32(GNSYSSRSetting.LabelHeight * scale));
                    GapDistanceTxt.Text = ChkDPIandChangePixelToUnit(Convert.ToInt32(GNSYSSRSetting.GapDistance * scale));
                    GapOffsetTxt.Text = ChkDPIandChangePixelToUnit(Convert.ToInt32(GNSYSSRSetting.GapOffset * scale));
                    BLineThicknessTxt.Text = ChkDPIandChangePixelToUnit(Convert.ToInt32(GNSYSSRSetting.BLineThickness * scale));
                    BLineFeedLenTxt.Text = ChkDPIandChangePixelToUnit(Convert.ToInt32(GNSYSSRSetting.BLineFeedLen * scale));
                    ContinueOffsetTxt.Text = ChkDPIandChangePixelToUnit(Convert.ToInt32(GNSYSSRSetting.ContinueOffset * scale));
                    DirectionCom.SelectedIndex = GNSYSSRSetting.Direction;
                    MirrorCom.SelectedIndex = GNSYSSRSetting.Mirror;
                    ReferenceXTxt.Text = ChkDPIandChangePixelToUnit(Convert.ToInt32(GNSYSSRSetting.ReferenceX * scale));
                    ReferenceYTxt.Text = ChkDPIandChangePixelToUnit(Convert.ToInt32(GNSYSSRSetting.ReferenceY * scale));
                    DrawReverseCom.SelectedIndex = GNSYSSRSetting.DrawReverse;
                    // Stored value 5 selects combo index 4, the inverse of the +1 applied in
                    // SaveGNSYSSRsettings. Other values select the index with the same number.
                    if (GNSYSSRSetting.PostPrintAction == 5)
                    {
                        PostPrintActionCom.SelectedIndex = GNSYSSRSetting.PostPrintAction - 1;
                    }
                    else
                    {
                        PostPrintActionCom.SelectedIndex = GNSYSSRSetting.PostPrintAction;
                    }
                    OnDemandCom.SelectedIndex = GNSYSSRSetting.OnDemandCom;
                    // The cut count is shown as stored, without DPI scaling or unit conversion.
                    CutNumberTxt.Text = Convert.ToString(GNSYSSRSetting.CutNumber);
                    CutActionCom.SelectedIndex = GNSYSSRSetting.CutAction;
                    CutModeCom.SelectedIndex = GNSYSSRSetting.CutMode;
                    BackAfterCut.SelectedIndex = GNSYSSRSetting.BackAfterCut;
                    TypeCom.SelectedIndex = GNSYSSRSetting.SensorType;
                    CoverCloseAutoFeedCom.SelectedIndex = GNSYSSRSetting.CoverClose;
                    ReverseSensorCom.SelectedIndex = GNSYSSRSetting.ReverseSensor;
                    RemoveBlankCom.SelectedIndex = GNSYSSRSetting.RemoveBlank;
                    ReserveBlankLenTxt.Text = ChkDPIandChangePixelToUnit(Convert.ToInt32(GNSYSSRSetting.ReserveBlankLen * scale));
                }
            }
            // Applied whether or not the DPI, Speed and Density checks passed.
            CharBitCom.SelectedIndex = GNSYSSRSetting.CharBits;
            CodePageCom.SelectedIndex = GNSYSSRSetting.CodePage;
            AutoEmulateCom.SelectedIndex = GNSYSSRSetting.AutoEmulate;
            EmulationTypeCom.SelectedIndex = GNSYSSRSetting.EmulationType;
            LcdLanCom.SelectedIndex = GNSYSSRSetting.PrinterLanguage;
            AutoRefLevelCom.SelectedIndex = GNSYSSRSetting.Ref_SensorLevel;
            AutoSeeLevelCom.SelectedIndex = GNSYSSRSetting.See_SensorLevel;
            ManRefEmitLevelCom.SelectedIndex = GNSYSSRSetting.RefSensor_Emit_Level;
            ManSeeEmitLevelCom.SelectedIndex = GNSYSSRSetting.SeeSensor_Emit_Level;
            ManRefReadLevelCom.SelectedIndex = GNSYSSRSetting.RefSensor_Read_Level;
            ManSeeReadLevelCom.SelectedIndex = GNSYSSRSetting.SeeSensor_Read_Level;
            RibbonSilverTailCom.SelectedIndex = GNSYSSRSetting.RibbonSilverTail;
        }

        private void AboutButton_Click(object sender, RoutedEventArgs e)
        {
            about_widow about = new about_widow();
            if (IsIxvenor)
            {
                about.CopyrightTopName.Text = this.FindResource("CopyrightTopIxvenor") as string;
                about.ToolVerisonName.Text = this.FindResource("ToolVerisonIxvenor") as string;
            }
            else if (IsRelease)
            {
                about.ToolVerisonName.Text = this.FindResource("ToolVerisonRelease") as string;
            }
            else if (IsNoBrand)
            {
                about.CopyrightTopName.Text = this.FindResource("CopyrightTopNoBrand") as string;
                about.ToolVerisonName.Text = this.FindResource("ToolVerisonNoBrand") as string;
            }
            widowInitial(about);
        }

        private void ExitButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// After widowInitial returns, the registry-based visibility and expand state are reapplied
        /// to the whole UI. The printer config expander is then set from PrinterConfigExpand only
        /// when the static CustomizedUI.IsCancel flag is false, so that flag is read at that point.
        /// </summary>
        private void CustomizedUIButton_Click(object sender, RoutedEventArgs e)
        {
            PrinterUtility.CustomizedUI customizedUI = new PrinterUtility.CustomizedUI();
            widowInitial(customizedUI);
            setRegistryUIVisibility();
            setRegistryPrinterConfigExpand();
            AllUISetVisibility();
            if (!PrinterUtility.CustomizedUI.IsCancel)
            {
                PrinterConfigExpanderSetIsExpand(PrinterConfigExpand);
            }
        }

        private void ScanDeviceBtn_Click(object sender, RoutedEventArgs e)
        {
            WifiSearch wifiSearch = new WifiSearch();
            widowInitial(wifiSearch);
        }

        private void ConnectSettingBtn_Click(object sender, RoutedEventArgs e)
        {
            ConnectSettings connectSettings = new ConnectSettings();
            widowInitial(connectSettings);
        }

        private void UnitChageToolBtn_Click(object sender, RoutedEventArgs e)
        {
            UnitConverter unitConverter = new UnitConverter();
            widowInitial(unitConverter);
        }

        /// <summary>
        /// Sets the shared IsWAN flag to local-network mode before the visibility branch. This
        /// shows the device selector, hides the WAN address box, and then opens the UDP search
        /// window through widowInitial.
        /// </summary>
        private void ScanEthernetBtn_Click(object sender, RoutedEventArgs e)
        {
            IsWAN = false;//选择局域网扫描
            if (!IsWAN)//选择IP扫描
            {
                DeviceSelect.Visibility = Visibility.Visible;
                WANAddressTxt.Visibility = Visibility.Collapsed;
            }

            else
            {
                DeviceSelect.Visibility = Visibility.Collapsed;
                WANAddressTxt.Visibility = Visibility.Visible;
            }
            UDPSearch udpSearch = new UDPSearch();
            widowInitial(udpSearch);
        }

        /// <summary>
        /// Sets the shared IsWAN flag to WAN mode before the visibility branch, which hides the
        /// device selector and shows the WAN address box. It then opens the WAN connect window.
        /// </summary>
        private void WANConnectBtn_Click(object sender, RoutedEventArgs e)
        {
            IsWAN = true;//选择广域网
            if (!IsWAN)//选择IP扫描
            {
                DeviceSelect.Visibility = Visibility.Visible;
                WANAddressTxt.Visibility = Visibility.Collapsed;
            }

            else
            {
                DeviceSelect.Visibility = Visibility.Collapsed;
                WANAddressTxt.Visibility = Visibility.Visible;
            }
            PrinterUtility.AddWANConnect addWanConnect = new PrinterUtility.AddWANConnect();
            widowInitial(addWanConnect);
            // Checked after widowInitial returns, so any WANURL and WANPort it left are shown as
            // "host:port". For example, a URL of "host" and port 9100 show "host:9100". An empty
            // URL or port 0 leaves the box's text unchanged.
            if (WANURL != "" && WANPort != 0)
            {
                WANAddressTxt.Text = WANURL + ":" + WANPort.ToString();
            }

        }

        /// <summary>
        /// Each of the four update-info handlers does the same thing: it passes the label from L
        /// and a lambda calling sendPICMD to ExecuteReadAction.
        /// </summary>
        private void UpdatPIButton_Click(object sender, RoutedEventArgs e)
        {
            ExecuteReadAction(L("ActionUpdatePrinterInfo", "更新 printer info"), () =>
            {
                sendPICMD();
            });
        }

        private void UpdatePI_W_Click(object sender, RoutedEventArgs e)
        {
            ExecuteReadAction(L("ActionUpdatePrinterInfo", "更新 printer info"), () =>
            {
                sendPICMD();
            });
        }

        private void UpdatePI_B_Click(object sender, RoutedEventArgs e)
        {
            ExecuteReadAction(L("ActionUpdatePrinterInfo", "更新 printer info"), () =>
            {
                sendPICMD();
            });
        }

        private void UpdatePI_E_Click(object sender, RoutedEventArgs e)
        {
            ExecuteReadAction(L("ActionUpdatePrinterInfo", "更新 printer info"), () =>
            {
                sendPICMD();
            });
        }

        /// <summary>
        /// Requests printer info with two PI GET commands, each carrying the channel letter of the
        /// transport in DeviceType. PrefaceCrLf10 is put before the first command only. Any
        /// DeviceType other than the four handled strings sends nothing. Only the USB path sets
        /// isGetDPI, and the RS232 path does not call EnableOrDisableBtn.
        /// </summary>
        private void sendPICMD()
        {
            string type = DeviceType;
            if (type == "USB")
            {
                isGetDPI = true;
                EnableOrDisableBtn(false);
                // In USB background receive mode the two-step background read replaces the normal
                // USB send, and the return keeps the two paths from both running.
                if (IsUsbBackgroundReceiveModeEnabled())
                {
                    ExecuteUsbBackgroundTwoStepRead("PI", PrefaceCrLf10 + "&GET,PI,U,s\r\n", "&GET,PI,U,d\r\n", "后台读取打印机资讯");
                    return;
                }
                USBConnectAndSendCmd("PI", PrefaceCrLf10 + "&GET,PI,U,s\r\n", "&GET,PI,U,d\r\n", false);
            }
            else if (type == "WIFI")
            {
                EnableOrDisableBtn(false);
                SocketConnectAndSendCmd("W", "PI", PrefaceCrLf10 + "&GET,PI,W,s\r\n", "&GET,PI,W,d\r\n", false);
            }
            else if (type == "RS232")
            {
                SerialPortConnect("PI", PrefaceCrLf10 + "&GET,PI,R,s\r\n", "&GET,PI,R,d\r\n", false);
            }
            else if (type == "Ethernet")
            {
                EnableOrDisableBtn(false);
                SocketConnectAndSendCmd("E", "PI", PrefaceCrLf10 + "&GET,PI,E,s\r\n", "&GET,PI,E,d\r\n", false);
            }
        }

        /// <summary>
        /// Reads the general settings. While UnitChange.PrinterDPI is still 0, PI is requested
        /// first, because the length fields need the DPI to convert. On USB, either mode returns
        /// after the PI request, so that click does not send GN. WIFI, RS232 and Ethernet send PI
        /// and then GN in the same click. Unlike sendPICMD, these PI commands carry no
        /// PrefaceCrLf10.
        /// </summary>
        private void ReadConfigurationButton_Click(object sender, RoutedEventArgs e)
        {
            ExecuteReadAction(L("ActionReadGeneralSettings", "读取一般设置"), () =>
            {
                string type = DeviceType;
                if (type == "USB")
                {
                    EnableOrDisableBtn(false);
                    if (IsUsbBackgroundReceiveModeEnabled())
                    {
                        // In background mode a missing DPI also triggers only the PI read. The GN
                        // read happens on a later click, once the DPI is known.
                        if (PirnterUtility.Tool.UnitChange.PrinterDPI == 0)
                        {
                            ExecuteUsbBackgroundTwoStepRead("PI", "&GET,PI,U,s\r\n", "&GET,PI,U,d\r\n", "后台读取打印机资讯(用于DPI)");
                            return;
                        }
                        ExecuteUsbBackgroundTwoStepRead("GN", "&GET,GN,U,s\r\n", "&GET,GN,U,d\r\n", "后台读取一般设置");
                        return;
                    }
                    if (PirnterUtility.Tool.UnitChange.PrinterDPI == 0)
                    {
                        USBConnectAndSendCmd("PI", "&GET,PI,U,s\r\n", "&GET,PI,U,d\r\n", false);
                        return;
                    }
                    USBConnectAndSendCmd("GN", "&GET,GN,U,s\r\n", "&GET,GN,U,d\r\n", false);
                }
                else if (type == "WIFI")
                {
                    EnableOrDisableBtn(false);
                    // There is no return here, so GN is sent right after PI over the same
                    // transport.
                    if (PirnterUtility.Tool.UnitChange.PrinterDPI == 0)
                    {
                        SocketConnectAndSendCmd("W", "PI", "&GET,PI,W,s\r\n", "&GET,PI,W,d\r\n", false);
                    }
                    SocketConnectAndSendCmd("W", "GN", "&GET,GN,W,s\r\n", "&GET,GN,W,d\r\n", false);
                }
                else if (type == "RS232")
                {
                    if (PirnterUtility.Tool.UnitChange.PrinterDPI == 0)
                    {
                        SerialPortConnect("PI", "&GET,PI,R,s\r\n", "&GET,PI,R,d\r\n", false);
                    }
                    SerialPortConnect("GN", "&GET,GN,R,s\r\n", "&GET,GN,R,d\r\n", false);
                }
                else if (type == "Ethernet")
                {
                    EnableOrDisableBtn(false);
                    if (PirnterUtility.Tool.UnitChange.PrinterDPI == 0)
                    {
                        SocketConnectAndSendCmd("E", "PI", "&GET,PI,E,s\r\n", "&GET,PI,E,d\r\n", false);
                    }
                    SocketConnectAndSendCmd("E", "GN", "&GET,GN,E,s\r\n", "&GET,GN,E,d\r\n", false);
                }
            });
        }

        /// <summary>
        /// Writes the general settings only when CheckTextBoxEmpty reports no empty box in the two
        /// panels and CutNumberTxt has text. The command strings are null, so the "SetGN" action
        /// key alone selects what is sent. Only the USB branch disables the buttons first.
        /// </summary>
        private void CompleteSettingButton_Click(object sender, RoutedEventArgs e)
        {
            ExecuteDeviceAction(L("ActionWriteGeneralSettings", "写入一般设置"), () =>
            {
                bool txth = CheckTextBoxEmpty(GNPanelLeft, GNPanelRight);
                if (!txth && CutNumberTxt.Text != "")
                {
                    int removeBlank = RemoveBlankCom.SelectedIndex;
                    // Sending is allowed when RemoveBlank is index 1 and ReserveBlankLenTxt has
                    // text, when it is index 0, or when nothing is selected (-1) and the label
                    // type index is not 2. For example, -1 with label type 2 shows the empty-field
                    // message instead of sending.
                    if ((removeBlank == 1 && ReserveBlankLenTxt.Text != "")
                        || removeBlank == 0
                        || (removeBlank == -1 && LabelTypeCom.SelectedIndex != 2))
                    {
                        string type = DeviceType;
                        if (type == "USB")
                        {
                            EnableOrDisableBtn(false);
                            USBConnectAndSendCmd("SetGN", null, null, false);
                        }
                        else if (type == "WIFI")
                        {
                            SocketConnectAndSendCmd("W", "SetGN", null, null, false);
                        }
                        else if (type == "RS232")
                        {
                            SerialPortConnect("SetGN", null, null, false);
                        }
                        else if (type == "Ethernet")
                        {
                            SocketConnectAndSendCmd("E", "SetGN", null, null, false);
                        }
                    }
                    else if (removeBlank == -1 || (removeBlank == 1 && ReserveBlankLenTxt.Text == ""))
                    {
                        System.Windows.MessageBox.Show(this.FindResource("ColumnEmpty") as string);
                    }
                }
                else
                {
                    System.Windows.MessageBox.Show(this.FindResource("ColumnEmpty") as string);
                }
            });
        }

        /// <summary>
        /// Sends one DEFAULT command with the "n" argument and no second command, while
        /// DefaultSysBtn_Click sends the same command with "y". This handler does not go through
        /// ExecuteDeviceAction or EnableOrDisableBtn.
        /// </summary>
        private void DefalutGNBtn_Click(object sender, RoutedEventArgs e)
        {
            string type = DeviceType;
            if (type == "USB")
            {
                USBConnectAndSendCmd("Default", "&DEFAULT,n\r\n", null, false);
            }
            else if (type == "WIFI")
            {
                SocketConnectAndSendCmd("W", "Default", "&DEFAULT,n\r\n", null, false);
            }
            else if (type == "RS232")
            {
                SerialPortConnect("Default", "&DEFAULT,n\r\n", null, false);
            }
            else if (type == "Ethernet")
            {
                SocketConnectAndSendCmd("E", "Default", "&DEFAULT,n\r\n", null, false);
            }
        }

        /// <summary>
        /// Writes the system settings through ExecuteDeviceAction, using the "SetSys" action key
        /// with null command strings. Only the USB branch disables the buttons.
        /// </summary>
        private void SetSysBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteDeviceAction(L("ActionWriteSystemSettings", "写入系统设置"), () =>
            {
                string type = DeviceType;
                if (type == "USB")
                {
                    EnableOrDisableBtn(false);
                    USBConnectAndSendCmd("SetSys", null, null, false);
                }
                else if (type == "WIFI")
                {
                    SocketConnectAndSendCmd("W", "SetSys", null, null, false);
                }
                else if (type == "RS232")
                {
                    SerialPortConnect("SetSys", null, null, false);
                }
                else if (type == "Ethernet")
                {
                    SocketConnectAndSendCmd("E", "SetSys", null, null, false);
                }
            });
        }

        /// <summary>
        /// Reads the system settings with two SY GET commands on the current transport. No branch
        /// disables the buttons.
        /// </summary>
        private void ReadSysBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteReadAction(L("ActionReadSystemSettings", "读取系统设置"), () =>
            {
                string type = DeviceType;
                if (type == "USB")
                {
                    USBConnectAndSendCmd("SYS", "&GET,SY,U,s\r\n", "&GET,SY,U,d\r\n", false);
                }
                else if (type == "WIFI")
                {
                    SocketConnectAndSendCmd("W", "SYS", "&GET,SY,W,s\r\n", "&GET,SY,W,d\r\n", false);
                }
                else if (type == "RS232")
                {
                    SerialPortConnect("SYS", "&GET,SY,R,s\r\n", "&GET,SY,R,d\r\n", false);
                }
                else if (type == "Ethernet")
                {
                    SocketConnectAndSendCmd("E", "SYS", "&GET,SY,E,s\r\n", "&GET,SY,E,d\r\n", false);
                }
            });
        }

        /// <summary>
        /// Same as DefalutGNBtn_Click except for the "y" argument in the DEFAULT command.
        /// </summary>
        private void DefaultSysBtn_Click(object sender, RoutedEventArgs e)
        {
            string type = DeviceType;
            if (type == "USB")
            {
                USBConnectAndSendCmd("Default", "&DEFAULT,y\r\n", null, false);
            }
            else if (type == "WIFI")
            {
                SocketConnectAndSendCmd("W", "Default", "&DEFAULT,y\r\n", null, false);
            }
            else if (type == "RS232")
            {
                SerialPortConnect("Default", "&DEFAULT,y\r\n", null, false);
            }
            else if (type == "Ethernet")
            {
                SocketConnectAndSendCmd("E", "Default", "&DEFAULT,y\r\n", null, false);
            }
        }

        /// <summary>
        /// Reads the sensor settings with two SR GET commands on the current transport.
        /// </summary>
        private void ReadSensorBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteReadAction(L("ActionReadSensorSettings", "读取感测器设置"), () =>
            {
                string type = DeviceType;
                if (type == "USB")
                {
                    EnableOrDisableBtn(false);
                    USBConnectAndSendCmd("SENSOR", "&GET,SR,U,s\r\n", "&GET,SR,U,d\r\n", false);
                    // The buttons are enabled again as soon as USBConnectAndSendCmd returns. This
                    // is the only handler here that re-enables them itself.
                    EnableOrDisableBtn(true);
                }
                else if (type == "WIFI")
                {
                    SocketConnectAndSendCmd("W", "SENSOR", "&GET,SR,W,s\r\n", "&GET,SR,W,d\r\n", false);
                }
                else if (type == "RS232")
                {
                    SerialPortConnect("SENSOR", "&GET,SR,R,s\r\n", "&GET,SR,R,d\r\n", false);
                }
                else if (type == "Ethernet")
                {
                    SocketConnectAndSendCmd("E", "SENSOR", "&GET,SR,E,s\r\n", "&GET,SR,E,d\r\n", false);
                }
            });
        }

        /// <summary>
        /// Reads the sensor ADC values with a single TEST READ command for the transport's channel
        /// letter and no second command.
        /// </summary>
        private void ReadSensorADCBtn_Click(object sender, RoutedEventArgs e)
        {
            ExecuteReadAction(L("ActionReadSensorAdc", "读取感测器ADC"), () =>
            {
                string type = DeviceType;
                if (type == "USB")
                {
                    EnableOrDisableBtn(false);
                    USBConnectAndSendCmd("SensorADC", "&TEST,READ,U,SENSOR\r\n", null, false);
                }
                else if (type == "WIFI")
                {
                    SocketConnectAndSendCmd("W", "SensorADC", "&TEST,READ,W,SENSOR\r\n", null, false);
                }
                else if (type == "RS232")
                {
                    SerialPortConnect("SensorADC", "&TEST,READ,R,SENSOR\r\n", null, false);
                }
                else if (type == "Ethernet")
                {
                    SocketConnectAndSendCmd("E", "SensorADC", "&TEST,READ,E,SENSOR\r\n", null, false);
                }
            });
        }
    }
}
