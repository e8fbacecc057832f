using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using AppKit;
using DYMO.AddressBook;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.CustomControls.MenuItems;
using DYMO.DCDesktop.Mac.Storyboards.Dialogs;
using DYMO.DCDesktop.Mac.ViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.Dialogs;
using DYMO.DCDesktop.Mac.ViewControllers.NewLabelViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.AdressBookViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.SettingsViewControllers;
using DYMO.DCDesktop.Mac.Views;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.Misc;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;
using Foundation;
using Xunit;

namespace DYMO.Screens.Tests
{
    /// <summary>The address book's lists and contacts, and the preference pages saved and cancelled.</summary>
    public class ContactsAndSettingsScreensTests
    {
        private readonly DesignerApp _app = DesignerApp.Instance;

        static void Click(object controller, string button) =>
            DesignerApp.OnMain(() => DesignerApp.Outlet<NSButton>(controller, button).PerformClick(null));

        /// <summary>Text typed into a field, and the edit ended.</summary>
        static void Type(NSTextField field, string text) => DesignerApp.OnMain(() =>
        {
            field.StringValue = text;
            field.DidChange(null);
            field.DidEndEditing(null);
        });

        /// <summary>The item of a pop-up whose tag <paramref name="pick"/> picks, chosen as the user does.</summary>
        static void Choose<T>(NSView popUp, Func<T, bool> pick)
        {
            var menu = DesignerApp.Outlet<NSMenu>(popUp, "PopUpMenu");
            DesignerApp.OnMain(() => menu.PerformActionForItem(menu.Items.ToList().FindIndex(i => i is BaseMenuItem<T> item && item.DymoTag != null && pick(item.DymoTag))));
        }

        static void Until(Func<bool> done) => Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(done), 10000));

        [Fact]
        public void AListMadeInTheAddressBookIsRenamedAndItsContactAndItDeleted()
        {
            DesignerApp.ChooseMenuItem("_manageContactsMenuItem");
            var dialog = DesignerApp.Dialog<ManageContactsViewController>();
            var book = (DYMOContactsViewController)typeof(ManageContactsViewController).GetField("_dymoContactsVC", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
            var vm = book.ViewModel;
            var lists = DesignerApp.Outlet<DYMOListsComboBox>(book, "_listComboBox");
            Until(() => vm.SelectedAddressList != null);

            Choose<AddressList>(lists, l => l.Name == ManageContactsLoc.CreateNewList);
            Until(() => vm.SelectedAddressList.ID > 0 && !DesignerApp.Outlet<NSTextField>(book, "_editTextField").Hidden);
            var list = vm.SelectedAddressList;
            var name = "Friends " + list.ID;
            Type(DesignerApp.Outlet<DYMOTextField>(book, "_editTextField"), name);
            Assert.True(SpinWait.SpinUntil(() => AddressBookDB.Instance.GetLists().Result.Any(l => l.ID == list.ID && l.Name == name), 10000));

            Click(book, "_newEntryButton");
            DesignerApp.OnMain(() =>
            {
                var address = DesignerApp.Outlet<DYMOTextField>(book, "_addressPreviewTextField");
                address.StringValue = "Ann Lee\n12 Main St\nSpringfield, IL 62704";
                address.DidChange(null);
            });
            Click(book, "_addToListButton");
            AddressBookEntryViewItem item = null;
            Assert.True(SpinWait.SpinUntil(() => (item = DesignerApp.OnMain(() => DesignerApp.Outlet<NSCollectionView>(book, "_addressesCollectionView").VisibleItems
                .OfType<AddressBookEntryViewItem>().SingleOrDefault())) != null, 10000));

            // The contact's check box, then Delete and its confirmation.
            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOCheckBox>(item, "_checkBox").Subviews.OfType<NSButton>().Single().PerformClick(null));
            Click(book, "_deleteEntryButton");
            Click(book, "_confirmDeleteButton");
            Assert.True(SpinWait.SpinUntil(() => AddressBookDB.Instance.GetEntriesForList(list).Result.Count == 0, 10000));
            Until(() => vm.Entries.Count == 0);

            Click(book, "_deleteButton");
            Assert.Equal(string.Format(ManageContactsLoc.DeleteList, name), DesignerApp.OnMain(() => DesignerApp.Outlet<NSTextField>(book, "_deleteListLabel").StringValue));
            Click(book, "_deleteListButton");
            Assert.True(SpinWait.SpinUntil(() => AddressBookDB.Instance.GetLists().Result.All(l => l.ID != list.ID), 10000));
            Until(() => vm.Lists.All(l => l.ID != list.ID));

            DesignerApp.OnMain(() => dialog.View.Window.Close());
            Assert.True(SpinWait.SpinUntil(() => !NSApplication.SharedApplication.Windows.Any(w => w.ContentViewController is ManageContactsViewController), 10000));
        }

        /// <summary>The controller of type T among the children of <paramref name="root"/>, depth first.</summary>
        static T Find<T>(NSViewController root) where T : NSViewController =>
            root as T ?? root.ChildViewControllers.Select(Find<T>).FirstOrDefault(c => c != null);

        /// <summary>An object added from the main menu's Insert items.</summary>
        static void Insert<T>() where T : ILabelObject
        {
            var title = ServiceLocator.Instance.CreateServiceFromInterface<ILabelObjectService>().Value.PotentialLabelObjects.Single(c => c.LabelObjectType == typeof(T)).DisplayName;
            var menu = DesignerApp.Outlet<AddLabelObjectMenu>(NSApplication.SharedApplication.Delegate, "_addObjectSubMenuItem");
            DesignerApp.OnMain(() => menu.PerformActionForItem(Array.FindIndex(menu.Items, i => i.Title == title)));
        }

        /// <summary>The label printed from the print settings with the quality chosen there; the quality of the job the printer got.</summary>
        string PrintWith(EDesktopPrintQuality quality)
        {
            var printed = Path.Combine(_app.Home, "printed");
            string[] Jobs() => Directory.Exists(printed) ? Directory.GetFiles(printed, "*-quality.txt") : Array.Empty<string>();
            var before = Jobs();
            DesignerApp.OnMain(() => DesignerApp.Outlet<PrintButton>(DesignerApp.Outlet<ViewSwapController>(_app.Main, "MainViewSwap").CurrentViewController, "_printButton").PrintSettingsButton.PerformClick(null));
            var settings = DesignerApp.Dialog<PrintSettingsRegionController>();
            Choose<EDesktopPrintQuality>(DesignerApp.Outlet<PrintQualityComboBox>(settings, "_printQualityCombo"), q => q == quality);
            Click(settings, "_printButton");
            DesignerApp.Dialog<SendToPrinterController>();
            DesignerApp.AssertNoDialog();
            return File.ReadAllText(Jobs().Except(before).Single());
        }

        [Fact]
        public void ThePrintQualityFollowsTheChoiceAndTheLabelsObjects()
        {
            var labels = ServiceLocator.Instance.CreateServiceFromInterface<ILabelService>().Value;
            var old = labels.CurrentLabel;
            var page = _app.ShowPage<NewLabelViewController>(_app.Main.ViewModel.NewCommand);
            Click(page, "_createButton");
            Until(() => labels.CurrentLabel != old && DesignerApp.Outlet<ViewSwapController>(_app.Main, "MainViewSwap").CurrentViewController is LabelDesignViewController);
            // The new label's design view model is made active again, as the label pages' tests do.
            var main = _app.Main.ViewModel;
            DesignerApp.OnMain(() =>
            {
                main.ActiveViewModel = null;
                main.ActiveViewModel = main.LabelDesignVM;
            });
            Insert<ITextObject>();

            Assert.Equal(nameof(EPrintQuality.PrintQualityGraphics), PrintWith(EDesktopPrintQuality.Text));
            Assert.Equal(nameof(EPrintQuality.PrintQualityBarcodeAndGraphics), PrintWith(EDesktopPrintQuality.Barcode));
            Insert<IBarcodeObject>();
            Assert.Equal(nameof(EPrintQuality.PrintQualityBarcodeAndGraphics), PrintWith(EDesktopPrintQuality.Text));
        }

        [Fact]
        public void ATemplatePreviewedFromTheNewLabelPageShowsInTheLightboxAndCloses()
        {
            var page = _app.ShowPage<NewLabelViewController>(_app.Main.ViewModel.NewCommand);
            var templates = DesignerApp.Outlet<NSCollectionView>(DesignerApp.OnMain(() => Find<TemplateSelectionViewController>(page)), "_templatesCollectionView");
            var template = DesignerApp.OnMain(() => (LabelCollectionViewItem)templates.GetItem(NSIndexPath.Create(0, 0)));
            var lightbox = DesignerApp.Outlet<NSView>(_app.Main, "_lightbox");

            Click(template, "_zoomButton");
            var preview = DesignerApp.Dialog<LabelPreviewController>();
            Assert.Same(template.Label, preview.ViewModel.Label);
            Assert.False(lightbox.Hidden);
            Click(preview, "_closeButton");
            DesignerApp.AssertNoDialog();
            Assert.True(lightbox.Hidden);

            Click(page, "_cancelButton");
            Until(() => DesignerApp.Outlet<ViewSwapController>(_app.Main, "MainViewSwap").CurrentViewController is LabelDesignViewController);
        }

        /// <summary>The preferences opened from the menu, and the category page that a click on its button shows.</summary>
        static T PreferencesPage<T>(SettingsViewController settings, string button) where T : NSViewController
        {
            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOListButton>(settings, button).PerformClick(null));
            return DesignerApp.OnMain(() => (T)settings.ChildViewControllers.OfType<ViewSwapController>().Single().CurrentViewController);
        }

        static SettingsViewController OpenPreferences()
        {
            DesignerApp.ChooseMenuItem("_preferencesMenuItem");
            SettingsViewController settings = null;
            Assert.True(SpinWait.SpinUntil(() => (settings = DesignerApp.OnMain(() => DesignerApp.Outlet<ViewSwapController>(DesignerApp.Instance.Main, "MainViewSwap").CurrentViewController as SettingsViewController)) != null, 10000));
            return settings;
        }

        static void Toggle(NSViewController page, string toggle) =>
            DesignerApp.OnMain(() => DesignerApp.Outlet<ToggleSwitch>(page, toggle).MouseUp(new NSEvent()));

        static bool Checked(NSViewController page, string toggle) => DesignerApp.OnMain(() => DesignerApp.Outlet<ToggleSwitch>(page, toggle).Checked);

        [Fact]
        public void EachPreferencePageIsSavedAndShownAgainAndCancelKeepsThem()
        {
            var preferences = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value;
            var shared = (IPrinterServicePreferences)preferences;
            var before = (preferences.PrintSettings, preferences.ShowGuides, preferences.StartWithLayoutLocked, preferences.ScreenDPI, shared.DataCollectionAgreement, preferences.CheckForUpdates);
            try
            {
                var settings = OpenPreferences();
                var printing = PreferencesPage<PrinterSettingsViewController>(settings, "PrinterSettingsButton");
                DesignerApp.OnMain(() => DesignerApp.Outlet<IntegerUpDown>(printing, "_copiesUpDown").Subviews.OfType<DYMOButton>().Last().PerformClick(null));
                Toggle(printing, "_mirrorToggleSwitch");
                Choose<string>(DesignerApp.Outlet<StringComboBox>(printing, "_pqComboBox"), q => q == PrintSettingsLoc.PQBarcode);
                Toggle(PreferencesPage<RulerSettingsViewController>(settings, "RulersAndGuidesButton"), "_showGuidesToggleSwitch");
                Toggle(PreferencesPage<LockLabelSettingsViewController>(settings, "LockLabelButton"), "_lockLabelToggleSwitch");
                Choose<float>(DesignerApp.Outlet<ResolutionComboBox>(PreferencesPage<DisplayViewController>(settings, "DisplayButton"), "_resolutionComboBox"), dpi => dpi == 72f);
                Toggle(PreferencesPage<DataAnalyticsSettingsViewController>(settings, "DataAnalyticsButton"), "_collectToggleSwitch");
                Toggle(PreferencesPage<CheckForUpdatesViewController>(settings, "CheckForUpdateButton"), "_checkForUpdatesToggleSwitch");
                Click(settings, "SaveButton");

                Assert.Equal((before.PrintSettings.NumCopies + 1, !before.PrintSettings.Mirror, EDesktopPrintQuality.Barcode), (preferences.PrintSettings.NumCopies, preferences.PrintSettings.Mirror, preferences.PrintSettings.PrintQuality));
                Assert.Equal((!before.ShowGuides, !before.StartWithLayoutLocked, 72f, !before.DataCollectionAgreement, !before.CheckForUpdates),
                    (preferences.ShowGuides, preferences.StartWithLayoutLocked, preferences.ScreenDPI, shared.DataCollectionAgreement, preferences.CheckForUpdates));

                // Opened again, the pages show what was saved; a change then cancelled is not kept.
                settings = OpenPreferences();
                printing = PreferencesPage<PrinterSettingsViewController>(settings, "PrinterSettingsButton");
                Assert.Equal(before.PrintSettings.NumCopies + 1, DesignerApp.OnMain(() => DesignerApp.Outlet<IntegerUpDown>(printing, "_copiesUpDown").Value));
                Assert.Equal(PrintSettingsLoc.PQBarcode, DesignerApp.OnMain(() => DesignerApp.Outlet<StringComboBox>(printing, "_pqComboBox").SelectedItem));
                Assert.Equal(72f, DesignerApp.OnMain(() => DesignerApp.Outlet<ResolutionComboBox>(PreferencesPage<DisplayViewController>(settings, "DisplayButton"), "_resolutionComboBox").SelectedItem));
                var rulers = PreferencesPage<RulerSettingsViewController>(settings, "RulersAndGuidesButton");
                Assert.Equal(!before.ShowGuides, Checked(rulers, "_showGuidesToggleSwitch"));
                Toggle(rulers, "_showGuidesToggleSwitch");
                Click(settings, "DoneButton");
                Assert.Equal(!before.ShowGuides, preferences.ShowGuides);
            }
            finally
            {
                DesignerApp.OnMain(() =>
                {
                    (preferences.PrintSettings, preferences.ShowGuides, preferences.StartWithLayoutLocked, preferences.ScreenDPI) = (before.PrintSettings, before.ShowGuides, before.StartWithLayoutLocked, before.ScreenDPI);
                    (shared.DataCollectionAgreement, preferences.CheckForUpdates) = (before.DataCollectionAgreement, before.CheckForUpdates);
                });
            }
        }
    }
}
