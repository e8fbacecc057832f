using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.Interfaces
{
    /// <summary>
    /// The preferences the printer service keeps.
    /// </summary>
    public interface IPrinterServicePreferences
    {
        /// <summary>
        /// The printer last chosen, found by name among the printers of the printer service; null
        /// when it is no longer there.
        /// </summary>
        IPrinter LastUsedPrinter { get; set; }

        /// <summary>
        /// True when the user agreed that printer usage data may be collected.
        /// </summary>
        bool DataCollectionAgreement { get; set; }
    }
}
