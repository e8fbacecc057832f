/*
 * Maps each EFontStyle to a system font of a fixed point size and weight. Styles the switch does
 * not list throw ArgumentException. Several styles share one font. The Disabled variants get the
 * same font as their base style, and BodyStyleTextBox matches BodyStyle, so the font alone does
 * not tell these styles apart.
 */
using AppKit;
using System;

namespace DYMO.Application.Mac.Styles
{
	public static class UIFonts
	{
		public static NSFont UIFont(EFontStyle eStyle)
		{
			NSFont font = null;
			switch (eStyle)
			{
				case EFontStyle.LargeTitleStyle:
					// Example: LargeTitleStyle gives the 24-point bold system font, the largest
					// here.
					font = NSFont.SystemFontOfSize(24, NSFontWeight.Bold);
					break;
				case EFontStyle.TitleStyle:
					font = NSFont.SystemFontOfSize(18, NSFontWeight.Bold);
					break;
				case EFontStyle.SemiBoldSmallHeadlineStyle:
					font = NSFont.SystemFontOfSize(12, NSFontWeight.Semibold);
					break;
				case EFontStyle.SmallBodyStyle:
				// These two styles fall through to one font, 12-point medium.
				case EFontStyle.SmallBodyDisabledStyle:
					font = NSFont.SystemFontOfSize(12, NSFontWeight.Medium);
					break;
				case EFontStyle.SmallBodyNormalStyle:
					font = NSFont.SystemFontOfSize(12, NSFontWeight.Regular);
					break;
				case EFontStyle.BodyStyle:
				// The disabled body style also shares the 14-point medium font.
				case EFontStyle.BodyDisabledStyle:
					font = NSFont.SystemFontOfSize(14, NSFontWeight.Medium);
					break;
				case EFontStyle.BodyNormalStyle:
					font = NSFont.SystemFontOfSize(14, NSFontWeight.Regular);
					break;
				case EFontStyle.HeadlineStyle:
					font = NSFont.SystemFontOfSize(14, NSFontWeight.Bold);
					break;
				case EFontStyle.SmallHeadlineStyle:
					font = NSFont.SystemFontOfSize(12, NSFontWeight.Bold);
					break;
				case EFontStyle.BodyStyleTextBox:
					font = NSFont.SystemFontOfSize(14, NSFontWeight.Medium);
					break;
                case EFontStyle.Headline2Style:
                    font = NSFont.SystemFontOfSize(11, NSFontWeight.Bold);
                    break;
                case EFontStyle.ListItemStyle:
                    font = NSFont.SystemFontOfSize(16, NSFontWeight.Medium);
                    break;
                case EFontStyle.TextButtonStyle:
                    font = NSFont.SystemFontOfSize(11, NSFontWeight.Regular);
                    break;
                // Any enum value not listed above, including newly added members, ends here and
                // throws instead of returning a null font.
                default:
					throw new ArgumentException("UIFont not set in UIFonts.UIFont");
			}

			return font;
		}
	}
}
