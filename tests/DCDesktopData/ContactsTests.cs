using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DYMO.AddressBook;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Commands;
using DYMO.DCDesktop.Factories;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using DYMO.Tests.DCDesktop;
using Xunit;

namespace DYMO.Tests.DCDesktopData
{
    /// <summary>
    /// The address book: contacts imported from a data file (lists and contacts added, renamed and
    /// deleted, contacts chosen for an address object, the cloud contact lists and fixing an
    /// address are in the screens tests).
    /// </summary>
    [Collection("Test collection for DYMO.Tests.DCDesktop.DesignerTests")]
    public class ContactsTests
    {
        private readonly DesignerHost _host = DesignerHost.Instance;
        private static AddressBookDB Book => AddressBookDB.Instance;

        private static DymoContactViewModel _book;

        /// <summary>
        /// Adds a list in the address book, as its "create new list" row does. The address book
        /// is opened once, as the program shares one: opening it while lists exist loads the
        /// first list's entries before the sort order is set, and fails when they come at once.
        /// </summary>
        private static (DymoContactViewModel Book, AddressList List) NewList(MainThread main)
        {
            var book = _book ??= new DymoContactViewModel();
            // The first list's entries, when there is one, come in before a new list is made.
            main.Until(() => book.SelectedOrder != null && (book.Entries != null || !book.Lists.Any(l => l.ID > 0)));
            book.SelectedAddressList = book.Lists.Single(l => l.Name == ManageContactsLoc.CreateNewList);
            main.Until(() => book.SelectedAddressList.ID > 0 && book.IsEditingListName);
            return (book, book.SelectedAddressList);
        }

        /// <summary>What the address book holds, read off the main thread.</summary>
        private static T Read<T>(Func<Task<T>> read) => Task.Run(read).Result;

        private static int Stored(AddressList list) => Read(() => Book.GetEntriesForList(list)).Count;

        [Fact]
        public void ContactsAreImportedFromADataFileIntoTheSelectedList()
        {
            MainThread.Run(main =>
            {
                var (book, list) = NewList(main);
                string csv = Path.Combine(_host.Home, "contacts.csv");
                Console.SetIn(new StringReader(csv));
                File.WriteAllText(csv, "Name,Street,Town\nAnn Lee,12 Main St,\"Springfield, IL 62704\"\nBo Ray,3 Elm Rd,\"Austin, TX 73301\"\n");

                book.SelectedAddressList = book.Lists.Single(l => l.Name == "\t" + ManageContactsLoc.ImportToSelectedList);
                main.Until(() => book.IsImportingExcel);
                book.FirstRowAsHeaders = true;
                var text = new DYMOFormattedText();
                foreach (string column in new[] { "Name", "Street", "Town" })
                    text.AddAutoAddressColumnMapping(column);
                book.FormattedText = text;
                book.ImportCommand.Execute(null);

                main.Until(() => Stored(list) == 2);
                var entries = Read(() => Book.GetEntriesForList(list)).OrderBy(e => e.FirstName).ToList();
                Assert.Equal(new[] { "Ann", "Bo" }, entries.Select(e => e.FirstName));
                Assert.Contains("Austin, TX 73301", entries[1].Address);
            });
        }
    }
}
