/*
 * Right-bay roll status. It reads the right-side members of the twin-roll status and falls back to
 * null, zero or Unknown when the communication object has no twin-roll status.
 */
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.DCDesktop.ViewModels.PrinterInfo
{
    public class RollStatusRightViewModel : RollStatusRootViewModel
    {
        public RollStatusRightViewModel(IPrinterCommunication printerCommunication) : base(printerCommunication)
        {
        }

        /// <summary>
        /// Null when the roll status is not ITwinRollStatus, even though the base IsSupported can
        /// still be true.
        /// </summary>
        public ITwinRollStatus TwinRollStatus => RollStatus as ITwinRollStatus;

        public override ILabelInfo<IPaperInfo> CurrentConsumable => TwinRollStatus?.ConsumableRight;

        public override int LabelsRemaining => TwinRollStatus?.LabelsRemainingRight ?? 0;

        public override string SkuNumber => TwinRollStatus?.SkuNumberRight;

        public override ERollValidity RollValidity => TwinRollStatus?.RollValidityRight ?? ERollValidity.Unknown;
    }
}
