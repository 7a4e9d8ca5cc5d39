using System.Collections.Generic;
using System.Linq;
using PirnterUtility.Models;
using PirnterUtility.ViewModels;
using Xunit;

namespace PrinterUtility.Tests
{
    public class DeviceViewModelTests
    {
        // As MainWindow.15 does on a device change: the ports found are added, the list shows those
        // of the chosen kind, and on the next change the old ports are removed before a new search.
        [Fact]
        public void DeviceListShowsChosenKindAndDropsRemovedPorts()
        {
            var viewmodel = new DeviceViewModel();
            var usb = new Device { DeviceType = "usb", USBPortName = "USB001" };
            var com = new Device { DeviceType = "rs232", RS232PortName = "COM3" };
            viewmodel.addDevice(usb);
            viewmodel.addDevice(com);

            viewmodel.getDeviceObserve("usb");
            Assert.Equal(new[] { usb }, viewmodel.Device.ToArray());
            viewmodel.getDeviceObserve("rs232");
            Assert.Equal(new[] { com }, viewmodel.Device.ToArray());

            viewmodel.removePort(new List<Device> { com });
            viewmodel.getDeviceObserve("rs232");
            Assert.Empty(viewmodel.Device);
            viewmodel.getDeviceObserve("usb");
            Assert.Equal(new[] { usb }, viewmodel.Device.ToArray());
        }
    }
}
