// Stand-in for the label engine's ShapeDrawingParameters: a shape for IDrawingContext.DrawShape.
using DYMO.LabelAPI.Interfaces;

namespace DYMO.LabelAPI
{
    public class ShapeDrawingParameters
    {
        public ShapeDrawingParameters(EShapeType shapeType, IDYMOBrush fillBrush, IDYMOBrush strokeBrush, float thickness, DYMOSize size, EDashPattern dashPattern = EDashPattern.Solid)
        {
            ShapeType = shapeType;
            FillBrush = fillBrush;
            StrokeBrush = strokeBrush;
            Thickness = thickness;
            Size = size;
            DashPattern = dashPattern;
        }

        public EShapeType ShapeType { get; }
        public IDYMOBrush FillBrush { get; }
        public IDYMOBrush StrokeBrush { get; }
        public float Thickness { get; }
        public DYMOSize Size { get; }
        public EDashPattern DashPattern { get; }
    }
}
