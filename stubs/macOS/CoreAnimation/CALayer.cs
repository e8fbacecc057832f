// Stand-in for the Apple platform's CALayer (see stubs/README.md): it keeps what is set; nothing
// draws.
using CoreGraphics;
using Foundation;

namespace CoreAnimation
{
	public class CALayer : NSObject
	{
		public CGColor BackgroundColor { get; set; }

		public CGPoint AnchorPoint { get; set; } = new CGPoint ((nfloat) 0.5f, (nfloat) 0.5f);

		public CGPoint Position { get; set; }

		public CGAffineTransform AffineTransform { get; set; } = CGAffineTransform.MakeIdentity ();
	}
}
