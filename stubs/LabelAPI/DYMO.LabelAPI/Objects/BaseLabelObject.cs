// Stand-in for the label engine's base of label objects (see stubs/README.md).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Xml;

namespace DYMO.LabelAPI
{
    /// <summary>
    /// Base of the label objects. A property change raises PropertyChanged and ContentChanged.
    /// In XML an object is one element named after its kind: name, brushes, rotation, border,
    /// alignment, then its own properties, then ObjectLayout.
    /// </summary>
    public abstract class BaseLabelObject : ILabelObject
    {
        private string _name;
        private ERotation _rotation;
        private EHorizAlignment _horizontalAlignment = EHorizAlignment.Center;
        private EVertAlignment _verticalAlignment = EVertAlignment.Middle;
        private IDYMOBrush _backgroundBrush = Brushes.Transparent;
        private IDYMOBrush _strokeBrush = new DYMOSolidColorBrush(DYMOColor.Black);
        private IDYMOBrush _fillBrush = Brushes.Transparent;
        private IDYMOBrush _borderColor = new DYMOSolidColorBrush(DYMOColor.Black);
        private bool _showBorder;
        private float _borderThickness = 1;
        private EBorderStyle _borderStyle;

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<LabelObjectContentChangedEventArgs> ContentChanged;

        protected BaseLabelObject()
        {
            Layout.OnLocationChanged += (s, e) => RaiseChanged(nameof(Layout));
            Layout.OnSizeChanged += (s, e) => RaiseChanged(nameof(Layout));
        }

        /// <summary>The XML element name of the kind.</summary>
        public abstract string XmlName { get; }

        #region Properties

        public string Name { get => _name; set => SetField(ref _name, value); }
        public ObjectLayout Layout { get; } = new ObjectLayout();
        public ERotation Rotation { get => _rotation; set => SetField(ref _rotation, value); }
        public virtual bool RotationEnabled => true;
        public EHorizAlignment HorizontalAlignment { get => _horizontalAlignment; set => SetField(ref _horizontalAlignment, value); }
        public EVertAlignment VerticalAlignment { get => _verticalAlignment; set => SetField(ref _verticalAlignment, value); }
        public IDYMOBrush BackgroundBrush { get => _backgroundBrush; set => SetField(ref _backgroundBrush, value); }
        public IDYMOBrush StrokeBrush { get => _strokeBrush; set => SetField(ref _strokeBrush, value); }
        public IDYMOBrush FillBrush { get => _fillBrush; set => SetField(ref _fillBrush, value); }
        public bool ShowBorder { get => _showBorder; set => SetField(ref _showBorder, value); }
        public IDYMOBrush BorderColor { get => _borderColor; set => SetField(ref _borderColor, value); }
        public float BorderThickness { get => _borderThickness; set => SetField(ref _borderThickness, value); }
        public EBorderStyle BorderStyle { get => _borderStyle; set => SetField(ref _borderStyle, value); }
        public virtual bool IsValidRender => true;

        #endregion

        #region Change notification

        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            RaiseChanged(propertyName);
            return true;
        }

        /// <summary>Raises the change of a property; the designer's view models call it by reflection.</summary>
        protected void OnPropertyChanged(string propertyName) => RaiseChanged(propertyName);

        protected void RaiseChanged(string propertyName, EventArgs inner = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            ContentChanged?.Invoke(this, new LabelObjectContentChangedEventArgs(this, propertyName, inner));
        }

        #endregion

        #region XML

        public void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);
            LabelXml.Element(writer, "Name", Name);
            writer.WriteStartElement("Brushes");
            LabelXml.Brush(writer, "BackgroundBrush", BackgroundBrush);
            LabelXml.Brush(writer, "BorderBrush", BorderColor);
            LabelXml.Brush(writer, "StrokeBrush", StrokeBrush);
            LabelXml.Brush(writer, "FillBrush", FillBrush);
            writer.WriteEndElement();
            LabelXml.Element(writer, "Rotation", Rotation);
            LabelXml.Element(writer, "OutlineThickness", BorderThickness);
            LabelXml.Element(writer, "IsOutlined", ShowBorder);
            LabelXml.Element(writer, "BorderStyle", BorderStyle);
            LabelXml.Element(writer, "HorizontalAlignment", HorizontalAlignment);
            LabelXml.Element(writer, "VerticalAlignment", VerticalAlignment);
            WriteProperties(writer);
            LabelXml.Rect(writer, "ObjectLayout", Layout.Rect);
            writer.WriteEndElement();
        }

        /// <summary>Reads the object's element (the reader is on it).</summary>
        public void Deserialize(XmlReader reader)
        {
            LabelXml.Children(reader, r =>
            {
                switch (r.Name)
                {
                    case "Name": Name = LabelXml.Text(r); return true;
                    case "Brushes":
                        LabelXml.Children(r, b =>
                        {
                            string name = b.Name;
                            var brush = LabelXml.Brush(b);
                            switch (name)
                            {
                                case "BackgroundBrush": BackgroundBrush = brush ?? BackgroundBrush; break;
                                case "BorderBrush": BorderColor = brush ?? BorderColor; break;
                                case "StrokeBrush": StrokeBrush = brush ?? StrokeBrush; break;
                                case "FillBrush": FillBrush = brush ?? FillBrush; break;
                            }
                            return true;
                        });
                        return true;
                    case "Rotation": Rotation = LabelXml.Enum<ERotation>(r); return true;
                    case "OutlineThickness": BorderThickness = LabelXml.Float(r); return true;
                    case "IsOutlined": ShowBorder = LabelXml.Bool(r); return true;
                    case "BorderStyle": BorderStyle = LabelXml.Enum<EBorderStyle>(r); return true;
                    case "HorizontalAlignment": HorizontalAlignment = LabelXml.Enum<EHorizAlignment>(r); return true;
                    case "VerticalAlignment": VerticalAlignment = LabelXml.Enum<EVertAlignment>(r); return true;
                    case "ObjectLayout": Layout.Rect = LabelXml.Rect(r); return true;
                    default: return ReadProperty(r);
                }
            });
        }

        /// <summary>Writes the kind's own properties.</summary>
        protected abstract void WriteProperties(XmlWriter writer);

        /// <summary>Reads one of the kind's own property elements; false when the element is not one.</summary>
        protected abstract bool ReadProperty(XmlReader reader);

        /// <summary>A copy made through the object's XML.</summary>
        public virtual object Clone()
        {
            var text = new StringWriter();
            using (var w = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
                Serialize(w);
            using var r = XmlReader.Create(new StringReader(text.ToString()));
            r.MoveToContent();
            return LabelObjectFactory.Create(r);
        }

        #endregion

        public override string ToString() => Name;
    }
}
