/*
 * Names the text styles the Mac interface can choose from, ranging from large titles down to list
 * items and text buttons.
 */
using AppKit;

namespace DYMO.Application.Mac.Styles
{
	public enum EFontStyle
	{
		LargeTitleStyle,
		TitleStyle,
		HeadlineStyle,
		SmallHeadlineStyle,
		SemiBoldSmallHeadlineStyle,
		BodyStyle,
		BodyNormalStyle,
		BodyDisabledStyle,
		BodyStyleTextBox,
		SmallBodyStyle,
		SmallBodyDisabledStyle,
		SmallBodyNormalStyle,
		Headline2Style,
		ListItemStyle,
		TextButtonStyle
	}
}
