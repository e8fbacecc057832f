/*
 * Exercises the address book database through list and entry round trips, an entry edited through
 * its commands, and the address-block text helper. All tests share the single
 * AddressBookDB.Instance. Each list gets a fresh Guid suffix on its name, so rows from other tests
 * or earlier runs never match these queries. The edit test also gets the event service from the
 * service locator. It waits for the edited event before reading the stored row, so the read comes
 * after the save is announced.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DYMO.AddressBook;
using DYMO.AddressBook.Models;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using Xunit;

namespace DYMO.Tests.AddressBook
{
    /// <summary>The address book keeps one database, opened under the temp HOME of this class.</summary>
    public class AddressBookTests : IClassFixture<TempHome>
    {
        private readonly AddressBookDB _db;

        /// <summary>
        /// Taking the fixture as a constructor argument makes xUnit create it before
        /// AddressBookDB.Instance is read here.
        /// </summary>
        public AddressBookTests(TempHome home)
        {
            _db = AddressBookDB.Instance;
        }

        private async Task<AddressList> NewList(string name)
        {
            // The Guid suffix keeps each test's lists apart in the shared database, even when two
            // tests use the same base name.
            var list = new AddressList { Name = name + Guid.NewGuid() };
            await _db.InsertList(list);
            return list;
        }

        /// <summary>
        /// RawData starts equal to the first name, so IsExists can find the entry by that text
        /// until RawData is changed.
        /// </summary>
        private static AddressBookEntry Entry(AddressList list, string firstName) =>
            new AddressBookEntry { ListID = list.ID, FirstName = firstName, RawData = firstName };

        [Fact]
        public async Task ListsAreInsertedRenamedAndDeletedWhileTheirEntriesStay()
        {
            var list = await NewList("Friends");
            await _db.InsertEntry(Entry(list, "Ann"));

            list.Name = "Family";
            await _db.UpdateList(list);
            Assert.Equal("Family", (await _db.GetLists()).Single(l => l.ID == list.ID).Name);

            // Deleting a list does not delete its entries: the entry is still found by the old
            // list's ID afterwards.
            await _db.DeleteList(list);
            Assert.DoesNotContain(await _db.GetLists(), l => l.ID == list.ID);
            Assert.Single(await _db.GetEntriesForList(list));
        }

        [Fact]
        public async Task EntriesAreInsertedUpdatedFoundAndDeleted()
        {
            var list = await NewList("Clients");
            var other = await NewList("Other");
            // The entry named Ann in the other list checks that GetEntriesForList filters by
            // ListID and not by name.
            await _db.InsertEntries(new[] { Entry(list, "Ann"), Entry(list, "Bob"), Entry(other, "Ann") });
            Assert.Equal(new[] { "Ann", "Bob" }, (await _db.GetEntriesForList(list)).Select(e => e.FirstName).OrderBy(n => n));

            var bob = (await _db.FindInList(list.ID, "Bob")).Single();
            bob.RawData = "Robert";
            await _db.UpdateEntry(bob);
            // IsExists matches RawData: after only RawData becomes "Robert", "Robert" is found and
            // "Bob" is not, although FirstName is still "Bob".
            Assert.True(await _db.IsExists(list, "Robert"));
            Assert.False(await _db.IsExists(list, "Bob"));

            await _db.DeleteEntry(bob);
            Assert.Equal("Ann", (await _db.GetEntriesForList(list)).Single().FirstName);
            // Only this list's rows go; the Ann entry in the other list stays, as the next
            // assertion checks.
            await _db.DeleteAllEntriesForList(list);
            Assert.Empty(await _db.GetEntriesForList(list));
            Assert.Single(await _db.GetEntriesForList(other));
        }

        [Fact]
        public async Task AnEntryEditedThroughItsCommandsIsSavedAndAnnounced()
        {
            // The event service can only be created once the locator has been given the services
            // assembly.
            ServiceLocator.Instance.AddAssemblyToLocator("DYMO.CrossPlatform.Services");
            var events = ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value.GetEvent<AddressListEntryEditedEvent>();
            var list = await NewList("Edits");
            await _db.InsertEntry(Entry(list, "Ann"));
            // The wrapper edits a row read back from the database, so it carries the stored ID.
            var entry = new AddressListEntry { ABEntry = (await _db.GetEntriesForList(list)).Single() };
            var edited = new TaskCompletionSource<AddressListEntry>();
            // TrySetResult is used so that a second publish of the event does not throw on the
            // completed source.
            var ticket = events.Subscribe(e => edited.TrySetResult(e));
            try
            {
                entry.EditCommand.Execute(null);
                entry.CityData = "Austin";
                // Cancelling restores CityData to its value before editing, which is null because
                // Entry never sets a city, and leaves editing mode.
                entry.CancelEditingCommand.Execute(null);
                Assert.Null(entry.CityData);
                Assert.False(entry.IsEditing);

                entry.EditCommand.Execute(null);
                entry.CityData = "Austin";
                entry.DoneEditingCommand.Execute(null);
                // WaitAsync caps the wait at ten seconds, so a missing event fails the test
                // instead of hanging it.
                Assert.Same(entry, await edited.Task.WaitAsync(TimeSpan.FromSeconds(10)));
            }
            finally
            {
                // The subscription is removed even on failure, so the shared event service stops
                // calling into this finished test.
                events.Unsubscribe(ticket);
            }
            var saved = (await _db.GetEntriesForList(list)).Single();
            Assert.Equal("Austin", saved.City);
            // After the save, RawData is rebuilt from the fields and ends with the city followed
            // by a comma.
            Assert.EndsWith("Austin,", saved.RawData);
        }

        [Fact]
        public void TheAddressBlockPutsCompanyNameLinesAndCityInOrder()
        {
            // The first and last name go on one line, after the company. The empty second street
            // line is dropped. City, state and zip join as "Austin, TX 78701", and the country
            // comes last. Phone and email are left out of the block.
            var text = AddressHelpers.GenerateAddressText("Ann", "Lee", "Acme", "1 Main St", null, "", "Austin", "TX", "78701", "USA", "555", "a@b.c");
            Assert.Equal(string.Join(Environment.NewLine, "Acme", "Ann Lee", "1 Main St", "Austin, TX 78701", "USA"), text);
        }
    }
}
