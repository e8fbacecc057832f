// Stand-in for the label engine's label (see stubs/README.md).
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Xml;

namespace DYMO.LabelAPI
{
    /// <summary>
    /// A label: consumable, orientation, border and layout manager. In XML a &lt;DYMOLabel Version="3"&gt;
    /// element: Description, Orientation, LabelName (the consumable), InitialLength, BorderStyle,
    /// DYMORect (the printable area as designed), BorderColor, BorderThickness, Show_Border, then the layout manager.
    /// </summary>
    public class Label : ILabel<ILayoutManager>, ISupportsFixedLength
    {
        public const string XML_NAME = "DYMOLabel";
        private const string VERSION = "3";

        private ELabelOrientation _orientation;
        private LayoutManager _layoutManager;
        private ILabelInfo<IPaperInfo> _labelInfo;

        public event EventHandler LabelChanged;

        /// <summary>An empty label, filled by Deserialize.</summary>
        public Label() { }

        public Label(ILabelInfo<IPaperInfo> labelInfo, ILayoutManager layoutManager, float minimumLength = 0)
        {
            _labelInfo = labelInfo;
            MinimumLength = minimumLength;
            _orientation = labelInfo.PaperInfo.DefaultOrientation;
            _layoutManager = (LayoutManager)layoutManager;
            Description = "DYMO Label";
            UpdateBounds();
        }

        #region Properties

        public ILayoutManager LayoutManager => _layoutManager;
        public DYMORect LayoutBounds => _layoutManager.LayoutBounds;
        public ILabelInfo<IPaperInfo> LabelInfo
        {
            get => _labelInfo;
            set
            {
                _labelInfo = value;
                UpdateBounds();
                LabelChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public IPaperInfo PaperInfo => LabelInfo?.PaperInfo;
        public string Description { get; set; }

        /// <summary>Shortest length of continuous labels (inches), from the printer.</summary>
        public float MinimumLength { get; set; }

        public ELabelOrientation Orientation
        {
            get => _orientation;
            set
            {
                if (_orientation == value)
                    return;
                _orientation = value;
                UpdateBounds();
                LabelChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public ELabelOrientation RollOrientation => PaperInfo?.DefaultOrientation ?? ELabelOrientation.Portrait;

        public bool IsContinuous => LabelInfo is IContinuousLabelInfo;

        /// <summary>The printable area as designed; for continuous labels as long as the objects need.</summary>
        public DYMORect PrintableArea
        {
            get
            {
                var area = PaperInfo.PrintableArea;
                if (_orientation != PaperInfo.DefaultOrientation)
                    area = new DYMORect(area.Y, area.X, area.Height, area.Width);
                if (!IsContinuous)
                    return area;
                float length = HasFixedLength ? FixedLengthValue : Math.Max(MinimumLength, _layoutManager?.LabelObjects.Count > 0 ? _layoutManager.GetUsedRect().Right - area.X : area.Width);
                return _orientation == ELabelOrientation.Landscape ? new DYMORect(area.X, area.Y, length, area.Height) : new DYMORect(area.X, area.Y, area.Width, length);
            }
        }

        /// <summary>The label's size: the printable area with its margins.</summary>
        public DYMOSize LabelSize
        {
            get
            {
                var a = PrintableArea;
                return new DYMOSize(a.Right + a.X, a.Bottom + a.Y);
            }
        }

        public bool HasFixedLength { get; set; }
        public float FixedLengthValue { get; set; }

        public bool ShowBorder { get; set; }
        public IDYMOBrush BorderColor { get; set; } = new DYMOSolidColorBrush(DYMOColor.Black);
        public float BorderThickness { get; set; } = 1;
        public EBorderStyle BorderStyle { get; set; }

        private void UpdateBounds()
        {
            if (_layoutManager != null && PaperInfo != null)
                _layoutManager.LayoutBounds = PrintableArea;
        }

        #endregion

        #region XML

        public void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement(XML_NAME);
            writer.WriteAttributeString("Version", VERSION);
            LabelXml.Element(writer, "Description", Description);
            LabelXml.Element(writer, "Orientation", Orientation);
            LabelXml.Element(writer, "LabelName", LabelInfo.Name);
            LabelXml.Element(writer, "InitialLength", HasFixedLength ? FixedLengthValue : 0f);
            LabelXml.Element(writer, "BorderStyle", BorderStyle);
            LabelXml.Rect(writer, "DYMORect", PrintableArea);
            LabelXml.Brush(writer, "BorderColor", BorderColor);
            LabelXml.Element(writer, "BorderThickness", BorderThickness);
            LabelXml.Element(writer, "Show_Border", ShowBorder);
            _layoutManager.Serialize(writer);
            writer.WriteEndElement();
        }

        /// <summary>Reads a DYMOLabel element. A LabelName the data file lacks gets a consumable sized from DYMORect.</summary>
        public void Deserialize(XmlReader reader)
        {
            string labelName = null;
            DYMORect rect = null;
            LabelXml.Children(reader, r =>
            {
                switch (r.Name)
                {
                    case "Description": Description = r.ReadElementContentAsString(); return true;
                    case "Orientation": _orientation = LabelXml.Enum<ELabelOrientation>(r); return true;
                    case "LabelName": labelName = LabelXml.Text(r); return true;
                    case "InitialLength": FixedLengthValue = LabelXml.Float(r); HasFixedLength = FixedLengthValue > 0; return true;
                    case "BorderStyle": BorderStyle = LabelXml.Enum<EBorderStyle>(r); return true;
                    case "DYMORect": rect = LabelXml.Rect(r); return true;
                    case "BorderColor": BorderColor = LabelXml.Brush(r) ?? BorderColor; return true;
                    case "BorderThickness": BorderThickness = LabelXml.Float(r); return true;
                    case "Show_Border": ShowBorder = LabelXml.Bool(r); return true;
                    default:
                        var manager = LabelAPI.LayoutManagerFactory.Create(r.Name);
                        if (manager == null)
                            return false;
                        manager.Deserialize(r);
                        _layoutManager = manager;
                        return true;
                }
            });
            _layoutManager ??= new DynamicLayoutManager();
            _labelInfo = LabelData.FindByName(labelName) ?? CustomLabelInfo(labelName, rect);
            UpdateBounds();
        }

        private ILabelInfo<IPaperInfo> CustomLabelInfo(string name, DYMORect rect)
        {
            rect ??= new DYMORect(0, 0, 1, 1);
            bool continuous = _layoutManager is IContinuousLayoutManager;
            var paper = new PaperInfo
            {
                Name = name,
                Width = rect.Height + 2 * rect.Y,
                Height = continuous ? 0 : rect.Width + 2 * rect.X,
                DefaultOrientation = _orientation,
                IsContinuous = continuous,
                PrintableArea = rect,
            };
            LabelInfo info = continuous ? new ContinuousLabelInfo() : new DieCutLabelInfo();
            info.PaperInfo = paper;
            info.Name = info.LongName = info.Description = name;
            info.SKU = name;
            return info;
        }

        #endregion

        /// <summary>A copy made through the label's XML.</summary>
        /// <summary>A label with a barcode or an image needs barcode-and-graphics quality, any other text quality.</summary>
        public Task<EPrintQuality> PrepareForPrintingAsync() =>
            Task.FromResult(LayoutManager.LabelObjects.Any(o => o is IBaseBarcodeObject || o is IImageObject)
                ? EPrintQuality.PrintQualityBarcodeAndGraphics : EPrintQuality.Text);

        public object Clone()
        {
            var text = new StringWriter();
            using (var w = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
                Serialize(w);
            using var r = XmlReader.Create(new StringReader(text.ToString()));
            var clone = LabelFactory.Create(r) as Label;
            clone.MinimumLength = MinimumLength;
            return clone;
        }

        /// <summary>Labels are equal when their XML is.</summary>
        public override bool Equals(object obj) => obj is Label l && LabelFactory.ToXml(l) == LabelFactory.ToXml(this);
        public override int GetHashCode() => Description?.GetHashCode() ?? 0;
    }
}
