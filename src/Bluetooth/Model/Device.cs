/*
 * A Bluetooth device found by discovery, as the sender service lists it and sends to it.
 */
using InTheHand.Net.Sockets;

namespace Bluetooth.Model
{
    public class Device
    {
        public Device(BluetoothDeviceInfo deviceInfo)
        {
            DeviceInfo = deviceInfo;
        }

        public BluetoothDeviceInfo DeviceInfo { get; }
    }
}
