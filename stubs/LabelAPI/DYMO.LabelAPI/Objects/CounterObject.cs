// Stand-in for the label engine's counter object (see stubs/README.md).
using System.Globalization;
using System.Xml;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;
using DYMO.LabelAPI.Xml;

namespace DYMO.LabelAPI
{
    /// <summary>A number that starts at StartAt and moves by Increment after each printed label.</summary>
    [DYMOLabelObjectExport("CounterObject")]
    public class CounterObject : PrePostTextObject, ICounterObject, IUpdateAfterPrint
    {
        private int _startAt = 1;
        private int _increment = 1;
        private int _current = 1;
        private bool _printLeadingZeros;
        private int _textWidth = 3;

        public override string XmlName => "CounterObject";

        public int StartAt { get => _startAt; set { if (SetField(ref _startAt, value)) Current = value; } }
        public int Increment { get => _increment; set => SetField(ref _increment, value); }
        public int Current { get => _current; set { if (SetField(ref _current, value)) RefreshText(); } }
        public bool PrintLeadingZeros { get => _printLeadingZeros; set { if (SetField(ref _printLeadingZeros, value)) RefreshText(); } }
        public int TextWidth { get => _textWidth; set { if (SetField(ref _textWidth, value)) RefreshText(); } }

        protected override string Value => _current.ToString(_printLeadingZeros ? new string('0', System.Math.Max(1, _textWidth)) : "0", CultureInfo.InvariantCulture);

        public void UpdateAfterPrint() => Current += Increment;

        protected override void WriteProperties(XmlWriter writer)
        {
            LabelXml.Element(writer, "Start", StartAt);
            LabelXml.Element(writer, "Current", Current);
            LabelXml.Element(writer, "Increment", Increment);
            LabelXml.Element(writer, "PrintLeadingZeros", PrintLeadingZeros);
            LabelXml.Element(writer, "TextWidth", TextWidth);
            base.WriteProperties(writer);
        }

        protected override bool ReadProperty(XmlReader reader)
        {
            switch (reader.Name)
            {
                case "Start": _startAt = LabelXml.Int(reader); return true;
                case "Current": Current = LabelXml.Int(reader); return true;
                case "Increment": Increment = LabelXml.Int(reader); return true;
                case "PrintLeadingZeros": PrintLeadingZeros = LabelXml.Bool(reader); return true;
                case "TextWidth": TextWidth = LabelXml.Int(reader); return true;
                default: return base.ReadProperty(reader);
            }
        }
    }
}
