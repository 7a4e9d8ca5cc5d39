/*
 * Contract for a Bluetooth receiver that starts with a callback for reporting text, can be
 * stopped, and raises property-change notifications.
 */
using System;

namespace Bluetooth.Services
{
    public interface IReceiverBluetoothService
    {
        bool WasStarted { get; }

        void Start(Action<string> reportAction);

        void Stop();

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }
}
