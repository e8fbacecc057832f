// Stand-in for the Apple platform's view options (see stubs/README.md): plain values.
using System;

namespace AppKit
{
	/// <summary>
	/// Values match AppKit. This enum lacks AppKit's baseline attributes (LastBaseline,
	/// FirstBaseline), so layout code cannot name them.
	/// </summary>
	[Flags]
	public enum NSViewResizingMask : ulong
	{
		NotSizable = 0,
		MinXMargin = 1,
		WidthSizable = 2,
		MaxXMargin = 4,
		MinYMargin = 8,
		HeightSizable = 16,
		MaxYMargin = 32,
	}

	public enum NSViewLayerContentsRedrawPolicy : long
	{
		Never = 0,
		OnSetNeedsDisplay = 1,
		DuringViewResize = 2,
	}

	public enum NSFocusRingType : ulong
	{
		Default = 0,
		None = 1,
		Exterior = 2,
	}

	public enum NSLayoutAttribute : long
	{
		NoAttribute = 0,
		Left = 1,
		Right = 2,
		Top = 3,
		Bottom = 4,
		Leading = 5,
		Trailing = 6,
		Width = 7,
		Height = 8,
		CenterX = 9,
		CenterY = 10,
	}

	public enum NSLayoutRelation : long
	{
		LessThanOrEqual = -1,
		Equal = 0,
		GreaterThanOrEqual = 1,
	}

	public enum NSCellImagePosition : ulong
	{
		NoImage = 0,
		ImageOnly = 1,
		ImageLeft = 2,
		ImageRight = 3,
		ImageBelow = 4,
		ImageAbove = 5,
		ImageOverlaps = 6,
		ImageLeading = 7,
		ImageTrailing = 8,
	}
}
