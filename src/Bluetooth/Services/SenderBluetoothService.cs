/*
 * Finds nearby Bluetooth devices and sends text to a chosen one through the 32feet.NET client.
 * Both methods start their blocking work on a task and then wait for it, so the calling thread is
 * held until the work ends. A send connects to the device's address under one fixed service class
 * id and writes the content as UTF-8. It returns true only when that write completes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Bluetooth.Model;
using InTheHand.Net;
using InTheHand.Net.Sockets;

namespace Bluetooth.Services
{
    public sealed class SenderBluetoothService : ISenderBluetoothService
    {
        private readonly Guid _serviceClassId;

        public SenderBluetoothService()
        {
            // Every send targets this single service id, so the receiving device must offer a
            // service under the same id.
            _serviceClassId = new Guid("0e6114d0-8a2e-477a-8502-298d1ff4b4ba");
        }

        public async Task<IList<Device>> GetDevices()
        {
            var task = Task.Factory.StartNew(() =>
            {
                var items = new List<Device>();

                using (var bluetoothClient = new BluetoothClient())
                {
                    // DiscoverDevices blocks while the search runs. Each result is wrapped in a
                    // Device, and the client is disposed once the list is built.
                    var devices = bluetoothClient.DiscoverDevices();

                    foreach (BluetoothDeviceInfo device in devices)
                    {
                        items.Add(new Device(device));
                    }
                }

                return items;
            });
            // Because of this wait, the caller gets a task that has already finished, and an
            // exception thrown inside the task reaches it as an AggregateException.
            task.Wait();
            return task.Result;
        }

        public async Task<bool> Send(Device device, string content)
        {
            if (device == null) throw new ArgumentNullException("device");
            // Empty text is rejected as well as null, and both cases throw ArgumentNullException.
            if (string.IsNullOrEmpty(content)) throw new ArgumentNullException("content");

            var task = Task.Factory.StartNew(() =>
            {
                using (var client = new BluetoothClient())
                {
                    try
                    {
                        var ep = new BluetoothEndPoint(device.DeviceInfo.DeviceAddress, _serviceClassId);
                        client.Connect(ep);

                        Stream peerStream = client.GetStream();

                        // The content is written only when the connection holds and a stream
                        // exists. A failed connect or write goes to the catch block, and the
                        // method returns false.
                        if (client.Connected && peerStream != null)
                        {
                            var buffer = Encoding.UTF8.GetBytes(content);
                            peerStream.Write(buffer, 0, buffer.Length);
                            peerStream.Flush();
                            peerStream.Close();
                            return true;
                        }
                    }
                    catch
                    {
                        // Silently fail connection attempts to unreachable devices
                    }
                }

                return false;
            });
            task.Wait();
            return task.Result;
        }
    }
}
