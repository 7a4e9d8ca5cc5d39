/*
 * Pauses for delayMs while keeping a UI thread responsive: on the dispatcher thread it pumps a
 * nested frame until a timer ticks, elsewhere it sleeps. After each pause it latches
 * isUSBFinishReceiveData once USBConnect reports a failed receive.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.IO.Ports;
using InTheHand.Net.Sockets;
using InTheHand.Net;
using PirnterUtility.Tool;
using System.Threading;
using InTheHand.Net.Bluetooth;
using System.Windows.Interop;
using System.Timers;
using GalaSoft.MvvmLight.Command;

namespace PirnterUtility
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Set only by WaitUiOrSleep and never cleared here, so once true the USBConnect check is
        /// skipped.
        /// </summary>
        private bool isUSBFinishReceiveData = false;
        private System.Timers.Timer timer;

        private void WaitUiOrSleep(int delayMs = 10)
        {
            if (this.Dispatcher.CheckAccess())
            {
                // UI 线程：不能阻塞会抽风，也不能直接 Application.DoEvents()
                DispatcherFrame frame = new DispatcherFrame();
                // Background priority lets higher-priority queued work run before the tick.
                var t = new System.Windows.Threading.DispatcherTimer(DispatcherPriority.Background, this.Dispatcher)
                {
                    Interval = TimeSpan.FromMilliseconds(delayMs)
                };
                t.Tick += (s, e) =>
                {
                    // Stopping first keeps a second tick from firing on an already-finished frame.
                    t.Stop();
                    frame.Continue = false;
                };
                t.Start();
                // Blocks this call but keeps dispatching messages until the tick clears Continue.
                Dispatcher.PushFrame(frame);
            }
            else
            {
                // 非 UI 线程：最简单就是 Sleep，配合 Invoke/InvokeAsync
                Thread.Sleep(delayMs);
            }

            // Runs after every wait on either thread.
            if(!isUSBFinishReceiveData)
            {
                if(
                    USBConnect.isReceiveData == true
                    && USBConnect.mRecevieData == null
                    && USBConnect.HasTerminalOperationFailure == true
                )
                {
                    isUSBFinishReceiveData = true;
                }
            }
        }
    }
}
