// Stand-in for the printer library's EEncryptionType.

namespace DYMO.PrinterCommands
{
    public enum EEncryptionType
    {
        Open,
        WEP,
        TKIP,
        CCMP_AES
    }
}
