// Stand-in for the label engine's address object (see stubs/README.md).
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.LabelAPI.Barcode;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Xml;

namespace DYMO.LabelAPI
{
    /// <summary>An address: a text object whose lines may map data columns, with a postal barcode position.</summary>
    [DYMOLabelObjectExport("AddressObject")]
    public class AddressObject : TextObject, IAddressObject
    {
        private static readonly Regex UsLastLine = new Regex(@"\b[A-Z]{2}\s+\d{5}(-\d{4})?\s*$");

        public AddressObject()
        {
            // The US-address check follows the text.
            PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(FormattedText))
                    RaiseChanged(nameof(ValidateUSAddress));
            };
        }

        public override string XmlName => "AddressObject";

        public bool FromClickingMappingItem { get; set; }

        public bool NeedIntelligentMailBarcode => BarcodePosition != EIMBBarcodePosition.None;

        /// <summary>True when the text looks like a US address (a line ending in a ZIP code); null when it is empty.</summary>
        public override bool? ValidateUSAddress
        {
            get
            {
                var lines = FormattedText.LineTextSpans.Select(l => l.ToString().Trim()).Where(l => l.Length > 0).ToList();
                return lines.Count == 0 ? null : lines.Count >= 2 && UsLastLine.IsMatch(lines.Last());
            }
        }

        protected override void WriteProperties(XmlWriter writer)
        {
            base.WriteProperties(writer);
            LabelXml.Element(writer, "BarcodePosition", BarcodePosition);
        }

        protected override bool ReadProperty(XmlReader reader)
        {
            if (reader.Name != "BarcodePosition")
                return base.ReadProperty(reader);
            BarcodePosition = LabelXml.Enum<EIMBBarcodePosition>(reader);
            return true;
        }
    }
}
