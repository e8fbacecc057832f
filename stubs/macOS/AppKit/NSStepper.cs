// Stand-in for the Apple platform's stepper (see README.md): it keeps what is set.
namespace AppKit
{
	public class NSStepper : NSControl
	{
		public int IntValue {
			get => (int) DoubleValue;
			set => DoubleValue = value;
		}
	}
}
