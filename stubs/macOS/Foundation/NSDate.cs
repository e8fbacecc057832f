// Stand-in for the Apple platform's dates and locales (see stubs/README.md): plain values.
using System.Globalization;

namespace Foundation
{
	public class NSDate : NSObject
	{
		NSDate (double secs)
		{
			SecondsSinceReferenceDate = secs;
		}

		/// <summary>Seconds since 2001-01-01 00:00 UTC.</summary>
		public double SecondsSinceReferenceDate { get; }

		public static NSDate FromTimeIntervalSinceReferenceDate (double secs) => new NSDate (secs);

		public override bool Equals (object obj) => obj is NSDate other && other.SecondsSinceReferenceDate == SecondsSinceReferenceDate;

		public override int GetHashCode () => SecondsSinceReferenceDate.GetHashCode ();
	}

	public class NSLocale : NSObject
	{
		NSLocale (string identifier)
		{
			LocaleIdentifier = identifier;
		}

		public string LocaleIdentifier { get; }

		public static NSLocale FromLocaleIdentifier (string ident) => new NSLocale (ident);

		/// <summary>The process's culture, in the platform's form (en_US).</summary>
		public static NSLocale CurrentLocale => new NSLocale (CultureInfo.CurrentCulture.Name.Replace ('-', '_'));

		/// <summary>
		/// This gives only the current UI culture, while the platform gives the user's ordered list
		/// of preferred languages.
		/// </summary>
		public static string [] PreferredLanguages => new [] { CultureInfo.CurrentUICulture.Name };

		public override bool Equals (object obj) => obj is NSLocale other && other.LocaleIdentifier == LocaleIdentifier;

		public override int GetHashCode () => LocaleIdentifier.GetHashCode ();
	}
}
