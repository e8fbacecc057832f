// Stand-in for the Apple platform's fonts (see stubs/README.md): a font keeps its size and weight.
using Foundation;

namespace AppKit
{
	public class NSFont : NSObject
	{
		NSFont (nfloat pointSize, nfloat weight)
		{
			PointSize = pointSize;
			Weight = weight;
		}

		public nfloat PointSize { get; }

		internal nfloat Weight { get; }

		public static NSFont SystemFontOfSize (nfloat fontSize, nfloat weight) => new NSFont (fontSize, weight);
	}

	public static class NSFontWeight
	{
		public static nfloat Regular => 0;
		public static nfloat Medium => (nfloat) 0.23f;
		public static nfloat Semibold => (nfloat) 0.3f;
		public static nfloat Bold => (nfloat) 0.4f;
	}
}
