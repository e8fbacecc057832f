// Stand-in for the label engine's IConsumableDetection: the consumable a printer detects.
using DYMO.LabelAPI.Interfaces;

namespace DYMO.LabelAPI.Public.Interfaces
{
    public interface IConsumableDetection
    {
        ILabelInfo<IPaperInfo> CurrentConsumable { get; }
    }
}
