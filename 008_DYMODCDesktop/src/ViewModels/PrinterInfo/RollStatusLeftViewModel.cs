/*
 * Left-bay roll status. It reads the left-side members of the twin-roll status and falls back to
 * null, zero or Unknown when the communication object has no twin-roll status.
 */
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.DCDesktop.ViewModels.PrinterInfo
{
    public class RollStatusLeftViewModel : RollStatusRootViewModel
    {
        public RollStatusLeftViewModel(IPrinterCommunication printerCommunication) : base(printerCommunication)
        {
        }

        /// <summary>
        /// Null when the roll status is not ITwinRollStatus, even though the base IsSupported can
        /// still be true.
        /// </summary>
        public ITwinRollStatus TwinRollStatus => RollStatus as ITwinRollStatus;

        public override ILabelInfo<IPaperInfo> CurrentConsumable => TwinRollStatus?.ConsumableLeft;

        public override int LabelsRemaining => TwinRollStatus?.LabelsRemainingLeft ?? 0;

        public override string SkuNumber => TwinRollStatus?.SkuNumberLeft;

        public override ERollValidity RollValidity => TwinRollStatus?.RollValidityLeft ?? ERollValidity.Unknown;
    }
}
