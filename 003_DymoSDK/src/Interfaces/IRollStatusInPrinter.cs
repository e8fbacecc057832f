using DYMO.LabelAPI;

namespace DymoSDK.Interfaces
{
    /// <summary>
    /// The roll loaded in a printer: its SKU and name, the labels left on it and its validity.
    /// </summary>
    public interface IRollStatusInPrinter
    {
        string SKU { get; }
        string Name { get; }
        int LabelsRemaining { get; }
        ERollValidity RollValidity { get; }
        /// <summary>
        /// Localised text for RollValidity.
        /// </summary>
        string RollStatus { get; }
    }
}
