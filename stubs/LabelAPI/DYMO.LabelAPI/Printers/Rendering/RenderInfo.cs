// Stand-in for the label engine's RenderInfo: what a render draws on.
using DYMO.LabelAPI.Interfaces;

namespace DYMO.LabelAPI
{
    public class RenderInfo
    {
        /// <param name="drawingContext">The surface to draw on; it may be set later.</param>
        /// <param name="drawBackground">Callers pass these render options; the blank renderer uses none.</param>
        public RenderInfo(IDrawingContext drawingContext, bool drawBackground = true, bool isPrinting = false, bool drawFrame = false)
        {
            DrawingContext = drawingContext;
        }

        public IDrawingContext DrawingContext { get; set; }
    }
}
