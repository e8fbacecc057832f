// Stand-in for the label engine's font description (see stubs/README.md).
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.LabelAPI
{
    /// <summary>A font: family, size in points, style and brush. Each change raises FontInfoChanged and PropertyChanged.</summary>
    public class FontInfo : ICloneable, INotifyPropertyChanged
    {
        public const string DEFAULT_FONT = "Arial";

        private string _fontName = DEFAULT_FONT;
        private float _fontSize = 12;
        private EFontStyle _fontStyle;
        private IDYMOBrush _fontBrush = new DYMOSolidColorBrush(DYMOColor.Black);

        public event EventHandler<TextSpanChangedEventArgs> FontInfoChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public FontInfo() { }

        public FontInfo(string fontName, float fontSize, IDYMOBrush fontBrush, EFontStyle fontStyle = EFontStyle.Regular)
        {
            _fontName = fontName;
            _fontSize = fontSize;
            _fontBrush = fontBrush;
            _fontStyle = fontStyle;
        }

        public string FontName
        {
            get => _fontName;
            set => Set(ref _fontName, value, ETextSpanChange.ETextSpanChangeChangeFontName);
        }

        public float FontSize
        {
            get => _fontSize;
            set => Set(ref _fontSize, value, ETextSpanChange.ETextSpanChangeChangeFontSize);
        }

        public IDYMOBrush FontBrush
        {
            get => _fontBrush;
            set => Set(ref _fontBrush, value, ETextSpanChange.ETextSpanChangeChangeFG);
        }

        public EFontStyle FontStyle
        {
            get => _fontStyle;
            set => Set(ref _fontStyle, value, ETextSpanChange.ETextSpanChangeChangeFontStyle);
        }

        public bool IsBold { get => Has(EFontStyle.Bold); set => SetStyle(EFontStyle.Bold, value); }
        public bool IsItalic { get => Has(EFontStyle.Italic); set => SetStyle(EFontStyle.Italic, value); }
        public bool IsUnderline { get => Has(EFontStyle.Underline); set => SetStyle(EFontStyle.Underline, value); }
        public bool IsStrikeout { get => Has(EFontStyle.Strikeout); set => SetStyle(EFontStyle.Strikeout, value); }

        private bool Has(EFontStyle style) => (_fontStyle & style) != 0;

        private void SetStyle(EFontStyle style, bool on) => FontStyle = on ? _fontStyle | style : _fontStyle & ~style;

        private void Set<T>(ref T field, T value, ETextSpanChange change, [CallerMemberName] string propertyName = null)
        {
            if (Equals(field, value))
                return;
            field = value;
            FontInfoChanged?.Invoke(this, new TextSpanChangedEventArgs(change));
            OnPropertyChanged(propertyName);
        }

        /// <summary>Raises PropertyChanged; the designer's view models call it by reflection.</summary>
        protected void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        public object Clone() => new FontInfo(_fontName, _fontSize, _fontBrush?.Clone(), _fontStyle);

        public override bool Equals(object obj) => obj is FontInfo f && f._fontName == _fontName && f._fontSize == _fontSize
            && f._fontStyle == _fontStyle && Equals(f._fontBrush, _fontBrush);
        public override int GetHashCode() => (_fontName, _fontSize, _fontStyle).GetHashCode();
    }
}
