// Stand-in for the label engine's twin-roll checks (ITwinTurboHelper), exported to the service locator.
using System;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;
using DYMO.PrinterCommands;

namespace DYMO.LabelAPI.Helpers
{
    /// <summary>
    /// Printing from both rolls needs a roll on each side, of the same SKU.
    /// </summary>
    [DYMOExport(typeof(ITwinTurboHelper))]
    public class TwinTurboHelper : ITwinTurboHelper
    {
        #region fields

        /// <summary>
        /// Fewer labels than this left on a roll count as low.
        /// </summary>
        private const int LOW_LABELS = 20;

        private const string SIDES_DO_NOT_MATCH = "The labels in the left and right rolls do not match.";

        #endregion

        #region methods

        public bool UseBothRollsHasError(ITwinRollStatus twinRollStatus, bool useBothRolls)
        {
            return useBothRolls && twinRollStatus != null && (IsSideEmpty(twinRollStatus) || SkusDiffer(twinRollStatus));
        }

        /// <summary>
        /// The empty-side message before the mismatch one; empty when there is no error.
        /// </summary>
        public string UseBothRollsErrorMessage(ITwinRollStatus twinRollStatus, bool useBothRolls, string sideIsEmptyMessage, string bothSidesDoNotMatchMessage)
        {
            if (!UseBothRollsHasError(twinRollStatus, useBothRolls))
                return string.Empty;
            return IsSideEmpty(twinRollStatus) ? sideIsEmptyMessage : bothSidesDoNotMatchMessage;
        }

        public bool BothRollHasDifferentSku(ITwinRollStatus twinRollStatus, bool useBothRolls)
        {
            return useBothRolls && twinRollStatus != null && !IsSideEmpty(twinRollStatus) && SkusDiffer(twinRollStatus);
        }

        public string BothRollHasDifferentSkuMessage(ITwinRollStatus twinRollStatus, bool useBothRolls, string bothSidesDoNotMatchMessage)
        {
            return BothRollHasDifferentSku(twinRollStatus, useBothRolls) ? bothSidesDoNotMatchMessage : string.Empty;
        }

        /// <summary>
        /// A message when, after a roll change, the two sides hold different labels; null when they
        /// match or a side is empty.
        /// </summary>
        public string IsBothSidesDoNotMatch(ILabelInfo<IPaperInfo> newConsumable, ILabelInfo<IPaperInfo> lastKnownConsumable, ITwinRollStatus twinRollStatus)
        {
            if (twinRollStatus == null || IsSideEmpty(twinRollStatus))
                return null;
            return SkusDiffer(twinRollStatus) ? SIDES_DO_NOT_MATCH : null;
        }

        /// <summary>
        /// True when the active roll runs low (or has fewer labels than the job needs) and the
        /// other roll cannot take over because it holds other labels or none.
        /// </summary>
        public bool IsRemainingLowBothSidesDoNotMatch(ITwinRollStatus twinRollStatus, int numberOfLabels = 0)
        {
            if (twinRollStatus == null)
                return false;
            int remaining = twinRollStatus.ActiveBay == EActiveBay.Right ? twinRollStatus.LabelsRemainingRight : twinRollStatus.LabelsRemainingLeft;
            bool low = remaining < LOW_LABELS || numberOfLabels > remaining;
            return low && (IsSideEmpty(twinRollStatus) || SkusDiffer(twinRollStatus));
        }

        private static bool IsSideEmpty(ITwinRollStatus status)
        {
            return string.IsNullOrEmpty(status.SkuNumberLeft) || string.IsNullOrEmpty(status.SkuNumberRight);
        }

        private static bool SkusDiffer(ITwinRollStatus status)
        {
            return !string.Equals(status.SkuNumberLeft, status.SkuNumberRight, StringComparison.OrdinalIgnoreCase);
        }

        #endregion
    }
}
