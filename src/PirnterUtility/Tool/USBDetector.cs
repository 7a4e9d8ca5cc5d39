/*
 * Registers a window for device-interface notifications of USB devices, so WM_DEVICECHANGE with
 * DBT_DEVICEARRIVAL and DBT_DEVICEREMOVECOMPLETE reaches the window's hook (MainWindow's
 * UsbNotificationHandler).
 */
using System;
using System.Runtime.InteropServices;

namespace PirnterUtility.Tool
{
    internal static class USBDetector
    {
        private const int DBT_DEVTYP_DEVICEINTERFACE = 5;
        private const int DEVICE_NOTIFY_WINDOW_HANDLE = 0;
        /// <summary>
        /// GUID_DEVINTERFACE_USB_DEVICE: every USB device, the printers and the USB serial ports
        /// the window lists.
        /// </summary>
        private static readonly Guid GuidDevinterfaceUSBDevice = new Guid("A5DCBF10-6530-11D2-901F-00C04FB951ED");
        private static IntPtr notificationHandle = IntPtr.Zero;

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr RegisterDeviceNotification(IntPtr recipient, ref USBBroadcastinterface notificationFilter, int flags);

        [DllImport("user32.dll")]
        private static extern bool UnregisterDeviceNotification(IntPtr handle);

        public static void RegisterUsbDeviceNotification(IntPtr windowHandle)
        {
            USBBroadcastinterface filter = new USBBroadcastinterface();
            filter.Size = Marshal.SizeOf(typeof(USBBroadcastinterface));
            filter.DeviceType = DBT_DEVTYP_DEVICEINTERFACE;
            filter.ClassGuid = GuidDevinterfaceUSBDevice;
            notificationHandle = RegisterDeviceNotification(windowHandle, ref filter, DEVICE_NOTIFY_WINDOW_HANDLE);
        }

        public static void UnregisterUsbDeviceNotification()
        {
            if (notificationHandle != IntPtr.Zero)
            {
                UnregisterDeviceNotification(notificationHandle);
                notificationHandle = IntPtr.Zero;
            }
        }
    }
}
