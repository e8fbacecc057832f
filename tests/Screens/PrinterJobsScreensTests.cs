using System;
using System.IO;
using System.Linq;
using System.Threading;
using AppKit;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.CustomControls.MenuItems;
using DYMO.DCDesktop.Mac.ViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.Dialogs;
using DYMO.DCDesktop.Mac.ViewControllers.Dialogs.PrinterFirmwareUpdate;
using DYMO.DCDesktop.Mac.ViewControllers.Dialogs.PrinterStatus;
using DYMO.DCDesktop.Mac.Views;
using DYMO.LabelAPI.Printers;
using DYMO.LabelAPI.Public.Interfaces;
using Xunit;

namespace DYMO.Screens.Tests
{
    /// <summary>A printer's firmware update, a Twin Turbo's rolls, a MobileLabeler's cutter, the printer list and a fixed LAN address.</summary>
    public class PrinterJobsScreensTests
    {
        static PrinterEntry Saved(string name) => PrintersFile.Load().Printers.Single(p => p.Name == name);

        /// <summary>
        /// Does what the user does in the status dialog of a printer chosen in the new label page's
        /// drop-down, opened from the page's status button; then closes the dialog and the page.
        /// </summary>
        static void InStatusOf(string printer, Action<PrinterStatusController> act)
        {
            var app = DesignerApp.Instance;
            var page = app.ShowPage<NewLabelViewController>(app.Main.ViewModel.NewCommand);
            var region = DesignerApp.OnMain(() => page.ChildViewControllers.OfType<PrinterRegionController>().Single());
            var menu = DesignerApp.Outlet<NSMenu>(DesignerApp.Outlet<PrinterSelectionButton>(region, "_printerSelectionButton"), "PopUpMenu");
            DesignerApp.OnMain(() => menu.PerformActionForItem(menu.Items.ToList().FindIndex(i => (i as PrinterInfoMenuItem)?.DymoTag.Name == printer)));
            DesignerApp.Click(page, "_printerStatusButton");
            var status = DesignerApp.Dialog<PrinterStatusController>();
            try
            {
                Assert.Equal(printer, DesignerApp.OnMain(() => DesignerApp.Outlet<NSTextField>(status, "_printerNameTextField").StringValue));
                act(status);
            }
            finally
            {
                DesignerApp.Click(status, "_xButton");
                DesignerApp.AssertNoDialog();
                DesignerApp.Click(page, "_cancelButton");
                DesignerApp.Page<LabelDesignViewController>(app.Main, "MainViewSwap");
            }
        }

        [Fact]
        public void AFirmwareUpdateOfferedInTheStatusDialogIsDownloadedRetriedAfterAFailedDownloadAndInstalled() => InStatusOf("Fw", status =>
        {
            // The status dialog's firmware part: its view swap without a title.
            ViewSwapController firmware() => status.ChildViewControllers.OfType<ViewSwapController>().Single(c => c.Title == null);
            DesignerApp.Click(DesignerApp.Page<FirmwareUpdateHasUpdateController>(firmware), "_downloadButton");

            // The server does not have the image yet; once it has, Try again downloads it.
            var failed = DesignerApp.Page<FirmwareUpdateDownloadFailedController>(firmware);
            File.WriteAllText(Path.Combine(DesignerApp.Instance.Home, "fw-1.1.bin"), "1.1");
            DesignerApp.Click(failed, "_retryButton");
            DesignerApp.Click(DesignerApp.Page<FirmwareUpdateReadyToInstallController>(firmware), "_installButton");

            DesignerApp.Page<FirmwareUpdateInstallSuccessController>(firmware);
            Assert.Equal("1.1", Saved("Fw").Firmware.Version);
        });

        [Fact]
        public void UsingBothRollsOfATwinTurboIsSavedFromItsSwitch()
        {
            var preferences = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value;
            InStatusOf("Twin", status =>
            {
                var both = DesignerApp.Outlet<ToggleSwitch>(DesignerApp.Page<TwinTurboStatusController>(status, "StatusViewSwap"), "_bothRollsToggleSwitch");
                DesignerApp.OnMain(() => both.MouseUp(new NSEvent()));
                Assert.Contains("Twin", preferences.BothRollPrinters);
                Assert.True(SpinWait.SpinUntil(() => Saved("Twin").AutoSelection, 10000));

                DesignerApp.OnMain(() => both.MouseUp(new NSEvent()));
                Assert.DoesNotContain("Twin", preferences.BothRollPrinters);
                Assert.True(SpinWait.SpinUntil(() => !Saved("Twin").AutoSelection, 10000));
            });
        }

        [Fact]
        public void AMobileLabelersCutterIsExposedAndHiddenFromItsStatusDialog() => InStatusOf("ML", status =>
        {
            var ml = DesignerApp.Page<MLStatusController>(status, "StatusViewSwap");
            DesignerApp.Click(ml, "_exposeCutterRadBtn");
            Assert.True(SpinWait.SpinUntil(() => Saved("ML").CutterExposed, 10000));
            DesignerApp.Click(ml, "_hideCutterRadBtn");
            Assert.True(SpinWait.SpinUntil(() => !Saved("ML").CutterExposed, 10000));
        });

        [Fact]
        public void ThePrinterDropDownShowsEachPrintersRollBatteryAndErrors()
        {
            var app = DesignerApp.Instance;
            // The new label page's drop-down lists every printer.
            var page = app.ShowPage<NewLabelViewController>(app.Main.ViewModel.NewCommand);
            var region = DesignerApp.OnMain(() => page.ChildViewControllers.OfType<PrinterRegionController>().Single());
            var dropDown = DesignerApp.Outlet<PrinterSelectionButton>(region, "_printerSelectionButton");
            // The drop-down opened, as the user opens it: its items show their printers.
            DesignerApp.OnMain(() => DesignerApp.Outlet<ButtonBox>(dropDown, "ButtonBox").MouseUp(new NSEvent()));
            try
            {
                DesignerApp.OnMain(() =>
                {
                    var items = DesignerApp.Outlet<NSMenu>(dropDown, "PopUpMenu").Items.OfType<PrinterInfoMenuItem>().ToDictionary(i => i.DymoTag.Name, i => i.View);
                    var roll = DesignerApp.Outlet<RollInfoView>(items["Fw"], "_rollInfoView");
                    Assert.False(DesignerApp.Outlet<NSStackView>(roll, "_rollInfoContainer").Hidden);
                    Assert.StartsWith("Address", DesignerApp.Outlet<NSTextField>(roll, "_labelTextField").StringValue);
                    Assert.True(DesignerApp.Outlet<NSImageView>(items["Fw"], "_errorsImageView").Hidden);
                    Assert.True(DesignerApp.Outlet<NSTextField>(items["Fw"], "_batteryInfoTextField").Hidden);

                    var battery = DesignerApp.Outlet<NSTextField>(items["ML"], "_batteryInfoTextField");
                    Assert.False(battery.Hidden);
                    Assert.Contains("80", battery.StringValue);
                    var errors = DesignerApp.Outlet<NSImageView>(items["Twin"], "_errorsImageView");
                    Assert.False(errors.Hidden);
                    Assert.Equal("Cover open", errors.ToolTip);
                });
            }
            finally
            {
                DesignerApp.Click(page, "_cancelButton");
                DesignerApp.Page<LabelDesignViewController>(app.Main, "MainViewSwap");
            }
        }

        [Fact]
        public void AWirelessPrintersStatusShowsItsAccessPointModeAndLeavesIt() => InStatusOf("LW Wireless", status =>
        {
            var modes = DesignerApp.Page<LWWStatusController>(() => DesignerApp.Outlet<ViewSwapController>(status, "StatusViewSwap"));
            // The printer in client mode: its switch shows it once the printer has answered.
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => DesignerApp.Outlet<ToggleSwitch>(modes, "_clientToggleSwitch").Checked), 10000));
            Assert.False(DesignerApp.OnMain(() => DesignerApp.Outlet<ToggleSwitch>(modes, "_apToggleSwitch").Checked));
            Assert.Equal(EAPMode.ClientMode, Saved("LW Wireless").APMode);
        });

        [Fact]
        public void ThePrinterDropDownShowsTheRollOfAPrinterThatReportsItPresent()
        {
            var app = DesignerApp.Instance;
            var page = app.ShowPage<NewLabelViewController>(app.Main.ViewModel.NewCommand);
            var dropDown = DesignerApp.Outlet<PrinterSelectionButton>(DesignerApp.OnMain(() => page.ChildViewControllers.OfType<PrinterRegionController>().Single()), "_printerSelectionButton");
            DesignerApp.OnMain(() => DesignerApp.Outlet<ButtonBox>(dropDown, "ButtonBox").MouseUp(new NSEvent()));
            try
            {
                // "LW 550" reports its roll present, with no validity of its own in the printers file.
                var item = DesignerApp.OnMain(() => DesignerApp.Outlet<NSMenu>(dropDown, "PopUpMenu").Items.OfType<PrinterInfoMenuItem>().Single(i => i.DymoTag.Name == "LW 550").View);
                var roll = DesignerApp.Outlet<RollInfoView>(item, "_rollInfoView");
                Assert.False(DesignerApp.OnMain(() => DesignerApp.Outlet<NSStackView>(roll, "_rollInfoContainer").Hidden));
            }
            finally
            {
                DesignerApp.Click(page, "_cancelButton");
                DesignerApp.Page<LabelDesignViewController>(app.Main, "MainViewSwap");
            }
        }

        [Fact]
        public void AFixedLanAddressIsSavedOnlyWithAGatewayInItsSubnet() => InStatusOf("LAN", status =>
        {
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(status, "_configureNetworkBtn").Enabled), 10000));
            DesignerApp.Click(status, "_configureNetworkBtn");
            var network = DesignerApp.Page<NetworkConfigurationController>(status, "SecondaryViewSwap");
            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOCheckBox>(network, "_lanConnectionCheckBox").Subviews.OfType<NSButton>().Single().PerformClick(null));
            var lan = DesignerApp.Page<LANConfigurationController>(network, "SecondaryViewSwap");
            var address = DesignerApp.Outlet<DYMOTextField>(lan, "_ipAddressTextField");
            // The form shows the printer's settings once they are read.
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => !DesignerApp.Outlet<DYMOButton>(lan, "_saveButton").Hidden && address.StringValue == "192.168.1.60"), 10000));

            // Fixed address chosen from the addressing drop-down.
            var mode = DesignerApp.Outlet<NSMenu>(DesignerApp.Outlet<IPAddressingModeComboBox>(lan, "_ipTypeComboBox"), "PopUpMenu");
            DesignerApp.OnMain(() => mode.PerformActionForItem(mode.Items.ToList().FindIndex(i => i is ComboMenuItem<bool> { IsDummy: false, DymoTag: false })));
            void Type(string field, string text) => DesignerApp.OnMain(() =>
            {
                var typed = DesignerApp.Outlet<DYMOTextField>(lan, field);
                typed.StringValue = text;
                typed.DidChange(null);
            });
            Type("_ipAddressTextField", "10.0.0.60");
            Type("_subnetTextField", "255.255.255.0");
            // A gateway outside the address's subnet: Save does nothing.
            Type("_gatewayTextField", "10.0.1.1");
            DesignerApp.Click(lan, "_saveButton");
            Assert.False(lan.ViewModel.IsSettingConfiguration);

            Type("_gatewayTextField", "10.0.0.1");
            DesignerApp.Click(lan, "_saveButton");
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => DesignerApp.Outlet<ViewSwapController>(status, "SecondaryViewSwap").CurrentViewController) == null, 10000));
            var saved = Saved("LAN").Network;
            Assert.False(saved.Dhcp);
            Assert.Equal(("10.0.0.60", "10.0.0.1"), (saved.Address, saved.Gateway));
        });
    }
}
