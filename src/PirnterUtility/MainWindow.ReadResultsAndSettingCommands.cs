/*
 * Turns printer replies into window text and dialogs, and turns form fields into outgoing setting
 * commands. Reply handlers remove an "FB:" framing when present, drop NULs and CRLF, and treat
 * text shorter than four characters as a status message rather than data. The result helpers fill
 * a dialog's labels and then pass it to widowInitial. Each Convert*ColumntoArray method copies
 * controls into setting objects, serializes the matching *_SETTING value with StructToBytes, keeps
 * the bytes in a shared field, and frames them as "&SET,<code>,<interface>,<length>," plus payload
 * plus CRLF. The UHF write builders send quoted text instead.
 */
using InTheHand.Net.Sockets;
using PirnterUtility.Struct;
using PirnterUtility.Tool;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace PirnterUtility
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Shows a UHF data read reply. A reply containing "FB:" goes through
        /// ConvertTool.removeRedundantByte first. Short text goes to the result box, and the data
        /// box is cleared and disabled.
        /// </summary>
        private void ReadUHFGJB(Byte[] data)
        {
            Byte[] temp = null;
            if (System.Text.Encoding.Default.GetString(data).Contains("FB:"))
                temp = ConvertTool.removeRedundantByte(data);
            else
                temp = data;
            var readStr = System.Text.Encoding.Default.GetString(temp).Replace("\0", "").Replace("\r\n", "");

            if (readStr.Length < 4)
            {
                ReadDataResultGJBTxt.Text = readStr;
                ReadDataGJBTxt.Text = "";
                ReadDataGJBTxt.IsEnabled = false;
                return;
            }

            ReadDataGJBTxt.IsEnabled = true;
            ReadDataGJBTxt.Text = readStr;

            // The success text depends on the Resourecs culture string: zh-TW and zh-CN use the
            // same text, and any other value gets English.
            if (Resourecs == "zh-TW")
            {
                ReadDataResultGJBTxt.Text = "成功";
            }
            else if (Resourecs == "zh-CN")
            {
                ReadDataResultGJBTxt.Text = "成功";
            }
            else {
                ReadDataResultGJBTxt.Text = "Success";
            }
            // Dispatcher.Invoke waits until each update finishes at Background priority. The
            // buttons are re-enabled first, then the LoadOK message is shown.
            this.Dispatcher.Invoke(DispatcherPriority.Background, new EnableOrDisableBtnDelegate(EnableOrDisableBtn), true);
            
            this.Dispatcher.Invoke(DispatcherPriority.Background, new MessageBoxUIUpdateDelegate(MessageBoxUIUpdate), this.FindResource("LoadOK") as string);
        
        }
        /// <summary>
        /// Same flow as ReadUHFGJB, applied to the access password boxes.
        /// </summary>
        private void ReadAccessPwdUHF(Byte[] data)
        {


            Byte[] temp = null;
            if (System.Text.Encoding.Default.GetString(data).Contains("FB:"))
                temp = ConvertTool.removeRedundantByte(data);
            else
                temp = data;
            var readStr = System.Text.Encoding.Default.GetString(temp).Replace("\0", "").Replace("\r\n", "");
            // The length check and the success path run only when the stripped bytes are not null.
            if (temp != null)
            {
                if(readStr.Length<4)
                {
                    ReadAccessPwdResultTxt.Text = readStr;
                    ReturnAccessPwdTxt.Text = "";
                    ReturnAccessPwdTxt.IsEnabled = false;
                    return;
                }
                    
                ReturnAccessPwdTxt.IsEnabled = true;
                ReturnAccessPwdTxt.Text = readStr;
                if (Resourecs == "zh-TW")
                {
                    ReadAccessPwdResultTxt.Text = "成功";
                }
                else if (Resourecs == "zh-CN")
                {
                    ReadAccessPwdResultTxt.Text = "成功";
                }
                else
                {
                    ReadAccessPwdResultTxt.Text = "Success";
                }
                this.Dispatcher.Invoke(DispatcherPriority.Background, new EnableOrDisableBtnDelegate(EnableOrDisableBtn), true);
                this.Dispatcher.Invoke(DispatcherPriority.Background, new MessageBoxUIUpdateDelegate(MessageBoxUIUpdate), this.FindResource("LoadOK") as string);

            }
        }
        /// <summary>
        /// Same flow as ReadAccessPwdUHF, applied to the kill password boxes.
        /// </summary>
        private void ReadKillPwdUHF(Byte[] data)
        {


            Byte[] temp = null;
            if (System.Text.Encoding.Default.GetString(data).Contains("FB:"))
                temp = ConvertTool.removeRedundantByte(data);
            else
                temp = data;
            var readStr = System.Text.Encoding.Default.GetString(temp).Replace("\0", "").Replace("\r\n", "");
            if (temp != null)
            {
                if (readStr.Length < 4)
                {
                    ReadKillPwdResultTxt.Text = readStr;
                    ReturnKillPwdTxt.Text = "";
                    ReturnKillPwdTxt.IsEnabled = false;
                    return;
                }

                ReturnKillPwdTxt.IsEnabled = true;
                ReturnKillPwdTxt.Text = readStr;
                if (Resourecs == "zh-TW")
                {
                    ReadKillPwdResultTxt.Text = "成功";
                }
                else if (Resourecs == "zh-CN")
                {
                    ReadKillPwdResultTxt.Text = "成功";
                }
                else
                {
                    ReadKillPwdResultTxt.Text = "Success";
                }
                this.Dispatcher.Invoke(DispatcherPriority.Background, new EnableOrDisableBtnDelegate(EnableOrDisableBtn), true);
                this.Dispatcher.Invoke(DispatcherPriority.Background, new MessageBoxUIUpdateDelegate(MessageBoxUIUpdate), this.FindResource("LoadOK") as string);

            }
        }
        /// <summary>
        /// Compares the Bluetooth name reported by the printer with nearby devices. After CR, LF
        /// and NUL are removed, the first five characters are dropped. The rest must equal a
        /// discovered DeviceName exactly, including case.
        /// </summary>
        public void BTNameCompare(Byte[] data) {

            string temp = System.Text.Encoding.Default.GetString(data);

            try
            {
                // Remove throws when fewer than five characters remain; the catch below reports
                // that, and any discovery error, as a failed comparison.
                temp = temp.Replace("\r", "").Replace("\n", "").Replace("\0", "").Remove(0, 5);

                // Runs getBTDevice's prompt and blocking discovery on this call's thread.
                var btA = getBTDevice();
                var result = false;
                foreach (var ba in btA)
                {
                    if (temp == ba.DeviceName)
                    {
                        result = true;
                        break;
                    }
                }
                if (result)
                {
                    MessageBox.Show(this.FindResource("BTCompareSuccess") as string);
                }
                else {
                    MessageBox.Show(this.FindResource("BTCompareFail") as string);
                }
            }
            catch {
                MessageBox.Show(this.FindResource("BTCompareFail") as string);
            }

        }
        /// <summary>
        /// Each storage label depends only on whether its digit appears anywhere in the reply: "0"
        /// for DRAM, "1" for Flash, "2" for NAND. For example, "0,2" gives BasExist for DRAM and
        /// NAND and BasNotExist for Flash.
        /// </summary>
        private void queryBASResutl(string result)
        {
            PrinterUtility.BasDialg dialog = new PrinterUtility.BasDialg();
           
            if (result.Contains("0"))
            {
                
                dialog.DramLabel.Content = this.FindResource("Dram")?.ToString() + " : " + this.FindResource("BasExist")?.ToString();

             
            }
            else if (!result.Contains("0"))
            {
                dialog.DramLabel.Content = this.FindResource("Dram")?.ToString() + " : " + this.FindResource("BasNotExist")?.ToString();

            }

            if (result.Contains("1"))
            {
                dialog.FlashLabel.Content = this.FindResource("Flash")?.ToString() + " : " + this.FindResource("BasExist")?.ToString();

            }
            else if (!result.Contains("1"))
            {
                dialog.FlashLabel.Content = this.FindResource("Flash")?.ToString() + " : " + this.FindResource("BasNotExist")?.ToString();

            }

            if (result.Contains("2"))
            {
                dialog.NandLabel.Content = this.FindResource("Nand")?.ToString() + " : " + this.FindResource("BasExist")?.ToString();

            }
            else if (!result.Contains("2"))
            {
                dialog.NandLabel.Content = this.FindResource("Nand")?.ToString() + " : " + this.FindResource("BasNotExist")?.ToString();

            }
            // The labels are all set before the dialog is handed to widowInitial.
            widowInitial(dialog);
        }

        /// <summary>
        /// Shows the storage-enable outcome as a single-label CommonDialog.
        /// </summary>
        private void enableMStorageResult(bool isEnable)
        {
            CommonDialog dialog = new CommonDialog();
            if (isEnable)
            {

                dialog.DiaglogLabel.Content =this.FindResource("EnabelMStorageOK") as string;
            }
            else
            {
                dialog.DiaglogLabel.Content = this.FindResource("EnabelMStorageFail") as string;

            }
            widowInitial(dialog);
        }

        private void formatResult(bool isSuccess)
        {
            // Same single-label dialog pattern as enableMStorageResult, using the format texts.
            CommonDialog dialog = new CommonDialog();
            if (isSuccess)
            {
                dialog.DiaglogLabel.Content =this.FindResource("FormatOK") as string;
            }
            else
            {
                dialog.DiaglogLabel.Content = this.FindResource("FormatFail") as string;

            }
            widowInitial(dialog);
        }

        /// <summary>
        /// Shows the sizes of the disk chosen by diskSelection. A null reply shows nothing.
        /// </summary>
        private void setDiskInfo(string info)
        {
            if (info == null)
                return;
            PrinterUtility.DiskInfoDialog dialog = new PrinterUtility.DiskInfoDialog();
            // A diskSelection outside 0 to 2 leaves DiskLabel unset.
            switch (diskSelection) {
                case 0:
                    dialog.DiskLabel.Content = " * " + this.FindResource("Dram")?.ToString();
                    break;
                case 1:
                    dialog.DiskLabel.Content = " * " + this.FindResource("Flash")?.ToString();
                    break;
                case 2:
                    dialog.DiskLabel.Content = " * " + this.FindResource("Nand")?.ToString();
                    break;
            }
            if (info.Contains("FB:"))
            {
                // Replace removes every "FB:" in the text, not only a leading one.
                info = info.Replace("FB:","");
            }
                // Expects two comma-separated fields. Each loses its first two characters and
                // every "B", then is divided by 1024, e.g. "T:2048B,E:1024B" shows 2 and 1.
                var valueArray = info.Split(',');
            var totalValue = valueArray[0].Remove(0, 2).Replace("B", "");
            // Fewer than two fields, or a field that is not an integer once trimmed, throws here
            // or at Convert.ToInt32 below, and this method does not catch it.
            var emptyValue = valueArray[1].Remove(0, 2).Replace("B", "").Replace("\r\n","");


            dialog.PhysicalLabel.Content = this.FindResource("Physical")?.ToString() + " : " + (Convert.ToInt32(totalValue) / 1024d) + " " + this.FindResource("MegaBytes")?.ToString();


            dialog.AvailableLabel.Content = this.FindResource("Available")?.ToString() + " : " + (Convert.ToInt32(emptyValue) / 1024d) + " " + this.FindResource("MegaBytes")?.ToString();
            widowInitial(dialog);

        }

        /// <summary>
        /// Both branches show the caller's ONorOff text, so isSuccess does not change what the
        /// dialog says.
        /// </summary>
        private void buzzResult(bool isSuccess,string ONorOff)
        {
            CommonDialog dialog = new CommonDialog();
            if (isSuccess)
            {

                dialog.DiaglogLabel.Content = ONorOff;
            }
            else
            {
                dialog.DiaglogLabel.Content = ONorOff;

            }
            widowInitial(dialog);
        }

        #region GN
        /// <summary>
        /// Builds the "&amp;SET,GN" command. A zero DPI only raises a warning and the conversion
        /// still runs. A prior GNData containing "FB" loses its first three and last two bytes;
        /// without prior data it becomes a zeroed 338-byte array.
        /// </summary>
        private Byte[] ConvertGNColumntoArray(string Interface)
        {
            if (UnitChange.PrinterDPI == 0)
                System.Windows.MessageBox.Show(this.FindResource("NoDPIError") as string);
            if (GNData != null)
            {
                if (System.Text.Encoding.Default.GetString(GNData).Contains("FB"))
                {
                    List<Byte> tempData = GNData.ToList();
                    for (int i = 0; i < 3; i++)
                    {
                        tempData.RemoveAt(0);
                    }
                    tempData.RemoveAt(tempData.Count - 1);
                    tempData.RemoveAt(tempData.Count - 1);
                    GNData = tempData.ToArray();
                }
            }
            else
                GNData = new Byte[338];

            // ChkDPIandChangeUnitToPixel turns displayed lengths into printer dots; Double.Parse
            // throws on an empty or non-numeric box, and that aborts the whole command.
            GNS.slFeedOffset_dot = ChkDPIandChangeUnitToPixel(Double.Parse(FeedOffsetBox.Text));
            GNS.smShift_X_dot = Convert.ToInt16(ChkDPIandChangeUnitToPixel(Double.Parse(ShiftXTxt.Text)));
            GNS.smShift_Y_dot = Convert.ToInt16(ChkDPIandChangeUnitToPixel(Double.Parse(ShiftYTxt.Text)));
            // Speed is sent one above the combo index, so the first entry sends 1.
            GNS.slSpeed_ips = (SpeedCom.SelectedIndex + 1);
            GNS.slDensity = DensityCom.SelectedIndex;
            GNS.slThermalMode = ThermalModeCom.SelectedIndex;
            GNS.slDirection = DirectionCom.SelectedIndex;
            GNS.slMirror = MirrorCom.SelectedIndex;
            GNS.slReferenceX_dot = ChkDPIandChangeUnitToPixel(Double.Parse(ReferenceXTxt.Text));
            GNS.slReferenceY_dot = ChkDPIandChangeUnitToPixel(Double.Parse(ReferenceYTxt.Text));
            GNS.slDrawReverse = DrawReverseCom.SelectedIndex;
            // An exception here, such as Convert.ToByte on a SelectedIndex of -1, is only logged,
            // and the rest of the command is still built.
            try
            {
                GNS.slGapSensor = TypeCom.SelectedIndex;
                GNS.usIsContinueLabelRemoveBlank = Convert.ToByte(RemoveBlankCom.SelectedIndex);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            GNS.slLabelType = LabelTypeCom.SelectedIndex;
            GNS.slLabelWidth_dot = ChkDPIandChangeUnitToPixel(Double.Parse(LabelWidthTxt.Text));
            GNS.slLabelHeight_dot = ChkDPIandChangeUnitToPixel(Double.Parse(LayoutHeightTxt.Text));
            GNS.slGapDistance_dot = ChkDPIandChangeUnitToPixel(Double.Parse(GapDistanceTxt.Text));
            GNS.slGapOffset_dot = ChkDPIandChangeUnitToPixel(Double.Parse(GapOffsetTxt.Text));
            GNS.slBLineThickness_dot = ChkDPIandChangeUnitToPixel(Double.Parse(BLineThicknessTxt.Text));
            GNS.slBLineFeedLen_dot = ChkDPIandChangeUnitToPixel(Double.Parse(BLineFeedLenTxt.Text));
            GNS.slContinueOffset_dot = ChkDPIandChangeUnitToPixel(Double.Parse(ContinueOffsetTxt.Text));
            GNS.slCutNumber = int.Parse(CutNumberTxt.Text);
            GNS.slCutAction = CutActionCom.SelectedIndex;
            GNS.slCutMode = CutModeCom.SelectedIndex;
            GNS.slBackAfterCut = BackAfterCut.SelectedIndex;
            // Index 4 sends 5 and every other index is sent unchanged, so the value 4 is never
            // produced.
            if (PostPrintActionCom.SelectedIndex == 4)
            {
                GNS.slAfterPrint = PostPrintActionCom.SelectedIndex + 1;
            }
            else
            {
                GNS.slAfterPrint = PostPrintActionCom.SelectedIndex;
            }

            GNS.slOnDemand = OnDemandCom.SelectedIndex;
            GNS.slCoverCloseAutoFeed = CoverCloseAutoFeedCom.SelectedIndex;
            GNS.ulGapReverse = ReverseSensorCom.SelectedIndex;

            // An empty box leaves the earlier value. The length goes from the display unit to dots
            // and then to millimetres, and rounds half away from zero, e.g. 2.5 mm becomes 3.
            if (ReserveBlankLenTxt.Text != "")
            {
                GNS.usReserveBlankLen_mm = (Byte)Math.Round(UnitChange.PixeltoMillim(ChkDPIandChangeUnitToPixel(Double.Parse(ReserveBlankLenTxt.Text))), MidpointRounding.AwayFromZero);
            }

            // GNData is replaced by the serialized GN_SETTING here, so the trimming above does not
            // reach the payload; Length is this serialized size.
            GNData = StructToBytes(GN_SETTING);

            int Length = GNData.Length;
            // The header is ASCII text, e.g. a 100-byte payload on interface X starts with
            // "&SET,GN,X,100,", and the raw payload and CRLF follow.
            string Header = "&SET,GN," + Interface + "," + Length.ToString() + ",";
            Byte[] HeaderByte = System.Text.Encoding.Default.GetBytes(Header);
            Byte[] TailByte = System.Text.Encoding.Default.GetBytes("\r\n");
            List<Byte> tempList = new List<Byte>();

            for (int i = 0; i < HeaderByte.Length; i++)
            {
                tempList.Add(HeaderByte[i]);
            }
            for (int i = 0; i < GNData.Length; i++)
            {
                tempList.Add(GNData[i]);
            }
            for (int i = 0; i < TailByte.Length; i++)
            {
                tempList.Add(TailByte[i]);
            }

            return tempList.ToArray();
        }
        /// <summary>
        /// Writes intVALUE as four bytes in BitConverter's machine byte order into slot index of
        /// GNData, e.g. index 2 fills bytes 8 to 11. GNData must already be that long.
        /// </summary>
        public void chageToGNData(int index, int intVALUE)
        {
            Byte[] temp = BitConverter.GetBytes(intVALUE);

            for (int i = index * 4; i < (index + 1) * 4; i++)
            {
                GNData[i] = temp[i - index * 4];
            }
        }
        #endregion
        #region SYS
        /// <summary>
        /// Builds "&amp;SET,SY". Unlike the other builders, it trims no received data and stores
        /// the full framed command, header and CRLF included, back into SYSData.
        /// </summary>
        private Byte[] ConvertSYSColumntoArray(string Interface)
        {

            SYS.slCharBits = CharBitCom.SelectedIndex;
            // With no code page selected, 0 is sent and getCodePage is not called.
            if (CodePageCom.SelectedIndex != -1)
            {
                SYS.slCodePage = getCodePage();
            }
            else
                SYS.slCodePage = 0;
            SYS.slStorageDeviceSel = StorageDeveCom.SelectedIndex;
            SYS.slEnParserAuto = AutoEmulateCom.SelectedIndex;
            SYS.slEmulationType = getEmulationType();
            SYS.slKBD_Country = getKBDCountry();
            SYS.slLCD_Language = LcdLanCom.SelectedIndex;
            SYS.assAutoRunFile = AutoRunFileTxt.Text;


            SYSData = StructToBytes(SYSTEM_SETTING);
            int Length = SYSData.Length;
            string Header = "&SET,SY," + Interface + "," + Length.ToString() + ",";
            Byte[] HeaderByte = System.Text.Encoding.Default.GetBytes(Header);
            Byte[] TailByte = System.Text.Encoding.Default.GetBytes("\r\n");
            List<Byte> tempList = new List<Byte>();

            for (int i = 0; i < HeaderByte.Length; i++)
            {
                tempList.Add(HeaderByte[i]);
            }
            for (int i = 0; i < SYSData.Length; i++)
            {
                tempList.Add(SYSData[i]);
            }
            for (int i = 0; i < TailByte.Length; i++)
            {
                tempList.Add(TailByte[i]);
            }
            SYSData = tempList.ToArray();
            return SYSData;
        }
        #endregion
        #region Sensor
        /// <summary>
        /// Builds "&amp;SET,SR". The trimmed or 96-byte SensorData is used only when something in
        /// the try block throws. The error is then logged, and framing uses whatever SensorData
        /// still holds.
        /// </summary>
        private Byte[] ConvertSensorColumntoArray(string Interface)
        {
            if (SensorData != null)
            {
                if (System.Text.Encoding.Default.GetString(SensorData).Contains("FB"))
                {
                    List<Byte> tempData = SensorData.ToList();
                    for (int i = 0; i < 3; i++)
                    {
                        tempData.RemoveAt(0);
                    }
                    tempData.RemoveAt(tempData.Count - 1);
                    tempData.RemoveAt(tempData.Count - 1);
                    SensorData = tempData.ToArray();
                }
            }
            else
                SensorData = new Byte[96];
            try
            {
                SNS.slRef_SensorLevel = AutoRefLevelCom.SelectedIndex;
                SNS.slSee_SensorLevel = AutoSeeLevelCom.SelectedIndex;
                SNS.slRefSensor_Emit_Level = ManRefEmitLevelCom.SelectedIndex + 1;
                SNS.slSeeSensor_Emit_Level = ManSeeEmitLevelCom.SelectedIndex + 1;
                SNS.slRefSensor_Read_Level = ManRefReadLevelCom.SelectedIndex;
                SNS.slSeeSensor_Read_Level = ManSeeReadLevelCom.SelectedIndex;
                // Keeps only the first byte of BitConverter's output for the index, e.g. index 1
                // gives 1 on a little-endian machine.
                SNS.ssRibbonSilverTail = BitConverter.GetBytes(RibbonSilverTailCom.SelectedIndex)[0];


                SensorData = StructToBytes(SENSOR_SETTING);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            // clearSensorFlag runs after the payload is settled and before framing, whether or not
            // serialization succeeded.
            clearSensorFlag();


            int Length = SensorData.Length;
            string Header = "&SET,SR," + Interface + "," + Length.ToString() + ",";
            Byte[] HeaderByte = System.Text.Encoding.Default.GetBytes(Header);
            Byte[] TailByte = System.Text.Encoding.Default.GetBytes("\r\n");
            List<Byte> tempList = new List<Byte>();

            for (int i = 0; i < HeaderByte.Length; i++)
            {
                tempList.Add(HeaderByte[i]);
            }
            for (int i = 0; i < SensorData.Length; i++)
            {
                tempList.Add(SensorData[i]);
            }
            for (int i = 0; i < TailByte.Length; i++)
            {
                tempList.Add(TailByte[i]);
            }

            return tempList.ToArray();
        }
        /// <summary>
        /// Same four-byte slot write as chageToGNData, applied to SensorData.
        /// </summary>
        public void chageToSensorData(int index, int intVALUE)
        {
            Byte[] temp = BitConverter.GetBytes(intVALUE);

            for (int i = index * 4; i < (index + 1) * 4; i++)
            {
                SensorData[i] = temp[i - index * 4];
            }
        }
        #endregion
        #region RFID Module
        /// <summary>
        /// Builds "&amp;SET,RFM". A _rfmPayloadLength below RFM_LEGACY_PAYLOAD_SIZE, or exactly
        /// 131, falls back to the legacy size. The buffer starts as a copy of the earlier RFMData,
        /// cut short or zero-padded to fit, and the serialized RFM_SETTING then overlays its start.
        /// Bytes past the struct keep their earlier RFMData contents.
        /// </summary>
        private Byte[] ConvertRFMColumntoArray(string Interface)
        {
            int payloadLength = _rfmPayloadLength;
            if (payloadLength < RFM_LEGACY_PAYLOAD_SIZE || payloadLength == 131)
                payloadLength = RFM_LEGACY_PAYLOAD_SIZE;

            var currentData = RFMData;
            var structData = StructToBytes(RFM_SETTING);
            var buffer = new Byte[payloadLength];
            if (currentData != null)
                Array.Copy(currentData, buffer, Math.Min(currentData.Length, buffer.Length));
            Array.Copy(structData, 0, buffer, 0, Math.Min(structData.Length, buffer.Length));

            // Write power is placed only when the payload reaches RFM_WRITE_POWER_PAYLOAD_SIZE. It
            // must parse as 1 to 30; otherwise an InvalidOperationException with the
            // RFMInvalidDataLength text aborts the command.
            if (payloadLength >= RFM_WRITE_POWER_PAYLOAD_SIZE)
            {
                int writePowerValue;
                if (!int.TryParse(Convert.ToString(RFWritePowerCom.SelectedItem), out writePowerValue) || writePowerValue < 1 || writePowerValue > 30)
                    throw new InvalidOperationException(this.FindResource("RFMInvalidDataLength") as string);
                RFM.usWritePowerLevel = Convert.ToByte(writePowerValue);
                // The struct is serialized and copied again so that the new write power lands in
                // the buffer.
                structData = StructToBytes(RFM_SETTING);
                Array.Copy(structData, 0, buffer, 0, Math.Min(structData.Length, buffer.Length));
            }

            int powerValue;
            // Output power must also be 1 to 30. Regulation is sent one above the combo index.
            if (!int.TryParse(Convert.ToString(RFOutputPowerCom.SelectedItem), out powerValue) || powerValue < 1 || powerValue > 30)
                throw new InvalidOperationException(this.FindResource("RFMInvalidDataLength") as string);
            RFM.usPowerLevel = Convert.ToByte(powerValue);
            RFM.usRegulation = Convert.ToByte(RFRegulationsCom.SelectedIndex + 1);
            structData = StructToBytes(RFM_SETTING);
            Array.Copy(structData, 0, buffer, 0, Math.Min(structData.Length, buffer.Length));
            // RFMData now holds the merged payload, so the next call starts from it.
            RFMData = buffer;

            int Length = RFMData.Length;
            string Header = "&SET,RFM," + Interface + "," + Length.ToString() + ",";
            Byte[] HeaderByte = System.Text.Encoding.Default.GetBytes(Header);
            Byte[] TailByte = System.Text.Encoding.Default.GetBytes("\r\n");
            List<Byte> tempList = new List<Byte>();

            for (int i = 0; i < HeaderByte.Length; i++)
            {
                tempList.Add(HeaderByte[i]);
            }
            for (int i = 0; i < RFMData.Length; i++)
            {
                tempList.Add(RFMData[i]);
            }
            for (int i = 0; i < TailByte.Length; i++)
            {
                tempList.Add(TailByte[i]);
            }

            return tempList.ToArray();
        }
        #endregion
        #region RFID
        /// <summary>
        /// Builds "&amp;SET,RF". As in the GN builder, the trimmed or 80-byte RFIDData is replaced
        /// by the serialized RF_SETTING before framing.
        /// </summary>
        private Byte[] ConvertRFIDColumntoArray(string Interface)
        {

            if (RFIDData != null)
            {
                if (System.Text.Encoding.Default.GetString(RFIDData).Contains("FB"))
                {
                    List<Byte> tempData = RFIDData.ToList();
                    for (int i = 0; i < 3; i++)
                    {
                        tempData.RemoveAt(0);
                    }
                    tempData.RemoveAt(tempData.Count - 1);
                    tempData.RemoveAt(tempData.Count - 1);
                    RFIDData = tempData.ToArray();
                }
            }
            else
                RFIDData = new Byte[80];

            // A (byte) cast of a -1 SelectedIndex wraps to 255 without throwing, unlike the
            // Convert.ToByte calls.
            RFID.usAdaptiveAntenna = (byte)AdaptiveAntennaCom.SelectedIndex;
            RFID.usWriteRetries = (byte)WriteRetriesCom.SelectedIndex;
            RFID.usLabelsTryEncoding = (byte)(TryEncodingLabelsCom.SelectedIndex + 1);
            // Error handling is sent as one ASCII letter: index 0 gives 'N', index 1 gives 'P',
            // and anything else, including no selection, gives 'E'.
            if (ErrorHandlingCom.SelectedIndex == 0)
                RFID.usErrorHandling = Convert.ToByte('N');
            else if (ErrorHandlingCom.SelectedIndex == 1)
                RFID.usErrorHandling = Convert.ToByte('P');
            else
                RFID.usErrorHandling = Convert.ToByte('E');
            // Void print speed starts at 2 for the first entry, and tag type starts at 1.
            RFID.usVoidPrintSpeed = (byte)(VoidPrintSpeedCom.SelectedIndex + 2);
            RFID.smTagType = (byte)(TagTypeCom.SelectedIndex + 1);
            // Tag position and void length go to dots; Convert.ToInt16 throws when the dot count
            // falls outside the Int16 range.
            RFID.smPositionTag = Convert.ToInt16(ChkDPIandChangeUnitToPixel(Double.Parse(PositionTagTxt.Text)));
            RFID.smLengthVoidPrintout = Convert.ToInt16(ChkDPIandChangeUnitToPixel(Double.Parse(LengthOfVoidPrintoutTxt.Text)));
            RFID.usBackAfterReadWrite = (byte)ReadWriteAfterCutCom.SelectedIndex;
            // Calibrate mode is always sent as 0 from this method.
            RFID.usRfidCalibrateMode = 0;
            RFID.usShiftRW_Position = (byte)ShiftRWPositionCom.SelectedIndex;


            RFIDData = StructToBytes(RF_SETTING);

            int Length = RFIDData.Length;
            string Header = "&SET,RF," + Interface + "," + Length.ToString() + ",";
            Byte[] HeaderByte = System.Text.Encoding.Default.GetBytes(Header);
            Byte[] TailByte = System.Text.Encoding.Default.GetBytes("\r\n");
            List<Byte> tempList = new List<Byte>();

            for (int i = 0; i < HeaderByte.Length; i++)
            {
                tempList.Add(HeaderByte[i]);
            }
            for (int i = 0; i < RFIDData.Length; i++)
            {
                tempList.Add(RFIDData[i]);
            }
            for (int i = 0; i < TailByte.Length; i++)
            {
                tempList.Add(TailByte[i]);
            }

            return tempList.ToArray();
        }
        #endregion
        #region RFID UHF setting
        /// <summary>
        /// Builds a UHF data write as text: interface, H, starting block minus 2, data length
        /// divided by 2, bank letter, then the quoted data and CRLF. For example, block 6 with data
        /// "ABCD" sends 4 and 2.
        /// </summary>
        private Byte[] ConvertSetDataUHFColumntoArray(string Interface)
        {
            //1F824,H,2,4,U,2AA4A001_
            string memoryBank = "";
            // Combo index 1 selects bank U; every other index, including none, selects E.
            if (WriteDataMemoryBankGen2Com.SelectedIndex == 1)
            {
                memoryBank = "U";
            }
            else
            {
                memoryBank = "E";
            }
            var WriteDataresult = WriteDataTxt.Text;
            Byte[] WriteDataArray = System.Text.Encoding.Default.GetBytes(WriteDataTxt.Text);
            string Header = "";

            Header = "&RFID_UHF_WRITE," + Interface + ",H," + (Convert.ToInt16(StartingBlockTxt.Text) - 2).ToString() + "," + Convert.ToString(WriteDataresult.Length / 2) + "," + memoryBank + ",\"";

            Byte[] HeaderByte = System.Text.Encoding.Default.GetBytes(Header);
            Byte[] TailByte = System.Text.Encoding.Default.GetBytes("\"\r\n");
            List<Byte> tempList = new List<Byte>();
            for (int i = 0; i < HeaderByte.Length; i++)
            {
                tempList.Add(HeaderByte[i]);
            }
            // Loops over the character count and indexes the encoded bytes, which matches when
            // each character encodes to one byte, as hex digits do.
            for (int i = 0; i < WriteDataresult.Length; i++)
            {
                tempList.Add(WriteDataArray[i]);
            }
            for (int i = 0; i < TailByte.Length; i++)
            {
                tempList.Add(TailByte[i]);
            }

            return tempList.ToArray();
        }
        /// <summary>
        /// Access password write: the quoted password text goes after
        /// "&amp;RFID_GEN2,&lt;interface&gt;,A,W," and is followed by CRLF.
        /// </summary>
        private Byte[] ConvertSetAccessPwdUHFColumntoArray(string Interface)
        {
            var WriteAccessPwdresult = WriteAccessPwdTxt.Text;
            Byte[] WriteAccessPwdArray = System.Text.Encoding.Default.GetBytes(WriteAccessPwdTxt.Text);
            string Header = "";

            Header = "&RFID_GEN2," + Interface + ",A,W,\"";

            Byte[] HeaderByte = System.Text.Encoding.Default.GetBytes(Header);
            Byte[] TailByte = System.Text.Encoding.Default.GetBytes("\"\r\n");
            List<Byte> tempList = new List<Byte>();
            for (int i = 0; i < HeaderByte.Length; i++)
            {
                tempList.Add(HeaderByte[i]);
            }
            for (int i = 0; i < WriteAccessPwdresult.Length; i++)
            {
                tempList.Add(WriteAccessPwdArray[i]);
            }
            for (int i = 0; i < TailByte.Length; i++)
            {
                tempList.Add(TailByte[i]);
            }

            return tempList.ToArray();
        }
        /// <summary>
        /// Kill password write: the same frame as the access password, with K in place of A.
        /// </summary>
        private Byte[] ConvertKillPwdUHFColumntoArray(string Interface)
        {
            var WriteKillPwdresult = WriteKillPwdTxt.Text;
            Byte[] WriteKillPwdArray = System.Text.Encoding.Default.GetBytes(WriteKillPwdTxt.Text);
            string Header = "";

            Header = "&RFID_GEN2," + Interface + ",K,W,\"";

            Byte[] HeaderByte = System.Text.Encoding.Default.GetBytes(Header);
            Byte[] TailByte = System.Text.Encoding.Default.GetBytes("\"\r\n");
            List<Byte> tempList = new List<Byte>();
            for (int i = 0; i < HeaderByte.Length; i++)
            {
                tempList.Add(HeaderByte[i]);
            }
            for (int i = 0; i < WriteKillPwdresult.Length; i++)
            {
                tempList.Add(WriteKillPwdArray[i]);
            }
            for (int i = 0; i < TailByte.Length; i++)
            {
                tempList.Add(TailByte[i]);
            }

            return tempList.ToArray();
        }
        #endregion
    }
}
