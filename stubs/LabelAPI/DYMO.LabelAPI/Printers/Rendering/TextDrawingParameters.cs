// Stand-in for the label engine's TextDrawingParameters: text for IDrawingContext.DrawText.
using DYMO.LabelAPI.Interfaces;

namespace DYMO.LabelAPI
{
    public class TextDrawingParameters
    {
        public TextDrawingParameters(DYMOFormattedText text, DYMOSize size, IDYMOBrush backgroundBrush, RoundRectParameter roundRect)
        {
            Text = text;
            Size = size;
            BackgroundBrush = backgroundBrush;
            RoundRect = roundRect;
        }

        public DYMOFormattedText Text { get; }
        public DYMOSize Size { get; }
        public IDYMOBrush BackgroundBrush { get; }
        public RoundRectParameter RoundRect { get; }
    }
}
