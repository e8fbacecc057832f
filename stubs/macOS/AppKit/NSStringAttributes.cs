// Stand-in for the Apple platform's text attributes and attachments (see stubs/README.md): they
// keep what is set, under the keys AppKit uses.
using System.Collections.Generic;
using CoreText;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
	public static class NSStringAttributeKey
	{
		public static NSString Font { get; } = new NSString ("NSFont");
		public static NSString ForegroundColor { get; } = new NSString ("NSColor");
		public static NSString UnderlineStyle { get; } = new NSString ("NSUnderline");
		public static NSString ParagraphStyle { get; } = new NSString ("NSParagraphStyle");
		public static NSString Attachment { get; } = new NSString ("NSAttachment");
		public static NSString Cursor { get; } = new NSString ("NSCursor");
		public static NSString Link { get; } = new NSString ("NSLink");
	}

	public class NSStringAttributes
	{
		internal readonly Dictionary<string, object> Values;

		public NSStringAttributes () : this (new Dictionary<string, object> ()) { }

		internal NSStringAttributes (Dictionary<string, object> values)
		{
			Values = values;
		}

		T Get<T> (NSString key) where T : class => Values.TryGetValue (key.ToString (), out var value) ? value as T : null;

		void Set (NSString key, object value)
		{
			if (value == null)
				Values.Remove (key.ToString ());
			else
				Values [key.ToString ()] = value;
		}

		/// <summary>A Core Text font under the same key reads as its AppKit font, as the two are one type on the platform.</summary>
		public NSFont Font {
			get => Get<NSFont> (NSStringAttributeKey.Font) ?? Get<CTFont> (NSStringAttributeKey.Font)?.ToNSFont ();
			set => Set (NSStringAttributeKey.Font, value);
		}

		public NSColor ForegroundColor {
			get => Get<NSColor> (NSStringAttributeKey.ForegroundColor);
			set => Set (NSStringAttributeKey.ForegroundColor, value);
		}

		public int? UnderlineStyle {
			get => Values.TryGetValue (NSStringAttributeKey.UnderlineStyle.ToString (), out var value) ? (int?) System.Convert.ToInt32 (value is NSNumber n ? n.Int32Value : value) : null;
			set => Set (NSStringAttributeKey.UnderlineStyle, value);
		}

		public NSParagraphStyle ParagraphStyle {
			get => Get<NSParagraphStyle> (NSStringAttributeKey.ParagraphStyle);
			set => Set (NSStringAttributeKey.ParagraphStyle, value);
		}

		public NSTextAttachment Attachment {
			get => Get<NSTextAttachment> (NSStringAttributeKey.Attachment);
			set => Set (NSStringAttributeKey.Attachment, value);
		}
	}

	public class NSParagraphStyle : NSObject
	{
		/// <summary>
		/// A new style's alignment is Left here, whereas AppKit's default paragraph style uses
		/// natural alignment.
		/// </summary>
		public NSTextAlignment Alignment { get; set; }

		public NSLineBreakMode LineBreakMode { get; set; }
	}

	public class NSMutableParagraphStyle : NSParagraphStyle
	{
	}

	public class NSTextAttachment : NSObject
	{
		public NSTextAttachmentCell AttachmentCell { get; set; }
	}

	public class NSTextAttachmentCell : NSCell
	{
		public NSTextAttachmentCell () { }

		public NSTextAttachmentCell (NativeHandle handle) : base (handle) { }

		public NSTextAttachmentCell (NSCoder coder) : base (coder) { }

		public NSTextAttachmentCell (string aString) : base (aString) { }

		public NSTextAttachmentCell (NSImage image) : base (image) { }
	}

	public enum NSTextAlignment : ulong
	{
		Left = 0,
		Right = 1,
		Center = 2,
		Justified = 3,
		Natural = 4,
	}

	public enum NSLineBreakMode : ulong
	{
		ByWordWrapping = 0,
		CharWrapping = 1,
		Clipping = 2,
		TruncatingHead = 3,
		TruncatingTail = 4,
		TruncatingMiddle = 5,
	}

	[System.Flags]
	public enum NSStringDrawingOptions : ulong
	{
		UsesLineFragmentOrigin = 1,
		UsesFontLeading = 2,
	}
}
