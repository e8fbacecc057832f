// Stand-in for the Apple platform's contacts store (see stubs/README.md): the user's contacts are
// those of the JSON file that DYMO_CONTACTS_FILE names (a sample: contacts.sample.json). While it
// names a file, access is granted; without one, access is restricted and the store holds none.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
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
		/// <summary>The environment variable that holds the path of the contacts file.</summary>
		public const string PathVariable = "DYMO_CONTACTS_FILE";

		static string ContactsFile => Environment.GetEnvironmentVariable (PathVariable) is string path && File.Exists (path) ? path : null;

		public static CNAuthorizationStatus GetAuthorizationStatus (CNEntityType entityType) => ContactsFile != null ? CNAuthorizationStatus.Authorized : CNAuthorizationStatus.Restricted;

		public Task<Tuple<bool, NSError>> RequestAccessAsync (CNEntityType entityType)
		{
			bool granted = ContactsFile != null;
			return Task.FromResult (Tuple.Create (granted, granted ? null : new NSError ()));
		}

		/// <summary>Calls the block with each contact of the file, until it stops.</summary>
		public bool EnumerateContacts (CNContactFetchRequest fetchRequest, out NSError error, CNContactStoreListContactsHandler block)
		{
			error = null;
			bool stop = false;
			foreach (var contact in Contacts) {
				block (contact, ref stop);
				if (stop)
					break;
			}
			return true;
		}

		/// <summary>The contact with that identifier, or null with an error.</summary>
		public CNContact GetUnifiedContact<T> (string identifier, T [] keys, out NSError error) where T : ICNKeyDescriptor
		{
			var contact = Contacts.FirstOrDefault (c => c.Identifier == identifier);
			error = contact == null ? new NSError () : null;
			return contact;
		}

		CNContact [] _contacts;

		/// <summary>
		/// The file's contacts ({ "Contacts": [ { "GivenName", "FamilyName", "PhoneNumbers",
		/// "EmailAddresses", "PostalAddresses" } ] }), each identified by its place in the file; read
		/// once for this store.
		/// </summary>
		CNContact [] Contacts => _contacts ??= Read ();

		static CNContact [] Read ()
		{
			if (ContactsFile is not string path)
				return new CNContact [0];
			using var file = JsonDocument.Parse (File.ReadAllText (path));
			return file.RootElement.GetProperty ("Contacts").EnumerateArray ().Select ((c, i) => new CNContact (i.ToString (), Text (c, "GivenName"), Text (c, "FamilyName"),
				Labeled (c, "PhoneNumbers", v => new CNPhoneNumber (Text (v, "Value"))),
				Labeled (c, "EmailAddresses", v => new NSString (Text (v, "Value"))),
				Labeled (c, "PostalAddresses", v => new CNPostalAddress {
					Street = Text (v, "Street"), City = Text (v, "City"), State = Text (v, "State"), PostalCode = Text (v, "PostalCode"), Country = Text (v, "Country")
				}))).ToArray ();
		}

		static string Text (JsonElement element, string name) => element.TryGetProperty (name, out var value) ? value.GetString () : null;

		static CNLabeledValue<T> [] Labeled<T> (JsonElement contact, string name, Func<JsonElement, T> value) where T : NSObject
		{
			return contact.TryGetProperty (name, out var list)
				? list.EnumerateArray ().Select (v => new CNLabeledValue<T> (Label (Text (v, "Label")), value (v))).ToArray ()
				: new CNLabeledValue<T> [0];
		}

		/// <summary>Home, work, mobile and pager are the store's own labels; any other word is a custom label, kept as written.</summary>
		static string Label (string word)
		{
			switch (word?.ToLowerInvariant ()) {
			case "home": return CNLabelKey.Home;
			case "work": return CNLabelKey.Work;
			case "mobile": return CNLabelPhoneNumberKey.Mobile;
			case "pager": return CNLabelPhoneNumberKey.Pager;
			default: return word;
			}
		}
	}
}
