// Stand-in for the Apple platform's slider and date picker (see stubs/README.md): they keep what
// is set; PerformClick sends their action, as a user's change does.
using Foundation;

namespace AppKit
{
	public class NSSlider : NSControl
	{
		public NSColor TrackFillColor { get; set; }
	}

	public class NSDatePicker : NSControl
	{
		public NSDatePickerCell Cell { get; set; } = new NSDatePickerCell ();

		public NSDate DateValue { get; set; }

		public bool PresentsCalendarOverlay { get; set; }

		public NSLocale Locale { get; set; }
	}

	public class NSDatePickerCell : NSTextFieldCell
	{
	}
}
