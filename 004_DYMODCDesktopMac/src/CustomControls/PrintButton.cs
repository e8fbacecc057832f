/*
 * Builds a split print control: a rounded box in the brand colour that holds a direct-print button
 * on the left and a print-settings button on the right. The direct-print button shows the
 * localised print word over a smaller line given through NumLabelText, and it rebuilds its
 * attributed title each time that text changes. Hovering over the left strip darkens the box fill,
 * because the tracking area is only as wide as the direct-print part, and leaving it restores the
 * fill.
 */
using System;
using AppKit;
using CoreAnimation;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.DCDesktop.Mac.CustomControls.LabelEditControl;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Misc;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("PrintButton")]
    public class PrintButton
        : NSBox
    {
        #region Constructors

        public PrintButton(NativeHandle handle)
            : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public PrintButton(NSCoder coder)
            : base(coder)
        {
            Initialize();
        }

        #endregion Constructors

        /// <summary>
        /// Not assigned anywhere in this class, so it stays 0 and the insets below reduce to fixed
        /// offsets.
        /// </summary>
        private float ButtonMargin;
        private NSColor _backgroundColor;


        private float DirectButtonWidth = 120;
        /// <summary>
        /// The part of the box that is wider than the direct button; for example, a 200-point frame
        /// leaves 80 for settings.
        /// </summary>
        private float SettingsButtonWidth { get { return (float)(this.Frame.Width - this.DirectButtonWidth); } }

        /// <summary>
        /// Setting this paints both the border and the fill, so the line border blends into the
        /// fill.
        /// </summary>
        protected NSColor BackgroundColor
        {
            get { return _backgroundColor; }
            set
            {
                _backgroundColor = value;
                this.BorderColor = value;
                this.FillColor = value;
            }
        }


        #region Initialization

        void Initialize()
        {
            BoxType = NSBoxType.NSBoxCustom;
            BorderType = NSBorderType.LineBorder;
            CornerRadius = 5;
            BackgroundColor = UIColors.DYMOColor;

            TitlePosition = NSTitlePosition.NoTitle;
            ContentViewMargins = new CGSize(0, 0);

            this.WantsLayer = true;

            InitializeLayout();
        }

        /// <summary>
        /// Uses Frame as it is when Initialize runs, so both buttons are sized once from the frame
        /// at that moment.
        /// </summary>
        void InitializeLayout()
        {
            this.ContentView = new YFlippingHost(Frame);

            // Print button region within the print button's frame
            CGPoint directButtonInset = new CGPoint(this.ButtonMargin, this.ButtonMargin);
            // Worked example with ButtonMargin 0 and a 200x40 frame: the direct button sits at
            // (0,0) and is 120x40, while the settings button starts at x=122, y=-1 and is 80x40,
            // leaving a 2-point gap that shows the box fill.
            CGSize directButtonSize = new CGSize(this.DirectButtonWidth - this.ButtonMargin, this.Frame.Height - (2 * this.ButtonMargin));
            this.DirectPrintButton = new DirectPrintButton(new CGRect(directButtonInset, directButtonSize));
            ((NSView)this.ContentView).AddSubview(DirectPrintButton);

            // Settings button region within the print button's frame
            CGPoint settingsButtonInset = new CGPoint(this.ButtonMargin + this.DirectButtonWidth + 2, this.ButtonMargin - 1);

            CGSize settingsButtonSize = new CGSize(this.SettingsButtonWidth - this.ButtonMargin, this.Frame.Height - (2 * this.ButtonMargin));
            this.PrintSettingsButton = new PrintSettingsButton(new CGRect(settingsButtonInset, settingsButtonSize));
            ((NSView)this.ContentView).AddSubview(PrintSettingsButton);

        }
        #endregion

        NSTrackingArea _trackingArea { get; set; }
        public override void UpdateTrackingAreas()
        {
            if (this._trackingArea != null)
            {
                this.RemoveTrackingArea(this._trackingArea);
            }

            // Covers only the left DirectButtonWidth strip of Bounds, so hover colouring reacts to
            // the direct-print part and not the settings part. Removing the old area first keeps
            // areas from piling up each time AppKit asks for an update.
            this._trackingArea = new NSTrackingArea(new CGRect(this.Bounds.X, this.Bounds.Y, this.DirectButtonWidth, this.Bounds.Height),
                                                    NSTrackingAreaOptions.MouseEnteredAndExited
                                                    | NSTrackingAreaOptions.MouseMoved
                                                    | NSTrackingAreaOptions.ActiveInKeyWindow
                                                    | NSTrackingAreaOptions.ActiveAlways,
                                                    this,
                                                    null);

            this.AddTrackingArea(this._trackingArea);
        }



        public override void MouseEntered(NSEvent theEvent)
        {
            base.MouseEntered(theEvent);

            // The direct button's layer is transparent, so the new fill shows through it, while
            // the settings button keeps its own PositiveDark layer.
            this.BackgroundColor = UIColors.PositiveDark;
        }

        public override void MouseExited(NSEvent theEvent)
        {
            base.MouseExited(theEvent);
            this.BackgroundColor = UIColors.DYMOColor;
        }

        #region Outlets
        public DirectPrintButton DirectPrintButton { get; set; }
        public PrintSettingsButton PrintSettingsButton { get; set; }

        public string NumLabelText
        {
            // Forwards to DirectPrintButton, whose setter rebuilds its title.
            get { return this.DirectPrintButton.NumLabelText; }
            set { this.DirectPrintButton.NumLabelText = value; }
        }

        #endregion
    }

    /// <summary>
    /// Settings half: a borderless, image-only button on a PositiveDark layer.
    /// </summary>
    public class PrintSettingsButton
        : NSButton
    {
        #region Constructors

        public PrintSettingsButton(CGRect rect)
            : base(rect)
        {
            Initialize();
        }

        #endregion Constructors

        protected void Initialize()
        {
            this.WantsLayer = true;
            this.Layer.BackgroundColor = UIColors.PositiveDark.CGColor;

            Bordered = false;

            this.Image = NSImage.ImageNamed("preferences-reversed");
            this.ImagePosition = NSCellImagePosition.ImageOnly;
        }

    }

    public class DirectPrintButton
        : NSButton
    {
        /// <summary>
        /// Starts as an empty string rather than null, so the first SetText, run from the
        /// constructor, has a valid second line.
        /// </summary>
        private string _numLabelText = "";

        public DirectPrintButton(CGRect rect)
           : base(rect)
        {
            Initialize();
        }

        private void Initialize()
        {
            this.WantsLayer = true;
            this.Layer.BackgroundColor = UIColors.Transparent.CGColor;

            SetText();

            Bordered = false;
        }

        private void SetText()
        {
            // Two lines: the localised print word, a newline, then NumLabelText.
            string combinedText = $"{DCDesktop.Resources.Localization.EditPropertiesLoc.Print}{Environment.NewLine}{NumLabelText}";

            NSMutableAttributedString mas = new NSMutableAttributedString(combinedText);
            mas.AddAttribute(NSStringAttributeKey.ForegroundColor, UIColors.Dark, new NSRange(0, DCDesktop.Resources.Localization.EditPropertiesLoc.Print.Length));
            mas.AddAttribute(NSStringAttributeKey.Font, UIFonts.UIFont(EFontStyle.HeadlineStyle), new NSRange(0, DCDesktop.Resources.Localization.EditPropertiesLoc.Print.Length));

            // Example: if the print word has 5 characters and NewLine is one character, the
            // small-font range starts at index 6 and runs to the end; an empty NumLabelText gives
            // a zero-length range.
            int startIndexOfSmallFont = DCDesktop.Resources.Localization.EditPropertiesLoc.Print.Length + Environment.NewLine.Length;
            mas.AddAttribute(NSStringAttributeKey.ForegroundColor, UIColors.Dark, new NSRange(startIndexOfSmallFont, combinedText.Length - startIndexOfSmallFont));
            mas.AddAttribute(NSStringAttributeKey.Font, UIFonts.UIFont(EFontStyle.SmallBodyStyle), new NSRange(startIndexOfSmallFont, combinedText.Length - startIndexOfSmallFont));

            // Assigning AttributedTitle replaces the whole title each time, so both ranges are
            // styled afresh.
            this.AttributedTitle = mas;
        }

        public string NumLabelText
        {
            get => _numLabelText;
            set
            {
                _numLabelText = value;
                SetText();
            }
        }
    }
}
