/*
 * Saves and reads two UI preferences, finds an IPv4 default gateway, pings every host number on
 * that gateway's address prefix from a background thread, discovers nearby Bluetooth devices, and
 * builds an Ethernet MAC write command. startPingThread calls DisplayGatewayAddresses first
 * because ping reads the shared gateway field that it fills. collectMacAddress turns a hex Unix
 * timestamp plus the last two bytes of the first Ethernet adapter's address into six bytes through
 * StringToByteArray. getCmdArray wraps whatever the macArray field holds with a command header and
 * CRLF.
 */
using GalaSoft.MvvmLight;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Button = System.Windows.Controls.Button;
using MessageBox = System.Windows.MessageBox;
using Panel = System.Windows.Controls.Panel;
using UserControl = System.Windows.Controls.UserControl;

namespace PirnterUtility {
	/// <summary>
	/// MainWindow.xaml の相互作用ロジック
	/// </summary>
	public partial class MainWindow : Window {

		private void setRegistryUIVisibility()//save UIVisibility
		{
			// Stored under the same key that getRegistryUIVisibility reads back.
			SaveUserPreference("UIVisibility", UIVisibility);
		}

		public string getRegistryUIVisibility()//get UIVisibility
		{
			// No parsing happens here; the caller interprets the stored text.
			string registryValue = ReadUserPreference("UIVisibility");
			return registryValue;
		}

		private void setRegistryPrinterConfigExpand()//save PrinterConfigExpand
		{
			// Stored under the same key that getRegistryPrinterConfigExpand reads back.
			SaveUserPreference("PrinterConfigExpand", PrinterConfigExpand);
		}

		public string getRegistryPrinterConfigExpand()//get PrinterConfigExpand 
		{
			string registryValue = ReadUserPreference("PrinterConfigExpand");
			return registryValue;
		}

		public void startPingThread() {
			DisplayGatewayAddresses();
			// gateway keeps its earlier value when no interface reports an IPv4 gateway, so the
			// sweep is skipped only if no gateway was ever found.
			if (gateway != null) {
				ThreadPingIP = new Thread(ping);
				// A background thread does not keep the process alive when the window closes.
				ThreadPingIP.IsBackground = true;
				ThreadPingIP.Start();
			}
		}

		//Get gateway
		public void DisplayGatewayAddresses() {
			// Every interface is scanned, and the last IPv4 gateway seen overwrites any earlier
			// match.
			foreach (NetworkInterface netInterface in NetworkInterface.GetAllNetworkInterfaces()) {
				GatewayIPAddressInformationCollection gateways = netInterface.GetIPProperties().GatewayAddresses;
				if (gateways.Count > 0) {
					System.Console.WriteLine(netInterface.Description);
					foreach (GatewayIPAddressInformation gateway1 in gateways) {
						// Compares the enum name as text, so only IPv4 (InterNetwork) gateways are
						// kept and IPv6 ones are ignored.
						if (gateway1.Address.AddressFamily.ToString().Equals("InterNetwork")) {
							gateway = gateway1.Address.ToString();
						}
					}
				}
			}
		}

		//ping network to get 印表機IP
		public void ping() {
			Ping pingSender = new Ping();
			PingOptions options = new PingOptions();
			options.DontFragment = true;
			string data = "aa";
			byte[] buffer = Encoding.ASCII.GetBytes(data);
			// At 50 ms per host, a sweep where no host answers takes at most about 12.75 seconds
			// (255 × 50 ms).
			int timeout = 50;
			// Keeps everything up to and including the last dot, e.g. a.b.c.d becomes "a.b.c.",
			// and host numbers are then appended.
			int position = gateway.LastIndexOf(".");
			string gatewayPath = gateway.Substring(0, position + 1);

			try {
				// Counts down from host 255 to 1; the reply that Send returns is not read.
				for (int i = 255; i > 0; i--) {
					pingSender.Send(gatewayPath + i.ToString(), timeout, buffer, options);
					if (i == 1) {
						if (ThreadPingIP != null) {
							System.Console.WriteLine("end");
							ThreadPingIP.Abort();
						}
					}
				}
			} catch (Exception) {
			} finally {
				// Dispose runs on every exit path, including when Send throws.
				pingSender.Dispose();
			}
		}

		//get bluetooth BD_ADDR
		public BluetoothDeviceInfo[] getBTDevice() {

			BluetoothClient btClient = new BluetoothClient();
			// Switches the default local radio to connectable before discovery starts.
			BluetoothRadio.Default.Mode = RadioMode.Connectable;
			// The message box is modal, so discovery starts only after the user closes it.
			MessageBox.Show(this.FindResource("BTSearch") as string);
			// DiscoverDevices blocks the calling thread until the scan finishes.
			BluetoothDeviceInfo[] peers = btClient.DiscoverDevices().ToArray();
			return peers;
		}

		//Get Write Command byte array
		private byte[] getCmdArray() {
			// The MAC bytes follow this header directly, and CRLF ends the command.
			string head = "&TEST,WRITE,U,ETH_MAC,";
			Byte[] headArray = System.Text.Encoding.Default.GetBytes(head);
			Byte[] lineFeed = System.Text.Encoding.Default.GetBytes("\r\n");
			List<Byte> combine = new List<Byte>();
			for (int i = 0; i < headArray.Length; i++) {
				combine.Add(headArray[i]);
			}
			for (int i = 0; i < macArray.Length; i++) {
				combine.Add(macArray[i]);
			}
			for (int i = 0; i < lineFeed.Length; i++) {
				combine.Add(lineFeed[i]);
			}
			// macArray is replaced by the full command, so after this call it no longer holds only
			// the MAC.
			macArray = combine.ToArray();
			return macArray;
		}

		//hex String converts to Bytes Array
		public byte[] StringToByteArray(string hex) {
			// Spaces are dropped first, so "0A 1B" and "0A1B" both give the bytes 0x0A, 0x1B.
			string afterConvert = hex.Replace(" ", "");
			Byte[] returnResult = null;

			try {
				// Each even index starts a two-character base-16 pair; on an odd-length string the
				// last Substring throws.
				returnResult = Enumerable.Range(0, afterConvert.Length)
						.Where(x => x % 2 == 0)
						.Select(x => Convert.ToByte(afterConvert.Substring(x, 2), 16))
						.ToArray();
			} catch (Exception ex) {
				// On any parse failure the user is told and null is returned, so callers must
				// check for null.
				MessageBox.Show(this.FindResource("HexStringError") as string);
			}

			return returnResult;
		}

		//Read the Mac Address from hardware and combine with timestamp
		public byte[] collectMacAddress() {
			String dateString;
			string first2Byte = "";
			string second2Byte = "";
			string third2Byte = "";
			string forth2Byte = "";
			string Byte5 = "";
			string Byte6 = "";
			String macAddress = "000000000000";

			// Seconds since the Unix epoch, counted from local time rather than UTC.
			TimeSpan span = (DateTime.Now - new DateTime(1970, 1, 1));
			// The Substring calls below need at least eight hex digits, e.g. 0x65000000 seconds
			// gives "65000000".
			dateString = Convert.ToString((int)span.TotalSeconds, 16);//convert to hex

			//convert last 8 digits of the time stamp to Byte1~4
			dateString = dateString.ToUpper();
			first2Byte = dateString.Substring(0, 2);
			second2Byte = dateString.Substring(2, 2);
			third2Byte = dateString.Substring(4, 2);
			forth2Byte = dateString.Substring(6, 2);

			// When the first byte's text is all decimal digits, an odd value is lowered by one
			// using decimal parsing, e.g. "65" becomes "64".
			if (first2Byte.All(char.IsDigit)) {//TimeStamp的千萬不為ABCEDF格式
				if (Convert.ToInt32(first2Byte) % 2 == 1) {
					int calculate = Convert.ToInt32(first2Byte) - 1;
					first2Byte = calculate.ToString();
				}
			} else {
				// Otherwise a last character of B, D or F becomes A, C or E. IndexOf from the last
				// position returns 1 only when that character matches, so "A3" stays unchanged.
				if(first2Byte.IndexOf("B", first2Byte.Length-1) == 1) {
					first2Byte = first2Byte.Remove(first2Byte.Length - 1, 1) + "A";
				} else if(first2Byte.IndexOf("D", first2Byte.Length - 1) == 1) {
					first2Byte = first2Byte.Remove(first2Byte.Length - 1, 1) + "C";
				} else if (first2Byte.IndexOf("F", first2Byte.Length - 1) == 1) {
					first2Byte = first2Byte.Remove(first2Byte.Length - 1, 1) + "E";
				}
			}

			//Query Mac Address in hardware
			NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
			// Only the first Ethernet adapter in enumeration order is used; without one, the
			// twelve-zero default remains.
			foreach (NetworkInterface adapter in adapters) {
				if (adapter.NetworkInterfaceType.Equals(NetworkInterfaceType.Ethernet)) {
					macAddress = BitConverter.ToString(adapter.GetPhysicalAddress().GetAddressBytes());
					break;
				}
			}

			// BitConverter.ToString joins bytes with dashes; removing them leaves twelve hex
			// characters for a six-byte address.
			macAddress = macAddress.Replace("-", "");

			// Takes the last two of the six address bytes (hex characters 8 to 11).
			Byte5 = macAddress.Substring(8, 2);
			Byte6 = macAddress.Substring(10, 2);

			// Twelve hex characters, four timestamp bytes then two MAC bytes, are parsed into six
			// bytes; null comes back if parsing fails.
			return StringToByteArray(first2Byte + second2Byte + third2Byte + forth2Byte + Byte5 + Byte6);
		}
	}
}
