using System.Diagnostics.CodeAnalysis;

namespace PirnterUtility.Models
{
    class Wifi
    {
        public string IP { get; set; }
        public string MAC { get; set; }
    }
}
