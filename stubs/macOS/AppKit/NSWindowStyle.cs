// Stand-in for the Apple platform's window styles and title-bar buttons (see stubs/README.md).
namespace AppKit
{
	[System.Flags]
	public enum NSWindowStyle : ulong
	{
		Borderless = 0,
		Titled = 1,
		Closable = 2,
		Resizable = 8,
	}

	public enum NSWindowButton : ulong
	{
		CloseButton = 0,
		MiniaturizeButton = 1,
		ZoomButton = 2,
	}
}
