// Stand-in for the Apple platform's Core Text fonts and attributes (see stubs/README.md): a font
// keeps its family, size and traits; attributes keep what is set, under the keys Core Text uses.
using System.Collections.Generic;
using AppKit;
using CoreGraphics;

namespace CoreText
{
	public class CTFont
	{
		public CTFont (string name, nfloat size) : this (name, size, 0) { }

		CTFont (string name, nfloat size, CTFontSymbolicTraits traits)
		{
			FamilyName = name;
			Size = size;
			SymbolicTraits = traits;
		}

		public string FamilyName { get; }

		public nfloat Size { get; }

		public CTFontSymbolicTraits SymbolicTraits { get; }

		/// <summary>Every family has every variant here.</summary>
		public CTFont WithSymbolicTraits (nfloat size, CTFontSymbolicTraits symTraitValue, CTFontSymbolicTraits symTraitMask)
		{
			return new CTFont (FamilyName, size, (SymbolicTraits & ~symTraitMask) | (symTraitValue & symTraitMask));
		}

		/// <summary>The same font as AppKit sees it.</summary>
		internal NSFont ToNSFont ()
		{
			var traits = (SymbolicTraits.HasFlag (CTFontSymbolicTraits.Bold) ? NSFontSymbolicTraits.BoldTrait : 0)
				| (SymbolicTraits.HasFlag (CTFontSymbolicTraits.Italic) ? NSFontSymbolicTraits.ItalicTrait : 0);
			return NSFont.FromFontName (FamilyName, Size).WithTraits (traits);
		}
	}

	[System.Flags]
	public enum CTFontSymbolicTraits : uint
	{
		None = 0,
		Italic = 1 << 0,
		Bold = 1 << 1,
	}

	public enum CTUnderlineStyle : int
	{
		None = 0,
		Single = 1,
		Thick = 2,
		Double = 9,
	}

	public class CTStringAttributes
	{
		internal readonly Dictionary<string, object> Values = new Dictionary<string, object> ();

		public Foundation.NSDictionary Dictionary => new Foundation.NSDictionary (Values);

		void Set (string key, object value)
		{
			if (value == null)
				Values.Remove (key);
			else
				Values [key] = value;
		}

		T Get<T> (string key) where T : class => Values.TryGetValue (key, out var value) ? value as T : null;

		public CTFont Font {
			get => Get<CTFont> ("NSFont");
			set => Set ("NSFont", value);
		}

		public CGColor ForegroundColor {
			get => Get<CGColor> ("CTForegroundColor");
			set => Set ("CTForegroundColor", value);
		}

		public bool? ForegroundColorFromContext {
			get => Values.TryGetValue ("CTForegroundColorFromContext", out var value) ? (bool?) value : null;
			set => Set ("CTForegroundColorFromContext", value);
		}

		public float? KerningAdjustment {
			get => Values.TryGetValue ("NSKern", out var value) ? (float?) value : null;
			set => Set ("NSKern", value);
		}

		/// <summary>Under the same key as AppKit's underline, as on the platform.</summary>
		public CTUnderlineStyle? UnderlineStyle {
			get => Values.TryGetValue ("NSUnderline", out var value) ? (CTUnderlineStyle?) (int) value : null;
			set => Set ("NSUnderline", value.HasValue ? (object) (int) value.Value : null);
		}

		public CGColor UnderlineColor {
			get => Get<CGColor> ("CTUnderlineColor");
			set => Set ("CTUnderlineColor", value);
		}
	}
}
