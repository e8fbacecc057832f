/*
 * Exercises the printer view models against the bench printers: choosing the current printer, the
 * status panel picked for each family, Twin Turbo roll choices and their effect on a print job,
 * and a wireless printer's access point switches. Results are read back from the printer service,
 * the preference service, the printers file or the job files the printer writes. Tests that change
 * shared state (the current printer, roll choices, a printer's connection) put it back in finally,
 * because every test shares one designer host and one printers file.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.ViewModels;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Printers;
using DYMO.LabelAPI.Public.Interfaces;
using DYMO.Tests.DCDesktop;
using Xunit;

namespace DYMO.Tests.DCDesktopJobs
{
    /// <summary>
    /// The printer jobs: choosing the current printer, each family's status and settings.
    /// </summary>
    public class PrinterJobsTests
    {
        /// <summary>
        /// Resolved on each access from the shared designer host, so every test sees the same
        /// service instance.
        /// </summary>
        private static IPrinterService Printers => DesignerHost.Service<IPrinterService>();
        private static IDesktopPreferenceService Preferences => DesignerHost.Service<IDesktopPreferenceService>();

        /// <summary>
        /// Reloads the printers file on each call, so the value reflects what the printer last
        /// wrote rather than a cached copy.
        /// </summary>
        private static PrinterEntry Saved(string name) => PrintersFile.Load().Printers.Single(p => p.Name == name);

        [Fact]
        public void ChoosingAPrinterInTheListMakesItCurrentAndRemembersIt()
        {
            // PrinterBench.Printer is called first so the bench printers exist before the region
            // view model builds its list.
            var twin = PrinterBench.Printer("Twin");
            var first = Printers.CurrentPrinter;
            var region = new PrinterRegionViewModel();
            try
            {
                // `==` on an interface type compares references, so this picks the entry built for
                // the exact printer object the service returned.
                region.PrinterInfos.Single(i => i.Printer == twin).PrinterInfoSelectionCommand.Execute(null);

                // The selection is applied asynchronously, so the test polls before it asserts
                // anything about the current printer.
                Wait.Until(() => Printers.CurrentPrinter == twin);
                // The preference service also implements IPrinterServicePreferences, which is
                // where the chosen printer is remembered as the last one used.
                Assert.Same(twin, ((IPrinterServicePreferences)Preferences).LastUsedPrinter);
                Assert.Same(twin, region.CurrentPrinterViewModel.Printer);
                // Each printer in the list shows how it is connected.
                Assert.Equal(DYMO.DCDesktop.ViewModels.PrinterInfo.PrinterStatusIcon.Wifi, region.PrinterInfos.Single(i => i.Printer.Name == "Wi-Fi 550").ConnectionInfo.StatusIcon);
            }
            finally
            {
                // Restored by name through the same selection command, so the previous printer
                // becomes current and remembered again for later tests.
                region.PrinterInfos.Single(i => i.Printer.Name == first.Name).PrinterInfoSelectionCommand.Execute(null);
                Wait.Until(() => Printers.CurrentPrinter.Name == first.Name);
                region.Dispose();
            }
        }

        [Fact]
        public void TheStatusWindowShowsThePanelOfThePrintersFamily()
        {
            // Each status window picks its panel from the printer's family. "LW 550" is not among
            // the bench printers, so it is the LabelWriter that was already in the printers file.
            Assert.IsType<TwinTurboStatusViewModel>(new PrinterStatusViewModel(PrinterBench.Printer("Twin")).PrinterVM);
            Assert.IsType<RollDetectionStatusViewModel>(new PrinterStatusViewModel(PrinterBench.Printer("LW 550")).PrinterVM);
            var mobile = new PrinterStatusViewModel(PrinterBench.Printer("Mobile"));
            Assert.IsType<MLStatusViewModel>(mobile.PrinterVM);
            // The bench entry for "Mobile" lists the single error "Cover open", so that is exactly
            // what the window shows.
            Assert.Equal(new[] { "Cover open" }, mobile.PrinterErrors);
        }

        [Fact]
        public void UsingBothRollsOfATwinTurboWhoseRollsDoNotMatchIsFlagged()
        {
            var status = new TwinTurboStatusViewModel(PrinterBench.Printer("Twin"));
            try
            {
                // The bench Twin's left roll is SKU 30252 and its right roll 30256. Since the two
                // differ, turning on both rolls raises the mismatch flag.
                status.UseBothRolls = true;
                Assert.True(status.BothRollHasDifferentSku);
            }
            finally
            {
                // Turned off again before disposing, so later Twin tests start from one roll.
                status.UseBothRolls = false;
                status.Dispose();
            }
        }

        [Fact]
        public async Task ARollsLabelsRemainingAreHiddenWhileItsPrinterIsDisconnected()
        {
            var twin = PrinterBench.Printer("Twin");
            // The printer's communication object also implements IPrinterInfo, which gives access
            // to RefreshPrinterConnection.
            var connection = (DYMO.LabelAPI.Helpers.IPrinterInfo)twin.PrinterCommunication;
            var roll = new DYMO.DCDesktop.ViewModels.PrinterInfo.RollInfoViewModel(twin);
            var entry = Saved("Twin");
            try
            {
                Assert.False(roll.RollStatusVM.HideLabelsRemaining);
                // The connection state is read from the printers file, so it is changed there and
                // then refreshed, rather than changed on the view model.
                entry.Connected = false;
                PrintersFile.Save(entry);
                await connection.RefreshPrinterConnection();
                Assert.True(roll.RollStatusVM.HideLabelsRemaining);
            }
            finally
            {
                // Reconnected and refreshed the same way, so later tests find the Twin online.
                entry.Connected = true;
                PrintersFile.Save(entry);
                await connection.RefreshPrinterConnection();
                roll.Dispose();
            }
        }

        [Fact]
        public async Task APrintOnATwinTurboUsingBothRollsAsksThePrinterForBothRolls()
        {
            var twin = PrinterBench.Printer("Twin");
            var first = Printers.CurrentPrinter;
            var status = new TwinTurboStatusViewModel(twin);
            try
            {
                status.UseBothRolls = true;
                // Switched only after both rolls are turned on, so the print below runs on the
                // Twin with that choice already in place.
                await Printers.SetCurrentPrinter(twin, false);
                // A fresh label built from the current consumable and a DynamicLayoutManager, plus
                // a cleared data table, so the job prints one plain label whatever an earlier test
                // left behind.
                DesignerHost.Service<ILabelService>().CurrentLabel = LabelFactory.Create(DesignerHost.Service<IConsumableService>().CurrentLabelInfo, LayoutManagerFactory.Create("DynamicLayoutManager"));
                DesignerHost.Service<IDataService>().CurrentDataTable = null;

                await new PrintRegionViewModel { NumCopies = 1 }.PrintAsync();

                // The printer writes a "Twin-…-roll.txt" file per job in its output folder. Max
                // takes the name that sorts last and reads the roll selection from it.
                string job = Directory.GetFiles(PrintersFile.Load().OutputPath, "Twin-*-roll.txt").Max();
                Assert.Equal(nameof(ERollSelection.Both), File.ReadAllText(job));
            }
            finally
            {
                await Printers.SetCurrentPrinter(first, false);
                status.UseBothRolls = false;
                status.Dispose();
            }
        }

        [Fact]
        public async Task APrintOnATwinTurboPrintsFromTheRollChosen()
        {
            var twin = PrinterBench.Printer("Twin");
            var first = Printers.CurrentPrinter;
            var status = new TwinTurboStatusViewModel(twin);
            try
            {
                // The right roll is picked on the status view model before the print, and reset to
                // the left one in finally.
                status.TwinRollInfoVM.IsRightRollSelected = true;
                await Printers.SetCurrentPrinter(twin, false);
                DesignerHost.Service<ILabelService>().CurrentLabel = LabelFactory.Create(DesignerHost.Service<IConsumableService>().CurrentLabelInfo, LayoutManagerFactory.Create("DynamicLayoutManager"));
                DesignerHost.Service<IDataService>().CurrentDataTable = null;

                await new PrintRegionViewModel { NumCopies = 1 }.PrintAsync();

                string job = Directory.GetFiles(PrintersFile.Load().OutputPath, "Twin-*-roll.txt").Max();
                // The right roll, in the printer's manual or automatic mode.
                Assert.EndsWith("_Right", File.ReadAllText(job));
            }
            finally
            {
                await Printers.SetCurrentPrinter(first, false);
                status.TwinRollInfoVM.IsRightRollSelected = false;
                status.Dispose();
            }
        }

        [Fact]
        public void TheWirelessPrintersAccessPointModeIsSetOnThePrinter()
        {
            // IsType also returns the panel cast to the wireless type. The bench entry starts in
            // ClientMode, so the first wait expects client on and access point off.
            var status = Assert.IsType<LWWStatusViewModel>(new PrinterStatusViewModel(PrinterBench.Printer("Wireless")).PrinterVM);
            Wait.Until(() => status.CanSetAPMode && status.IsClientModeOn && !status.IsAPModeOn);

            // With client mode still on, turning on the access point saves
            // ClientAndAccessPointMode to the file.
            status.IsAPModeOn = true;

            // A switch can be changed again once the printer has answered, as the window enables them.
            Wait.Until(() => Saved("Wireless").APMode == EAPMode.ClientAndAccessPointMode && status.CanChangeAPMode);
            // Each switch is flipped only after CanChangeAPMode comes back. With the access point
            // on, turning client off is expected to save None.
            status.IsClientModeOn = false;
            Wait.Until(() => Saved("Wireless").APMode == EAPMode.None && status.CanChangeAPMode);
            status.IsClientModeOn = true;
            Wait.Until(() => status.CanChangeAPMode);
            // The last step brings the saved mode back to ClientMode, as the bench defined it, so
            // the file ends as it started.
            status.IsAPModeOn = false;
            Wait.Until(() => Saved("Wireless").APMode == EAPMode.ClientMode && status.CanChangeAPMode);
        }
    }
}
