// Stand-in for the Apple platform's window styles and title-bar buttons (see stubs/README.md).
namespace AppKit
{
	/// <summary>
	/// Present values match AppKit, but Miniaturizable (4) and the higher style bits are absent.
	/// </summary>
	[System.Flags]
	public enum NSWindowStyle : ulong
	{
		Borderless = 0,
		Titled = 1,
		Closable = 2,
		Resizable = 8,
	}

	public enum NSBackingStore : ulong
	{
		Retained = 0,
		Nonretained = 1,
		Buffered = 2,
	}

	public enum NSWindowLevel : long
	{
		Normal = 0,
		Floating = 3,
		ModalPanel = 8,
		Popup = 101,
	}

	public enum NSWindowTitleVisibility : long
	{
		Visible = 0,
		Hidden = 1,
	}

	public enum NSWindowOrderingMode : long
	{
		Below = -1,
		Out = 0,
		Above = 1,
	}

	public interface INSWindowDelegate
	{
	}

	public enum NSWindowButton : ulong
	{
		CloseButton = 0,
		MiniaturizeButton = 1,
		ZoomButton = 2,
	}
}
