// Stand-in for the printer library's EDetailsEncryptionType.

namespace DYMO.PrinterCommands
{
    public enum EDetailsEncryptionType
    {
        Open,
        WEP,
        WEP_TKIP,
        AES
    }
}
