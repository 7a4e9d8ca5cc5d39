using System.Collections.Generic;
using System.Linq;
using PirnterUtility.Models;
using PirnterUtility.ViewModels;
using Xunit;

namespace PrinterUtility.Tests
{
    public class DeviceViewModelTests
    {
        // As MainWindow.StatusUsbAndPortSelection.cs does: each radio change clears its own list without removePort and
        // rescans, so the same printer is added again and, as the one just found, the callers
        // select it as the last entry; an unplug removes that list's devices.
        [Fact]
        public void RescansListEachPortOnceAndUnplugDropsIt()
        {
            var viewmodel = new DeviceViewModel();
            List<Device> deviceList = null;
            System.Action scanUsb = () =>
            {
                deviceList = new List<Device> { new Device { DeviceType = "usb", USBPortName = "USB001" } };
                deviceList.ForEach(viewmodel.addDevice);
            };
            scanUsb();
            foreach (string port in new[] { "COM1", "COM3", "COM3", "COM1" })
            {
                viewmodel.addDevice(new Device { DeviceType = "rs232", RS232PortName = port });
            }
            scanUsb();

            viewmodel.getDeviceObserve("rs232");
            Assert.Equal(new[] { "COM3", "COM1" }, viewmodel.Device.Select(d => d.ToString()).ToArray());
            viewmodel.getDeviceObserve("usb");
            Assert.Equal(deviceList, viewmodel.Device.ToArray());

            viewmodel.removePort(deviceList);
            viewmodel.getDeviceObserve("usb");
            Assert.Empty(viewmodel.Device);
            viewmodel.getDeviceObserve("rs232");
            Assert.Equal(2, viewmodel.Device.Count);
        }
    }
}
