/*
 * Renders one segment of a SegmentedControl: a 20-point icon centered in its frame, an optional
 * label beside it, and a background that shows whether the item is selected. A single click
 * toggles the item's IsSelected, repaints, and invokes Clicked with the item itself as sender,
 * which SegmentedControl casts back to read the value. Hovering changes only the color of a
 * selected segment.
 */
using System;
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.DCDesktop.Mac.DYMOEvents;
using DYMO.DCDesktop.Mac.Styles;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    public class SegmentItemView<T> : MouseViewTrackingArea where T : struct
    {
        #region Object-Model

        private SegmentedControlItem<T> item;
        private NSImageView imgView;
        private NSTextField labelView;

        /// <summary>
        /// Width of the optional label; above 100, it also shifts the icon left to make room.
        /// </summary>
        private float itemWidth;

        /// <summary>
        /// A public delegate field rather than an event; SegmentedControl attaches and detaches
        /// SegmentItemClicked on it.
        /// </summary>
        public EventHandler Clicked;

        #endregion
        #region Constructors

        public SegmentItemView(SegmentedControlItem<T> item, CGRect itemRect, float specialItemWidth) : base(itemRect)
        {
            this.item = item;
            itemWidth = specialItemWidth;
            SetView();
        }

        #endregion

        #region Helper Methods

        private void SetView()
        {
            float iconWidth = 20;

            WantsLayer = true;
            Layer.BorderColor = UIColors.BorderBrush.CGColor;
            Layer.BorderWidth = 0.5f;
            Layer.BackgroundColor = UIColors.UIMain.CGColor;
            // Centers the icon; for example, a 50 by 24 frame gives xPos 15 and yPos 2.
            float xPos = (float) (Frame.Width*0.5f) - iconWidth*0.5f;
            float yPos = (float) (Frame.Height*0.5f) - iconWidth*0.5f;
            if (itemWidth > 100)
            {
                // Wide labels move the icon left: frame width 200 and itemWidth 120 give xPos 40,
                // and the label then starts at 70.
                xPos = (float) (Frame.Width - itemWidth)/2;
            }
            imgView = new NSImageView(new CGRect(xPos, yPos, iconWidth, iconWidth));
            imgView.Image = NSImage.ImageNamed(item.IsSelected ? item.ImageReversed : item.ImageName);
            AddSubview(imgView);
            if (item.ShowLabel)
            {
                xPos += 30;
                labelView = new NSTextField(new CGRect(xPos, yPos - 3, itemWidth, 20));
                labelView.Editable = false;
                labelView.Bordered = false;
                labelView.StringValue = item.LabelText;
                labelView.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.Transparent);
                AddSubview(labelView);
            }
            UpdateSelectedView();
        }

        public void UpdateSelectedView()
        {
            Layer.BackgroundColor = item.IsSelected ? UIColors.DYMOColor.CGColor : UIColors.UIMain.CGColor;
            if (imgView != null)
            {
                imgView.Image = NSImage.ImageNamed(item.IsSelected ? item.ImageReversed : item.ImageName);
            }
            if (labelView != null)
            {
                labelView.TextColor = UIColors.TextColor;
            }

        }

        #endregion

        #region Overridden Methods
        public override void MouseDown(NSEvent theEvent)
        {
            // Only single clicks act. In single-selection mode, SegmentedControl re-selects the
            // clicked item afterwards, so the toggle sticks only in multiple-selection mode.
            if (theEvent.ClickCount == 1)
            {
                if (item?.Disabled != true)
                {
                    item.IsSelected = !item.IsSelected;
                    UpdateSelectedView();
                    if (Clicked != null)
                    {
                        Clicked(item, EventArgs.Empty);
                    }
                    Window?.MakeFirstResponder(this);
                }
            }
        }

        public override void MouseEntered(NSEvent theEvent)
        {
            base.MouseEntered(theEvent);
            // A selected segment darkens to PositiveDark while hovered; MouseExited restores the
            // selected color.
            if (item.IsSelected)
                Layer.BackgroundColor = UIColors.PositiveDark.CGColor;
        }

        public override void MouseExited(NSEvent theEvent)
        {
            base.MouseExited(theEvent);
            if(item.IsSelected)
                Layer.BackgroundColor = UIColors.DYMOColor.CGColor;
        }


        #endregion
    }
}
