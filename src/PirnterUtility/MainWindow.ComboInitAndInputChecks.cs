/*
 * Fills the main window's combo boxes with fixed value ranges, converts the label-geometry fields
 * when the measurement unit changes, and checks and filters what the user types.
 * UnitCom_SelectionChanged zero-fills blank fields, converts each one from the unit held in
 * unitType to the newly chosen unit through UnitChange, and only then stores the new unit, so
 * unitType names the unit of the text on screen. The Check*Empty methods scan the direct children
 * of two StackPanels and report whether anything is left blank. The two GN change handlers record
 * in Config which settings the user touched. LimitChk_LostFocus passes a field and the current
 * unit to checkIfExeedLimit.
 */
using PirnterUtility.Tool;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Resources;
using GalaSoft.MvvmLight;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Net.Sockets;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;
using InTheHand.Net;
using System.Windows.Threading;
using PirnterUtility.Models;

namespace PirnterUtility
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {
        #region main window - Initialize 初始化
        /// <summary>
        /// Gives each combo box its fixed item list; the index-to-value offsets chosen here are the
        /// ones the RFID and RS-232 reply handlers rely on when they turn device values back into a
        /// SelectedIndex.
        /// </summary>
        private void initialCombobox()
        {
            // Density offers 0 through 15, sixteen items, so a density value and its index are the
            // same number.
            List<int> tempList = new List<int>();
            for (int nIndex = 0; nIndex <= 15; nIndex++)
            {
                tempList.Add(nIndex);
            }
            DensityCom.ItemsSource = tempList;

            // Speed offers 1 through 15: index 0 holds 1, so a speed value is its index plus one.
            List<int> tempList2 = new List<int>();
            for (int nIndex = 0; nIndex < 15; nIndex++)
            {
                tempList2.Add(nIndex + 1);
            }
            SpeedCom.ItemsSource = tempList2;

            // Tag types run from 1 to 10, which is why SetRFIDColumnData selects smTagType minus
            // one.
            List<int> tagTypeList = new List<int>();
            for (int nIndex = 1; nIndex <= 10; nIndex++)
            {
                tagTypeList.Add(nIndex);
            }

            // One pass of i from 0 to 10 builds three lists with different starts: write retries 0
            // to 10 (index equals value), labels to try encoding 1 to 10 (index is value minus
            // one) and void print speed 2 to 10 (index is value minus two); a void print speed of
            // 4, for example, lands on index 2.
            List<int> writeRetriesList = new List<int>();
            List<int> tryEncodingLabelsList = new List<int>();
            List<int> voidPrintSpeedList = new List<int>();
            for (int i = 0; i <= 10; i++)
            {
                // Stops at ten entries: i from 0 to 9 adds 1 to 10.
                if (i < 10)
                {
                    tryEncodingLabelsList.Add(i + 1);
                }
                // Stops at nine entries: i from 0 to 8 adds 2 to 10.
                if (i < 9)
                {
                    voidPrintSpeedList.Add(i + 2);
                }

                writeRetriesList.Add(i);
            }
            TagTypeCom.ItemsSource = tagTypeList;
            WriteRetriesCom.ItemsSource = writeRetriesList;
            TryEncodingLabelsCom.ItemsSource = tryEncodingLabelsList;
            VoidPrintSpeedCom.ItemsSource = voidPrintSpeedList;

            //BaudRate
            List<int> tmpBaudRateList = new List<int>();
            // The order of these eight rates must stay in step with the switch in
            // SetRS232ColumnData, which maps 1200 to index 0 and 115200 to index 7.
            tmpBaudRateList.Add(1200);
            tmpBaudRateList.Add(2400);
            tmpBaudRateList.Add(4800);
            tmpBaudRateList.Add(9600);
            tmpBaudRateList.Add(19200);
            tmpBaudRateList.Add(38400);
            tmpBaudRateList.Add(57600);
            tmpBaudRateList.Add(115200);
            BaudRateCom.ItemsSource = tmpBaudRateList;
            // Starts the unit selector on the index that UnitCom_SelectionChanged treats as
            // millimetres.
            UnitCom.SelectedIndex = One_Degree;

            //PC Port
            CharBitCom.ItemsSource = ListItems.getCharBitsList();
            EmulationTypeCom.ItemsSource = ListItems.getEmulationList();
            KBDLanCom.ItemsSource = ListItems.getKBDCountryList();
            // The combo box lists the values of the collection that get8BitsList returns, not its
            // keys.
            CodePageCom.ItemsSource = ListItems.get8BitsList().Values;
            
        }
        #endregion


        /// <summary>
        /// Rewrites every length field in the newly chosen unit. Each case zero-fills blanks first,
        /// converts from the unit still stored in unitType, and only then stores the new unit name;
        /// storing it earlier would make UnitChange convert from the wrong unit. For example,
        /// choosing mm while 80 dots are shown passes 80 and "dot" to OtherstoMillim.
        /// </summary>
        private void UnitCom_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Nothing is converted while the selector has no selection.
            if (UnitCom.SelectedIndex != ComboBox_No_Selection)
            {
                switch (UnitCom.SelectedIndex)
                {
                    case Zero_Degree://ㄉ
                        {
                            // In the dot and mm cases the conversion is skipped while unitType is
                            // still null, so the first selection only records the unit and updates
                            // the layout.
                            if (unitType != null)//點ㄉ改變及排至ㄉ為止
                            {
                                // Blank fields must become "0" before double.Parse runs, because
                                // it throws FormatException on an empty string.
                                CheckUnitColumnNotEmpty();//所有的數字欄位，如果為空則寫入0
                                // These three fields are zero-filled by name, in addition to the
                                // panel scan done by CheckUnitColumnNotEmpty.
                                if (PositionTagTxt.Text == "") PositionTagTxt.Text = "0";//Tag Begin
                                if (LengthOfVoidPrintoutTxt.Text == "") LengthOfVoidPrintoutTxt.Text = "0";//Void printout length
                                if (ReserveBlankLenTxt.Text == "") ReserveBlankLenTxt.Text = "0";//Reserve blank length

                                // Each conversion parses the text as a double and writes back the
                                // string UnitChange returns, so the text shown uses whatever
                                // format that helper produces.
                                FeedOffsetBox.Text = UnitChange.OtherstoPixel(double.Parse(FeedOffsetBox.Text), unitType);//FeedOffset

                                ShiftXTxt.Text = UnitChange.OtherstoPixel(double.Parse(ShiftXTxt.Text), unitType);//ShiftX
                                ShiftYTxt.Text = UnitChange.OtherstoPixel(double.Parse(ShiftYTxt.Text), unitType);//ShiftY
                                LabelWidthTxt.Text = UnitChange.OtherstoPixel(double.Parse(LabelWidthTxt.Text), unitType);//Label width
                                LabelHeightTxt.Text = UnitChange.OtherstoPixel(double.Parse(LabelHeightTxt.Text), unitType);//Label height
                                LayoutHeightTxt.Text = UnitChange.OtherstoPixel(double.Parse(LayoutHeightTxt.Text), unitType);//Layout height
                                GapDistanceTxt.Text = UnitChange.OtherstoPixel(double.Parse(GapDistanceTxt.Text), unitType);//Gap distance
                                GapOffsetTxt.Text = UnitChange.OtherstoPixel(double.Parse(GapOffsetTxt.Text), unitType);//Gap offset
                                BLineThicknessTxt.Text = UnitChange.OtherstoPixel(double.Parse(BLineThicknessTxt.Text), unitType);//B line thickness
                                BLineFeedLenTxt.Text = UnitChange.OtherstoPixel(double.Parse(BLineFeedLenTxt.Text), unitType);//B line feed length
                                ContinueOffsetTxt.Text = UnitChange.OtherstoPixel(double.Parse(ContinueOffsetTxt.Text), unitType);//continue offset
                                ReferenceXTxt.Text = UnitChange.OtherstoPixel(double.Parse(ReferenceXTxt.Text), unitType);//Reference X
                                ReferenceYTxt.Text = UnitChange.OtherstoPixel(double.Parse(ReferenceYTxt.Text), unitType);//Reference Y

                                PositionTagTxt.Text = UnitChange.OtherstoPixel(double.Parse(PositionTagTxt.Text), unitType);//Tag Begin
                                LengthOfVoidPrintoutTxt.Text = UnitChange.OtherstoPixel(double.Parse(LengthOfVoidPrintoutTxt.Text), unitType);//Void printout length
                                ReserveBlankLenTxt.Text = UnitChange.OtherstoPixel(double.Parse(ReserveBlankLenTxt.Text), unitType);//Reserve blank length
                            }

                            // Set after the conversions above, because they still need the
                            // previous unit.
                            unitType = "dot";

                            // The left margin of ReserveBlankLenTxt depends on the UI language:
                            // zh-TW and zh-CN use a different offset from all other languages.
                            if (Resourecs == "zh-TW" || Resourecs == "zh-CN")
                            {
                                ReserveBlankLenTxt.Margin = new Thickness(Set_MarginLeft_One, Set_MarginTop_Five, Zero_Degree, Set_MarginBottom_Seven);
                            }
                            else
                            {
                                ReserveBlankLenTxt.Margin = new Thickness(Set_MarginLeft_Eleven, Set_MarginTop_Five, Zero_Degree, Set_MarginBottom_Seven);
                            }

                            setLableUnitType(unitType);
                            break;
                        }
                    case One_Degree://mm
                        {
                            if (unitType != null)//點ㄉ改變及排至ㄉ為止
                            {
                                CheckUnitColumnNotEmpty();//所有的數字欄位，如果為空則寫入0
                                if (PositionTagTxt.Text == "") PositionTagTxt.Text = "0";//Tag Begin
                                if (LengthOfVoidPrintoutTxt.Text == "") LengthOfVoidPrintoutTxt.Text = "0";//Void printout length
                                if (ReserveBlankLenTxt.Text == "") ReserveBlankLenTxt.Text = "0";//Reserve blank length

                                FeedOffsetBox.Text = UnitChange.OtherstoMillim(double.Parse(FeedOffsetBox.Text), unitType);//Feed offset
                                ShiftXTxt.Text = UnitChange.OtherstoMillim(double.Parse(ShiftXTxt.Text), unitType);//ShiftX
                                ShiftYTxt.Text = UnitChange.OtherstoMillim(double.Parse(ShiftYTxt.Text), unitType);//ShiftY
                                LabelWidthTxt.Text = UnitChange.OtherstoMillim(double.Parse(LabelWidthTxt.Text), unitType);//Label width
                                LabelHeightTxt.Text = UnitChange.OtherstoMillim(double.Parse(LabelHeightTxt.Text), unitType);//Label height
                                LayoutHeightTxt.Text = UnitChange.OtherstoMillim(double.Parse(LayoutHeightTxt.Text), unitType);//Layout height
                                GapDistanceTxt.Text = UnitChange.OtherstoMillim(double.Parse(GapDistanceTxt.Text), unitType);//Gap distance
                                GapOffsetTxt.Text = UnitChange.OtherstoMillim(double.Parse(GapOffsetTxt.Text), unitType);//Gap offset
                                BLineThicknessTxt.Text = UnitChange.OtherstoMillim(double.Parse(BLineThicknessTxt.Text), unitType);//B line thickness
                                BLineFeedLenTxt.Text = UnitChange.OtherstoMillim(double.Parse(BLineFeedLenTxt.Text), unitType);//B line feed length
                                ContinueOffsetTxt.Text = UnitChange.OtherstoMillim(double.Parse(ContinueOffsetTxt.Text), unitType);//continue offset
                                ReferenceXTxt.Text = UnitChange.OtherstoMillim(double.Parse(ReferenceXTxt.Text), unitType);//Reference X
                                ReferenceYTxt.Text = UnitChange.OtherstoMillim(double.Parse(ReferenceYTxt.Text), unitType);//Reference Y

                                PositionTagTxt.Text = UnitChange.OtherstoMillim(double.Parse(PositionTagTxt.Text), unitType);//Tag Begin
                                LengthOfVoidPrintoutTxt.Text = UnitChange.OtherstoMillim(double.Parse(LengthOfVoidPrintoutTxt.Text), unitType);//Void printout length
                                ReserveBlankLenTxt.Text = UnitChange.OtherstoMillim(double.Parse(ReserveBlankLenTxt.Text), unitType);//Reserve blank length



                            }

                            unitType = "mm";

                            if (Resourecs == "zh-TW" || Resourecs == "zh-CN")
                            {
                                ReserveBlankLenTxt.Margin = new Thickness(Set_MarginLeft_One, Set_MarginTop_Five, Zero_Degree, Set_MarginBottom_Seven);
                            }
                            else
                            {
                                ReserveBlankLenTxt.Margin = new Thickness(Set_MarginLeft_Eleven, Set_MarginTop_Five, Zero_Degree, Set_MarginBottom_Seven);
                            }
                            setLableUnitType(unitType);

                            break;
                        }
                    // The cm and inch cases convert without the null check on unitType used above,
                    // so they need a unit to have been chosen before.
                    case Two_Degree://cm
                        {
                            CheckUnitColumnNotEmpty();//所有的數字欄位，如果為空則寫入0
                            if (PositionTagTxt.Text == "") PositionTagTxt.Text = "0";//Tag Begin
                            if (LengthOfVoidPrintoutTxt.Text == "") LengthOfVoidPrintoutTxt.Text = "0";//Void printout length
                            if (ReserveBlankLenTxt.Text == "") ReserveBlankLenTxt.Text = "0";//Reserve blank length



                            FeedOffsetBox.Text = UnitChange.OtherstoCm(double.Parse(FeedOffsetBox.Text), unitType);//Feed offset
                            ShiftXTxt.Text = UnitChange.OtherstoCm(double.Parse(ShiftXTxt.Text), unitType);//ShiftX
                            ShiftYTxt.Text = UnitChange.OtherstoCm(double.Parse(ShiftYTxt.Text), unitType);//ShiftY
                            LabelWidthTxt.Text = UnitChange.OtherstoCm(double.Parse(LabelWidthTxt.Text), unitType);//Label width
                            LabelHeightTxt.Text = UnitChange.OtherstoCm(double.Parse(LabelHeightTxt.Text), unitType);//Label height
                            LayoutHeightTxt.Text = UnitChange.OtherstoCm(double.Parse(LayoutHeightTxt.Text), unitType);//Layout height
                            GapDistanceTxt.Text = UnitChange.OtherstoCm(double.Parse(GapDistanceTxt.Text), unitType);//Gap distance
                            GapOffsetTxt.Text = UnitChange.OtherstoCm(double.Parse(GapOffsetTxt.Text), unitType);//Gap offset
                            BLineThicknessTxt.Text = UnitChange.OtherstoCm(double.Parse(BLineThicknessTxt.Text), unitType);//B line thickness
                            BLineFeedLenTxt.Text = UnitChange.OtherstoCm(double.Parse(BLineFeedLenTxt.Text), unitType);//B line feed length
                            ContinueOffsetTxt.Text = UnitChange.OtherstoCm(double.Parse(ContinueOffsetTxt.Text), unitType);//continue offset
                            ReferenceXTxt.Text = UnitChange.OtherstoCm(double.Parse(ReferenceXTxt.Text), unitType);//Reference X
                            ReferenceYTxt.Text = UnitChange.OtherstoCm(double.Parse(ReferenceYTxt.Text), unitType);//Reference Y

                            PositionTagTxt.Text = UnitChange.OtherstoCm(double.Parse(PositionTagTxt.Text), unitType);//Tag Begin
                            LengthOfVoidPrintoutTxt.Text = UnitChange.OtherstoCm(double.Parse(LengthOfVoidPrintoutTxt.Text), unitType);//Void printout length
                            ReserveBlankLenTxt.Text = UnitChange.OtherstoCm(double.Parse(ReserveBlankLenTxt.Text), unitType);//Reserve blank length

                            unitType = "cm";

                            if (Resourecs == "zh-TW" || Resourecs == "zh-CN")
                            {
                                // For cm the margin uses the Four and Fifteen constants instead of
                                // the One and Eleven used by the other units.
                                ReserveBlankLenTxt.Margin = new Thickness(Set_MarginLeft_Four, Set_MarginTop_Five, Zero_Degree, Set_MarginBottom_Seven);
                            }
                            else
                            {
                                ReserveBlankLenTxt.Margin = new Thickness(Set_MarginLeft_Fifteen, Set_MarginTop_Five, Zero_Degree, Set_MarginBottom_Seven);
                            }

                            setLableUnitType(unitType);
                            break;
                        }

                    // Case 3 is the inch entry; it keeps the same order: zero-fill, convert, then
                    // store the unit.
                    case 3://inch
                        {
                            CheckUnitColumnNotEmpty();//所有的數字欄位，如果為空則寫入0
                            if (PositionTagTxt.Text == "") PositionTagTxt.Text = "0";//Tag Begin
                            if (LengthOfVoidPrintoutTxt.Text == "") LengthOfVoidPrintoutTxt.Text = "0";//Void printout length
                            if (ReserveBlankLenTxt.Text == "") ReserveBlankLenTxt.Text = "0";//Reserve blank length



                            FeedOffsetBox.Text = UnitChange.OtherstoInch(double.Parse(FeedOffsetBox.Text), unitType);//Feed offset
                            ShiftXTxt.Text = UnitChange.OtherstoInch(double.Parse(ShiftXTxt.Text), unitType);//ShiftXTxt
                            ShiftYTxt.Text = UnitChange.OtherstoInch(double.Parse(ShiftYTxt.Text), unitType);//ShiftYTxt
                            LabelWidthTxt.Text = UnitChange.OtherstoInch(double.Parse(LabelWidthTxt.Text), unitType);//Label width
                            LabelHeightTxt.Text = UnitChange.OtherstoInch(double.Parse(LabelHeightTxt.Text), unitType);//Label height
                            LayoutHeightTxt.Text = UnitChange.OtherstoInch(double.Parse(LayoutHeightTxt.Text), unitType);//Layout height
                            GapDistanceTxt.Text = UnitChange.OtherstoInch(double.Parse(GapDistanceTxt.Text), unitType);//Gap distance
                            GapOffsetTxt.Text = UnitChange.OtherstoInch(double.Parse(GapOffsetTxt.Text), unitType);//Gap offset
                            BLineThicknessTxt.Text = UnitChange.OtherstoInch(double.Parse(BLineThicknessTxt.Text), unitType);//B line thickness
                            BLineFeedLenTxt.Text = UnitChange.OtherstoInch(double.Parse(BLineFeedLenTxt.Text), unitType);//B line feed length
                            ContinueOffsetTxt.Text = UnitChange.OtherstoInch(double.Parse(ContinueOffsetTxt.Text), unitType);//continue offset
                            ReferenceXTxt.Text = UnitChange.OtherstoInch(double.Parse(ReferenceXTxt.Text), unitType);//Reference X
                            ReferenceYTxt.Text = UnitChange.OtherstoInch(double.Parse(ReferenceYTxt.Text), unitType);//Reference Y

                            PositionTagTxt.Text = UnitChange.OtherstoInch(double.Parse(PositionTagTxt.Text), unitType);//Tag Begin
                            LengthOfVoidPrintoutTxt.Text = UnitChange.OtherstoInch(double.Parse(LengthOfVoidPrintoutTxt.Text), unitType);//Void printout length
                            ReserveBlankLenTxt.Text = UnitChange.OtherstoInch(double.Parse(ReserveBlankLenTxt.Text), unitType);//Reserve blank length

                            unitType = "inch";

                            if (Resourecs == "zh-TW" || Resourecs == "zh-CN")
                            {
                                ReserveBlankLenTxt.Margin = new Thickness(Set_MarginLeft_One, Set_MarginTop_Five, Zero_Degree, Set_MarginBottom_Seven);
                            }
                            else
                            {
                                ReserveBlankLenTxt.Margin = new Thickness(Set_MarginLeft_Eleven, Set_MarginTop_Five, Zero_Degree, Set_MarginBottom_Seven);
                            }

                            setLableUnitType(unitType);

                            break;
                        }
                }

            }
        }

        /// <summary>
        /// Writes "0" into every empty TextBox directly inside GNPanelLeft and GNPanelRight; boxes
        /// nested deeper, for example inside a Border, are not reached.
        /// </summary>
        private void CheckUnitColumnNotEmpty()
        {
            foreach (var child in GNPanelLeft.Children)
            {

                // The test matches on the text of the full type name, so any control type whose
                // name contains "TextBox" is treated as one.
                if (child.GetType().ToString().Contains("TextBox"))
                {
                    if (((System.Windows.Controls.TextBox)child).Text == "")
                    {
                        ((System.Windows.Controls.TextBox)child).Text = "0";
                    }
                }
            }
            foreach (var child in GNPanelRight.Children)
            {

                if (child.GetType().ToString().Contains("TextBox"))
                {
                    if (((System.Windows.Controls.TextBox)child).Text == "")
                    {
                        ((System.Windows.Controls.TextBox)child).Text = "0";
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if any direct TextBox child of either panel is empty. A break leaves only
        /// the loop it is in, but the flag is never set back to false, so the scan of the right
        /// panel cannot undo a hit on the left.
        /// </summary>
        private bool CheckTextBoxEmpty(System.Windows.Controls.StackPanel leftPanel, System.Windows.Controls.StackPanel rightPanel)
        {
            Boolean isEmptyFlag = false;

            foreach (var child in leftPanel.Children)
            {

                if (child.GetType().ToString().Contains("TextBox"))
                {
                    if (((System.Windows.Controls.TextBox)child).Text == "")
                    {
                        isEmptyFlag = true;
                        break;
                    }
                }
            }
            foreach (var child in rightPanel.Children)
            {

                if (child.GetType().ToString().Contains("TextBox"))
                {
                    if (((System.Windows.Controls.TextBox)child).Text == "")
                    {
                        isEmptyFlag = true;
                        break;
                    }
                }
            }

            return isEmptyFlag;
        }

        /// <summary>
        /// Returns true if any direct ComboBox child of either panel has no selection. As in the
        /// text box check, a hit on the left panel stays true while the right panel is scanned.
        /// </summary>
        private bool CheckComboBoxEmpty(System.Windows.Controls.StackPanel leftPanel, System.Windows.Controls.StackPanel rightPanel)
        {
            Boolean isEmptyFlag = false;

            foreach (var child in leftPanel.Children)
            {
                if (child.GetType().ToString().Contains("ComboBox"))
                {
                    if (((System.Windows.Controls.ComboBox)child).SelectedIndex == ComboBox_No_Selection) //如果是-1，代表沒有寫入東西
                    {
                        isEmptyFlag = true;
                        break;
                    }
                }
            }
            foreach (var child in rightPanel.Children)
            {
                if (child.GetType().ToString().Contains("ComboBox"))
                {
                    if (((System.Windows.Controls.ComboBox)child).SelectedIndex == ComboBox_No_Selection)//如果是-1，代表沒有寫入東西
                    {
                        isEmptyFlag = true;
                        break;
                    }
                }
            }

            return isEmptyFlag;
        }

        /// <summary>
        /// Empty check for the WiFi form, with exceptions. An empty APNameTxt is allowed while
        /// WifiModeCome is at index 1. Text boxes wrapped in a Border are checked through the
        /// Border's Child; on the right panel this is done only when the Border is enabled.
        /// </summary>
        private Boolean CheckWifiTextBoxEmpty(System.Windows.Controls.StackPanel leftPanel, System.Windows.Controls.StackPanel rightPanel)
        {
            Boolean isEmptyFlag = false;

            foreach (var child in leftPanel.Children)
            {
                if (child.GetType().ToString().Contains("TextBox"))
                {
                    if (((System.Windows.Controls.TextBox)child).Text == "")
                    {
                        // Resetting the flag here changes nothing, because every true result
                        // breaks out of the loop at once and the flag is still false when this
                        // line runs.
                        if (WifiModeCome.SelectedIndex == 1 && ((System.Windows.Controls.TextBox)child).Name == "APNameTxt")//Infrastructure mode
                        {
                            isEmptyFlag = false;
                            continue;
                        }
                        isEmptyFlag = true;
                        break;
                    }
                }
                else if (child.GetType().ToString().Contains("Border"))
                {
                    // Each Border in this panel must hold a TextBox as its direct Child; any other
                    // child makes this cast throw InvalidCastException.
                    if (((TextBox)(((Border)child).Child)).Text == "")
                    {
                        isEmptyFlag = true;
                        break;
                    }
                }
            }
            foreach (var child in rightPanel.Children)
            {

                if (child.GetType().ToString().Contains("TextBox"))
                {
                    if (((System.Windows.Controls.TextBox)child).Text == "" && ((System.Windows.Controls.TextBox)child).Name != "PwdTxt")
                    {
                        isEmptyFlag = true;
                        break;
                    }
                }
                else if (child.GetType().ToString().Contains("Border"))
                {
                    if (((Border)child).IsEnabled && ((TextBox)(((Border)child).Child)).Text == "")
                    {
                        isEmptyFlag = true;
                        break;
                    }
                }
            }

            return isEmptyFlag;
        }


        /// <summary>
        /// Accepts a keystroke only if the text it would produce still fits a signed decimal: an
        /// optional leading minus, digits, and at most one dot followed by digits. With "12" and
        /// the caret after the 1, typing "-" would give "1-2", which fails, so the key is
        /// swallowed.
        /// </summary>
        private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex(@"^-{0,1}\d*(?:\.[0-9]*)?$");
            System.Windows.Controls.TextBox box = (System.Windows.Controls.TextBox)sender;
            // The text as it would be with the typed characters, so a minus after digits is refused.
            if (regex.IsMatch(box.Text.Remove(box.SelectionStart, box.SelectionLength).Insert(box.SelectionStart, e.Text)))
            {
                // The dot test looks at the current text, not at the text after the keystroke, so
                // a dot is refused even when it would replace a selected dot.
                if (e.Text == "." && box.Text.Contains(e.Text))
                {
                    e.Handled = true;
                }
                else
                {
                    e.Handled = false;
                }
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Setting Handled to true drops the typed text, so any character outside 0 to 9 is
        /// refused.
        /// </summary>
        private void NumberWithoutDotValidationTextBox(object sender, TextCompositionEventArgs e)
        {

            Regex regex = new Regex(@"[^0-9]+");//只能輸入數字
            e.Handled = regex.IsMatch(e.Text);
        }

        private void NumberAndLetterValidationTextBox(object sender, TextCompositionEventArgs e)
        {

            // Only ASCII letters and digits pass; spaces, punctuation and accented letters are
            // dropped.
            Regex regex = new Regex(@"^[A-Za-z0-9]+$");//只能輸入英文和數字
            if (regex.IsMatch(e.Text))
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        private void HexValidationTextBox(object sender, TextCompositionEventArgs e)
        {

            // Only upper-case hex digits pass, so typing "a" is refused while "A" is accepted.
            Regex regex = new Regex(@"^[A-F0-9]+$");//只能輸入HEX
            if (regex.IsMatch(e.Text))
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Enables the nine geometry fields once isReadGNData is set; this method never disables
        /// them.
        /// </summary>
        private void isEnabledLengthColumn()
        {
            if (isReadGNData)
            {
                LabelWidthTxt.IsEnabled = true;
                LayoutHeightTxt.IsEnabled = true;
                GapOffsetTxt.IsEnabled = true;
                BLineFeedLenTxt.IsEnabled = true;
                ContinueOffsetTxt.IsEnabled = true;
                ReferenceXTxt.IsEnabled = true;
                ReferenceYTxt.IsEnabled = true;
                ShiftXTxt.IsEnabled = true;
                ShiftYTxt.IsEnabled = true;
            }
        }

        #region TextBox change for GN command
        /// <summary>
        /// Records in Config which GN text field the user edited, keyed on the control's Name. A
        /// renamed control falls into default and its edits are no longer recorded. The flags are
        /// only set here, never cleared, and any Text assignment that reaches this handler sets
        /// them too, including the unit conversions above.
        /// </summary>
        private void GNTextbox_TextChanged(object sender, TextChangedEventArgs e)
        {

            string name = ((System.Windows.Controls.TextBox)sender).Name;

            switch (name)
            {
                case "FeedOffsetBox":
                    Config.isFeedOffsetChanged = true;
                    break;

                case "ShiftXTxt":
                    Config.isShiftXChanged = true;
                    break;

                case "ShiftYTxt":
                    Config.isShiftYChanged = true;
                    break;

                case "LabelWidthTxt":
                    Config.isLabelWidthChanged = true;
                    break;

                case "LabelHeightTxt":
                    Config.isLabelHeightChanged = true;
                    break;

                case "LayoutHeightTxt":
                    Config.isLayoutHeightChanged = true;
                    break;

                case "GapDistanceTxt":
                    Config.isGapDistanceChanged = true;
                    break;

                case "GapOffsetTxt":
                    Config.isGapOffsetChanged = true;
                    break;

                case "BLineThicknessTxt":
                    Config.isBlineThicknessChanged = true;
                    break;

                case "BLineFeedLenTxt":
                    Config.isBlineFeedLenChanged = true;
                    break;

                case "ContinueOffsetTxt":
                    Config.isContinueOffsetChanged = true;
                    break;

                case "ReferenceXTxt":
                    Config.isReferenceXChanged = true;
                    break;

                case "ReferenceYTxt":
                    Config.isReferenceYChanged = true;
                    break;

                case "CutNumberTxt":
                    Config.isCutNumberChanged = true;
                    break;

                case "ReserveBlankLenTxt":
                    Config.isReserveBlankLenChanged = true;
                    break;

                default:
                    break;
            }
        }
        #endregion

        #region combobox change for GN command
        /// <summary>
        /// Does the same for combo boxes; each case string must match the control's Name exactly,
        /// including "BackAfterCut", which has no "Com" suffix.
        /// </summary>
        private void GNCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            string name = ((System.Windows.Controls.ComboBox)sender).Name;

            switch (name)
            {
                case "SpeedCom":
                    Config.isSpeedChanged = true;
                    break;

                case "DensityCom":
                    Config.isDensityChanged = true;
                    break;

                case "ThermalModeCom":
                    Config.isThermalChanged = true;
                    break;

                case "LabelTypeCom":
                    Config.isLabelTypeChanged = true;
                    break;

                case "DirectionCom":
                    Config.isDirectionChanged = true;
                    break;

                case "MirrorCom":
                    Config.isMirrorChanged = true;
                    break;

                case "DrawReverseCom":
                    Config.isDrawReverseChanged = true;
                    break;

                case "PostPrintActionCom":
                    Config.isAfterPrintChanged = true;
                    break;

                case "OnDemandCom":
                    Config.isOnDemandChanged = true;
                    break;

                case "CutActionCom":
                    Config.isCutActionChanged = true;
                    break;

                case "CutModeCom":
                    Config.isCutModeChanged = true;
                    break;

                case "BackAfterCut":
                    Config.isBackAfterCutChanged = true;
                    break;

                case "TypeCom":
                    Config.isTypeComChanged = true;
                    break;

                case "CoverCloseAutoFeedCom":
                    Config.isCoverCloseAutoFeedComChanged = true;
                    break;

                case "ReverseSensorCom":
                    Config.isReverseSensorChanged = true;
                    break;

                case "RemoveBlankCom":
                    Config.isRemoveBlankChanged = true;
                    break;

                default:
                    break;
            }
        }
        #endregion

        #region to check if the user's inputting value exceed the printer's response limit
        /// <summary>
        /// Checks the field on leaving it; the current unitType goes along, so the value is judged
        /// in the unit the field is showing.
        /// </summary>
        private void LimitChk_LostFocus(object sender, RoutedEventArgs e)
        {

            TextBox tbx = (TextBox)sender;

            checkIfExeedLimit(tbx, unitType);

        }
        #endregion
    }
}
