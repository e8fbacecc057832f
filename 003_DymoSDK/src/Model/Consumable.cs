/*
 * Settable implementation of IConsumable holding a label type's name, SKU, printer type, XML and
 * preview.
 */
using DymoSDK.Interfaces;

namespace DymoSDK.Model
{
    public class Consumable : IConsumable
    {
        public string Name { get; set; }
        public string Sku { get; set; }
        public string CompatiblePrinterType { get; set; }
        public string XML { get; set; }
        public byte[] Preview { get; set; }
    }
}
