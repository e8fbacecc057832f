// Stand-in for the label engine's LabelWriter 550 Twin Turbo communication: the two rolls of a twin-roll printer, read from the printers settings file.
using System.Threading.Tasks;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;
using DYMO.PrinterCommands;

namespace DYMO.LabelAPI.Printers
{
    /// <summary>
    /// The settings file's Roll is the left roll, RightRoll the right one.
    /// </summary>
    public class LabelWriter550TwinTurboPrinterCommunication : LabelWriterPrinterCommunication, ITwinRollStatus
    {
        #region constructors

        public LabelWriter550TwinTurboPrinterCommunication(PrinterEntry entry) : base(entry)
        {
        }

        #endregion

        #region properties

        public EActiveBay ActiveBay => Entry.ActiveBay;

        public bool IsAutoSelection => Entry.AutoSelection;

        public ERollSelection RollSelection => Entry.RollSelection;

        public ILabelInfo<IPaperInfo> ConsumableLeft => FindConsumable(SkuNumberLeft);

        public ILabelInfo<IPaperInfo> ConsumableRight => FindConsumable(SkuNumberRight);

        public string SkuNumberLeft => Entry.Roll?.Sku;

        public string SkuNumberRight => Entry.RightRoll?.Sku;

        public int LabelsRemainingLeft => Entry.Roll?.LabelsRemaining ?? 0;

        public int LabelsRemainingRight => Entry.RightRoll?.LabelsRemaining ?? 0;

        public ERollValidity RollValidityLeft => Entry.Roll?.Validity ?? ERollValidity.NoRollPresentInPrinter;

        public ERollValidity RollValidityRight => Entry.RightRoll?.Validity ?? ERollValidity.NoRollPresentInPrinter;

        #endregion

        #region methods

        protected override RollEntry ActiveRoll(PrinterEntry entry) => entry.ActiveBay == EActiveBay.Right ? entry.RightRoll : entry.Roll;

        /// <summary>
        /// A selection of one side makes that side the active bay; AutoSelect and Both leave it.
        /// </summary>
        public Task SetRollSelection(ERollSelection rollSelection)
        {
            Entry.RollSelection = rollSelection;
            switch (rollSelection)
            {
                case ERollSelection.Roll1:
                case ERollSelection.Left:
                case ERollSelection.Auto_Left:
                case ERollSelection.Manual_Left:
                    Entry.ActiveBay = EActiveBay.Left;
                    break;
                case ERollSelection.Roll2:
                case ERollSelection.Right:
                case ERollSelection.Auto_Right:
                case ERollSelection.Manual_Right:
                    Entry.ActiveBay = EActiveBay.Right;
                    break;
            }
            Save();
            return Task.CompletedTask;
        }

        public Task SetAutoSelection(bool isAutoSelection)
        {
            Entry.AutoSelection = isAutoSelection;
            Save();
            return Task.CompletedTask;
        }

        #endregion
    }
}
