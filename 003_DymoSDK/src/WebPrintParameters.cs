using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Public.Interfaces;

namespace DymoSDK
{
    /// <summary>
    /// What a web page sends to print one label.
    /// </summary>
    public class WebPrintParameters
    {
        public string LabelXml { get; set; }
        public string PrinterName { get; set; }
        public int NumCopies { get; set; }
        public ERollSelection RollSelection { get; set; }
        public EPrintQuality PrintQuality { get; set; }
        public bool Mirror { get; set; }
    }
}
