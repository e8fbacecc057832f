// Stand-in for the label engine's barcode and QR code objects (see stubs/README.md).
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.LabelAPI.Barcode;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Xml;

namespace DYMO.LabelAPI
{
    /// <summary>Base of barcodes and QR codes: bar size and the resolution the bars are fitted to.</summary>
    public abstract class BaseBarcodeObject : BaseLabelObject, IBaseBarcodeObject
    {
        private EBarcodeSize _barcodeSize;

        public EBarcodeSize BarcodeSize { get => _barcodeSize; set => SetField(ref _barcodeSize, value); }

        /// <summary>Not saved: set before drawing or printing.</summary>
        public IResolution ResolutionHint { get; set; } = new Resolution(300);

        public abstract BarcodeError BarcodeError { get; }

        protected override void WriteProperties(XmlWriter writer) => LabelXml.Element(writer, "Size", BarcodeSize);

        protected override bool ReadProperty(XmlReader reader)
        {
            if (reader.Name != "Size")
                return false;
            BarcodeSize = LabelXml.Enum<EBarcodeSize>(reader);
            return true;
        }
    }

    /// <summary>A linear or 2D barcode of a DataString.</summary>
    [DYMOLabelObjectExport("BarcodeObject")]
    public class BarcodeObject : BaseBarcodeObject, IBarcodeObject
    {
        private EBarcodeType _barcodeType = EBarcodeType.Code128Auto;
        private DataString _data = new DataString();
        private EHRTPosition _textPosition = EHRTPosition.Bottom;
        private FontInfo _fontInfo = new FontInfo(FontInfo.DEFAULT_FONT, 10, new DYMOSolidColorBrush(DYMOColor.Black));

        public override string XmlName => "BarcodeObject";

        public EBarcodeType BarcodeType { get => _barcodeType; set { if (SetField(ref _barcodeType, value)) RaiseChanged(nameof(BarcodeError)); } }
        public DataString Data { get => _data; set { if (SetField(ref _data, value ?? new DataString())) RaiseChanged(nameof(BarcodeError)); } }
        public EHRTPosition TextPosition { get => _textPosition; set => SetField(ref _textPosition, value); }
        public FontInfo FontInfo { get => _fontInfo; set => SetField(ref _fontInfo, value); }
        public override BarcodeError BarcodeError => BarcodeFactory.GetBarcode(_barcodeType).Check(_data.Value);
        public override bool IsValidRender => BarcodeError == BarcodeError.None;
        /// <summary>Bars are not measured: rendering is a plain stand-in.</summary>
        public bool BarcodeIsTooSmall => false;

        #region IDataMappable

        public IEnumerable<string> GetMappedColumns() => _data.MappedColumns.ToList();

        public void AddMapping(string columnName)
        {
            if (!_data.MappedColumns.Contains(columnName))
                _data.MappedColumns.Add(columnName);
            RaiseChanged(nameof(Data));
        }

        public void RemoveMapping(string columnName)
        {
            _data.MappedColumns.Remove(columnName);
            RaiseChanged(nameof(Data));
        }

        public void MapData(DataTable table, DataRow row)
        {
            _data.MappedValue = row == null || _data.MappedColumns.Count == 0 ? null : string.Concat(_data.MappedColumns.Select(c => row[c]));
            RaiseChanged(nameof(Data));
        }

        #endregion

        protected override void WriteProperties(XmlWriter writer)
        {
            LabelXml.Element(writer, "Type", BarcodeType);
            LabelXml.Element(writer, "Data", Data.Text);
            foreach (var c in Data.MappedColumns)
                LabelXml.Element(writer, "MappedColumn", c);
            LabelXml.Element(writer, "TextPosition", TextPosition);
            LabelXml.Font(writer, FontInfo);
            base.WriteProperties(writer);
        }

        protected override bool ReadProperty(XmlReader reader)
        {
            switch (reader.Name)
            {
                case "Type": BarcodeType = LabelXml.Enum<EBarcodeType>(reader); return true;
                case "Data": Data.Text = reader.ReadElementContentAsString(); return true;
                case "MappedColumn": Data.MappedColumns.Add(LabelXml.Text(reader)); return true;
                case "TextPosition": TextPosition = LabelXml.Enum<EHRTPosition>(reader); return true;
                case "FontInfo": FontInfo = LabelXml.Font(reader); return true;
                default: return base.ReadProperty(reader);
            }
        }
    }

    /// <summary>A QR code of one of the QR data kinds.</summary>
    [DYMOLabelObjectExport("QRCodeObject")]
    public class QRCodeObject : BaseBarcodeObject, IQRCodeObject
    {
        private DataHolder _dataHolder = LabelAPI.DataHolder.Create(EQRCodeType.Text);

        public override string XmlName => "QRCodeObject";

        /// <summary>Setting another type gives the object an empty holder of that type.</summary>
        public EQRCodeType QRDataType
        {
            get => _dataHolder.QRCodeType;
            set
            {
                if (_dataHolder.QRCodeType == value)
                    return;
                DataHolder = LabelAPI.DataHolder.Create(value);
                RaiseChanged(nameof(QRDataType));
            }
        }

        public IDataHolder DataHolder
        {
            get => _dataHolder;
            private set
            {
                _dataHolder.PropertyChanged -= OnHolderChanged;
                _dataHolder = (DataHolder)value;
                _dataHolder.PropertyChanged += OnHolderChanged;
                RaiseChanged(nameof(DataHolder));
            }
        }

        private void OnHolderChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) => RaiseChanged(nameof(DataHolder));

        public override bool IsValidRender => _dataHolder.IsValid;
        public override BarcodeError BarcodeError => IsValidRender ? BarcodeError.None : BarcodeError.InvalidData;

        #region IDataMappable

        private DataString MappableValue => (_dataHolder as MappableValueDataHolder)?.Value;

        public IEnumerable<string> GetMappedColumns() => MappableValue?.MappedColumns.ToList() ?? new List<string>();

        public void AddMapping(string columnName)
        {
            if (MappableValue != null && !MappableValue.MappedColumns.Contains(columnName))
                MappableValue.MappedColumns.Add(columnName);
            RaiseChanged(nameof(DataHolder));
        }

        public void RemoveMapping(string columnName)
        {
            MappableValue?.MappedColumns.Remove(columnName);
            RaiseChanged(nameof(DataHolder));
        }

        public void MapData(DataTable table, DataRow row)
        {
            if (MappableValue == null)
                return;
            MappableValue.MappedValue = row == null || MappableValue.MappedColumns.Count == 0 ? null : string.Concat(MappableValue.MappedColumns.Select(c => row[c]));
            RaiseChanged(nameof(DataHolder));
        }

        #endregion

        protected override void WriteProperties(XmlWriter writer)
        {
            LabelXml.Element(writer, "QRDataType", QRDataType);
            writer.WriteStartElement("DataHolder");
            _dataHolder.Write(writer);
            writer.WriteEndElement();
            base.WriteProperties(writer);
        }

        protected override bool ReadProperty(XmlReader reader)
        {
            switch (reader.Name)
            {
                case "QRDataType": QRDataType = LabelXml.Enum<EQRCodeType>(reader); return true;
                case "DataHolder": LabelXml.Children(reader, _dataHolder.Read); RaiseChanged(nameof(DataHolder)); return true;
                default: return base.ReadProperty(reader);
            }
        }
    }
}
