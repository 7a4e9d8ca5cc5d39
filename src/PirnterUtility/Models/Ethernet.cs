/*
 * Holds a network printer's name, IP address, port, hardware version, MAC, gateway, mask and DHCP
 * flag as text and integer properties.
 */
using System.Diagnostics.CodeAnalysis;

namespace PirnterUtility.Models
{
    class Ethernet
    {
        public string PrinterName { get; set; }
        public string IP { get; set; }
        public int Port { get; set; }
        public string HW_Ver { get; set; }
        public string MAC { get; set; }
        public string GATEWAY { get; set; }
        public string MASK { get; set; }
        public int DHCP { get; set; }
    }
}
