// Stand-in for the Apple platform's controls (see stubs/README.md): they keep what is set, and
// the member that performs a control's action raises its Activated event and sends its action.
using System;
using System.Globalization;
using System.Linq;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
	public class NSControl : NSView
	{
		public NSControl () { }

		public NSControl (NativeHandle handle) : base (handle) { }

		public NSControl (NSCoder coder) : base (coder) { }

		public NSControl (CGRect frameRect) : base (frameRect) { }

		public event EventHandler Activated;

		public virtual bool Enabled { get; set; } = true;

		string _value = string.Empty;

		/// <summary>The control's value as text; its number is the same value read as one, as in AppKit.</summary>
		public virtual string StringValue {
			get => _value;
			set => _value = value ?? string.Empty;
		}

		/// <summary>The value read as a number (0 when the text is none); setting it sets the text.</summary>
		public virtual double DoubleValue {
			get => double.TryParse (StringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var number) ? number : 0;
			set => _value = value.ToString (CultureInfo.InvariantCulture);
		}

		public NSObject Target { get; set; }

		public Selector Action { get; set; }

		/// <summary>Raises Activated and sends the action to its target, as a click does.</summary>
		public virtual void PerformClick (NSObject sender)
		{
			if (!Enabled)
				return;
			OnActivated ();
		}

		public int IntValue {
			get => (int) DoubleValue;
			set => DoubleValue = value;
		}

		public float FloatValue {
			get => (float) DoubleValue;
			set => DoubleValue = value;
		}

		NSAttributedString _attributedStringValue;

		/// <summary>Setting it sets the string value to its text.</summary>
		public NSAttributedString AttributedStringValue {
			get => _attributedStringValue != null && _attributedStringValue.Value == StringValue ? _attributedStringValue : new NSAttributedString (StringValue);
			set {
				_attributedStringValue = value;
				StringValue = value?.Value ?? string.Empty;
			}
		}

		public virtual NSFont Font { get; set; }

		public NSTextAlignment Alignment { get; set; }

		public NSLineBreakMode LineBreakMode { get; set; }

		public NSFormatter Formatter { get; set; }

		public virtual bool Highlighted { get; set; }

		public NSControlSize ControlSize { get; set; }

		public nint Tag { get; set; }

		/// <summary>No content is measured here: the control keeps its frame.</summary>
		public void SizeToFit () { }

		public NSEventType ActionMask { get; private set; } = NSEventType.LeftMouseUp;

		/// <summary>Which mouse events send the action; the old mask is returned.</summary>
		public nint SendActionOn (NSEventType mask)
		{
			var old = ActionMask;
			ActionMask = mask;
			return (nint) (long) old;
		}

		/// <summary>The field editor of the window while this control is being edited, else null.</summary>
		public NSText CurrentEditor => Window is NSWindow window && window.EditedField == this && window.FirstResponder == window.FieldEditor ? window.FieldEditor : null;

		public virtual bool AccessibilityPerformPress () => false;

		public virtual bool AccessibilityPerformIncrement () => false;

		public virtual bool AccessibilityPerformDecrement () => false;

		protected void OnActivated ()
		{
			Activated?.Invoke (this, EventArgs.Empty);
			if (Action != null)
				NSApplication.SharedApplication.SendAction (Action, Target, this);
		}
	}

	public class NSButton : NSControl
	{
		NSButtonType _type = NSButtonType.MomentaryPushIn;

		public NSButton () { }

		public NSButton (NativeHandle handle) : base (handle) { }

		public NSButton (NSCoder coder) : base (coder) { }

		public NSButton (CGRect frameRect) : base (frameRect) { }

		string _title = string.Empty;

		public virtual string Title { get => _title; set => _title = value; }

		public NSCellStateValue State { get; set; }

		public NSButtonCell Cell { get; set; } = new NSButtonCell ();

		public NSImage Image { get; set; }

		public NSImage AlternateImage { get; set; }

		public NSCellImagePosition ImagePosition { get; set; }

		public bool Bordered { get; set; } = true;

		public bool Transparent { get; set; }

		public NSBezelStyle BezelStyle { get; set; }

		public NSColor ContentTintColor { get; set; }

		NSAttributedString _attributedTitle;

		/// <summary>Setting it sets the button's title to its text (not through an overriding Title, as the cell keeps both).</summary>
		public NSAttributedString AttributedTitle {
			get => _attributedTitle != null && _attributedTitle.Value == _title ? _attributedTitle : new NSAttributedString (_title);
			set {
				_attributedTitle = value;
				_title = value?.Value ?? string.Empty;
			}
		}

		public void Highlight (bool flag) => Highlighted = flag;

		/// <summary>As in AppKit, check boxes and radio buttons show their state by their content and do not dim.</summary>
		public void SetButtonType (NSButtonType aType)
		{
			_type = aType;
			bool stateByContents = aType == NSButtonType.Switch || aType == NSButtonType.Radio;
			Cell.ShowsStateBy = stateByContents ? NSCellStyleMask.ContentsCell : aType == NSButtonType.PushOnPushOff ? NSCellStyleMask.ChangeBackgroundCell : 0;
			Cell.ImageDimsWhenDisabled = !stateByContents;
		}

		/// <summary>
		/// A click first moves a check box or toggle to its next state, and turns a radio button on
		/// and, as AppKit groups them, the radio buttons beside it with the same action off.
		/// </summary>
		public override void PerformClick (NSObject sender)
		{
			if (Enabled && _type == NSButtonType.Radio) {
				foreach (var other in Superview?.Subviews.OfType<NSButton> () ?? Enumerable.Empty<NSButton> ())
					if (other != this && other._type == NSButtonType.Radio && other.Action?.Name == Action?.Name)
						other.State = NSCellStateValue.Off;
				State = NSCellStateValue.On;
			} else if (Enabled && _type != NSButtonType.MomentaryPushIn)
				State = State == NSCellStateValue.On ? NSCellStateValue.Off : NSCellStateValue.On;
			base.PerformClick (sender);
		}
	}

	public class NSTextField : NSControl
	{
		public NSTextField () { }

		public NSControlCommand DoCommandBySelector { get; set; }

		/// <summary>No text is measured here: a field fits in the size it is given.</summary>
		public CGSize SizeThatFits (CGSize size) => size;

		public NSTextField (NativeHandle handle) : base (handle) { }

		public NSTextField (NSCoder coder) : base (coder) { }

		public NSTextField (CGRect frameRect) : base (frameRect) { }

		public void SelectText (NSObject sender)
		{
			Window?.MakeFirstResponder (this);
		}

		NSTextFieldCell _cell;

		public NSTextFieldCell Cell {
			get => _cell ??= new NSTextFieldCell ();
			set => _cell = value;
		}

		public INSTextFieldDelegate Delegate { get; set; }

		public event EventHandler Changed;
		public event EventHandler EditingBegan;
		public event EventHandler EditingEnded;

		public NSColor TextColor { get; set; }

		public NSColor BackgroundColor { get; set; }

		public bool DrawsBackground { get; set; }

		public bool Editable { get; set; } = true;

		public bool Selectable { get; set; } = true;

		public bool Bordered { get; set; } = true;

		public bool Bezeled { get; set; } = true;

		public NSTextFieldBezelStyle BezelStyle { get; set; }

		public string PlaceholderString { get; set; }

		public bool UsesSingleLineMode { get; set; }

		public bool AllowsEditingTextAttributes { get; set; }

		public nint MaximumNumberOfLines { get; set; }

		public nfloat PreferredMaxLayoutWidth { get; set; }

		public static NSTextField CreateLabel (string stringValue)
		{
			return new NSTextField { StringValue = stringValue ?? string.Empty, Editable = false, Selectable = false, Bordered = false, Bezeled = false };
		}

		/// <summary>The field editor began an edit: raises EditingBegan and tells the delegate.</summary>
		public virtual void DidBeginEditing (NSNotification notification)
		{
			EditingBegan?.Invoke (this, EventArgs.Empty);
			TellDelegate ("controlTextDidBeginEditing:", notification);
		}

		/// <summary>The user changed the text: raises Changed and tells the delegate.</summary>
		public virtual void DidChange (NSNotification notification)
		{
			Changed?.Invoke (this, EventArgs.Empty);
			TellDelegate ("controlTextDidChange:", notification);
		}

		/// <summary>The edit ended: raises EditingEnded and tells the delegate.</summary>
		public virtual void DidEndEditing (NSNotification notification)
		{
			EditingEnded?.Invoke (this, EventArgs.Empty);
			TellDelegate ("controlTextDidEndEditing:", notification);
		}

		void TellDelegate (string selector, NSNotification notification)
		{
			if (Delegate is NSObject target)
				NSApplication.SharedApplication.SendAction (new Selector (selector), target, notification ?? new NSNotification (selector, this));
		}

	}

	public delegate bool NSControlCommand (NSControl control, NSTextView fieldEditor, Selector commandSelector);

	public enum NSBezelStyle : ulong
	{
		Rounded = 1,
		RegularSquare = 2,
		ShadowlessSquare = 6,
		Circular = 7,
		TexturedSquare = 8,
		RoundRect = 12,
		Recessed = 13,
		Inline = 15,
	}

	public enum NSProgressIndicatorStyle : ulong
	{
		Bar = 0,
		Spinning = 1,
	}

	public enum NSTextFieldBezelStyle : ulong
	{
		Square = 0,
		Rounded = 1,
	}

	public enum NSControlSize : ulong
	{
		Regular = 0,
		Small = 1,
		Mini = 2,
	}

	public class NSProgressIndicator : NSView
	{
		public NSProgressIndicator () { }

		public NSProgressIndicator (NativeHandle handle) : base (handle) { }

		public NSProgressIndicator (NSCoder coder) : base (coder) { }

		public NSProgressIndicator (CGRect frameRect) : base (frameRect) { }

		public NSProgressIndicatorStyle Style { get; set; }

		public bool Indeterminate { get; set; } = true;

		public bool Bezeled { get; set; } = true;

		public bool UsesThreadedAnimation { get; set; }

		/// <summary>Nothing moves here.</summary>
		public void StartAnimation (NSObject sender) { }

		public void StopAnimation (NSObject sender) { }

		public double MinValue { get; set; }
		public double MaxValue { get; set; } = 100;
		public double DoubleValue { get; set; }
	}

	public class NSColor : NSObject
	{
		NSColor (nfloat red, nfloat green, nfloat blue, nfloat alpha)
		{
			CGColor = new CGColor (red, green, blue, alpha);
		}

		public CGColor CGColor { get; }

		public static NSColor FromCalibratedRgb (nfloat red, nfloat green, nfloat blue) => new NSColor (red, green, blue, 1);

		public static NSColor FromCalibratedRgba (nfloat red, nfloat green, nfloat blue, nfloat alpha) => new NSColor (red, green, blue, alpha);

		public static NSColor SystemRed => new NSColor (1, (nfloat) 0.231f, (nfloat) 0.188f, 1);

		/// <summary>Named colours come from the app's asset catalog, which is not shipped: none is found.</summary>
		public static NSColor FromName (string name, NSBundle bundle) => null;

		public static NSColor Black => new NSColor (0, 0, 0, 1);
		public static NSColor White => new NSColor (1, 1, 1, 1);
		public static NSColor Clear => new NSColor (0, 0, 0, 0);
		public static NSColor LightGray => new NSColor ((nfloat) (2 / 3f), (nfloat) (2 / 3f), (nfloat) (2 / 3f), 1);
		public static NSColor Red => new NSColor (1, 0, 0, 1);
		public static NSColor Blue => new NSColor (0, 0, 1, 1);
		public static NSColor SystemGreen => new NSColor ((nfloat) 0.204f, (nfloat) 0.78f, (nfloat) 0.349f, 1);

		public static NSColor FromRgb (int red, int green, int blue) => new NSColor (red / (nfloat) 255, green / (nfloat) 255, blue / (nfloat) 255, 1);

		public static NSColor FromCGColor (CGColor cgColor) => new NSColor (cgColor.Components [0], cgColor.Components [1], cgColor.Components [2], cgColor.Components [3]);

		public static NSColor FromRgb (nfloat red, nfloat green, nfloat blue) => new NSColor (red, green, blue, 1);

		public static NSColor FromDeviceCymk (nfloat cyan, nfloat magenta, nfloat yellow, nfloat black) => FromDeviceCymk (cyan, magenta, yellow, black, 1);

		public static NSColor FromDeviceCymk (nfloat cyan, nfloat magenta, nfloat yellow, nfloat black, nfloat alpha)
		{
			return new NSColor ((1 - cyan) * (1 - black), (1 - magenta) * (1 - black), (1 - yellow) * (1 - black), alpha);
		}

		/// <summary>A pattern of the image: its colour here is clear, as nothing draws.</summary>
		public static NSColor FromPatternImage (NSImage image) => new NSColor (0, 0, 0, 0) { PatternImage = image };

		public NSImage PatternImage { get; private set; }

		public bool IsEqual (NSObject anObject) => anObject is NSColor other && other.PatternImage == PatternImage && other.CGColor.Components.AsSpan ().SequenceEqual (CGColor.Components);

		public void Set () { }
		public void SetFill () { }
		public void SetStroke () { }
	}
}
