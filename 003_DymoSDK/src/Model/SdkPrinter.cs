namespace DymoSDK.Model
{
    /// <summary>
    /// A printer as a discovery agent reports it.
    /// </summary>
    public class SdkPrinter
    {
        public string PrinterName { get; set; }
    }
}
