// Stand-in for the label engine's shape and line objects (see stubs/README.md).
using System.Xml;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Xml;

namespace DYMO.LabelAPI
{
    /// <summary>Base of shapes and lines: stroke width and dash pattern.</summary>
    public abstract class BaseShapeObject : BaseLabelObject, IBaseShapeObject
    {
        private float _strokeWidth = 1;
        private EDashPattern _dashPattern;

        public float StrokeWidth { get => _strokeWidth; set => SetField(ref _strokeWidth, value); }
        public EDashPattern DashPattern { get => _dashPattern; set => SetField(ref _dashPattern, value); }

        protected override void WriteProperties(XmlWriter writer)
        {
            LabelXml.Element(writer, "StrokeWidth", StrokeWidth);
            LabelXml.Element(writer, "DashPattern", DashPattern);
        }

        protected override bool ReadProperty(XmlReader reader)
        {
            switch (reader.Name)
            {
                case "StrokeWidth": StrokeWidth = LabelXml.Float(reader); return true;
                case "DashPattern": DashPattern = LabelXml.Enum<EDashPattern>(reader); return true;
                default: return false;
            }
        }
    }

    [DYMOLabelObjectExport("ShapeObject")]
    public class ShapeObject : BaseShapeObject, IShapeObject
    {
        private EShapeType _shapeType;

        public override string XmlName => "ShapeObject";

        public EShapeType ShapeType { get => _shapeType; set => SetField(ref _shapeType, value); }

        /// <summary>An ellipse looks the same turned, so only other shapes rotate.</summary>
        public override bool RotationEnabled => _shapeType != EShapeType.Ellipse;

        protected override void WriteProperties(XmlWriter writer)
        {
            LabelXml.Element(writer, "ShapeType", ShapeType);
            base.WriteProperties(writer);
        }

        protected override bool ReadProperty(XmlReader reader)
        {
            if (reader.Name != "ShapeType")
                return base.ReadProperty(reader);
            ShapeType = LabelXml.Enum<EShapeType>(reader);
            return true;
        }
    }

    [DYMOLabelObjectExport("LineObject")]
    public class LineObject : BaseShapeObject, ILineObject
    {
        private ELineType _lineType;
        private DYMOThickness _margin = new DYMOThickness();

        public override string XmlName => "LineObject";

        public ELineType LineType { get => _lineType; set => SetField(ref _lineType, value); }
        public DYMOThickness Margin { get => _margin; set => SetField(ref _margin, value); }

        protected override void WriteProperties(XmlWriter writer)
        {
            LabelXml.Thickness(writer, "Margin", Margin);
            LabelXml.Element(writer, "LineType", LineType);
            base.WriteProperties(writer);
        }

        protected override bool ReadProperty(XmlReader reader)
        {
            switch (reader.Name)
            {
                case "Margin": Margin = LabelXml.Thickness(reader); return true;
                case "LineType": LineType = LabelXml.Enum<ELineType>(reader); return true;
                default: return base.ReadProperty(reader);
            }
        }
    }
}
