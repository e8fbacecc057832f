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

		public static NSFont SystemFontOfSize (nfloat fontSize) => new NSFont (fontSize, NSFontWeight.Regular);

		/// <summary>The system font's family, as the platform names it.</summary>
		const string SystemFamily = ".AppleSystemUIFont";

		public string FamilyName { get; private set; } = SystemFamily;

		public string FontName => FamilyName;

		public NSFontDescriptor FontDescriptor { get; private set; } = new NSFontDescriptor (0);

		/// <summary>Every font name is found here: the font is that family at that size.</summary>
		public static NSFont FromFontName (string fontName, nfloat fontSize)
		{
			return new NSFont (fontSize, NSFontWeight.Regular) { FamilyName = fontName };
		}

		internal NSFont WithTraits (NSFontSymbolicTraits traits)
		{
			return new NSFont (PointSize, Weight) { FamilyName = FamilyName, FontDescriptor = new NSFontDescriptor (traits) };
		}
	}

	public class NSFontDescriptor : NSObject
	{
		internal NSFontDescriptor (NSFontSymbolicTraits traits)
		{
			SymbolicTraits = traits;
		}

		public NSFontSymbolicTraits SymbolicTraits { get; }
	}

	[System.Flags]
	public enum NSFontSymbolicTraits : uint
	{
		ItalicTrait = 1 << 0,
		BoldTrait = 1 << 1,
	}

	public static class NSFontWeight
	{
		public static nfloat Regular => 0;
		public static nfloat Medium => (nfloat) 0.23f;
		public static nfloat Semibold => (nfloat) 0.3f;
		public static nfloat Bold => (nfloat) 0.4f;
	}
}
