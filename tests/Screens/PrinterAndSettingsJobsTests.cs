/*
 * Checks the help links, the printer status guide, restoring and saving preferences, and the
 * prompts raised by printer rolls, all on the shared DesignerApp. Links are read through
 * app.Opened, which gives a string that the assertions match against part of the link. Tests that
 * change preferences or the printers file restore them in finally blocks, so later tests see the
 * earlier state. The detected-label test saves a roll SKU to the printers file and waits until the
 * printer reports it before choosing that printer.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using AppKit;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.CustomControls.MenuItems;
using DYMO.DCDesktop.Mac.ViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.Dialogs;
using DYMO.DCDesktop.Mac.ViewControllers.SettingsViewControllers;
using DYMO.DCDesktop.Mac.Views;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.LabelAPI.Printers;
using DYMO.LabelAPI.Public.Interfaces;
using Xunit;

namespace DYMO.Screens.Tests
{
    /// <summary>The help links, the preferences' restore, a language change, and the prompts of a detected and of a custom roll.</summary>
    public class PrinterAndSettingsJobsTests
    {
        [Fact]
        public void TheHelpMenuOpensTheHelpTheLabelShopRegistrationAndAUserGuide()
        {
            var app = DesignerApp.Instance;
            // EndsWith and Contains match only part of the string, leaving the rest of the link
            // free.
            Assert.EndsWith("/Content/Home.htm", app.Opened(() => DesignerApp.ChooseMenuItem("_contentsMenuItem")));
            Assert.Contains("/labels", app.Opened(() => DesignerApp.ChooseMenuItem("_buyLabelsMenuItem")));
            Assert.EndsWith("/online-support-product-registration", app.Opened(() => DesignerApp.ChooseMenuItem("_registerMenuItem")));

            // The user guides menu comes from the application delegate, not from the main window.
            var guides = DesignerApp.Outlet<NSMenu>(NSApplication.SharedApplication.Delegate, "_userGuidesMenu");
            // The item is matched by its localized title, so the lookup follows the current
            // language. FindIndex gives -1 when no item matches.
            var lw550 = Array.FindIndex(guides.Items, i => i.Title == DesktopLoc.DYMO550Series);
            Assert.Contains("LW550_UserGuide", app.Opened(() => DesignerApp.OnMain(() => guides.PerformActionForItem(lw550))));
        }

        [Fact]
        public void TheStatusDialogsUserGuideButtonOpensThePrintersGuide()
        {
            var app = DesignerApp.Instance;
            var page = app.ShowPage<NewLabelViewController>(app.Main.ViewModel.NewCommand);
            var region = DesignerApp.OnMain(() => page.ChildViewControllers.OfType<PrinterRegionController>().Single());
            var menu = DesignerApp.Outlet<NSMenu>(DesignerApp.Outlet<PrinterSelectionButton>(region, "_printerSelectionButton"), "PopUpMenu");
            // Picks the pop-up item whose printer tag is named "ML", by index.
            DesignerApp.OnMain(() => menu.PerformActionForItem(menu.Items.ToList().FindIndex(i => (i as PrinterInfoMenuItem)?.DymoTag.Name == "ML")));
            DesignerApp.Click(page, "_printerStatusButton");
            var status = DesignerApp.Dialog<PrinterStatusController>();

            Assert.Contains("MobileLabeler_UserGuide", app.Opened(() => DesignerApp.Click(status, "_userGuideButton")));
            // The X closes the status dialog, then Cancel leaves the page and the swap must show
            // the design page again.
            DesignerApp.Click(status, "_xButton");
            DesignerApp.AssertNoDialog();
            DesignerApp.Click(page, "_cancelButton");
            DesignerApp.Page<LabelDesignViewController>(app.Main, "MainViewSwap");
        }

        [Fact]
        public void RestoreFactorySettingsClearsThemOnlyWhenConfirmed()
        {
            var preferences = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value;
            // Kept so that finally can put the last used printer back after the restore.
            var printer = ((IPrinterServicePreferences)preferences).LastUsedPrinter;
            var settings = DesignerApp.OpenPreferences();
            var rulers = DesignerApp.PreferencesPage<RulerSettingsViewController>(settings, "RulersAndGuidesButton");
            // One release on the toggle turns the rulers off, so this test needs ShowRulers to
            // start as true.
            DesignerApp.OnMain(() => DesignerApp.Outlet<ToggleSwitch>(rulers, "_showRulersToggleSwitch").MouseUp(new NSEvent()));
            DesignerApp.Click(settings, "SaveButton");
            Assert.False(preferences.ShowRulers);

            settings = DesignerApp.OpenPreferences();
            var restore = DesignerApp.PreferencesPage<RestoreFactorySettingsViewController>(settings, "RestoreFactoryButton");
            try
            {
                DesignerApp.Click(restore, "_restoreButton");
                // Cancel in the confirmation must leave the rulers off.
                DesignerApp.Click(DesignerApp.Dialog<OKCancelMessageBoxViewController>(), "_cancelButton");
                DesignerApp.AssertNoDialog();
                Assert.False(preferences.ShowRulers);

                DesignerApp.Click(restore, "_restoreButton");
                DesignerApp.Click(DesignerApp.Dialog<OKCancelMessageBoxViewController>(), "_okButton");
                DesignerApp.AssertNoDialog();
                // OK restores the default, with rulers shown.
                Assert.True(preferences.ShowRulers);
            }
            finally
            {
                // Done closes the window and the printer is restored even when an assertion fails.
                DesignerApp.Click(settings, "DoneButton");
                DesignerApp.OnMain(() => ((IPrinterServicePreferences)preferences).LastUsedPrinter = printer);
            }
        }

        [Fact]
        public void ALanguageChosenIsSavedOnceTheUserIsToldItTakesEffectOnRestart()
        {
            var preferences = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value;
            var before = preferences.Language;
            var settings = DesignerApp.OpenPreferences();
            var page = DesignerApp.PreferencesPage<LanguageController>(settings, "LanguageButton");
            try
            {
                var menu = DesignerApp.Outlet<NSMenu>(DesignerApp.Outlet<CultureInfoComboBox>(page, "_cmlLanguageSelector"), "PopUpMenu");
                // Picks the combo item whose CultureInfo tag is named "de".
                DesignerApp.OnMain(() => menu.PerformActionForItem(menu.Items.ToList().FindIndex(i => (i as ComboMenuItem<CultureInfo>)?.DymoTag.Name == "de")));
                var told = DesignerApp.Dialog<OKMessageBoxViewController>();
                // The dialog must tell the user that the language applies on restart, before Save
                // stores the choice.
                Assert.Equal(PreferencesLoc.LanguageMessageBoxMessage, DesignerApp.Outlet<NSTextField>(told, "_messageTextField").StringValue);
                DesignerApp.Click(told, "_okButton");
                DesignerApp.AssertNoDialog();
                DesignerApp.Click(settings, "SaveButton");
                Assert.Equal("de", preferences.Language);
            }
            finally
            {
                // Restores the language so that other tests' localized strings keep matching.
                DesignerApp.OnMain(() => preferences.Language = before);
            }
        }

        [Fact]
        public void ALabelDetectedInAChosenPrinterIsOfferedOnlyWhenItIsNotTheLabelInUse()
        {
            var consumables = ServiceLocator.Instance.CreateServiceFromInterface<IConsumableService>().Value;
            var app = DesignerApp.Instance;
            // Single requires exactly one printer named "Office" in the file.
            var office = PrintersFile.Load().Printers.Single(p => p.Name == "Office");
            var roll = office.Roll.Sku;
            // The old SKU is kept for finally. The roll is set to "30256", which differs from
            // "30252", the label in use checked below, so a prompt is expected.
            office.Roll.Sku = "30256";
            PrintersFile.Save(office);
            try
            {
                var (_, _, item) = DesignerApp.DropDownItem("Office");
                // Waits until the printer reports the new SKU, so choosing it acts on the changed
                // roll.
                Assert.True(SpinWait.SpinUntil(() => ((IRollStatus)item.DymoTag.Printer.PrinterCommunication).SkuNumber == "30256", 10000));
                DesignerApp.ChoosePrinter("Office");
                var prompt = DesignerApp.Dialog<OKCancelMessageBoxViewController>();
                Assert.Equal(DesktopLoc.NewLabelTypeDetectedMessage2, DesignerApp.OnMain(() => DesignerApp.Outlet<NSTextField>(prompt, "_messageTextField").StringValue));
                DesignerApp.Click(prompt, "_cancelButton");
                DesignerApp.AssertNoDialog();
                // Cancel on the prompt keeps the label in use.
                Assert.Equal("30252", consumables.CurrentLabelInfo.SKU);

                // The first printer's roll is the label in use: no prompt.
                DesignerApp.ChoosePrinter("LW 550");
                // Choosing that printer must raise no dialog.
                DesignerApp.AssertNoDialog();
            }
            finally
            {
                // The roll is restored and saved, and the first printer chosen again, even when an
                // assertion fails.
                office.Roll.Sku = roll;
                PrintersFile.Save(office);
                DesignerApp.ChoosePrinter("LW 550");
            }
            // After the cleanup, the label in use must still be "30252".
            Assert.Equal("30252", consumables.CurrentLabelInfo.SKU);
        }

        [Fact]
        public void ACustomLabelInAPrinterIsOfferedForDownloadFromTheDropDownAndFailsWithoutTheServer()
        {
            // Gets the workspace and the drop-down item for the printer named "Custom". The middle
            // value is not used.
            var (workspace, _, item) = DesignerApp.DropDownItem("Custom");
            // The drop-down opened, as the user opens it: its items show their printers.
            DesignerApp.OnMain(() => DesignerApp.Outlet<ButtonBox>(DesignerApp.Outlet<PrinterSelectionButton>(workspace, "_printerSelectionButton"), "ButtonBox").MouseUp(new NSEvent()));
            // An empty OnMain round trip, so the opening above has run before the item's view is
            // read.
            DesignerApp.OnMain(() => { });
            var roll = DesignerApp.Outlet<RollInfoView>(item.View, "_rollInfoView");
            // The roll view shows the custom SKU followed by the localized detected word.
            Assert.Equal($"S0999999 {PrinterStatusLoc.Detected}", DesignerApp.OnMain(() => DesignerApp.Outlet<NSTextField>(roll, "_customLabelDetectedTextField").StringValue));
            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOTextButton>(roll, "_downloadTemplateButton").MouseDown(new NSEvent()));

            var offer = DesignerApp.Dialog<OKCancelMessageBoxViewController>();
            // StartsWith allows more text after the formatted request with the SKU.
            Assert.StartsWith(string.Format(DesktopLoc.CustomConsumablesDownloadRequest, "S0999999"), DesignerApp.OnMain(() => DesignerApp.Outlet<NSTextField>(offer, "_messageTextField").StringValue));
            DesignerApp.Click(offer, "_okButton");
            // With no server reached, OK leads to the connection error dialog.
            var failed = DesignerApp.Dialog<OKMessageBoxViewController>();
            Assert.Equal(DesktopLoc.InternetConnectionError, DesignerApp.OnMain(() => DesignerApp.Outlet<NSTextField>(failed, "_messageTextField").StringValue));
            DesignerApp.Click(failed, "_okButton");
            DesignerApp.AssertNoDialog();
        }
    }
}
