/*
 * Holds the app's colors as static properties. Each property is evaluated on every read, not
 * stored. Most colors are built from calibrated RGB components in the 0 to 1 range. Warning uses a
 * system color, which follows the system appearance. The last three look up named colors in the
 * main bundle; if the bundle lacks a name, AppKit returns null.
 */
using System;
using AppKit;
using CoreGraphics;
using Foundation;

namespace DYMO.Application.Mac.Styles
{
	public static class UIColors
	{
		public static NSColor UIDetailColor => NSColor.FromCalibratedRgb((nfloat)0.945f, (nfloat)0.945f, (nfloat)0.945f);

		public static NSColor UIMain => NSColor.FromCalibratedRgb((nfloat)1, (nfloat)1, (nfloat)1);

		public static NSColor TextColor => NSColor.FromCalibratedRgb( (nfloat)0.251f, (nfloat)0.251f, (nfloat)0.251f);

		/// <summary>
		/// With alpha at 0, the color is fully transparent whatever its RGB values.
		/// </summary>
		public static NSColor Transparent => NSColor.FromCalibratedRgba((nfloat)0, (nfloat)0, (nfloat)0, (nfloat)0);

		public static NSColor DYMOColor => NSColor.FromCalibratedRgb((nfloat)0.46f, (nfloat)0.74f, (nfloat)0.13f);

		public static NSColor DYMOBlue => NSColor.FromCalibratedRgb((nfloat)0, (nfloat)0.569f, (nfloat)0.702f); // 00 91 B3

		public static NSColor Ocean => NSColor.FromCalibratedRgb((nfloat)0, (nfloat)0.488f, (nfloat)0.597f);
		public static NSColor BorderBrush => NSColor.FromCalibratedRgb((nfloat)0.851f, (nfloat)0.851f, (nfloat)0.851f);

		public static NSColor LECBackground => NSColor.FromCalibratedRgb((nfloat)0.749f, (nfloat)0.749f, (nfloat)0.749f);

		public static NSColor Disabled => NSColor.FromCalibratedRgb((nfloat)0.702f, (nfloat)0.702f, (nfloat)0.702f);

		public static NSColor AddButtonBlue => NSColor.FromCalibratedRgb((nfloat)0, (nfloat)0.365f, (nfloat)0.447f);

		public static NSColor Negative => NSColor.FromCalibratedRgb((nfloat)0.8f, (nfloat)0.121f , (nfloat)0.367f);

		public static NSColor Icon => NSColor.FromCalibratedRgb((nfloat)0.359f, (nfloat)0.359f, (nfloat)0.359f);

		/// <summary>
		/// Slightly darker than DYMOBlue, for the pressed state of primary buttons.
		/// </summary>
		public static NSColor PrimaryButtonDepressed => NSColor.FromCalibratedRgb((nfloat)0, (nfloat)0.451f, (nfloat)0.549f); // 00 73 8C

        public static NSColor Warning => NSColor.SystemRed;

		public static NSColor Green => NSColor.FromCalibratedRgb((nfloat)0.075f, (nfloat)0.749f, (nfloat)0.357f);

		public static NSColor LowLabels => NSColor.FromCalibratedRgb((nfloat)0.952f, (nfloat)0.604f, (nfloat)0);

		public static NSColor Invalid => NSColor.FromCalibratedRgb((nfloat)0.824f, (nfloat)0.133f, (nfloat)0.412f);

		public static NSColor PositiveDark => NSColor.FromCalibratedRgb((nfloat)0.33f, (nfloat)0.6f, (nfloat)0);

		public static NSColor Dark => NSColor.FromCalibratedRgb((nfloat)0.14f, (nfloat)0.12f, (nfloat)0.13f);

		/// <summary>
		/// Named colors come from the main bundle's assets and can vary with appearance.
		/// </summary>
		public static NSColor White => NSColor.FromName("WhiteColor", NSBundle.MainBundle);

        public static NSColor ErrorHoverColor => NSColor.FromName("ErrorHoverColor", NSBundle.MainBundle);

        public static NSColor ErrorPressedColor => NSColor.FromName("ErrorPressedColor", NSBundle.MainBundle);
	}
}
