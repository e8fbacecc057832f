using System.IO;
using System.Linq;
using DYMO.DCDesktop.ViewModels;
using DYMO.DCDesktop.ViewModels.PrinterFirmwareUpdate;
using DYMO.LabelAPI.Printers;
using DYMO.Tests.DCDesktop;
using DYMO.Tests.DCDesktopData;
using Xunit;

namespace DYMO.Tests.DCDesktopJobs
{
    /// <summary>
    /// A printer's firmware update from its status window, against the firmware stand-in: blocked;
    /// a failed install, retried (an update downloaded and installed is a screens test).
    /// The steps run on the program's main thread, where each step's download or install result
    /// comes back after its screen is shown.
    /// </summary>
    public class FirmwareJobsTests
    {
        private static PrinterEntry Saved(string name) => PrintersFile.Load().Printers.Single(p => p.Name == name);

        /// <summary>The image the update server keeps for a printer's available version.</summary>
        private static string Image(string printer) => Path.Combine(DesignerHost.Instance.Home, Saved(printer).Firmware.AvailableFile);

        /// <summary>The status window, with its close button bound as the window binds it.</summary>
        private static FirmwareUpdateViewModel UpdateFrame(string printer, out PrinterStatusViewModel status)
        {
            status = new PrinterStatusViewModel(PrinterBench.Printer(printer));
            Assert.True(status.CloseCommand.CanExecute(null));
            return status.FirmwareUpdateFrame;
        }

        private static T Shown<T>(MainThread main, FirmwareUpdateViewModel update) where T : class
        {
            main.Until(() => update.CurrentStateViewModel is T, 8000);
            return (T)(object)update.CurrentStateViewModel;
        }

        [Fact]
        public void AnInstallIsBlockedWhileThePrinterReportsABlocker() => MainThread.Run(main =>
        {
            var update = UpdateFrame("FwBlocked", out _);

            // A printer that reports its version is offered the download as well.
            Shown<FirmwareUpdateHasUpdateViewModel>(main, update).Download.Execute(null);
            var blocked = Shown<FirmwareUpdateInstallationBlockedViewModel>(main, update);

            main.Until(() => !string.IsNullOrEmpty(blocked.BlockReason));
            Assert.Equal("1.0", Saved("FwBlocked").Firmware.Version);
            update.Dispose();
        });

        [Fact]
        public void AnInstallThatFailsOffersSupportAndRetry() => MainThread.Run(main =>
        {
            var update = UpdateFrame("FwFail", out var status);
            File.WriteAllText(Image("FwFail"), "1.1");
            Shown<FirmwareUpdateHasUpdateViewModel>(main, update).Download.Execute(null);
            var ready = Shown<FirmwareUpdateReadyToInstallViewModel>(main, update);

            File.Delete(Image("FwFail"));
            ready.Install.Execute(null);
            var failed = Shown<FirmwareUpdateInstallFailedViewModel>(main, update);
            Assert.True(status.CloseCommand.CanExecute(null));
            Assert.Null(Saved("FwFail").Firmware.Version);

            File.WriteAllText(Image("FwFail"), "1.1");
            failed.Retry.Execute(null);
            Shown<FirmwareUpdateInstallSuccessViewModel>(main, update);
            Assert.Equal("1.1", Saved("FwFail").Firmware.Version);
        });
    }
}
