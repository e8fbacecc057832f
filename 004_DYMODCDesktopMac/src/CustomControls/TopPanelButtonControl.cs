/*
 * Draws a toolbar button with a fixed layout: an image above a centred label, a coloured bar along
 * the bottom for the highlighted state, and a coloured box shown while the pointer hovers.
 * Initialize builds all four subviews once, from the frame the control has when it is constructed.
 * After that the property setters only change visibility, text or image on those subviews.
 * Tracking-area events drive HideMouseOver, and a mouse-up raises OnCommandInitiated only while
 * the hover box is showing and the control is enabled.
 */
using System;
using System.ComponentModel;
using AppKit;
using CoreGraphics;
using Foundation;
using DYMO.Application.Mac.Styles;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.DCDesktop.Mac.Styles;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    /// <summary>
    /// Button with a text and an image that can indicate that it is enabled or not and hilighted or not
    /// </summary>
    [Register("TopPanelButtonControl"), DesignTimeVisible(true)]
    public class TopPanelButtonControl : NSControl, ICommandInitiatedWithEnabling
    {
        /// <summary>
        /// Replaced on every UpdateTrackingAreas call, so one area covering the current bounds
        /// stays registered.
        /// </summary>
        private NSTrackingArea _trackingArea { get; set; }
        private bool _hideHighlite, _hideMouseOver;
        private string _buttonImageName = "new-20";
        private string _stringValue = "blah";

        private NSImageView _image { get; set; }
        private NSTextField _textField { get; set; }
        private NSBox _highlite { get; set; }
        private NSBox _mouseOver { get; set; }

        public TopPanelButtonControl() { Initialize(); }

        public TopPanelButtonControl(ObjCRuntime.NativeHandle handle) : base(handle) { Initialize(); }

        public TopPanelButtonControl(CGRect frameRect) : base(frameRect) { Initialize(); }

        public string ButtonImageName {
            get => _buttonImageName;
            set {
                _buttonImageName = value;
                // This setter has no null check, so it depends on Initialize having created
                // _image, which every constructor does before it returns.
                _image.Image = NSImage.ImageNamed(ButtonImageName);
            }
        }
        public string StringValue {
            get => _stringValue;
            set {
                _stringValue = value;
                if (_textField != null)
                    _textField.StringValue = StringValue;
            }
        }
        public bool HideHighlite {
            get => _hideHighlite;
            set {
                _hideHighlite = value;
                if (_highlite != null)
                    _highlite.Hidden = value;
            }
        }

        public event EventHandler OnCommandInitiated;

        public bool HideMouseOver {
            get => _hideMouseOver;
            set {
                // A disabled control cannot show its hover box. Any assignment while Enabled is
                // false forces the flag and the box to hidden, which also keeps MouseUp from
                // raising the command.
                if (Enabled) {
                    _hideMouseOver = value;
                    if (_mouseOver != null)
                        _mouseOver.Hidden = value;
                } else {
                    _hideMouseOver = true;
                    if (_mouseOver != null)
                        _mouseOver.Hidden = true;
                }
            }
        }

        public override bool Enabled {
            get => base.Enabled;
            set {
                // Initialize sets Enabled before it creates the subviews, so the null checks below
                // make that first call touch only the base control.
                base.Enabled = value;
                if (_image != null)
                    _image.Enabled = value;
                if (_textField != null)
                    _textField.Enabled = value;
            }
        }

        public override void UpdateTrackingAreas()
        {
            if (_trackingArea != null)
                RemoveTrackingArea(_trackingArea);

            // ActiveAlways is combined with ActiveInKeyWindow, so hover events arrive even when
            // the window is not key.
            _trackingArea = new NSTrackingArea(
                            Bounds,
                            NSTrackingAreaOptions.MouseEnteredAndExited | NSTrackingAreaOptions.MouseMoved | NSTrackingAreaOptions.ActiveInKeyWindow | NSTrackingAreaOptions.ActiveAlways,
                            this,
                            null);
            AddTrackingArea(_trackingArea);
        }

        public override void MouseEntered(NSEvent theEvent)
        {
            base.MouseEntered(theEvent);
            this.HideMouseOver = false;
        }

        public override void MouseExited(NSEvent theEvent)
        {
            base.MouseExited(theEvent);
            this.HideMouseOver = true;
        }

        public override void MouseUp(NSEvent theEvent)
        {
            // A click counts only if the hover box is visible (the pointer is still over the
            // button), there is a subscriber and the control is enabled. Releasing the mouse after
            // MouseExited does nothing.
            if (!this.HideMouseOver && OnCommandInitiated != null && this.Enabled) {
                OnCommandInitiated(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Lays out the subviews from the current Frame in AppKit's bottom-up coordinates. For an
        /// 80x60 frame, origX is 30. The hover box is 76x50 at (0,8). The image is 20x20 at
        /// (30,28). The label is 80x17 at (0,10). The bar is 50 wide and 3 high at (15,1). Nothing
        /// in this class recomputes these frames when the control is resized.
        /// </summary>
        private void Initialize()
        {
            Enabled = true;
            var imgDim = 20f;
            var buttonW = (float)Frame.Width;
            var buttonH = (float)Frame.Height;
            var origX = (buttonW - imgDim) / 2;
            var hlHeight = 3f;
            var tagHeight = 17f;
            var topShift = 12f;
            var textShift = hlHeight + 7f;
            var mouseOverSide = 2f;
            var mouseOverFrame = new CGSize(buttonW - 2 * mouseOverSide, buttonH - textShift);
            var mouseOverRct = new CGRect(new CGPoint(0, textShift - mouseOverSide), mouseOverFrame);
            _mouseOver = new NSBox(mouseOverRct)
            {
                BoxType = NSBoxType.NSBoxCustom,
                TitlePosition = NSTitlePosition.NoTitle,
                FillColor = UIColors.UIDetailColor
            };
            // Using the fill colour for the border makes the box a solid block with no visible
            // outline.
            _mouseOver.BorderColor = _mouseOver.FillColor;
            _mouseOver.Hidden = true;
            AddSubview(_mouseOver);
            var imgFrame = new CGSize(imgDim, imgDim);
            var imgY = buttonH - topShift - imgDim;
            var imgRect = new CGRect(new CGPoint(origX, imgY), imgFrame);
            _image = new NSImageView(imgRect);
            _image.Image = NSImage.ImageNamed(ButtonImageName);
            AddSubview(_image);
            var tagFrame = new CGSize(buttonW, tagHeight);
            var tagRect = new CGRect(new CGPoint(0, textShift), tagFrame);
            _textField = new NSTextField(tagRect);
            _textField.StringValue = StringValue;
            _textField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.Transparent);
            _textField.Alignment = NSTextAlignment.Center;
            _textField.LineBreakMode = NSLineBreakMode.TruncatingTail;
            AddSubview(_textField);
            var hlOrigX = origX / 2;
            var hlFrame = new CGSize(buttonW - 2d * hlOrigX, (double)hlHeight);
            var hlRect = new CGRect(new CGPoint(hlOrigX, 1f), hlFrame);
            _highlite = new NSBox(hlRect)
            {
                BoxType = NSBoxType.NSBoxCustom,
                TitlePosition = NSTitlePosition.NoTitle,
                FillColor = UIColors.DYMOColor
            };
            _highlite.BorderColor = _highlite.FillColor;
            // The bar starts hidden only if HideHighlite is already true, so by default it is
            // shown.
            _highlite.Hidden = this.HideHighlite;
            AddSubview(_highlite);
        }

        public void Enable()
        {
            // Goes through Enabled, so the image and label follow the enabled state too.
            this.Enabled = true;
        }

        public void Disable()
        {
            this.Enabled = false;
        }
    }
}
