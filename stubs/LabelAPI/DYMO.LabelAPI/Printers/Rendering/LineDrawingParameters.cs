// Stand-in for the label engine's LineDrawingParameters: a line for IDrawingContext.DrawLine.
using DYMO.LabelAPI.Interfaces;

namespace DYMO.LabelAPI
{
    public class LineDrawingParameters
    {
        public LineDrawingParameters(ELineType lineType, IDYMOBrush brush, float thickness, DYMOSize size, EDashPattern dashPattern)
        {
            LineType = lineType;
            Brush = brush;
            Thickness = thickness;
            Size = size;
            DashPattern = dashPattern;
        }

        public ELineType LineType { get; }
        public IDYMOBrush Brush { get; }
        public float Thickness { get; }
        public DYMOSize Size { get; }
        public EDashPattern DashPattern { get; }
    }
}
