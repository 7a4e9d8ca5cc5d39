/*
 * Switches the window's UI language and theme, saves those choices and the saved UI layout as
 * registry strings, and applies the saved values at startup. A language change merges a XAML
 * resource dictionary into the window, re-lays out language-sensitive controls, swaps literal
 * result texts, and refreshes resource-based labels. A theme change replaces the theme dictionary
 * at application level. Saved visibility and expand states are strings of '1' and '0' in which
 * each character position maps to a tab, expander or control group. ReadUserPreference tries
 * HKEY_CURRENT_USER and then HKEY_LOCAL_MACHINE, copying a machine value into the user key, and
 * registry errors in these helpers are swallowed.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Globalization;
using PrinterUtility.Tool;
using System.Xml.Serialization;
using System.Windows.Media.Effects;
using System.Net.Cache;
using System.Net.NetworkInformation;
using System.Linq;
using System.Collections.Concurrent;
using System.Windows.Threading;
using System.Collections.Generic;

namespace PirnterUtility
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        #region //Event

        #region //language switch
        /// <summary>
        /// Maps the combo box index to a culture: 0 is zh-TW, 1 is zh-CN and 2 is en-US. For any
        /// other index the switch does nothing, so no dictionary is loaded, but the GPI labels are
        /// still refreshed and the previous Resourecs value is saved again.
        /// </summary>
        private void Language_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (language.SelectedIndex)
            {
                case 0:
                    // The dictionary is merged before any resource lookup below, so the GPI unit
                    // labels, the OK caption and the SNMP and HF headers read the newly chosen
                    // language.
                    LoadLanguage("zh-TW");
                    Resourecs = "zh-TW";
                    // setLableUnitType gets the current unitType only after the new dictionary is
                    // already in place.
                    setLableUnitType(unitType);
                    // The Chinese layout indents labels by 21 and value fields by 10. The en-US
                    // case uses 9 and 8.
                    ModuleVersionLab.Margin = new Thickness(21, 13, 0, 5);
                    ModuleNumberLab.Margin = new Thickness(21, 13, 0, 5);
                    RFIDRegulationsLab.Margin = new Thickness(21, 13, 0, 5);
                    ModuleVersionTxt.Margin = new Thickness(10, 10, 0, 7);
                    ModuleNumberTxt.Margin = new Thickness(10, 5, 0, 7);
                    RFRegulationsCom.Margin = new Thickness(10, 6, 0, 6);
                    // Each auto read-level combo box is moved only while its matching manual
                    // read-level label is not visible, so its position is left alone while that
                    // label shows.
                    if (ManSeeReadLevelLab.Visibility != Visibility.Visible)
                    {
                        AutoSeeLevelCom.Margin = new Thickness(54, 5, 0, 5);
                    }
                    if (ManRefReadLevelLab.Visibility != Visibility.Visible)
                    {
                        AutoRefLevelCom.Margin = new Thickness(54, 5, 0, 5);
                    }
                    RibbonSilverTailCom.Margin = new Thickness(0, 0, 0, 0);
                    ShiftRWPositionCom.Margin = new Thickness(-2.5, 5, 0, 5);
                    // The ReserveBlankLenTxt offset depends on the unit: "cm" gives a left margin
                    // of 4 and any other unitType gives 1. In en-US these become 15 and 11.
                    if (unitType == "cm")
                    {
                        ReserveBlankLenTxt.Margin = new Thickness(4, 5, 0, 7);
                    }
                    else
                    {
                        ReserveBlankLenTxt.Margin = new Thickness(1, 5, 0, 7);
                    }
                    // Both send buttons are 240 wide here and 180 in en-US. The command icon's
                    // left margin changes with them (35 here, 5 in en-US), while the file icon
                    // stays at 28 in all three languages.
                    SendCommandBtn.Width = 240;
                    CommandSendImg.Margin = new Thickness(35, 0, 5, 0);
                    SendFileBtn.Width = 240;
                    FileSendImg.Margin = new Thickness(28, 0, 5, 0);
                    OriginalEncodingCom.Margin = new Thickness(3, 15, 9, 10);
                    // Only a status that is exactly "Success" is translated; any other text
                    // written by an operation stays in its earlier language. Switching between
                    // zh-TW and zh-CN leaves "成功" unchanged because both use it.
                    if (WriteDataUnlockResultTxt.Text == "Success")
                    {
                        WriteDataUnlockResultTxt.Text = "成功";
                    }
                    if (WriteDataResultTxt.Text == "Success")
                    {
                        WriteDataResultTxt.Text = "成功";
                    }
                    if (WriteDataLockResultTxt.Text == "Success")
                    {
                        WriteDataLockResultTxt.Text = "成功";
                    }
                    if (ReadDataResultGen2Txt.Text == "Success")
                    {
                        ReadDataResultGen2Txt.Text = "成功";
                    }
                    if (AccessPwdUnlockResultTxt.Text == "Success")
                    {
                        AccessPwdUnlockResultTxt.Text = "成功";
                    }
                    if (WriteAccessPwdResultTxt.Text == "Success")
                    {
                        WriteAccessPwdResultTxt.Text = "成功";
                    }
                    if (AccessPwdLockResultTxt.Text == "Success")
                    {
                        AccessPwdLockResultTxt.Text = "成功";
                    }
                    if (ReadAccessPwdResultTxt.Text == "Success")
                    {
                        ReadAccessPwdResultTxt.Text = "成功";
                    }
                    if (KillUnlockResultTxt.Text == "Success")
                    {
                        KillUnlockResultTxt.Text = "成功";
                    }
                    if (WriteKillPwdResultTxt.Text == "Success")
                    {
                        WriteKillPwdResultTxt.Text = "成功";
                    }
                    if (KillLockResultTxt.Text == "Success")
                    {
                        KillLockResultTxt.Text = "成功";
                    }
                    if (ReadKillPwdResultTxt.Text == "Success")
                    {
                        ReadKillPwdResultTxt.Text = "成功";
                    }
                    if (RemoveTagResultTxt.Text == "Success")
                    {
                        RemoveTagResultTxt.Text = "成功";
                    }
                    break;
                // Uses the same layout values and status translation as zh-TW. The two cases
                // differ only in the dictionary loaded and the Resourecs value.
                case 1:
                    LoadLanguage("zh-CN");
                    Resourecs = "zh-CN";
                    setLableUnitType(unitType);
                    ModuleVersionLab.Margin = new Thickness(21, 13, 0, 5);
                    ModuleNumberLab.Margin = new Thickness(21, 13, 0, 5);
                    RFIDRegulationsLab.Margin = new Thickness(21, 13, 0, 5);
                    ModuleVersionTxt.Margin = new Thickness(10, 10, 0, 7);
                    ModuleNumberTxt.Margin = new Thickness(10, 5, 0, 7);
                    RFRegulationsCom.Margin = new Thickness(10, 6, 0, 6);
                    if (ManSeeReadLevelLab.Visibility != Visibility.Visible)
                    {
                        AutoSeeLevelCom.Margin = new Thickness(54, 5, 0, 5);
                    }
                    if (ManRefReadLevelLab.Visibility != Visibility.Visible)
                    {
                        AutoRefLevelCom.Margin = new Thickness(54, 5, 0, 5);
                    }
                    RibbonSilverTailCom.Margin = new Thickness(0, 0, 0, 0);
                    ShiftRWPositionCom.Margin = new Thickness(-2.5, 5, 0, 5);
                    if (unitType == "cm")
                    {
                        ReserveBlankLenTxt.Margin = new Thickness(4, 5, 0, 7);
                    }
                    else
                    {
                        ReserveBlankLenTxt.Margin = new Thickness(1, 5, 0, 7);
                    }
                    SendCommandBtn.Width = 240;
                    CommandSendImg.Margin = new Thickness(35, 0, 5, 0);
                    SendFileBtn.Width = 240;
                    FileSendImg.Margin = new Thickness(28, 0, 5, 0);
                    OriginalEncodingCom.Margin = new Thickness(3, 15, 9, 10);
                    if (WriteDataUnlockResultTxt.Text == "Success")
                    {
                        WriteDataUnlockResultTxt.Text = "成功";
                    }
                    if (WriteDataResultTxt.Text == "Success")
                    {
                        WriteDataResultTxt.Text = "成功";
                    }
                    if (WriteDataLockResultTxt.Text == "Success")
                    {
                        WriteDataLockResultTxt.Text = "成功";
                    }
                    if (ReadDataResultGen2Txt.Text == "Success")
                    {
                        ReadDataResultGen2Txt.Text = "成功";
                    }
                    if (AccessPwdUnlockResultTxt.Text == "Success")
                    {
                        AccessPwdUnlockResultTxt.Text = "成功";
                    }
                    if (WriteAccessPwdResultTxt.Text == "Success")
                    {
                        WriteAccessPwdResultTxt.Text = "成功";
                    }
                    if (AccessPwdLockResultTxt.Text == "Success")
                    {
                        AccessPwdLockResultTxt.Text = "成功";
                    }
                    if (ReadAccessPwdResultTxt.Text == "Success")
                    {
                        ReadAccessPwdResultTxt.Text = "成功";
                    }
                    if (KillUnlockResultTxt.Text == "Success")
                    {
                        KillUnlockResultTxt.Text = "成功";
                    }
                    if (WriteKillPwdResultTxt.Text == "Success")
                    {
                        WriteKillPwdResultTxt.Text = "成功";
                    }
                    if (KillLockResultTxt.Text == "Success")
                    {
                        KillLockResultTxt.Text = "成功";
                    }
                    if (ReadKillPwdResultTxt.Text == "Success")
                    {
                        ReadKillPwdResultTxt.Text = "成功";
                    }
                    if (RemoveTagResultTxt.Text == "Success")
                    {
                        RemoveTagResultTxt.Text = "成功";
                    }
                    break;
                case 2:
                    LoadLanguage("en-US");
                    Resourecs = "en-US";
                    setLableUnitType(unitType);
                    // The en-US layout uses smaller left indents: 9 for labels and 8 for value
                    // fields, against 21 and 10 in Chinese.
                    ModuleVersionLab.Margin = new Thickness(9, 13, 0, 5);
                    ModuleNumberLab.Margin = new Thickness(9, 13, 0, 5);
                    RFIDRegulationsLab.Margin = new Thickness(9, 13, 0, 5);
                    ModuleVersionTxt.Margin = new Thickness(8, 10, 0, 7);
                    ModuleNumberTxt.Margin = new Thickness(8, 5, 0, 7);
                    RFRegulationsCom.Margin = new Thickness(8, 6, 0, 6);
                    // As in the Chinese cases, the auto read-level combo boxes move only while the
                    // manual label is hidden, but to a left margin of 11 instead of 54.
                    if (ManSeeReadLevelLab.Visibility != Visibility.Visible)
                    {
                        AutoSeeLevelCom.Margin = new Thickness(11, 5, 0, 5);
                    }
                    if (ManRefReadLevelLab.Visibility != Visibility.Visible)
                    {
                        AutoRefLevelCom.Margin = new Thickness(11, 5, 0, 5);
                    }
                    RibbonSilverTailCom.Margin = new Thickness(0, 0, 0, 0);
                    // ShiftRWPositionCom gets a left margin of 9 here, against -2.5 in Chinese.
                    ShiftRWPositionCom.Margin = new Thickness(9, 5, 0, 5);
                    if (unitType == "cm")
                    {
                        ReserveBlankLenTxt.Margin = new Thickness(15, 5, 0, 7);
                    }
                    else
                    {
                        ReserveBlankLenTxt.Margin = new Thickness(11, 5, 0, 7);
                    }
                    SendCommandBtn.Width = 180;
                    CommandSendImg.Margin = new Thickness(5, 0, 5, 0);
                    SendFileBtn.Width = 180;
                    FileSendImg.Margin = new Thickness(28, 0, 5, 0);
                    OriginalEncodingCom.Margin = new Thickness(17, 15, 9, 10);
                    // This reverses the Chinese cases: only text that is exactly "成功" becomes
                    // "Success", and every other text is left untouched.
                    if (WriteDataUnlockResultTxt.Text == "成功")
                    {
                        WriteDataUnlockResultTxt.Text = "Success";
                    }
                    if (WriteDataResultTxt.Text == "成功")
                    {
                        WriteDataResultTxt.Text = "Success";
                    }
                    if (WriteDataLockResultTxt.Text == "成功")
                    {
                        WriteDataLockResultTxt.Text = "Success";
                    }
                    if (ReadDataResultGen2Txt.Text == "成功")
                    {
                        ReadDataResultGen2Txt.Text = "Success";
                    }
                    if (AccessPwdUnlockResultTxt.Text == "成功")
                    {
                        AccessPwdUnlockResultTxt.Text = "Success";
                    }
                    if (WriteAccessPwdResultTxt.Text == "成功")
                    {
                        WriteAccessPwdResultTxt.Text = "Success";
                    }
                    if (AccessPwdLockResultTxt.Text == "成功")
                    {
                        AccessPwdLockResultTxt.Text = "Success";
                    }
                    if (ReadAccessPwdResultTxt.Text == "成功")
                    {
                        ReadAccessPwdResultTxt.Text = "Success";
                    }
                    if (KillUnlockResultTxt.Text == "成功")
                    {
                        KillUnlockResultTxt.Text = "Success";
                    }
                    if (WriteKillPwdResultTxt.Text == "成功")
                    {
                        WriteKillPwdResultTxt.Text = "Success";
                    }
                    if (KillLockResultTxt.Text == "成功")
                    {
                        KillLockResultTxt.Text = "Success";
                    }
                    if (ReadKillPwdResultTxt.Text == "成功")
                    {
                        ReadKillPwdResultTxt.Text = "Success";
                    }
                    if (RemoveTagResultTxt.Text == "成功")
                    {
                        RemoveTagResultTxt.Text = "Success";
                    }
                    break;
            }
            // GPI unit labels are re-read only for condition index 4 (the GPISheet resource) or 6
            // (the dot resource); labels at other indices keep their old text. For example, GPI1
            // at index 6 shows the en-US "dot" string after a switch to en-US.
            if (ConditionGPI1Com.SelectedIndex == 4 || ConditionGPI1Com.SelectedIndex == 6)
            {
                if (ConditionGPI1Com.SelectedIndex == 4)
                    GPI1UnitLab.Content = this.FindResource("GPISheet") as string;
                else
                    GPI1UnitLab.Content = this.FindResource("dot") as string;
            }
            if (ConditionGPI2Com.SelectedIndex == 4 || ConditionGPI2Com.SelectedIndex == 6)
            {
                if (ConditionGPI2Com.SelectedIndex == 4)
                    GPI2UnitLab.Content = this.FindResource("GPISheet") as string;
                else
                    GPI2UnitLab.Content = this.FindResource("dot") as string;
            }
            if (ConditionGPI3Com.SelectedIndex == 4 || ConditionGPI3Com.SelectedIndex == 6)
            {
                if (ConditionGPI3Com.SelectedIndex == 4)
                    GPI3UnitLab.Content = this.FindResource("GPISheet") as string;
                else
                    GPI3UnitLab.Content = this.FindResource("dot") as string;
            }
            if (ConditionGPI4Com.SelectedIndex == 4 || ConditionGPI4Com.SelectedIndex == 6)
            {
                if (ConditionGPI4Com.SelectedIndex == 4)
                    GPI4UnitLab.Content = this.FindResource("GPISheet") as string;
                else
                    GPI4UnitLab.Content = this.FindResource("dot") as string;
            }
            // Saves Resourecs as the "Lan" preference on every selection. A failed write is
            // swallowed inside SaveUserPreference, so the next start may still read the old value.
            setRegistry(Resourecs);
            // Gives MessageBoxManager the OK caption for the newly loaded language.
            MessageBoxManager.OK = this.FindResource("OK") as string;
            UpdateSnmpLabelsToCurrentLanguage();
            UpdateHFHistoryHeadersToCurrentLanguage();
        }

        /// <summary>
        /// Renames the first three HF history columns from resources. It returns without changes
        /// while the grid is null or has fewer than three columns, so a grid not yet built causes
        /// no index error. FindResource throws if a key is missing.
        /// </summary>
        private void UpdateHFHistoryHeadersToCurrentLanguage()
        {
            if (HFHistoryGrid == null || HFHistoryGrid.Columns.Count < 3) return;
            HFHistoryGrid.Columns[0].Header = this.FindResource("HFConsumableId") as string;
            HFHistoryGrid.Columns[1].Header = this.FindResource("HFRemainingLength") as string;
            HFHistoryGrid.Columns[2].Header = this.FindResource("HFProductionBatch") as string;
        }

        /// <summary>
        /// Loads Language\&lt;name&gt;.xaml through Application.LoadComponent and merges it into
        /// this window's resources. It then sets the window title from the first of IsIxvenor,
        /// IsRelease or IsNoBrand that is true; if none is true the title stays as it is. Any load
        /// exception is swallowed: dict stays null and the current dictionaries are kept, but the
        /// title is still refreshed.
        /// </summary>
        private void LoadLanguage(string name)
        {
            ResourceDictionary dict = null;

            try
            {
                // The as cast yields null when the loaded component is not a ResourceDictionary,
                // which then takes the same path as a failed load.
                dict = Application.LoadComponent(new Uri(@"Language\" + name + ".xaml ", UriKind.Relative)) as ResourceDictionary;
            }
            catch
            {

            }

            if (dict != null)
            {
                //remove dublicate languages
                int langCount = this.Resources.MergedDictionaries.Count;
                // This loop never removes index 0, so the first merged dictionary always survives.
                // The new language is appended after whatever remains; WPF searches merged
                // dictionaries from last to first, so its keys take precedence over duplicates.
                if (langCount > 0)
                {
                    for (int i = 1; i < langCount; i++)
                    {
                        this.Resources.MergedDictionaries.RemoveAt(i);
                    }
                }
                this.Resources.MergedDictionaries.Add(dict);   //other (current) language
            }
            //Set Tittle by PrinterSeries
            if (IsIxvenor)
                WindowTitle.Title = this.FindResource("WindowTitleIxvenor") as string;
            else if (IsRelease)
                WindowTitle.Title = this.FindResource("WindowTitleRelease") as string;
            else if (IsNoBrand)
                WindowTitle.Title = this.FindResource("WindowTitleNoBrand") as string;
        }
        #endregion //language

        /// <summary>
        /// Chooses the startup language from the saved "Lan" value. When nothing is saved,
        /// ReadUserPreference returns "", and the OS UI culture name is taken and saved instead.
        /// Example: on a ja-JP system "ja-JP" is saved, falls to the default branch and shows
        /// en-US. On later starts "ja-JP" is read back as a non-empty value, so the OS culture is
        /// not checked again and en-US is chosen each time.
        /// </summary>
        private void setDefaultLanguage()
        {
            string regVal;
            regVal = getRegistry();
            if (regVal == "")
            {
                regVal = System.Globalization.CultureInfo.CurrentUICulture.Name;
                setRegistry(regVal);
            }

            // Setting SelectedIndex raises SelectionChanged only when the index actually changes.
            // Resourecs is set here as well, so it is correct even when no event fires.
            switch (regVal)
            {
                case "zh-TW":
                    language.SelectedIndex = 0;
                    Resourecs = regVal;
                    break;
                case "zh-CN":
                    language.SelectedIndex = 1;
                    Resourecs = regVal;
                    break;
                case "en-US":
                    language.SelectedIndex = 2;
                    Resourecs = regVal;
                    break;
                // Unsupported names fall back to en-US at index 2, while the unsupported value
                // stays in the registry.
                default:
                    language.SelectedIndex = 2;
                    Resourecs = "en-US";
                    break;
            }
        }

        #region //theme switch
        /// <summary>
        /// Index 0 selects Styles (Dark) and index 1 selects Styles1 (Light). Any other index keeps
        /// the previous ThemeFile and CurrentTheme, which are then loaded and saved again.
        /// </summary>
        private void Theme_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (themeCombobox.SelectedIndex)
            {
                case 0:
                    ThemeFile = "Styles";
                    CurrentTheme = "Dark";
                    break;
                case 1:
                    ThemeFile = "Styles1";
                    CurrentTheme = "Light";
                    break;
            }
            // The theme is applied before it is saved. The saved value is the Dark or Light name,
            // not the file name, and setDefaultTheme maps it back to a file.
            LoadTheme(ThemeFile);
            setRegistryTheme(CurrentTheme);
        }

        /// <summary>
        /// Static, and works on Application.Current.Resources, so the theme applies to the whole
        /// application rather than only this window. Only the first merged dictionary whose Source
        /// contains "Theme" (case-sensitive) is removed, and dictionaries without a Source are
        /// skipped. A null or empty themeName removes the current theme without adding another.
        /// </summary>
        public static void LoadTheme(string themeName)
        {
            var dictionaries = Application.Current.Resources;
            var currentTheme = dictionaries.MergedDictionaries.FirstOrDefault(d =>
                d.Source != null && d.Source.OriginalString.Contains("Theme"));

            if (currentTheme != null)
                dictionaries.MergedDictionaries.Remove(currentTheme);

            if (themeName != null && themeName != "")
            {
                ResourceDictionary theme = new ResourceDictionary();
                // The path starts with "Themes\", which contains "Theme", so the next call finds
                // and removes this dictionary.
                theme.Source = new Uri(@"Themes\" + themeName + ".xaml", UriKind.Relative);
                dictionaries.MergedDictionaries.Add(theme);
            }
        }

        #endregion //theme
        
        /// <summary>
        /// Maps the saved theme name to a combo index and file. Anything other than "Dark" or
        /// "Light", including "" when nothing is saved, selects index 0 and Styles, but
        /// CurrentTheme keeps the raw value, such as "". This method does not call LoadTheme
        /// itself.
        /// </summary>
        private void setDefaultTheme()
        {
            string regVal;
            regVal = getRegistryTheme();
            switch (regVal)
            {
                case "Dark":
                    themeCombobox.SelectedIndex = 0;
                    CurrentTheme = regVal;
                    ThemeFile = "Styles";
                    break;
                case "Light":
                    themeCombobox.SelectedIndex = 1;
                    CurrentTheme = regVal;
                    ThemeFile = "Styles1";
                    break;
                default:
                    themeCombobox.SelectedIndex = 0;
                    CurrentTheme = regVal;
                    ThemeFile = "Styles";
                    break;
            }
        }

        /// <summary>
        /// Restores the saved visibility string and applies it. A stored value whose length is
        /// anything other than CURRENT_TOTTAL_LENGTH is discarded and rebuilt from the defaults
        /// below.
        /// </summary>
        private void setDefaultUI()
        {
            UIVisibility = getRegistryUIVisibility();
            if (UIVisibility.Length < CURRENT_TOTTAL_LENGTH||UIVisibility.Length > CURRENT_TOTTAL_LENGTH)
            {
                UIVisibility = "";
            }
            // The default string is a run of CURRENT_PRINTER_CONFIG_ENABLE_LENGTH ones, then
            // CURRENT_PRINTER_CONFIG_DISABLE_LENGTH zeros, then
            // CURRENT_PRINTER_FEATURE_ENABLE_LENGTH ones, then fixed runs totalling 49 characters.
            // When the first three runs fill positions 0 to 51, ones land at 60–62, 70–72, 80–82,
            // 90–91 and 100. Those are the positions AllUISetVisibility reads for the command
            // tool, file manager, RFID test, GPIO and SNMP groups.
            if (UIVisibility == "")
            {
                for (int i = 0; i < CURRENT_PRINTER_CONFIG_ENABLE_LENGTH; i++)
                {
                    UIVisibility += "1";
                }
                for (int i = 0; i < CURRENT_PRINTER_CONFIG_DISABLE_LENGTH; i++)
                {
                    UIVisibility += "0";
                }
                for (int i = 0; i < CURRENT_PRINTER_FEATURE_ENABLE_LENGTH; i++)
                {
                    UIVisibility += "1";
                }
                
                for (int i = 0; i < 8; i++)
                {
                    UIVisibility += "0";
                }
                for (int i = 0; i < 3; i++)
                {
                    UIVisibility += "1";
                }
                for (int i = 0; i < 7; i++)
                {
                    UIVisibility += "0";
                }
                for (int i = 0; i < 3; i++)
                {
                    UIVisibility += "1";
                }
                for (int i = 0; i < 7; i++)
                {
                    UIVisibility += "0";
                }
                for (int i = 0; i < 3; i++)
                {
                    UIVisibility += "1";
                }
                for (int i = 0; i < 7; i++)
                {
                    UIVisibility += "0";
                }
                for (int i = 0; i < 2; i++)
                {
                    UIVisibility += "1";
                }
                for (int i = 0; i < 8; i++)
                {
                    UIVisibility += "0";
                }
                for (int i = 0; i < 1; i++)
                {
                    UIVisibility += "1";
                }
                // A final run of CURRENT_SNMP_DISABLE_LENGTH zeros follows the single SNMP flag.
                for (int i = 0; i < CURRENT_SNMP_DISABLE_LENGTH; i++)
                {
                    UIVisibility += "0";
                }
                setRegistryUIVisibility();
            }
            setRegistryUIVisibility();
            // AllUISetVisibility reads up to position 100, so UIVisibility must hold at least 101
            // characters by this point or Substring throws.
            AllUISetVisibility();
        }

        /// <summary>
        /// Restores which printer-config expanders are open. With nothing saved, the default is "1"
        /// followed by 29 "0": 30 characters, with only the first expander (PrinterSetupExpander)
        /// open. A saved value is used without a length check, and PrinterConfigExpanderSetIsExpand
        /// needs at least 11 characters.
        /// </summary>
        private void setDefaultPrinterConfigExpand()
        {
            PrinterConfigExpand = getRegistryPrinterConfigExpand();
            if (PrinterConfigExpand == "")
            {
                for (int i = 0; i < 1; i++)
                {
                    PrinterConfigExpand += "1";
                }
                for (int i = 0; i < 29; i++)
                {
                    PrinterConfigExpand += "0";
                }
                setRegistryPrinterConfigExpand();
            }
            PrinterConfigExpanderSetIsExpand(PrinterConfigExpand);
        }

        /// <summary>
        /// Maps one flag character to visibility: "1" shows the element and "0" collapses it,
        /// removing it from layout rather than only hiding it. Any other character, or an element
        /// that is not a FrameworkElement, leaves the visibility unchanged.
        /// </summary>
        public void SingleUISetVisibility(UIElement element,string c)
        {
            FrameworkElement parentElement = element as FrameworkElement;
            if (parentElement != null)
            {
                if (c == "1")
                    parentElement.Visibility = Visibility.Visible;
                else if (c == "0")
                    parentElement.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Applies the same rule to expanders: "1" expands, "0" collapses, and anything else leaves
        /// IsExpanded as it is.
        /// </summary>
        public void SingleExpanderSetIsExpand(Expander expander, string c)
        {
            if (c == "1")
                expander.IsExpanded = true;
            else if (c == "0")
                expander.IsExpanded = false;
        }

        /// <summary>
        /// Applies UIVisibility by fixed character positions grouped per tab: 0 is PrinterConfigTab
        /// with its expanders at 1–11, and 30 is PrinterFunctionTab with its controls at 31–51. The
        /// other groups are 60–62 command tool, 70–72 file manager, 80–82 RFID test, 90–91 GPIO and
        /// 100 SNMP. Positions between these groups are not read here.
        /// </summary>
        public void AllUISetVisibility()
        {
            // A tab flag and the flags of its expanders are applied separately, so hiding a tab
            // does not change the expanders' own flags.
            SingleUISetVisibility(PrinterConfigTab, UIVisibility.Substring(0, 1));
            SingleUISetVisibility(PrinterSetupExpander, UIVisibility.Substring(1, 1));
            SingleUISetVisibility(SystemSettingExpander, UIVisibility.Substring(2, 1));
            SingleUISetVisibility(SensorSetupExpander, UIVisibility.Substring(3, 1));
            SingleUISetVisibility(RFIDModuleSetupExpander, UIVisibility.Substring(4, 1));
            SingleUISetVisibility(RFIDSetupExpander, UIVisibility.Substring(5, 1));
            SingleUISetVisibility(ReadRFIDSetupExpander, UIVisibility.Substring(6, 1));
            SingleUISetVisibility(WifiModuleSettingExpander, UIVisibility.Substring(7, 1));
            SingleUISetVisibility(BluetoothSetupExpander, UIVisibility.Substring(8, 1));
            SingleUISetVisibility(RS232SetupExpander, UIVisibility.Substring(9, 1));
            SingleUISetVisibility(EthernetSetupExpander, UIVisibility.Substring(10, 1));
            SingleUISetVisibility(SettingFileExpander, UIVisibility.Substring(11, 1));

            SingleUISetVisibility(PrinterFunctionTab, UIVisibility.Substring(30, 1));
            SingleUISetVisibility(FactoryDefaultBtn, UIVisibility.Substring(31, 1));
            SingleUISetVisibility(PrintTestPageBtn, UIVisibility.Substring(32, 1));
            SingleUISetVisibility(RTCBtn, UIVisibility.Substring(33, 1));
            // Some flags drive more than one control: 34 covers both cut buttons, 35 covers
            // QueryBasBtn and ExitBasicBtn, 37 covers the disk combo box and both disk buttons,
            // and 38 covers both buzzer buttons.
            SingleUISetVisibility(CutForwardBtn, UIVisibility.Substring(34, 1));
            SingleUISetVisibility(CutBackwardBtn, UIVisibility.Substring(34, 1));
            SingleUISetVisibility(QueryBasBtn, UIVisibility.Substring(35, 1));
            SingleUISetVisibility(ExitBasicBtn, UIVisibility.Substring(35, 1));
            SingleUISetVisibility(EnableMStorageBtn, UIVisibility.Substring(36, 1));
            SingleUISetVisibility(DiskCom, UIVisibility.Substring(37, 1));
            SingleUISetVisibility(FormatDiskBtn, UIVisibility.Substring(37, 1));
            SingleUISetVisibility(GetDiskInfoBtn, UIVisibility.Substring(37, 1));
            SingleUISetVisibility(BuzzOnBtn, UIVisibility.Substring(38, 1));
            SingleUISetVisibility(BuzzOffBtn, UIVisibility.Substring(38, 1));

            // Each of positions 39 to 43 covers a whole settings row: its image, label, combo box
            // and buttons.
            SingleUISetVisibility(WifiModuleBrandImg, UIVisibility.Substring(39, 1));
            SingleUISetVisibility(WifiModuleBrandLab, UIVisibility.Substring(39, 1));
            SingleUISetVisibility(WifiModuleBrandCom, UIVisibility.Substring(39, 1));
            SingleUISetVisibility(WifiModuleBrandSetBtn, UIVisibility.Substring(39, 1));

            SingleUISetVisibility(RFIDModuleBrandImg, UIVisibility.Substring(40, 1));
            SingleUISetVisibility(RFIDModuleBrandLab, UIVisibility.Substring(40, 1));
            SingleUISetVisibility(ModuleBrandCom, UIVisibility.Substring(40, 1));
            SingleUISetVisibility(ModuleBrandSetBtn, UIVisibility.Substring(40, 1));

            SingleUISetVisibility(CutterImg, UIVisibility.Substring(41, 1));
            SingleUISetVisibility(CutterLab, UIVisibility.Substring(41, 1));
            SingleUISetVisibility(CutterOnOffCom, UIVisibility.Substring(41, 1));
            SingleUISetVisibility(CutterOnOffLoadBtn, UIVisibility.Substring(41, 1));
            SingleUISetVisibility(CutterOnOffWriteBtn, UIVisibility.Substring(41, 1));

            SingleUISetVisibility(RewinderImg, UIVisibility.Substring(42, 1));
            SingleUISetVisibility(RewinderLab, UIVisibility.Substring(42, 1));
            SingleUISetVisibility(RewinderOnOffCom, UIVisibility.Substring(42, 1));
            SingleUISetVisibility(RewinderOnOffLoadBtn, UIVisibility.Substring(42, 1));
            SingleUISetVisibility(RewinderOnOffWriteBtn, UIVisibility.Substring(42, 1));

            SingleUISetVisibility(TagIDSettingsImg, UIVisibility.Substring(43, 1));
            SingleUISetVisibility(TagIDSettingsLab, UIVisibility.Substring(43, 1));
            SingleUISetVisibility(GapDetTypeCom, UIVisibility.Substring(43, 1));
            SingleUISetVisibility(GapDetTypeLoadBtn, UIVisibility.Substring(43, 1));
            SingleUISetVisibility(GapDetTypeWriteBtn, UIVisibility.Substring(43, 1));

            SingleUISetVisibility(AutoCalibrationBtn_Copy, UIVisibility.Substring(44, 1));

            SingleUISetVisibility(LabelAutoCalibrationBtn, UIVisibility.Substring(45, 1));

            SingleUISetVisibility(WifiFreqImg, UIVisibility.Substring(46, 1));
            SingleUISetVisibility(WifiFreqLab, UIVisibility.Substring(46, 1));
            SingleUISetVisibility(WifiFreqCom, UIVisibility.Substring(46, 1));
            SingleUISetVisibility(WifiFreqLoadBtn, UIVisibility.Substring(46, 1));
            SingleUISetVisibility(WifiFreqWriteBtn, UIVisibility.Substring(46, 1));

            SingleUISetVisibility(RestartBtn, UIVisibility.Substring(47, 1));

            SingleUISetVisibility(SkipAutoBasBtn, UIVisibility.Substring(48, 1));

            SingleUISetVisibility(EnterDumpModeBtn, UIVisibility.Substring(49, 1));

            SingleUISetVisibility(DisplayAdvancedFeatures, UIVisibility.Substring(50, 1));

            SingleUISetVisibility(DisplayChangeLog, UIVisibility.Substring(51, 1));

            SingleUISetVisibility(CommandToolTab, UIVisibility.Substring(60, 1));
            SingleUISetVisibility(SendCommandExpander, UIVisibility.Substring(61, 1));
            SingleUISetVisibility(SendFileExpander, UIVisibility.Substring(62, 1));

            SingleUISetVisibility(FileManagerTab, UIVisibility.Substring(70, 1));
            SingleUISetVisibility(ReadListExpander, UIVisibility.Substring(71, 1));
            SingleUISetVisibility(LoadListExpander, UIVisibility.Substring(72, 1));

            SingleUISetVisibility(RFIDTestTab, UIVisibility.Substring(80, 1));
            SingleUISetVisibility(UHFGen2TestExpander, UIVisibility.Substring(81, 1));
            SingleUISetVisibility(UHFGJBTestExpander, UIVisibility.Substring(82, 1));

            SingleUISetVisibility(GPIOSettingTab, UIVisibility.Substring(90, 1));
            SingleUISetVisibility(GPIOTestExpander, UIVisibility.Substring(91, 1));

            // Position 100 alone controls every SNMP element, including the tab, the panel and all
            // SNMP expanders.
            SingleUISetVisibility(SNMPSettingTab, UIVisibility.Substring(100, 1));
            SingleUISetVisibility(SNMPSetPanel, UIVisibility.Substring(100, 1));
            SingleUISetVisibility(SNMPSettingExpander, UIVisibility.Substring(100, 1));
            SingleUISetVisibility(SNMPSettingTab, UIVisibility.Substring(100, 1));
            SingleUISetVisibility(AlertSettingExpander, UIVisibility.Substring(100, 1));
            SingleUISetVisibility(SNMPReadExpander, UIVisibility.Substring(100, 1));
            // Keeps the current tab if it is still visible. Otherwise it selects the first visible
            // tab in this order: PrinterConfig, PrinterFunction, CommandTool, FileManager,
            // RFIDTest, GPIOSetting, SNMPSetting. If every tab is collapsed, the selection is left
            // unchanged.
            if (PinterTabControl.SelectedItem is TabItem selectedItem && selectedItem.Visibility == Visibility.Visible)
            {
                selectedItem.IsSelected = true;
            }
            else if (PrinterConfigTab.Visibility == Visibility.Visible)
            {
                PrinterConfigTab.IsSelected = true;
            }
            else if (PrinterFunctionTab.Visibility == Visibility.Visible)
            {
                PrinterFunctionTab.IsSelected = true;
            }
            else if (CommandToolTab.Visibility == Visibility.Visible)
            {
                CommandToolTab.IsSelected = true;
            }
            else if (FileManagerTab.Visibility == Visibility.Visible)
            {
                FileManagerTab.IsSelected = true;
            }
            else if (RFIDTestTab.Visibility == Visibility.Visible)
            {
                RFIDTestTab.IsSelected = true;
            }
            else if (GPIOSettingTab.Visibility == Visibility.Visible)
            {
                GPIOSettingTab.IsSelected = true;
            }
            else if (SNMPSettingTab.Visibility == Visibility.Visible)
            {
                SNMPSettingTab.IsSelected = true;
            }
        }

        /// <summary>
        /// Expand flags are offset by one from UIVisibility: here position 0 is
        /// PrinterSetupExpander, while its visibility flag sits at position 1. This method reads
        /// positions 0 to 10, so Settings must hold at least 11 characters or Substring throws.
        /// </summary>
        public void PrinterConfigExpanderSetIsExpand(string Settings)
        {
            SingleExpanderSetIsExpand(PrinterSetupExpander, Settings.Substring(0, 1));
            SingleExpanderSetIsExpand(SystemSettingExpander, Settings.Substring(1, 1));
            SingleExpanderSetIsExpand(SensorSetupExpander, Settings.Substring(2, 1));
            SingleExpanderSetIsExpand(RFIDModuleSetupExpander, Settings.Substring(3, 1));
            SingleExpanderSetIsExpand(RFIDSetupExpander, Settings.Substring(4, 1));
            SingleExpanderSetIsExpand(ReadRFIDSetupExpander, Settings.Substring(5, 1));
            SingleExpanderSetIsExpand(WifiModuleSettingExpander, Settings.Substring(6, 1));
            SingleExpanderSetIsExpand(BluetoothSetupExpander, Settings.Substring(7, 1));
            SingleExpanderSetIsExpand(RS232SetupExpander, Settings.Substring(8, 1));
            SingleExpanderSetIsExpand(EthernetSetupExpander, Settings.Substring(9, 1));
            SingleExpanderSetIsExpand(SettingFileExpander, Settings.Substring(10, 1));
        }

        /// <summary>
        /// The returned values are discarded; each read is made for its side effect in
        /// ReadUserPreference, which copies a value found only under LocalMachine into the
        /// CurrentUser key. Values the user already has are left as they are.
        /// </summary>
        private static void MigrateLegacyUserPreferences()
        {
            ReadUserPreference("Lan");
            ReadUserPreference("Theme");
            ReadUserPreference("UIVisibility");
            ReadUserPreference("PrinterConfigExpand");
        }

        /// <summary>
        /// Looks up name under UserPreferencesRegistryPath, first in HKEY_CURRENT_USER and then in
        /// HKEY_LOCAL_MACHINE, and returns the first string value found. It returns string.Empty
        /// when neither key has one.
        /// </summary>
        private static string ReadUserPreference(string name)
        {
            try
            {
                using (RegistryKey CurrentUserKey = Registry.CurrentUser.OpenSubKey(UserPreferencesRegistryPath))
                {
                    if (CurrentUserKey != null)
                    {
                        Object val = CurrentUserKey.GetValue(name);
                        string userValue = val as string;
                        // Only string values count: a value of another registry type makes the as
                        // cast yield null, and the lookup falls through to LocalMachine. An empty
                        // string stored for the user counts as found and ends the search.
                        if (userValue != null)
                        {
                            return userValue;
                        }
                    }
                }
            }
            catch (System.Security.SecurityException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (IOException)
            {
            }

            // Security, access and IO errors on the user key are swallowed and treated as not
            // found, so the machine key is still tried.
            try
            {
                using (RegistryKey LocalMachineKey = Registry.LocalMachine.OpenSubKey(UserPreferencesRegistryPath))
                {
                    if (LocalMachineKey != null)
                    {
                        Object val = LocalMachineKey.GetValue(name);
                        string machineValue = val as string;
                        if (machineValue != null)
                        {
                            // Copies the machine value into the user key so that later reads stop
                            // at HKEY_CURRENT_USER. If that save fails, the machine value is still
                            // returned.
                            SaveUserPreference(name, machineValue);
                            return machineValue;
                        }
                    }
                }
            }
            catch (System.Security.SecurityException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (IOException)
            {
            }

            // This point is also reached when both reads threw, so a caller cannot tell a missing
            // value from an inaccessible one.
            return string.Empty;
        }

        /// <summary>
        /// CreateSubKey opens or creates the user key, and a null value is written as an empty
        /// REG_SZ string. Errors of the three caught kinds are swallowed, so the caller gets no
        /// sign that nothing was saved.
        /// </summary>
        private static void SaveUserPreference(string name, string value)
        {
            try
            {
                using (RegistryKey CurrentUserKey = Registry.CurrentUser.CreateSubKey(UserPreferencesRegistryPath))
                {
                    if (CurrentUserKey != null)
                    {
                        CurrentUserKey.SetValue(name, value ?? string.Empty, RegistryValueKind.String);
                    }
                }
            }
            catch (System.Security.SecurityException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// sets the language registry value.
        /// </summary>
        /// <param name="lan">lan</param>
        private void setRegistry(string lan)
        {
            // Writes to "Lan", the same value name that getRegistry and
            // MigrateLegacyUserPreferences read.
            SaveUserPreference("Lan", lan);
        }

        /// <summary>
        /// Gets the registry value.
        /// </summary>
        /// <returns>string: registry value</returns>
        private string getRegistry()
        {
            // Returns "" when no language is saved, which setDefaultLanguage treats as the cue to
            // use the OS culture.
            return ReadUserPreference("Lan");
        }

        /// <summary>
        /// sets the theme registry value.
        /// </summary>
        /// <param name="theme">theme</param>
        private void setRegistryTheme(string theme)
        {
            // Stores the Dark or Light name chosen in Theme_SelectionChanged.
            SaveUserPreference("Theme", theme);
        }

        /// <summary>
        /// Gets the theme's registry value..
        /// </summary>
        /// <returns>string: registry value</returns>
        public string getRegistryTheme()
        {
            // Returns "" when nothing is saved, and setDefaultTheme treats that like any unknown
            // value by selecting index 0.
            return ReadUserPreference("Theme");
        }

        #endregion //Event
    }
}
