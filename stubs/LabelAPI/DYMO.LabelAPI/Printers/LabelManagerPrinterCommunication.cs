// Stand-in for the label engine's LabelManager communication: battery, cutter and Bluetooth of a tape printer, read from and written to the printers settings file.
using System;
using System.Threading.Tasks;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.LabelAPI.Printers
{
    public class LabelManagerPrinterCommunication : BaseLegacyPrinterCommunication, IBattery, ICutter, IBTConfiguration
    {
        #region constructors

        public LabelManagerPrinterCommunication(PrinterEntry entry) : base(entry)
        {
        }

        #endregion

        #region properties

        public int BatteryLevel => Entry.Battery?.Level ?? 0;

        public bool IsCharging => Entry.Battery?.Charging == true;

        #endregion

        #region events

        public event EventHandler<int> BatteryLevelChanged;

        #endregion

        #region methods

        public Task<bool> IsCutterExposed()
        {
            CheckConnected();
            return Task.FromResult(Entry.CutterExposed);
        }

        public Task ExposeCutter() => SetCutterExposed(true);

        public Task HideCutter() => SetCutterExposed(false);

        public Task<EBTDiscoverablity?> GetDiscoverablity()
        {
            CheckConnected();
            return Task.FromResult(Entry.Discoverability);
        }

        public Task SetDiscoverablity(EBTDiscoverablity discoverablity)
        {
            CheckConnected();
            Entry.Discoverability = discoverablity;
            Save();
            return Task.CompletedTask;
        }

        protected override void OnEntryChanged(PrinterEntry old, PrinterEntry fresh)
        {
            base.OnEntryChanged(old, fresh);
            if ((old.Battery?.Level ?? 0) != BatteryLevel)
                BatteryLevelChanged?.Invoke(this, BatteryLevel);
        }

        private Task SetCutterExposed(bool exposed)
        {
            CheckConnected();
            Entry.CutterExposed = exposed;
            Save();
            return Task.CompletedTask;
        }

        #endregion
    }
}
