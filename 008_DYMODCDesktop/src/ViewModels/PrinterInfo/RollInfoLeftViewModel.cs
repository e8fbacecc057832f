/*
 * Roll info for the left bay of a twin-roll printer. It overrides the factory hook so the base
 * class builds a left-side roll status, then exposes that status typed for the left side.
 */
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.DCDesktop.ViewModels.PrinterInfo
{
    public class RollInfoLeftViewModel : RollInfoViewModel
    {
        /// <summary>
        /// Called from the base constructor before this class's constructor body runs, so it must
        /// not rely on this class's state.
        /// </summary>
        protected override RollStatusRootViewModel CreateRollStatusRootViewModel(IPrinterCommunication printerCommunication)
        {
            return new RollStatusLeftViewModel(printerCommunication);
        }

        public RollInfoLeftViewModel(IPrinter printer) : base(printer)
        {
        }

        public RollStatusLeftViewModel RollStatusLeftVM => RollStatusRootVM as RollStatusLeftViewModel;

        public ITwinRollStatus TwinRollStatus => RollStatusLeftVM.TwinRollStatus;
    }
}
