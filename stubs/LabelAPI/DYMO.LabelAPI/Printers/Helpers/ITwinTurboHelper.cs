// Stand-in for the label engine's ITwinTurboHelper: checks of the two rolls of a twin-roll printer.
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.LabelAPI.Helpers
{
    public interface ITwinTurboHelper
    {
        bool UseBothRollsHasError(ITwinRollStatus twinRollStatus, bool useBothRolls);

        string UseBothRollsErrorMessage(ITwinRollStatus twinRollStatus, bool useBothRolls, string sideIsEmptyMessage, string bothSidesDoNotMatchMessage);

        bool BothRollHasDifferentSku(ITwinRollStatus twinRollStatus, bool useBothRolls);

        string BothRollHasDifferentSkuMessage(ITwinRollStatus twinRollStatus, bool useBothRolls, string bothSidesDoNotMatchMessage);

        string IsBothSidesDoNotMatch(ILabelInfo<IPaperInfo> newConsumable, ILabelInfo<IPaperInfo> lastKnownConsumable, ITwinRollStatus twinRollStatus);

        bool IsRemainingLowBothSidesDoNotMatch(ITwinRollStatus twinRollStatus, int numberOfLabels = 0);
    }
}
