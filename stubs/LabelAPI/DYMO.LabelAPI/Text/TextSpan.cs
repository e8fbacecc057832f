// Stand-in for the label engine's text span (see stubs/README.md).
using System;
using DYMO.Application.AllPlatforms.Helpers;

namespace DYMO.LabelAPI
{
    /// <summary>A run of text in one font.</summary>
    public class TextSpan : ICloneable
    {
        private string _text;
        private FontInfo _fontInformation;

        /// <summary>Raised when the text or the font changes.</summary>
        public event EventHandler<TextSpanChangedEventArgs> TextSpanChanged;

        public TextSpan(string text, FontInfo fontInfo, ETextFitMode fitMode)
        {
            _text = text ?? string.Empty;
            FitMode = fitMode;
            FontInformation = fontInfo ?? new FontInfo();
        }

        public ETextFitMode FitMode { get; set; }

        public virtual string Text
        {
            get => _text;
            set
            {
                if (_text == value)
                    return;
                _text = value ?? string.Empty;
                TextSpanChanged?.Invoke(this, new TextSpanChangedEventArgs(ETextSpanChange.ETextSpanChangeChangeText));
            }
        }

        public FontInfo FontInformation
        {
            get => _fontInformation;
            set
            {
                if (_fontInformation != null)
                    _fontInformation.FontInfoChanged -= OnFontInfoChanged;
                _fontInformation = value;
                if (_fontInformation != null)
                    _fontInformation.FontInfoChanged += OnFontInfoChanged;
            }
        }

        private void OnFontInfoChanged(object sender, TextSpanChangedEventArgs e) => TextSpanChanged?.Invoke(this, e);

        public void UpdateText(string text) => Text = text;

        public virtual object Clone() => new TextSpan(_text, _fontInformation?.Clone() as FontInfo, FitMode);

        public override bool Equals(object obj) => obj is TextSpan t && t.GetType() == GetType() && t._text == _text && Equals(t._fontInformation, _fontInformation);
        public override int GetHashCode() => _text.GetHashCode();
        public override string ToString() => Text;
    }

    /// <summary>A span that stands for a data column: it shows the column's value once data is mapped.</summary>
    public class DataMappingTextSpan : FixedTextSpan
    {
        /// <summary>The column this span stands for.</summary>
        public string ColumnName { get; set; }

        /// <summary>The mapped value, or null when no data is mapped.</summary>
        public string MappedValue { get; set; }

        public DataMappingTextSpan(string columnName, FontInfo fontInfo, ETextFitMode fitMode) : base(columnName, fontInfo, fitMode)
        {
            ColumnName = columnName;
        }

        public override string Text
        {
            get => MappedValue ?? base.Text;
            set => base.Text = value;
        }

        /// <summary>Shows the column's value in the table's row at <paramref name="rowIndex"/>; null when the row is out of range.</summary>
        public void UpdateText(DataTable table, int rowIndex) =>
            MappedValue = table != null && rowIndex >= 0 && rowIndex < table.Rows.Count ? table.Rows[rowIndex][ColumnName] : null;

        public override object Clone() => new DataMappingTextSpan(ColumnName, FontInformation?.Clone() as FontInfo, FitMode) { MappedValue = MappedValue };

        public override bool Equals(object obj) => base.Equals(obj) && ((DataMappingTextSpan)obj).ColumnName == ColumnName;
        public override int GetHashCode() => base.GetHashCode();
    }
}
