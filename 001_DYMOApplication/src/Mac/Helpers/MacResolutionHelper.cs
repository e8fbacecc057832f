using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.Application.Mac.Helpers
{
	// store the global resolution here
	public static class MacResolutionHelper
	{
		// conversion Section
		// convert physical measurements(inch) to pixel for display
		public static float ToScaledPixelFromInches(this float inches, IResolution resolution)
		{
			// Multiplies by Scale, as the point, size and rect overloads of the same name do,
			// so the two forms give the same pixels whatever the Scale.
			return inches * resolution.DPI * resolution.Scale;
		}

		// convert Virtual Points To Inches from screen coordinates
		public static float ToInchFromScaledVirtualPoint(this float vpoints, IResolution resolution)
		{
			// desktop movement dpi
			return vpoints * ((float)1 / (resolution.DPI * resolution.Scale));
		}

		// convert Virtual Points To Inches from a raw pointer's coordinates
		// so not effect from the scale to the coordinate at all
		public static float ToInchFromVirtualPoint(this float vpoints, IResolution resolution)
		{
			return vpoints * ((float)1 / resolution.DPI);
		}

		// Platform Section
		// points need to be scaled for the fonts
		// 1 inch == 72 points under scale 2
		public static float ToPointsFromScaledPixels(this float pixels, IResolution resolution)
		{
			// Example: 144 pixels at DPI 144 and Scale 2 gives 144 * 2 / 144 * 72 = 144 points.
			return pixels * resolution.Scale / resolution.DPI * 72;
		}

		public static DYMOPoint ToScaledPixelFromInches(this DYMOPoint point, IResolution resolution)
		{
			return point * resolution.DPI * resolution.Scale;
		}

		public static DYMOSize ToScaledPixelFromInches(this DYMOSize size, IResolution resolution)
		{
			return size * resolution.DPI * resolution.Scale;
		}

		public static DYMORect ToScaledPixelFromInches(this DYMORect rect, IResolution resolution)
		{
			return rect * resolution.DPI * resolution.Scale;
		}

		public static DYMOPoint ToInchFromScaledPixel(this DYMOPoint point, IResolution resolution)
		{
			// Multiplies by Scale after dividing by DPI, so this is the inverse of
			// ToScaledPixelFromInches only when Scale is 1.
			return point * ((float)1 / resolution.DPI) * resolution.Scale;
		}

		public static DYMORect ToInchFromScaledPixel(this DYMORect rect, IResolution resolution)
		{
			return rect * ((float)1 / resolution.DPI) * resolution.Scale;
		}

		// Converting back from points into inches
		public static DYMORect ToInchFromScaledVirtualPoint(this DYMORect rect, IResolution resolution)
		{
			return rect * ((float)1 / (resolution.DPI * resolution.Scale));
		}

		// Converting from inches to points
		public static DYMORect ToScaledVirtualPointFromInch(this DYMORect rect, IResolution resolution)
		{
			return rect * (resolution.DPI * resolution.Scale);
		}

		public static DYMORect ToVirtualPointFromInch(this DYMORect rect, IResolution resolution)
		{
			// Multiplies by DPI alone, leaving out Scale, for raw pointer coordinates.
			return rect * resolution.DPI;
		}

		public static DYMOSize ToScaledVirtualPointFromInch(this DYMOSize size, IResolution resolution)
		{
			return size * (resolution.DPI * resolution.Scale);
		}

		public static DYMOSize ToVirtualPointFromInch(this DYMOSize size, IResolution resolution)
		{
			return size * resolution.DPI;
		}

		public static DYMOSize ToInchFromVirtualPoint(this DYMOSize size, IResolution resolution)
		{
			return size * ((float)1 / resolution.DPI);
		}

		// converting Points to inches
		// Scaling the incoming points into points, then converting into inches
		public static DYMOPoint ToInchFromScaledVirtualPoint(this DYMOPoint pt, IResolution resolution)
		{
			return pt * ((float)1 / (resolution.DPI * resolution.Scale));
		}


		// Scaling from an actual metric side into points
		public static DYMOPoint ToScaledVirtualPointFromInch(DYMOPoint pt, IResolution resolution)
		{
			return pt * (resolution.DPI * resolution.Scale);
		}

		public static DYMOPoint ToInchFromVirtualPoint(this DYMOPoint point, IResolution resolution)
		{
			// rerturn raw point instead, so not effect from scale
			return point * ((float)1 / resolution.DPI);
		}

		public static DYMOPoint ToVirtualPointFromInch(this DYMOPoint point, IResolution resolution)
		{
			return point * resolution.DPI;
		}
	}
}
