// Stand-in for the Apple platform's attributed strings (see stubs/README.md): a string keeps its
// text and, for each character, the attributes set on it; nothing is measured or drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using AppKit;
using CoreGraphics;
using CoreText;

namespace Foundation
{
	/// <summary>
	/// This stub keeps no more than the text and its per-character attributes.
	/// </summary>
	public struct NSRange
	{
		public NSRange (nint start, nint len)
		{
			Location = start;
			Length = len;
		}

		public nint Location;
		public nint Length;
	}

	public class NSAttributedString : NSObject
	{
		/// <summary>The text, and for each character the attributes by key.</summary>
		internal string Text = string.Empty;
		internal List<Dictionary<string, object>> Attributes = new List<Dictionary<string, object>> ();

		public NSAttributedString () { }

		public NSAttributedString (string str) : this (str, new Dictionary<string, object> ()) { }

		public NSAttributedString (string str, NSStringAttributes attributes) : this (str, attributes?.Values ?? new Dictionary<string, object> ()) { }

		public NSAttributedString (string str, NSDictionary attributes) : this (str, attributes?.Values ?? new Dictionary<string, object> ()) { }

		public NSAttributedString (string str, CTStringAttributes attributes) : this (str, attributes?.Values ?? new Dictionary<string, object> ()) { }

		internal NSAttributedString (string str, Dictionary<string, object> attributes)
		{
			Text = str ?? string.Empty;
			Attributes = Text.Select (c => new Dictionary<string, object> (attributes)).ToList ();
		}

		public string Value => Text;

		public nint Length => Text.Length;

		/// <summary>The attachment character, with the attachment as its attribute.</summary>
		public static NSAttributedString FromAttachment (NSTextAttachment attachment)
		{
			return new NSAttributedString ("\uFFFC", new Dictionary<string, object> { [NSStringAttributeKey.Attachment.ToString ()] = attachment });
		}

		/// <summary>The attributes at <paramref name="location"/>, and the range around it where they are the same.</summary>
		public NSStringAttributes GetAppKitAttributes (nint location, out NSRange effectiveRange)
		{
			int at = (int) location, start = at, end = at + 1;
			var here = Attributes [at];
			while (start > 0 && Same (Attributes [start - 1], here))
				start--;
			while (end < Attributes.Count && Same (Attributes [end], here))
				end++;
			effectiveRange = new NSRange (start, end - start);
			return new NSStringAttributes (new Dictionary<string, object> (here));
		}

		static bool Same (Dictionary<string, object> a, Dictionary<string, object> b)
		{
			return a.Count == b.Count && a.All (e => b.TryGetValue (e.Key, out var v) && Equals (v, e.Value));
		}

		/// <summary>No text is measured here: the bounds are empty.</summary>
		public CGRect BoundingRectWithSize (CGSize size, NSStringDrawingOptions options) => CGRect.Empty;

		/// <summary>
		/// This is always empty here, while the platform gives the size the text takes when drawn.
		/// </summary>
		public CGSize Size => CGSize.Empty;

		/// <summary>Nothing draws here.</summary>
		public void DrawInRect (CGRect rect) { }

		/// <summary>
		/// This draws nothing, unlike the platform, which draws the text at the point.
		/// </summary>
		public void DrawAtPoint (CGPoint point) { }

		public override string ToString () => Text;
	}

	public class NSMutableAttributedString : NSAttributedString
	{
		public NSMutableAttributedString () { }

		public NSMutableAttributedString (string str) : base (str) { }

		public NSMutableAttributedString (string str, NSStringAttributes attributes) : base (str, attributes) { }

		public NSMutableAttributedString (NSAttributedString other)
		{
			SetString (other);
		}

		/// <summary>
		/// This gives a new string holding a copy of the text, so changes made through it never
		/// reach this object, unlike the platform, whose mutable string edits the attributed
		/// string.
		/// </summary>
		public NSString MutableString => new NSString (Text);

		public void AddAttribute (NSString attributeName, NSObject value, NSRange range)
		{
			for (var i = range.Location; i < range.Location + range.Length; i++)
				Attributes [(int) i] [attributeName.ToString ()] = value;
		}

		public void Append (NSAttributedString attrString)
		{
			Text += attrString.Value;
			Attributes.AddRange (Copy (attrString));
		}

		public void SetString (NSAttributedString attrString)
		{
			Text = attrString.Value;
			Attributes = Copy (attrString);
		}

		static List<Dictionary<string, object>> Copy (NSAttributedString other)
		{
			return other.Attributes.Select (a => new Dictionary<string, object> (a)).ToList ();
		}

		public bool ContainsAttachmentsInRange (NSRange range)
		{
			var key = NSStringAttributeKey.Attachment.ToString ();
			return Enumerable.Range ((int) range.Location, (int) range.Length).Any (i => Attributes [i].ContainsKey (key));
		}

		public void BeginEditing () { }

		public void EndEditing () { }
	}

	public enum NSUnderlineStyle : long
	{
		None = 0,
		Single = 1,
		Thick = 2,
		Double = 9,
	}
}
