// Stand-in for the Apple platform's slider and date picker (see stubs/README.md): they keep what
// is set; PerformClick sends their action, as a user's change does.
namespace AppKit
{
	public class NSSlider : NSControl
	{
	}

	public class NSDatePicker : NSControl
	{
	}
}
