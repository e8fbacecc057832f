// Stand-in for the printer library's EIPAddressingMode.

namespace DYMO.PrinterCommands
{
    public enum EIPAddressingMode
    {
        Stateless,
        StatefulDHCPOnly
    }
}
