/*
 * Reads the macOS address book through the Contacts framework. GetAccessToken checks the contacts
 * permission and asks for it if it is still undecided, returning "OK" when access is allowed and
 * an empty string otherwise. GetContacts walks every contact in the store and re-reads each one by
 * identifier through ImportContact, which makes four separate fetches for name, phones, e-mails
 * and postal addresses. Only contacts in which HasValuableInfo finds something are kept. Phone and
 * address labels are mapped to the application's own type enums, and anything not recognised
 * becomes Other.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Contacts;
using DYMO.Application.Interfaces;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.LabelAPI;
using Foundation;

namespace DYMO.Application.Mac.Helpers.Apple
{
	[DYMOExport(typeof(IContactsHelper))]
	public class AppleHelper : IContactsHelper
	{
		public EContactProvider ContactProvider => EContactProvider.Apple;

		public string ContactProviderIconURL => string.Empty;

		public async Task<string> GetAccessToken(CancellationToken cancellationToken)
        {
			var status = CNContactStore.GetAuthorizationStatus(CNEntityType.Contacts);
			switch (status)
			{
				// First request: the system prompts the user, and the awaited grant decides the
				// result. The temporary store is disposed when this block ends.
				case CNAuthorizationStatus.NotDetermined:
					{
						using var contactStore = new CNContactStore();
						var (isGranted, error) = await contactStore.RequestAccessAsync(CNEntityType.Contacts);
						return isGranted ? "OK" : string.Empty;
					}
				case CNAuthorizationStatus.Restricted:
					return string.Empty;
				case CNAuthorizationStatus.Denied:
					return string.Empty;
				case CNAuthorizationStatus.Authorized:
					return "OK";
				// Covers any authorization status not listed above.
				default:
					return string.Empty;
			}
		}

		public Task<EnumerableCollection<DYMOContact>> GetContacts(string accessToken)
		{
			EnumerableCollection<DYMOContact> res = new EnumerableCollection<DYMOContact>();
			NSError error = null;

			// An empty key list fetches each contact with little more than its identifier. The
			// fields themselves are loaded per contact in ImportContact.
			CNContactFetchRequest allContainersFetchRequest = new CNContactFetchRequest(new NSString[] { });
			using var contactStore = new CNContactStore();
			contactStore.EnumerateContacts(allContainersFetchRequest, out error, (CNContact c, ref bool stop) =>
			{
				var identifier = c.Identifier;
				// Only the identifier is needed from the enumerated contact, so it is disposed at
				// once, before the full re-fetch.
				c.Dispose();

				var contact = ImportContact(contactStore, identifier, out error);
				if (HasValuableInfo(contact))
					res.Add(contact);
			});
			// All enumeration runs synchronously before this line, so the returned task is already
			// complete.
			return Task.FromResult(res);
		}

		/// <summary>
		/// A unified contact only carries the keys listed in its fetch, and the Contacts framework
		/// throws if a property that was not fetched is read. For that reason each property group
		/// gets its own fetch with matching keys. The full name uses the formatter's own
		/// required-key descriptor.
		/// </summary>
		private static DYMOContact ImportContact(CNContactStore contactStore, string identifier, out NSError error)
		{
			var contact = new DYMOContact();

			using (var fNameContact = contactStore.GetUnifiedContact(identifier, new ICNKeyDescriptor[] { CNContactFormatter.GetDescriptorForRequiredKeys(CNContactFormatterStyle.FullName) }, out error))
			{
				contact.FullName = CNContactFormatter.GetStringFrom(fNameContact, CNContactFormatterStyle.FullName);
			}

			using (var phoneContact = contactStore.GetUnifiedContact(identifier, new NSString[] { CNContactKey.PhoneNumbers }, out error))
			{
				foreach (var phone in phoneContact.PhoneNumbers)
				{
					contact.AddPhone(GetPhoneType(phone.Label), phone.Value.StringValue);
				}
		}

			using (var mailContact = contactStore.GetUnifiedContact(identifier, new NSString[] { CNContactKey.EmailAddresses }, out error))
			{
				foreach (var mail in mailContact.EmailAddresses)
				{
					contact.AddEMail(GetAddressType(mail.Label), (string) mail.Value);
				}
			}

			using (var mailingContact = contactStore.GetUnifiedContact(identifier, new NSString[] { CNContactKey.PostalAddresses }, out error))
			{
				foreach (var mailingAddress in mailingContact.PostalAddresses)
				{
					// Each postal address becomes one formatted mailing-address string rather than
					// separate fields.
					contact.AddMailingAddress(GetAddressType(mailingAddress.Label), CNPostalAddressFormatter.GetStringFrom(mailingAddress.Value, CNPostalAddressFormatterStyle.MailingAddress));
				}
			}

			return contact;
		}

		/// <summary>
		/// Returns true as soon as a name, phone, e-mail or mailing address is present. GetContacts
		/// drops a contact with none of these.
		/// </summary>
		private static bool HasValuableInfo(DYMOContact contact)
		{
			if (!string.IsNullOrEmpty(contact.FullName))
				return true;

			if (contact.PhoneNumbers.Any())
				return true;

			if (contact.EMails.Any())
				return true;

			if (contact.MailingAddresses.Any())
				return true;

			return false;
		}

		/// <summary>
		/// Labels are compared by value with the Contacts label constants. A null label or any
		/// other label, such as an iPhone or main label, maps to Other.
		/// </summary>
		private static EPhoneType GetPhoneType(string label)
		{
			if (label == CNLabelKey.Home)
				return EPhoneType.Home;

			if (label == CNLabelKey.Work)
				return EPhoneType.Work;

			if (label == CNLabelPhoneNumberKey.Mobile)
				return EPhoneType.Mobile;

			if (label == CNLabelPhoneNumberKey.Pager)
				return EPhoneType.Pager;

			return EPhoneType.Other;
		}

		/// <summary>
		/// Used for both e-mails and postal addresses; only home and work are recognised.
		/// </summary>
		private static EAddressType GetAddressType(string label)
		{
			if (label == CNLabelKey.Home)
				return EAddressType.Home;

			if (label == CNLabelKey.Work)
				return EAddressType.Work;

			return EAddressType.Other;
		}
	}
}
