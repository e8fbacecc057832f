/*
 * A layer-backed radio-type button that draws itself. When its State is On it shows a 4-point
 * accent bar on the left edge, and it draws the title at x 20 in the accent color or the normal
 * text color. A mouse press goes straight to PerformClick, whose action raises Activated and then
 * OnCommandInitiated for command binding. IntrinsicContentSize measures the title in the same body
 * font, so the layout width matches the drawn text.
 */
using System;
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("DYMOListButton")]
    public class DYMOListButton : NSButton, ICommandInitiated
    {
        public event EventHandler OnCommandInitiated;
        
        public DYMOListButton(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithFrame:")]
        public DYMOListButton(CGRect frameRect) : base(frameRect)
        {
            Initialize();
        }

        private void Initialize()
        {
            WantsLayer = true;
            SetButtonType(NSButtonType.Radio);
            Activated += (object sender, EventArgs args) => { OnCommandInitiated?.Invoke(this, new EventArgs()); };
        }
        
        public override void MouseDown(NSEvent theEvent)
        {
            // There is no base call, so AppKit's press tracking is skipped and a single press
            // clicks at once.
            PerformClick(this);
        }
        
        public override CGSize IntrinsicContentSize
        {
            get
            {
                var attributiedString = new NSMutableAttributedString(Title);
                var font = UIFonts.UIFont(EFontStyle.BodyNormalStyle);
                attributiedString.AddAttribute(NSStringAttributeKey.Font, font, new NSRange(0,Title.Length));
                
                // The 10000 by 10000 bound keeps the title unwrapped. A title 80 points wide
                // yields a width of 100, and the 20 matches the text inset in DrawRect.
                var rect = attributiedString.BoundingRectWithSize(new CGSize(10000, 10000), NSStringDrawingOptions.UsesLineFragmentOrigin | NSStringDrawingOptions.UsesFontLeading);
                
                return new CGSize(20 + rect.Width, Frame.Height);
            }
        }
        
        public override void DrawRect(CGRect dirtyRect)
        {
            using (var context = NSGraphicsContext.CurrentContext.CGContext)
            {
                if (State == NSCellStateValue.On)
                {
                    CGRect upRect = new CGRect(0,0, 4, Frame.Height);
                    
                    context.SetFillColor(UIColors.DYMOColor.CGColor);
                    context.FillRect(upRect);
                }

                var attributiedString = new NSMutableAttributedString(Title);

                var textColor = (State == NSCellStateValue.On) ? UIColors.DYMOColor : UIColors.TextColor;
                var font = UIFonts.UIFont(EFontStyle.BodyNormalStyle);
                
                attributiedString.AddAttribute(NSStringAttributeKey.ForegroundColor , textColor, new NSRange(0,Title.Length));
                attributiedString.AddAttribute(NSStringAttributeKey.Font, font, new NSRange(0,Title.Length));

                // The width bound here is the frame width, so the height of wrapped text is what
                // gets centered.
                CGRect textSize = attributiedString.BoundingRectWithSize(new CGSize(Frame.Width, 10000), NSStringDrawingOptions.UsesLineFragmentOrigin | NSStringDrawingOptions.UsesFontLeading);
                // Centers the measured text height: in a 40-high frame, an 18-high title starts at
                // y 11.
                CGRect textRect = new CGRect(20, Frame.Height / 2 - textSize.Height / 2, Frame.Width - 20, textSize.Height);

                attributiedString.DrawInRect(textRect);    
            }
        }
    }
}
