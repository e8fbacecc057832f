// Stand-in for the Apple platform's Foundation base classes (see stubs/README.md).
using System;
using ObjCRuntime;

namespace Foundation
{
	public class NSObject : IDisposable
	{
		public NSObject () { }

		public NSObject (NativeHandle handle)
		{
			Handle = handle;
		}

		public NativeHandle Handle { get; }

		public void InvokeOnMainThread (Action action) => MainQueue.Invoke (action);

		public void BeginInvokeOnMainThread (Action action) => MainQueue.Post (action);

		public void Dispose ()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		}

		protected virtual void Dispose (bool disposing) { }

		/// <summary>Called once an object's outlets are filled, as after its nib or storyboard scene loads.</summary>
		public virtual void AwakeFromNib () { }

		public virtual string Description => ToString ();

		System.Collections.Generic.Dictionary<string, NSObject> _values;

		/// <summary>Keeps the value under the key, as key-value coding of a property the stand-in does not model.</summary>
		public virtual void SetValueForKey (NSObject value, NSString key) => (_values ??= new System.Collections.Generic.Dictionary<string, NSObject> ()) [key.ToString ()] = value;

		public virtual NSObject ValueForKey (NSString key) => _values != null && _values.TryGetValue (key.ToString (), out var value) ? value : null;

		/// <summary>The object as a Foundation object: strings become strings, numbers and booleans numbers.</summary>
		public static NSObject FromObject (object obj)
		{
			switch (obj) {
			case null:
				return null;
			case NSObject nsObject:
				return nsObject;
			case string str:
				return new NSString (str);
			case bool b:
				return NSNumber.FromInt32 (b ? 1 : 0);
			case IConvertible number:
				return NSNumber.FromDouble (number.ToDouble (System.Globalization.CultureInfo.InvariantCulture));
			default:
				throw new ArgumentException ($"No Foundation object for {obj.GetType ()}");
			}
		}
	}

	public interface INSSecureCoding
	{
	}

	public class NSNotification : NSObject
	{
		public NSNotification (string name, NSObject obj = null)
		{
			Name = name;
			Object = obj;
		}

		public string Name { get; }
		public NSObject Object { get; }
	}

	public struct NSOperatingSystemVersion
	{
		public NSOperatingSystemVersion (nint major, nint minor, nint patchVersion)
		{
			Major = major;
			Minor = minor;
			PatchVersion = patchVersion;
		}

		public nint Major;
		public nint Minor;
		public nint PatchVersion;
	}

	public class NSProcessInfo : NSObject
	{
		/// <summary>The system version that the stand-in reports.</summary>
		static readonly NSOperatingSystemVersion Version = new NSOperatingSystemVersion (14, 0, 0);

		public static NSProcessInfo ProcessInfo { get; } = new NSProcessInfo ();

		public NSOperatingSystemVersion OperatingSystemVersion => Version;

		public bool IsOperatingSystemAtLeastVersion (NSOperatingSystemVersion version)
		{
			if (Version.Major != version.Major)
				return Version.Major > version.Major;
			if (Version.Minor != version.Minor)
				return Version.Minor > version.Minor;
			return Version.PatchVersion >= version.PatchVersion;
		}
	}
}
