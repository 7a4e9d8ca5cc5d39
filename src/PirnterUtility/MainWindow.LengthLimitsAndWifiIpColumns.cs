/*
 * Checks values typed into the printer settings text boxes and switches which Wi-Fi, access-point
 * and static-IP controls are shown or editable. checkIfExeedLimit picks its rule from the box's
 * Name. Password boxes must hold hex digits. Every other box is parsed as a number and compared
 * with a range; when the value fails, the method shows a message fetched with FindResource and
 * writes a fallback value into the box. The Wi-Fi mode, IP mode and authentication handlers pick
 * controls, colours and widths, then pass them to WifiColumnVisibility and IPAddrBoxIsEnabled,
 * using CurrentTheme to choose between a light and a dark grey. The sensor helpers report missing
 * combo-box selections and show or hide the manual level controls.
 */
using System;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using PirnterUtility.ViewModels;
using PirnterUtility.Tool;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using Application = System.Windows.Application;
using InTheHand.Net.Sockets;

namespace PirnterUtility
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Returns nothing: the result is the box's own text, which is left alone when valid or
        /// replaced with a fallback after a message box. The rule is chosen by txt.Name. unitType
        /// goes to UnitChange.OtherstoPixel, and it also picks the bound tables for PositionTagTxt
        /// and LengthOfVoidPrintoutTxt.
        /// </summary>
        public void checkIfExeedLimit(TextBox txt, string unitType)
        {
            // An empty box is skipped entirely, so clearing a field never shows a message or
            // writes a fallback.
            if (txt.Text != "")
            {
                // Password boxes are handled here, before any numeric parsing, because hex text
                // such as "AB" would make double.Parse throw.
                switch (txt.Name)
                {
                    case "WritePwdGJBTxt":
                    case "ReadPwdGJBTxt":
                    case "KillPwdGJBTxt":
                    case "StatusPwdGJBTxt":
                    case "WriteDataUnlockPwdTxt":
                    case "SetAccessPwdUnlockPwdTxt":
                    case "SetKillPwdUnlockPwdTxt":
                    case "SetAccessPwdLockPwdTxt":
                    case "SetKillPwdLockPwdTxt":
                    case "ReadAccessPwdPwdTxt":
                    case "ReadKillPwdPwdTxt":
                    case "RemoveTagKillPwdTxt":
                    case "OldSetWritePwdTxt":
                    case "OldSetReadPwdTxt":
                    case "OldSetStatusPwdTxt":
                    case "OldSetRemovePwdTxt":

                            // The loop stops at the first bad character, so the message appears at
                            // most once per call.
                            string text = txt.Text;
                            for (int i = 0; i < text.Length; i++)
                            {
                                char c = text[i];

                                // A character passes if it is a digit or, after upper-casing, one
                                // of A to F. For "1a2G", '1', 'a' and '2' pass, then 'G' fails, so
                                // the box is cleared.
                                if ((c < '0' || c > '9') & (char.ToUpper(c) != 'A' && char.ToUpper(c) != 'B' && char.ToUpper(c) != 'C' && char.ToUpper(c) != 'D' && char.ToUpper(c) != 'E' && char.ToUpper(c) != 'F'))
                                {
                                    MessageBox.Show(FindResource("HexFormat") as string);
                                    txt.Text = "";
                                    return;
                                }
                            }
                        

                        // Every password box returns here, valid or not, so none of them reaches
                        // the range checks below.
                        return;
                }
                try
                {
                    double num=0;
                    // Every name except BlueNameTxt goes through this conversion, including
                    // BluePinTxt, the port boxes and the StartingBlock boxes, so any text
                    // double.Parse rejects ends in the catch block. The value is parsed, converted
                    // by OtherstoPixel with unitType, and its string result is parsed again. Cases
                    // that test num compare the converted value; cases that parse txt.Text again
                    // compare the raw typed number.
                    if (txt.Name != "BlueNameTxt")
                    num = double.Parse(UnitChange.OtherstoPixel(double.Parse(txt.Text), unitType));

                    switch (txt.Name)
                    {
                        case "LabelWidthTxt":
                            // The upper bound depends on UnitChange.PrinterDPI, and only 203, 300
                            // and 600 have a rule. With any other DPI the width is accepted
                            // unchecked. A failing width is reset to 1.
                            switch (UnitChange.PrinterDPI)
                            {
                                case 203:
                                    if (num < 1 || num > 864)
                                    {
                                        MessageBox.Show(FindResource("ExceedLimits") as string);
                                        txt.Text = "1";
                                    }
                                    break;
                                case 300:
                                    if (num < 1 || num > 1320)
                                    {
                                        MessageBox.Show(FindResource("ExceedLimits") as string);
                                        txt.Text = "1";
                                    }
                                    break;
                                case 600:
                                    if (num < 1 || num > 2496)
                                    {
                                        MessageBox.Show(FindResource("ExceedLimits") as string);
                                        txt.Text = "1";
                                    }
                                    break;
                            }



                            break;
                        case "FeedOffsetBox":
                            double value = double.Parse(txt.Text);
                            // Neither side uses num here: the typed value is parsed directly and
                            // compared with the parsed strings that ChkDPIandChangePixelToUnit
                            // returns for -400 and 400. A value outside them resets to 0.
                            double minOffset = double.Parse(ChkDPIandChangePixelToUnit(-400));
                            double maxOffset = double.Parse(ChkDPIandChangePixelToUnit(400));
                            if (value < minOffset || value > maxOffset)
                            {
                                MessageBox.Show(FindResource("ExceedLimits") as string);
                                txt.Text = "0";
                            }
                            break;
                        case "ShiftXTxt":
                            // The X and Y shifts share a range of -300 to 300 on the converted
                            // value, and both reset to 0.
                            if (num < -300 || num > 300)
                            {
                                MessageBox.Show(FindResource("ExceedLimits") as string);
                                txt.Text = "0";
                            }
                            break;
                        case "ShiftYTxt":
                            if (num < -300 || num > 300)
                            {
                                MessageBox.Show(FindResource("ExceedLimits") as string);
                                txt.Text = "0";
                            }
                            break;
                        case "LabelHeightTxt":
                            // Both heights have only a lower bound of 1, so any large value is
                            // accepted.
                            if (num < 1)
                            {
                                MessageBox.Show(FindResource("ExceedLimits") as string);
                                txt.Text = "1";
                            }
                            break;
                        case "LayoutHeightTxt":
                            if (num < 1)
                            {
                                MessageBox.Show(FindResource("ExceedLimits") as string);
                                txt.Text = "1";
                            }
                            break;
                        // Gap distance, gap offset, black-line feed length, continue offset and
                        // both reference coordinates all use -255 to 255 on num and reset to 0.
                        case "GapDistanceTxt":
                            if (num < -255 || num > 255)
                            {
                                MessageBox.Show(FindResource("ExceedLimits") as string);
                                txt.Text = "0";
                            }
                            break;
                        case "GapOffsetTxt":
                            if (num < -255 || num > 255)
                            {
                                MessageBox.Show(FindResource("ExceedLimits") as string);
                                txt.Text = "0";
                            }
                            break;
                        case "BLineThicknessTxt":
                            // Thickness only has to be non-negative, and 0 is both a valid value
                            // and the fallback.
                            if (num < 0)
                            {
                                MessageBox.Show(FindResource("ExceedLimits") as string);
                                txt.Text = "0";
                            }
                            break;
                        case "BLineFeedLenTxt":
                            if (num < -255 || num > 255)
                            {
                                MessageBox.Show(FindResource("ExceedLimits") as string);
                                txt.Text = "0";
                            }
                            break;
                        case "ContinueOffsetTxt":
                            if (num < -255 || num > 255)
                            {
                                MessageBox.Show(FindResource("ExceedLimits") as string);
                                txt.Text = "0";
                            }
                            break;
                        case "ReferenceXTxt":
                            if (num < -255 || num > 255)
                            {
                                MessageBox.Show(FindResource("ExceedLimits") as string);
                                txt.Text = "0";
                            }
                            break;
                        case "ReferenceYTxt":
                            if (num < -255 || num > 255)
                            {
                                MessageBox.Show(FindResource("ExceedLimits") as string);
                                txt.Text = "0";
                            }
                            break;
                        case "CutNumberTxt":
                            // int.Parse of the raw text means a value with a fractional part,
                            // which the earlier double.Parse accepted, still ends in the catch
                            // block.
                            int cutNum = int.Parse(txt.Text);
                            if (cutNum < 1 || cutNum > 255)
                            {
                                MessageBox.Show(FindResource("ExceedLimits") as string);
                                txt.Text = "1";
                            }
                            break;
                        case "NetPortNoTxt":
                            // The three port boxes accept 1 to 65535 on the raw integer text.
                            // NetPortNoTxt falls back to 9100 and the other two to 8899, and text
                            // too large for an int throws into the catch block.
                            if (int.Parse(txt.Text) < 1 || int.Parse(txt.Text) > 65535)
                            {
                                MessageBox.Show(FindResource("ExceedLimits") as string);
                                txt.Text = "9100";
                            }
                            break;
                        case "PortNoTxt":
                            if (int.Parse(txt.Text) < 1 || int.Parse(txt.Text) > 65535)
                            {
                                MessageBox.Show(FindResource("ExceedLimits") as string);
                                txt.Text = "8899";
                            }
                            break;
                        case "APPortNoTxt":
                            if (int.Parse(txt.Text) < 1 || int.Parse(txt.Text) > 65535)
                            {
                                MessageBox.Show(FindResource("ExceedLimits") as string);
                                txt.Text = "8899";
                            }
                            break;
                        case "BlueNameTxt":
                            // BlueNameTxt is the only name that skips the numeric conversion, and
                            // it is trimmed rather than cleared. An 18-character name keeps its
                            // first 15 characters.
                            if (txt.Text.Length > 15)
                            {
                                MessageBox.Show(FindResource("BlueNameWarning") as string);
                                txt.Text = txt.Text.Substring(0, 15);
                            }
                            break;
                        case "BluePinTxt":
                            // The PIN must already have passed the double.Parse above, so only
                            // numeric text reaches this length check. "12345678" becomes
                            // "1234567", while a PIN with letters ends in the catch block and
                            // becomes "0".
                            if (txt.Text.Length > 7)
                            {
                                MessageBox.Show(FindResource("BluePinWarning") as string);
                                txt.Text = txt.Text.Substring(0, 7);
                            }
                            break;
                        case "PositionTagTxt":
                            double pgTag = double.Parse(txt.Text);
                            // The raw typed value is compared with a bound chosen first by
                            // unitType and then by DPI, with 0 as the lower bound and the
                            // fallback. A unit other than dot, mm, cm or inch, or a DPI outside
                            // the three listed, leaves the value unchecked.
                            if (unitType == "dot")
                            {
                                if (pgTag < 0 || pgTag > 9999)
                                {
                                    MessageBox.Show(FindResource("ExceedLimits") as string);
                                    txt.Text = "0";
                                }
                            }
                            else if (unitType == "mm")
                            {
                                switch (UnitChange.PrinterDPI)
                                {
                                    case 203:
                                        // The bound is 1249.875 rounded to one decimal, which
                                        // gives 1249.9. At 300 DPI the same rounding turns 833.25
                                        // into 833.3, so 833.3 mm passes and 833.31 resets to 0.
                                        if (pgTag < 0 || pgTag > Math.Round(1229.875 + 20, 1, MidpointRounding.AwayFromZero))
                                        {
                                            MessageBox.Show(FindResource("ExceedLimits") as string);
                                            txt.Text = "0";
                                        }
                                        break;
                                    case 300:
                                        if (pgTag < 0 || pgTag > Math.Round(823.25 + 10, 1, MidpointRounding.AwayFromZero))
                                        {
                                            MessageBox.Show(FindResource("ExceedLimits") as string);
                                            txt.Text = "0";
                                        }
                                        break;
                                    case 600:
                                        if (pgTag < 0 || pgTag > Math.Round(406.625 + 10, 1, MidpointRounding.AwayFromZero))
                                        {
                                            MessageBox.Show(FindResource("ExceedLimits") as string);
                                            txt.Text = "0";
                                        }
                                        break;
                                }
                            }
                            else if (unitType == "cm")
                            {
                                switch (UnitChange.PrinterDPI)
                                {
                                    case 203:
                                        // Centimetre bounds keep two decimals. At 203 DPI,
                                        // 124.9875 rounds to 124.99.
                                        if (pgTag < 0 || pgTag > Math.Round(122.9875 + 2, 2, MidpointRounding.AwayFromZero))
                                        {
                                            MessageBox.Show(FindResource("ExceedLimits") as string);
                                            txt.Text = "0";
                                        }
                                        break;
                                    case 300:
                                        if (pgTag < 0 || pgTag > Math.Round(81.325 + 1, 2, MidpointRounding.AwayFromZero))
                                        {
                                            MessageBox.Show(FindResource("ExceedLimits") as string);
                                            txt.Text = "0";
                                        }
                                        break;
                                    case 600:
                                        if (pgTag < 0 || pgTag > Math.Round(40.6625 + 1, 2, MidpointRounding.AwayFromZero))
                                        {
                                            MessageBox.Show(FindResource("ExceedLimits") as string);
                                            txt.Text = "0";
                                        }
                                        break;
                                }
                            }
                            else if (unitType == "inch")
                            {
                                // The inch bound is derived from 9999 divided by the DPI. At 203
                                // DPI, 9999 / 203 = 49.2561…, which rounds to 49.256 at three
                                // decimals.
                                if (pgTag < 0 || pgTag > Math.Round(9999.0 / UnitChange.PrinterDPI, 3, MidpointRounding.AwayFromZero))
                                {
                                    MessageBox.Show(FindResource("ExceedLimits") as string);
                                    txt.Text = "0";
                                }
                            }


                            break;
                        case "LengthOfVoidPrintoutTxt":
                            // This case repeats the PositionTagTxt tables figure for figure, so
                            // the two fields keep equal ranges only while both tables are edited
                            // together.
                            double lovPt = double.Parse(txt.Text);
                            if (unitType == "dot")
                            {
                                if (lovPt < 0 || lovPt > 9999)
                                {
                                    MessageBox.Show(FindResource("ExceedLimits") as string);
                                    txt.Text = "0";
                                }
                            }
                            else if (unitType == "mm")
                            {
                                switch (UnitChange.PrinterDPI)
                                {
                                    case 203:
                                        if (lovPt < 0 || lovPt > Math.Round(1229.875 + 20, 1, MidpointRounding.AwayFromZero))
                                        {
                                            MessageBox.Show(FindResource("ExceedLimits") as string);
                                            txt.Text = "0";
                                        }
                                        break;
                                    case 300:
                                        if (lovPt < 0 || lovPt > Math.Round(823.25 + 10, 1, MidpointRounding.AwayFromZero))
                                        {
                                            MessageBox.Show(FindResource("ExceedLimits") as string);
                                            txt.Text = "0";
                                        }
                                        break;
                                    case 600:
                                        if (lovPt < 0 || lovPt > Math.Round(406.625 + 10, 1, MidpointRounding.AwayFromZero))
                                        {
                                            MessageBox.Show(FindResource("ExceedLimits") as string);
                                            txt.Text = "0";
                                        }
                                        break;
                                }
                            }
                            else if (unitType == "cm")
                            {
                                switch (UnitChange.PrinterDPI)
                                {
                                    case 203:
                                        if (lovPt < 0 || lovPt > Math.Round(122.9875 + 2, 2, MidpointRounding.AwayFromZero))
                                        {
                                            MessageBox.Show(FindResource("ExceedLimits") as string);
                                            txt.Text = "0";
                                        }
                                        break;
                                    case 300:
                                        if (lovPt < 0 || lovPt > Math.Round(81.325 + 1, 2, MidpointRounding.AwayFromZero))
                                        {
                                            MessageBox.Show(FindResource("ExceedLimits") as string);
                                            txt.Text = "0";
                                        }
                                        break;
                                    case 600:
                                        if (lovPt < 0 || lovPt > Math.Round(40.6625 + 1, 2, MidpointRounding.AwayFromZero))
                                        {
                                            MessageBox.Show(FindResource("ExceedLimits") as string);
                                            txt.Text = "0";
                                        }
                                        break;
                                }
                            }
                            else if (unitType == "inch")
                            {
                                if (lovPt < 0 || lovPt > Math.Round(9999.0 / UnitChange.PrinterDPI, 3, MidpointRounding.AwayFromZero))
                                {
                                    MessageBox.Show(FindResource("ExceedLimits") as string);
                                    txt.Text = "0";
                                }
                            }
                            break;
                        case "ReserveBlankLenTxt":
                            // The reserve blank length is checked on the converted value against a
                            // limit that depends on DPI. A DPI other than 203, 300 or 600 skips
                            // the check, and a failing value resets to 0.
                            switch (UnitChange.PrinterDPI)
                            {
                                case 203:
                                    if (num < 0 || num > 2037)
                                    {
                                        MessageBox.Show(FindResource("ExceedLimits") as string);
                                        txt.Text = "0";
                                    }
                                    break;
                                case 300:
                                    if (num < 0 || num > 3011)
                                    {
                                        MessageBox.Show(FindResource("ExceedLimits") as string);
                                        txt.Text = "0";
                                    }
                                    break;
                                case 600:
                                    if (num < 0 || num > 6023)
                                    {
                                        MessageBox.Show(FindResource("ExceedLimits") as string);
                                        txt.Text = "0";
                                    }
                                    break;
                            }

                            break;
                        // The starting-block boxes have no range rule. They still had to survive
                        // the numeric conversion above, so letters in them end in the catch block.
                        case "StartingBlockTxt":
                            break;
                        case "StartingBlockReadGen2Txt":
                            break;
                        case "NumberOfCharactersReadTxt":
                            // A negative count resets to 12, the same fallback the catch block
                            // writes for this box.
                            if (num < 0)
                            {
                                MessageBox.Show(FindResource("ExceedLimits") as string);
                                txt.Text = "12";
                            }
                            break;

                        #region 国军标界面数据运算
                        case "StartingBlockGJBTxt":
                            break;
                        case "ReadStartingBlockGJBTxt":
                            break;
                        case "NumberOfCharactersReadGJBTxt":
                            if (num < 0)
                            {
                                MessageBox.Show(FindResource("ExceedLimits") as string);
                                txt.Text = "12";
                            }
                            break;
                        #endregion
                        #region 防止超出范围
                        case "pulse0GPO1Txt":
                        case "pulse0GPO2Txt":
                        case "pulse0GPO3Txt":
                        case "pulse0GPO4Txt":
                        case "pulse0GPO5Txt":
                        case "pulse0GPO6Txt":
                        case "pulse0GPO7Txt":
                        case "pulse1GPO1Txt":
                        case "pulse1GPO2Txt":
                        case "pulse1GPO3Txt":
                        case "pulse1GPO4Txt":
                        case "pulse1GPO5Txt":
                        case "pulse1GPO6Txt":
                        case "pulse1GPO7Txt":
                        case "pulseGPI1Txt":
                        case "pulseGPI2Txt":
                        case "pulseGPI3Txt":
                        case "pulseGPI4Txt":
                        case "delay0GPO1Txt":
                        case "delay0GPO2Txt":
                        case "delay0GPO3Txt":
                        case "delay0GPO4Txt":
                        case "delay0GPO5Txt":
                        case "delay0GPO6Txt":
                        case "delay0GPO7Txt":
                        case "delay1GPO1Txt":
                        case "delay1GPO2Txt":
                        case "delay1GPO3Txt":
                        case "delay1GPO4Txt":
                        case "delay1GPO5Txt":
                        case "delay1GPO6Txt":
                        case "delay1GPO7Txt":
                        case "GPI1UnitTxt":
                        case "GPI2UnitTxt":
                        case "GPI3UnitTxt":
                        case "GPI4UnitTxt":
                            // Pulse, delay and unit boxes for the GPO and GPI lines are parsed as
                            // whole numbers from the raw text. They must lie from 0 to 32000 and
                            // reset to 0 otherwise.
                            int _num = int.Parse(txt.Text);
                            if (_num < 0 || _num > 32000)
                            {
                                MessageBox.Show(FindResource("ExceedLimits") as string);
                                txt.Text = "0";
                            }
                            break;
                        case "RAMTxt":
                            // RAM only has a minimum; any value below 8 is raised to 8, and there
                            // is no upper limit.
                            if (int.Parse(txt.Text) < 8)
                            {
                                MessageBox.Show(FindResource("ExceedLimits") as string);
                                txt.Text = "8";
                            }
                            break;
                            #endregion
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the parsing or conversion lands here, for example a
                    // FormatException from letters or an OverflowException from int.Parse. The box
                    // then gets "0", except the two character-count boxes below.
                    MessageBox.Show(FindResource("ErrorFormat") as string);
                    txt.Text = "0";
                    // This compares the box with the two named fields by reference, so those
                    // counts fall back to 12 just as their range check does.
                    if (txt == NumberOfCharactersReadTxt || txt == NumberOfCharactersReadGJBTxt)
                    {
                        txt.Text = "12";
                    }
                }



            }
        }

        private void WifiMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 collapses both the module and the IP groups, which makes
            // WifiColumnVisibility show the access-point group instead. Indices other than 0 and 1
            // change nothing.
            if (this.WifiModeCome.SelectedIndex == 0)
            {
                WifiColumnVisibility(Visibility.Collapsed, Visibility.Collapsed);
            }
            else if (this.WifiModeCome.SelectedIndex == 1)
            {
                WifiColumnVisibility(Visibility.Visible, Visibility.Visible);
                // No IP-mode selection (-1) is treated like index 0. The IP, mask and gateway
                // boxes become editable with a fully transparent (alpha 0) theme colour, while
                // index 1 disables them with the same colour fully opaque. The width is 113 in
                // every branch.
                if (this.IPModeCome.SelectedIndex == 0 || this.IPModeCome.SelectedIndex == -1)
                {
                    // Any CurrentTheme other than "Light" gets the dark grey (66, 66, 66).
                    if (CurrentTheme == "Light")
                    {
                        IPAddrBoxIsEnabled(true, Color.FromArgb(0, 241, 244, 247), 113);
                    }
                    else
                    {
                        IPAddrBoxIsEnabled(true, Color.FromArgb(0, 66, 66, 66), 113);
                    }
                }
                else if (this.IPModeCome.SelectedIndex == 1)
                {
                    if (CurrentTheme == "Light")
                    {
                        IPAddrBoxIsEnabled(false, Color.FromArgb(255, 241, 244, 247), 113);
                    }
                    else
                    {
                        IPAddrBoxIsEnabled(false, Color.FromArgb(255, 66, 66, 66), 113);
                    }
                }
            }
        }

        /// <summary>
        /// 选择加密类型ComboBox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AuthCom_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 offers only NONE as the encryption choice, and any other index offers only
            // TKIP and AES. Items that are not offered are both collapsed and disabled.
            if (AuthCom.SelectedIndex == 0)
            {
                this.NONEComboBoxItem.IsEnabled = true;
                this.NONEComboBoxItem.Visibility = Visibility.Visible;
                this.TKIPComboBoxItem.Visibility = Visibility.Collapsed;
                this.AESComboBoxItem.Visibility = Visibility.Collapsed;
                this.TKIPComboBoxItem.IsEnabled = false;
                this.AESComboBoxItem.IsEnabled = false;
                // A current encryption choice that does not fit the new authentication is cleared.
                // For example, switching AuthCom to 0 while EncrypCom shows "AES" sets
                // SelectedIndex to -1, but "NONE" is kept. EncrypCom.Text holds the text of the
                // selected item.
                if (EncrypCom.SelectedIndex != -1)
                {
                    if (EncrypCom.Text != "NONE")
                    {
                        EncrypCom.SelectedIndex = -1;
                    }
                }
            }
            else
            {
                this.NONEComboBoxItem.Visibility = Visibility.Collapsed;
                this.NONEComboBoxItem.IsEnabled = false;
                this.TKIPComboBoxItem.IsEnabled = true;
                this.TKIPComboBoxItem.Visibility = Visibility.Visible;
                this.AESComboBoxItem.IsEnabled = true;
                this.AESComboBoxItem.Visibility = Visibility.Visible;
                // This is the reverse rule: with TKIP and AES on offer, a leftover "NONE"
                // selection is cleared and a TKIP or AES choice stays.
                if (EncrypCom.SelectedIndex != -1)
                {
                    if (EncrypCom.Text == "NONE")
                    {
                        EncrypCom.SelectedIndex = -1;
                    }
                }
            }
        }

        private void IPModeCome_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Choosing an IP mode forces the Wi-Fi mode to index 1. When that index actually
            // changes, WPF raises WifiMode_SelectionChanged, which already applies the IP box
            // state. The calls below repeat that work so it also happens when the Wi-Fi mode was
            // already 1.
            this.WifiModeCome.SelectedIndex = 1;
            WifiColumnVisibility(Visibility.Visible, Visibility.Visible);
            // Unlike WifiMode_SelectionChanged, this handler does not cover -1. With no IP-mode
            // selection neither branch runs, and the boxes keep their current state.
            if (this.IPModeCome.SelectedIndex == 0)
            {
                if (CurrentTheme == "Light")
                {
                    IPAddrBoxIsEnabled(true, Color.FromArgb(0, 241, 244, 247), 113);
                }
                else
                {
                    IPAddrBoxIsEnabled(true, Color.FromArgb(0, 66, 66, 66), 113);
                }
            }
            else if (this.IPModeCome.SelectedIndex == 1)
            {
                if (CurrentTheme == "Light")
                {
                    IPAddrBoxIsEnabled(false, Color.FromArgb(255, 241, 244, 247), 113);
                }
                else
                {
                    IPAddrBoxIsEnabled(false, Color.FromArgb(255, 66, 66, 66), 113);
                }
            }
        }

        /// <summary>
        /// IP模式切换
        /// </summary>
        /// <param name="isEnabled"></param>
        private void IPAddrBoxIsEnabled(bool isEnabled, Color bakcgroundcolor, int uiWidth)
        {
            // The IP, mask and gateway boxes always change together. Background and border get the
            // same colour, so an opaque colour hides the border into the fill, and each property
            // receives its own new brush.
            this.IPTxt.IsEnabled = isEnabled;
            this.MaskTxt.IsEnabled = isEnabled;
            this.GatewayTxt.IsEnabled = isEnabled;
            this.IPTxt.Background = new SolidColorBrush(bakcgroundcolor);
            this.IPTxt.BorderBrush = new SolidColorBrush(bakcgroundcolor);
            this.IPTxt.Width = uiWidth;
            this.MaskTxt.Background = new SolidColorBrush(bakcgroundcolor);
            this.MaskTxt.BorderBrush = new SolidColorBrush(bakcgroundcolor);
            this.MaskTxt.Width = uiWidth;
            this.GatewayTxt.Background = new SolidColorBrush(bakcgroundcolor);
            this.GatewayTxt.BorderBrush = new SolidColorBrush(bakcgroundcolor);
            this.GatewayTxt.Width = uiWidth;
        }

        /// <summary>
        /// 蓝牙WIFI列的显示
        /// </summary>
        /// <param name="isModuleVivsible"></param>
        private void WifiColumnVisibility(Visibility isModuleVivsible, Visibility isIPVisibility)
        {
            // The access-point group is the inverse of the module group. Visible hides it, and
            // Collapsed shows it and repaints APTxt opaque in the theme colour. Any other
            // Visibility value, such as Hidden, leaves the access-point group untouched.
            if (isModuleVivsible == Visibility.Visible)
            {
                this.APNameLabel.Visibility = Visibility.Collapsed;
                this.APNameTxt.Visibility = Visibility.Collapsed;
                this.APAddressLabel.Visibility = Visibility.Collapsed;
                this.APPortNumberLabel.Visibility = Visibility.Collapsed;
                this.APPortNoTxt.Visibility = Visibility.Collapsed;
                this.APTxt.Visibility = Visibility.Collapsed;
                this.APTxtBorder.Visibility = Visibility.Collapsed;
            }
            else if (isModuleVivsible == Visibility.Collapsed)
            {
                this.APNameLabel.Visibility = Visibility.Visible;
                this.APNameTxt.Visibility = Visibility.Visible;
                this.APAddressLabel.Visibility = Visibility.Visible;
                this.APPortNumberLabel.Visibility = Visibility.Visible;
                this.APPortNoTxt.Visibility = Visibility.Visible;
                this.APTxt.Visibility = Visibility.Visible;
                this.APTxtBorder.Visibility = Visibility.Visible;
                if (CurrentTheme == "Light")
                {
                    this.APTxt.Background = new SolidColorBrush(Color.FromArgb(255, 241, 244, 247));
                    this.APTxt.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 241, 244, 247));
                }
                else
                {
                    this.APTxt.Background = new SolidColorBrush(Color.FromArgb(255, 66, 66, 66));
                    this.APTxt.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 66, 66, 66));
                }
            }
            // The SSID, authentication, encryption, password, search, IP-mode, printer-name and
            // port controls take the first argument directly.
            this.SSIDNoteLabel.Visibility = isModuleVivsible;
            this.APSSIDTxt.Visibility = isModuleVivsible;
            this.AuthCom.Visibility = isModuleVivsible;
            this.EncrypCom.Visibility = isModuleVivsible;
            this.PwdTxt.Visibility = isModuleVivsible;
            this.APSSIDLabel.Visibility = isModuleVivsible;
            this.AuthLabel.Visibility = isModuleVivsible;
            this.EncryLabel.Visibility = isModuleVivsible;
            this.PwdLabel.Visibility = isModuleVivsible;
            this.SearchAPBtn.Visibility = isModuleVivsible;

            this.IPModeLabel.Visibility = isModuleVivsible;
            this.PrinterNameLabel.Visibility = isModuleVivsible;
            this.PortNumberLabel.Visibility = isModuleVivsible;
            this.IPModeCome.Visibility = isModuleVivsible;
            this.PrinterNameTxt.Visibility = isModuleVivsible;
            this.PortNoTxt.Visibility = isModuleVivsible;
            this.PortNoTxt.Visibility = isModuleVivsible;

            // The IP boxes and their labels follow the second argument independently, although
            // every call in the handlers above passes the same value for both arguments.
            this.IPTxt.Visibility = isIPVisibility;
            this.GatewayTxt.Visibility = isIPVisibility;
            this.MaskTxt.Visibility = isIPVisibility;
            this.IPAddressLabel.Visibility = isIPVisibility;
            this.GatewayLabel.Visibility = isIPVisibility;
            this.MaskLabel.Visibility = isIPVisibility;
        }

        /// <summary>
        /// 判断传感器设置是否有值为空
        /// </summary>
        /// <returns></returns>
        private bool CheckSensorComboBoxEmpty()
        {
            // The result starts false and is set true by each missing selection. It therefore
            // returns true when at least one required combo box has nothing selected.
            bool comboBoxHasEmpty = false;
            // With AutoSeeLevelCom at 0, both ManSee level combos need a selection. At 1, the
            // answer depends on the reference-sensor combos. Any other index adds no requirement
            // from this branch.
            switch (AutoSeeLevelCom.SelectedIndex)
            {
                case -1:
                    comboBoxHasEmpty = true;
                    break;
                case 0:
                    if (ManSeeEmitLevelCom.SelectedIndex == -1 || ManSeeReadLevelCom.SelectedIndex == -1)
                    {
                        comboBoxHasEmpty = true;
                    }
                    break;
                case 1:
                    // With AutoRefLevelCom at -1 the answer is empty, and at 0 both ManRef combos
                    // are required. For example, AutoSee 1, AutoRef 0, ManRefEmit 2 and ManRefRead
                    // -1 returns true.
                    switch (AutoRefLevelCom.SelectedIndex)
                    {
                        case -1:
                            comboBoxHasEmpty = true;
                            break;
                        case 0:
                            if (ManRefEmitLevelCom.SelectedIndex == -1 || ManRefReadLevelCom.SelectedIndex == -1)
                            {
                                comboBoxHasEmpty = true;
                            }
                            break;
                    }
                    break;
            }
            // The ribbon combo is required whatever the branches above decided.
            if (RibbonSilverTailCom.SelectedIndex == -1)
            {
                comboBoxHasEmpty = true;
            }
            return comboBoxHasEmpty;
        }

        /// <summary>
        /// 设置见带传感器灵敏度的可视性
        /// </summary>
        /// <param name="visibility"></param>
        private void SetRefSensorLevelVisibility(Visibility visibility)
        {
            // These combos are the ones CheckSensorComboBoxEmpty requires when AutoRefLevelCom is
            // at 0. Hiding them does not clear their selection, and the check ignores visibility.
            ManRefEmitLevelLab.Visibility = visibility;
            ManRefEmitLevelCom.Visibility = visibility;
            ManRefReadLevelLab.Visibility = visibility;
            ManRefReadLevelCom.Visibility = visibility;
        }

        /// <summary>
        /// 纸张传感器设置
        /// </summary>
        /// <param name="visibility"></param>
        private void SetSeeSensorLevelVisibility(Visibility visibility)
        {
            // These are the two ManSee emit and read label-and-combo pairs, the counterparts that
            // CheckSensorComboBoxEmpty requires when AutoSeeLevelCom is at 0.
            ManSeeEmitLevelLab.Visibility = visibility;
            ManSeeEmitLevelCom.Visibility = visibility;
            ManSeeReadLevelLab.Visibility = visibility;
            ManSeeReadLevelCom.Visibility = visibility;
        }
    }
}
