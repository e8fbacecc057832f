// Stand-in for the label engine's consumable change callback of IRollStatus.
using DYMO.LabelAPI.Interfaces;

namespace DYMO.LabelAPI.Public.Interfaces
{
    public delegate void ConsumableChangedEventHandler(ILabelInfo<IPaperInfo> newConsumable, ILabelInfo<IPaperInfo> lastKnownConsumable, string skuNumber);
}
