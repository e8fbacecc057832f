using DymoSDK.Model;

namespace DYMO.WebApi.Models
{
    /// <summary>
    /// A label to preview, print or save, with the new text for its first text object and the print
    /// options.
    /// </summary>
    public class LabelToPrintModel
    {
        public ConsumableModel Label { get; set; }
        public TextData NewData { get; set; }
        public string Culture { get; set; }
        public bool IsVertical { get; set; }
        /// <summary>
        /// Set by the caller when IsVertical changed since the last preview.
        /// </summary>
        public bool IsLayoutChanged { get; set; }
        public string PrinterName { get; set; }
        public int Copies { get; set; }
        /// <summary>
        /// 0 automatic, 1 left roll, 2 right roll.
        /// </summary>
        public int SelectedRoll { get; set; }
    }
}
