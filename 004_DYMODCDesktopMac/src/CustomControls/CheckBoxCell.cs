/*
 * A checkbox-style button cell with an empty title that keeps its own checked flag in step with
 * the cell's State. Each activation flips the flag, and the setter writes the matching On or Off
 * state back to the cell.
 */
using System;
using AppKit;
using Foundation;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("CheckBoxCell")]
    public class CheckBoxCell : NSButtonCell
    {
        private bool _isChecked;

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                _isChecked = value;
                State = (value) ? NSCellStateValue.On : NSCellStateValue.Off;
            }
        }

        public CheckBoxCell()
        {
            BezelStyle = NSBezelStyle.RoundRect;
            SetButtonType(NSButtonType.Switch);
            Title = String.Empty;
            Activated += OnActivated;
        }

        private void OnActivated(object sender, EventArgs e)
        {
            // The toggle goes through the property, so the cell's State is rewritten from the
            // flipped flag.
            IsChecked = !IsChecked;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            Activated -= OnActivated;
        }

    }
}
