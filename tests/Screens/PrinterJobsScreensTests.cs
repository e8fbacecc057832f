/*
 * Tests that drive the label designer's printer screens the way a user does, through DesignerApp
 * helpers that run work on the main queue, find outlets by name and wait for pages and dialogs.
 * They then check what reached the printers file that PrintersFile loads and saves. InStatusOf and
 * InDropDown each open the new label page and close it again in a finally block, so every test
 * that uses them ends back on the main design page, even when an assertion fails. Checks on saved
 * printer state poll with SpinWait for up to ten seconds instead of expecting the file to change
 * by the time a click returns.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using AppKit;
using CoreGraphics;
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
    /// <summary>A printer's firmware update, a Twin Turbo's rolls and the roll chosen in its status dialog, a MobileLabeler's cutter, the printer list and a fixed LAN address.</summary>
    public class PrinterJobsScreensTests
    {
        /// <summary>
        /// Reads the printers file again on every call and returns the one entry with this name;
        /// Single throws if the name is missing or appears twice, which fails the test.
        /// </summary>
        static PrinterEntry Saved(string name) => PrintersFile.Load().Printers.Single(p => p.Name == name);

        /// <summary>
        /// Does what the user does in the status dialog of a printer chosen in the new label page's
        /// drop-down, opened from the page's status button; then closes the dialog and the page.
        /// </summary>
        static void InStatusOf(string printer, Action<PrinterStatusController> act)
        {
            var app = DesignerApp.Instance;
            // ShowPage runs the main view model's New command and waits for the new label page,
            // whose drop-down lists every printer.
            var page = app.ShowPage<NewLabelViewController>(app.Main.ViewModel.NewCommand);
            var region = DesignerApp.OnMain(() => page.ChildViewControllers.OfType<PrinterRegionController>().Single());
            var menu = DesignerApp.Outlet<NSMenu>(DesignerApp.Outlet<PrinterSelectionButton>(region, "_printerSelectionButton"), "PopUpMenu");
            // Items that are not PrinterInfoMenuItem give a null name and are passed over, so the
            // index found is the chosen printer's own item.
            DesignerApp.OnMain(() => menu.PerformActionForItem(menu.Items.ToList().FindIndex(i => (i as PrinterInfoMenuItem)?.DymoTag.Name == printer)));
            DesignerApp.Click(page, "_printerStatusButton");
            var status = DesignerApp.Dialog<PrinterStatusController>();
            try
            {
                // The name is checked before act runs, so picking the wrong printer fails here and
                // not inside the test's own steps.
                Assert.Equal(printer, DesignerApp.OnMain(() => DesignerApp.Outlet<NSTextField>(status, "_printerNameTextField").StringValue));
                act(status);
            }
            finally
            {
                // Closing runs in finally: the X button, a check that no dialog is left, the
                // page's Cancel, then a wait for the design page in MainViewSwap, so the next test
                // starts from the same screen.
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
            // firmware is passed as a function, so Page can look the view swap up again while it
            // waits for each firmware page.
            DesignerApp.Click(DesignerApp.Page<FirmwareUpdateHasUpdateController>(firmware), "_downloadButton");

            // The server does not have the image yet; once it has, Try again downloads it.
            var failed = DesignerApp.Page<FirmwareUpdateDownloadFailedController>(firmware);
            // Putting the image into the app's Home folder is what lets the retry succeed; its
            // text matches the version that is checked after the install.
            File.WriteAllText(Path.Combine(DesignerApp.Instance.Home, "fw-1.1.bin"), "1.1");
            DesignerApp.Click(failed, "_retryButton");
            DesignerApp.Click(DesignerApp.Page<FirmwareUpdateReadyToInstallController>(firmware), "_installButton");

            DesignerApp.Page<FirmwareUpdateInstallSuccessController>(firmware);
            // The installed version reaches the saved printer entry, so the whole flow is checked
            // through to the printers file.
            Assert.Equal("1.1", Saved("Fw").Firmware.Version);
        });

        [Fact]
        public void UsingBothRollsOfATwinTurboIsSavedFromItsSwitch()
        {
            // The preference service is resolved once, outside the dialog, so its BothRollPrinters
            // list can be read right after each click, while AutoSelection in the file is polled.
            var preferences = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value;
            InStatusOf("Twin", status =>
            {
                var both = DesignerApp.Outlet<ToggleSwitch>(DesignerApp.Page<TwinTurboStatusController>(status, "StatusViewSwap"), "_bothRollsToggleSwitch");
                // A MouseUp with a blank event flips the switch. The second flip turns it back
                // off, so the printer is left as it was found.
                DesignerApp.OnMain(() => both.MouseUp(new NSEvent()));
                Assert.Contains("Twin", preferences.BothRollPrinters);
                Assert.True(SpinWait.SpinUntil(() => Saved("Twin").AutoSelection, 10000));

                DesignerApp.OnMain(() => both.MouseUp(new NSEvent()));
                Assert.DoesNotContain("Twin", preferences.BothRollPrinters);
                Assert.True(SpinWait.SpinUntil(() => !Saved("Twin").AutoSelection, 10000));
            });
        }

        /// <summary>
        /// A click in a roll box of the Twin Turbo's status dialog; then the label printed from the
        /// design page's print settings: the roll its job asks for.
        /// </summary>
        static string ClickThenPrint(string box)
        {
            InStatusOf("Twin", status =>
            {
                var rolls = DesignerApp.Outlet<TwinRollInfoView>(DesignerApp.Page<TwinTurboStatusController>(status, "StatusViewSwap"), "_twinRollInfoView");
                // The roll view gets its view model some time after the page shows, so the test
                // waits for it before clicking.
                Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => rolls.ViewModel) != null, 10000));
                DesignerApp.OnMain(() =>
                {
                    var clicked = DesignerApp.Outlet<NSBox>(rolls, box);
                    // The click point is the centre of the box, turned into window coordinates by
                    // passing null as the target view. A box 200 wide and 100 high gives the point
                    // (100, 50) before that conversion.
                    var at = clicked.ConvertPointToView(new CGPoint(clicked.Bounds.Width / 2, clicked.Bounds.Height / 2), null);
                    // The event carries the type, click count, window location and window, so the
                    // roll view can find which box lies under the click.
                    rolls.MouseUp(new NSEvent { Type = NSEventType.LeftMouseUp, ClickCount = 1, LocationInWindow = at, Window = rolls.Window });
                });
            });
            // InStatusOf has already closed the dialog and the new label page, so this waits for
            // the design page to print from.
            var design = DesignerApp.Page<LabelDesignViewController>(DesignerApp.Instance.Main, "MainViewSwap");

            var printed = Path.Combine(DesignerApp.Instance.Home, "printed");
            // Job files are named after the printer and the roll under Home/printed; before the
            // folder exists there are no jobs.
            string[] Jobs() => Directory.Exists(printed) ? Directory.GetFiles(printed, "Twin-*-roll.txt") : Array.Empty<string>();
            // The listing taken before printing lets Except pick out only the new job, even when
            // earlier calls have left files behind.
            var before = Jobs();
            DesignerApp.OnMain(() => DesignerApp.Outlet<PrintButton>(design, "_printButton").PrintSettingsButton.PerformClick(null));
            DesignerApp.Click(DesignerApp.Dialog<PrintSettingsRegionController>(), "_printButton");
            string[] job = null;
            // Exactly one new file is required. job is assigned inside the lambda, so it holds the
            // last listing read.
            Assert.True(SpinWait.SpinUntil(() => (job = Jobs().Except(before).ToArray()).Length == 1, 10000));
            DesignerApp.AssertNoDialog();
            // The job's text names the roll it asks for; the caller checks only its ending.
            return File.ReadAllText(job[0]);
        }

        [Fact]
        public void AClickInARollBoxOfTheTwinTurboStatusDialogChoosesTheRollPrintedFrom()
        {
            // found keeps the entry as read before the change and is saved back in finally, which
            // also restores the roll choice the clicks change.
            var found = Saved("Twin");
            // The printer's cover closed, so that it prints.
            var closed = Saved("Twin");
            closed.Errors = Array.Empty<string>();
            PrintersFile.Save(closed);
            DesignerApp.ChoosePrinter("Twin");
            // The current printer's communication object also carries its errors, so the test can
            // wait until the app sees the cover closed.
            var twin = (IPrinterError)DesignerApp.Instance.Main.ViewModel.LabelDesignVM.WorkspaceVM.PrinterRegionVM.CurrentPrinter.PrinterCommunication;
            try
            {
                Assert.True(SpinWait.SpinUntil(() => twin.Errors.Length == 0, 10000));
                // The right box is clicked first, then the left. Each ClickThenPrint opens its own
                // dialog and page, so the second print shows that the choice changed.
                Assert.EndsWith("_Right", ClickThenPrint("_rollRightBox"));
                Assert.EndsWith("_Left", ClickThenPrint("_rollLeftBox"));
            }
            finally
            {
                // Another printer is chosen before the file is restored, so Twin is no longer the
                // design page's printer.
                DesignerApp.ChoosePrinter("LW 550");
                // The printer as it was found: its roll choice and its cover open.
                PrintersFile.Save(found);
                // Waiting for the errors to come back shows that the restored entry took hold
                // before the next test, which expects Twin's cover to be open.
                Assert.True(SpinWait.SpinUntil(() => twin.Errors.Length != 0, 10000));
            }
        }

        [Fact]
        public void AMobileLabelersCutterIsExposedAndHiddenFromItsStatusDialog() => InStatusOf("ML", status =>
        {
            // Page waits until StatusViewSwap shows the ML printer's settings page.
            var ml = DesignerApp.Page<MLStatusController>(status, "StatusViewSwap");
            DesignerApp.Click(ml, "_exposeCutterRadBtn");
            Assert.True(SpinWait.SpinUntil(() => Saved("ML").CutterExposed, 10000));
            DesignerApp.Click(ml, "_hideCutterRadBtn");
            // Exposing and then hiding leaves the cutter hidden at the end of the test.
            Assert.True(SpinWait.SpinUntil(() => !Saved("ML").CutterExposed, 10000));
        });

        /// <summary>
        /// The new label page's printer drop-down opened, as the user opens it: the view of each
        /// printer's item, by name, on the main queue; then the page closed.
        /// </summary>
        static void InDropDown(Action<System.Collections.Generic.Dictionary<string, NSView>> act)
        {
            var app = DesignerApp.Instance;
            var page = app.ShowPage<NewLabelViewController>(app.Main.ViewModel.NewCommand);
            var region = DesignerApp.OnMain(() => page.ChildViewControllers.OfType<PrinterRegionController>().Single());
            var dropDown = DesignerApp.Outlet<PrinterSelectionButton>(region, "_printerSelectionButton");
            // A MouseUp on the drop-down's ButtonBox opens it as a click does.
            DesignerApp.OnMain(() => DesignerApp.Outlet<ButtonBox>(dropDown, "ButtonBox").MouseUp(new NSEvent()));
            try
            {
                // The dictionary is keyed by printer name, so ToDictionary throws on a duplicate
                // name. act runs inside OnMain, so tests read outlets directly.
                DesignerApp.OnMain(() => act(DesignerApp.Outlet<NSMenu>(dropDown, "PopUpMenu").Items.OfType<PrinterInfoMenuItem>().ToDictionary(i => i.DymoTag.Name, i => i.View)));
            }
            finally
            {
                DesignerApp.Click(page, "_cancelButton");
                DesignerApp.Page<LabelDesignViewController>(app.Main, "MainViewSwap");
            }
        }

        [Fact]
        public void ThePrinterDropDownShowsEachPrintersRollBatteryAndErrors() => InDropDown(items =>
        {
            // Fw shows a roll panel but neither an error icon nor a battery field.
            var roll = DesignerApp.Outlet<RollInfoView>(items["Fw"], "_rollInfoView");
            Assert.False(DesignerApp.Outlet<NSStackView>(roll, "_rollInfoContainer").Hidden);
            Assert.StartsWith("Address", DesignerApp.Outlet<NSTextField>(roll, "_labelTextField").StringValue);
            Assert.True(DesignerApp.Outlet<NSImageView>(items["Fw"], "_errorsImageView").Hidden);
            Assert.True(DesignerApp.Outlet<NSTextField>(items["Fw"], "_batteryInfoTextField").Hidden);

            // Only the ML printer shows a battery level, and it includes the value 80.
            var battery = DesignerApp.Outlet<NSTextField>(items["ML"], "_batteryInfoTextField");
            Assert.False(battery.Hidden);
            Assert.Contains("80", battery.StringValue);
            // Twin's error icon depends on its entry in the printers file having its cover-open
            // error, which the roll click test saves back in its finally block.
            var errors = DesignerApp.Outlet<NSImageView>(items["Twin"], "_errorsImageView");
            Assert.False(errors.Hidden);
            Assert.Equal("Cover open", errors.ToolTip);
        });

        [Fact]
        public void AWirelessPrintersStatusShowsItsAccessPointModeAndLeavesIt() => InStatusOf("LW Wireless", status =>
        {
            // The status view swap is looked up again on each wait, until it shows the wireless
            // printer's mode page.
            var modes = DesignerApp.Page<LWWStatusController>(() => DesignerApp.Outlet<ViewSwapController>(status, "StatusViewSwap"));
            // The printer in client mode: its switch shows it once the printer has answered.
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => DesignerApp.Outlet<ToggleSwitch>(modes, "_clientToggleSwitch").Checked), 10000));
            Assert.False(DesignerApp.OnMain(() => DesignerApp.Outlet<ToggleSwitch>(modes, "_apToggleSwitch").Checked));
            // The saved entry agrees with the switches: the printer is in client mode.
            Assert.Equal(EAPMode.ClientMode, Saved("LW Wireless").APMode);
        });

        [Fact]
        public void ThePrinterDropDownShowsTheRollOfAPrinterThatReportsItPresent() => InDropDown(items =>
        {
            // "LW 550" reports its roll present, with no validity of its own in the printers file.
            var roll = DesignerApp.Outlet<RollInfoView>(items["LW 550"], "_rollInfoView");
            Assert.False(DesignerApp.Outlet<NSStackView>(roll, "_rollInfoContainer").Hidden);
        });

        [Fact]
        public void AnEmptyRollShowsNoRollPanelInTheStatusDialogAndARollOutOfRangeShowsItsLabelsRemaining()
        {
            // A local helper that waits for the roll detection page in the status dialog's
            // StatusViewSwap.
            static RollDetectionStatusController RollPage(PrinterStatusController status) => DesignerApp.Page<RollDetectionStatusController>(status, "StatusViewSwap");
            InStatusOf("Empty", status =>
            {
                var page = RollPage(status);
                // For the printer named "Empty" the whole roll panel is hidden.
                Assert.True(DesignerApp.OnMain(() => DesignerApp.Outlet<NSView>(page, "_mainView").Hidden));
            });
            InStatusOf("Range", status =>
            {
                var page = RollPage(status);
                DesignerApp.OnMain(() =>
                {
                    Assert.False(DesignerApp.Outlet<NSView>(page, "_mainView").Hidden);
                    var roll = DesignerApp.Outlet<RollStatusView>(page, "_rollStatusView");
                    // For the printer named "Range" the panel stays and its remaining count
                    // includes the value 40.
                    Assert.Contains("40", DesignerApp.Outlet<NSTextField>(roll, "_labelsRemainingCountLabel").StringValue);
                });
            });
        }

        [Fact]
        public void AFixedLanAddressIsSavedOnlyWithAGatewayInItsSubnet() => InStatusOf("LAN", status =>
        {
            // The configure button is polled until it is enabled, because clicking it earlier
            // would not open the network part.
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(status, "_configureNetworkBtn").Enabled), 10000));
            DesignerApp.Click(status, "_configureNetworkBtn");
            var network = DesignerApp.Page<NetworkConfigurationController>(status, "SecondaryViewSwap");
            // The click goes to the NSButton inside the custom check box, which turns the network
            // part to its LAN page.
            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOCheckBox>(network, "_lanConnectionCheckBox").Subviews.OfType<NSButton>().Single().PerformClick(null));
            var lan = DesignerApp.Page<LANConfigurationController>(network, "SecondaryViewSwap");
            var address = DesignerApp.Outlet<DYMOTextField>(lan, "_ipAddressTextField");
            // The form shows the printer's settings once they are read.
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => !DesignerApp.Outlet<DYMOButton>(lan, "_saveButton").Hidden && address.StringValue == "192.168.1.60"), 10000));

            // Fixed address chosen from the addressing drop-down.
            var mode = DesignerApp.Outlet<NSMenu>(DesignerApp.Outlet<IPAddressingModeComboBox>(lan, "_ipTypeComboBox"), "PopUpMenu");
            // The item picked is the one that is not a placeholder and whose tag is false, which
            // stands for the fixed addressing choice.
            DesignerApp.OnMain(() => mode.PerformActionForItem(mode.Items.ToList().FindIndex(i => i is ComboMenuItem<bool> { IsDummy: false, DymoTag: false })));
            // Type sets the text and then calls DidChange, as typing would, so the view model gets
            // the edit.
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
            // IsSettingConfiguration is read right after the click and is still false, so Save
            // started nothing.
            Assert.False(lan.ViewModel.IsSettingConfiguration);

            Type("_gatewayTextField", "10.0.0.1");
            DesignerApp.Click(lan, "_saveButton");
            // A successful save empties the secondary view swap, which closes the network part.
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => DesignerApp.Outlet<ViewSwapController>(status, "SecondaryViewSwap").CurrentViewController) == null, 10000));
            var saved = Saved("LAN").Network;
            Assert.False(saved.Dhcp);
            // The tuple checks address and gateway in one assertion; DHCP being off is checked
            // first.
            Assert.Equal(("10.0.0.60", "10.0.0.1"), (saved.Address, saved.Gateway));
        });
    }
}
