using System;
using System.IO;
using System.Linq;
using System.Threading;
using AppKit;
using CoreGraphics;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.CustomControls.MenuItems;
using DYMO.DCDesktop.Mac.ViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.Dialogs;
using DYMO.DCDesktop.Mac.ViewControllers.Dialogs.PrinterStatus;
using DYMO.DCDesktop.Mac.Views;
using DYMO.LabelAPI.Printers;
using DYMO.LabelAPI.Public.Interfaces;
using Xunit;

namespace DYMO.Screens.Tests
{
    /// <summary>The roll of a Twin Turbo chosen in its status dialog.</summary>
    public class TwinRollScreensTests
    {
        /// <summary>Picks a printer from the design page's printer drop-down, as the user does.</summary>
        static void ChoosePrinter(string name)
        {
            var design = DesignerApp.Page<LabelDesignViewController>(DesignerApp.Instance.Main, "MainViewSwap");
            var workspace = DesignerApp.OnMain(() => design.ChildViewControllers.OfType<WorkspaceConfigurationController>().Single());
            var menu = DesignerApp.Outlet<NSMenu>(DesignerApp.Outlet<PrinterSelectionButton>(workspace, "_printerSelectionButton"), "PopUpMenu");
            DesignerApp.OnMain(() => menu.PerformActionForItem(Array.FindIndex(menu.Items, i => (i as PrinterInfoMenuItem)?.DymoTag.Name == name)));
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => DesignerApp.Instance.Main.ViewModel.LabelDesignVM.WorkspaceVM.PrinterRegionVM.CurrentPrinter.Name) == name, 10000));
        }

        /// <summary>
        /// A click in a roll box of the printer's status dialog, opened from the new label page; then
        /// the label printed from the design page's print settings: the roll its job asks for.
        /// </summary>
        static string ClickThenPrint(string box)
        {
            var app = DesignerApp.Instance;
            var page = app.ShowPage<NewLabelViewController>(app.Main.ViewModel.NewCommand);
            DesignerApp.Click(page, "_printerStatusButton");
            var status = DesignerApp.Dialog<PrinterStatusController>();
            var rolls = DesignerApp.Outlet<TwinRollInfoView>(DesignerApp.Page<TwinTurboStatusController>(status, "StatusViewSwap"), "_twinRollInfoView");
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => rolls.ViewModel) != null, 10000));
            DesignerApp.OnMain(() =>
            {
                var clicked = DesignerApp.Outlet<NSBox>(rolls, box);
                var at = clicked.ConvertPointToView(new CGPoint(clicked.Bounds.Width / 2, clicked.Bounds.Height / 2), null);
                rolls.MouseUp(new NSEvent { Type = NSEventType.LeftMouseUp, ClickCount = 1, LocationInWindow = at, Window = rolls.Window });
            });
            DesignerApp.Click(status, "_xButton");
            DesignerApp.AssertNoDialog();
            DesignerApp.Click(page, "_cancelButton");
            var design = DesignerApp.Page<LabelDesignViewController>(app.Main, "MainViewSwap");

            var printed = Path.Combine(app.Home, "printed");
            string[] Jobs() => Directory.Exists(printed) ? Directory.GetFiles(printed, "Twin-*-roll.txt") : Array.Empty<string>();
            var before = Jobs();
            DesignerApp.OnMain(() => DesignerApp.Outlet<PrintButton>(design, "_printButton").PrintSettingsButton.PerformClick(null));
            DesignerApp.Click(DesignerApp.Dialog<PrintSettingsRegionController>(), "_printButton");
            string[] job = null;
            Assert.True(SpinWait.SpinUntil(() => (job = Jobs().Except(before).ToArray()).Length == 1, 10000));
            DesignerApp.AssertNoDialog();
            return File.ReadAllText(job[0]);
        }

        [Fact]
        public void AClickInARollBoxOfTheTwinTurboStatusDialogChoosesTheRollPrintedFrom()
        {
            var app = DesignerApp.Instance;
            var found = PrintersFile.Load().Printers.Single(p => p.Name == "Twin");
            // The printer's cover closed, so that it prints.
            var closed = PrintersFile.Load().Printers.Single(p => p.Name == "Twin");
            closed.Errors = Array.Empty<string>();
            PrintersFile.Save(closed);
            ChoosePrinter("Twin");
            var twin = (IPrinterError)app.Main.ViewModel.LabelDesignVM.WorkspaceVM.PrinterRegionVM.CurrentPrinter.PrinterCommunication;
            try
            {
                Assert.True(SpinWait.SpinUntil(() => twin.Errors.Length == 0, 10000));
                Assert.EndsWith("_Right", ClickThenPrint("_rollRightBox"));
                Assert.EndsWith("_Left", ClickThenPrint("_rollLeftBox"));
            }
            finally
            {
                ChoosePrinter("LW 550");
                // The printer as it was found: its roll choice and its cover open.
                PrintersFile.Save(found);
                Assert.True(SpinWait.SpinUntil(() => twin.Errors.Length != 0, 10000));
            }
        }
    }
}
