namespace DYMO.WebApi.Models
{
    /// <summary>
    /// A label as the add-in sees it: its label type, XML, preview and file.
    /// </summary>
    public class ConsumableModel
    {
        public string Name { get; set; }
        public string Sku { get; set; }
        /// <summary>
        /// "TapePrinter" or "LabelWriterPrinter".
        /// </summary>
        public string CompatiblePrinterType { get; set; }
        public string XML { get; set; }
        /// <summary>
        /// PNG image of the label.
        /// </summary>
        public byte[] Preview { get; set; }
        /// <summary>
        /// Where the label was saved.
        /// </summary>
        public string FilePath { get; set; }
    }
}
