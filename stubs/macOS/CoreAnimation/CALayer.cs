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

		public CGColor BorderColor { get; set; }

		public nfloat BorderWidth { get; set; }

		public nfloat CornerRadius { get; set; }

		/// <summary>
		/// ShadowColor and BorderColor stay null until set, where a platform layer starts with
		/// opaque black. ShadowOffset starts at zero here, not (0, -3).
		/// </summary>
		public CGColor ShadowColor { get; set; }

		public CGSize ShadowOffset { get; set; }

		public float ShadowOpacity { get; set; }

		public nfloat ShadowRadius { get; set; }

		/// <summary>Nothing moves here.</summary>
		public void AddAnimation (CAAnimation animation, string key) { }

		public void RemoveAnimation (string key) { }
	}

	public class CAAnimation : NSObject
	{
		public double Duration { get; set; }

		public float RepeatCount { get; set; }

		public float Speed { get; set; } = 1;
	}

	public class CABasicAnimation : CAAnimation
	{
		public string KeyPath { get; set; }

		public NSObject From { get; set; }

		public NSObject To { get; set; }
	}
}
