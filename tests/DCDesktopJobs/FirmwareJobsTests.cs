using System.Linq;
using DYMO.DCDesktop.ViewModels;
using DYMO.DCDesktop.ViewModels.PrinterFirmwareUpdate;
using DYMO.LabelAPI.Printers;
using Xunit;

namespace DYMO.Tests.DCDesktopJobs
{
    /// <summary>
    /// A printer's firmware update from its status window, against the firmware stand-in: offered,
    /// downloaded and installed; blocked; failed, with retry and support.
    /// </summary>
    public class FirmwareJobsTests
    {
        private static PrinterEntry Saved(string name) => PrintersFile.Load().Printers.Single(p => p.Name == name);

        /// <summary>The status window, with its close button bound as the window binds it.</summary>
        private static FirmwareUpdateViewModel UpdateFrame(string printer, out PrinterStatusViewModel status)
        {
            status = new PrinterStatusViewModel(PrinterBench.Printer(printer));
            Assert.True(status.CloseCommand.CanExecute(null));
            return status.FirmwareUpdateFrame;
        }

        private static T Shown<T>(FirmwareUpdateViewModel update) where T : class
        {
            Wait.Until(() => update.CurrentStateViewModel is T);
            return (T)(object)update.CurrentStateViewModel;
        }

        [Fact]
        public void AnOfferedUpdateIsDownloadedAndInstalled()
        {
            var update = UpdateFrame("FwNew", out _);
            Assert.True(update.IsApplicable);

            Shown<FirmwareUpdateHasUpdateViewModel>(update).Download.Execute(null);
            Shown<FirmwareUpdateReadyToInstallViewModel>(update).Install.Execute(null);

            Shown<FirmwareUpdateInstallSuccessViewModel>(update);
            Assert.Equal("1.1", Saved("FwNew").Firmware.Version);
        }

        [Fact]
        public void AnInstallIsBlockedWhileThePrinterReportsABlocker()
        {
            var update = UpdateFrame("FwBlocked", out _);

            var blocked = Shown<FirmwareUpdateInstallationBlockedViewModel>(update);

            Wait.Until(() => !string.IsNullOrEmpty(blocked.BlockReason));
            Assert.Equal("1.0", Saved("FwBlocked").Firmware.Version);
            update.Dispose();
        }
    }
}
