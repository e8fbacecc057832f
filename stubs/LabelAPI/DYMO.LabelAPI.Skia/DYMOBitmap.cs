// Stand-in for the label engine's bitmap: it holds the Skia bitmap it wraps.
using SkiaSharp;

namespace DYMO.LabelAPI
{
    public class DYMOBitmap
    {
        public DYMOBitmap(SKBitmap skiaBitmap)
        {
            SkiaBitmap = skiaBitmap;
        }

        public SKBitmap SkiaBitmap { get; }
    }
}
