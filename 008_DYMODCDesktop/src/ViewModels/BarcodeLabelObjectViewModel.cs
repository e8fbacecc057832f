/*
 * Presents one barcode label object to the editing UI as bindable properties. BarcodeType,
 * BarcodeSize, BarcodeTextPosition, FontFamily and HorizontalAlignment skip unchanged values, wrap
 * the write to LabelObject in its own undo transaction and then raise a change notification. The
 * properties implementing the barcode data dialog interface instead share one lazily opened
 * transaction, which stays open until ApplyChanges commits it or CancelChanges rolls it back.
 * MaxBarcodeLength is recomputed in OnLabelObjectChanged, which the data table and current row
 * events also trigger, and when the object reports a BarcodeType change. ShowText, IsTextAbove,
 * IsTextBelow and BarcodeTextPosition all read and write the one TextPosition value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Misc;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Dialogs.Specific;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Barcode;
using DYMO.LabelAPI.Interfaces;
using EditLocalization = DYMO.DCDesktop.Resources.Localization.EditPropertiesLoc;

namespace DYMO.DCDesktop.ViewModels
{
  public partial class BarcodeLabelObjectViewModel : BaseLabelObjectViewModel<IBarcodeObject>, IBarcodeDataDialogViewModel
  {
    /// <summary>
    /// Subscription tickets for the data table and current row events. They are set in
    /// SubscribeToEvents, cleared in UnSubscribeToEvents, and are non-null only while subscribed.
    /// </summary>
    private object _dataTableTicket;
    private object _currentRowTicket;

    /// <summary>
    /// Built on first read and then cached in _barcodeTypes for this instance.
    /// </summary>
    public IReadOnlyCollection<EBarcodeType> BarcodeTypes
    {
      get
      {
        return _barcodeTypes ??= GetBarcodeTypes();
      }
    }

    /// <summary>
    /// Lists every barcode type except Unknown, in the order given by EBarcodeTypeDisplayComparer
    /// rather than enum declaration order.
    /// </summary>
    private static IReadOnlyCollection<EBarcodeType> GetBarcodeTypes()
    {
      return Enum
        .GetValues(typeof(EBarcodeType))
        .OfType<EBarcodeType>()
        .Where(p => p != EBarcodeType.Unknown)
        .OrderBy(x => x, new EBarcodeTypeDisplayComparer())
        .ToList();
    }

    public EnumerableCollection<EBarcodeSize> BarcodeSizes => _barcodeSizes;

    /// <summary>
    /// False only for SwissQRCode. It is re-notified from OnLabelObjectPropertyChanged when the
    /// type changes.
    /// </summary>
    public bool BarcodeIsResizable
    {
      get
      {
        return LabelObject.BarcodeType != EBarcodeType.SwissQRCode;
      }
    }

    /// <summary>
    /// The offered point sizes are kept as strings to match the string-typed SelectedFontSize, and
    /// the list is created on first read.
    /// </summary>
    public EnumerableCollection<string> FontSizes
    {
      get
      {
        return _fontSizes ??= new EnumerableCollection<string>
        {
          "4", "5", "6", "8", "10", "12", "16", "20", "24", "28", "36", "48", "72", "108", "144", "288"
        };
      }
    }

    /// <summary>
    /// The getter shows the stored float in native digits, for example 10f as "10". The setter maps
    /// the digits back with ToNormalNumber before float.Parse, which throws FormatException on
    /// non-numeric text. Unlike the sibling setters, it has no equality check, so every assignment
    /// opens a transaction and notifies.
    /// </summary>
    public string SelectedFontSize
    {
      get
      {
        return PersianConversion.ToNativeNumber(LabelObject.FontInfo.FontSize.ToString(), null);
      }
      set
      {
        var strValue = PersianConversion.ToNormalNumber(value);
        using (UndoService.CreateTransaction())
          LabelObject.FontInfo.FontSize = float.Parse(strValue);

        OnPropertyChanged(nameof(SelectedFontSize));
      }
    }

    /// <summary>
    /// True places the human-readable text at Bottom and false sets Hide, so turning text back on
    /// always lands below. IsTextAbove and IsTextBelow are re-notified because they read the same
    /// TextPosition.
    /// </summary>
    public bool ShowText
    {
      get { return LabelObject.TextPosition != EHRTPosition.Hide; }
      set
      {
        LabelObject.TextPosition = value ? EHRTPosition.Bottom : EHRTPosition.Hide;
        OnPropertyChanged(nameof(ShowText));
        OnMultiPropertyChanged(nameof(IsTextAbove), nameof(IsTextBelow));
      }
    }

    /// <summary>
    /// Radio-button style: assigning true moves the text to Top, while assigning false leaves
    /// TextPosition as it was.
    /// </summary>
    public bool IsTextAbove
    {
      get
      {
        return LabelObject.TextPosition == EHRTPosition.Top;
      }
      set
      {
        if (value)
          LabelObject.TextPosition = EHRTPosition.Top;

        OnPropertyChanged(nameof(IsTextAbove));
      }
    }

    /// <summary>
    /// Mirror of IsTextAbove for Bottom; assigning false is likewise ignored.
    /// </summary>
    public bool IsTextBelow
    {
      get
      {
        return LabelObject.TextPosition == EHRTPosition.Bottom;
      }
      set
      {
        if (value)
          LabelObject.TextPosition = EHRTPosition.Bottom;

        OnPropertyChanged(nameof(IsTextBelow));
      }
    }

    /// <summary>
    /// Maximum character count for the current barcode type. It is written by OnLabelObjectChanged
    /// and OnLabelObjectPropertyChanged and shown by CharCountHint.
    /// </summary>
    public uint MaxBarcodeLength
    {
      get { return _maxBarcodeLength; }
      set { _maxBarcodeLength = value; OnPropertyChanged(nameof(MaxBarcodeLength)); }
    }

    /// <summary>
    /// False for PDF417, QRCode and DataMatrix, and true for every other type.
    /// </summary>
    public bool BarcodeAllowsText
    {
      get { return LabelObject.BarcodeType != EBarcodeType.PDF417 && LabelObject.BarcodeType != EBarcodeType.QRCode && LabelObject.BarcodeType != EBarcodeType.DataMatrix; }
    }

    /// <summary>
    /// An unchanged value returns early, so reselecting the current type records no undo step.
    /// </summary>
    public EBarcodeType BarcodeType
    {
      get { return LabelObject.BarcodeType; }
      set
      {
        if (LabelObject.BarcodeType == value)
          return;
        
        using (UndoService.CreateTransaction())
          LabelObject.BarcodeType = value;
        
        OnPropertyChanged();
      }
    }
    
    public EBarcodeSize BarcodeSize
    {
      get { return LabelObject.BarcodeSize; }
      set
      {
        if (LabelObject.BarcodeSize == value)
          return;
        
        using (UndoService.CreateTransaction())
          LabelObject.BarcodeSize = value;
        
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// All EHRTPosition values, read once in the constructor.
    /// </summary>
    public EHRTPosition[] BarcodeTextPositions { get; }

    /// <summary>
    /// ShowText, IsTextAbove and IsTextBelow all derive from TextPosition, so all three are
    /// re-notified after a change here.
    /// </summary>
    public EHRTPosition BarcodeTextPosition
    {
      get { return LabelObject.TextPosition; }
      set
      {
        if (LabelObject.TextPosition == value)
          return;

        using (UndoService.CreateTransaction())
          LabelObject.TextPosition = value;

        OnPropertyChanged();
        OnMultiPropertyChanged(nameof(IsTextAbove), nameof(IsTextBelow), nameof(ShowText));
      }
    }

    public string FontFamily
    {
      get { return LabelObject.FontInfo.FontName; }
      set
      {
        if (LabelObject.FontInfo.FontName == value)
          return;

        using (UndoService.CreateTransaction())
          LabelObject.FontInfo.FontName = value;

        OnPropertyChanged();
      }
    }

    public EHorizAlignment[] HorizontalAlignments { get; }

    public EHorizAlignment HorizontalAlignment
    {
      get { return LabelObject.HorizontalAlignment; }
      set
      {
        if (LabelObject.HorizontalAlignment == value)
          return;

        using (UndoService.CreateTransaction())
          LabelObject.HorizontalAlignment = value;

        OnPropertyChanged();
      }
    }

    #region IBarcodeDataDialogViewModel

    /// <summary>
    /// Dialog variant of BarcodeType. It opens the shared _transaction on the first real change and
    /// leaves it open, so all edits made in the dialog are kept or undone together by ApplyChanges
    /// or CancelChanges.
    /// </summary>
    EBarcodeType IBarcodeDataDialogViewModel.BarcodeType
    {
      get
      {
        return LabelObject.BarcodeType;
      }
      set
      {
        if (LabelObject.BarcodeType == value)
          return;

        _transaction ??= UndoService.CreateTransaction();

        LabelObject.BarcodeType = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Static Equals lets the DataString's own equality decide whether anything changed. A real
    /// change joins the same pending transaction as the dialog's BarcodeType.
    /// </summary>
    DataString IBarcodeDataDialogViewModel.Data
    {
      get
      {
        return LabelObject.Data;
      }
      set
      {
        if (Equals(LabelObject.Data, value))
          return;

        _transaction ??= UndoService.CreateTransaction();

        LabelObject.Data = value;
      }
    }

    /// <summary>
    /// Commits the pending dialog transaction, if one was opened, and clears the field so the next
    /// dialog edit starts a fresh one.
    /// </summary>
    void IBarcodeDataDialogViewModel.ApplyChanges()
    {
      _transaction?.Commit();
      _transaction = null;
    }

    /// <summary>
    /// Rolls back every dialog edit made since the transaction opened and clears the field. With no
    /// edits, _transaction is null and nothing happens.
    /// </summary>
    void IBarcodeDataDialogViewModel.CancelChanges()
    {
      _transaction?.Rollback();
      _transaction = null;
    }

    /// <summary>
    /// Empty string while the barcode renders validly; otherwise, the display name of the object's
    /// BarcodeError.
    /// </summary>
    string IBarcodeDataDialogViewModel.BarcodeError
    {
      get
      {
        return LabelObject.IsValidRender ? string.Empty : LabelObject.BarcodeError.GetDisplayName();
      }
    }

    /// <summary>
    /// Example: data "12345" with MaxBarcodeLength 13 passes 5 and 13, both in native digits, into
    /// the localized CharCount format.
    /// </summary>
    string IBarcodeDataDialogViewModel.CharCountHint
    {
      get
      {
        return string.Format(EditLocalization.CharCount, PersianConversion.ToNativeNumber(LabelObject.Data.Text.Length), PersianConversion.ToNativeNumber(this.MaxBarcodeLength));
      }
    }
    #endregion

    /// <summary>
    /// The size list and option arrays are filled before LabelObject is assigned. Event
    /// subscription has already run from the base constructor by this point.
    /// </summary>
    public BarcodeLabelObjectViewModel(IBarcodeObject labelObject)
    {
      this._barcodeSizes = new EnumerableCollection<EBarcodeSize>
      {
        EBarcodeSize.Autosize,
        EBarcodeSize.X9,
        EBarcodeSize.X11,
        EBarcodeSize.X14,
        EBarcodeSize.X18,
      };
      
      
      this.BarcodeTextPositions = EnumCache<EHRTPosition>.GetValues();
      this.HorizontalAlignments = EnumCache<EHorizAlignment>.GetValues();

      this.LabelObject = labelObject;
    }

    /// <summary>
    /// Only BarcodeType changes are handled here: the new type's maximum length is looked up and
    /// the two type-dependent flags are re-notified.
    /// </summary>
    protected override void OnLabelObjectPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(LabelObject.BarcodeType))
      {
        MaxBarcodeLength = (uint)(GetMaxCharactersForBarcodeType(LabelObject.BarcodeType));

        OnMultiPropertyChanged(nameof(BarcodeAllowsText), nameof(BarcodeIsResizable));
      }
    }

    /// <summary>
    /// Refreshes MaxBarcodeLength for the object's current type after the base handling.
    /// </summary>
    protected override void OnLabelObjectChanged()
    {
      base.OnLabelObjectChanged();

      MaxBarcodeLength = (uint)(GetMaxCharactersForBarcodeType(LabelObject.BarcodeType));
    }

    /// <summary>
    /// Runs from the base constructor and from Resume, adding the data table and current row
    /// subscriptions to the base ones.
    /// </summary>
    protected override void SubscribeToEvents()
    {
      base.SubscribeToEvents();

      _dataTableTicket = EventService.GetEvent<DataTableChangedEvent>().Subscribe(OnDataTableChanged);
      _currentRowTicket = EventService.GetEvent<CurrentRowChangedEvent>().Subscribe(OnCurrentRowChanged);
    }

    /// <summary>
    /// Base tickets are released first, and the null checks make repeated calls harmless.
    /// </summary>
    protected override void UnSubscribeToEvents()
    {
      base.UnSubscribeToEvents();

      if (_dataTableTicket != null)
      {
        EventService.GetEvent<DataTableChangedEvent>().Unsubscribe(_dataTableTicket);
        _dataTableTicket = null;
      }

      if (_currentRowTicket != null)
      {
        EventService.GetEvent<CurrentRowChangedEvent>().Unsubscribe(_currentRowTicket);
        _currentRowTicket = null;
      }
    }

    /// <summary>
    /// Asks BarcodeFactory for a barcode of the given type and returns its MaxLength; callers cast
    /// this int to uint.
    /// </summary>
    private int GetMaxCharactersForBarcodeType(EBarcodeType barcodeType)
    {
      return BarcodeFactory.GetBarcode(barcodeType).MaxLength;
    }

    /// <summary>
    /// Data table and current row changes both re-run OnLabelObjectChanged, so the length limit is
    /// recomputed.
    /// </summary>
    private void OnDataTableChanged(DataTable dt)
    {
      this.OnLabelObjectChanged();
    }

    private void OnCurrentRowChanged(int obj)
    {
      this.OnLabelObjectChanged();
    }

    private IReadOnlyCollection<EBarcodeType> _barcodeTypes;
    private EnumerableCollection<EBarcodeSize> _barcodeSizes;
    private EnumerableCollection<string> _fontSizes;
    private uint _maxBarcodeLength;
    /// <summary>
    /// Pending dialog transaction, null when no dialog edit is open.
    /// </summary>
    private ITransaction _transaction;
  }
}
