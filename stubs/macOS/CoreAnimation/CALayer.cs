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

		public bool MasksToBounds { get; set; }

		public CGColor ShadowColor { get; set; }

		public CGSize ShadowOffset { get; set; }

		public float ShadowOpacity { get; set; }

		public nfloat ShadowRadius { get; set; }

		readonly System.Collections.Generic.Dictionary<string, CAAnimation> _animations = new System.Collections.Generic.Dictionary<string, CAAnimation> ();

		/// <summary>The animation is kept under its key; nothing moves here.</summary>
		public void AddAnimation (CAAnimation animation, string key) => _animations [key ?? string.Empty] = animation;

		public void RemoveAnimation (string key) => _animations.Remove (key);

		public CAAnimation AnimationForKey (string key) => _animations.TryGetValue (key, out var animation) ? animation : null;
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
