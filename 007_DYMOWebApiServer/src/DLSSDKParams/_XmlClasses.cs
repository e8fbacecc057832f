/*
 * Maps label render, print and data-set XML onto classes that XmlSerializer can read and write.
 * The data set nests LabelSet, then LabelRecord, then ObjectData, and Color holds ARGB bytes that
 * convert to and from System.Drawing.Color. Parameterless constructors set the defaults that
 * remain for any element the XML omits, because the serializer creates the object first and then
 * assigns only the elements it finds.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DYMO.WebApi.Server.DLSSDKParams
{
    [XmlRoot(ElementName = "LabelRenderParams")]
    public class LabelRenderParams
    {
        [XmlElement(ElementName = "LabelColor")]
        public Color LabelColor { get; set; }
        [XmlElement(ElementName = "ShadowColor")]
        public Color ShadowColor { get; set; }
        [XmlElement(ElementName = "ShadowDepth")]
        public double ShadowDepth { get; set; }
        [XmlElement(ElementName = "FlowDirection")]
        public EFlowDirection FlowDirection { get; set; }
        [XmlElement(ElementName = "PngUseDisplayResolution")]
        public bool PngUseDisplayResolution { get; set; }

        /// <summary>
        /// Defaults for any element the XML omits: an opaque white label, an opaque black shadow at
        /// depth 5, left-to-right flow and PNG output at display resolution.
        /// </summary>
        public LabelRenderParams()
        {
            this.LabelColor = DYMO.WebApi.Server.DLSSDKParams.Colors.White;
            this.ShadowColor = DYMO.WebApi.Server.DLSSDKParams.Colors.Black;
            this.ShadowDepth = 5.0;
            this.FlowDirection = EFlowDirection.LeftToRight;
            this.PngUseDisplayResolution = true;
        }
        public LabelRenderParams(Color labelColor, Color shadowColor,
        double shadowDepth, EFlowDirection flowDirection, bool useDisplayResolution)
        {
            this.LabelColor = labelColor;
            this.ShadowColor = shadowColor;
            this.ShadowDepth = shadowDepth;
            this.FlowDirection = flowDirection;
            this.PngUseDisplayResolution = useDisplayResolution;
        }
    }

    /// <summary>
    /// The public settable properties and the parameterless constructor let XmlSerializer write A,
    /// R, G and B as child elements and read them back.
    /// </summary>
    public class Color
    {
        private byte _a;
        private byte _r;
        private byte _g;
        private byte _b;

        public byte A { get => _a; set => _a = value; }
        public byte R { get => _r; set => _r = value; }
        public byte G { get => _g; set => _g = value; }
        public byte B { get => _b; set => _b = value; }


        internal Color(System.Drawing.Color c)
        {
            this._a = c.A;
            this._r = c.R;
            this._g = c.G;
            this._b = c.B;
        }

        /// <summary>
        /// Reverses the internal constructor so values survive a round trip. For example,
        /// Colors.Transparent (0, 255, 255, 255) becomes a System.Drawing.Color with alpha 0, which
        /// is fully transparent white.
        /// </summary>
        internal static System.Drawing.Color ToColor(Color c)
        {
            return System.Drawing.Color.FromArgb(c.A, c.R, c.G, c.B);
        }

        /// <summary>
        /// Alpha comes first, then red, green and blue, so each entry in Colors starts with its
        /// alpha byte.
        /// </summary>
        public Color(byte a, byte r, byte g, byte b)
        {
            this._a = a;
            this._r = r;
            this._g = g;
            this._b = b;
        }

        /// <summary>
        /// The three-byte form always gives an opaque colour with alpha 255, so Color(0, 0, 0) has
        /// the same bytes as Colors.Black.
        /// </summary>
        public Color(byte r, byte g, byte b)
        {
            this._a = 255;
            this._r = r;
            this._g = g;
            this._b = b;
        }

        /// <summary>
        /// XmlSerializer needs this constructor. It leaves all four bytes at 0, which is
        /// transparent black, until the XML sets them.
        /// </summary>
        public Color() { }
    }

    /// <summary>
    /// The fields are readonly, but Color is a mutable class. Setting A, R, G or B on one of these
    /// shared instances changes it everywhere, including the defaults of new LabelRenderParams.
    /// </summary>
    public static class Colors
    {
        public static readonly Color Black = new Color(255, 0, 0, 0);
        public static readonly Color LightGray = new Color(255, 211, 211, 211);
        public static readonly Color Gray = new Color(255, 128, 128, 128);
        public static readonly Color DarkGray = new Color(255, 169, 169, 169);
        public static readonly Color White = new Color(255, 255, 255, 255);
        public static readonly Color Transparent = new Color(0, 255, 255, 255);
    }

    /// <summary>
    /// Name becomes an attribute and Text becomes the element's inner text, so &lt;ObjectData
    /// Name="X"&gt;abc&lt;/ObjectData&gt; gives Name "X" and Text "abc".
    /// </summary>
    [XmlRoot(ElementName = "ObjectData")]
    public class ObjectData
    {
        [XmlAttribute(AttributeName = "Name")]
        public string Name { get; set; }
        [XmlText]
        public string Text { get; set; }
    }

    [XmlRoot(ElementName = "LabelRecord")]
    public class LabelRecord
    {
        /// <summary>
        /// XmlElement on a list writes each item as a repeated ObjectData element directly inside
        /// LabelRecord, with no wrapping element; LabelSet does the same with LabelRecord.
        /// </summary>
        [XmlElement(ElementName = "ObjectData")]
        public List<ObjectData> ObjectDataList { get; set; }
    }

    [XmlRoot(ElementName = "LabelSet")]
    public class LabelSet
    {
        [XmlElement(ElementName = "LabelRecord")]
        public List<LabelRecord> LabelRecordList { get; set; }
    }

    public class PrintParams
    {
        [XmlElement(ElementName = "JobTitle")]
        public string JobTitle { get; set; }
        [XmlElement(ElementName = "Copies")]
        public int Copies { get; set; }
        [XmlElement(ElementName = "FlowDirection")]
        public EFlowDirection FlowDirection { get; set; }
    }

    /// <summary>
    /// specific for LabelWriter printers
    /// </summary>
    [XmlRoot(ElementName = "LabelWriterPrintParams")]
    public class LabelWriterPrintParams : PrintParams
    {
        [XmlElement(ElementName = "PrintQuality")]
        public ELabelWriterPrintQuality PrintQuality { get; set; }
        /// <summary>
        /// The property is RollSelection, but its XML element is named TwinTurboRoll.
        /// </summary>
        [XmlElement(ElementName = "TwinTurboRoll")]
        public ERollSelection RollSelection { get; set; }

        /// <summary>
        /// Copies defaults to 1 when the XML leaves it out; print quality and roll selection stay
        /// at the zero values of their enums.
        /// </summary>
        public LabelWriterPrintParams()
        {
            this.Copies = 1;
        }

        public LabelWriterPrintParams(int copies, string jobDesctiption, EFlowDirection flowDirection,
            ERollSelection rollSelection, ELabelWriterPrintQuality printQuality)
        {
            this.Copies = copies;
            this.JobTitle = jobDesctiption;
            this.FlowDirection = flowDirection;
            this.RollSelection = rollSelection;
            this.PrintQuality = printQuality;
        }
        
    }

    /// <summary>
    /// specific for Tape printers
    /// </summary>
    [XmlRoot(ElementName = "TapePrintParams")]
    public class TapePrintParams : PrintParams
    {
        [XmlElement(ElementName = "Alignment")]
        public ETapeAlignment TapeAlignment { get; set; }
        [XmlElement(ElementName = "CutMode")]
        public ETapeCutMode TapeCutMode { get; set; }

        /// <summary>
        /// Defaults to centred alignment with automatic cutting. Copies is not set here, so it
        /// stays at the int default unless the XML supplies it.
        /// </summary>
        public TapePrintParams()
        {
            this.TapeAlignment = ETapeAlignment.Center;
            this.TapeCutMode = ETapeCutMode.AutoCut;
        }

        public TapePrintParams(int copies, string jobDesctiption, EFlowDirection flowDirection,
            ETapeAlignment tapeAlignment, ETapeCutMode tapeCutMode)
        {
            this.Copies = copies;
            this.JobTitle = jobDesctiption;
            this.FlowDirection = flowDirection;
            this.TapeAlignment = tapeAlignment;
            this.TapeCutMode = tapeCutMode;
        }

    }
}
