// Stand-in for the Apple platform's cells and button kinds (see stubs/README.md): they keep what
// is set.
using Foundation;

namespace AppKit
{
	public class NSButtonCell : NSObject
	{
		public bool ImageDimsWhenDisabled { get; set; } = true;

		public NSCellStyleMask ShowsStateBy { get; set; }
	}

	public enum NSCellStateValue : long
	{
		Mixed = -1,
		Off = 0,
		On = 1,
	}

	[System.Flags]
	public enum NSCellStyleMask : ulong
	{
		ContentsCell = 1,
		ChangeBackgroundCell = 8,
	}

	public enum NSButtonType : ulong
	{
		MomentaryPushIn = 7,
		PushOnPushOff = 1,
		Switch = 3,
		Radio = 4,
	}
}
