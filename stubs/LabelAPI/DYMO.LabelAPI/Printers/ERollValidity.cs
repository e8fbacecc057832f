// Stand-in for the label engine's ERollValidity: the state of the roll in a printer.

namespace DYMO.LabelAPI
{
    public enum ERollValidity
    {
        Unknown,
        RollPresent,
        NoLabelsRoll,
        NoRollPresentInPrinter,
        // A valid roll is one state, read as RollPresent by the SDK and as OK or Valid by the designer.
        OK = RollPresent,
        Valid = RollPresent,
        NotInRange,
        NotInPrinterFile,
        AuthenticLabelUnknown,
        Unsupported
    }
}
