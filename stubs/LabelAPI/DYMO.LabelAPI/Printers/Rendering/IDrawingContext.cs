// Stand-in for the label engine's drawing context: a surface the renderer draws on (DYMO.LabelAPI.Skia makes one over a Skia canvas).
namespace DYMO.LabelAPI.Interfaces
{
    public interface IDrawingContext
    {
        void Translate(float x, float y);

        void DrawShape(ShapeDrawingParameters parameters);

        void DrawLine(LineDrawingParameters parameters);

        void DrawText(TextDrawingParameters parameters);
    }
}
