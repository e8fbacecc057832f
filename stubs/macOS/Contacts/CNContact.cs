// Stand-in for the Apple platform's contact records and their keys (see stubs/README.md): the
// store stand-in holds none, so a record is never filled.
using Foundation;

namespace Contacts
{
	public interface ICNKeyDescriptor
	{
	}

	public class CNContact : NSObject
	{
		public string Identifier { get; }

		public CNLabeledValue<CNPhoneNumber> [] PhoneNumbers { get; } = new CNLabeledValue<CNPhoneNumber> [0];

		public CNLabeledValue<NSString> [] EmailAddresses { get; } = new CNLabeledValue<NSString> [0];

		public CNLabeledValue<CNPostalAddress> [] PostalAddresses { get; } = new CNLabeledValue<CNPostalAddress> [0];
	}

	public class CNLabeledValue<T> : NSObject where T : NSObject
	{
		public string Label { get; }

		public T Value { get; }
	}

	public class CNPhoneNumber : NSObject
	{
		public string StringValue { get; }
	}

	public class CNPostalAddress : NSObject
	{
	}

	public static class CNContactKey
	{
		public static NSString PhoneNumbers { get; } = new NSString ("phoneNumbers");
		public static NSString EmailAddresses { get; } = new NSString ("emailAddresses");
		public static NSString PostalAddresses { get; } = new NSString ("postalAddresses");
	}

	public static class CNLabelKey
	{
		public static string Home => "_$!<Home>!$_";
		public static string Work => "_$!<Work>!$_";
	}

	public static class CNLabelPhoneNumberKey
	{
		public static string Mobile => "_$!<Mobile>!$_";
		public static string Pager => "_$!<Pager>!$_";
	}
}
