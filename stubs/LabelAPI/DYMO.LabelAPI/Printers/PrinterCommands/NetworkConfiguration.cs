// Stand-in for the printer library's NetworkConfiguration: the IP settings of a network printer.
using System.Net;

namespace DYMO.PrinterCommands
{
    public class NetworkConfiguration
    {
        public bool NetworkEnabled { get; set; }

        public bool IPv4DHCPEnabled { get; set; }

        public IPAddress IPv4Address { get; set; }

        public IPAddress IPv4SubnetMask { get; set; }

        public IPAddress IPv4DefaultGateway { get; set; }

        public EIPAddressingMode IPAddressingMode { get; set; }
    }
}
