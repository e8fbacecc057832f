/*
 * Plain string holders for form fields posted with print, render and save requests. Fields such as
 * labelXml and printParamsXml hold raw XML text, and nothing here parses or checks them.
 */
namespace DYMO.WebApi.Server.FromFormParams
{
    public class PrintLabelParams
    {
        public string labelXml { get; set; }
        public string printerName { get; set; }
        public string printParamsXml { get; set; }
        public string labelSetXml { get; set; }
    }

    public class RenderParams
    {
        public string labelxML { get; set; }
        public string renderParamsXml { get; set; }
        public string printerName { get; set; }
    }

    public class SaveLabelParams
    {
        public string labelXml { get; set; }
        public string filePath { get; set; }
        public string fileName { get; set; }
    }

}
