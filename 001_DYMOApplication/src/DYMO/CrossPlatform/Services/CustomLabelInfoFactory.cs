/*
 * Turns a CustomLabels XML text into label infos and back again. Read parses each CustomLabel
 * element into a PaperInfo, with sizes read in the invariant culture and a printable area inset by
 * the margin, wraps it in a continuous or die-cut label info, and reports the one marked current.
 * Write emits the same attributes except Current. The shared Instance only holds the
 * CustomLabelInfos list; Read and Write are static and leave that list alone.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services
{
    /// <summary>
    /// The custom label infos the user imported, and their file form:
    /// &lt;CustomLabels&gt;&lt;CustomLabel SKU="" Name="" Width="" Height="" Continuous="False"
    /// Families="LabelWriter;LabelWriterXL" Current="False"/&gt;…&lt;/CustomLabels&gt;, sizes in
    /// inches (a continuous label has no height). The printable area is the label less a margin.
    /// </summary>
    public class CustomLabelInfoFactory
    {
        #region constants

        /// <summary>
        /// The margin in inches on each edge: a 2.25 x 1.25 label gets a printable area at (0.06,
        /// 0.06) that is 2.13 x 1.13.
        /// </summary>
        private const float MARGIN = 0.06f;

        #endregion

        #region properties

        public static CustomLabelInfoFactory Instance { get; } = new CustomLabelInfoFactory();

        public List<ILabelInfo<IPaperInfo>> CustomLabelInfos { get; set; } = new List<ILabelInfo<IPaperInfo>>();

        #endregion

        #region methods

        /// <param name="current">The label marked Current="True", else null.</param>
        /// <exception cref="XmlException">The text is not a custom label list.</exception>
        public static List<ILabelInfo<IPaperInfo>> Read(TextReader text, out ILabelInfo<IPaperInfo> current)
        {
            current = null;
            var labels = new List<ILabelInfo<IPaperInfo>>();
            XElement root = XDocument.Load(text).Root;
            // A root with any other name is refused before any label is built.
            if (root?.Name != "CustomLabels")
                throw new XmlException("The file holds no custom labels.");

            foreach (XElement element in root.Elements("CustomLabel"))
            {
                // Only the exact text "True" counts, so a missing attribute or "true" gives a
                // die-cut label.
                bool continuous = (string)element.Attribute("Continuous") == "True";
                float width = Float(element, "Width");
                // The Height of a continuous label is not read, so it may be absent; the height is
                // then 0, and the printable height is held at 0 by Math.Max instead of going to
                // -0.12.
                float height = continuous ? 0 : Float(element, "Height");
                var paper = new PaperInfo
                {
                    Name = (string)element.Attribute("Name"),
                    Width = width,
                    Height = height,
                    IsContinuous = continuous,
                    DefaultOrientation = ELabelOrientation.Landscape,
                    PrinterFamilies = ((string)element.Attribute("Families") ?? string.Empty).Split(';', StringSplitOptions.RemoveEmptyEntries),
                    PrintableArea = new DYMORect(MARGIN, MARGIN, Math.Max(0, width - 2 * MARGIN), Math.Max(0, height - 2 * MARGIN)),
                };
                LabelInfo label = continuous ? new ContinuousLabelInfo() : new DieCutLabelInfo();
                label.PaperInfo = paper;
                label.SKU = (string)element.Attribute("SKU");
                label.Name = paper.Name;
                label.LongName = paper.Name;
                label.Description = paper.Name;
                label.LabelApplications = new[] { "Blank" };
                labels.Add(label);
                // When several elements are marked current, the last one read wins, since each
                // overwrites current.
                if ((string)element.Attribute("Current") == "True")
                    current = label;
            }
            return labels;
        }

        public static string Write(IEnumerable<ILabelInfo<IPaperInfo>> labels)
        {
            // Current is not written, so reading this text back reports no current label. A
            // continuous label's Height is written but ignored on read, and a null SKU or Name
            // comes back as an empty string.
            var root = new XElement("CustomLabels", labels.Select(l => new XElement("CustomLabel",
                new XAttribute("SKU", l.SKU ?? string.Empty),
                new XAttribute("Name", l.Name ?? string.Empty),
                new XAttribute("Width", l.PaperInfo.Width.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("Height", l.PaperInfo.Height.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("Continuous", l is IContinuousLabelInfo ? "True" : "False"),
                new XAttribute("Families", string.Join(";", l.PaperInfo.PrinterFamilies)))));
            return root.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// The invariant culture matches Write, so "2.25" parses the same under a culture that uses
        /// a decimal comma. A missing attribute raises XmlException; malformed text gets the
        /// exception float.Parse raises.
        /// </summary>
        private static float Float(XElement element, string name) =>
            float.Parse((string)element.Attribute(name) ?? throw new XmlException($"A custom label has no {name}."), CultureInfo.InvariantCulture);

        #endregion
    }
}
