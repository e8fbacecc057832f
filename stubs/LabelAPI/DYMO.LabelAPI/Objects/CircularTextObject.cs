// Stand-in for the label engine's circular text object (see stubs/README.md).
using System.Xml;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Xml;

namespace DYMO.LabelAPI
{
    /// <summary>Text along an arc.</summary>
    [DYMOLabelObjectExport("CircularTextObject")]
    public class CircularTextObject : BaseLabelObject, ICircularTextObject
    {
        private DYMOFormattedText _formattedText;
        private float _arcAngle = 180;
        private bool _isTextInside;

        public CircularTextObject()
        {
            FormattedText = new DYMOFormattedText(string.Empty, new FontInfo(), EHorizAlignment.Center, EVertAlignment.Middle);
        }

        public override string XmlName => "CircularTextObject";

        public DYMOFormattedText FormattedText
        {
            get => _formattedText;
            set
            {
                if (_formattedText != null)
                    _formattedText.FormattedTextChanged -= OnFormattedTextChanged;
                _formattedText = value ?? new DYMOFormattedText();
                _formattedText.FormattedTextChanged += OnFormattedTextChanged;
                RaiseChanged(nameof(FormattedText));
            }
        }

        private void OnFormattedTextChanged(object sender, DYMOFormattedTextChangedEventArgs e) => RaiseChanged(nameof(FormattedText), e);

        public float ArcAngle { get => _arcAngle; set => SetField(ref _arcAngle, value); }
        public bool IsTextInside { get => _isTextInside; set => SetField(ref _isTextInside, value); }

        protected override void WriteProperties(XmlWriter writer)
        {
            LabelXml.Element(writer, "ArcAngle", ArcAngle);
            LabelXml.Element(writer, "IsTextInside", IsTextInside);
            LabelXml.FormattedText(writer, FormattedText);
        }

        protected override bool ReadProperty(XmlReader reader)
        {
            switch (reader.Name)
            {
                case "ArcAngle": ArcAngle = LabelXml.Float(reader); return true;
                case "IsTextInside": IsTextInside = LabelXml.Bool(reader); return true;
                case "FormattedText": FormattedText = LabelXml.FormattedText(reader); return true;
                default: return false;
            }
        }
    }
}
