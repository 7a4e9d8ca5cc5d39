/*
 * The main window's DataContext: every device found so far, and in Device the ones of the
 * connection chosen last, which the device list shows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PirnterUtility.Models;

namespace PirnterUtility.ViewModels
{
    class DeviceViewModel : ViewModelBase
    {
        private readonly List<Device> allDevices = new List<Device>();

        public ObservableCollection<Device> Device { get; } = new ObservableCollection<Device>();

        /// <summary>
        /// A device already held under the same DeviceType and ToString is removed and the new one
        /// added last, so a rescan lists each printer once, the callers' last entry is the device
        /// just found, and removePort with the new list drops it.
        /// </summary>
        public void addDevice(Device device)
        {
            allDevices.RemoveAll(d => d.DeviceType == device.DeviceType && d.ToString() == device.ToString());
            allDevices.Add(device);
        }

        public void removePort(List<Device> devices)
        {
            foreach (Device device in devices)
            {
                allDevices.Remove(device);
            }
        }

        public void getDeviceObserve(string deviceType)
        {
            Device.Clear();
            foreach (Device device in allDevices)
            {
                if (string.Equals(device.DeviceType, deviceType, StringComparison.OrdinalIgnoreCase))
                {
                    Device.Add(device);
                }
            }
        }
    }
}
