using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Misc;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Barcode;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.ViewModels
{
  /// <summary>
  /// View model for the barcode editing panel; also serves the barcode data dialog, whose edits are
  /// grouped into one undo transaction held in _transaction until ApplyChanges or CancelChanges.
  /// </summary>
  public partial class BarcodeLabelObjectViewModel : BaseLabelObjectViewModel<IBarcodeObject>, IBarcodeDataDialogViewModel
  {
    /* Built once, from BarcodeLabelObjectViewModel.cs: this file's copy of the members below is left out.
    private object _dataTableTicket;
    private object _currentRowTicket;
    private IReadOnlyCollection<EBarcodeType> _barcodeTypes;
    private EnumerableCollection<EBarcodeSize> _barcodeSizes;
    private EnumerableCollection<string> _fontSizes;
    private uint _maxBarcodeLength;
    private ITransaction _transaction;

    public IReadOnlyCollection<EBarcodeType> BarcodeTypes
    {
      get { return this._barcodeTypes ?? (this._barcodeTypes = GetBarcodeTypes()); }
    }

    /// <summary>
    /// PDF417 is left out of the choices, and the rest are sorted by EBarcodeTypeDisplayComparer
    /// rather than by enum value.
    /// </summary>
    private static IReadOnlyCollection<EBarcodeType> GetBarcodeTypes()
    {
      return Enum
        .GetValues(typeof(EBarcodeType))
        .OfType<EBarcodeType>()
        .Where(p => p != EBarcodeType.eBarcodeTypePDF417)
        .OrderBy(x => x, new EBarcodeTypeDisplayComparer()).ToList();
    }

    public EnumerableCollection<EBarcodeSize> BarcodeSizes
    {
      get { return this._barcodeSizes; }
    }

    /// <summary>
    /// CODE128C is the only type reported as not resizable.
    /// </summary>
    public bool BarcodeIsResizable
    {
      get { return this.LabelObject.BarcodeType != EBarcodeType.eBarcodeTypeCODE128C; }
    }

    public EnumerableCollection<string> FontSizes
    {
      get
      {
        return this._fontSizes ?? (this._fontSizes = new EnumerableCollection<string>
        {
          "4",
          "5",
          "6",
          "8",
          "10",
          "12",
          "16",
          "20",
          "24",
          "28",
          "36",
          "48",
          "72",
          "108",
          "144",
          "288"
        });
      }
    }

    public string SelectedFontSize
    {
      get
      {
        // The label object holds the size as a float; it is shown in native digits, and parsed
        // back from them in the setter.
        return PersianConversion.ToNativeNumber(this.LabelObject.FontInfo.FontSize.ToString());
      }

      set
      {
        var numberValue = PersianConversion.ToNormalNumber(value);
        // float.Parse uses the current culture and throws on text it cannot read, so the value
        // must be a plain number once converted from native digits.
        this.LabelObject.FontInfo.FontSize = float.Parse(numberValue);
        this.OnPropertyChanged();
      }
    }

    public bool ShowText
    {
      get { return this.LabelObject.TextPosition != EHRTPosition.eHRTPositionNone; }
      // Turning text on always places it at the bottom, so an earlier top position is not
      // restored.
      set
      {
        if (value)
          this.LabelObject.TextPosition = EHRTPosition.eHRTPositionBottom;
        else
          this.LabelObject.TextPosition = EHRTPosition.eHRTPositionNone;
        this.OnPropertyChanged();
        OnMultiPropertyChanged(nameof(this.IsTextAbove), nameof(this.IsTextBelow));
      }
    }

    public bool IsTextAbove
    {
      get { return this.LabelObject.TextPosition == EHRTPosition.eHRTPositionTop; }
      // Setting false changes nothing; the position only moves when another option is set true, as
      // with radio buttons.
      set
      {
        if (value)
          this.LabelObject.TextPosition = EHRTPosition.eHRTPositionTop;
        this.OnPropertyChanged();
      }
    }

    public bool IsTextBelow
    {
      get { return this.LabelObject.TextPosition == EHRTPosition.eHRTPositionBottom; }
      set
      {
        if (value)
          this.LabelObject.TextPosition = EHRTPosition.eHRTPositionBottom;
        this.OnPropertyChanged();
      }
    }

    public uint MaxBarcodeLength
    {
      get { return this._maxBarcodeLength; }
      set
      {
        this._maxBarcodeLength = value;
        this.OnPropertyChanged();
      }
    }

    /// <summary>
    /// QR Code, Data Matrix and Micro QR Code are the types that get no human-readable text.
    /// </summary>
    public bool BarcodeAllowsText
    {
      get { return this.LabelObject.BarcodeType != EBarcodeType.eBarcodeTypeQRCode && this.LabelObject.BarcodeType != EBarcodeType.eBarcodeTypeDataMatrix && this.LabelObject.BarcodeType != EBarcodeType.eBarcodeTypeMicroQRCode; }
    }

    public EBarcodeType BarcodeType
    {
      get { return this.LabelObject.BarcodeType; }
      set
      {
        if (this.LabelObject.BarcodeType == value)
          return;

        // The transaction is disposed straight after the single assignment, so each panel change
        // is its own undo step.
        using (UndoService.CreateTransaction())
          this.LabelObject.BarcodeType = value;

        this.OnPropertyChanged();
      }
    }

    public EBarcodeSize BarcodeSize
    {
      get { return this.LabelObject.BarcodeSize; }

      set
      {
        if (this.LabelObject.BarcodeSize == value)
          return;

        using (UndoService.CreateTransaction())
          this.LabelObject.BarcodeSize = value;

        this.OnPropertyChanged();
      }
    }

    public EHRTPosition[] BarcodeTextPositions { get; }

    public EHRTPosition BarcodeTextPosition
    {
      get { return this.LabelObject.TextPosition; }
      set
      {
        if (this.LabelObject.TextPosition == value)
          return;

        using (UndoService.CreateTransaction())
          this.LabelObject.TextPosition = value;
        this.OnPropertyChanged();
        // ShowText, IsTextAbove and IsTextBelow all derive from TextPosition, so they are
        // refreshed together.
        OnMultiPropertyChanged(nameof(this.IsTextAbove), nameof(this.IsTextBelow), nameof(this.ShowText));
      }
    }

    public string FontFamily
    {
      get { return this.LabelObject.FontInfo.FontName; }
      set
      {
        if (this.LabelObject.FontInfo.FontName == value)
          return;

        using (UndoService.CreateTransaction())
          this.LabelObject.FontInfo.FontName = value;

        this.OnPropertyChanged();
      }
    }

    public EHorizAlignment[] HorizontalAlignments { get; }

    public EHorizAlignment HorizontalAlignment
    {
      get { return this.LabelObject.HorizontalAlignment; }
      set
      {
        if (this.LabelObject.HorizontalAlignment == value)
          return;

        using (UndoService.CreateTransaction())
          this.LabelObject.HorizontalAlignment = value;
        this.OnPropertyChanged();
      }
    }

    /// <summary>
    /// Unlike the panel setter, dialog edits share one transaction that is opened on the first
    /// change and stays open until ApplyChanges or CancelChanges.
    /// </summary>
    EBarcodeType IBarcodeDataDialogViewModel.BarcodeType
    {
      get { return this.LabelObject.BarcodeType; }
      set
      {
        if (this.LabelObject.BarcodeType == value)
          return;

        if (this._transaction == null)
          this._transaction = UndoService.CreateTransaction();
        this.LabelObject.BarcodeType = value;
        this.OnPropertyChanged();
      }
    }

    DataString IBarcodeDataDialogViewModel.Data
    {
      get { return this.LabelObject.Data; }
      set
      {
        if (Equals(this.LabelObject.Data, value))
          return;

        if (this._transaction == null)
          this._transaction = UndoService.CreateTransaction();
        this.LabelObject.Data = value;
      }
    }

    void IBarcodeDataDialogViewModel.ApplyChanges()
    {
      // With no edits made, _transaction is null and committing does nothing.
      this._transaction?.Commit();
      this._transaction = null;
    }

    void IBarcodeDataDialogViewModel.CancelChanges()
    {
      // Rollback undoes every type and data edit made since the dialog's first change.
      this._transaction?.Rollback();
      this._transaction = null;
    }

    string IBarcodeDataDialogViewModel.BarcodeError
    {
      get
      {
        if (!this.LabelObject.IsValidRender)
          return DisplayAttributeHelper.GetDisplayName(this.LabelObject.BarcodeError);

        return string.Empty;
      }
    }

    string IBarcodeDataDialogViewModel.CharCountHint
    {
      get
      {
        // Shows the current length against the limit, e.g. 5 characters with a limit of 20 gives
        // the counts 5 and 20.
        return string.Format(EditPropertiesLoc.CharCount, PersianConversion.ToNativeNumber(this.LabelObject.Data.Text.Length), PersianConversion.ToNativeNumber(this.MaxBarcodeLength));
      }
    }

    public BarcodeLabelObjectViewModel(IBarcodeObject labelObject)
    {
      this._barcodeSizes = new EnumerableCollection<EBarcodeSize>
      {
        EBarcodeSize.eBarcodeSizeDefault,
        EBarcodeSize.eBarcodeSizeSmall,
        EBarcodeSize.eBarcodeSizeMedium,
        EBarcodeSize.eBarcodeSizeLarge,
        EBarcodeSize.eBarcodeSizeHuge
      };
      this.BarcodeTextPositions = Enum.GetValues<EHRTPosition>();
      this.HorizontalAlignments = Enum.GetValues<EHorizAlignment>();
      // Set last because the LabelObject setter calls OnLabelObjectChanged, which reads
      // LabelObject.BarcodeType to compute MaxBarcodeLength.
      this.LabelObject = labelObject;
    }

    protected override void OnLabelObjectPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(this.LabelObject.BarcodeType))
      {
        // The character limit depends on the type, so it is recomputed whenever the type changes.
        this.MaxBarcodeLength = (uint)GetMaxCharactersForBarcodeType(this.LabelObject.BarcodeType);
        OnMultiPropertyChanged(nameof(this.BarcodeAllowsText), nameof(this.BarcodeIsResizable));
      }
    }

    protected override void OnLabelObjectChanged()
    {
      base.OnLabelObjectChanged();
      this.MaxBarcodeLength = (uint)GetMaxCharactersForBarcodeType(this.LabelObject.BarcodeType);
    }

    protected override void SubscribeToEvents()
    {
      base.SubscribeToEvents();
      this._dataTableTicket = EventService.GetEvent<DataTableChangedEvent>().Subscribe(OnDataTableChanged);
      this._currentRowTicket = EventService.GetEvent<CurrentRowChangedEvent>().Subscribe(OnCurrentRowChanged);
    }

    protected override void UnSubscribeToEvents()
    {
      base.UnSubscribeToEvents();
      if (this._dataTableTicket != null)
      {
        EventService.GetEvent<DataTableChangedEvent>().Unsubscribe(this._dataTableTicket);
        this._dataTableTicket = null;
      }
      if (this._currentRowTicket != null)
      {
        EventService.GetEvent<CurrentRowChangedEvent>().Unsubscribe(this._currentRowTicket);
        this._currentRowTicket = null;
      }
    }

    private int GetMaxCharactersForBarcodeType(EBarcodeType barcodeType)
    {
      return BarcodeFactory.GetBarcode(barcodeType).MaxLength;
    }

    private void OnDataTableChanged(DataTable dt)
    {
      // A new table or row can change the object's data, so the limit is refreshed as if the
      // object were replaced.
      OnLabelObjectChanged();
    }

    private void OnCurrentRowChanged(int obj)
    {
      OnLabelObjectChanged();
    }
    */
  }
}
