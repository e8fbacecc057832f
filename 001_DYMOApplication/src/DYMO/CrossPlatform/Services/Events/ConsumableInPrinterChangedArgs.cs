using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// A roll change in the current printer. NewConsumable is null for a roll the label data does
    /// not know; SkuNumber is then the SKU the printer read.
    /// </summary>
    public class ConsumableInPrinterChangedArgs
    {
        public ConsumableInPrinterChangedArgs(ILabelInfo<IPaperInfo> lastKnownConsumable, ILabelInfo<IPaperInfo> newConsumable, string skuNumber)
        {
            LastKnownConsumable = lastKnownConsumable;
            NewConsumable = newConsumable;
            SkuNumber = skuNumber;
        }

        public ILabelInfo<IPaperInfo> LastKnownConsumable { get; }

        public ILabelInfo<IPaperInfo> NewConsumable { get; }

        public string SkuNumber { get; }
    }
}
