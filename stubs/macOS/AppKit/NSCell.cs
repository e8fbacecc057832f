// Stand-in for the Apple platform's cells and button kinds (see stubs/README.md): they keep what
// is set; nothing draws.
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
	public class NSButtonCell : NSCell
	{
		public NSButtonCell () { }

		public NSButtonCell (NativeHandle handle) : base (handle) { }

		public NSButtonCell (NSCoder coder) : base (coder) { }

		public event System.EventHandler Activated;

		public NSCellStateValue State { get; set; }

		public NSColor BackgroundColor { get; set; }

		public NSBezelStyle BezelStyle { get; set; }

		/// <summary>
		/// The type is ignored here, unlike AppKit, where it sets how the cell highlights and shows
		/// its state.
		/// </summary>
		public void SetButtonType (NSButtonType aType) { }

		/// <summary>Nothing draws here: the title takes the frame it is given.</summary>
		public CGRect DrawTitle (NSAttributedString title, CGRect frame, NSView controlView) => frame;

		/// <summary>Raises Activated, as a click on the cell does.</summary>
		public void PerformClick (NSObject sender) => Activated?.Invoke (this, System.EventArgs.Empty);

		public bool ImageDimsWhenDisabled { get; set; } = true;

		public NSCellStyleMask ShowsStateBy { get; set; }
	}

	public enum NSCellStateValue : long
	{
		Mixed = -1,
		Off = 0,
		On = 1,
	}

	[System.Flags]
	public enum NSCellStyleMask : ulong
	{
		ContentsCell = 1,
		ChangeBackgroundCell = 8,
	}

	public enum NSButtonType : ulong
	{
		MomentaryPushIn = 7,
		PushOnPushOff = 1,
		Switch = 3,
		Radio = 4,
	}

	public class NSCell : NSObject
	{
		public NSCell () { }

		public NSCell (NativeHandle handle) : base (handle) { }

		public NSCell (NSCoder coder) { }

		public NSCell (string aString)
		{
			StringValue = aString;
		}

		public NSCell (NSImage image)
		{
			Image = image;
		}

		public virtual string Title {
			get => StringValue;
			set => StringValue = value;
		}

		public virtual string StringValue { get; set; } = string.Empty;

		/// <summary>
		/// Only the text is kept: attributes set here are lost and a plain string comes back,
		/// unlike AppKit, which keeps them.
		/// </summary>
		public NSAttributedString AttributedStringValue {
			get => new NSAttributedString (StringValue);
			set => StringValue = value?.Value ?? string.Empty;
		}

		public virtual NSFont Font { get; set; }

		public NSImage Image { get; set; }

		public NSTextAlignment Alignment { get; set; }

		public NSFormatter Formatter { get; set; }

		public bool Bordered { get; set; }

		public bool Editable { get; set; }

		public bool Scrollable { get; set; }

		public bool Wraps { get; set; }

		public bool TruncatesLastVisibleLine { get; set; }

		public NSLineBreakMode LineBreakMode { get; set; }

		public virtual CGRect TitleRectForBounds (CGRect theRect) => theRect;

		/// <summary>
		/// The bounds come back unchanged, while AppKit insets them for the cell's border or bezel.
		/// </summary>
		public CGRect DrawingRectForBounds (CGRect theRect) => theRect;

		/// <summary>With no text measured here, a cell needs no more than the bounds it is given.</summary>
		public CGSize CellSizeForBounds (CGRect bounds) => bounds.Size;

		public virtual void DrawWithFrame (CGRect cellFrame, NSView inView) { }

		public virtual void DrawInteriorWithFrame (CGRect cellFrame, NSView inView) { }

		/// <summary>
		/// No editing starts here, unlike AppKit, which places the field editor over the cell.
		/// </summary>
		public virtual void EditWithFrame (CGRect aRect, NSView inView, NSText editor, NSObject delegateObject, NSEvent theEvent) { }

		public virtual void SelectWithFrame (CGRect aRect, NSView inView, NSText editor, NSObject delegateObject, nint selStart, nint selLength) { }
	}

	public class NSTextFieldCell : NSCell
	{
		public NSTextFieldCell () { }

		public NSTextFieldCell (NativeHandle handle) : base (handle) { }

		public NSTextFieldCell (NSCoder coder) : base (coder) { }

		public NSTextFieldCell (string aString) : base (aString) { }

		public NSColor BackgroundColor { get; set; }

		public NSColor TextColor { get; set; }

		public bool DrawsBackground { get; set; }

		public string PlaceholderString { get; set; }
	}

	public class NSSecureTextFieldCell : NSTextFieldCell
	{
		public NSSecureTextFieldCell () { }

		public NSSecureTextFieldCell (NativeHandle handle) : base (handle) { }

		public NSSecureTextFieldCell (NSCoder coder) : base (coder) { }
	}

	public class NSTableHeaderCell : NSTextFieldCell
	{
		public NSTableHeaderCell () { }

		public NSTableHeaderCell (NativeHandle handle) : base (handle) { }

		public NSTableHeaderCell (NSCoder coder) : base (coder) { }

		public NSTableHeaderCell (string aString) : base (aString) { }
	}
}
