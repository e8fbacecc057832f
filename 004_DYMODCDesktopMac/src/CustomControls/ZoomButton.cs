/*
 * Provides a pop-up zoom selector. ZoomButton fills its menu with one checkable item per zoom
 * factor and shows the current factor as a percentage in a ZoomButtonView. Picking an item sets
 * CurrentZoom, which raises ZoomLevelChanged, ticks the matching item and updates the header text.
 */
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.DCDesktop.Mac.CustomControls.MenuItems;
using DYMO.DCDesktop.Mac.Helpers;
using DYMO.DCDesktop.Mac.Styles;
using Foundation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("ZoomButton")]
    public class ZoomButton : BasePopUpButton
    {
        private List<double> _zoomValues;
        private double       _currentZoom;
        public ZoomButton(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            LocalInitialize();
        }

        [Export("initWithCoder:")]
        public ZoomButton(NSCoder coder) : base(coder)
        {
            LocalInitialize();
        }

        /// <summary>
        /// The button view is sized from the frame at construction, and the menu opens above the
        /// button.
        /// </summary>
        private void LocalInitialize()
        {
            ButtonView    = new ZoomButtonView(Frame);
            PopUpLocation = EPopUpLocation.Top;
        }

        public List<double> ZoomValues
        {
            get => _zoomValues;
            set
            {
                // List equality here is by reference: the same instance is ignored, but an equal
                // new list is rebuilt, and a null value throws at this call. New items are added
                // to whatever the menu already holds; nothing is removed.
                if (value.Equals(_zoomValues))
                    return;

                _zoomValues = value;

                var rect = new CGRect(new CGPoint(), new CGSize(90, 30));
                foreach (var zoomValue in ZoomValues)
                {
                    var item = new CheckedHeaderMenuItem<double>(ZoomLevelToHeader(zoomValue), rect, zoomValue);
                    item.Activated += MenuItemActivated;
                    AddMenuItem(item);
                }
            }
        }

        public double CurrentZoom
        {
            get => _currentZoom;
            set
            {
                // Changes of 0.02 or less are ignored. From 1.0, setting 1.015 does nothing, while
                // setting 1.5 raises the event, checks the item tagged 1.5 and sets the header to
                // "150%". The field starts at 0, so a first value within 0.02 of 0 is also
                // ignored.
                var epsilon = 0.02;
                if (Math.Abs(value - _currentZoom) <= epsilon)
                    return;

                _currentZoom = value;

                ZoomLevelChanged?.Invoke(this, EventArgs.Empty);
                
                foreach (var menuItem in PopUpMenu.Items.OfType<CheckedHeaderMenuItem<double>>())               
                    menuItem.Checked = Math.Abs(_currentZoom - menuItem.DymoTag) < epsilon;

                ((ZoomButtonView)ButtonView).HeaderString = ZoomLevelToHeader(CurrentZoom);
            }
        }

        public event EventHandler ZoomLevelChanged;

        private void MenuItemActivated(object sender, EventArgs e)
        {
            if (!(sender is IDymoTagMenuItem<double> menuItem))
                return;

            // Goes through CurrentZoom, so choosing the level that is already current raises no
            // event.
            CurrentZoom = menuItem.DymoTag;
        }

        private string ZoomLevelToHeader(double zoom)
        {
            // A factor of 0.5 gives "50%", and 2 gives "200%".
            return $"{100 * zoom}%";
        }
    }

    public class ZoomButtonView : BaseChevronButtonView
    {
        private string _headerString = "Jordan";
        public ZoomButtonView(CGRect frame) : base(frame)
        {
        }

        protected override void InitializeLayout()
        {
            base.InitializeLayout();

            // The label is inset 25 points on each side, so a 90-wide frame gives a 40-wide label
            // at x 25.
            NFloat labelWidth = Frame.Width - 50;
            TextField = new NSTextField(new CGRect(new CGPoint(25, 11), new CGSize(labelWidth, 18)));
            TextField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.UIDetailColor);
            TextField.StringValue = HeaderString;
            AddSubview(TextField);
        }

        protected override NSImage ChevronNoPopup => NSImage.ImageNamed("chevron-up");

        protected override NSImage ChevronPopup => NSImage.ImageNamed("chevron-down");

        public string HeaderString
        {
            get => _headerString;
            set
            {
                _headerString = value;
                TextField.StringValue = value;
            }
        }

        private NSTextField TextField { get; set; }
    }
}
