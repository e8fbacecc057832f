/*
 * Hosts a radio button centred in a table cell. Construction, whether from a native handle or a
 * coder, creates the button before anything else touches it. Each resize re-centres it. Its
 * activation is re-raised as the cell's own Activated event with the cell as sender. State reads
 * and writes pass straight through to the button.
 */
using System;

using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("RadioButtonTableCellView")]
    public class RadioButtonTableCellView : NSTableCellView
    {
        /// <summary>
        /// Created in Initialize, which both constructors call, so it is set before State or a
        /// resize can reach it.
        /// </summary>
        private DYMORadioButton _rb;

        /// <summary>
        /// Holds a row index set by the user of the cell; nothing in this class reads or updates
        /// it.
        /// </summary>
        public int Row { get; set; }

        public NSCellStateValue State
        {
            get
            {
                return _rb.State;
            }

            set
            {
                _rb.State = value;
            }
        }

        /// <summary>
        /// Raised with this cell as sender, not the inner button, so handlers can read Row and
        /// State from the sender.
        /// </summary>
        public event EventHandler Activated;

        public RadioButtonTableCellView(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public RadioButtonTableCellView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        private void Initialize()
        {
            _rb = new DYMORadioButton();
            _rb.Activated += _rb_Activated;
            AddSubview(_rb);

            UpdateRadioFrame();
        }

        private void _rb_Activated(object sender, EventArgs e)
        {
            Activated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Any size change, including the one applied during layout, must re-centre the button, or
        /// it stays at its old position.
        /// </summary>
        public override void SetFrameSize(CGSize newSize)
        {
            base.SetFrameSize(newSize);
            UpdateRadioFrame();
        }

        private void UpdateRadioFrame()
        {
            // The 18×18 button is offset by half its size from the cell's centre; a 100×40 cell
            // gives the origin (41, 11).
            _rb.Frame = new CGRect(Frame.Width / 2 - 9, Frame.Height / 2 - 9, 18, 18);
        }
    }
}
