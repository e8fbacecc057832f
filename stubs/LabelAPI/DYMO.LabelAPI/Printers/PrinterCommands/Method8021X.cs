// Stand-in for the printer library's Method8021X.

namespace DYMO.PrinterCommands
{
    public enum Method8021X
    {
        PEAP_MSCHAPv2,
        EAP_TLS,
        EAP_TTLS_MD5,
        EAP_TTLS_CHAPv2,
        Plugin
    }
}
