// Stand-in for the label engine's label factory (see stubs/README.md).
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.LabelAPI.Interfaces
{
    /// <summary>Makes labels: new, from XML, or from an existing label on another consumable.</summary>
    public static class LabelFactory
    {
        public static ILabel<ILayoutManager> Create(ILabelInfo<IPaperInfo> labelInfo, ILayoutManager layoutManager, float minimumLength = 0) =>
            new Label(labelInfo, layoutManager, minimumLength);

        /// <summary>Reads a label; the reader is on (or before) its DYMOLabel element and ends after it.</summary>
        public static ILabel<ILayoutManager> Create(XmlReader reader)
        {
            reader.MoveToContent();
            var label = new Label();
            label.Deserialize(reader);
            return label;
        }

        /// <summary>Reads a label from XML text: a DYMOLabel element, or a DesktopLabel file holding one.</summary>
        public static ILabel<ILayoutManager> FromXml(string xml)
        {
            using var reader = XmlReader.Create(new StringReader(xml));
            reader.MoveToContent();
            if (reader.Name != Label.XML_NAME)
            {
                reader.ReadStartElement();
                while (reader.MoveToContent() == XmlNodeType.Element && reader.Name != Label.XML_NAME)
                    reader.Skip();
            }
            return Create(reader);
        }

        /// <summary>The label's DYMOLabel element as text.</summary>
        public static string ToXml(ILabel<ILayoutManager> label)
        {
            var text = new StringBuilder();
            using (var w = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
                label.Serialize(w);
            return text.ToString();
        }

        /// <summary>The label's objects (copied) on another consumable and layout manager, in the label's orientation.</summary>
        public static ILabel<ILayoutManager> CreateLabelFromExistingLabel(ILabel<ILayoutManager> existing, ILayoutManager layoutManager, ILabelInfo<IPaperInfo> labelInfo, float minimumLength = 0)
        {
            var label = new Label(labelInfo, layoutManager, minimumLength) { Description = existing.Description };
            label.Orientation = existing.Orientation;
            foreach (var o in existing.LayoutManager.LabelObjects)
                layoutManager.LabelObjects.Add((ILabelObject)o.Clone());
            CopyBorder(existing, label);
            return label;
        }

        /// <summary>A Day-of-the-Week template's objects on the consumable, keeping the existing label's orientation.</summary>
        public static ILabel<ILayoutManager> CreateDowLabelFromExistingLabel(ILabel<ILayoutManager> existing, ILayoutManager layoutManager, ILabelInfo<IPaperInfo> labelInfo, ILabel<ILayoutManager> dowTemplate)
        {
            var label = CreateLabelFromExistingLabel(dowTemplate, layoutManager, labelInfo);
            label.Orientation = existing.Orientation;
            return label;
        }

        /// <summary>A renderer for drawing labels at the resolution (the stand-in renderer draws nothing).</summary>
        public static ILabelRenderer CreateRenderer(IResolution resolution) => new LabelRenderer();

        private static void CopyBorder(ISupportsBorder from, ISupportsBorder to)
        {
            to.ShowBorder = from.ShowBorder;
            to.BorderColor = from.BorderColor;
            to.BorderThickness = from.BorderThickness;
            to.BorderStyle = from.BorderStyle;
        }
    }
}
