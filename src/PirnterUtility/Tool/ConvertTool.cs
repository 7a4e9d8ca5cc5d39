/*
 * Converts raw printer bytes into structures and display strings, and back again. BytesToStruct
 * copies a byte array into a zeroed unmanaged buffer and marshals it into any struct type.
 * BytesToPISetting uses it to accept three payload lengths and lift the older layouts into
 * PI_SETTING. The other helpers format address bytes as text, remove three leading and two
 * trailing bytes from a buffer, and turn dotted decimal text back into bytes.
 */
using static PirnterUtility.Struct.PrinterSettings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;

namespace PirnterUtility.Tool
{
    class ConvertTool
    {

        /// <summary>
        /// Accepts any input length. The buffer is zeroed first and at most Marshal.SizeOf(type)
        /// bytes are copied, so a short array leaves the trailing fields zero and extra bytes are
        /// ignored. For example, 10 bytes into a 16-byte struct fill the first 10 bytes and leave 6
        /// zero.
        /// </summary>
        public static object BytesToStruct(byte[] bytes, Type type)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            int structSize = Marshal.SizeOf(type);
            IntPtr ptr = IntPtr.Zero;

            // The finally block frees the unmanaged buffer even when marshalling throws.
            // PtrToStructure has already copied the data into a managed object before the buffer
            // is freed.
            try
            {
                ptr = Marshal.AllocHGlobal(structSize);
                for (int i = 0; i < structSize; i++)
                {
                    Marshal.WriteByte(ptr, i, 0);
                }

                int copyLength = Math.Min(bytes.Length, structSize);
                if (copyLength > 0)
                {
                    Marshal.Copy(bytes, 0, ptr, copyLength);
                }

                return Marshal.PtrToStructure(ptr, type);
            }
            finally
            {
                if (ptr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(ptr);
                }
            }
        }

        /// <summary>
        /// Chooses a layout from the payload length, checked in this order. At least the current
        /// size is read directly. At least the legacy runtime size is read as PI_SETTING_LEGACY and
        /// copied field by field. Exactly the legacy doc size is read as PI_SETTING_LEGACY_128. Any
        /// other length throws ArgumentException naming all three sizes.
        /// </summary>
        public static PI_SETTING BytesToPISetting(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }

            int currentSize = Marshal.SizeOf(typeof(PI_SETTING));
            int legacyRuntimeSize = Marshal.SizeOf(typeof(PI_SETTING_LEGACY));
            int legacyDocSize = Marshal.SizeOf(typeof(PI_SETTING_LEGACY_128));

            if (bytes.Length >= currentSize)
            {
                return (PI_SETTING)BytesToStruct(bytes, typeof(PI_SETTING));
            }

            if (bytes.Length >= legacyRuntimeSize)
            {
                PI_SETTING_LEGACY legacy = (PI_SETTING_LEGACY)BytesToStruct(bytes, typeof(PI_SETTING_LEGACY));
                // The uBoot version is widened or cut to 48 bytes, with any unused tail left zero.
                // Members not set in the initializer below keep their default values.
                byte[] uBootVersion = new byte[48];
                if (legacy.assuBootVersion != null)
                {
                    Array.Copy(legacy.assuBootVersion, 0, uBootVersion, 0, Math.Min(legacy.assuBootVersion.Length, uBootVersion.Length));
                }

                return new PI_SETTING
                {
                    assBootstrapeVersion = legacy.assBootstrapeVersion,
                    umOptionDevice = legacy.umOptionDevice,
                    assuBootVersion = uBootVersion,
                    assKernelVersion = legacy.assKernelVersion,
                    assSerialNumber = legacy.assSerialNumber,
                    assModelName = legacy.assModelName,
                    ulPrintedLength_mm = legacy.ulPrintedLength_mm,
                    ulPrintedLabels = legacy.ulPrintedLabels,
                    ulCuttedCount = legacy.ulCuttedCount,
                    ulPrinterStatus = legacy.ulPrinterStatus,
                    ulDPI = legacy.ulDPI,
                    assKernelVersionLong = legacy.assKernelVersionLong
                };
            }

            // This layout carries no long kernel version, so assKernelVersionLong gets a new
            // 64-byte array of zeros.
            if (bytes.Length == legacyDocSize)
            {
                PI_SETTING_LEGACY_128 legacy = (PI_SETTING_LEGACY_128)BytesToStruct(bytes, typeof(PI_SETTING_LEGACY_128));
                byte[] uBootVersion = new byte[48];
                if (legacy.assuBootVersion != null)
                {
                    Array.Copy(legacy.assuBootVersion, 0, uBootVersion, 0, Math.Min(legacy.assuBootVersion.Length, uBootVersion.Length));
                }

                return new PI_SETTING
                {
                    assBootstrapeVersion = legacy.assBootstrapeVersion,
                    umOptionDevice = legacy.umOptionDevice,
                    assuBootVersion = uBootVersion,
                    assKernelVersion = legacy.assKernelVersion,
                    assSerialNumber = legacy.assSerialNumber,
                    assModelName = legacy.assModelName,
                    ulPrintedLength_mm = legacy.ulPrintedLength_mm,
                    ulPrintedLabels = legacy.ulPrintedLabels,
                    ulCuttedCount = legacy.ulCuttedCount,
                    ulPrinterStatus = legacy.ulPrinterStatus,
                    ulDPI = legacy.ulDPI,
                    assKernelVersionLong = new byte[64]
                };
            }

            throw new ArgumentException(
                "Unsupported PI payload length. Expected " + legacyDocSize + ", " + legacyRuntimeSize + " or " + currentSize + " bytes, actual " + bytes.Length + ".",
                "bytes");
        }

        public static string getCombineValue(byte[] data, string dataType)
        {
            string result = null;

            for (int i = 0; i < data.Length; i++)
            {
                if (dataType == "MAC")
                {
                    //16进制转换
                    if (i == (data.Length - 1))
                    {
                        result += data[i].ToString("X2");
                    }
                    else
                    {
                        result = result + data[i].ToString("X2") + ":";
                    }
                }
                else if (i == (data.Length - 1))
                {
                    result += data[i];
                }
                else
                {
                    result = result + data[i] + ".";
                }
            }

            return result;
        }


        /// <summary>
        /// Removes the last two bytes, then the first three. After the first removal the list is
        /// one shorter, so index Length-2 is the new last element. For example, 10 bytes keep the
        /// original indices 3 to 7, which is 5 bytes. Fewer than five bytes makes a RemoveAt throw.
        /// </summary>
        public static byte[] removeRedundantByte(byte[] recBuffer)
        {
            List<Byte> myList = recBuffer.ToList<Byte>();
            myList.RemoveAt(recBuffer.Length - 1);
            myList.RemoveAt(recBuffer.Length - 2);
            myList.RemoveAt(0);
            myList.RemoveAt(0);
            myList.RemoveAt(0);
            return myList.ToArray();
        }

        //function to convert string seperated with "." to bytes
        public static byte[] StringToHexToByteArray(string datastring)
        {
            byte[] dataBytes = null;
            try
            {
                // A part that is empty, not a number or over 255 ends in the catch.
                string data = String.Join("", datastring.Split(new char[] { '.' }).Select(x => byte.Parse(x).ToString("X2")));
                string afterConvert = data.Replace(" ", "");
                dataBytes = Enumerable.Range(0, afterConvert.Length)
                       .Where(x => x % 2 == 0)
                       .Select(x => Convert.ToByte(afterConvert.Substring(x, 2), 16))
                       .ToArray();
            }
            catch (Exception)
            {
                // If a part or a hex pair fails to convert, the HexStringError resource text is
                // shown and the method returns null.
                MessageBox.Show(Application.Current.FindResource("HexStringError") as string);
            }

            return dataBytes;
        }
    }
}
