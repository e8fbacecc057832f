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
