/*
 * A clickable control that shows a 15-point image on the left and a text label after it. Both
 * subviews are built in code from the frame size at construction. Title and ImageName are
 * write-only setters into those subviews, and a single-click mouse-up raises Clicked.
 */
using System;
using CoreGraphics;
using Foundation;
using AppKit;
using ObjCRuntime;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.Application.Mac.Styles;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("ImageTextButton")]
    public class ImageTextButton : NSControl
    {
        NSTrackingArea _trackingArea { get; set; }
        protected NSImageView ImageView { get; set; }

        protected NSTextField TextField { get; set; }

        public event EventHandler Clicked;

        public string Title
        {
            set
            {
                TextField.StringValue = value;
            }
        }

        public string ImageName
        {
            set
            {
                ImageView.Image = NSImage.ImageNamed(value);
            }
        }

        public ImageTextButton(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public ImageTextButton(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        /// <summary>
        /// Frame is assigned before Initialize because the layout reads it.
        /// </summary>
        public ImageTextButton(CGRect frame) : base()
        {
            Frame = frame;
            Initialize();
        }

        /// <summary>
        /// Positions are computed once from the current Frame. The image sits at x 20, centred
        /// vertically. The text starts at 20 + 5 + 15 = 40 and spans the rest of the width. For a
        /// 30-high frame the image sits at y 7.5, and the 14-high text at y 10, two points above
        /// centre.
        /// </summary>
        private void Initialize()
        {
            var imageViewSize = 15;
            var imageLeftMargin = 20;
            var imageRightMargin = 5;
            var textHeight = 14;

            CGRect imageViewRect = new CGRect(new CGPoint(imageLeftMargin, (Frame.Height - imageViewSize) / 2), new CGSize(imageViewSize, imageViewSize));
            var textLeftMargin = imageLeftMargin + imageRightMargin + imageViewSize;
            var textFieldRect = new CGRect(new CGPoint(textLeftMargin, ((Frame.Height - textHeight) / 2) + 2 ), new CGSize(Frame.Width - textLeftMargin, textHeight));

            ImageView = new NSImageView(imageViewRect);
            AddSubview(ImageView);

            TextField = new NSTextField(textFieldRect);
            TextField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.Transparent);
            AddSubview(TextField);
        }

        public override void UpdateTrackingAreas()
        {
            if (_trackingArea != null)
            {
                RemoveTrackingArea(_trackingArea);
            }

            // Replaces any earlier area with one covering the current bounds.
            _trackingArea = new NSTrackingArea(Bounds, (NSTrackingAreaOptions.MouseEnteredAndExited | NSTrackingAreaOptions.MouseMoved | NSTrackingAreaOptions.ActiveInKeyWindow | NSTrackingAreaOptions.ActiveAlways), this, null);
            AddTrackingArea(_trackingArea);
        }

        /// <summary>
        /// Only a click count of 1 raises Clicked, so the second click of a double click raises
        /// nothing. No handler means no effect.
        /// </summary>
        public override void MouseUp(NSEvent theEvent)
        {
            if (theEvent.ClickCount == 1 && Clicked != null)
            {
                Clicked(this, EventArgs.Empty);
            }
        }
    }
}
