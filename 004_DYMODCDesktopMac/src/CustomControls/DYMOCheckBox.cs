/*
 * Composes a custom checkbox from a switch-type button, an optional 14-point image and a label.
 * LayoutSubviews places them left to right whenever the frame, image or text changes. The checked
 * flag lives in _isChecked and is mirrored to the button's State. Activating the button flips the
 * flag and raises IsCheckedChanged. While disabled, changes to the flag, the image and the text
 * are ignored, and the button shows the disabled image set.
 */
using System;
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.DCDesktop.Mac.Styles;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("DYMOCheckBox")]
    public class DYMOCheckBox : NSView
    {
        private NSButton _checkBox;
        private NSImageView _imageView;
        private NSTextField _textField;
        private bool _isChecked;
        private bool _enabled = true;
        
        private NSImage _image;
        private string _text;
        
        public event EventHandler IsCheckedChanged;

        public bool IsChecked
        {
            get=> _isChecked;
            set
            {
                // Assigning the current value, or any value while disabled, returns without
                // raising IsCheckedChanged, so handlers see only real changes.
                if (_isChecked == value)
                {
                    return;
                }
                
                if(Enabled)
                {
                    _isChecked = value;
                    _checkBox.State = (value) ? NSCellStateValue.On : NSCellStateValue.Off;
                    IsCheckedChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public bool Enabled
        {
            get => _enabled;
            set
            {
                _enabled = value;
                _checkBox.Enabled = value;
                // Swaps between the enabled and disabled image sets; _isChecked is left as it is.
                ApplyCheckBoxImage();
            }
        }

        public NSImage Image
        {
            get => _image;
            set
            {
                // Ignored while disabled, so Image and Text only take effect if they are set while
                // the control is enabled.
                if (Enabled)
                {
                    _image = value;
                    _imageView.Image = value;
                    LayoutSubviews();
                }
            }
        }

        public string Text
        {
            get => _text;
            set
            {
                if (Enabled)
                {
                    _text = value;
                    _textField.StringValue = value;
                    LayoutSubviews();
                }
            }
        }

        public DYMOCheckBox()
        {
            AddSubviews();
        }
        
        /// <summary>
        /// Only this constructor lays out immediately. The others wait for the first SetFrameSize
        /// call.
        /// </summary>
        [Export("initWithFrame:")]
        public DYMOCheckBox(CGRect frame) : base(frame)
        {
            AddSubviews();
            LayoutSubviews();
        }

        public DYMOCheckBox(NativeHandle handle) : base(handle)
        {
            AddSubviews();
        }


        public override void SetFrameSize(CGSize newSize)
        {
            base.SetFrameSize(newSize);
            LayoutSubviews();
        }

        /// <summary>
        /// The empty override keeps the base mouse-up handling from running for this view.
        /// </summary>
        public override void MouseUp(NSEvent theEvent)
        {
        }

        private void ApplyCheckBoxImage()
        {
            if (Enabled)
            {
                // For a switch-type button, AppKit shows AlternateImage in the on state and Image
                // in the off state.
                _checkBox.AlternateImage = NSImage.ImageNamed("checkbox_enabled_checked");
                _checkBox.Image = NSImage.ImageNamed("checkbox_enabled_unchecked");
            }
            else
            {
                _checkBox.AlternateImage = NSImage.ImageNamed("checkbox_disabled_checked");
                _checkBox.Image = NSImage.ImageNamed("checkbox_disabled_unchecked");                
            }
        }
        
        private void AddSubviews()
        {
            _imageView = new NSImageView();
            AddSubview(_imageView);

            _textField = new NSTextField();
            _textField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.Transparent, UIColors.TextColor);
            _textField.Cell = new VerticallyCenteredTextFieldCell();
            // Stacking order from bottom to top is image, then label, then button.
            AddSubview(_textField, NSWindowOrderingMode.Above, _imageView);

            _checkBox = new NSButton();
            _checkBox.SetButtonType(NSButtonType.Switch);
            _checkBox.Title = String.Empty;
            // Sends the action on both press and release, so Activated can run for each.
            _checkBox.SendActionOn(NSEventType.LeftMouseDown | NSEventType.LeftMouseUp);

            _checkBox.Activated += DYMOCheckBox_OnActivated;

            ApplyCheckBoxImage();
            
            AddSubview(_checkBox, NSWindowOrderingMode.Above, _textField);
        }

        private void LayoutSubviews()
        {
            // Example for a 200 by 30 frame with an image: the button is 20 by 20 at the origin,
            // the image is at x 25, y 8, and the label starts at x 44 with width 146. Without an
            // image the label starts at x 25, still 146 wide.
            _checkBox.Frame = new CGRect(0, 0, 20, 20);
            _imageView.Frame = new CGRect(25, Frame.Height / 2 - 7, 14, 14);
            _imageView.Hidden = Image == null;
            _textField.Frame = new CGRect((Image != null) ? 44 : 25, 0, Frame.Width - 54, Frame.Height);
        }
        
        private void DYMOCheckBox_OnActivated(object sender, EventArgs e)
        {
            // Goes through the IsChecked setter, so a disabled control stays unchanged and the
            // event fires only on a real change.
            IsChecked = !IsChecked;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The null check covers a view whose subviews were never created, so no handler was
            // attached.
            if(_checkBox != null)
            {
                _checkBox.Activated -= DYMOCheckBox_OnActivated;
            }
        }
    }
}
