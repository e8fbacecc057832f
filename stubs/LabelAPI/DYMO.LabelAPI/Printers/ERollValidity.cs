// Stand-in for the label engine's ERollValidity: the state of the roll in a printer.

namespace DYMO.LabelAPI
{
    public enum ERollValidity
    {
        Unknown,
        RollPresent,
        NoLabelsRoll,
        NoRollPresentInPrinter,
        OK,
        Valid,
        NotInRange,
        NotInPrinterFile,
        AuthenticLabelUnknown,
        Unsupported
    }
}
