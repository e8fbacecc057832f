// Stand-in for the label engine's image object (see stubs/README.md).
using System;
using System.Xml;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Xml;

namespace DYMO.LabelAPI
{
    /// <summary>An image held as base64 data.</summary>
    [DYMOLabelObjectExport("ImageObject")]
    public class ImageObject : BaseLabelObject, IImageObject
    {
        private string _data = string.Empty;
        private EScaleMode _scaleMode;

        public override string XmlName => "ImageObject";

        public string Data { get => _data; set => SetField(ref _data, value ?? string.Empty); }
        public EScaleMode ScaleMode { get => _scaleMode; set => SetField(ref _scaleMode, value); }

        /// <summary>True when the data is valid base64.</summary>
        public override bool IsValidRender => Convert.TryFromBase64String(_data, new byte[_data.Length], out _);

        protected override void WriteProperties(XmlWriter writer)
        {
            LabelXml.Element(writer, "ScaleMode", ScaleMode);
            LabelXml.Element(writer, "Data", Data);
        }

        protected override bool ReadProperty(XmlReader reader)
        {
            switch (reader.Name)
            {
                case "ScaleMode": ScaleMode = LabelXml.Enum<EScaleMode>(reader); return true;
                case "Data": Data = LabelXml.Text(reader); return true;
                default: return false;
            }
        }
    }
}
