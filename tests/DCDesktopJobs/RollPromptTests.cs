using System.Linq;
using System.Threading.Tasks;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Misc;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels.PrinterInfo;
using DYMO.LabelAPI.Public.Interfaces;
using DYMO.Tests.DCDesktop;
using Xunit;

namespace DYMO.Tests.DCDesktopJobs
{
    /// <summary>
    /// The prompts of roll detection: a new label detected, the same label again, an unknown label,
    /// and a custom label offered for download.
    /// </summary>
    public class RollPromptTests
    {
        [Fact]
        public async Task ADetectedLabelIsOfferedOnlyWhenItIsNew()
        {
            var printer = PrinterBench.Printer("LW 550");
            var detected = ((IRollStatus)printer.PrinterCommunication).CurrentConsumable;
            Assert.NotNull(detected);
            TestDialogs.Answer = DYMOMessageBoxResult.OK;
            try
            {
                Assert.True(await RollStatusDialogHelper.HandleConsumableChangeAsync(detected, null, null, printer.PrinterCommunication, DesktopLoc.NewLabelTypeDetectedTitle, DesktopLoc.NewLabelTypeDetectedMessage1));
                Assert.Equal(DesktopLoc.NewLabelTypeDetectedMessage1, TestDialogs.Messages.Last());

                Assert.False(await RollStatusDialogHelper.HandleConsumableChangeAsync(detected, detected, null, printer.PrinterCommunication, DesktopLoc.NewLabelTypeDetectedTitle, DesktopLoc.NewLabelTypeDetectedMessage1));
                Assert.Equal(DesktopLoc.AuthenticLabels, TestDialogs.Messages.Last());
            }
            finally
            {
                TestDialogs.Answer = DYMOMessageBoxResult.Cancel;
            }
            await RollStatusDialogHelper.ShowUnknownLabelDialog();
            Assert.Equal(DesktopLoc.UnknownLabelDetectedMessage, TestDialogs.Messages.Last());
        }

        [Fact]
        public void ACustomLabelIsOfferedForDownloadAndFailsWithoutTheServer()
        {
            var roll = new PrinterInfoViewModel(PrinterBench.Printer("Custom")).RollInfoVM;
            TestDialogs.Answer = DYMOMessageBoxResult.OK;
            try
            {
                roll.DownloadLabelTemplateCommand.Execute(null);
            }
            finally
            {
                TestDialogs.Answer = DYMOMessageBoxResult.Cancel;
            }

            Assert.StartsWith(string.Format(DesktopLoc.CustomConsumablesDownloadRequest, "S0999999"), TestDialogs.Messages[^2]);
            Assert.Equal(DesktopLoc.InternetConnectionError, TestDialogs.Messages.Last());
        }
    }
}
