// Stand-in for the Apple platform's contact formatters (see stubs/README.md): a full name is the
// given and family name, a postal address one part per line.
using System.Linq;
using Foundation;

namespace Contacts
{
	public enum CNContactFormatterStyle : long
	{
		FullName = 0,
	}

	public enum CNPostalAddressFormatterStyle : long
	{
		MailingAddress = 0,
	}

	public class CNContactFormatter : NSObject
	{
		public static ICNKeyDescriptor GetDescriptorForRequiredKeys (CNContactFormatterStyle style) => new NSString ("fullName");

		/// <summary>The given and family name; null for a contact with neither.</summary>
		public static string GetStringFrom (CNContact contact, CNContactFormatterStyle style)
		{
			var name = Join (" ", contact.GivenName, contact.FamilyName);
			return name.Length > 0 ? name : null;
		}

		internal static string Join (string separator, params string [] parts) => string.Join (separator, parts.Where (p => !string.IsNullOrEmpty (p)));
	}

	public class CNPostalAddressFormatter : NSObject
	{
		/// <summary>The street; the city, state and postal code; the country: each on its own line, empty parts left out.</summary>
		public static string GetStringFrom (CNPostalAddress address, CNPostalAddressFormatterStyle style)
		{
			var cityLine = CNContactFormatter.Join (", ", address.City, CNContactFormatter.Join (" ", address.State, address.PostalCode));
			return CNContactFormatter.Join ("\n", address.Street, cityLine, address.Country);
		}
	}
}
