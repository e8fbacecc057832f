// Stand-in for the printer library's EActiveBay.

namespace DYMO.PrinterCommands
{
    public enum EActiveBay
    {
        Left,
        Right
    }
}
