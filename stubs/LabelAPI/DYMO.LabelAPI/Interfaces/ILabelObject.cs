// Stand-in for the label engine's label-object interfaces (see stubs/README.md).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using DYMO.LabelAPI.Barcode;

namespace DYMO.LabelAPI.Interfaces
{
    /// <summary>An object on a label: name, layout (inches), rotation, alignment and brushes.</summary>
    public interface ILabelObject : INotifyPropertyChanged, ICloneable, ISupportsBorder
    {
        string Name { get; set; }
        ObjectLayout Layout { get; }
        ERotation Rotation { get; set; }
        bool RotationEnabled { get; }
        EHorizAlignment HorizontalAlignment { get; set; }
        EVertAlignment VerticalAlignment { get; set; }
        IDYMOBrush BackgroundBrush { get; set; }
        IDYMOBrush StrokeBrush { get; set; }
        IDYMOBrush FillBrush { get; set; }
        /// <summary>False when the object's content cannot be drawn (e.g. invalid barcode data).</summary>
        bool IsValidRender { get; }

        /// <summary>Raised on every change of the object's content or layout.</summary>
        event EventHandler<LabelObjectContentChangedEventArgs> ContentChanged;

        /// <summary>Writes the object as one XML element.</summary>
        void Serialize(XmlWriter writer);
    }

    /// <summary>An object or label with a border.</summary>
    public interface ISupportsBorder
    {
        bool ShowBorder { get; set; }
        IDYMOBrush BorderColor { get; set; }
        float BorderThickness { get; set; }
        EBorderStyle BorderStyle { get; set; }
    }

    public interface ITextObject : ILabelObject
    {
        DYMOFormattedText FormattedText { get; set; }
        ETextFitMode FitMode { get; set; }
        bool IsVertical { get; set; }
        /// <summary>Where the postal (Intelligent Mail) barcode of an address goes.</summary>
        EIMBBarcodePosition BarcodePosition { get; set; }
        /// <summary>Whether the text is a US address; null when there is nothing to check.</summary>
        bool? ValidateUSAddress { get; }
    }

    /// <summary>A text object whose text is made (counter, date/time), with text before and after it.</summary>
    public interface IPrePostTextObject : ITextObject
    {
        string Prefix { get; set; }
        string Postfix { get; set; }
    }

    public interface IAddressObject : ITextObject, IDataMappable
    {
        /// <summary>True when the address gets a postal (Intelligent Mail) barcode.</summary>
        bool NeedIntelligentMailBarcode { get; }
        /// <summary>Set by the mapping list when a mapping is toggled by a click there.</summary>
        bool FromClickingMappingItem { get; set; }
    }

    public interface ICounterObject : IPrePostTextObject
    {
        int StartAt { get; set; }
        int Increment { get; set; }
        int Current { get; set; }
        bool PrintLeadingZeros { get; set; }
        /// <summary>Digits the number is padded to when PrintLeadingZeros is set.</summary>
        int TextWidth { get; set; }
    }

    public interface IDateTimeObject : IPrePostTextObject
    {
        EDateFormat Format { get; set; }
        ETimeFormat TimeFormat { get; set; }
        bool Use24HourTime { get; set; }
        /// <summary>True to print StaticDateTime, false to print the time of printing.</summary>
        bool IsStatic { get; set; }
        DateTime StaticDateTime { get; set; }
    }

    public interface ICircularTextObject : ILabelObject
    {
        DYMOFormattedText FormattedText { get; set; }
        /// <summary>Angle of the arc, degrees.</summary>
        float ArcAngle { get; set; }
        bool IsTextInside { get; set; }
    }

    public interface IBaseBarcodeObject : ILabelObject
    {
        EBarcodeSize BarcodeSize { get; set; }
        /// <summary>Resolution the bars are fitted to.</summary>
        IResolution ResolutionHint { get; set; }
        BarcodeError BarcodeError { get; }
    }

    public interface IBarcodeObject : IBaseBarcodeObject, IDataMappable
    {
        EBarcodeType BarcodeType { get; set; }
        DataString Data { get; set; }
        EHRTPosition TextPosition { get; set; }
        FontInfo FontInfo { get; set; }
        /// <summary>The bars are too thin to scan at the resolution hint.</summary>
        bool BarcodeIsTooSmall { get; }
    }

    public interface IQRCodeObject : IBaseBarcodeObject, IDataMappable
    {
        EQRCodeType QRDataType { get; set; }
        IDataHolder DataHolder { get; }
    }

    public interface IImageObject : ILabelObject
    {
        /// <summary>The image, base64.</summary>
        string Data { get; set; }
        EScaleMode ScaleMode { get; set; }
    }

    public interface IBaseShapeObject : ILabelObject
    {
        float StrokeWidth { get; set; }
        EDashPattern DashPattern { get; set; }
    }

    public interface IShapeObject : IBaseShapeObject
    {
        EShapeType ShapeType { get; set; }
    }

    public interface ILineObject : IBaseShapeObject
    {
        ELineType LineType { get; set; }
    }

    /// <summary>An object whose content can come from data columns.</summary>
    public interface IDataMappable
    {
        IEnumerable<string> GetMappedColumns();
        void AddMapping(string columnName);
        void RemoveMapping(string columnName);
        /// <summary>Fills the mapped parts from the row (or clears them when the row is null).</summary>
        void MapData(DataTable table, DataRow row);
    }

    /// <summary>What a QR code holds, for one QR type.</summary>
    public interface IDataHolder : INotifyPropertyChanged
    {
        EQRCodeType QRCodeType { get; }
        bool IsValid { get; }
        /// <summary>A contact whose details fill the holder (vCard data only).</summary>
        DYMOContact SelectedContact { get; set; }
        /// <summary>The text encoded in the code.</summary>
        string ToQRString();
    }
}
