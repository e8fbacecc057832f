/*
 * Converts rectangles and sizes between the DYMO types and their CoreGraphics counterparts,
 * narrowing values to float on the DYMO side. Rectangles are built from left, top and size.
 */
using DYMO.LabelAPI;
using CoreGraphics;

namespace DYMO.Application.Mac.Helpers
{
	public static class RectConverter
	{
		public static CGRect Rect(this DYMORect dRect)
		{
			return new CGRect(dRect.Left, dRect.Top, dRect.Size.Width, dRect.Size.Height);
		}

		public static CGRect Rect(this DYMORect dRect, CGPoint translatePoint)
		{
			CGRect result = dRect.Rect();
			// Offset moves the rectangle's origin by the given point and leaves its size
			// unchanged.
			result.Offset(translatePoint.X, translatePoint.Y);
			return result;
		}

		public static DYMORect Rect(this CGRect cgRect)
		{
			return new DYMORect(new DYMOPoint((float)cgRect.Left, (float)cgRect.Top), cgRect.Size.Size());
		}

		public static CGSize Size(this DYMOSize size)
		{
			return new CGSize(size.Width, size.Height);
		}

		public static DYMOSize Size(this CGSize size)
		{
			return new DYMOSize((float)size.Width, (float)size.Height);
		}
	}
}
