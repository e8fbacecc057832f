/*
 * Provides an in-place rich-text editor for one text object on a label. It copies the object's
 * formatted text into the view and converts each user edit back onto the object. Prefix/postfix
 * objects get special handling: the text is split around one embedded attachment, and keys that
 * would delete that attachment are blocked. Two flags stop programmatic text updates from feeding
 * back into the edit path. Edits are grouped in an undo transaction that is opened on focus and
 * committed on resign or dispose. A frame-change observer pins the view to its original frame.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using AppKit;
using CoreGraphics;
using DYMO.Application.AllPlatforms.Helpers;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using Foundation;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("MapEditTextView")]
    public class MapEditTextView : NSTextView
    {
        #region Private members
        /// <summary>
        /// Set while the text storage is being converted into FormattedText, so a nested change
        /// notification returns early instead of converting again.
        /// </summary>
        private bool _isUpdatingFormattedText = false;  // Mechanism for preventing race conditions.
        /// <summary>
        /// Set while SetMapEditBoxFromFormattedText rewrites the text storage; DidChangeText checks
        /// it so those rewrites are not treated as user edits.
        /// </summary>
        private bool _inSetText = false;
        /// <summary>
        /// Computed once from the label object's frame; SetFrame restores the view to this
        /// rectangle whenever the frame changes.
        /// </summary>
        private CGRect _originBounds;

        private ITextObject _labelObject;

        private IDYMOEventService _eventService;
        private IDataService _dataService;
        private ILabelService _labekService;
        private IUndoService _undoService;
        private NFloat _sizeMargin = 10;

        #endregion

        #region Constructor

        public MapEditTextView()
        {
            InitializeMapEditBox();
        }

        public MapEditTextView(LabelEditControl.LabelObjectFrame lof) : this()
        {
            // A non-TextObject leaves _labelObject null, so FormattedText is null and the
            // text-loading methods return early.
            if (!(lof.LabelObject is TextObject))
                return;

            _labelObject = lof.LabelObject as ITextObject;
            _sizeMargin *= (NFloat)lof.ZoomLevel;
            // At zoom 2 the margin becomes 20, so a frame 100 wide becomes a view from x = -10
            // with width 120.
            SetOriginalBounds(lof.Frame.Size);
            // Scales the drawing so text renders at the zoom level, while the frame set above
            // stays in the parent's coordinates.
            ScaleUnitSquareToSize(new CGSize(lof.ZoomLevel, lof.ZoomLevel));
            LayoutManager.EnsureLayoutForTextContainer(TextContainer);

            SetMapEditBoxFromFormattedText();
            SetBackground();

            // The transaction stays open until the view resigns first responder or is disposed.
            InitializeTransaction();

        }

        internal virtual void SetOriginalBounds(CGSize frameSize)
        {
            // Half the margin is placed on each side horizontally; the height is left unchanged.
            _originBounds = new CGRect(-_sizeMargin / 2, 0, frameSize.Width + _sizeMargin, frameSize.Height);
            Frame = _originBounds;
        }

        protected void SetLabelObject(ITextObject labelObject)
        {
            _labelObject = labelObject;
        }

        #endregion
        
        private void InitializeMapEditBox()
        {
            RichText = true;
            Editable = true;
            AllowsUndo = true;
            TextContainer.HeightTracksTextView = false;
            // The text container follows the view's width, so word wrapping breaks lines at the
            // frame width.
            TextContainer.WidthTracksTextView = true;
            WantsLayer = false;
            TextContainer.LineBreakMode = NSLineBreakMode.ByWordWrapping;

            var str = new NSString("NSViewFrameDidChangeNotification");
            // Passing this view as the object limits the observer to its own frame changes;
            // Dispose removes the observer using this token.
            ObserverToken = NSNotificationCenter.DefaultCenter.AddObserver(str, OnMEBFrameChanged, this);
        }

        #region Public Properties

        public ITextObject LabelObject
        {
            get { return _labelObject; }
            set
            {
                // Assigning null stores the null but leaves the current text and background on
                // screen.
                _labelObject = value;
                if (_labelObject != null)
                {
                    SetMapEditBoxFromFormattedText();
                    SetBackground();
                }
            }
        }

        public DYMOFormattedText FormattedText
        {
            get { return _labelObject?.FormattedText; }
            set
            {
                if (_labelObject != null)
                    _labelObject.FormattedText = value;
            }
        }

        private bool IsPrePostObject => _labelObject is IPrePostTextObject;

        #endregion

        #region Private Properties

        private CGColor BgColor
        {
            get { return MapEditBoxHelper.ToCGColor(LabelService.CurrentLabel.LabelInfo.BackgroundColor); }
        }

        private IDYMOBrush ForeColor
        {
            get
            {
                // Uses the brush of the first span when any spans exist; otherwise it builds a
                // solid brush from the label's foreground color.
                if (FormattedText.AllTextSpans.Count != 0)
                    return FormattedText.FirstLineTextSpans.FirstSpan.FontInformation.FontBrush;
                return new DYMOSolidColorBrush(LabelService.CurrentLabel.LabelInfo.ForegroundColor);
            }
        }

        private nint CurrentLocation
        {
            get { return SelectedRange.Location; }
        }

        /// <summary>
        /// The services below are resolved from the service locator on first use and cached in
        /// their fields.
        /// </summary>
        private IDYMOEventService EventService
        {
            get
            {
                if (_eventService == null)
                    _eventService = ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value;
                return _eventService;
            }
        }

        private IDataService DataService
        {
            get
            {
                if (_dataService == null)
                    _dataService = ServiceLocator.Instance.CreateServiceFromInterface<IDataService>().Value;
                return _dataService;
            }
        }

        private ILabelService LabelService
        {
            get
            {
                if (_labekService == null)
                    _labekService = ServiceLocator.Instance.CreateServiceFromInterface<ILabelService>().Value;
                return _labekService;
            }
        }

        private IUndoService UndoService
        {
            get
            {
                if (_undoService == null)
                    _undoService = ServiceLocator.Instance.CreateServiceFromInterface<IUndoService>().Value;
                return _undoService;
            }
        }

        #endregion

        #region Public Methods

        public void SetBackground()
        {
            BackgroundColor = NSColor.FromCGColor(BgColor);
        }



        private DYMO.LabelAPI.FontInfo GetDefaultFontInfo(IDYMOBrush fontColor, NSFont nsFont)
        {
            return MapEditBoxHelper.ToFontInfo(nsFont, fontColor);
        }

        private void UpdateForAutofit()
        {
            // Returns early for NoFit, for empty text or when there is no label object. Otherwise
            // it reloads the storage from FormattedText, so that font sizes recalculated by
            // autofit are displayed, and then restores the selection.
            if (FormattedText.FitMode == ETextFitMode.NoFit || FormattedText.AllTextSpans.Count < 1 || _labelObject == null)
                return;

            var selRange = SelectedRange;
            // Begin/EndEditing batches the replace and the alignment change into one layout pass.
            TextStorage.BeginEditing();
            var formattedTextNative = FormattedTextNativeHelper.ToMutableAttributedString(FormattedText);
            TextStorage.SetString(formattedTextNative);
            TextStorage.SetAlignment(MapEditBoxHelper.ToNSAlignment(_labelObject.HorizontalAlignment), new NSRange(0, TextStorage.Length));
            TextStorage.EndEditing();
            SelectedRange = selRange;

        }
        public void SetMapEditBoxFromFormattedText()
        {
            if (FormattedText == null)
                return;
            // Re-entry guard: if the reload triggers another call, the nested call does nothing.
            if (_inSetText)
                return;
            _inSetText = true;
            // SetString replaces all the content and would reset the caret, so the selection is
            // saved here and restored after the reload.
            var selRange = SelectedRange;
            
            TextStorage.BeginEditing();
            var formattedTextNative = FormattedTextNativeHelper.ToMutableAttributedString(FormattedText);
            TextStorage.SetString(formattedTextNative);
            TextStorage.SetAlignment(MapEditBoxHelper.ToNSAlignment(_labelObject.HorizontalAlignment), new NSRange(0, TextStorage.Length));
            TextStorage.EndEditing();
            SetSelectedRange(selRange);
            _inSetText = false;

        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Converts the whole text storage into formatted text and assigns it to the label object.
        /// For address objects whose data table comes from the address book, it also writes the
        /// plain text into the current row's "AddressBook_" + Name column, if that column exists.
        /// It then publishes DataMappingAddedEvent.
        /// </summary>
        private void HandleTextChanged(DYMOFormattedText formattedText, IDYMOBrush foreColor)
        {
            // Runs on the main thread because it reads the AppKit text storage.
            InvokeOnMainThread(() =>
            {
                if (_isUpdatingFormattedText)
                {
                    return;
                }

                _isUpdatingFormattedText = true;
                try
                {
                    formattedText = FormattedTextNativeHelper.ToFormattedText(TextStorage, foreColor, FormattedText);
                    if (_labelObject != null)
                    {
                        FormattedText = formattedText;
                        if (_labelObject is AddressObject)
                        {
                            // A missing service or table counts as not coming from the address
                            // book.
                            if (DataService?.CurrentDataTable?.IsFromAddressBook ?? false)
                            {
                                var colName = "AddressBook_" + ((ILabelObject) _labelObject).Name;
                                if (DataService.CurrentDataTable.HasMyAddressBookColumn(colName))
                                {
                                    DataService.CurrentDataTable.Rows[DataService.CurrentRow][colName] = formattedText.ToString();
                                }
                            }
                        }
                        EventService.GetEvent<DataMappingAddedEvent>().Publish(_labelObject);
                    }
                }
                finally
                {
                    _isUpdatingFormattedText = false;
                }
            });
        }

        /// <summary>
        /// Rebuilds the text as a single line made of three slots: 0 holds the prefix text, 1 the
        /// fixed span taken from the attachment, and 2 the postfix text. For the storage "ab[X]cd",
        /// the first run fills slot 0 with "ab", the attachment adds "X" and an empty slot 2, and
        /// the run "cd" is then appended to slot 2.
        /// </summary>
        private void HandlePrePostTextChanged(DYMOFormattedText formattedText, IDYMOBrush foreColor)
        {
            if (_isUpdatingFormattedText)
            {
                return;
            }

            _isUpdatingFormattedText = true;
            try
            {
                var aString = TextStorage.MutableString;

                // The new line span is appended to the formatted text passed in, which
                // DidChangeText created as a copy.
                var lineSpan = new LineTextSpan(formattedText.FitMode);
                formattedText.LineTextSpans.Add(lineSpan);
                int i = 0;
                var preTagPresent = false;
                while (i < aString.Length)
                {
                    NSRange effectiveRange;

                    var attributes = TextStorage.GetAppKitAttributes(i, out effectiveRange);

                    var font = attributes.Font;

                    DYMO.LabelAPI.FontInfo fontInfo = MapEditBoxHelper.ToFontInfo(font, foreColor);

                    // Seeds slot 0 so prefix text can be appended to it even when the first run is
                    // an attachment.
                    if (lineSpan.TextSpans.Count == 0)
                    {
                        lineSpan.TextSpans.Add(new TextSpan("", fontInfo, formattedText.FitMode));
                    }

                    if (attributes.Attachment != null)
                    {
                        // The attachment's cell is read as an NSMappingTextAttachementCell, and
                        // its StringValue becomes the fixed span's text.
                        var fixedTextSpan = new FixedTextSpan((attributes.Attachment.AttachmentCell as NSMappingTextAttachementCell).StringValue, fontInfo, formattedText.FitMode);
                        lineSpan.TextSpans.Add(fixedTextSpan);
                        preTagPresent = true;
                        lineSpan.TextSpans.Add(new TextSpan("", fontInfo, formattedText.FitMode));

                    }
                    else
                    {
                        var localText = aString.ToString().Substring(i, (int)effectiveRange.Length);
                        // Runs after the attachment go to slot 2 and runs before it go to slot 0.
                        // Adjacent runs with different fonts are concatenated, and the slot keeps
                        // the font of the last run.
                        if (preTagPresent)
                        {
                            localText = lineSpan.TextSpans[2].Text + localText;
                            lineSpan.TextSpans[2] = new TextSpan(localText, fontInfo, formattedText.FitMode);
                        }
                        else
                        {
                            localText = lineSpan.TextSpans[0].Text + localText;
                            lineSpan.TextSpans[0] = new TextSpan(localText, fontInfo, formattedText.FitMode);
                        }
                    }
                    // Advances by the attribute run length, so each run with uniform attributes is
                    // visited once.
                    i += (int)effectiveRange.Length;
                }
                // Pads with an empty slot 2 that uses a copy of slot 0's font, so the postfix read
                // below has an index 2.
                if (lineSpan.TextSpans.Count == 2)
                {
                    var fi = lineSpan.TextSpans[0].FontInformation.Clone() as FontInfo;
                    lineSpan.TextSpans.Add(new TextSpan(string.Empty, fi, formattedText.FitMode));
                }

                if (_labelObject != null)
                {
                    FormattedText = formattedText;
                    IPrePostTextObject labelObject = _labelObject as IPrePostTextObject;
                    if (labelObject != null)
                    {
                        // Besides replacing FormattedText, the prefix/postfix object receives
                        // slots 0 and 2 as its Prefix and Postfix.
                        labelObject.Prefix = lineSpan.TextSpans[0].Text;
                        labelObject.Postfix = lineSpan.TextSpans[2].Text;
                    }

                }
            }
            finally
            {
                _isUpdatingFormattedText = false;
            }
        }

        #endregion

        #region Overrides

        public override bool ShouldChangeText(NSRange affectedCharRange, string replacementString)
        {
            var aString = TextStorage.MutableString;
            // For prefix/postfix objects, an edit that covers the whole string is refused. With
            // five characters, selecting all and typing would remove the attachment, so it returns
            // false.
            if (IsPrePostObject && aString.Length == affectedCharRange.Length)
                return false;
            return base.ShouldChangeText(affectedCharRange, replacementString);
        }
    
        public override void DidChangeText()
        {
            // Skipped during programmatic reloads, and when there is no label object to write
            // into.
            if (_inSetText || FormattedText == null)
                return;

            var formattedText = FormattedTextHelper.CreateNew(FormattedText);
            // Keeps the color of the first existing span. If there are no spans, the ForeColor
            // property is used, which falls back to the label's foreground color.
            var foreColor = FormattedText.AllTextSpans.Count == 0 ? ForeColor : FormattedText.FirstLineTextSpans.FirstSpan.FontInformation.FontBrush;
            try
            {
                if (IsPrePostObject)
                {
                    HandlePrePostTextChanged(formattedText, foreColor);
                }
                else
                {
                    HandleTextChanged(formattedText, foreColor);
                }

                // Runs after the conversion so the autofit reload reads the updated FormattedText.
                UpdateForAutofit();

            }
            catch (Exception e)
            {
                // Exceptions are logged rather than thrown, so base.DidChangeText below still
                // runs.
                DYMOLog.Error(e);
            }

            base.DidChangeText();
        }

        public void HighlightAllText()
        {
            var range = new NSRange(0, TextStorage.Length);
            SetSelectedRange(range);
        }

        public override string[] AcceptableDragTypes()
        {
            // Disallow dragging on to MapEditBox.
            return null;
        }

        public override bool AcceptsFirstResponder()
        {
            // The transaction is finalized and cleared when the view resigns, so a new one is
            // opened when it can take focus again.
            if (Transaction == null)
                InitializeTransaction();

            return base.AcceptsFirstResponder();

        }

        public bool IgnoreResignResponder { get; set; }

        /// <summary>
        /// Normally commits the undo transaction, publishes CloseMapEditBox and resigns. When
        /// IgnoreResignResponder is set, it refuses once and clears the flag, so the next resign
        /// request goes through.
        /// </summary>
        public override bool ResignFirstResponder()
        {
            if (!IgnoreResignResponder)
            {
                FinalizeTransaction();
                EventService.GetEvent<CloseMapEditBox>().Publish(true);
                return base.ResignFirstResponder();
            }
            IgnoreResignResponder = false;
            return IgnoreResignResponder;
        }

        public override NSDragOperation DraggingEntered(INSDraggingInfo sender)
        {
            return base.DraggingEntered(sender);
        }

        public override void DraggingEnded(INSDraggingInfo dropInfo)
        {
            // Drags with no source, or dragged from this view itself, change nothing.
            if (dropInfo.DraggingSource == null || dropInfo.DraggingSource == this)
                return;

            bool call_base = true;
            bool needToSetbackFontAndFit = false;
            // Fallback size restored when blank text has no spans to read the original size from.
            float originFontSize = 13;
            // Blank non-autofit text is switched to AutoFit for the insertion, and the flag
            // restores NoFit and the original size afterwards.
            if (FormattedText.FitMode != ETextFitMode.AutoFit && FormattedText.ToString().Trim().Length == 0)
            {
                needToSetbackFontAndFit = true;
                if (FormattedText.AllTextSpans.Count > 0)
                    originFontSize = FormattedText.AllTextSpans.First().FontInformation.FontSize;
                FormattedText.FitMode = ETextFitMode.AutoFit;
            }
            // Autofit calculations stay off while the span is inserted and are turned back on
            // before any return.
            FormattedText.DisableAutoFitCalculations = true;
            DataMappingTextSpan span = null;
            if (dropInfo.DraggingSource is NSString)
            {
                // A string source uses the font of the first existing span, or Arial 22 black when
                // there are none.
                FontInfo fi = new FontInfo("Arial", 22, new DYMOSolidColorBrush(DYMOColor.LabelBlack));
                if (FormattedText.AllTextSpans.Count > 0)
                {
                    fi = FormattedText.AllTextSpans.First().FontInformation;
                }
                span = new DataMappingTextSpan(dropInfo.DraggingSource.Description, fi, ETextFitMode.NoFit);
            }
            else if (dropInfo.DraggingSource != null)
            {
                FontInfo fi = new FontInfo("Arial", 22, new DYMOSolidColorBrush(DYMOColor.LabelBlack));
                var dmts = new DataMappingTextSpan(dropInfo.DraggingSource.Description, fi, ETextFitMode.NoFit);
                if (dmts != null)
                {
                    // Dropping the only existing span again leaves the text unchanged, so only the
                    // fit settings are restored before returning.
                    if (FormattedText.AllTextSpans.Count == 1 && dmts.Equals(FormattedText.AllTextSpans[0]))
                    {
                        FormattedText.DisableAutoFitCalculations = false;
                        if (needToSetbackFontAndFit)
                            FormattedText.FitMode = ETextFitMode.NoFit;
                        return;
                    }
                    // An existing equal span is removed and a clone is inserted, so the drop moves
                    // the mapping rather than duplicating it.
                    FormattedText.RemoveSpan(dmts);
                    span = dmts.Clone() as DataMappingTextSpan;
                }
                else
                {
                    call_base = true;
                }
            }
            else
            {
                call_base = true;
            }

            if (call_base)
                base.DraggingEnded(dropInfo);

            CreateMappedInline(span, CurrentLocation);

            FormattedText.DisableAutoFitCalculations = false;
            if (needToSetbackFontAndFit)
            {
                FormattedText.FitMode = ETextFitMode.NoFit;
                if (FormattedText.AllTextSpans.Count > 0)
                    FormattedText.AllTextSpans.First().FontInformation.FontSize = originFontSize;
            }
            else
            {
                // Only text that was not switched to AutoFit here gets its font size recalculated
                // for the object's layout size.
                FormattedText.UpdateAutoFitFontSize(_labelObject.Layout.Size);
            }

            ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value.GetEvent<DataMappingAddedEvent>().Publish(_labelObject);
        }


        public NSTextAttachment CreateMappedInline(FixedTextSpan span, nint location)
        {
            var displayString = span.Text;
            return new NSTextAttachment();
        }

        public override void KeyDown(NSEvent theEvent)
        {
            var key = (NSKey)theEvent.KeyCode;

            if (IsPrePostObject)
            {
                if (key == NSKey.Return || key == NSKey.KeypadEnter)
                    return;
            }

            if (DontAllowDelete(theEvent))
                return;

            base.KeyDown(theEvent);

        }

        /// <summary>
        /// Returns true, and publishes IllegalContentDelete, when a key on a prefix/postfix object
        /// would remove the attachment. That covers any key other than a modifier while the
        /// selection contains it, Forward Delete with the attachment just after the caret, and
        /// Delete with it just before.
        /// </summary>
        private bool DontAllowDelete(NSEvent theEvent)
        {
            if (!IsPrePostObject) 
                return false;

            var rng = this.SelectedRange;
            if (rng.Length > 0 && TextStorage.ContainsAttachmentsInRange(rng))
            {
                // Modifier keys alone delete nothing, so they are allowed even over an attachment.
                if (IsKeyOptional((NSKey)theEvent.KeyCode))
                {
                    return false;
                }
                EventService.GetEvent<IllegalContentDelete>().Publish(_labelObject);
                return true;
            }
            if (CheckForwardDeleteForFTS((NSKey)theEvent.KeyCode, rng))
            {
                EventService.GetEvent<IllegalContentDelete>().Publish(_labelObject);
                return true;
            }
            if (CheckDeleteForFTS((NSKey)theEvent.KeyCode, rng))
            {
                EventService.GetEvent<IllegalContentDelete>().Publish(_labelObject);
                return true;
            }
            return false;
        }

        
        private bool IsKeyOptional(NSKey key)
        {
            return key == NSKey.Command || key == NSKey.Shift || key == NSKey.RightShift || key == NSKey.Option || key == NSKey.RightOption;

        }

        private bool CheckForwardDeleteForFTS(NSKey key, NSRange selectedRange)
        {
            NSRange effectiveRange;
            return key == NSKey.ForwardDelete && TextStorage.GetAppKitAttributes(selectedRange.Location, out effectiveRange).Attachment != null;
        }

        private bool CheckDeleteForFTS(NSKey key, NSRange selectedRange)
        {
            NSRange effectiveRange;
            // Location > 0 keeps the lookup from reading before the start; with the caret at 0,
            // Delete is never blocked here.
            return key == NSKey.Delete && selectedRange.Location > 0 && TextStorage.GetAppKitAttributes(selectedRange.Location - 1, out effectiveRange).Attachment != null;
        }
        #endregion

        #region Undo/redo Stuff
        private ITransaction Transaction { get; set; }

        private void Transaction_OnStateChanged(object sender, ETransactionState e)
        {
            // A transaction closed elsewhere is dropped without committing it again.
            if (e == ETransactionState.Closed)
            {
                FinalizeTransaction(false);
            }
        }
        
        private void InitializeTransaction()
        {
            // A committed transaction that is still held causes an exception instead of being
            // replaced.
            if (Transaction != null && Transaction.State == ETransactionState.Commited)
            {
                throw new NotSupportedException("Some transaction problem in MapEditBox");
            }

            Transaction = UndoService.CreateTransaction(allowDuplicates: true);

            Transaction.OnStateChanged += Transaction_OnStateChanged;
        }

        private void FinalizeTransaction(bool commit=true)
        {
            if (Transaction != null)
            {
                // The handler is detached before Commit so state changes raised by the commit
                // don't call back into this object.
                Transaction.OnStateChanged -= Transaction_OnStateChanged;
                if (commit)
                    Transaction.Commit();

                Transaction = null;
            }
        }
        #endregion

        #region Frame Handling
        
        protected NSObject ObserverToken { get; set; }

        protected virtual void SetFrame()
        {
            try
            {
                // Assigning Frame posts another frame-change notification, so assigning only when
                // it differs ends the loop after one reset.
                if (Frame != _originBounds)
                {
                    Frame = _originBounds;
                }
            }
            catch
            {
                // ignored
            }
        }

        private void OnMEBFrameChanged(NSNotification notification)
        {
            SetFrame();
        }

        #endregion

        public void CloseMapEditBox()
        {
            // Dispose also commits any open transaction and removes the frame observer.
            Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                // The transaction is committed so edits made before disposal stay in the undo
                // history.
                FinalizeTransaction();
                NSNotificationCenter.DefaultCenter.RemoveObserver(ObserverToken);
            }
        }


    }


    /// <summary>
    /// An attachment cell that stores a column name; HandlePrePostTextChanged reads its StringValue
    /// as the fixed middle text.
    /// </summary>
    public class NSMappingTextAttachementCell : NSTextAttachmentCell
    {
        public NSMappingTextAttachementCell(string aString, string columnName) : base(aString)
        {
            ColumnName = columnName;
        }

        public string ColumnName { get;}
    }
}
