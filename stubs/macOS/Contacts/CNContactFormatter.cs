// Stand-in for the Apple platform's contact formatters (see stubs/README.md). The store stand-in
// holds no contacts, so nothing reaches them to format.
using Foundation;

namespace Contacts
{
	public enum CNContactFormatterStyle : long
	{
		FullName = 0,
	}

	public enum CNPostalAddressFormatterStyle : long
	{
		None = 0,
	}

	public class CNContactFormatter : NSObject
	{
		public static ICNKeyDescriptor GetDescriptorForRequiredKeys (CNContactFormatterStyle style) => new NSString ("fullName");

		public static string GetStringFrom (CNContact contact, CNContactFormatterStyle style) => null;
	}

	public class CNPostalAddressFormatter : NSObject
	{
		public static string GetStringFrom (CNPostalAddress address, CNPostalAddressFormatterStyle style) => null;
	}
}
