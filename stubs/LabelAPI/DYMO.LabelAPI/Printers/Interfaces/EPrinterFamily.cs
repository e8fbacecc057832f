// Stand-in for the label engine's EPrinterFamily: the printer families of IPrinter.

namespace DYMO.LabelAPI.Interfaces
{
    public enum EPrinterFamily
    {
        LabelWriter,
        LabelManager
    }
}
