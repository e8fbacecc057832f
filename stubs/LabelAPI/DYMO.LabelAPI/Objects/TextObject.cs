// Stand-in for the label engine's text object (see stubs/README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Xml;

namespace DYMO.LabelAPI
{
    /// <summary>A text object: formatted text with fit mode and orientation, whose lines may map data columns.</summary>
    [DYMOLabelObjectExport("TextObject")]
    public class TextObject : BaseLabelObject, ITextObject, IDataMappable
    {
        private DYMOFormattedText _formattedText;

        public TextObject()
        {
            FormattedText = new DYMOFormattedText(string.Empty, new FontInfo(), EHorizAlignment.Center, EVertAlignment.Middle);
        }

        public override string XmlName => "TextObject";

        public DYMOFormattedText FormattedText
        {
            get => _formattedText;
            set
            {
                if (ReferenceEquals(_formattedText, value))
                    return;
                if (_formattedText != null)
                    _formattedText.FormattedTextChanged -= OnFormattedTextChanged;
                _formattedText = value ?? new DYMOFormattedText();
                _formattedText.FormattedTextChanged += OnFormattedTextChanged;
                RaiseChanged(nameof(FormattedText));
            }
        }

        private void OnFormattedTextChanged(object sender, DYMOFormattedTextChangedEventArgs e)
        {
            RaiseChanged(nameof(FormattedText), e);
            var columns = AddressBookMappedColumns;
            if (!columns.SequenceEqual(_addressBookMappedColumns))
            {
                _addressBookMappedColumns = columns;
                AddressBookMappedColumnsChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private List<string> _addressBookMappedColumns = new List<string>();

        /// <summary>Raised when the address-book columns the text maps change.</summary>
        #region IDataMappable

        public IEnumerable<string> GetMappedColumns() => FormattedText.AllTextSpans.OfType<DataMappingTextSpan>().Select(s => s.ColumnName).ToList();

        public void AddMapping(string columnName) => FormattedText.AddAutoAddressColumnMapping(columnName);

        public void RemoveMapping(string columnName)
        {
            foreach (var span in FormattedText.AllTextSpans.OfType<DataMappingTextSpan>().Where(s => s.ColumnName == columnName).ToList())
                FormattedText.RemoveSpan(span);
        }

        public void MapData(DataTable table, DataRow row)
        {
            foreach (var span in FormattedText.AllTextSpans.OfType<DataMappingTextSpan>())
                span.MappedValue = row?[span.ColumnName];
            RaiseChanged(nameof(FormattedText));
        }

        #endregion

        public event EventHandler AddressBookMappedColumnsChanged;

        /// <summary>Mapped columns of the user's address book.</summary>
        public List<string> AddressBookMappedColumns => _formattedText.AllTextSpans.OfType<DataMappingTextSpan>()
            .Select(s => s.ColumnName).Where(c => c.StartsWith(DataTable.ADDRESS_BOOK_PREFIX)).ToList();

        private EIMBBarcodePosition _barcodePosition;

        public EIMBBarcodePosition BarcodePosition { get => _barcodePosition; set => SetField(ref _barcodePosition, value); }

        /// <summary>Only an address is checked as a US address.</summary>
        public virtual bool? ValidateUSAddress => null;

        public ETextFitMode FitMode
        {
            get => _formattedText.FitMode;
            set
            {
                if (_formattedText.FitMode == value)
                    return;
                _formattedText.FitMode = value;
                _formattedText.UpdateAutoFitFontSize(Layout.Size);
                RaiseChanged(nameof(FitMode));
            }
        }

        public bool IsVertical
        {
            get => _formattedText.IsVertical;
            set
            {
                if (_formattedText.IsVertical == value)
                    return;
                _formattedText.IsVertical = value;
                RaiseChanged(nameof(IsVertical));
            }
        }

        protected override void WriteProperties(XmlWriter writer)
        {
            LabelXml.Element(writer, "FitMode", FitMode);
            LabelXml.Element(writer, "IsVertical", IsVertical);
            LabelXml.FormattedText(writer, FormattedText);
        }

        protected override bool ReadProperty(XmlReader reader)
        {
            switch (reader.Name)
            {
                case "FitMode": reader.Skip(); return true; // also inside FormattedText
                case "IsVertical": reader.Skip(); return true;
                case "FormattedText": FormattedText = LabelXml.FormattedText(reader); return true;
                default: return false;
            }
        }
    }
}
