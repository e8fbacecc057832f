/*
 * Builds a flat, layer-backed button whose visible label and icon are its own text field and image
 * view rather than the native title. The Style value picks the colors in UpdateButtonStyle and
 * also picks one of two layouts: the image styles size themselves from padding plus label width,
 * while the others center the label. Setting Text, ButtonImage or the frame reruns SetFrameSize to
 * place both subviews. Mouse enter, exit, down and activation swap background or border colors per
 * style. An activation while enabled raises OnCommandInitiated for command binding.
 */
using System;
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.DCDesktop.Mac.Styles;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("DYMOButton")]
    public class DYMOButton : NSButton, ICommandInitiatedWithEnabling
    {
        /// <summary>
        /// Binding-facing enabled flag. The setter goes through the Enabled override and then
        /// restyles, so border, background and text colors follow whether a bound command can run.
        /// </summary>
        bool ICommandInitiatedWithEnabling.Enabled
        {
            get => Enabled;
            set { Enabled = value; UpdateButtonStyle(); }
        }
        
        /// <summary>
        /// Each change of the native enabled state restyles the button, because UpdateButtonStyle
        /// picks the disabled colors from Enabled.
        /// </summary>
        public override bool Enabled
        {
            get => base.Enabled;
            set { base.Enabled = value; UpdateButtonStyle();}
        }

        /// <summary>
        /// Raised from DYMOButton_Activated only while the button is enabled, after the pressed
        /// color has been applied.
        /// </summary>
        public event EventHandler OnCommandInitiated;

        /// <summary>
        /// ImageButton and ErrorImageButton share the padded icon-plus-label layout and sizing. The
        /// other four values center the label.
        /// </summary>
        public enum EDYMOButtonStyle
        {
            Primary,
            Secondary,
            Transparent,
            LinkButton,
            ImageButton,
            ErrorImageButton
        }

        /// <summary>
        /// Draws the label in place of the native title, which Initialize sets to empty. It stays
        /// hidden until Text is set to a non-empty value.
        /// </summary>
        private NSTextField _textField;
        private NSImageView _imageView;

        private EDYMOButtonStyle _style;
        private string _text;

        /// <summary>
        /// Every constructor runs Initialize, which creates the subviews that Text, ButtonImage and
        /// the layout code dereference.
        /// </summary>
        public DYMOButton()
        {
            Initialize();
        }

        public DYMOButton(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithFrame:")]
        public DYMOButton(CGRect frameRect) : base(frameRect)
        {
            Initialize();
        }

        /// <summary>
        /// Defaults to Primary, the enum's first value, which Initialize already styles. Assigning
        /// the current value returns without restyling.
        /// </summary>
        public EDYMOButtonStyle Style
        {
            get => _style;
            set
            {
                if (value != _style)
                {
                    _style = value;
                    UpdateButtonStyle();
                }
            }
        }

        public string Text
        {
            get => _text;
            set
            {
                _text = value;

                if (!String.IsNullOrEmpty(value))
                {
                    _textField.StringValue = value;
                    _textField.Hidden = false;
                }
                else
                {
                    // An empty or null text only hides the field and leaves its old StringValue in
                    // place. The layout and sizing branches test Text, not the field.
                    _textField.Hidden = true;
                }
                
                // Reapplying the current size relays out the subviews for the new label. The
                // invalidation then makes auto layout ask IntrinsicContentSize for the new width.
                SetFrameSize(Frame.Size);
                InvalidateIntrinsicContentSize();
            }
        }

        public NSImage ButtonImage
        {
            get => _imageView.Image;
            set
            {
                _imageView.Image = value;
                SetFrameSize(Frame.Size);

                // Only the image styles use the image's presence in IntrinsicContentSize, so only
                // they need a new width. The other styles are just relaid out.
                if (Style == EDYMOButtonStyle.ImageButton || Style == EDYMOButtonStyle.ErrorImageButton)
                {
                    InvalidateIntrinsicContentSize();
                }
            }
        }
        
        private void Initialize()
        {
            // The layer must exist before UpdateButtonStyle runs at the end, because that method
            // sets border and corner values on Layer.
            WantsLayer = true;
            // Replaces the cell with a plain one. The hover, press and style code colors the
            // button through this cell's BackgroundColor.
            Cell = new NSButtonCell();
            Bordered = false;
            ImagePosition = NSCellImagePosition.ImageLeading;
            
            // In AppKit this makes the action go out on both the press and the release, so
            // DYMOButton_Activated can run for each.
            SendActionOn(NSEventType.LeftMouseDown | NSEventType.LeftMouseUp);

            // MouseEnteredAndExited with ActiveAlways makes MouseEntered and MouseExited fire even
            // when the window is not key. The area covers Bounds as they are at this moment.
            var trackingArea = new NSTrackingArea(Bounds, NSTrackingAreaOptions.MouseEnteredAndExited | NSTrackingAreaOptions.ActiveAlways, this, null);
            AddTrackingArea(trackingArea);

            Activated += DYMOButton_Activated;

            _textField = new NSTextField(new CGRect(0, 0, Frame.Width, Frame.Height))
            {
                Bezeled = false,
                DrawsBackground = false,
                Editable = false,
                Selectable = false
            };
            // The vertically centered cell replaces the default one before the alignment is set,
            // so the alignment lands on the cell that draws the label.
            _textField.Cell = new VerticallyCenteredTextFieldCell();
            _textField.Cell.Alignment = NSTextAlignment.Center;

            _textField.Hidden = true;

            _textField.SetStyle(NSTextFieldExtension.EStyles.Body);
            AddSubview(_textField);

            _imageView = new NSImageView();
            AddSubview(_imageView);

            // An empty native title means only the custom text field draws text.
            Title = "";

            // Applies the default Primary colors. It reads _textField, so it must come after the
            // field is built.
            UpdateButtonStyle();
        }
        
        public override CGSize IntrinsicContentSize
        {
            get
            {
                // Worked example for a label whose intrinsic width is 60. An image style with an
                // image gives 36 + 60 + 12 = 108, and with no image 12 + 60 + 12 = 84. Any other
                // style gives 60 + 20 = 80. The height always follows the current frame.
                if (Style == EDYMOButtonStyle.ImageButton || Style == EDYMOButtonStyle.ErrorImageButton)
                {
                    // With no text, an image style is a fixed 44 wide: room for the 20-point icon
                    // with 12 points on each side.
                    if (String.IsNullOrEmpty(Text))
                    {
                        return new CGSize(44, Frame.Height);
                    }

                    if (_imageView.Image == null)
                    {
                        // Adds 12 points of padding on both sides of the label.
                        return new CGSize(12 + _textField.IntrinsicContentSize.Width + 12, Frame.Height);
                    }
                    
                    // The 36 covers the 12-point left inset, the 20-point icon and a 4-point gap,
                    // matching the layout in SetFrameSize.
                    return new CGSize(36 + _textField.IntrinsicContentSize.Width + 12, Frame.Height);
                }
                else
                {
                    return new CGSize(_textField.IntrinsicContentSize.Width + 20 , Frame.Height);
                }
            }
        }

        public override void SetFrameSize(CGSize newSize)
        {
            // The base call updates Frame first, so every rectangle below is computed from the new
            // size.
            base.SetFrameSize(newSize);

            if (Style == EDYMOButtonStyle.ImageButton || Style == EDYMOButtonStyle.ErrorImageButton)
            {
                // Icon only: the text field collapses to an empty rect and the 20-point icon sits
                // at an inset of 12, or less on small frames. For a 30 by 40 frame the x inset is
                // Math.Min(5, 12) = 5, which centers the icon, and y is Math.Min(10, 12) = 10.
                if (String.IsNullOrEmpty(Text))
                {
                    _textField.Frame = CGRect.Empty;
                    _imageView.Frame = new CGRect(
                        Math.Min(Frame.Width / 2 - 10, 12), 
                        Math.Min(Frame.Height / 2 - 10, 12), 
                        20, 
                        20);
                }
                else if (_imageView.Image == null)
                {
                    _imageView.Frame = CGRect.Empty;
                    // Text only: the label starts 12 points in at its natural width, centered
                    // vertically using its intrinsic height.
                    _textField.Frame = new CGRect(
                        12, 
                        (Frame.Height - _textField.IntrinsicContentSize.Height) / 2,
                        _textField.IntrinsicContentSize.Width, 
                        _textField.IntrinsicContentSize.Height);
                    
                }
                else
                {
                    _imageView.Frame = new CGRect(
                        Math.Min(Frame.Width / 2 - 10, 12), 
                        Math.Min(Frame.Height / 2 - 10, 12), 
                        20, 
                        20);

                    // The label starts 4 points right of the icon. With the usual 12-point inset
                    // it begins at x 36, the same value IntrinsicContentSize adds.
                    _textField.Frame = new CGRect(
                        _imageView.Frame.Right + 4, 
                        (Frame.Height - _textField.IntrinsicContentSize.Height) / 2,
                        _textField.IntrinsicContentSize.Width, 
                        _textField.IntrinsicContentSize.Height);
                }
            }
            else
            {
                // The other styles center the field using IntrinsicContentSize. A 100-wide frame
                // with a 60-wide label gives an intrinsic width of 80, so the field spans x 10 to
                // 90 over the full height.
                _textField.Frame = new CGRect(Frame.Width / 2 - IntrinsicContentSize.Width / 2, 0, IntrinsicContentSize.Width, Frame.Height);
                
                // With no text the 14-point image is centered in the frame. With text it sits with
                // its left edge 5 points left of where the field starts.
                if (String.IsNullOrEmpty(Text))
                {
                    _imageView.Frame = new CGRect(Frame.Width / 2 - 7, Frame.Height / 2 - 7, 14, 14);
                }
                else
                {
                    _imageView.Frame = new CGRect(_textField.Frame.Left - 5, Frame.Height / 2 - 7, 14, 14);
                }
            }
        }

        public override void MouseEntered(NSEvent theEvent)
        {
            base.MouseEntered(theEvent);

            // Hover colors apply only while enabled, so a disabled button keeps its disabled look.
            // Secondary changes its border instead of its background.
            if (Enabled)
            {
                switch (Style)
                {
                    case EDYMOButtonStyle.Primary:
                        Cell.BackgroundColor = UIColors.PositiveDark;
                        break;
                    case EDYMOButtonStyle.Secondary:
                        this.Layer.BorderColor = UIColors.Disabled.CGColor;
                        break;
                    case EDYMOButtonStyle.Transparent:
                        Cell.BackgroundColor = UIColors.UIDetailColor;
                        break;
                    case EDYMOButtonStyle.LinkButton:
                        Cell.BackgroundColor = UIColors.UIDetailColor;
                        break;
                    case EDYMOButtonStyle.ImageButton:
                        Cell.BackgroundColor = UIColors.PositiveDark;
                        break;
                    case EDYMOButtonStyle.ErrorImageButton:
                        Cell.BackgroundColor = UIColors.ErrorHoverColor;
                        break;
                    default:
                        // Reached only by a Style value outside the declared members, such as a
                        // cast integer.
                        throw new ArgumentException($"Unknown EButtonStyle {Style}");
                }
            }
        }

        public override void MouseExited(NSEvent theEvent)
        {
            base.MouseExited(theEvent);

            // Puts back the enabled resting color each style gets in UpdateButtonStyle. For
            // Secondary only the border is reset.
            if (Enabled)
            {
                switch (Style)
                {
                    case EDYMOButtonStyle.Primary:
                        Cell.BackgroundColor = UIColors.DYMOColor;
                        break;
                    case EDYMOButtonStyle.Secondary:
                        this.Layer.BorderColor = UIColors.BorderBrush.CGColor;
                        break;
                    case EDYMOButtonStyle.Transparent:
                        Cell.BackgroundColor = UIColors.UIMain;
                        break;
                    case EDYMOButtonStyle.LinkButton:
                        Cell.BackgroundColor = UIColors.UIMain;
                        break;
                    case EDYMOButtonStyle.ImageButton:
                        Cell.BackgroundColor = UIColors.DYMOColor;
                        break;
                    case EDYMOButtonStyle.ErrorImageButton:
                        Cell.BackgroundColor = UIColors.Negative;
                        break;
                    default:
                        throw new ArgumentException($"Unknown EButtonStyle {Style}");
                }
            }
        }

        public override void MouseDown(NSEvent theEvent)
        {
            base.MouseDown(theEvent);

            // After the base handling, an enabled button gets the same background
            // UpdateButtonStyle gives it when enabled.
            if (Enabled)
            {
                switch (Style)
                {
                    case EDYMOButtonStyle.Primary:
                        Cell.BackgroundColor = UIColors.DYMOColor;
                        break;
                    case EDYMOButtonStyle.Secondary:
                        Cell.BackgroundColor = UIColors.UIDetailColor;
                        break;
                    case EDYMOButtonStyle.Transparent:
                        Cell.BackgroundColor = UIColors.UIMain;
                        break;
                    case EDYMOButtonStyle.LinkButton:
                        Cell.BackgroundColor = UIColors.UIMain;
                        break;
                    case EDYMOButtonStyle.ImageButton:
                        Cell.BackgroundColor = UIColors.DYMOColor;
                        break;
                    case EDYMOButtonStyle.ErrorImageButton:
                        Cell.BackgroundColor = UIColors.Negative;
                        break;
                    default:
                        throw new ArgumentException($"Unknown EButtonStyle {Style}");
                }
            }
        }

        private void UpdateButtonStyle()
        {
            // Border width and corner radius are reset on every call. The colors below depend on
            // both Style and Enabled.
            Layer.BorderWidth = 1;
            Layer.CornerRadius = 3;

            switch (Style)
            {
                case EDYMOButtonStyle.Primary:
                    Layer.BorderColor = Enabled ? UIColors.DYMOColor.CGColor : UIColors.Disabled.CGColor;
                    Cell.BackgroundColor = (Enabled) ? UIColors.DYMOColor : UIColors.Disabled;
                    // Primary keeps its dark text even when disabled; only the border and
                    // background switch.
                    _textField.TextColor = UIColors.Dark;
                    break;
                case EDYMOButtonStyle.Secondary:
                    Layer.BorderColor = UIColors.BorderBrush.CGColor;
                    Cell.BackgroundColor = UIColors.UIDetailColor;
                    _textField.TextColor = Enabled ? UIColors.TextColor : UIColors.Disabled;
                    break;
                case EDYMOButtonStyle.Transparent:
                    Layer.BorderColor = UIColors.UIMain.CGColor;
                    Cell.BackgroundColor = UIColors.UIMain;
                    _textField.TextColor = Enabled ? UIColors.TextColor : UIColors.Disabled;
                    break;
                case EDYMOButtonStyle.LinkButton:
                    Layer.BorderColor = UIColors.UIMain.CGColor;
                    Cell.BackgroundColor = UIColors.UIMain;
                    // LinkButton is the only style that changes the label's font here.
                    _textField.Font = UIFonts.UIFont(EFontStyle.SmallBodyStyle);
                    _textField.TextColor = Enabled ? UIColors.DYMOColor : UIColors.Disabled;
                    break;
                case EDYMOButtonStyle.ImageButton:
                    Layer.BorderColor = Enabled ? UIColors.DYMOColor.CGColor : UIColors.Disabled.CGColor;
                    Cell.BackgroundColor = (Enabled) ? UIColors.DYMOColor : UIColors.Disabled;
                    
                    // The image styles restyle the label as a single-line headline. That is the
                    // label IntrinsicContentSize measures for these styles.
                    _textField.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine);

                    // Enabled image buttons use dark text, and disabled ones use white text on the
                    // disabled background.
                    _textField.TextColor = (Enabled) ? UIColors.Dark : UIColors.White;
                    _textField.UsesSingleLineMode = true;
                    break;
                case EDYMOButtonStyle.ErrorImageButton:
                    Layer.BorderColor = Enabled ? UIColors.Negative.CGColor : UIColors.Disabled.CGColor;
                    Cell.BackgroundColor = (Enabled) ? UIColors.Negative : UIColors.Disabled;
                    
                    _textField.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine);

                    _textField.TextColor = UIColors.White;
                    _textField.UsesSingleLineMode = true;
                    break;
                default:
                    throw new ArgumentException($"Unknown EButtonStyle {Style}");
            }
        }

        private void DYMOButton_Activated(object sender, EventArgs e)
        {
            // Both the pressed color and the command event require the button to be enabled; a
            // disabled button does neither.
            if (Enabled)
            {
                switch (Style)
                {
                    case EDYMOButtonStyle.Primary:
                        Cell.BackgroundColor = UIColors.PrimaryButtonDepressed;
                        break;
                    case EDYMOButtonStyle.Secondary:
                        Cell.BackgroundColor = UIColors.Disabled;
                        break;
                    case EDYMOButtonStyle.Transparent:
                        Cell.BackgroundColor = UIColors.Disabled;
                        break;
                    case EDYMOButtonStyle.LinkButton:
                        Cell.BackgroundColor = UIColors.Disabled;
                        break;
                    case EDYMOButtonStyle.ImageButton:
                        Cell.BackgroundColor = UIColors.PrimaryButtonDepressed;
                        break;
                    case EDYMOButtonStyle.ErrorImageButton:
                        Cell.BackgroundColor = UIColors.ErrorPressedColor;
                        break;

                    default:
                        throw new ArgumentException($"Unknown EButtonStyle {Style}");
                }

                // Handlers run after the pressed color is set. With no subscribers, nothing is
                // raised.
                OnCommandInitiated?.Invoke(this, new EventArgs());
            }
        }
    }
}
