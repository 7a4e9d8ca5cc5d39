/*
 * Handles the change, focus and selection events of the printer settings window's sensor, RFM,
 * RFID, network and emulation controls, and converts between printer values and combo-box
 * positions. The change handlers only raise the matching static flags on Config, so the set of
 * edited settings builds up until something resets it, such as clearSensorFlag for the sensor
 * group. The set/get pairs for emulation type, keyboard country and code page are reverse mappings
 * between firmware numbers and list positions. The code page pair and CharBitCom_Selected depend
 * on CharBitCom's selection, because that picks which code page list the positions refer to. Other
 * handlers keep the RFID write and read controls consistent by enabling, clearing, padding or
 * limiting them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using InTheHand;
using InTheHand.Net;
using InTheHand.Net.Sockets;

using System.Net.NetworkInformation;

using PirnterUtility.Tool;
using System.Timers;

namespace PirnterUtility
{
	/// <summary>
	/// MainWindow.xaml 的互動邏輯
	/// </summary>
	public partial class MainWindow : Window
	{
        /// <summary>
        /// 感應器設定下拉選單觸發函數
        /// </summary>
        private void SensorCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {                     
            // The cast needs this handler to be attached only to ComboBoxes, and the switch tells
            // them apart by their XAML Name.
            ComboBox cmb = (ComboBox)sender;

            switch (cmb.Name)
            {
                // Choosing the automatic-level item (index 0) shows the reference sensor level
                // controls, and any other item collapses them.
                case "AutoRefLevelCom":
                    Config.isAutoRefLevelChanged = true;
                    if (AutoRefLevelCom.SelectedIndex == 0)
                    {
                        SetRefSensorLevelVisibility(Visibility.Visible);
                    }
                    else
                    {
                        SetRefSensorLevelVisibility(Visibility.Collapsed);
                    }
                    break;

                case "AutoSeeLevelCom":
                    Config.isAutoSeeLevelChanged = true;
                    if (AutoSeeLevelCom.SelectedIndex == 0)
                    {
                        SetSeeSensorLevelVisibility(Visibility.Visible);
                    }
                    else
                    {
                        SetSeeSensorLevelVisibility(Visibility.Collapsed);
                    }
                    break;

                case "ManRefEmitLevelCom":
                    Config.isManRefEmitLevelChanged = true;
                    break;

                case "ManSeeEmitLevelCom":
                    Config.isManSeeEmitLevelChanged = true;
                    break;

                case "ManRefReadLevelCom":
                    Config.isManRefReadLevelChanged = true;
                    break;

                case "ManSeeReadLevelCom":
                    Config.isManSeeReadLevelChanged = true;
                    break;

                case "RibbonSilverTailCom":
                    Config.isRibbonSilverTailChanged = true;
                    break;

                default:
                    break;
            }
            // Both auto-level combos' margins are recalculated on every call, whichever combo
            // raised the event. Each starts at the 0 default and gets a left indent only when it
            // is not on index 0.
            AutoSeeLevelCom.Margin = new Thickness(0, 5, 0, 5);            
            AutoRefLevelCom.Margin = new Thickness(0, 5, 0, 5);
            // Language index 2 uses an 11-unit left indent and all other languages use 54.
            // Example: with language 0 and AutoSeeLevelCom on index 1, its margin becomes (54, 5,
            // 0, 5).
            if (language.SelectedIndex != 2)
            {
                if (AutoSeeLevelCom.SelectedIndex != 0) 
                {
                    AutoSeeLevelCom.Margin = new Thickness(54, 5, 0, 5);
                }

                if (AutoRefLevelCom.SelectedIndex != 0)
                {
                    AutoRefLevelCom.Margin = new Thickness(54, 5, 0, 5);
                }
            }
            else
            {
                if(AutoSeeLevelCom.SelectedIndex != 0)
                {
                    AutoSeeLevelCom.Margin = new Thickness(11, 5, 0, 5);
                }

                if(AutoRefLevelCom.SelectedIndex != 0)
                {
                    AutoRefLevelCom.Margin = new Thickness(11, 5, 0, 5);
                }
            }

        }

        /// <summary>
        /// 清除下拉選單旗標
        /// </summary>
        private void clearSensorFlag()
        {
            // Resets only the seven sensor-group flags; the RFM and RFID flags set by the handlers
            // below are left as they are.
            Config.isAutoRefLevelChanged = false;
            Config.isAutoSeeLevelChanged = false;
            Config.isManRefEmitLevelChanged = false;
            Config.isManSeeEmitLevelChanged = false;
            Config.isManRefReadLevelChanged = false;
            Config.isManSeeReadLevelChanged = false;
            Config.isRibbonSilverTailChanged = false;
        }
        /// <summary>
        /// RFM文字方塊txtbox改變觸發函數
        /// </summary>
        private void RFMTextbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // WPF raises TextChanged whenever Text changes, including assignments from code, so
            // filling these boxes from code also sets the flags.
            TextBox txt = (TextBox)sender;
            switch (txt.Name)
            {
                case "ModuleTypeTxt":
                    Config.isModuleTypeTxtChanged = true;
                    break;
                case "ModuleProtocolTxt":
                    Config.isModuleProtocolTxtChanged = true;
                    break;
                case "ModuleVersionTxt":
                    Config.isModuleVersionTxtChanged = true;
                    break;
                case "ModuleNumberTxt":
                    Config.isModuleNumberTxtChanged = true;
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// RFM下拉選單comobox改變觸發函數
        /// </summary>
        private void RFMCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the two named RFM combos set a flag; any other sender falls through to default
            // and changes nothing.
            ComboBox cmb = (ComboBox)sender;
            switch (cmb.Name)
            {
                case "RFOutputPowerCom":
                    Config.isRFOutputPowerComChanged = true;
                    break;
                case "RFRegulationsCom":
                    Config.isRFRegulationsComChanged = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// RFID文字方塊txtbox改變觸發函數
        /// </summary>
        private void RFIDTextbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each RFID text box raises its own flag, which stays true until other code resets it.
            TextBox txt = (TextBox)sender;
            switch (txt.Name)
            {
                case "PositionTagTxt":
                    Config.isPositionTagChanged = true;
                    break;
                case "LengthOfVoidPrintoutTxt":
                    Config.isLengthOfVoidPrintoutChanged = true;
                    break;
                case "NumOfValidLabelTxt":
                    Config.isNumOfValidLabelChanged = true;
                    break;
                case "NumOfVoidLabelTxt":
                    Config.isNumOfVoidLabelChanged = true;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// RFID下拉選單comobox改變觸發函數
        /// </summary>
        private void RFIDCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Maps each RFID combo's Name to its change flag, and an unmatched name is ignored.
            ComboBox cmb = (ComboBox)sender;
            switch (cmb.Name)
            {
                case "TagTypeCom":
                    Config.isTagTypeComChanged = true;
                    break;
                case "AdaptiveAntennaCom":
                    Config.isAdaptiveAntennaComChanged = true;
                    break;
                case "WriteRetriesCom":
                    Config.isWriteRetriesComChanged = true;
                    break;
                case "TryEncodingLabelsCom":
                    Config.isTryEncodingLabelsComChanged = true;
                    break;
                case "VoidPrintSpeedCom":
                    Config.isVoidPrintSpeedComChanged = true;
                    break;
                case "ErrorHandlingCom":
                    Config.isErrorHandlingComChanged = true;
                    break;
                case "ReadWriteAfterCutCom":
                    Config.isReadWriteAfterCutComChanged = true;
                    break;
                case "ShiftRWPositionCom":
                    Config.isShiftRWPositionComChanged = true;
                    break;
                default:
                    break;
            }
        }

		/// <summary>
		/// IP 各段去除前導零
		/// </summary>
		private String ChkIPSubZero(String IPStr)
		{
			string[] Ts = IPStr.Split('.');

			for (int i = 0; i < Ts.Length; i++)
			{
				// A part that is not a whole number makes Convert.ToInt32 throw here.
				Ts[i] = Convert.ToInt32(Ts[i]).ToString();
			}

			// The result is rebuilt from exactly the first four parts, so the input needs at least
			// four of them and any parts after the fourth are dropped.
			IPStr = Ts[0] + "." + Ts[1] + "." + Ts[2] + "." + Ts[3];

			return IPStr;
		}

		/// <summary>
		/// IP 各段去除前導零(PrinterIP)
		/// </summary>
		private void IPSubZero_LostFocus(object sender, RoutedEventArgs e)
		{
			// Every non-empty address box on the page is normalised, whichever box lost focus.
			// Empty boxes are skipped so that they stay empty.
			if (APTxt.Text != "")
			{
				APTxt.Text = ChkIPSubZero(APTxt.Text);
			}

			if (IPTxt.Text != "")
			{
				IPTxt.Text = ChkIPSubZero(IPTxt.Text);
			}

			if (GatewayTxt.Text != "")
			{
				GatewayTxt.Text = ChkIPSubZero(GatewayTxt.Text);
			}

			if (MaskTxt.Text != "")
			{
				MaskTxt.Text = ChkIPSubZero(MaskTxt.Text);
			}

			if (FirewallIPTxt.Text != "")
			{
				FirewallIPTxt.Text = ChkIPSubZero(FirewallIPTxt.Text);
			}

			//print server
			if (NetIPTxt.Text != "")
			{
				NetIPTxt.Text = ChkIPSubZero(NetIPTxt.Text);
			}

			if (NetGatewayTxt.Text != "")
			{
				NetGatewayTxt.Text = ChkIPSubZero(NetGatewayTxt.Text);
			}

			if (NetMaskTxt.Text != "")
			{
				NetMaskTxt.Text = ChkIPSubZero(NetMaskTxt.Text);
			}
		}
		
        /// <summary>
        /// 設定Lable單位類型為公制或英制
        /// </summary>
        private void setLableUnitType(String type)
		{
            // Each label is its localised resource text followed by the unit in brackets, for
            // example the ShiftX text plus "(mm)" when type is "mm". FindResource throws if a key
            // is missing from the merged dictionaries.
            ShiftXLab.Content = (this.FindResource("ShiftX") as String) + "(" + type + ")";
            ShiftYLab.Content = (this.FindResource("ShiftY") as String) + "(" + type + ")";
            LabelWidthLab.Content = (this.FindResource("LabelWidth") as String) + "(" + type + ")";
            LabelHeightLab.Content = (this.FindResource("LabelHeight") as String) + "(" + type + ")";
            LayoutHeightLab.Content = (this.FindResource("LayoutHeight") as String) + "(" + type + ")";
            GapDistanceLab.Content = (this.FindResource("GapDistance") as String) + "(" + type + ")";
            GapOffsetLab.Content = (this.FindResource("GapOffset") as String) + "(" + type + ")";
            BLineThicknessLab.Content = (this.FindResource("BLineThickness") as String) + "(" + type + ")";
            BLineFeedLenLab.Content = (this.FindResource("BLineFeedLen") as String) + "(" + type + ")";
            ContinueOffsetLab.Content = (this.FindResource("ContinueOffset") as String) + "(" + type + ")";
            ReferenceXLab.Content = (this.FindResource("ReferenceX") as String) + "(" + type + ")";
            ReferenceYLab.Content = (this.FindResource("ReferenceY") as String) + "(" + type + ")";
            FeedOffsetLab.Content = (this.FindResource("FeedOffset") as String) + "(" + type + ")";
            PositionTagLab.Content = (this.FindResource("Read/WritePositionOfTheTag(FromTheLabelTop)") as String) + "(" + type + ")";
            LengthOfVoidPrintoutLab.Content = (this.FindResource("LengthOfVoidPrintout") as String) + "(" + type + ")";

            ReserveBlankLenLab.Content = (this.FindResource("ReserveBlankLen") as String) + "(" + type + ")";

        }

		/// <summary>
		/// 網路設定 IP 設定方式。
		/// </summary>
		private void NetIPModeCome_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			//IP。
			if (NetIPModeCome.SelectedIndex == 0)
			{
				//輸入 IP 設定。
				NetIPTxt.Visibility = Visibility.Visible;
				//輸入 Gateway 設定。
				NetGatewayTxt.Visibility = Visibility.Visible;
				//輸入 IP Mask 設定。
				NetMaskTxt.Visibility = Visibility.Visible;

				//IP 標籤說明。
				NetIPLabel.Visibility = Visibility.Visible;
				//Gateway 標籤說明。
				NetGatewayLabel.Visibility = Visibility.Visible;
				//IP Mask 標籤說明。
				NetMaskLabel.Visibility = Visibility.Visible;

				//註冊開啟印表機網頁按鈕的顯示位置。
				openPrinterWebBtn.Margin = new System.Windows.Thickness(0, 4, 0, 5);
			}
			else
			{
				//輸入 IP 設定。
				NetIPTxt.Visibility = Visibility.Hidden;
				//輸入 Gateway 設定。
				NetGatewayTxt.Visibility = Visibility.Hidden;
				//輸入 IP Mask 設定。
				NetMaskTxt.Visibility = Visibility.Hidden;

				//IP 標籤說明。
				NetIPLabel.Visibility = Visibility.Hidden;
				//Gateway 標籤說明。
				NetGatewayLabel.Visibility = Visibility.Hidden;
				//IP Mask 標籤說明。
				NetMaskLabel.Visibility = Visibility.Hidden;

				//註冊開啟印表機網頁按鈕的顯示位置。
				openPrinterWebBtn.Margin = new System.Windows.Thickness(14, 70, 0, -3);
			}
		}

		/// <summary>
		/// 網路設定資料是否為空值。
		/// </summary>
		private bool CheckNetSettingTextBoxEmpty()
		{
			// Returns true as soon as any checked field is empty. The break leaves only the loop
			// it is in, so the right panel is still scanned when the left one already found a
			// blank, but the result stays true.
			bool isEmpty = false;
			//左方網路設定。
			foreach (UIElement ele in EthernetPanelLeft.Children)
			{
				// Children are matched by their runtime type name, so any control whose type name
				// contains "TextBox" is checked and all other children are skipped.
				if (ele.GetType().ToString().Contains("TextBox") && ((TextBox)ele).Text == "")
				{
					isEmpty = true;
					break;
				}
			}
			//右方網路設定。
			foreach (UIElement ele in EthernetPanelRight.Children)
			{
				// On the right, address boxes sit inside Border elements, so only a Border whose
				// Child type name contains "IPAddrBox" is checked. The cast to TextBox requires
				// that type to derive from TextBox.
				if (ele.GetType().ToString().Contains("Border"))
				{
					Border bd = (Border)ele;

					if (bd.Child.GetType().ToString().Contains("IPAddrBox") && ((TextBox)bd.Child).Text == "")
					{
						isEmpty = true;
						break;
					}
				}
			}

			// Example: if every left text box is filled but one right IPAddrBox is blank, the
			// result is true.
			return isEmpty;
		}

		/// <summary>
		/// 開啟新視窗時，初始化視窗所有功能
		/// </summary>
		/// <param name="window"></param>
		void widowInitial(Window window)
		{
			//設定視窗出現的位置
			window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			//設定視窗的父視窗
			window.Owner = this;

			//concat the resource file location
			ResourceDictionary dict = Application.LoadComponent(new Uri("Language\\" + Resourecs + ".xaml ", UriKind.Relative)) as ResourceDictionary;

			// Removes entries by repeatedly deleting index 1, len minus one times, so only the
			// first merged dictionary survives. Example: 3 entries lead to 2 removals, leaving 1,
			// and the Add below makes 2. With 0 entries nothing is removed.
			int len = window.Resources.MergedDictionaries.Count;
			if (len > 0)
			{
				for (int j = 1; j < len; j++)
				{
					window.Resources.MergedDictionaries.RemoveAt(1);
				}
			}

			// The language dictionary is added last so that its keys take precedence over the kept
			// first dictionary. ShowDialog then blocks until the child window closes.
			window.Resources.MergedDictionaries.Add(dict);
			//開啟新視窗
			window.ShowDialog();
		}

        /// <summary>
        /// Rebinds the code page list to the 8-bit (index 0) or 7-bit (index 1) set. Any other
        /// index keeps the current ItemsSource.
        /// </summary>
        private void CharBitCom_Selected(object sender, RoutedEventArgs e)
        {
            switch(CharBitCom.SelectedIndex)
            {
                case 0:
                    CodePageCom.ItemsSource = ListItems.get8BitsList().Values;
                    break;
                case 1:
                    CodePageCom.ItemsSource = ListItems.get7BitsList().Values;
                    break;
            }
            // After the rebind there may be no selection, so the first code page is chosen.
            // getCodePage relies on a valid index.
            if(CodePageCom.SelectedIndex == -1)
            {
                CodePageCom.SelectedIndex = 0;
            }

        }

        private void AutoEmulateCom_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Turning automatic emulation on (index 0) enables the type combo and preselects index
            // 1, which getEmulationType maps to type 2. Turning it off disables the combo and
            // clears its selection.
            if(AutoEmulateCom.SelectedIndex == 0)
            {
                EmulationTypeCom.IsEnabled = true;
                EmulationTypeCom.SelectedIndex = 1;
            }
            else
            {
                EmulationTypeCom.IsEnabled = false;
                EmulationTypeCom.SelectedIndex = -1;//NONE           
            }
        }

        /// <summary>
        /// Order matters here. The firmware number is first translated into the utility numbering,
        /// then looked up among the keys of the list chosen by CharBitCom. The list must match what
        /// CharBitCom_Selected bound to CodePageCom.
        /// </summary>
        private void setCodePage(int code)
        {
            code = ConvertFirmwareCodePageToUtilityCodePage(code);
            var list = new System.Collections.Generic.Dictionary<int, string>();
            int charbit = CharBitCom.SelectedIndex;
            // With no CharBitCom selection the list stays empty, so the loop finds nothing and
            // CodePageCom keeps its current selection.
            switch (charbit)
            {
                case 0:
                    list = ListItems.get8BitsList();
                    break;
                case 1:
                    list = ListItems.get7BitsList();
                    break;
                default:
                    break;
            }
            // A key's position in the list is used as the combo index. Example: firmware 127
            // becomes 401, and if 401 is the fourth key, CodePageCom.SelectedIndex becomes 3. A
            // code that is not in the list leaves the selection unchanged.
            for (int i = 0; i < list.Keys.Count; i++)
            {
                charbit = list.Keys.ElementAt(i);
                if (charbit.Equals(code))
                {
                    CodePageCom.SelectedIndex = i;
                    break;
                }
            }
        }

        private void setEmulationType(int type)
        {
            // When automatic emulation is off, the printer's type is ignored and the combo stays
            // cleared.
            if(AutoEmulateCom.SelectedIndex == 0)
            {
                // Types 1, 2, 4, 64 and 1024 each have their own entry. All the other listed types
                // share entry 5, and unknown values leave the selection as it is.
                switch(type)
                {
                    case 1:
                        EmulationTypeCom.SelectedIndex = 0;
                        break;
                    case 2:
                        EmulationTypeCom.SelectedIndex = 1;
                        break;
                    case 4:
                        EmulationTypeCom.SelectedIndex = 2;
                        break;
                    case 64:
                        EmulationTypeCom.SelectedIndex = 3;
                        break;
                    case 1024:
                        EmulationTypeCom.SelectedIndex = 4;
                        break;
                    // These types collapse onto one entry, so loading any of them and reading it
                    // back through getEmulationType returns 8192. Example: 16 becomes index 5,
                    // which becomes 8192.
                    case 8:
                    case 16:
                    case 32:
                    case 128:
                    case 256:
                    case 512:
                    case 2048:
                    case 4096:
                    case 8192:
                        EmulationTypeCom.SelectedIndex = 5;
                        break;
                    default:
                        break;
                }
            }
        }

        private void setKBDCountry(int countryCode)
        {
            // Reverse of getKBDCountry: each listed country code picks one of 22 positions, from 0
            // to 21. An unlisted code leaves KBDLanCom's selection unchanged.
            switch (countryCode)
            {
                case 1:
                    KBDLanCom.SelectedIndex = 0;
                    break;
                case 2:
                    KBDLanCom.SelectedIndex = 1;
                    break;
                case 3:
                    KBDLanCom.SelectedIndex = 2;
                    break;
                case 31:
                    KBDLanCom.SelectedIndex = 3;
                    break;
                case 32:
                    KBDLanCom.SelectedIndex = 4;
                    break;
                case 33:
                    KBDLanCom.SelectedIndex = 5;
                    break;
                case 34:
                    KBDLanCom.SelectedIndex = 6;
                    break;
                case 36:
                    KBDLanCom.SelectedIndex = 7;
                    break;
                case 38:
                    KBDLanCom.SelectedIndex = 8;
                    break;
                case 39:
                    KBDLanCom.SelectedIndex = 9;
                    break;
                case 41:
                    KBDLanCom.SelectedIndex = 10;
                    break;
                case 42:
                    KBDLanCom.SelectedIndex = 11;
                    break;
                case 44:
                    KBDLanCom.SelectedIndex = 12;
                    break;
                case 45:
                    KBDLanCom.SelectedIndex = 13;
                    break;
                case 46:
                    KBDLanCom.SelectedIndex = 14;
                    break;
                case 47:
                    KBDLanCom.SelectedIndex = 15;
                    break;
                case 48:
                    KBDLanCom.SelectedIndex = 16;
                    break;
                case 49:
                    KBDLanCom.SelectedIndex = 17;
                    break;
                case 55:
                    KBDLanCom.SelectedIndex = 18;
                    break;
                case 61:
                    KBDLanCom.SelectedIndex = 19;
                    break;
                case 351:
                    KBDLanCom.SelectedIndex = 20;
                    break;
                case 358:
                    KBDLanCom.SelectedIndex = 21;
                    break;
                default:
                    break;
            }
        }

        private int getEmulationType()
        {
            // Returns 0 when automatic emulation is off or no known entry is selected. Otherwise
            // it returns the type number for the selected entry.
            int type = 0;
            if(AutoEmulateCom.SelectedIndex == 0)
            {
                // These cases mirror setEmulationType, except that index 5 always yields 8192.
                switch(EmulationTypeCom.SelectedIndex)
                {
                    case 0:
                        type = 1;
                        break;
                    case 1:
                        type = 2;
                        break;
                    case 2:
                        type = 4;
                        break;
                    case 3:
                        type = 64;
                        break;
                    case 4:
                        type = 1024;
                        break;
                    case 5:
                        type = 8192;
                        break;
                    default:
                        break;
                }
            }

            return type;
        }

        private int getKBDCountry()
        {
            // KBD stays 0 when KBDLanCom has no selection (-1) or an index outside 0–21.
            int KBD = 0;
            // Example: index 19 returns 61, and setKBDCountry(61) selects index 19 again.
            switch(KBDLanCom.SelectedIndex)
            {
                case 0:
                    KBD = 1;
                    break;
                case 1:
                    KBD = 2;
                    break;
                case 2:
                    KBD = 3;
                    break;
                case 3:
                    KBD = 31;
                    break;
                case 4:
                    KBD = 32;
                    break;
                case 5:
                    KBD = 33;
                    break;
                case 6:
                    KBD = 34;
                    break;
                case 7:
                    KBD = 36;
                    break;
                case 8:
                    KBD = 38;
                    break;
                case 9:
                    KBD = 39;
                    break;
                case 10:
                    KBD = 41;
                    break;
                case 11:
                    KBD = 42;
                    break;
                case 12:
                    KBD = 44;
                    break;
                case 13:
                    KBD = 45;
                    break;
                case 14:
                    KBD = 46;
                    break;
                case 15:
                    KBD = 47;
                    break;
                case 16:
                    KBD = 48;
                    break;
                case 17:
                    KBD = 49;
                    break;
                case 18:
                    KBD = 55;
                    break;
                case 19:
                    KBD = 61;
                    break;
                case 20:
                    KBD = 351;
                    break;
                case 21:
                    KBD = 358;
                    break;
                default:
                    break;            
            }
            
            return KBD;

        }

        private int getCodePage()
        {
            int codepage = 0;
            // The list must be the same one CharBitCom_Selected bound, so that the combo position
            // matches the key position.
            var list = new System.Collections.Generic.Dictionary<int, string>();
            switch(CharBitCom.SelectedIndex)
            {
                case 0:
                    list = ListItems.get8BitsList();
                    break;
                case 1:
                    list = ListItems.get7BitsList();
                    break;            
                default:break; 
            }

            // Takes the key at CodePageCom's position. This needs a selection within the list's
            // range, which CharBitCom_Selected supplies by defaulting to 0.
            codepage = list.Keys.ElementAt(CodePageCom.SelectedIndex);
            // Keys are stored in the utility numbering and converted back before being returned.
            // Example: a selected key of 402 returns firmware code 128.
            return ConvertUtilityCodePageToFirmwareCodePage(codepage);
        }

        private int ConvertFirmwareCodePageToUtilityCodePage(int code)
        {
            // Firmware codes 126–129 map to utility codes 400–403 in order, and every other code
            // passes through unchanged. ConvertUtilityCodePageToFirmwareCodePage is the exact
            // reverse.
            switch (code)
            {
                case 126:
                    return 400;
                case 127:
                    return 401;
                case 128:
                    return 402;
                case 129:
                    return 403;
                default:
                    return code;
            }
        }
        private int ConvertUtilityCodePageToFirmwareCodePage(int code)
        {
            // Reverse of ConvertFirmwareCodePageToUtilityCodePage: 400–403 go back to 126–129, and
            // any other value is returned as it is.
            switch (code)
            {
                case 400:
                    return 126;
                case 401:
                    return 127;
                case 402:
                    return 128;
                case 403:
                    return 129;
                default:
                    return code;
            }
        }

        /// <summary>
        /// disk selection change function
        /// </summary>
        private void DiskCom_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the index is stored. diskSelection is -1 when the combo has no selection.
            diskSelection = DiskCom.SelectedIndex;
        }

        /// <summary>
        /// starting block text changed function
        /// </summary>
        private void StartingBlockTxt_TextChanged(object sender, TextChangedEventArgs e)
        {
            int input;
            // For memory bank index 0, a whole-number starting block below 2 is replaced with "2",
            // so "0" or "-5" both become "2". Text that is empty or not a whole number is left
            // alone. Setting Text raises this event again, which then sees 2 and stops.
            if (StartingBlockTxt.Text != "" &&  Int32.TryParse(StartingBlockTxt.Text, out input) && WriteDataMemoryBankGen2Com.SelectedIndex == 0 && Convert.ToInt32(StartingBlockTxt.Text) < 2)
                StartingBlockTxt.Text = "2";
        }

        /// <summary>
        /// write data checkbox checked function
        /// </summary>
        private void WriteDataCheckbox_Checked(object sender, RoutedEventArgs e)
        {
            // The protocol control option is available only while write data is checked and memory
            // bank index 0 is selected. Every other combination disables it without changing its
            // checked state.
            if (WriteDataCheckbox.IsChecked.Value && WriteDataMemoryBankGen2Com.SelectedIndex == 0)
            {
                WriteProtocolCtrlCheckbox.IsEnabled = true;
                WriteProtocolCtrlTextblock.IsEnabled = true;
            }
            else
            {
                WriteProtocolCtrlCheckbox.IsEnabled = false;
                WriteProtocolCtrlTextblock.IsEnabled = false;
            }
        }

        /// <summary>
        /// Write data memory bank selection change function
        /// </summary>
        private void WriteDataMemoryBankGen2Com_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Bank index 1 turns protocol control off and unchecks it, so a hidden checked state
            // cannot carry over.
            if (WriteDataMemoryBankGen2Com.SelectedIndex == 1)
            {
                WriteProtocolCtrlCheckbox.IsChecked = false;
                WriteProtocolCtrlCheckbox.IsEnabled = false;
                WriteProtocolCtrlTextblock.IsEnabled = false;
            }
            else if (WriteDataMemoryBankGen2Com.SelectedIndex == 0)
            {
                int input;
                // The starting block minimum of 2 is enforced only when InitialNoEvents is false.
                // Selections made while that flag is set leave the box's value as it is.
                if (!InitialNoEvents)
                {
                    if (StartingBlockTxt.Text != "" && Int32.TryParse(StartingBlockTxt.Text, out input) && Convert.ToInt32(StartingBlockTxt.Text) < 2)
                        StartingBlockTxt.Text = "2";
                }
                // Protocol control is enabled again for bank 0 only if write data is checked. This
                // matches WriteDataCheckbox_Checked. Banks other than 0 and 1 change nothing here.
                if (WriteDataCheckbox.IsChecked == true)
                {
                    WriteProtocolCtrlCheckbox.IsEnabled = true;
                    WriteProtocolCtrlTextblock.IsEnabled = true;
                }
            }
        }
        /// <summary>
        /// pad a non-empty password to 8 hex digits with leading zeros.
        /// </summary>
        private String RFIDPasswordAddZero(String Password)
        {
            // Empty text stays empty. Example: "1A" becomes "0000001A". Text longer than 8
            // characters is returned unchanged because PadLeft never shortens a string.
            if (Password != "")
            {
                if (Password.Length != 8)
                {
                    Password = Password.PadLeft(8, '0');
                }
            }
            return Password;
        }

        /// <summary>
        /// password lost focus add zero function
        /// </summary>
        private void AddZero_LostFocus(object sender, RoutedEventArgs e)
        {
            // The sender must be a TextBox. Its Name then decides between write-data padding and
            // password padding.
            TextBox tb = (TextBox)sender;
            if (tb.Text != "")
            {
                /* check input data is hex data*/
                String hex = tb.Text;
                // Accepts only 0–9 and A–F in either case. At the first other character the
                // message is shown, the box is cleared, and the method returns before any padding.
                for (int i = 0; i < hex.Length; i++)
                {
                    if ((hex[i] < '0' || hex[i] > '9') && (char.ToUpper(hex[i]) != 'A' && char.ToUpper(hex[i]) != 'B' && char.ToUpper(hex[i]) != 'C' && char.ToUpper(hex[i]) != 'D' && char.ToUpper(hex[i]) != 'E' && char.ToUpper(hex[i]) != 'F'))
                    {
                        MessageBox.Show(this.FindResource("HexFormat") as string);
                        tb.Text = "";
                        return;
                    }
                }

                //if write data
                switch (tb.Name)
                {
                    case "WriteDataTxt":
                    case "WriteDataGJBTxt":
                        // Write data is left-padded with zeros to the next multiple of 4
                        // characters. Example: a length of 5 gives (5/4+1)*4 = 8, so three zeros
                        // are added. A length that is already a multiple of 4 is kept.
                        if (tb.Text.Length % 4 != 0)
                        {
                            int digit = 0;
                            digit = (tb.Text.Length / 4 + 1) * 4;
                            tb.Text = tb.Text.PadLeft(digit, '0');
                        }
                        break;
                    default:
                        // Every box other than the two write-data boxes is treated as an 8-digit
                        // password.
                        tb.Text = RFIDPasswordAddZero(tb.Text);
                        break;
                }

            }
        }
        /// <summary>
        /// read data memory bank GJB selection change function
        /// </summary>
        private void ReadDataMemoryBankGJBCom_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // Bank index 0 clears and disables the password box. The null check means nothing is
            // changed when the field is not yet set.
            if (ReadDataMemoryBankGJBCom.SelectedIndex == 0)
            {
                if (ReadPwdGJBTxt != null)
                {
                    ReadPwdGJBTxt.Text = "";
                    ReadPwdGJBTxt.IsEnabled = false;
                }
            }
            else if (ReadDataMemoryBankGJBCom.SelectedIndex == 1 || ReadDataMemoryBankGJBCom.SelectedIndex == 2 || ReadDataMemoryBankGJBCom.SelectedIndex == 3 || ReadDataMemoryBankGJBCom.SelectedIndex == 4)
            {
                ReadPwdGJBTxt.IsEnabled = true;
                ReadPwdGJBTxt.Text = "00000000";
            }
        }
        /// <summary>
        /// status memory bank selection change function
        /// </summary>
        private void StatusMemoryBankCom_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Rebuilds the status choices for each memory bank. Clearing Items also drops
            // StatusCom's current selection, so a choice must be made again after the bank
            // changes.
            if (StatusMemoryBankCom.SelectedIndex == 0)
            {
                if (StatusCom != null)
                {
                    StatusCom.Items.Clear();
                    StatusCom.Items.Insert(0, (this.FindResource("ReadWrite") as string));
                    StatusCom.Items.Insert(1, (this.FindResource("ReadNotWrite") as string));
                }
            }
            else if (StatusMemoryBankCom.SelectedIndex == 1 || StatusMemoryBankCom.SelectedIndex == 2 || StatusMemoryBankCom.SelectedIndex == 3)
            {
                if (StatusCom != null)
                {
                    StatusCom.Items.Clear();
                    StatusCom.Items.Insert(0, (this.FindResource("ReadWrite") as string));
                    StatusCom.Items.Insert(1, (this.FindResource("ReadNotWrite") as string));
                    StatusCom.Items.Insert(2, (this.FindResource("NotReadWrite") as string));
                    StatusCom.Items.Insert(3, (this.FindResource("NotReadNotWrite") as string));
                }
            }
            else if (StatusMemoryBankCom.SelectedIndex == 4)
            {
                if (StatusCom != null)
                {
                    StatusCom.Items.Clear();
                    StatusCom.Items.Insert(0, (this.FindResource("NotReadWrite") as string));
                    StatusCom.Items.Insert(1, (this.FindResource("NotReadNotWrite") as string));
                }
            }
            else if (StatusMemoryBankCom.SelectedIndex == 5)
            {
                if (StatusCom != null)
                {
                    StatusCom.Items.Clear();
                    StatusCom.Items.Insert(0, (this.FindResource("ReadNotWrite") as string));
                    StatusCom.Items.Insert(1, (this.FindResource("NotReadNotWrite") as string));
                }
            }
        }
    }
}
