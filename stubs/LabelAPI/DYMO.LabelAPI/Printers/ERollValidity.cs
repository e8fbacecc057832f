// Stand-in for the label engine's ERollValidity: the state of the roll in a printer.

namespace DYMO.LabelAPI
{
    public enum ERollValidity
    {
        Unknown,
        RollPresent,
        NoLabelsRoll,
        NoRollPresentInPrinter,
        NotInRange,
        NotInPrinterFile,
        AuthenticLabelUnknown,
        Unsupported,
        // A valid roll is one state, read as RollPresent by the SDK and as OK or Valid by the designer;
        // the aliases stand last, so every other state keeps a value of its own.
        OK = RollPresent,
        Valid = RollPresent
    }
}
