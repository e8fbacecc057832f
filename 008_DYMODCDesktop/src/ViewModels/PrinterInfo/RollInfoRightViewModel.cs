/*
 * Roll info for the right bay of a twin-roll printer. It overrides the factory hook so the base
 * class builds a right-side roll status, then exposes that status typed for the right side.
 */
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.DCDesktop.ViewModels.PrinterInfo
{
    public class RollInfoRightViewModel : RollInfoViewModel
    {
        /// <summary>
        /// Called from the base constructor before this class's constructor body runs, so it must
        /// not rely on this class's state.
        /// </summary>
        protected override RollStatusRootViewModel CreateRollStatusRootViewModel(IPrinterCommunication printerCommunication)
        {
            return new RollStatusRightViewModel(printerCommunication);
        }

        public RollInfoRightViewModel(IPrinter printer) : base(printer)
        {
        }

        public RollStatusRightViewModel RollStatusRightVM => RollStatusRootVM as RollStatusRightViewModel;

        public ITwinRollStatus TwinRollStatus => RollStatusRightVM.TwinRollStatus;
    }
}
