// Stand-in for the Apple platform's text views and text field delegates (see stubs/README.md):
// a text view keeps its text storage and selection; an edit made through the user path (the
// field's DidBeginEditing, DidChange, DidEndEditing) tells its events and delegate, as AppKit does.
using System;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
	public interface INSTextFieldDelegate
	{
	}

	public class NSTextFieldDelegate : NSObject, INSTextFieldDelegate
	{
		[Export ("controlTextDidBeginEditing:")]
		public virtual void EditingBegan (NSNotification notification) { }

		[Export ("controlTextDidChange:")]
		public virtual void Changed (NSNotification notification) { }

		[Export ("controlTextDidEndEditing:")]
		public virtual void EditingEnded (NSNotification notification) { }

		public virtual bool DoCommandBySelector (NSControl control, NSTextView textView, Selector commandSelector) => false;
	}

	public class NSText : NSView
	{
		public NSText () { }

		public NSText (NativeHandle handle) : base (handle) { }

		public NSText (NSCoder coder) : base (coder) { }

		public NSText (CGRect frameRect) : base (frameRect) { }

		public virtual string Value {
			get => TextStorage.Value;
			set => TextStorage.SetString (new NSAttributedString (value));
		}

		public NSTextStorage TextStorage { get; } = new NSTextStorage ();

		public virtual NSRange SelectedRange { get; set; }

		public event EventHandler TextDidChange;

		protected void OnTextDidChange () => TextDidChange?.Invoke (this, EventArgs.Empty);

		public bool Editable { get; set; } = true;

		public bool Selectable { get; set; } = true;

		public bool RichText { get; set; } = true;

		public NSColor BackgroundColor { get; set; }

		public bool DrawsBackground { get; set; } = true;

		public NSFont Font { get; set; }

		public NSColor TextColor { get; set; }

		public NSTextAlignment Alignment { get; set; }

		/// <summary>
		/// Does nothing in this stub, whereas AppKit's scaleUnitSquareToSize: rescales the view's
		/// bounds coordinates.
		/// </summary>
		public void ScaleUnitSquareToSize (CGSize newUnitSize) { }
	}

	public class NSTextView : NSText
	{
		public NSTextView () { }

		public NSTextView (NativeHandle handle) : base (handle) { }

		public NSTextView (NSCoder coder) : base (coder) { }

		public NSTextView (CGRect frameRect) : base (frameRect) { }

		public NSTextContainer TextContainer { get; set; } = new NSTextContainer ();

		public NSLayoutManager LayoutManager { get; } = new NSLayoutManager ();

		public CGSize TextContainerInset { get; set; }

		public bool AllowsUndo { get; set; }

		public NSDictionary TypingAttributes { get; set; }

		public event EventHandler DidChangeSelection;

		NSRange _selectedRange;

		/// <summary>A changed selection raises DidChangeSelection, as AppKit posts its notification.</summary>
		public override NSRange SelectedRange {
			get => _selectedRange;
			set {
				var changed = value.Location != _selectedRange.Location || value.Length != _selectedRange.Length;
				_selectedRange = value;
				if (changed)
					DidChangeSelection?.Invoke (this, EventArgs.Empty);
			}
		}

		public void SetSelectedRange (NSRange charRange) => SelectedRange = charRange;

		/// <summary>Replaces the selection with the text, as typing does, and moves the caret after it.</summary>
		public void InsertText (NSObject insertString)
		{
			var text = insertString.ToString ();
			var range = SelectedRange;
			if (!ShouldChangeText (range, text))
				return;
			var storage = TextStorage;
			// The text is rebuilt from plain substrings, so the storage's attributes are dropped
			// and no typing attributes are applied; AppKit keeps both.
			var before = new NSMutableAttributedString (storage.Value.Substring (0, (int) range.Location));
			before.Append (new NSAttributedString (text));
			before.Append (new NSAttributedString (storage.Value.Substring ((int) (range.Location + range.Length))));
			storage.SetString (before);
			SelectedRange = new NSRange (range.Location + text.Length, 0);
			DidChangeText ();
		}

		/// <summary>Sends the command's action to the text view, as a key binding does.</summary>
		public void PerformSelector (Selector selector)
		{
			NSApplication.SharedApplication.SendAction (selector, this, this);
		}

		/// <summary>
		/// Only Editable decides in this stub, whereas AppKit also asks the delegate's
		/// textView:shouldChangeTextInRange:replacementString:.
		/// </summary>
		public virtual bool ShouldChangeText (NSRange affectedCharRange, string replacementString) => Editable;

		/// <summary>Raises TextDidChange, as AppKit posts its notification.</summary>
		public virtual void DidChangeText () => OnTextDidChange ();

		public virtual string [] AcceptableDragTypes () => new string [0];

		public virtual NSDragOperation DraggingEntered (INSDraggingInfo sender) => NSDragOperation.None;

		public virtual void DraggingEnded (INSDraggingInfo sender) { }
	}

	public class NSTextStorage : NSMutableAttributedString
	{
		/// <summary>
		/// Empty in this stub: the text keeps its attributes, whereas AppKit sets the paragraph
		/// alignment of that range.
		/// </summary>
		public void SetAlignment (NSTextAlignment alignment, NSRange range) { }
	}

	public class NSTextContainer : NSObject
	{
		public bool WidthTracksTextView { get; set; } = true;

		public bool HeightTracksTextView { get; set; }

		public NSLineBreakMode LineBreakMode { get; set; }

		public nuint MaximumNumberOfLines { get; set; }

		public CGSize Size { get; set; }

		public CGSize ContainerSize {
			get => Size;
			set => Size = value;
		}
	}

	/// <summary>Nothing is laid out here: the used rect is empty.</summary>
	public class NSLayoutManager : NSObject
	{
		public void EnsureLayoutForTextContainer (NSTextContainer container) { }

		public CGRect GetUsedRect (NSTextContainer container) => CGRect.Empty;
	}

	public class NSSecureTextField : NSTextField
	{
		public NSSecureTextField () { }

		public NSSecureTextField (NativeHandle handle) : base (handle) { }

		public NSSecureTextField (NSCoder coder) : base (coder) { }

		public NSSecureTextField (CGRect frameRect) : base (frameRect) { }
	}
}
