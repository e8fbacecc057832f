using System.Threading;
using AppKit;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.Mac.ViewControllers.Dialogs;
using DYMO.DCDesktop.Mac.ViewControllers.Dialogs.PrinterStatus;
using Xunit;

namespace DYMO.Screens.Tests
{
    public class PrinterScreensTests
    {
        /// <summary>The dialog running modally, once it has opened.</summary>
        static T ModalContent<T>() where T : NSViewController
        {
            T content = null;
            Assert.True(SpinWait.SpinUntil(() => (content = DesignerApp.OnMain(() => NSApplication.SharedApplication.ModalWindow?.ContentViewController as T)) != null, 10000));
            return content;
        }

        [Fact]
        public void ThePrinterStatusDialogShowsTheRollAndClosesFromItsButton()
        {
            var region = DesignerApp.Instance.Main.ViewModel.LabelDesignVM.WorkspaceVM.PrinterRegionVM;
            DesignerApp.OnMain(() => region.PrinterStatusCommand.Execute(null));
            var status = ModalContent<PrinterStatusController>();

            try
            {
                DesignerApp.OnMain(() =>
                {
                    Assert.Equal("LW 550", DesignerApp.Outlet<NSTextField>(status, "_printerNameTextField").StringValue);
                    var rollPage = (RollDetectionStatusController)DesignerApp.Outlet<ViewSwapController>(status, "StatusViewSwap").CurrentViewController;
                    Assert.NotEmpty(rollPage.ViewModel.LongNameLabelTextValue);
                    Assert.Equal(rollPage.ViewModel.LongNameLabelTextValue, DesignerApp.Outlet<NSTextField>(rollPage, "_longNameTextField").StringValue);
                });
            }
            finally
            {
                // The close button runs the view model's close command.
                DesignerApp.OnMain(() => DesignerApp.Outlet<NSButton>(status, "_xButton").PerformClick(null));
            }
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => NSApplication.SharedApplication.ModalWindow) == null, 10000));
            Assert.Null(status.ViewModel.FirmwareUpdateFrame);
        }
    }
}
