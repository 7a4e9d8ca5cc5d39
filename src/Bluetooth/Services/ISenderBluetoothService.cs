/*
 * Contract for asynchronously listing Bluetooth devices and sending text to one, returning success
 * as a bool.
 */
using Bluetooth.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Bluetooth.Services
{

    public interface ISenderBluetoothService
    {
        Task<IList<Device>> GetDevices();

        Task<bool> Send(Device device, string content);
    }
}
