// Stand-in for the Apple platform's layout constraints (see stubs/README.md): a constraint keeps
// its constant; nothing lays out.
using Foundation;

namespace AppKit
{
	public class NSLayoutConstraint : NSObject
	{
		public nfloat Constant { get; set; }
	}
}
