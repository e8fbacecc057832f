/*
 * Draws a radio button with custom circles and a recoloured title whenever the image sits in the
 * leading position, and otherwise leaves drawing to AppKit. The Title and Enabled setters, plus
 * the draw helpers, pick colours from the current Enabled state. DrawRect chooses between the
 * filled ring and the ring-with-dot using State. It then draws the title itself through the cell.
 */
using System;
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("DYMORadioButton")]
    public class DYMORadioButton : NSButton
    {
        /// <summary>
        /// Assigning the title resets the attributed title, so the colour is applied again
        /// afterwards.
        /// </summary>
        public override string Title
        { 
            get
            {
                return base.Title;
            }
            set
            {
                base.Title = value;
                UpdateTextColor();
            }
        }

        /// <summary>
        /// Enabled changes the title colour as well, because UpdateTextColor reads Enabled.
        /// </summary>
        public override bool Enabled 
        { 
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
                UpdateTextColor();
            }
        }

        public DYMORadioButton()
        {
            Initialize();
        }

        public DYMORadioButton(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithFrame:")]
        public DYMORadioButton(CGRect frameRect) : base(frameRect)
        {
            Initialize();
        }

        /// <summary>
        /// Shared by all constructors: a borderless circular cell with a transparent background,
        /// radio behaviour and the body font. The tracking area covers Bounds as they are at
        /// construction time.
        /// </summary>
        private void Initialize()
        {
            WantsLayer = true;
            Bordered = false;
            var cell = new NSButtonCell();
            
            cell.BezelStyle = NSBezelStyle.Circular;
            cell.BackgroundColor = UIColors.Transparent;
            Cell = cell;
            
            SetButtonType(NSButtonType.Radio);
            Font = UIFonts.UIFont(EFontStyle.BodyStyle);

            NSTrackingArea area = new NSTrackingArea(Bounds, NSTrackingAreaOptions.MouseEnteredAndExited | NSTrackingAreaOptions.ActiveAlways, this, null);
            AddTrackingArea(area);
        }

        /// <summary>
        /// Insetting by 1 keeps the 2-point stroke, which is centred on the path, inside
        /// circleRect.
        /// </summary>
        private void DrawRadioUnselected(CGRect circleRect)
        {
            var path = NSBezierPath.FromOvalInRect(circleRect.Inset(1, 1));
            path.LineWidth = 2;

            UIColors.BorderBrush.SetStroke();

            
            (Enabled ? UIColors.UIMain : UIColors.BorderBrush).SetFill();
            
            path.Fill();
            path.Stroke();
        }

        /// <summary>
        /// Draws a filled outer circle and a smaller centred dot. For a 16x16 circleRect the dot
        /// inset is 4 on each side, so the dot is 8x8.
        /// </summary>
        private void DrawRadioSelected(CGRect circleRect)
        {
            var path = NSBezierPath.FromOvalInRect(circleRect.Inset(1, 1));
            
            (Enabled ? UIColors.DYMOColor : UIColors.UIDetailColor).SetFill();
            (Enabled ? UIColors.DYMOColor : UIColors.Disabled).SetStroke();
            
            path.Fill();
            path.Stroke();
            
            var subPath = NSBezierPath.FromOvalInRect(circleRect.Inset(circleRect.Width / 4, 
                circleRect.Height / 4));

            (Enabled ? UIColors.Dark : UIColors.Disabled).SetFill();
            subPath.Fill();
        }

        /// <summary>
        /// Builds a square anchored at the origin whose side is the shorter side of the given rect,
        /// capped at 20. A 16x100 rect gives 16x16, and a 40x40 rect gives 20x20.
        /// </summary>
        private CGRect GetCircleRect(CGRect dirtyRect)
        {
            double rectSideSize = Math.Min(Math.Min(dirtyRect.Height, dirtyRect.Width), 20);
            return new CGRect(0, 0, rectSideSize, rectSideSize);
        }

        /// <summary>
        /// Copies the current attributed title, sets one foreground colour across its whole length
        /// and assigns it back, so any other attributes are kept.
        /// </summary>
        private void UpdateTextColor()
        {
            var attributedTitle = new NSMutableAttributedString(AttributedTitle);
            var fullRange = new NSRange(0, AttributedTitle.Length);
            
            attributedTitle.AddAttribute(NSStringAttributeKey.ForegroundColor,
                Enabled ? UIColors.TextColor : UIColors.Disabled,
                fullRange);

            AttributedTitle = attributedTitle;
        }

        public override void DrawRect(CGRect dirtyRect)
        {
            // Clears any pressed highlight so that AppKit's highlight does not show on the button.
            Highlight(false);

            // Only the leading-image layout is drawn here; every other layout uses the standard
            // drawing.
            if (ImagePosition != NSCellImagePosition.ImageLeading)
            {
                base.DrawRect(dirtyRect);
                return;
            }
            
            // Converts the frame into the view's own coordinates, so the circle starts at the
            // view's origin.
            CGRect rect = Superview.ConvertRectToView(Frame, this);
            CGRect circleRect = GetCircleRect(rect);

            if (State == NSCellStateValue.On)
            {
                DrawRadioSelected(circleRect);
            }
            else
            {
                DrawRadioUnselected(circleRect);
            }

            if (!String.IsNullOrEmpty(Title))
            {
                // The title rect comes from the cell and is inset 2 points horizontally, away from
                // the circle.
                Cell.DrawTitle(AttributedTitle, Cell.TitleRectForBounds(rect).Inset(2, 0), this);
            }
        }
    }
}
