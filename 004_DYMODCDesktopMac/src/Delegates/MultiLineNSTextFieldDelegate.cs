using System;
using AppKit;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.Delegates
{
    /// <summary>
    /// Text field delegate that lets Return start a new line until the field holds its maximum
    /// number of lines; at the maximum, Return ends the edit as in a one-line field.
    /// The end of an edit is reported by <see cref="TextEditingEnded"/>.
    /// </summary>
    public class MultiLineNSTextFieldDelegate : NSTextFieldDelegate
    {
        private const string InsertNewlineSelector = "insertNewline:";

        private readonly int _maxLines;

        /// <summary>
        /// Raised when the user finishes editing the field.
        /// </summary>
        public event EventHandler TextEditingEnded;

        /// <param name="maxLines">The most lines the field may hold.</param>
        public MultiLineNSTextFieldDelegate(int maxLines)
        {
            _maxLines = maxLines;
        }

        public override void EditingEnded(NSNotification notification)
        {
            TextEditingEnded?.Invoke(this, EventArgs.Empty);
        }

        public override bool DoCommandBySelector(NSControl control, NSTextView textView, Selector commandSelector)
        {
            if (commandSelector.Name != InsertNewlineSelector)
            {
                return false;
            }

            int lines = textView.Value.Split('\n').Length;
            if (lines >= _maxLines)
            {
                // Not handled: the field ends the edit.
                return false;
            }

            textView.InsertText(new NSString("\n"));
            return true;
        }
    }
}
