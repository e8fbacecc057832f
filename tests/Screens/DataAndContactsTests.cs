/*
 * Drives the running app's screens for importing a CSV file and for the address book. UI steps run
 * on the main thread through DesignerApp.OnMain. Results that arrive later are polled with
 * SpinWait.SpinUntil, with the view model reads also wrapped in OnMain. Field reads private fields
 * by reflection to reach child controllers. Type sets a text field and calls DidChange so the edit
 * reaches the view model. Each test closes its windows before ending.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using AppKit;
using DYMO.AddressBook;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.ViewControllers.AdressBookViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.ImportDataViewControllers;
using DYMO.DCDesktop.Mac.Views;
using DYMO.DCDesktop.ViewModels;
using Xunit;

namespace DYMO.Screens.Tests
{
    public class DataAndContactsTests
    {
        private readonly DesignerApp _app = DesignerApp.Instance;

        /// <summary>
        /// GetField returns null for a public or missing field name, and GetValue then throws.
        /// </summary>
        private static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

        private static void Type(NSTextField field, string text)
        {
            field.StringValue = text;
            // Setting StringValue in code sends no edit notification; DidChange does, so the bound
            // view model receives the text.
            field.DidChange(null);
        }

        [Fact]
        public void ACsvFileImportedThroughTheImportPageFillsTheDataTableWithTheChosenRowsAndViewDataShowsThem()
        {
            var csv = Path.Combine(_app.Home, "people.csv");
            // A header line and two data rows, Ann and Bob.
            File.WriteAllText(csv, "Name,City\nAnn,Oslo\nBob,Rome\n");
            // The path the user gives the open panel.
            Console.SetIn(new StringReader(csv));
            var main = _app.Main.ViewModel;
            // This data service is checked after the import for the rows it received.
            var data = ServiceLocator.Instance.CreateServiceFromInterface<IDataService>().Value;

            var page = DesignerApp.OnMain(() =>
            {
                main.ImportDataCommand.Execute(null);
                // The import command swaps the main view, so the page is read from the swap
                // controller's current controller.
                return (ImportDataViewController)DesignerApp.Outlet<ViewSwapController>(_app.Main, "MainViewSwap").CurrentViewController;
            });
            Assert.Same(main.ImportDataViewModel, page.ViewModel);
            // The file is chosen through the platform's dialog.
            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOListButton>(page, "_browseFileButton").PerformClick(null));

            var selection = DesignerApp.Dialog<DataSelectionViewController>();
            // The file loads in the background; the wait ends once both data rows are in the
            // dialog's table.
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => selection.ViewModel.DataTable?.Rows.Count == 2), 10000));
            DesignerApp.OnMain(() =>
            {
                var table = DesignerApp.Outlet<NSTableView>(selection, "_tableView");
                Assert.Equal(2, table.RowCount);
                // The radio cell of the second row, as the table makes it, is clicked.
                var radio = (RadioButtonTableCellView)selection.GetViewForItem(table, new NSTableColumn("Radio"), 1);
                radio.Subviews.OfType<NSButton>().Single().PerformClick(null);
                Assert.Equal(new[] { 1 }, selection.ViewModel.SelectedIndices);
                DesignerApp.Outlet<DYMOButton>(selection, "_importButton").PerformClick(null);
            });

            // After the import, the main window returns to label design, and only the chosen row
            // is in the data table.
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => main.ActiveViewModel == main.LabelDesignVM), 10000));
            Assert.Equal("Bob", data.CurrentDataTable.Rows.Single()["Name"]);

            DesignerApp.OnMain(() => main.ViewDataCommand.Execute(null));
            var view = DesignerApp.Dialog<ViewDataViewController>();
            DesignerApp.OnMain(() =>
            {
                // View Data shows the single imported row.
                Assert.Equal(1, DesignerApp.Outlet<NSTableView>(view, "_tableView").RowCount);
                DesignerApp.Outlet<NSButton>(view, "_closeButton").PerformClick(null);
            });
            Assert.True(SpinWait.SpinUntil(() => !NSApplication.SharedApplication.Windows.Any(w => w.ContentViewController is ViewDataViewController), 10000));
            // Clearing the table keeps the imported row from carrying into other tests.
            DesignerApp.OnMain(() => data.CurrentDataTable = null);
        }

        [Fact]
        public void AnAddressTypedInTheAddressBookIsStoredInTheSelectedListAndTheViewModelsTextReachesTheField()
        {
            DesignerApp.OnMain(() => _app.Main.ViewModel.ManageContactsCommand.Execute(null));
            var dialog = DesignerApp.Dialog<ManageContactsViewController>();
            // The contacts page is a private child controller of the dialog; it shares the
            // dialog's DymoVM.
            var book = Field<DYMOContactsViewController>(dialog, "_dymoContactsVC");
            var vm = dialog.ViewModel.DymoVM;
            Assert.Same(vm, book.ViewModel);

            // The page adds a list when it appears with none.
            DesignerApp.OnMain(() => { if (vm.SelectedAddressList == null) vm.AddListCommand.Execute(null); });
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => vm.SelectedAddressList != null), 10000));
            // Counting before adding means the later wait ends only for this entry; a null Entries
            // counts as 0.
            var count = DesignerApp.OnMain(() => vm.Entries?.Count ?? 0);
            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(book, "_newEntryButton").PerformClick(null));
            DesignerApp.OnMain(() =>
            {
                // The address is typed as one text, as the page takes it.
                Type(DesignerApp.Outlet<DYMOTextField>(book, "_addressPreviewTextField"), "Ann Berg\n1 Main St\nOslo");
                // The typed text reaches NewEntryAddress with its line breaks kept.
                Assert.Equal("Ann Berg\n1 Main St\nOslo", vm.NewEntryAddress);
                DesignerApp.Outlet<DYMOButton>(book, "_addToListButton").PerformClick(null);
            });
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => vm.Entries.Count > count), 10000));
            // The address book database must hold the entry with the same raw text.
            Assert.Contains(AddressBookDB.Instance.GetEntriesForList(vm.SelectedAddressList).Result, e => e.RawData == "Ann Berg\n1 Main St\nOslo");

            DesignerApp.OnMain(() =>
            {
                // The reverse direction: text set on the view model appears in the field.
                vm.NewEntryAddress = "Bob";
                Assert.Equal("Bob", DesignerApp.Outlet<DYMOTextField>(book, "_addressPreviewTextField").StringValue);
                vm.CancelCommand.Execute(null);
                dialog.View.Window.Close();
            });
            Assert.True(SpinWait.SpinUntil(() => !NSApplication.SharedApplication.Windows.Any(w => w.ContentViewController is ManageContactsViewController), 10000));
            // Once the dialog is closed, label design is the active view again.
            Assert.Same(_app.Main.ViewModel.LabelDesignVM, _app.Main.ViewModel.ActiveViewModel);
        }

        [Fact]
        public void AnAddressEditedInManageContactsIsSaved()
        {
            DesignerApp.OnMain(() => _app.Main.ViewModel.ManageContactsCommand.Execute(null));
            var dialog = DesignerApp.Dialog<ManageContactsViewController>();
            var book = Field<DYMOContactsViewController>(dialog, "_dymoContactsVC");
            var vm = dialog.ViewModel.DymoVM;
            // Entries are added only after a list is selected.
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => vm.SelectedAddressList != null), 10000));
            DesignerApp.OnMain(() =>
            {
                DesignerApp.Outlet<DYMOButton>(book, "_newEntryButton").PerformClick(null);
                Type(DesignerApp.Outlet<DYMOTextField>(book, "_addressPreviewTextField"), "Cy Dahl\n2 High St\nRome");
                DesignerApp.Outlet<DYMOButton>(book, "_addToListButton").PerformClick(null);
            });
            AddressBookEntryViewItem item = null;
            // Only the visible items of the collection view are searched for the new entry.
            Assert.True(SpinWait.SpinUntil(() => (item = DesignerApp.OnMain(() => DesignerApp.Outlet<NSCollectionView>(book, "_addressesCollectionView").VisibleItems
                .OfType<AddressBookEntryViewItem>().FirstOrDefault(i => i.AddressEntry.RawData == "Cy Dahl\n2 High St\nRome"))) != null, 10000));

            DesignerApp.OnMain(() =>
            {
                // The edit goes through the entry's own item: its edit button, its text field and
                // its save button.
                DesignerApp.Outlet<NSButton>(item, "_editAddressButton").PerformClick(null);
                Type(DesignerApp.Outlet<DYMOTextField>(item, "_addressPreviewTextField"), "Cy Dahl\n3 Low St\nRome");
                DesignerApp.Outlet<DYMOButton>(item, "_saveEditButton").PerformClick(null);
            });
            // The save is polled in the database first, then confirmed in a copy of the view
            // model's entries taken on the main thread.
            Assert.True(SpinWait.SpinUntil(() => AddressBookDB.Instance.GetEntriesForList(vm.SelectedAddressList).Result.Any(e => e.RawData == "Cy Dahl\n3 Low St\nRome"), 10000));
            Assert.Contains(DesignerApp.OnMain(() => vm.Entries.ToList()), e => e.RawData == "Cy Dahl\n3 Low St\nRome");
            DesignerApp.OnMain(() => dialog.View.Window.Close());
            Assert.True(SpinWait.SpinUntil(() => !NSApplication.SharedApplication.Windows.Any(w => w.ContentViewController is ManageContactsViewController), 10000));
        }
    }
}
