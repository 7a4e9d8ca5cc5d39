/*
 * A printer the main window can connect to: DeviceType names the connection ("usb", "rs232",
 * "wifi" or "ethernet") and the properties of that connection identify it. The device list shows
 * it by ToString.
 */
namespace PirnterUtility.Models
{
    public class Device
    {
        public string DeviceType { get; set; }
        public string PrinterName { get; set; }

        public string USBSN { get; set; }
        public string USBPortDescription { get; set; }
        public string USBDeviceInstance { get; set; }
        public string USBVIDPID { get; set; }
        public bool USBisLinked { get; set; }
        public string USBPortName { get; set; }

        public string RS232PortName { get; set; }

        public string WIFIIP { get; set; }
        public int WIFIPort { get; set; }

        public string EthernetIP { get; set; }
        public string EthernetPort { get; set; }
        public string EthernetMac { get; set; }

        public override string ToString()
        {
            switch (DeviceType)
            {
                case "usb":
                    return string.IsNullOrEmpty(USBPortDescription) ? USBPortName : USBPortName + " (" + USBPortDescription + ")";
                case "rs232":
                    return RS232PortName;
                case "wifi":
                    return WIFIIP + ":" + WIFIPort;
                case "ethernet":
                    return EthernetIP + ":" + EthernetPort;
                default:
                    return base.ToString();
            }
        }
    }
}
