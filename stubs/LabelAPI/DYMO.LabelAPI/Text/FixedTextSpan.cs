// Stand-in for the label engine's fixed text span (see stubs/README.md).
using DYMO.LabelAPI;

namespace DYMO.Application.AllPlatforms.Helpers
{
    /// <summary>
    /// A span the user cannot edit character by character (the made value of a prefix/postfix
    /// object, or a mapped data column); the edit boxes show it as one image.
    /// </summary>
    public class FixedTextSpan : TextSpan
    {
        public FixedTextSpan(string text, FontInfo fontInfo, ETextFitMode fitMode) : base(text, fontInfo, fitMode)
        {
        }

        public override object Clone() => new FixedTextSpan(Text, FontInformation?.Clone() as FontInfo, FitMode);
    }
}
