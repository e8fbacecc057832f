// Stand-in for the Apple platform's pasteboard and dragging (see stubs/README.md): the general
// pasteboard lives in this process; objects are written and read through the pasteboard methods
// their classes export, as AppKit does, and keyed archives are kept as coded values, not bytes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
	public interface INSPasteboardWriting
	{
	}

	public interface INSPasteboardReading
	{
	}

	public enum NSPasteboardReadingOptions : ulong
	{
		AsData = 0,
		AsString = 1,
		AsPropertyList = 2,
		AsKeyedArchive = 4,
	}

	public class NSPasteboardItem : NSObject
	{
		internal readonly Dictionary<string, NSObject> Values = new Dictionary<string, NSObject> ();

		public string [] Types => Values.Keys.ToArray ();
	}

	public class NSPasteboard : NSObject
	{
		/// <summary>The type an image is written under.</summary>
		const string ImageType = "public.tiff";

		readonly List<NSPasteboardItem> _items = new List<NSPasteboardItem> ();

		public static NSPasteboard GeneralPasteboard { get; } = new NSPasteboard ();

		public NSPasteboardItem [] PasteboardItems => _items.ToArray ();

		public nint ClearContents ()
		{
			_items.Clear ();
			return 0;
		}

		/// <summary>Writes each object under every type it names, as the property list it gives for that type.</summary>
		public bool WriteObjects (INSPasteboardWriting [] objects)
		{
			foreach (var obj in objects.OfType<NSObject> ()) {
				var item = new NSPasteboardItem ();
				if (obj is NSImage image)
					item.Values [ImageType] = image;
				else
					foreach (var type in (string []) Call (obj, "writableTypesForPasteboard:", this) ?? new string [0])
						item.Values [type] = (NSObject) Call (obj, "pasteboardPropertyListForType:", type);
				_items.Add (item);
			}
			return true;
		}

		public bool CanReadObjectForClasses (Class [] classArray, NSDictionary options) => ReadObjectsForClasses (classArray, options).Length > 0;

		/// <summary>The objects of the first class that reads a type on the pasteboard, made as its reading options say.</summary>
		public NSObject [] ReadObjectsForClasses (Class [] classArray, NSDictionary options)
		{
			var read = new List<NSObject> ();
			foreach (var item in _items)
				foreach (var cls in classArray) {
					var obj = Read (cls.Type, item);
					if (obj != null) {
						read.Add (obj);
						break;
					}
				}
			return read.ToArray ();
		}

		NSObject Read (Type type, NSPasteboardItem item)
		{
			if (type == typeof (NSImage))
				return item.Values.TryGetValue (ImageType, out var image) ? image : null;
			foreach (var readable in (string []) CallStatic (type, "readableTypesForPasteboard:", this) ?? new string [0]) {
				if (!item.Values.TryGetValue (readable, out var value))
					continue;
				var reading = (NSPasteboardReadingOptions) (CallStatic (type, "readingOptionsForType:pasteboard:", readable, this) ?? NSPasteboardReadingOptions.AsData);
				if (reading == NSPasteboardReadingOptions.AsKeyedArchive)
					return NSKeyedUnarchiver.UnarchiveObject ((NSData) value);
				var made = (NSObject) Activator.CreateInstance (type);
				return (NSObject) Call (made, "initWithPasteboardPropertyList:ofType:", value, readable);
			}
			return null;
		}

		static object Call (NSObject target, string selector, params object [] args) => NSApplication.ExportedMethod (target, selector)?.Invoke (target, args);

		static object CallStatic (Type type, string selector, params object [] args)
		{
			return type.GetMethods (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault (m => m.GetCustomAttribute<ExportAttribute> ()?.Selector == selector)?.Invoke (null, args);
		}
	}

	public interface INSDraggingInfo
	{
		NSObject DraggingSource { get; }
	}

	public interface INSDraggingSource
	{
	}

	public class NSDraggingItem : NSObject
	{
	}

	public class NSDraggingSession : NSObject
	{
	}

	[Flags]
	public enum NSDragOperation : ulong
	{
		None = 0,
		Copy = 1,
		Link = 2,
		Generic = 4,
		Move = 16,
	}
}
