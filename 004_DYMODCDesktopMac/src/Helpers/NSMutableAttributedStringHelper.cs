using AppKit;
using Foundation;

namespace DYMO.DCDesktop.Mac.Helpers
{
	public static class NSMutableAttributedStringHelper
	{
		public static void AppendLink(this NSMutableAttributedString str, string text, string url)
		{
			var attributedText = new NSDictionary(
				NSStringAttributeKey.Link, new NSUrl(url),
				NSStringAttributeKey.ForegroundColor, NSColor.Blue,
				NSStringAttributeKey.UnderlineStyle,
				NSNumber.FromInt32((int)NSUnderlineStyle.Single));

			// The link, blue colour and single underline apply only to the appended text.
			str.Append(new NSAttributedString(text, attributedText));
		}
	}
}
