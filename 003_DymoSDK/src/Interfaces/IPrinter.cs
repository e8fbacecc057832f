namespace DymoSDK.Interfaces
{
    /// <summary>
    /// A printer as the SDK reports it to its callers.
    /// </summary>
    public interface IPrinter
    {
        string Name { get; set; }
        string DriverName { get; set; }
        bool IsTwinTurbo { get; set; }
        bool IsLocal { get; set; }
        bool IsConnected { get; set; }
        bool IsAutoCutSupported { get; set; }
        /// <summary>
        /// "TapePrinter" or "LabelWriterPrinter".
        /// </summary>
        string PrinterType { get; set; }
    }
}
