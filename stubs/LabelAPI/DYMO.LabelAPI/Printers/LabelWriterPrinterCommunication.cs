// Stand-in for the label engine's LabelWriter communication: the roll and firmware of a LabelWriter, read from the printers settings file.
using System;
using System.Linq;
using System.Threading.Tasks;
using DymoSDK.Interfaces;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Printers.Firmware;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.LabelAPI.Printers
{
    public class LabelWriterPrinterCommunication : BaseLegacyPrinterCommunication, IRollStatus, ISupportFirmwareManagement, ISDKHelperMethods
    {
        #region fields

        private FirmwarePrinterManager _firmwarePrinterManager;

        #endregion

        #region constructors

        public LabelWriterPrinterCommunication(PrinterEntry entry) : base(entry)
        {
        }

        #endregion

        #region properties

        public string SkuNumber => ActiveRoll(Entry)?.Sku;

        public int LabelsRemaining => ActiveRoll(Entry)?.LabelsRemaining ?? 0;

        public ERollValidity RollValidity => ActiveRoll(Entry)?.Validity ?? ERollValidity.NoRollPresentInPrinter;

        public ILabelInfo<IPaperInfo> CurrentConsumable => FindConsumable(SkuNumber);

        /// <summary>
        /// A roll is in the printer whose SKU the consumable data does not know.
        /// </summary>
        public bool IsUnknownLabelInserted => !string.IsNullOrEmpty(SkuNumber) && CurrentConsumable == null;

        #endregion

        #region events

        public event EventHandler RollStatusChanged;

        public event ConsumableChangedEventHandler ConsumableChanged;

        #endregion

        #region methods

        /// <summary>
        /// The roll the printer prints from.
        /// </summary>
        protected virtual RollEntry ActiveRoll(PrinterEntry entry) => entry.Roll;

        public IFirmwarePrinterManager GetFirmwarePrinterManager() => _firmwarePrinterManager ??= new FirmwarePrinterManager(this);

        public Task<ILabelInfo<IPaperInfo>> GetCurrentConsumable() => Task.FromResult(CurrentConsumable);

        /// <summary>
        /// Reads the printer's state from the settings file again.
        /// </summary>
        public void RefreshPrinterStatus() => RefreshPrinterConnection();

        /// <summary>
        /// The consumable of a SKU in the label data; null for no SKU or an unknown one.
        /// </summary>
        protected static ILabelInfo<IPaperInfo> FindConsumable(string sku)
        {
            return string.IsNullOrEmpty(sku) ? null : LabelData.FindBySKU(sku);
        }

        protected override void OnEntryChanged(PrinterEntry old, PrinterEntry fresh)
        {
            base.OnEntryChanged(old, fresh);
            _firmwarePrinterManager?.OnEntryChanged(old, fresh);

            if (RollText(old) == RollText(fresh))
                return;
            if (ActiveRoll(old)?.Sku != SkuNumber)
                ConsumableChanged?.Invoke(CurrentConsumable, FindConsumable(ActiveRoll(old)?.Sku), SkuNumber);
            RollStatusChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The roll state of an entry, to tell whether it changed.
        /// </summary>
        private static string RollText(PrinterEntry entry)
        {
            return string.Join("|", new[] { entry.Roll, entry.RightRoll }.Select(r => r == null ? "-" : $"{r.Sku};{r.LabelsRemaining};{r.Validity}"))
                + $"|{entry.ActiveBay}|{entry.RollSelection}|{entry.AutoSelection}";
        }

        #endregion
    }
}
