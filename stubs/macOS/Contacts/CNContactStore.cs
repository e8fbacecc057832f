// Stand-in for the Apple platform's contacts store (see stubs/README.md): this host has no
// address book the program may read, so access is restricted and the store holds no contacts.
using System;
using System.Threading.Tasks;
using Foundation;

namespace Contacts
{
	public enum CNEntityType : long
	{
		Contacts = 0,
	}

	public enum CNAuthorizationStatus : long
	{
		NotDetermined = 0,
		Restricted = 1,
		Denied = 2,
		Authorized = 3,
	}

	public delegate void CNContactStoreListContactsHandler (CNContact contact, ref bool stop);

	public class CNContactFetchRequest : NSObject
	{
		public CNContactFetchRequest (params ICNKeyDescriptor [] keysToFetch)
		{
			KeysToFetch = keysToFetch;
		}

		public ICNKeyDescriptor [] KeysToFetch { get; }
	}

	public class CNContactStore : NSObject
	{
		public static CNAuthorizationStatus GetAuthorizationStatus (CNEntityType entityType) => CNAuthorizationStatus.Restricted;

		public Task<Tuple<bool, NSError>> RequestAccessAsync (CNEntityType entityType)
		{
			return Task.FromResult (Tuple.Create (false, new NSError ()));
		}

		/// <summary>The store is empty: the block is never called.</summary>
		public bool EnumerateContacts (CNContactFetchRequest fetchRequest, out NSError error, CNContactStoreListContactsHandler block)
		{
			error = null;
			return true;
		}

		/// <summary>No contact has that identifier here.</summary>
		public CNContact GetUnifiedContact<T> (string identifier, T [] keys, out NSError error) where T : ICNKeyDescriptor
		{
			error = new NSError ();
			return null;
		}
	}
}
