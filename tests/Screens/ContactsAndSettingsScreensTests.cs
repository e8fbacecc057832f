/*
 * Drives the Mac designer through its real controls: it opens dialogs from menus, clicks outlets,
 * picks pop-up items, types into fields and sends mouse events. After each action it polls until
 * the view models, the address book database, the printed files or the preferences show the
 * result. Work that touches AppKit objects goes through DesignerApp.OnMain, and waits poll with
 * SpinWait for up to 10 seconds. Address lists get unique names and are deleted again through the
 * same screens. Tests that change preferences or the current data table put them back in finally,
 * since every test shares one running designer.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using AppKit;
using CoreGraphics;
using DYMO.AddressBook;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Mac;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.CustomControls.LabelEditControl;
using DYMO.DCDesktop.Mac.CustomControls.MenuItems;
using DYMO.DCDesktop.Mac.Storyboards.Dialogs;
using DYMO.DCDesktop.Mac.ViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers.LabelObjectControllers;
using DYMO.DCDesktop.Mac.ViewControllers.Dialogs;
using DYMO.DCDesktop.Mac.ViewControllers.NewLabelViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.AdressBookViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.SettingsViewControllers;
using DYMO.DCDesktop.Mac.Views;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.Misc;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;
using Foundation;
using Xunit;

namespace DYMO.Screens.Tests
{
    /// <summary>
    /// The address book's lists, contacts and data file import; an address object's contacts,
    /// cloud lists and address fix; the print quality; a template's preview; the preference pages
    /// saved and cancelled.
    /// </summary>
    public class ContactsAndSettingsScreensTests
    {
        /// <summary>
        /// One designer instance shared by all tests in the class; its Home folder holds the
        /// printed output and the files written here.
        /// </summary>
        private readonly DesignerApp _app = DesignerApp.Instance;

        /// <summary>Text typed into a field, and the edit ended.</summary>
        static void Type(NSTextField field, string text) => DesignerApp.OnMain(() =>
        {
            // Setting StringValue alone raises no edit events, so DidChange and DidEndEditing are
            // sent afterwards to run the handlers a real edit would.
            field.StringValue = text;
            field.DidChange(null);
            field.DidEndEditing(null);
        });

        /// <summary>The item of a pop-up whose tag <paramref name="pick"/> picks, chosen as the user does.</summary>
        static void Choose<T>(NSView popUp, Func<T, bool> pick)
        {
            // The custom pop-up keeps its menu in a "PopUpMenu" outlet, and the item is performed
            // on that menu as a click would.
            var menu = DesignerApp.Outlet<NSMenu>(popUp, "PopUpMenu");
            // Only items of type BaseMenuItem<T> with a non-null DymoTag are tested, so separators
            // and title items are skipped. The first match is performed.
            DesignerApp.OnMain(() => menu.PerformActionForItem(menu.Items.ToList().FindIndex(i => i is BaseMenuItem<T> item && item.DymoTag != null && pick(item.DymoTag))));
        }

        /// <summary>
        /// The condition is checked on the main thread at each poll, and the test fails if it still
        /// does not hold after 10 seconds.
        /// </summary>
        static void Until(Func<bool> done) => Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(done), 10000));

        /// <summary>
        /// Manage Contacts opened from the menu, a list made from its list pop-up and named, and
        /// contacts typed into it; returns the dialog, its address book and the list.
        /// </summary>
        static (ManageContactsViewController Dialog, DYMOContactsViewController Book, AddressList List) NewList(string name, params string[] contacts)
        {
            DesignerApp.ChooseMenuItem("_manageContactsMenuItem");
            var dialog = DesignerApp.Dialog<ManageContactsViewController>();
            // The embedded address book controller is kept in a non-public field of the dialog, so
            // it is read by reflection.
            var book = (DYMOContactsViewController)typeof(ManageContactsViewController).GetField("_dymoContactsVC", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
            var vm = book.ViewModel;
            // Waits until the view model has selected a list, which shows the lists have loaded
            // before the pop-up is used.
            Until(() => vm.SelectedAddressList != null);

            // Picked by its localized title, the create entry adds a list and shows the rename
            // field.
            Choose<AddressList>(DesignerApp.Outlet<DYMOListsComboBox>(book, "_listComboBox"), l => l.Name == ManageContactsLoc.CreateNewList);
            // A positive ID shows the new list is in the database. Cloud lists carry negative IDs.
            Until(() => vm.SelectedAddressList.ID > 0 && !DesignerApp.Outlet<NSTextField>(book, "_editTextField").Hidden);
            // Captured before the rename, because the ID is what the later database checks match
            // on.
            var list = vm.SelectedAddressList;
            Type(DesignerApp.Outlet<DYMOTextField>(book, "_editTextField"), name);
            // The rename is confirmed in the database itself, not only in the view model.
            Assert.True(SpinWait.SpinUntil(() => AddressBookDB.Instance.GetLists().Result.Any(l => l.ID == list.ID && l.Name == name), 10000));
            foreach (var contact in contacts)
            {
                // Each contact goes in one at a time: a new entry, its address text, then
                // add-to-list, and the next starts only once the entry shows up.
                DesignerApp.Click(book, "_newEntryButton");
                DesignerApp.OnMain(() =>
                {
                    var address = DesignerApp.Outlet<DYMOTextField>(book, "_addressPreviewTextField");
                    // Only DidChange is sent here; the entry's text is taken from the preview
                    // field when the add button is clicked.
                    address.StringValue = contact;
                    address.DidChange(null);
                });
                DesignerApp.Click(book, "_addToListButton");
                Until(() => vm.Entries.Any(e => e.RawData == contact));
            }
            return (dialog, book, list);
        }

        static void Close(ManageContactsViewController dialog)
        {
            // The window's close button.
            DesignerApp.OnMain(() => dialog.View.Window.PerformClose(null));
            // Closing counts as done once no open window's content controller is a Manage Contacts
            // one.
            Assert.True(SpinWait.SpinUntil(() => !NSApplication.SharedApplication.Windows.Any(w => w.ContentViewController is ManageContactsViewController), 10000));
        }

        /// <summary>The address book's list deleted from its Delete button and the banner's.</summary>
        static void DeleteList(DYMOContactsViewController book, AddressList list)
        {
            DesignerApp.Click(book, "_deleteButton");
            // The confirmation banner must name the list being deleted, formatted from the
            // localized DeleteList text.
            Assert.Equal(string.Format(ManageContactsLoc.DeleteList, list.Name), DesignerApp.OnMain(() => DesignerApp.Outlet<NSTextField>(book, "_deleteListLabel").StringValue));
            DesignerApp.Click(book, "_deleteListButton");
            // The database is checked first, then the view model's lists, so both stores drop the
            // list.
            Assert.True(SpinWait.SpinUntil(() => AddressBookDB.Instance.GetLists().Result.All(l => l.ID != list.ID), 10000));
            Until(() => book.ViewModel.Lists.All(l => l.ID != list.ID));
        }

        /// <summary>A contact's check box clicked in a contacts grid.</summary>
        static void Check(AddressBookEntryViewItem item) =>
            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOCheckBox>(item, "_checkBox").Subviews.OfType<NSButton>().Single().PerformClick(null));

        /// <summary>
        /// Defaults to the address grid that the address book and the address object editor both
        /// use.
        /// </summary>
        static AddressBookEntryViewItem[] Shown(object controller, int count) => Shown(controller, "_addressesCollectionView", count);

        static AddressBookEntryViewItem[] Shown(object controller, string grid, int count)
        {
            // Set inside the polled lambda, so the array read at the last poll, the one with the
            // expected count, is returned.
            AddressBookEntryViewItem[] items = null;
            // Waits for an exact count of visible items, so a count of 0 also confirms an empty
            // grid.
            Assert.True(SpinWait.SpinUntil(() => (items = DesignerApp.OnMain(() => DesignerApp.Outlet<NSCollectionView>(controller, grid).VisibleItems.OfType<AddressBookEntryViewItem>().ToArray())).Length == count, 10000));
            return items;
        }

        [Fact]
        public void AListMadeInTheAddressBookIsRenamedAndItsContactAndItDeleted()
        {
            // A GUID in "N" format, 32 hex digits without hyphens, keeps the list name unique
            // across runs. The contact's lines are separated by "\n".
            var (dialog, book, list) = NewList("Friends " + Guid.NewGuid().ToString("N"), "Ann Lee\n12 Main St\nSpringfield, IL 62704");

            // The contact's check box, then Delete and its confirmation.
            Check(Shown(book, 1).Single());
            // The delete button acts on the checked contact and asks for confirmation; the contact
            // is removed only after the confirm button.
            DesignerApp.Click(book, "_deleteEntryButton");
            DesignerApp.Click(book, "_confirmDeleteButton");
            // Removal is checked in the database and then in the view model's entries.
            Assert.True(SpinWait.SpinUntil(() => AddressBookDB.Instance.GetEntriesForList(list).Result.Count == 0, 10000));
            Until(() => book.ViewModel.Entries.Count == 0);

            DeleteList(book, list);
            Close(dialog);
        }

        [Fact]
        public void ContactsAreImportedFromADataFileIntoTheSelectedList()
        {
            var (dialog, book, list) = NewList("Import " + Guid.NewGuid().ToString("N"));
            var csv = Path.Combine(_app.Home, "contacts.csv");
            // The town field is quoted because it contains a comma, so each record parses into
            // three columns: name, street and town.
            File.WriteAllText(csv, "Name,Street,Town\nAnn Lee,12 Main St,\"Springfield, IL 62704\"\nBo Ray,3 Elm Rd,\"Austin, TX 73301\"\n");
            // The path the user gives the open panel.
            Console.SetIn(new StringReader(csv));

            // The import entry's title in the list pop-up starts with a tab, so it is matched with
            // that tab included.
            Choose<AddressList>(DesignerApp.Outlet<DYMOListsComboBox>(book, "_listComboBox"), l => l.Name == "\t" + ManageContactsLoc.ImportToSelectedList);
            Until(() => book.ViewModel.IsImportingExcel);
            var import = (OldImportFromDataFileViewController)typeof(ManageContactsViewController).GetField("_oldImportFromDataFileVC", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
            // Flipping this toggle treats "Name,Street,Town" as the header row, which leaves two
            // records. The two entries expected later confirm the header is not imported.
            Toggle(import, "_firstRowIsColumnHeader");
            // The auto button maps the file's columns to contact fields before the import.
            DesignerApp.Click(import, "_autoButton");
            // The next record's values are shown in place of the first's.
            DesignerApp.Click(import, "_nextRecordButton");
            // The preview's data source is a non-public field named "source", read by reflection.
            var rows = (DYMO.DCDesktop.Mac.DataSources.ImportedRowCollectionViewDataSource)typeof(OldImportFromDataFileViewController).GetField("source", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(import);
            var shown = DesignerApp.OnMain(() => rows.Items.Select(r => r.TextValue).ToList());
            // After one step forward, the preview shows the second data row, Bo Ray, with its
            // quoted town kept as a single value.
            Assert.Equal(new[] { "Bo Ray", "3 Elm Rd", "Austin, TX 73301" }, shown);
            DesignerApp.Click(import, "_importButton");

            Assert.True(SpinWait.SpinUntil(() => AddressBookDB.Instance.GetEntriesForList(list).Result.Count == 2, 10000));
            // Sorted by first name, "Ann" comes before "Bo", so entries[1] is the Austin record.
            var entries = AddressBookDB.Instance.GetEntriesForList(list).Result.OrderBy(e => e.FirstName).ToList();
            Assert.Equal(new[] { "Ann", "Bo" }, entries.Select(e => e.FirstName));
            Assert.Contains("Austin, TX 73301", entries[1].Address);
            // The view model leaves import mode and lists both entries before the list is deleted.
            Until(() => !book.ViewModel.IsImportingExcel && book.ViewModel.Entries.Count == 2);
            DeleteList(book, list);
            Close(dialog);
        }

        /// <summary>An object added from the main menu's Insert items.</summary>
        static void Insert<T>() where T : ILabelObject
        {
            // The menu title is the display name the label object service gives for T; Single
            // throws unless exactly one object type matches.
            var title = ServiceLocator.Instance.CreateServiceFromInterface<ILabelObjectService>().Value.PotentialLabelObjects.Single(c => c.LabelObjectType == typeof(T)).DisplayName;
            // The Insert submenu is an outlet of the application delegate.
            var menu = DesignerApp.Outlet<AddLabelObjectMenu>(NSApplication.SharedApplication.Delegate, "_addObjectSubMenuItem");
            DesignerApp.OnMain(() => menu.PerformActionForItem(Array.FindIndex(menu.Items, i => i.Title == title)));
        }

        /// <summary>The label printed from the print settings, with the quality chosen there; the files the printer wrote for the job.</summary>
        string[] Print(EDesktopPrintQuality? quality = null)
        {
            var printed = Path.Combine(_app.Home, "printed");
            // The folder may not exist before the first print, in which case no files are reported
            // instead of an exception.
            string[] Files() => Directory.Exists(printed) ? Directory.GetFiles(printed) : Array.Empty<string>();
            var before = Files();
            // The print button belongs to whichever page the main view swap currently shows, and
            // its settings button opens the print settings dialog.
            DesignerApp.OnMain(() => DesignerApp.Outlet<PrintButton>(DesignerApp.Outlet<ViewSwapController>(_app.Main, "MainViewSwap").CurrentViewController, "_printButton").PrintSettingsButton.PerformClick(null));
            var settings = DesignerApp.Dialog<PrintSettingsRegionController>();
            // Without a quality, the print uses whatever quality the dialog already shows.
            if (quality != null)
                Choose<EDesktopPrintQuality>(DesignerApp.Outlet<PrintQualityComboBox>(settings, "_printQualityCombo"), q => q == quality);
            DesignerApp.Click(settings, "_printButton");
            // The print is finished once the send-to-printer dialog has appeared and then no
            // dialog is left.
            DesignerApp.Dialog<SendToPrinterController>();
            DesignerApp.AssertNoDialog();
            // Only files that were not there before the print are returned, so files from earlier
            // jobs are left out.
            return Files().Except(before).ToArray();
        }

        /// <summary>
        /// The job's quality file holds the name of the quality the printer received; Single
        /// requires exactly one such file per job.
        /// </summary>
        string PrintWith(EDesktopPrintQuality quality) => File.ReadAllText(Print(quality).Single(f => f.EndsWith("-quality.txt")));

        /// <summary>
        /// A new label made on the new label page, back on the design page.
        /// </summary>
        void NewLabel()
        {
            var labels = ServiceLocator.Instance.CreateServiceFromInterface<ILabelService>().Value;
            // The current label is kept so the wait below can tell when the create button has
            // replaced it.
            var old = labels.CurrentLabel;
            var page = _app.ShowPage<NewLabelViewController>(_app.Main.ViewModel.NewCommand);
            DesignerApp.Click(page, "_createButton");
            // Done once a new label is current and the main swap is back on the design page.
            Until(() => labels.CurrentLabel != old && DesignerApp.Outlet<ViewSwapController>(_app.Main, "MainViewSwap").CurrentViewController is LabelDesignViewController);
        }

        [Fact]
        public void ThePrintQualityFollowsTheChoiceAndTheLabelsObjects()
        {
            // The quality sent depends on both the choice and the objects. With only text, Text
            // sends PrintQualityGraphics and Barcode sends PrintQualityBarcodeAndGraphics; once a
            // barcode is added, even Text sends PrintQualityBarcodeAndGraphics.
            NewLabel();
            Insert<ITextObject>();

            Assert.Equal(nameof(EPrintQuality.PrintQualityGraphics), PrintWith(EDesktopPrintQuality.Text));
            Assert.Equal(nameof(EPrintQuality.PrintQualityBarcodeAndGraphics), PrintWith(EDesktopPrintQuality.Barcode));
            Insert<IBarcodeObject>();
            Assert.Equal(nameof(EPrintQuality.PrintQualityBarcodeAndGraphics), PrintWith(EDesktopPrintQuality.Text));
        }

        /// <summary>An address object added to a new label; its editor, which the properties panel shows.</summary>
        AddressObjectController NewAddressObject()
        {
            NewLabel();
            Insert<IAddressObject>();
            AddressObjectController editor = null;
            // The editor appears in the properties panel's own view swap once the inserted object
            // is selected, so the test polls for it there.
            Assert.True(SpinWait.SpinUntil(() => (editor = DesignerApp.OnMain(() => DesignerApp.Find<ViewSwapController>(DesignerApp.Find<LabelObjectPropertiesViewController>(_app.Main)).CurrentViewController as AddressObjectController)) != null, 10000));
            // Waits until at least one local list (positive ID) has loaded into the editor, so a
            // list made in Manage Contacts can be picked.
            Until(() => editor.ViewModel.AddressLists?.Any(l => l.ID > 0) == true);
            return editor;
        }

        [Fact]
        public void ContactsChosenForAnAddressObjectPrintALabelEach()
        {
            // The list is made with two contacts and its dialog is closed before the address
            // object is added.
            var (dialog, _, list) = NewList("Print " + Guid.NewGuid().ToString("N"), "Ann Lee\n12 Main St\nSpringfield, IL 62704", "Bo Ray\n3 Elm Rd\nAustin, TX 73301");
            Close(dialog);
            var editor = NewAddressObject();
            var data = ServiceLocator.Instance.CreateServiceFromInterface<IDataService>().Value;
            try
            {
                Choose<AddressList>(DesignerApp.Outlet<AddressListComboBox>(editor, "_addressListComboBox"), l => l.ID == list.ID);
                Until(() => editor.ViewModel.SelectedAddressList.ID == list.ID && !editor.ViewModel.IsLoadingEntries);
                // Each checked contact becomes a row of the data service's table; two rows mean
                // one label per contact.
                foreach (var item in Shown(editor, 2))
                    Check(item);
                Until(() => data.CurrentDataTable?.Rows.Count == 2);

                // The printer writes one .xml file per label printed, so two contacts give two
                // files.
                Assert.Equal(2, Print().Count(f => f.EndsWith(".xml")));
            }
            finally
            {
                // The data table is cleared on the main thread so later prints are not driven by
                // these rows.
                DesignerApp.OnMain(() => data.CurrentDataTable = null);
                // The list deleted again from Manage Contacts.
                DesignerApp.ChooseMenuItem("_manageContactsMenuItem");
                // Manage Contacts is opened again and the list is selected by ID, because
                // DeleteList acts on the selected list.
                dialog = DesignerApp.Dialog<ManageContactsViewController>();
                var book = (DYMOContactsViewController)typeof(ManageContactsViewController).GetField("_dymoContactsVC", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
                Choose<AddressList>(DesignerApp.Outlet<DYMOListsComboBox>(book, "_listComboBox"), l => l.ID == list.ID);
                DeleteList(book, list);
                Close(dialog);
            }
        }

        [Fact]
        public void TheCloudContactListsOfAnAddressObjectShowNoContactsWithoutASignIn()
        {
            var editor = NewAddressObject();
            var lists = DesignerApp.Outlet<AddressListComboBox>(editor, "_addressListComboBox");
            // Lists with negative IDs are the cloud lists, expected in this order after the local
            // ones.
            var cloud = DesignerApp.OnMain(() => editor.ViewModel.AddressLists.Where(l => l.ID < 0).Select(l => l.Name).ToList());
            Assert.Equal(new[] { ManageContactsLoc.GoogleContacts, ManageContactsLoc.MicrosoftOutlook, ManageContactsLoc.AppleContactsMenuTitle }, cloud);
            // Apple's contacts need no sign-in (and stay loaded once a test has given some).
            foreach (var name in cloud.Take(2))
            {
                Choose<AddressList>(lists, l => l.Name == name);
                // Each cloud list is selected, and loading must finish before the grid is checked.
                Until(() => editor.ViewModel.SelectedAddressList.Name == name && !editor.ViewModel.IsLoadingEntries);
                // The grid, as it is shown, has no contacts, and says so.
                Shown(editor, 0);
                // The "no contacts" label must be visible while the grid is empty.
                Assert.False(DesignerApp.OnMain(() => DesignerApp.Outlet<NSTextField>(editor, "_noContactsLabel").Hidden));
            }
        }

        [Fact]
        public void AppleContactsInManageContactsListTheStoresContactsWithAnyInfoAndTheSearchNarrowsThem()
        {
            // The contacts this helper provides are disposed at the end of the test by the using
            // declaration.
            using var contacts = DesignerApp.AppleContacts();
            DesignerApp.ChooseMenuItem("_manageContactsMenuItem");
            var dialog = DesignerApp.Dialog<ManageContactsViewController>();
            // The Apple segment, the last, clicked.
            DesignerApp.OnMain(() => DesignerApp.Outlet<AddressOptionsSegmentControl>(dialog, "_optionsSegmentedControl").Subviews.OfType<SegmentItemView<EContactMode>>().Last().MouseDown(new NSEvent { ClickCount = 1 }));
            // The Apple contacts controller is a non-public field of the dialog.
            var apple = (AppleContactsViewController)typeof(ManageContactsViewController).GetField("_appleContactsVC", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
            // A contact's raw text uses "\r\n" line breaks, and its first line is the name.
            string[] Names(int count) => Shown(apple, "_contactsCollectionView", count).Select(i => i.AddressEntry.RawData.Split("\r\n")[0]).ToArray();

            // The names are sorted before comparing, because the grid's order is not what is being
            // tested.
            Assert.Equal(new[] { "Ann Lee", "Bo Ray", "Cy Fox" }, Names(3).Order());
            // Lower-case "austin" still narrows the list to Bo Ray, whose address holds "Austin",
            // so the search ignores case.
            Type(DesignerApp.Outlet<DYMOTextField>(apple, "_searchTextField"), "austin");
            Assert.Equal("Bo Ray", Names(1).Single());
            Close(dialog);
        }

        [Fact]
        public void TwoAppleContactsTickedInAnAddressObjectPrintALabelWithEachAddress()
        {
            using var contacts = DesignerApp.AppleContacts();
            var editor = NewAddressObject();
            var data = ServiceLocator.Instance.CreateServiceFromInterface<IDataService>().Value;
            try
            {
                Choose<AddressList>(DesignerApp.Outlet<AddressListComboBox>(editor, "_addressListComboBox"), l => l.Name == ManageContactsLoc.AppleContactsMenuTitle);
                Until(() => editor.ViewModel.SelectedAddressList.Name == ManageContactsLoc.AppleContactsMenuTitle && !editor.ViewModel.IsLoadingEntries);
                // All three contacts are shown; every one except Cy's is checked, so two rows go
                // to the data table.
                var cards = Shown(editor, 3);
                foreach (var card in cards.Where(c => !c.AddressEntry.RawData.StartsWith("Cy ")))
                    Check(card);
                Until(() => data.CurrentDataTable?.Rows.Count == 2);

                var labels = Print().Where(f => f.EndsWith(".xml")).Select(File.ReadAllText).ToArray();
                Assert.Equal(2, labels.Length);
                // Each printed label file must contain one of the two checked street addresses.
                Assert.Contains(labels, l => l.Contains("12 Main St"));
                Assert.Contains(labels, l => l.Contains("3 Elm Rd"));
            }
            finally
            {
                DesignerApp.OnMain(() => data.CurrentDataTable = null);
            }
        }

        [Fact]
        public void FixingAnAddressWhileTheServiceIsUnreachableLeavesItAsItIs()
        {
            var editor = NewAddressObject();
            var address = editor.ViewModel.LabelObject;
            DesignerApp.OnMain(() =>
            {
                // The address object double-clicked on the canvas opens its text, which is typed.
                var canvas = LabelEditControl.CurrentLabelEditControl;
                // The frame shown on the canvas for this address object.
                var frame = canvas.LabelObjectFrames.Single(f => f.LabelObject == address);
                // The frame's centre is converted to window coordinates; a null target view means
                // the window.
                var on = frame.ConvertPointToView(new CGPoint(frame.Bounds.Width / 2, frame.Bounds.Height / 2), null);
                // A mouse move is sent first, then the double-click goes to the application and
                // directly to the canvas's down and up handlers, which opens the object's text
                // editor.
                NSApplication.SharedApplication.SendEvent(new NSEvent { Type = NSEventType.MouseMoved, Window = canvas.Window, LocationInWindow = on });
                var click = new NSEvent { Type = NSEventType.LeftMouseDown, ClickCount = 2, Window = canvas.Window, LocationInWindow = on };
                NSApplication.SharedApplication.SendEvent(click);
                canvas.MouseDown(click);
                canvas.MouseUp(click);
                var text = frame.MapEditBoxMac.Subviews.OfType<MapEditTextView>().Single();
                // InsertText enters the text as typing would, through the edit text view.
                text.InsertText(new NSString("12 main st springfield il"));
            });
            Assert.Equal("12 main st springfield il", address.FormattedText.ToString());

            DesignerApp.Click(editor, "_fixButton");
            // The editing flag is already set when the click returns, and the test then polls
            // until it clears.
            Assert.True(editor.ViewModel.IsFixing);
            Until(() => !editor.ViewModel.IsFixing);
            // NotEqual(true) passes whether HasFixError is false or null, so only an error being
            // reported fails here.
            Assert.NotEqual(true, editor.ViewModel.HasFixError);
            // With the service unreachable, the typed text must stay as it was entered.
            Assert.Equal("12 main st springfield il", address.FormattedText.ToString());
            // A click beside it ends the editing.
            DesignerApp.OnMain(() =>
            {
                var canvas = LabelEditControl.CurrentLabelEditControl;
                // A click at (1,1) in the window lands away from the object, which must close
                // every open edit box.
                var click = new NSEvent { Type = NSEventType.LeftMouseDown, ClickCount = 1, Window = canvas.Window, LocationInWindow = new CGPoint(1, 1) };
                NSApplication.SharedApplication.SendEvent(click);
                canvas.MouseDown(click);
                canvas.MouseUp(click);
                Assert.False(canvas.LabelObjectFrames.Any(f => f.IsMapEditBoxOpened));
            });
        }

        [Fact]
        public void ATemplatePreviewedFromTheNewLabelPageShowsInTheLightboxAndCloses()
        {
            var page = _app.ShowPage<NewLabelViewController>(_app.Main.ViewModel.NewCommand);
            // The template grid belongs to the template selection controller inside the new label
            // page.
            var templates = DesignerApp.Outlet<NSCollectionView>(DesignerApp.OnMain(() => DesignerApp.Find<TemplateSelectionViewController>(page)), "_templatesCollectionView");
            // The first template, at section 0 and item 0.
            var template = DesignerApp.OnMain(() => (LabelCollectionViewItem)templates.GetItem(NSIndexPath.Create(0, 0)));
            var lightbox = DesignerApp.Outlet<NSView>(_app.Main, "_lightbox");

            DesignerApp.Click(template, "_zoomButton");
            var preview = DesignerApp.Dialog<LabelPreviewController>();
            // The preview must show the very label object held by the template item, not a copy.
            Assert.Same(template.Label, preview.ViewModel.Label);
            Assert.False(lightbox.Hidden);
            DesignerApp.Click(preview, "_closeButton");
            DesignerApp.AssertNoDialog();
            // Closing the preview must hide the lightbox again.
            Assert.True(lightbox.Hidden);

            // Cancel leaves the new label page and returns to the design page.
            DesignerApp.Click(page, "_cancelButton");
            Until(() => DesignerApp.Outlet<ViewSwapController>(_app.Main, "MainViewSwap").CurrentViewController is LabelDesignViewController);
        }

        static void Toggle(NSViewController page, string toggle) =>
            DesignerApp.OnMain(() => DesignerApp.Outlet<ToggleSwitch>(page, toggle).MouseUp(new NSEvent()));

        static bool Checked(NSViewController page, string toggle) => DesignerApp.OnMain(() => DesignerApp.Outlet<ToggleSwitch>(page, toggle).Checked);

        [Fact]
        public void NinetySixDpiChosenInTheDisplayPreferencesIsTheResolutionAgainAfterARestart()
        {
            var preferences = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value;
            // Kept so the resolution can be put back in finally whatever the test does.
            var before = preferences.ScreenDPI;
            try
            {
                var settings = DesignerApp.OpenPreferences();
                Choose<float>(DesignerApp.Outlet<ResolutionComboBox>(DesignerApp.PreferencesPage<DisplayViewController>(settings, "DisplayButton"), "_resolutionComboBox"), dpi => dpi == 96f);
                DesignerApp.Click(settings, "SaveButton");

                // The designer started again, as its start command does, with the settings saved.
                var home = Directory.CreateDirectory(Path.Combine(_app.Home, "restarted", "Documents")).Parent.FullName;
                // A new home folder with a Documents subfolder and its own copy of the settings
                // file, so the restarted designer does not share the running one's files.
                var file = Path.Combine(home, "settings.json");
                File.Copy(Environment.GetEnvironmentVariable("PLUGIN_SETTINGS_FILE"), file);
                // The app assembly is started with "dotnet exec". Its output is redirected so the
                // test can wait for the main window line.
                var start = new System.Diagnostics.ProcessStartInfo("dotnet", new[] { "exec", typeof(AppDelegate).Assembly.Location }) { RedirectStandardInput = true, RedirectStandardOutput = true };
                (start.Environment["HOME"], start.Environment["PLUGIN_SETTINGS_FILE"]) = (home, file);
                using var designer = System.Diagnostics.Process.Start(start);
                // Reads SCREENDPI from the copied settings file; a JsonException gives null, so a
                // file that cannot be parsed fails the equality check instead of throwing.
                string Resolution()
                {
                    try { return System.Text.Json.JsonSerializer.Deserialize<System.Collections.Generic.Dictionary<string, string>>(File.ReadAllText(file))["SCREENDPI"]; }
                    catch (System.Text.Json.JsonException) { return null; }
                }
                try
                {
                    var shown = System.Threading.Tasks.Task.Run(() =>
                    {
                        string line;
                        // Lines are read until the window title line shows, or until the output
                        // ends, in which case the result is false.
                        while ((line = designer.StandardOutput.ReadLine()) != null && line != "window: DYMO Connect") { }
                        return line != null;
                    });
                    // Both the 60-second limit and the window line must hold before the saved
                    // resolution is checked.
                    Assert.True(shown.Wait(60000) && shown.Result);
                    Assert.Equal("96", Resolution());
                }
                finally
                {
                    // The restarted designer is killed whether or not the assertions pass.
                    designer.Kill();
                }
            }
            finally
            {
                // Restored on the main thread, as the preferences are changed from there elsewhere
                // in these tests.
                DesignerApp.OnMain(() => preferences.ScreenDPI = before);
            }
        }

        [Fact]
        public void EachPreferencePageIsSavedAndShownAgainAndCancelKeepsThem()
        {
            var preferences = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value;
            var shared = (IPrinterServicePreferences)preferences;
            // Every value the test changes is captured in one tuple, so the finally block can
            // restore them all.
            var before = (preferences.PrintSettings, preferences.ShowGuides, preferences.StartWithLayoutLocked, preferences.ScreenDPI, shared.DataCollectionAgreement, preferences.CheckForUpdates);
            try
            {
                var settings = DesignerApp.OpenPreferences();
                var printing = DesignerApp.PreferencesPage<PrinterSettingsViewController>(settings, "PrinterSettingsButton");
                // The up-down's last button adds one copy, which is why the saved count is
                // expected to be the old count plus 1.
                DesignerApp.OnMain(() => DesignerApp.Outlet<IntegerUpDown>(printing, "_copiesUpDown").Subviews.OfType<DYMOButton>().Last().PerformClick(null));
                // Each toggle is flipped once, so every saved boolean is expected to be the
                // negation of its value before.
                Toggle(printing, "_mirrorToggleSwitch");
                Choose<string>(DesignerApp.Outlet<StringComboBox>(printing, "_pqComboBox"), q => q == PrintSettingsLoc.PQBarcode);
                Toggle(DesignerApp.PreferencesPage<RulerSettingsViewController>(settings, "RulersAndGuidesButton"), "_showGuidesToggleSwitch");
                Toggle(DesignerApp.PreferencesPage<LockLabelSettingsViewController>(settings, "LockLabelButton"), "_lockLabelToggleSwitch");
                Choose<float>(DesignerApp.Outlet<ResolutionComboBox>(DesignerApp.PreferencesPage<DisplayViewController>(settings, "DisplayButton"), "_resolutionComboBox"), dpi => dpi == 96f);
                Toggle(DesignerApp.PreferencesPage<DataAnalyticsSettingsViewController>(settings, "DataAnalyticsButton"), "_collectToggleSwitch");
                Toggle(DesignerApp.PreferencesPage<CheckForUpdatesViewController>(settings, "CheckForUpdateButton"), "_checkForUpdatesToggleSwitch");
                DesignerApp.Click(settings, "SaveButton");

                // Print settings are compared as a tuple: copies plus one, mirror flipped, Barcode
                // quality.
                Assert.Equal((before.PrintSettings.NumCopies + 1, !before.PrintSettings.Mirror, EDesktopPrintQuality.Barcode), (preferences.PrintSettings.NumCopies, preferences.PrintSettings.Mirror, preferences.PrintSettings.PrintQuality));
                Assert.Equal((!before.ShowGuides, !before.StartWithLayoutLocked, 96f, !before.DataCollectionAgreement, !before.CheckForUpdates),
                    (preferences.ShowGuides, preferences.StartWithLayoutLocked, preferences.ScreenDPI, shared.DataCollectionAgreement, preferences.CheckForUpdates));

                // Opened again, the pages show what was saved; a change then cancelled is not kept.
                settings = DesignerApp.OpenPreferences();
                printing = DesignerApp.PreferencesPage<PrinterSettingsViewController>(settings, "PrinterSettingsButton");
                // The reopened page must show the saved count and quality, read from the controls
                // themselves.
                Assert.Equal(before.PrintSettings.NumCopies + 1, DesignerApp.OnMain(() => DesignerApp.Outlet<IntegerUpDown>(printing, "_copiesUpDown").Value));
                Assert.Equal(PrintSettingsLoc.PQBarcode, DesignerApp.OnMain(() => DesignerApp.Outlet<StringComboBox>(printing, "_pqComboBox").SelectedItem));
                Assert.Equal(96f, DesignerApp.OnMain(() => DesignerApp.Outlet<ResolutionComboBox>(DesignerApp.PreferencesPage<DisplayViewController>(settings, "DisplayButton"), "_resolutionComboBox").SelectedItem));
                var rulers = DesignerApp.PreferencesPage<RulerSettingsViewController>(settings, "RulersAndGuidesButton");
                Assert.Equal(!before.ShowGuides, Checked(rulers, "_showGuidesToggleSwitch"));
                // The guides toggle is flipped and the dialog closed with Done. The saved value
                // must still be the negated original.
                Toggle(rulers, "_showGuidesToggleSwitch");
                DesignerApp.Click(settings, "DoneButton");
                Assert.Equal(!before.ShowGuides, preferences.ShowGuides);
            }
            finally
            {
                // Restored on the main thread in two tuple assignments, because the data
                // collection agreement is set through the shared printer preferences interface.
                DesignerApp.OnMain(() =>
                {
                    (preferences.PrintSettings, preferences.ShowGuides, preferences.StartWithLayoutLocked, preferences.ScreenDPI) = (before.PrintSettings, before.ShowGuides, before.StartWithLayoutLocked, before.ScreenDPI);
                    (shared.DataCollectionAgreement, preferences.CheckForUpdates) = (before.DataCollectionAgreement, before.CheckForUpdates);
                });
            }
        }
    }
}
