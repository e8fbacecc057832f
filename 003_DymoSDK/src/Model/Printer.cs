using DymoSDK.Interfaces;

namespace DymoSDK.Model
{
    /// <summary>
    /// A discovered printer, filled by DymoPrinter from the printer library.
    /// </summary>
    public class Printer : IPrinter
    {
        public string Name { get; set; }
        public string DriverName { get; set; }
        public bool IsTwinTurbo { get; set; }
        public bool IsLocal { get; set; }
        public bool IsConnected { get; set; }
        public bool IsAutoCutSupported { get; set; }
        public string PrinterType { get; set; }
    }
}
