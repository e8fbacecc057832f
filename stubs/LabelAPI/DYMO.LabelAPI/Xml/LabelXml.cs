// Stand-in for the label engine's label XML reading and writing helpers (see stubs/README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.LabelAPI.Xml
{
    /// <summary>
    /// Writes and reads the pieces of label XML: values as element text, colours as
    /// &lt;SolidColorBrush&gt;&lt;Color A R G B/&gt;&lt;/SolidColorBrush&gt;, points, sizes, margins, fonts and formatted text.
    /// Readers start on the element and leave the reader after its end; unknown elements are skipped.
    /// </summary>
    public static class LabelXml
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        #region Writing

        public static void Element(XmlWriter w, string name, object value) => w.WriteElementString(name, Format(value));

        public static string Format(object value) => value switch
        {
            null => string.Empty,
            bool b => b ? "True" : "False",
            float f => f.ToString(Inv),
            double d => d.ToString(Inv),
            DateTime t => t.ToString("o", Inv),
            Enum e => EnumName(e),
            IFormattable f => f.ToString(null, Inv),
            _ => value.ToString(),
        };

        /// <summary>The first declared name of the value: enums give other names to the same values, and files use the first.</summary>
        private static string EnumName(Enum value) =>
            value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(f => Equals(f.GetValue(null), value))?.Name ?? value.ToString();

        public static void Brush(XmlWriter w, string name, IDYMOBrush brush)
        {
            w.WriteStartElement(name);
            if (brush is DYMOSolidColorBrush solid)
            {
                w.WriteStartElement("SolidColorBrush");
                Color(w, solid.Color ?? DYMOColor.Transparent);
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }

        public static void Color(XmlWriter w, DYMOColor c)
        {
            w.WriteStartElement("Color");
            w.WriteAttributeString("A", Format(c.A));
            w.WriteAttributeString("R", Format(c.R));
            w.WriteAttributeString("G", Format(c.G));
            w.WriteAttributeString("B", Format(c.B));
            w.WriteEndElement();
        }

        public static void Point(XmlWriter w, DYMOPoint p)
        {
            w.WriteStartElement("DYMOPoint");
            Element(w, "X", p.X);
            Element(w, "Y", p.Y);
            w.WriteEndElement();
        }

        public static void Size(XmlWriter w, DYMOSize s)
        {
            w.WriteStartElement("Size");
            Element(w, "Width", s.Width);
            Element(w, "Height", s.Height);
            w.WriteEndElement();
        }

        public static void Rect(XmlWriter w, string name, DYMORect r)
        {
            w.WriteStartElement(name);
            Point(w, r.Location);
            Size(w, r.Size);
            w.WriteEndElement();
        }

        /// <summary>&lt;name&gt;&lt;DYMOThickness Left Top Right Bottom /&gt;&lt;/name&gt;</summary>
        public static void Thickness(XmlWriter w, string name, DYMOThickness t)
        {
            w.WriteStartElement(name);
            w.WriteStartElement("DYMOThickness");
            w.WriteAttributeString("Left", Format(t.Left));
            w.WriteAttributeString("Top", Format(t.Top));
            w.WriteAttributeString("Right", Format(t.Right));
            w.WriteAttributeString("Bottom", Format(t.Bottom));
            w.WriteEndElement();
            w.WriteEndElement();
        }

        public static void Font(XmlWriter w, FontInfo f)
        {
            w.WriteStartElement("FontInfo");
            Element(w, "FontName", f.FontName);
            Element(w, "FontSize", f.FontSize);
            Element(w, "IsBold", f.IsBold);
            Element(w, "IsItalic", f.IsItalic);
            Element(w, "IsUnderline", f.IsUnderline);
            Brush(w, "FontBrush", f.FontBrush);
            w.WriteEndElement();
        }

        public static void FormattedText(XmlWriter w, DYMOFormattedText t)
        {
            w.WriteStartElement("FormattedText");
            Element(w, "FitMode", t.FitMode);
            Element(w, "HorizontalAlignment", t.HorizontalAlignment);
            Element(w, "VerticalAlignment", t.VerticalAlignment);
            Element(w, "IsVertical", t.IsVertical);
            foreach (var line in t.LineTextSpans)
            {
                w.WriteStartElement("LineTextSpan");
                foreach (var span in line.TextSpans)
                {
                    bool mapped = span is DataMappingTextSpan;
                    w.WriteStartElement(mapped ? "DataMappingTextSpan" : "TextSpan");
                    Element(w, mapped ? "ColumnName" : "Text", mapped ? ((DataMappingTextSpan)span).ColumnName : span.Text);
                    if (span is DataMappingTextSpan { MappedValue: not null } row)
                        Element(w, "MappedValue", row.MappedValue);
                    Font(w, span.FontInformation);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }

        #endregion

        #region Reading

        /// <summary>Calls read for each child element of the current element (read must consume the child, or return false to skip it).</summary>
        public static void Children(XmlReader r, Func<XmlReader, bool> read)
        {
            r.MoveToContent();
            if (r.IsEmptyElement)
            {
                r.Read();
                r.MoveToContent();
                return;
            }
            r.ReadStartElement();
            while (r.MoveToContent() != XmlNodeType.EndElement && !r.EOF)
            {
                if (r.NodeType != XmlNodeType.Element)
                    r.Read();
                else if (!read(r))
                    r.Skip();
            }
            r.ReadEndElement();
            // Whitespace after the element is passed, so a caller reading on finds the next element.
            r.MoveToContent();
        }

        public static string Text(XmlReader r) => r.ReadElementContentAsString().Trim();

        public static float Float(XmlReader r) => float.Parse(Text(r), NumberStyles.Float, Inv);

        public static int Int(XmlReader r) => int.Parse(Text(r), NumberStyles.Integer, Inv);

        public static bool Bool(XmlReader r) => bool.Parse(Text(r));

        public static DateTime Date(XmlReader r) => DateTime.Parse(Text(r), Inv, DateTimeStyles.RoundtripKind);

        /// <summary>An enum value by name; an unknown name gives the default.</summary>
        public static T Enum<T>(XmlReader r) where T : struct => System.Enum.TryParse(Text(r), true, out T v) ? v : default;

        public static IDYMOBrush Brush(XmlReader r)
        {
            IDYMOBrush brush = null;
            Children(r, c =>
            {
                if (c.Name != "SolidColorBrush")
                    return false;
                var solid = new DYMOSolidColorBrush();
                Children(c, cc =>
                {
                    if (cc.Name != "Color")
                        return false;
                    solid.Color = Color(cc);
                    return true;
                });
                brush = solid;
                return true;
            });
            return brush;
        }

        public static DYMOColor Color(XmlReader r)
        {
            float Attr(string n) => float.Parse(r.GetAttribute(n) ?? "0", NumberStyles.Float, Inv);
            var c = new DYMOColor(Attr("R"), Attr("G"), Attr("B"), Attr("A"));
            r.Skip();
            return c;
        }

        public static DYMOThickness Thickness(XmlReader r)
        {
            var t = new DYMOThickness();
            Children(r, c =>
            {
                if (c.Name != "DYMOThickness")
                    return false;
                float Attr(string n) => float.Parse(c.GetAttribute(n) ?? "0", NumberStyles.Float, Inv);
                t = new DYMOThickness { Left = Attr("Left"), Top = Attr("Top"), Right = Attr("Right"), Bottom = Attr("Bottom") };
                c.Skip();
                return true;
            });
            return t;
        }

        public static DYMOPoint Point(XmlReader r)
        {
            var p = new DYMOPoint();
            Children(r, c =>
            {
                switch (c.Name)
                {
                    case "X": p.X = Float(c); return true;
                    case "Y": p.Y = Float(c); return true;
                    default: return false;
                }
            });
            return p;
        }

        public static DYMOSize Size(XmlReader r)
        {
            var s = new DYMOSize();
            Children(r, c =>
            {
                switch (c.Name)
                {
                    case "Width": s.Width = Float(c); return true;
                    case "Height": s.Height = Float(c); return true;
                    default: return false;
                }
            });
            return s;
        }

        public static DYMORect Rect(XmlReader r)
        {
            var rect = new DYMORect();
            Children(r, c =>
            {
                switch (c.Name)
                {
                    case "DYMOPoint": rect.Location = Point(c); return true;
                    case "Size": rect.Size = Size(c); return true;
                    default: return false;
                }
            });
            return rect;
        }

        public static FontInfo Font(XmlReader r)
        {
            var f = new FontInfo();
            Children(r, c =>
            {
                switch (c.Name)
                {
                    case "FontName": f.FontName = Text(c); return true;
                    case "FontSize": f.FontSize = Float(c); return true;
                    case "IsBold": f.IsBold = Bool(c); return true;
                    case "IsItalic": f.IsItalic = Bool(c); return true;
                    case "IsUnderline": f.IsUnderline = Bool(c); return true;
                    case "FontBrush": f.FontBrush = Brush(c) ?? f.FontBrush; return true;
                    default: return false;
                }
            });
            return f;
        }

        public static DYMOFormattedText FormattedText(XmlReader r)
        {
            var t = new DYMOFormattedText();
            Children(r, c =>
            {
                switch (c.Name)
                {
                    case "FitMode": t.FitMode = Enum<ETextFitMode>(c); return true;
                    case "HorizontalAlignment": t.HorizontalAlignment = Enum<EHorizAlignment>(c); return true;
                    case "VerticalAlignment": t.VerticalAlignment = Enum<EVertAlignment>(c); return true;
                    case "IsVertical": t.IsVertical = Bool(c); return true;
                    case "LineTextSpan":
                        var line = new LineTextSpan();
                        Children(c, s =>
                        {
                            if (s.Name != "TextSpan" && s.Name != "DataMappingTextSpan")
                                return false;
                            bool mapped = s.Name == "DataMappingTextSpan";
                            string text = string.Empty;
                            FontInfo font = null;
                            Children(s, p =>
                            {
                                switch (p.Name)
                                {
                                    case "Text": case "ColumnName": text = p.ReadElementContentAsString(); return true;
                                    case "FontInfo": font = Font(p); return true;
                                    default: return false;
                                }
                            });
                            line.TextSpans.Add(mapped ? new DataMappingTextSpan(text, font, t.FitMode) : new TextSpan(text, font, t.FitMode));
                            return true;
                        });
                        t.AddLine(line);
                        return true;
                    default: return false;
                }
            });
            return t;
        }

        #endregion
    }
}
