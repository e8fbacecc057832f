// Stand-in for the Apple platform's data and file manager (see stubs/README.md): data keeps its
// bytes (or, for an archive or an image's data, what was archived); files are the host's files.
using System;
using System.Collections.Generic;
using System.IO;

namespace Foundation
{
	public class NSData : NSObject
	{
		internal byte [] Bytes = new byte [0];
		internal Type ArchivedType;
		internal Dictionary<string, NSObject> ArchivedValues;
		internal AppKit.NSImage Image;

		public static NSData FromFile (string path) => File.Exists (path) ? new NSData { Bytes = File.ReadAllBytes (path) } : null;

		public string GetBase64EncodedString (NSDataBase64EncodingOptions options) => Convert.ToBase64String (Bytes);
	}

	[Flags]
	public enum NSDataBase64EncodingOptions : ulong
	{
		None = 0,
	}

	public class NSFileManager : NSObject
	{
		public static NSFileManager DefaultManager { get; } = new NSFileManager ();

		/// <summary>Writes the bytes; false when the file cannot be written.</summary>
		public bool CreateFile (string path, NSData data, NSDictionary attr)
		{
			try {
				File.WriteAllBytes (path, data?.Bytes ?? new byte [0]);
				return true;
			} catch (IOException) {
				return false;
			} catch (UnauthorizedAccessException) {
				return false;
			}
		}
	}
}
