/*
 * Draws a borderless NSBox that fills with one color normally and another while the mouse is over
 * it, so it can serve as a menu row. Hovering is tracked through a tracking area that is rebuilt
 * whenever AppKit asks for it. A single mouse-up raises Clicked, which BaseMenuItem listens to.
 * Dummy rows keep the normal fill on hover, and BaseMenuItem never subscribes to their clicks.
 */
using System;
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    public abstract class BaseSelectableMenuItemView : NSBox
    {
        #region Constructors

        private NSTrackingArea _trackingArea;

        public BaseSelectableMenuItemView(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        public BaseSelectableMenuItemView(CGRect frameRect) : base(frameRect)
        {
            Initialize();
        }

        public BaseSelectableMenuItemView(NSMenuItem menuItem)
        {
            MenuItem = menuItem;
            // Default row size is 200 by 30 points when no frame is given.
            FrameRect = new CGRect(new CGPoint(), new CGSize(200, 30));
            Initialize();
        }
        
        public BaseSelectableMenuItemView(NSMenuItem menuItem, CGRect frame, bool isDummy=false)
        {
            IsDummy = isDummy;
            MenuItem = menuItem;
            FrameRect = frame;
            Initialize();
        }
        
        /// <summary>
        /// Copies FrameRect into Frame, so the constructors set FrameRect before calling this.
        /// </summary>
        protected void Initialize()
        {
            Frame = FrameRect;
            BoxType = NSBoxType.NSBoxCustom;
            BorderType = NSBorderType.NoBorder;
            TitlePosition = NSTitlePosition.NoTitle;
            FillColor = NotSelectedColor;
            ContentViewMargins = new CGSize();
            
        }

        #endregion

        protected virtual NSColor NotSelectedColor
        {
            get { return UIColors.UIMain; }
        }

        protected virtual NSColor SelectedColor
        {
            // A dummy row returns the same color as NotSelectedColor, so hovering over it changes
            // nothing.
            get { return IsDummy ? UIColors.UIMain : UIColors.UIDetailColor; }
        }
        
        protected NSMenuItem MenuItem { get; set; }

        protected CGRect FrameRect { get; set; }

        public bool IsDummy { get; }

        public override void MouseUp(NSEvent e)
        {
            base.MouseUp(e);
            // Double or triple clicks end with ClickCount above 1 and are ignored, so a row is
            // activated at most once per click sequence.
            if (e.ClickCount == 1)
            {
                OnClick();
            }
        }
        

        public override void MouseEntered(NSEvent e)
        {
            base.MouseEntered(e);
            var view = e.TrackingArea.Owner as NSView;
            // Only tracking areas owned by this view change the fill, so events arriving from
            // other areas leave the color alone.
            if (view == this)
            {
                FillColor = SelectedColor;
            }
        }

        public override void MouseExited(NSEvent e)
        {
            

            base.MouseExited(e);
            var view = e.TrackingArea.Owner as NSView;
            if (view == this)
            {
                FillColor = NotSelectedColor;
            }
        }

        public override void UpdateTrackingAreas()
        {
            // The old area is removed before the new one is added; otherwise each bounds change
            // would stack another area and send duplicate enter and exit events. ActiveAlways
            // keeps hover working even when the app is not active.
            if (_trackingArea != null)
            {
                RemoveTrackingArea(_trackingArea);
            }
            _trackingArea = new NSTrackingArea(Bounds, NSTrackingAreaOptions.MouseEnteredAndExited | NSTrackingAreaOptions.ActiveAlways, this, null);
            AddTrackingArea(_trackingArea);
        }

        public event EventHandler Clicked;

        protected virtual void OnClick()
        {
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
