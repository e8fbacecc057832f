// Stand-in for the Apple platform's keyed archiving (see stubs/README.md): an archive keeps the
// object's class and the values it encoded, in memory; no bytes are written.
using System;
using System.Collections.Generic;

namespace Foundation
{
	public class NSKeyedArchiver : NSCoder
	{
		/// <summary>Encodes the object through its encodeWithCoder: method.</summary>
		public static NSData GetArchivedData (NSObject root)
		{
			var archiver = new NSKeyedArchiver ();
			AppKit.NSApplication.ExportedMethod (root, "encodeWithCoder:")?.Invoke (root, new object [] { archiver });
			return new NSData { ArchivedType = root.GetType (), ArchivedValues = archiver.Values };
		}
	}

	public class NSKeyedUnarchiver : NSCoder
	{
		/// <summary>Makes the object again through its initWithCoder: constructor.</summary>
		public static NSObject UnarchiveObject (NSData data)
		{
			var unarchiver = new NSKeyedUnarchiver ();
			foreach (var value in data.ArchivedValues)
				unarchiver.Values [value.Key] = value.Value;
			return (NSObject) Activator.CreateInstance (data.ArchivedType, unarchiver);
		}
	}
}
