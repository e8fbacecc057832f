/*
 * Converts points between the label API's DYMOPoint and CoreGraphics CGPoint. The direction toward
 * DYMOPoint narrows the coordinates to float.
 */
using CoreGraphics;
using DYMO.LabelAPI;

namespace DYMO.Application.Mac.Helpers
{
	public static class PointConverter
	{
		public static CGPoint CGPoint(this DYMOPoint point)
		{
			return new CGPoint(point.X, point.Y);
		}

		public static DYMOPoint DYMOPoint(this CGPoint point)
		{
			return new DYMOPoint((float)point.X, (float)point.Y);
		}
	}
}
