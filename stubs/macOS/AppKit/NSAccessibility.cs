// Stand-in for the Apple platform's accessibility protocols (see stubs/README.md): markers that
// a control takes a role; no assistive technology is here to ask.
namespace AppKit
{
	public interface INSAccessibilityButton
	{
	}

	public interface INSAccessibilitySwitch
	{
		string AccessibilityValue { get; }
	}

	public interface INSAccessibilityStepper
	{
	}

	public interface INSAccessibilityStaticText
	{
		string AccessibilityValue { get; }
	}
}
