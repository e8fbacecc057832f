/*
 * Applies the app's text styles to AppKit text fields. SetStyle first resets the text color to
 * UIColors.TextColor. A switch on EStyles then picks a UIFonts font and, for some styles, a
 * different color or different editing and border settings. The SetLabelStyle overloads build on
 * it: each calls SetStyle and then turns the field into a non-editable, unbezeled label, and the
 * last overload applies a text color after everything else. TitleTextField is a nib-registered
 * NSTextField that applies the Title style from both of its native constructors.
 */
using AppKit;
using DYMO.Application.Mac.Styles;

namespace DYMO.DCDesktop.Mac.Styles
{
    using Application.Mac.Styles;
    using CoreGraphics;
    using Foundation;
    using ObjCRuntime;
    using static DYMO.DCDesktop.Mac.Styles.NSTextFieldExtension;

    /// <summary>
    /// The Register name lets a nib or storyboard create this class, so the Title style is applied
    /// without any code in the owning controller.
    /// </summary>
    [Register ("TitleTextField")]
    public class TitleTextField : NSTextField
    {
        #region Constructors

        /// <summary>
        /// Used when a managed wrapper is made for an existing native object; it styles the field
        /// just as the coder path does.
        /// </summary>
        public TitleTextField (NativeHandle handle) : base (handle)
        {
            LocalInitialize ();
        }

        /// <summary>
        /// Used when the field is loaded from an archived nib; LocalInitialize runs after the base
        /// has decoded the nib's own settings, so the Title font overrides the font set in the nib.
        /// </summary>
        [Export ("initWithCoder:")]
        public TitleTextField (NSCoder coder) : base (coder)
        {
            LocalInitialize ();
        }

        #endregion

        private void LocalInitialize ()
        {
            this.SetStyle (EStyles.Title);
        }
    }

    /// <summary>
    /// Extension methods return the same field they were given, so calls can be chained, for
    /// example field.SetLabelStyle(...).StringValue = text.
    /// </summary>
    public static class NSTextFieldExtension
    {
        /// <summary>
        /// Every value here has its own case in SetStyle, so any style sets a font.
        /// </summary>
        public enum EStyles
        {
            LargeTitle,
            Title,
            HeadLine,
            SmallHeadLine,
            SmallErrorHeadLine,
            SemiBoldSmallHeadline,
            Body,
            BodyDisable,
            BodyTextBox,
            SmallBody,
            SmallBodyDisable,
            SmallBodyError,
            SmallBodyErrorNormal,           
            SmallBodyDymoColorNormal,           
            SmallLabel,
            HeadLine2,
            DYMOTextBox,
            DYMOPasswordTextBox,
            ListItemStyle,
            TextButtonStyle
        }

        /// <summary>
        /// Only the properties named in the chosen case are changed. A field first given
        /// DYMOTextBox and then Body keeps Bordered, Editable and its layer colors from the first
        /// call.
        /// </summary>
        public static NSTextField SetStyle (this NSTextField nsTF, EStyles style)
        {
            // This is the default color; cases that set no color, such as Title or HeadLine, end
            // with this value.
            nsTF.TextColor              = UIColors.TextColor;

            switch (style)
            {
                case EStyles.LargeTitle:
                    nsTF.Font               = UIFonts.UIFont (EFontStyle.LargeTitleStyle);
                    break;
                case EStyles.Title:
                    nsTF.Font               = UIFonts.UIFont (EFontStyle.TitleStyle);
                    break;
                case EStyles.HeadLine:
                    nsTF.Font               = UIFonts.UIFont (EFontStyle.HeadlineStyle);
                    break;
                case EStyles.SmallHeadLine:
                    nsTF.Font               = UIFonts.UIFont (EFontStyle.SmallHeadlineStyle);
                    break;
                case EStyles.SemiBoldSmallHeadline:
                    nsTF.Font               = UIFonts.UIFont (EFontStyle.SemiBoldSmallHeadlineStyle);
                    break;
                // Same font as SmallHeadLine; only the color changes, to UIColors.Negative.
                case EStyles.SmallErrorHeadLine:
                    nsTF.Font               = UIFonts.UIFont (EFontStyle.SmallHeadlineStyle);
                    nsTF.TextColor          = UIColors.Negative;
                    break;
                case EStyles.Body:
                    nsTF.Font               = UIFonts.UIFont (EFontStyle.BodyStyle);
                    break;
                case EStyles.BodyDisable:
                    nsTF.Font               = UIFonts.UIFont (EFontStyle.BodyDisabledStyle);
                    nsTF.TextColor          = UIColors.Disabled;
                    break;
                case EStyles.BodyTextBox:
                    nsTF.Font               = UIFonts.UIFont (EFontStyle.BodyStyleTextBox);
                    break;
                case EStyles.SmallBody:
                    nsTF.Font               = UIFonts.UIFont (EFontStyle.SmallBodyStyle);
                    nsTF.TextColor          = UIColors.TextColor;
                    break;
                case EStyles.SmallBodyDisable:
                    nsTF.Font               = UIFonts.UIFont (EFontStyle.SmallBodyDisabledStyle);
                    nsTF.TextColor          = UIColors.Disabled;
                    break;
                case EStyles.SmallBodyError:
                    nsTF.Font               = UIFonts.UIFont (EFontStyle.SmallBodyStyle);
                    nsTF.TextColor          = UIColors.Negative;
                    break;
                case EStyles.SmallBodyErrorNormal:
                    nsTF.Font               = UIFonts.UIFont (EFontStyle.SmallBodyStyle);
                    nsTF.TextColor          = UIColors.Negative;
                    break;
                case EStyles.SmallBodyDymoColorNormal:
                    nsTF.Font               = UIFonts.UIFont (EFontStyle.SmallBodyStyle);
                    nsTF.TextColor          = UIColors.DYMOColor;
                    break;
				case EStyles.SmallLabel:
					nsTF.Font				= UIFonts.UIFont (EFontStyle.SmallBodyStyle);
					nsTF.TextColor			= UIColors.TextColor;
					break;
                case EStyles.HeadLine2:
                    nsTF.Font               = UIFonts.UIFont (EFontStyle.HeadlineStyle);
                    break;
                case EStyles.ListItemStyle:
                    nsTF.Font               = UIFonts.UIFont (EFontStyle.ListItemStyle);
                    nsTF.TextColor          = UIColors.TextColor;
                    break;
                // WantsLayer must be set before Layer is read, because the layer's border and
                // background colors are set two lines later.
                case EStyles.DYMOTextBox:
                    nsTF.WantsLayer         = true;
                    nsTF.Font               = UIFonts.UIFont (EFontStyle.BodyStyle);
                    nsTF.Bordered           = true;
                    nsTF.Editable           = true;
                    nsTF.Layer.BorderColor  = UIColors.BorderBrush.CGColor;
                    nsTF.Layer.BackgroundColor      = NSColor.White.CGColor;
                    break;
                // No border and no bezel, but still editable; unlike DYMOTextBox, no layer colors
                // are set here.
                case EStyles.DYMOPasswordTextBox:
                    nsTF.WantsLayer         = true;
                    nsTF.Font               = UIFonts.UIFont (EFontStyle.BodyStyle);
                    nsTF.Bezeled            = false;
                    nsTF.Bordered           = false;
                    nsTF.Editable           = true;
                    break;
                case EStyles.TextButtonStyle:
                    nsTF.WantsLayer         = true;
                    nsTF.Font               = UIFonts.UIFont (EFontStyle.BodyStyle);
                    nsTF.Bezeled            = false;
                    nsTF.Bordered           = false;
                    nsTF.Editable           = true;
                    break;
            }

            return nsTF;
        }

        /// <summary>
        /// The label settings are applied after SetStyle, so Editable ends up false even for styles
        /// whose case set it true. Because DrawsBackground is false at the end, the field does not
        /// paint the BackgroundColor set above.
        /// </summary>
        public static NSTextField SetLabelStyle (this NSTextField nsTF, EStyles style, NSColor backgroundColor)
        {
            nsTF.SetStyle (style);
            nsTF.WantsLayer             = true;
            nsTF.BackgroundColor        = backgroundColor;
            nsTF.Bezeled                = false;
            nsTF.Editable               = false;
            nsTF.DrawsBackground        = false;
            return nsTF;
        }

        /// <summary>
        /// Uses UIColors.Transparent as the background color.
        /// </summary>
        public static NSTextField SetLabelStyle (this NSTextField nsTF, EStyles style)
        {
            return nsTF.SetLabelStyle (style, UIColors.Transparent);
        }

        /// <summary>
        /// TextColor is set last, so it replaces any color the style chose; for example,
        /// SmallBodyError with a given fontColor loses its UIColors.Negative color.
        /// </summary>
        public static NSTextField SetLabelStyle (this NSTextField nsTF, EStyles style, NSColor backgroundColor, NSColor fontColor)
        {
            nsTF.SetLabelStyle (style, backgroundColor);
            nsTF.TextColor              = fontColor;
            return nsTF;
        }
    }
}
