// Stand-in for the Apple platform's contact records and their keys (see stubs/README.md): a record
// is one contact of the contacts file that the store stand-in reads.
using Foundation;

namespace Contacts
{
	public interface ICNKeyDescriptor
	{
	}

	/// <summary>
	/// Every property reads back whatever keys the fetch request named. On the platform, reading a
	/// property whose key was not fetched raises an exception.
	/// </summary>
	public class CNContact : NSObject
	{
		internal CNContact (string identifier, string givenName, string familyName, CNLabeledValue<CNPhoneNumber> [] phoneNumbers, CNLabeledValue<NSString> [] emailAddresses, CNLabeledValue<CNPostalAddress> [] postalAddresses)
		{
			Identifier = identifier;
			GivenName = givenName;
			FamilyName = familyName;
			PhoneNumbers = phoneNumbers;
			EmailAddresses = emailAddresses;
			PostalAddresses = postalAddresses;
		}

		public string Identifier { get; }

		public string GivenName { get; }

		public string FamilyName { get; }

		public CNLabeledValue<CNPhoneNumber> [] PhoneNumbers { get; }

		public CNLabeledValue<NSString> [] EmailAddresses { get; }

		public CNLabeledValue<CNPostalAddress> [] PostalAddresses { get; }
	}

	public class CNLabeledValue<T> : NSObject where T : NSObject
	{
		public CNLabeledValue (string label, T value)
		{
			Label = label;
			Value = value;
		}

		public string Label { get; }

		public T Value { get; }
	}

	public class CNPhoneNumber : NSObject
	{
		public CNPhoneNumber (string stringValue)
		{
			StringValue = stringValue;
		}

		public string StringValue { get; }
	}

	public class CNPostalAddress : NSObject
	{
		public string Street { get; init; }

		public string City { get; init; }

		public string State { get; init; }

		public string PostalCode { get; init; }

		public string Country { get; init; }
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
