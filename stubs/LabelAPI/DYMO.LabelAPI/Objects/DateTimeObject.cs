// Stand-in for the label engine's date/time object (see stubs/README.md).
using System;
using System.Globalization;
using System.Xml;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Xml;

namespace DYMO.LabelAPI
{
    /// <summary>The date and/or time, fixed (IsStatic) or of the moment the text is made.</summary>
    [DYMOLabelObjectExport("DateTimeObject")]
    public class DateTimeObject : PrePostTextObject, IDateTimeObject
    {
        private EDateFormat _dateFormat;
        private ETimeFormat _timeFormat;
        private bool _use24HourTime;
        private bool _isStatic;
        private DateTime _staticDateTime = DateTime.Now;

        public override string XmlName => "DateTimeObject";

        public EDateFormat Format { get => _dateFormat; set { if (SetField(ref _dateFormat, value)) RefreshText(); } }
        public ETimeFormat TimeFormat { get => _timeFormat; set { if (SetField(ref _timeFormat, value)) RefreshText(); } }
        public bool Use24HourTime { get => _use24HourTime; set { if (SetField(ref _use24HourTime, value)) RefreshText(); } }
        public bool IsStatic { get => _isStatic; set { if (SetField(ref _isStatic, value)) RefreshText(); } }
        public DateTime StaticDateTime { get => _staticDateTime; set { if (SetField(ref _staticDateTime, value)) RefreshText(); } }

        /// <summary>Makes the text again, so an object that is not static shows the time of now.</summary>
        public void UpdateTime() => RefreshText();

        protected override string Value => DateUtility.GetDateString(_isStatic ? _staticDateTime : DateTime.Now, _dateFormat, CultureInfo.CurrentCulture, _timeFormat, _use24HourTime);

        protected override void WriteProperties(XmlWriter writer)
        {
            LabelXml.Element(writer, "DateTimeFormat", Format);
            LabelXml.Element(writer, "TimeFormat", TimeFormat);
            LabelXml.Element(writer, "Use24HourTime", Use24HourTime);
            LabelXml.Element(writer, "IsStatic", IsStatic);
            LabelXml.Element(writer, "StaticDateTime", StaticDateTime);
            base.WriteProperties(writer);
        }

        protected override bool ReadProperty(XmlReader reader)
        {
            switch (reader.Name)
            {
                case "DateTimeFormat": Format = LabelXml.Enum<EDateFormat>(reader); return true;
                case "TimeFormat": TimeFormat = LabelXml.Enum<ETimeFormat>(reader); return true;
                case "Use24HourTime": Use24HourTime = LabelXml.Bool(reader); return true;
                case "IsStatic": IsStatic = LabelXml.Bool(reader); return true;
                case "StaticDateTime": StaticDateTime = LabelXml.Date(reader); return true;
                default: return base.ReadProperty(reader);
            }
        }
    }
}
