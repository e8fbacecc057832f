// Stand-in for the label engine's Skia drawing context: a plain stand-in that moves the canvas origin and draws nothing.
using DYMO.LabelAPI.Interfaces;
using SkiaSharp;

namespace DYMO.LabelAPI.Skia
{
    public class SkiaDrawingContext : IDrawingContext
    {
        private readonly SKCanvas _canvas;

        public SkiaDrawingContext(SKCanvas canvas)
        {
            _canvas = canvas;
        }

        public void Translate(float x, float y) => _canvas.Translate(x, y);

        public void DrawShape(ShapeDrawingParameters parameters)
        {
        }

        public void DrawLine(LineDrawingParameters parameters)
        {
        }

        public void DrawText(TextDrawingParameters parameters)
        {
        }
    }
}
