// Stand-in for the label engine's base of generated-text objects (see stubs/README.md).
using System.Xml;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Xml;

namespace DYMO.LabelAPI
{
    /// <summary>A text object whose text is Prefix + a made value + Postfix, in the first span's font.</summary>
    public abstract class PrePostTextObject : TextObject, IPrePostTextObject
    {
        private string _prefix = string.Empty;
        private string _postfix = string.Empty;

        protected PrePostTextObject()
        {
            RefreshText();
        }

        public string Prefix { get => _prefix; set { if (SetField(ref _prefix, value ?? string.Empty)) RefreshText(); } }
        public string Postfix { get => _postfix; set { if (SetField(ref _postfix, value ?? string.Empty)) RefreshText(); } }

        /// <summary>The made value.</summary>
        protected abstract string Value { get; }

        /// <summary>Puts the current text into the formatted text.</summary>
        protected void RefreshText()
        {
            FormattedText.SetString(Prefix + Value + Postfix, null);
        }

        protected override void WriteProperties(XmlWriter writer)
        {
            LabelXml.Element(writer, "Prefix", Prefix);
            LabelXml.Element(writer, "Postfix", Postfix);
            base.WriteProperties(writer);
        }

        protected override bool ReadProperty(XmlReader reader)
        {
            switch (reader.Name)
            {
                case "Prefix": Prefix = reader.ReadElementContentAsString(); return true;
                case "Postfix": Postfix = reader.ReadElementContentAsString(); return true;
                case "FormattedText": base.ReadProperty(reader); RefreshText(); return true;
                default: return base.ReadProperty(reader);
            }
        }
    }
}
