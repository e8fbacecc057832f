/*
 * More screen tests for the printer status dialog and for the printer drop-downs of the design
 * page and the new label page. They also cover network setup of the wireless printer through its
 * status dialog and adding a printer found on the network. Close, ChoosePrinter and
 * ChooseFromDropDown are shared steps. Tests that change the current printer choose "LW 550" again
 * in finally, since other tests start from that printer, such as the status dialog test that
 * expects its name.
 */
using System.IO;
using System.Linq;
using System.Threading;
using AppKit;
using DYMO.DCDesktop.Commands;
using DYMO.LabelAPI.Printers;
using Foundation;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.CustomControls.MenuItems;
using DYMO.DCDesktop.Mac.ViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers;
using DYMO.DCDesktop.Mac.Views;
using DYMO.DCDesktop.Mac.Storyboards.Dialogs.PrinterStatus;
using DYMO.DCDesktop.Mac.ViewControllers.Dialogs;
using DYMO.DCDesktop.Mac.ViewControllers.Dialogs.PrinterStatus;
using Xunit;

namespace DYMO.Screens.Tests
{
    public class PrinterScreensTests
    {
        /// <summary>The status dialog's close button clicked: it runs the view model's close command, and the dialog ends.</summary>
        static void Close(PrinterStatusController status)
        {
            // PerformClick runs the X button's action; AssertNoDialog then confirms the dialog is
            // gone.
            DesignerApp.OnMain(() => DesignerApp.Outlet<NSButton>(status, "_xButton").PerformClick(null));
            DesignerApp.AssertNoDialog();
        }

        /// <summary>Picks a printer as the printer region's printer menu does.</summary>
        static void ChoosePrinter(string name)
        {
            var region = DesignerApp.Instance.Main.ViewModel.LabelDesignVM.WorkspaceVM.PrinterRegionVM;
            // First throws if no printer has this name. The view model is set on the main queue,
            // and its CurrentPrinter is then polled until it follows.
            DesignerApp.OnMain(() => region.CurrentPrinterViewModel = region.PrinterInfos.First(p => p.Name == name));
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => region.CurrentPrinter.Name) == name, 10000));
        }

        [Fact]
        public void ThePrinterStatusDialogShowsTheRollAndClosesFromItsButton()
        {
            var region = DesignerApp.Instance.Main.ViewModel.LabelDesignVM.WorkspaceVM.PrinterRegionVM;
            // The dialog is opened through the view model's command instead of a button, so it
            // shows the current printer.
            DesignerApp.OnMain(() => region.PrinterStatusCommand.Execute(null));
            var status = DesignerApp.Dialog<PrinterStatusController>();

            try
            {
                DesignerApp.OnMain(() =>
                {
                    Assert.Equal("LW 550", DesignerApp.Outlet<NSTextField>(status, "_printerNameTextField").StringValue);
                    // For this printer the status swap shows the roll detection page; the cast
                    // throws if it shows another page.
                    var rollPage = (RollDetectionStatusController)DesignerApp.Outlet<ViewSwapController>(status, "StatusViewSwap").CurrentViewController;
                    Assert.NotEmpty(rollPage.ViewModel.LongNameLabelTextValue);
                    // The text field must show exactly the view model's long name, which was
                    // checked above not to be empty.
                    Assert.Equal(rollPage.ViewModel.LongNameLabelTextValue, DesignerApp.Outlet<NSTextField>(rollPage, "_longNameTextField").StringValue);
                });
            }
            finally
            {
                Close(status);
            }
            // Read after the dialog has closed: no firmware update frame was set up for this
            // printer.
            Assert.Null(status.ViewModel.FirmwareUpdateFrame);
        }

        [Fact]
        public void APrinterChosenInTheDropDownShowsItsStatusFromTheDropDownsStatusItem()
        {
            // The design page is the current view of the main controller's only
            // ViewSwapController.
            var design = DesignerApp.Instance.Main.ChildViewControllers.OfType<ViewSwapController>().Single().CurrentViewController;
            var workspace = design.ChildViewControllers.OfType<WorkspaceConfigurationController>().Single();
            var menu = DesignerApp.Outlet<NSMenu>(DesignerApp.Outlet<PrinterSelectionButton>(workspace, "_printerSelectionButton"), "PopUpMenu");
            try
            {
                ChooseFromDropDown(workspace, "LW Wireless");
                var region = DesignerApp.Instance.Main.ViewModel.LabelDesignVM.WorkspaceVM.PrinterRegionVM;
                Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => region.CurrentPrinter.Name) == "LW Wireless", 10000));

                // The menu's single status item is clicked through its view's MouseUp with a click
                // count of one.
                DesignerApp.OnMain(() => menu.Items.OfType<PrinterStatusMenuItem>().Single().View.MouseUp(new NSEvent { ClickCount = 1 }));
                var status = DesignerApp.Dialog<PrinterStatusController>();
                Assert.Equal("LW Wireless", DesignerApp.OnMain(() => DesignerApp.Outlet<NSTextField>(status, "_printerNameTextField").StringValue));
                Close(status);
            }
            finally
            {
                // Restored even if the status dialog failed to open.
                ChoosePrinter("LW 550");
            }
        }

        [Fact]
        public void AMobileLabelerChosenInTheDropDownShowsItsBatteryLevel()
        {
            var app = DesignerApp.Instance;
            // The new label page's drop-down lists every printer.
            var page = app.ShowPage<NewLabelViewController>(app.Main.ViewModel.NewCommand);
            var region = DesignerApp.OnMain(() => page.ChildViewControllers.OfType<PrinterRegionController>().Single());
            ChooseFromDropDown(region, "ML");
            // The battery label sits inside the selection button itself and is polled until the ML
            // printer's level, 80, shows.
            var battery = DesignerApp.Outlet<NSTextField>(DesignerApp.Outlet<PrinterSelectionButton>(region, "_printerSelectionButton"), "_batteryLevelLabel");
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => battery.StringValue).Contains("80"), 10000));
            // Cancel closes the new label page, and the test then waits for the design page.
            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(page, "_cancelButton").PerformClick(null));
            DesignerApp.Page<LabelDesignViewController>(app.Main, "MainViewSwap");
        }

        /// <summary>Picks a printer from a printer drop-down's menu, as the user does.</summary>
        static void ChooseFromDropDown(NSViewController controller, string name)
        {
            var menu = DesignerApp.Outlet<NSMenu>(DesignerApp.Outlet<PrinterSelectionButton>(controller, "_printerSelectionButton"), "PopUpMenu");
            // Non-printer items give a null name and never match, so the index is the named
            // printer's item.
            DesignerApp.OnMain(() => menu.PerformActionForItem(menu.Items.ToList().FindIndex(i => (i as PrinterInfoMenuItem)?.DymoTag.Name == name)));
        }

        [Fact]
        public void AClickOnLimitedWritesTheDiscoverabilityOfAMobileLabeler()
        {
            var app = DesignerApp.Instance;
            // The new label page lists every printer; its status button shows the one chosen.
            var page = app.ShowPage<NewLabelViewController>(app.Main.ViewModel.NewCommand);
            ChooseFromDropDown(DesignerApp.OnMain(() => page.ChildViewControllers.OfType<PrinterRegionController>().Single()), "ML");
            DesignerApp.OnMain(() => DesignerApp.Outlet<NSButton>(page, "_printerStatusButton").PerformClick(null));
            var status = DesignerApp.Dialog<PrinterStatusController>();
            // Page waits for the ML printer's settings page in the status dialog.
            var settings = DesignerApp.Page<MLStatusController>(status, "StatusViewSwap");

            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMORadioButton>(settings, "_limitedDiscRadBtn").PerformClick(null));
            var printers = Path.Combine(app.Home, "printers.json");
            // The raw JSON text is searched for this key and value with exactly this spacing, so
            // the test depends on how the file is written.
            Assert.True(SpinWait.SpinUntil(() => File.ReadAllText(printers).Contains("\"Discoverability\": \"Limited\""), 10000));
            Close(status);
            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(page, "_cancelButton").PerformClick(null));
            DesignerApp.Page<LabelDesignViewController>(app.Main, "MainViewSwap");
        }

        [Fact]
        public void TheNetworkPartOfAWifiPrinterSwitchesBetweenItsLanAndWifiPages()
        {
            var region = DesignerApp.Instance.Main.ViewModel.LabelDesignVM.WorkspaceVM.PrinterRegionVM;
            ChoosePrinter("LW Wireless");
            try
            {
                // The status dialog opens for the printer just chosen, the wireless one.
                DesignerApp.OnMain(() => region.PrinterStatusCommand.Execute(null));
                var status = DesignerApp.Dialog<PrinterStatusController>();
                try
                {
                    DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(status, "_configureNetworkBtn").PerformClick(null));
                    var network = DesignerApp.Page<NetworkConfigurationController>(status, "SecondaryViewSwap");
                    var lan = DesignerApp.Outlet<DYMOCheckBox>(network, "_lanConnectionCheckBox");

                    // The LAN check box, clicked, turns the view model to the LAN page.
                    DesignerApp.OnMain(() => lan.Subviews.OfType<NSButton>().Single().PerformClick(null));
                    // IsLan is read right after the click, without waiting.
                    Assert.True(network.ViewModel.IsLan);
                    DesignerApp.Page<LANConfigurationController>(network, "SecondaryViewSwap");

                    // The view model back on Wi-Fi clears the box and lists the printer's networks.
                    DesignerApp.OnMain(() => network.ViewModel.IsLan = false);
                    Assert.False(DesignerApp.OnMain(() => lan.IsChecked));
                    // The Wi-Fi page sits in the network part's swap, and its network list sits in
                    // the Wi-Fi page's own ViewSwap.
                    var list = DesignerApp.Page<WifiNetworkListController>(DesignerApp.Page<WifiConfigurationController>(network, "SecondaryViewSwap"), "ViewSwap");
                    // The networks must appear in this order, since arrays are compared item by
                    // item.
                    Assert.Equal(new[] { "Office", "Guest" }, DesignerApp.OnMain(() => DesignerApp.Outlet<NSCollectionView>(list, "_networkListCollectionView")
                        .VisibleItems.Select(i => DesignerApp.Outlet<NSTextField>(i, "_ssidTextField").StringValue).ToArray()));
                }
                finally
                {
                    Close(status);
                }
            }
            finally
            {
                ChoosePrinter("LW 550");
            }
        }

        [Fact]
        public void AWifiNetworkJoinedFromTheStatusDialogIsLeftFromIt()
        {
            var region = DesignerApp.Instance.Main.ViewModel.LabelDesignVM.WorkspaceVM.PrinterRegionVM;
            ChoosePrinter("LW Wireless");
            DesignerApp.OnMain(() => region.PrinterStatusCommand.Execute(null));
            var status = DesignerApp.Dialog<PrinterStatusController>();
            try
            {
                DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(status, "_configureNetworkBtn").PerformClick(null));
                var wifi = DesignerApp.Page<WifiConfigurationController>(DesignerApp.Page<NetworkConfigurationController>(status, "SecondaryViewSwap"), "SecondaryViewSwap");
                var list = DesignerApp.Page<WifiNetworkListController>(wifi, "ViewSwap");
                DesignerApp.OnMain(() =>
                {
                    // A click on the second network, Guest.
                    var networks = DesignerApp.Outlet<NSCollectionView>(list, "_networkListCollectionView");
                    // Section 0, item 1 of the collection view is the second network listed.
                    DesignerApp.Click(networks, NSIndexPath.Create(0, 1));
                });
                // The join page replaces the list in the same ViewSwap.
                var join = DesignerApp.Page<WifiNetworkConfigureController>(wifi, "ViewSwap");
                DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(join, "_connectButton").PerformClick(null));
                // WiFi?.SSID stays null until the printer's entry has a Wi-Fi network, so polling
                // starts without an error.
                Assert.True(SpinWait.SpinUntil(() => PrintersFile.Load().Printers.Single(p => p.Name == "LW Wireless").WiFi?.SSID == "Guest", 10000));

                // Back on the network list once joined, whose Cancel closes the network part.
                DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(DesignerApp.Page<WifiNetworkListController>(wifi, "ViewSwap"), "_cancelButton").PerformClick(null));
                // The disconnect button is polled until it is enabled before it is clicked.
                Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(status, "_disconnectNetworkBtn").Enabled), 10000));
                DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(status, "_disconnectNetworkBtn").PerformClick(null));
                var disconnect = DesignerApp.Page<DisconnectNetworkController>(status, "SecondaryViewSwap");
                // Yes confirms the disconnect; the saved entry then loses its Wi-Fi network.
                DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(disconnect, "_yesButton").PerformClick(null));
                Assert.True(SpinWait.SpinUntil(() => PrintersFile.Load().Printers.Single(p => p.Name == "LW Wireless").WiFi == null, 10000));

                // On no network, its network list opens again, to join one.
                DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(status, "_configureNetworkBtn").PerformClick(null));
                // Both pages are looked up again, because the network part was closed by Cancel
                // and has now been opened again.
                wifi = DesignerApp.Page<WifiConfigurationController>(DesignerApp.Page<NetworkConfigurationController>(status, "SecondaryViewSwap"), "SecondaryViewSwap");
                list = DesignerApp.Page<WifiNetworkListController>(wifi, "ViewSwap");
                Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => DesignerApp.Outlet<NSCollectionView>(list, "_networkListCollectionView").VisibleItems.Length) == 2, 10000));
            }
            finally
            {
                Close(status);
                ChoosePrinter("LW 550");
            }
        }

        [Fact]
        public void APrinterFoundOnTheNetworkIsAddedOnlyUnderANameNotInUse()
        {
            // Getting Instance makes sure the app exists before its menu item is chosen.
            _ = DesignerApp.Instance;
            DesignerApp.ChooseMenuItem("_addNetworkPrinterMenuItem");
            var add = DesignerApp.Dialog<AddNetworkPrinterController>();
            try
            {
                var printers = DesignerApp.Outlet<NSCollectionView>(add, "_printersCollectionView");
                // The list must settle to exactly one found printer, "Office", before it is
                // clicked.
                Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => printers.VisibleItems.Select(i => DesignerApp.Outlet<NSTextField>(i, "_textField").StringValue).SequenceEqual(new[] { "Office" })), 10000));
                var next = DesignerApp.Outlet<DYMOButton>(add, "_nextButton");
                // NextAfter sets the name, raises DidChange and reads Next's state in the same
                // main-queue call.
                bool NextAfter(string name) => DesignerApp.OnMain(() =>
                {
                    var field = DesignerApp.Outlet<NSTextField>(add, "_printerNameTextField");
                    field.StringValue = name;
                    field.DidChange(null);
                    return next.Enabled;
                });

                // A click on the printer found, whose own name is a printer of this host's.
                DesignerApp.OnMain(() => DesignerApp.Click(printers, NSIndexPath.Create(0, 0)));
                // An empty name and a name already used by a printer of this host both leave Next
                // disabled.
                Assert.False(NextAfter(""));
                Assert.False(NextAfter("LW 550"));
                // A new name enables Next and becomes the view model's desired name.
                Assert.True(NextAfter("Front desk"));
                Assert.Equal("Front desk", add.ViewModel.DesiredPrinterName);
            }
            finally
            {
                // Cancel runs in finally, and the dialog is checked to be gone after that.
                DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(add, "_cancelButton").PerformClick(null));
            }
            DesignerApp.AssertNoDialog();
        }
    }
}
