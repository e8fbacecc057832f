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
using Xunit;

namespace DYMO.Screens.Tests
{
    /// <summary>The help links, the preferences' restore, a network printer's name, the firmware and roll prompts.</summary>
    public class PrinterAndSettingsJobsTests
    {
        /// <summary>The page a controller's view swap shows, once it shows one of type T.</summary>
        static T Page<T>(NSViewController controller, string swap) where T : NSViewController
        {
            T page = null;
            Assert.True(SpinWait.SpinUntil(() => (page = DesignerApp.OnMain(() => DesignerApp.Outlet<ViewSwapController>(controller, swap).CurrentViewController as T)) != null, 10000));
            return page;
        }

        static void Click(object controller, string button) =>
            DesignerApp.OnMain(() => DesignerApp.Outlet<NSButton>(controller, button).PerformClick(null));

        [Fact]
        public void TheHelpMenuOpensTheHelpTheLabelShopRegistrationAndAUserGuide()
        {
            var app = DesignerApp.Instance;
            Assert.EndsWith("/Content/Home.htm", app.Opened(() => DesignerApp.ChooseMenuItem("_contentsMenuItem")));
            Assert.Contains("/labels", app.Opened(() => DesignerApp.ChooseMenuItem("_buyLabelsMenuItem")));
            Assert.EndsWith("/online-support-product-registration", app.Opened(() => DesignerApp.ChooseMenuItem("_registerMenuItem")));

            var guides = DesignerApp.Outlet<NSMenu>(NSApplication.SharedApplication.Delegate, "_userGuidesMenu");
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
            DesignerApp.OnMain(() => menu.PerformActionForItem(menu.Items.ToList().FindIndex(i => (i as PrinterInfoMenuItem)?.DymoTag.Name == "ML")));
            Click(page, "_printerStatusButton");
            var status = DesignerApp.Dialog<PrinterStatusController>();

            Assert.Contains("MobileLabeler_UserGuide", app.Opened(() => Click(status, "_userGuideButton")));
            Click(status, "_xButton");
            DesignerApp.AssertNoDialog();
            Click(page, "_cancelButton");
            Page<LabelDesignViewController>(app.Main, "MainViewSwap");
        }

        /// <summary>The preferences opened from the menu, and the category page that a click on its button shows.</summary>
        static T PreferencesPage<T>(out SettingsViewController settings, string button) where T : NSViewController
        {
            DesignerApp.ChooseMenuItem("_preferencesMenuItem");
            var shown = settings = Page<SettingsViewController>(DesignerApp.Instance.Main, "MainViewSwap");
            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOListButton>(shown, button).PerformClick(null));
            return DesignerApp.OnMain(() => (T)shown.ChildViewControllers.OfType<ViewSwapController>().Single().CurrentViewController);
        }

        [Fact]
        public void RestoreFactorySettingsClearsThemOnlyWhenConfirmed()
        {
            var preferences = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value;
            var printer = ((IPrinterServicePreferences)preferences).LastUsedPrinter;
            var rulers = PreferencesPage<RulerSettingsViewController>(out var settings, "RulersAndGuidesButton");
            DesignerApp.OnMain(() => DesignerApp.Outlet<ToggleSwitch>(rulers, "_showRulersToggleSwitch").MouseUp(new NSEvent()));
            Click(settings, "SaveButton");
            Assert.False(preferences.ShowRulers);

            var restore = PreferencesPage<RestoreFactorySettingsViewController>(out settings, "RestoreFactoryButton");
            try
            {
                Click(restore, "_restoreButton");
                Click(DesignerApp.Dialog<OKCancelMessageBoxViewController>(), "_cancelButton");
                DesignerApp.AssertNoDialog();
                Assert.False(preferences.ShowRulers);

                Click(restore, "_restoreButton");
                Click(DesignerApp.Dialog<OKCancelMessageBoxViewController>(), "_okButton");
                DesignerApp.AssertNoDialog();
                Assert.True(preferences.ShowRulers);
            }
            finally
            {
                Click(settings, "DoneButton");
                DesignerApp.OnMain(() => ((IPrinterServicePreferences)preferences).LastUsedPrinter = printer);
            }
        }

        [Fact]
        public void ALanguageChosenIsSavedOnceTheUserIsToldItTakesEffectOnRestart()
        {
            var preferences = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value;
            var before = preferences.Language;
            var page = PreferencesPage<LanguageController>(out var settings, "LanguageButton");
            try
            {
                var menu = DesignerApp.Outlet<NSMenu>(DesignerApp.Outlet<CultureInfoComboBox>(page, "_cmlLanguageSelector"), "PopUpMenu");
                DesignerApp.OnMain(() => menu.PerformActionForItem(menu.Items.ToList().FindIndex(i => (i as ComboMenuItem<CultureInfo>)?.DymoTag.Name == "de")));
                var told = DesignerApp.Dialog<OKMessageBoxViewController>();
                Assert.Equal(PreferencesLoc.LanguageMessageBoxMessage, DesignerApp.Outlet<NSTextField>(told, "_messageTextField").StringValue);
                Click(told, "_okButton");
                DesignerApp.AssertNoDialog();
                Click(settings, "SaveButton");
                Assert.Equal("de", preferences.Language);
            }
            finally
            {
                DesignerApp.OnMain(() => preferences.Language = before);
            }
        }
    }
}
