/*
 * Keeps address lists and their entries in one SQLite database, reached through a shared instance
 * created on first use. The database is a file under the user's Documents folder, or an in-memory
 * database when running in a browser. The constructor opens the connection and starts creating
 * both tables on a background task. Every data method awaits that same task before touching the
 * connection, so callers may use the instance at once. An entry belongs to a list when its ListID
 * equals the list's ID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using DYMO.AddressBook.Models;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using SQLite;

namespace DYMO.AddressBook
{
    public class AddressBookDB
    {
        SQLiteAsyncConnection _db;
        private Task _initTask;
        
        #region Singleton
        static AddressBookDB _instance;
        /// <summary>
        /// The constructor is private, so this getter is the only way to get an instance; it builds
        /// one on first access and returns it afterwards.
        /// </summary>
        public static AddressBookDB Instance
        {
            get
            {
                AddressBookDB instance = _instance ?? new AddressBookDB();
                _instance = instance;
                return instance;
            }
        }
        #endregion

        private AddressBookDB()
        {
            // In the browser an in-memory database is used, so its contents last only as long as
            // this connection.
            if (RuntimeInformation.OSDescription == "Browser")
            {
                // WASM.
                _db = new SQLiteAsyncConnection(
                    ":memory:",
                    SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create,
                    storeDateTimeAsTicks: true);
            }
            else
            {
                string docFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                docFolder = Path.Combine(docFolder, "DYMO Connect", "Address Books");
                // The folder must exist before SQLite can create the database file inside it.
                if (!Directory.Exists(docFolder))
                {
                    Directory.CreateDirectory(docFolder);
                }

                string dbPath = Path.Combine(docFolder, "addressbook.db");
                _db = new SQLiteAsyncConnection(
                    dbPath,
                    storeDateTimeAsTicks: true);
            }
            
            // Table creation runs once here; if it fails, the exception surfaces from every later
            // await of _initTask.
            _initTask = Task.Run(async() =>
            {
                await _db.CreateTableAsync<AddressList>();
                await _db.CreateTableAsync<AddressBookEntry>();
            });
        }
        public async Task<List<AddressList>> GetLists()
        {
            await _initTask;
            return await _db.Table<AddressList>().ToListAsync();
        }
        
        public async Task<List<AddressBookEntry>> GetEntriesForList(AddressList list)
        {
            await _initTask;
            return await _db.Table<AddressBookEntry>().Where(e => e.ListID == list.ID).ToListAsync();
        }
        
        public async Task InsertEntry(AddressBookEntry entry)
        {
            await _initTask;
            await _db.InsertAsync(entry);
        }
        
        public async Task InsertEntries(IEnumerable<AddressBookEntry> entries)
        {
            await _initTask;
            // The true argument runs all inserts in one transaction, so a failing row leaves none
            // of the batch inserted.
            await _db.InsertAllAsync(entries, true);
        }

        public class AddressEntriesFromAddressObjectAddedEvent : DYMOEvent<int>
        {
            
        }


        public async Task UpdateEntry(AddressBookEntry entry)
        {
            await _initTask;
            await _db.UpdateAsync(entry);
        }
        
        public Task DeleteEntry(AddressBookEntry entry)
        {
            return this.DeleteEntries(new List<AddressBookEntry>{entry});
        }

        public async Task DeleteEntries(IEnumerable<AddressBookEntry> entries)
        {
            await _initTask;
            // Only the IDs are used, so the passed entries need the keys assigned on insert; the
            // Contains call becomes a SQL IN test over those IDs.
            var ids = entries.Select(e => e.ID);
            await _db.Table<AddressBookEntry>().DeleteAsync(entry => ids.Contains(entry.ID));
        }
        
        public async Task DeleteAllEntriesForList(AddressList list)
        {
            await _initTask;
            await _db.Table<AddressBookEntry>().DeleteAsync(e => e.ListID == list.ID);
        }

        public async Task InsertList(AddressList list)
        {
            await _initTask;
            await _db.InsertAsync(list);
        }

        public async Task UpdateList(AddressList list)
        {
            await _initTask;
            await _db.UpdateAsync(list);
        }
        
        public async Task DeleteList(AddressList list)
        {
            await _initTask;
            // Removes only the list row by its primary key; its entries stay until
            // DeleteAllEntriesForList is called for the same list.
            await _db.DeleteAsync(list);
        }

        public async Task<bool> IsExists(AddressList list, string value)
        {
            await _initTask;
            // The match is exact on RawData within one list, and only the first hit is fetched.
            return await _db.Table<AddressBookEntry>().Where(e => e.ListID == list.ID && e.RawData == value)
                       .FirstOrDefaultAsync() != null;
        }

        public async Task<IList<AddressBookEntry>> FindInList(int listId, string value)
        {
            await _initTask;
            return await _db.Table<AddressBookEntry>().Where(e => e.ListID == listId && e.RawData == value).ToListAsync();
        }
    }
}
