namespace DymoSDK.Interfaces
{
    /// <summary>
    /// A label type (consumable). When it comes from a label update it also carries the updated label
    /// XML and its preview.
    /// </summary>
    public interface IConsumable
    {
        string Name { get; }
        string Sku { get; }
        /// <summary>
        /// "TapePrinter" or "LabelWriterPrinter".
        /// </summary>
        string CompatiblePrinterType { get; }
        string XML { get; }
        /// <summary>
        /// PNG image of the label.
        /// </summary>
        byte[] Preview { get; }
    }
}
