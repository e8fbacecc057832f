// Stand-in for the label engine's ITwinRollStatus: the two rolls of a twin-roll printer.
using System.Threading.Tasks;
using DYMO.LabelAPI.Interfaces;
using DYMO.PrinterCommands;

namespace DYMO.LabelAPI.Public.Interfaces
{
    public interface ITwinRollStatus : IRollSelection
    {
        EActiveBay ActiveBay { get; }

        bool IsAutoSelection { get; }

        ILabelInfo<IPaperInfo> ConsumableLeft { get; }

        ILabelInfo<IPaperInfo> ConsumableRight { get; }

        string SkuNumberLeft { get; }

        string SkuNumberRight { get; }

        int LabelsRemainingLeft { get; }

        int LabelsRemainingRight { get; }

        ERollValidity RollValidityLeft { get; }

        ERollValidity RollValidityRight { get; }

        Task SetAutoSelection(bool isAutoSelection);
    }
}
