/*
 * Backs the print settings dialog: it loads copies, collate, auto-cut, mirror and quality from
 * stored preferences, follows the current printer's error list through event subscriptions, and
 * checks a custom page range as the user types it. The print command is enabled only when the
 * range is valid, no printer error is showing and the printer supports IPrint. OnPrint closes this
 * window, shows a send-to-printer window and awaits PrintAsync. PrintAsync builds PrintParameters,
 * maps the data table into labels, keeps the chosen ones, expands copies where needed, warns about
 * low stock and hands the labels to the printer service. Only OnClose detaches the printer-error
 * handler and the printer-changed subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.Misc;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Common.Utils;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Misc;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public;
using DYMO.LabelAPI.Public.Interfaces;
using DYMO.LabelAPI.UndoRedo;
using ILayoutManager = DYMO.LabelAPI.Interfaces.ILayoutManager;

namespace DYMO.DCDesktop.ViewModels
{
    [Storyboard("PrintSettingsRegion", "PrintSettingsRegion")]
    public class PrintRegionViewModel : BaseViewModelWithServices, IDisposable
    {
        // Device SKUs with a supported High Speed Print mode
        private static readonly List<string> HIGH_SPEED_SKUS = new List<string> { "30251", "30252", "1983172", "1983173", "30320", "30321", "30330", "30572", "30578", "S0722370", "S0722400", "S0722520", "30256", "30323", "30573", "S0722430" };
        /// <summary>
        /// Label SKUs in this list make GetPrintQuality return barcode-and-graphics quality
        /// whatever quality the user picked.
        /// </summary>
        private static readonly List<string> RAPTOR_SKUS = new List<string> { "2166839", "2166837", "2168827", "2168921", "2168828", "2168830" };

        #region Private fields

        /// <summary>
        /// Token returned by Subscribe, kept so OnClose can unsubscribe; OnClose sets it to null so
        /// a second close does not unsubscribe again.
        /// </summary>
        private object _printerChangedTicket;
        private IDataMappingHelper _dataMappingHelper;
        private ITwinTurboHelper _twinTurboHelper;

        /// <summary>
        /// Created from the service locator on first access and cached, so every later call uses
        /// the same helper instance.
        /// </summary>
        public IDataMappingHelper DataMappingHelper
        {
            get { return _dataMappingHelper ?? (_dataMappingHelper = ServiceLocator.Instance.CreateTypeFromInterface<IDataMappingHelper>()); }
        }

        private ITwinTurboHelper TwinTurboHelper
        {
            get { return _twinTurboHelper ?? (_twinTurboHelper = ServiceLocator.Instance.CreateTypeFromInterface<ITwinTurboHelper>()); }
        }

        /// <summary>
        /// Built once on the first read of PrintQualities, so whether HighSpeed is offered is fixed
        /// at that moment and does not follow later printer or label changes.
        /// </summary>
        private List<EDesktopPrintQuality> _printQualities;
        private int _numCopies;
        private bool _collate;
        private bool _autoCut;        
        private ERollSelection _rollSelection = ERollSelection.Left;        
        private EDesktopPrintQuality _printQuality;        
        private EPrintDensity _printDensity = EPrintDensity.Normal;        
        private bool _isMirrored;
        private bool _printCurrent;
        private bool _printRange;        
        /// <summary>
        /// Starts true, so printing every label is the default until SelectedPrintRange changes.
        /// </summary>
        private bool _printAll = true;
        private string _printRangeText;
        private bool _printRangeHasErrors;
        /// <summary>
        /// SelectedPrintRange only recomputes the three range flags when it is given a value
        /// different from this one.
        /// </summary>
        private string _selectedPrintRange = "All";
        
        private string[] _printerErrors;

        DelegateCommand _closeCommand;
        DelegateCommand _printRangeSelectedCommand;
        DelegateCommand _printCommand;

        /// <summary>
        /// Result of the last CanPrint run, exposed through PrintEnabled; it only refreshes when
        /// the command asks CanPrint again.
        /// </summary>
        private bool _canPrint;
        #endregion

        #region Constructor / Destructor

        public PrintRegionViewModel()
        {
            // Each assignment goes through a property setter, so change notifications fire.
            // RollSelection and PrintDensity are not loaded here and keep their field defaults.
            PrintSettings printSettings = DesktopPreferenceService.PrintSettings;
            NumCopies = printSettings.NumCopies;
            Collate = printSettings.Collate;
            AutoCut = printSettings.AutoCut;
            IsMirrored = printSettings.Mirror;
            PrintQuality = printSettings.PrintQuality;          

            _printerChangedTicket = EventService.GetEvent<PrinterChangedEvent>().Subscribe(OnPrinterChanged);

            // A printer that reports errors gets a handler and seeds the list. A printer that
            // cannot print at all gets a single not-connected message, which makes PrinterError
            // non-empty and so disables printing through CanPrint.
            if (CurrentPrinterError != null)
            {
                CurrentPrinterError.PrinterErrorsChanged += Error_PrinterErrorsChanged;
                PrinterErrors = CurrentPrinterError.Errors;
            }
            else if (!(PrinterService.CurrentPrinter.PrinterCommunication is IPrint))
            {
                PrinterErrors = new[] { PrintSettingsLoc.DYMONotConnected };
            }            
        }

        /// <summary>
        /// The assignment runs on the UI thread because the PrinterErrors setter raises binding
        /// notifications and asks the print command to re-check CanPrint.
        /// </summary>
        private void SetPrinterErrorOnUIThread(string[] e)
        {
            RunOnUIThread(() => PrinterErrors = e);
        }

        void Error_PrinterErrorsChanged(object sender, string[] e)
        {
            SetPrinterErrorOnUIThread(e);
        }

        /// <summary>
        /// The handler is removed from the old printer first, so its error events stop reaching
        /// this dialog. It is then attached to the new printer, and that printer's current errors
        /// are pushed in.
        /// </summary>
        private void OnPrinterChanged(PrinterChange printerChange)
        {
            if (printerChange.OldPrinter != null)
            {
                IPrinterError errors = printerChange.OldPrinter.PrinterCommunication as IPrinterError;
                if (errors != null)
                {
                    errors.PrinterErrorsChanged -= Error_PrinterErrorsChanged;
                }
            }
            if (CurrentPrinterError != null)
            {
                CurrentPrinterError.PrinterErrorsChanged += Error_PrinterErrorsChanged;
                SetPrinterErrorOnUIThread(CurrentPrinterError.Errors);
            }
        }

        #endregion

        #region Public properties

        public ILabel<ILayoutManager> CurrentLabel
        {
            get { return LabelService.CurrentLabel; }
        }

        public bool IsLabelwriterPrinter
        {
            get { return ConsumableService.CurrentLabelInfo.PaperInfo.Platform == EPaperPlatform.LabelWriter; }
        }

        
        /// <summary>
        /// True only when all of these hold: the printer reports roll status, the driver is neither
        /// of the two excluded names, the label SKU is in HIGH_SPEED_SKUS, and every label object
        /// is a text object. For example, 2 text objects out of 3 objects gives false. A label with
        /// no objects gives 0 == 0, which is true.
        /// </summary>
        public bool ShowHighSpeedOption
        {
            get
            {
                int textCount = CurrentLabel.LayoutManager.LabelObjects.OfType<ITextObject>().Count();
                return (PrinterService.CurrentPrinter.PrinterCommunication is IRollStatus) && PrinterService.CurrentPrinter.DriverName != "DYMO LabelWriter 5XL" && PrinterService.CurrentPrinter.DriverName != "DYMO LabelWriter 5XL Pro" && HIGH_SPEED_SKUS.Contains(ConsumableService.CurrentLabelInfo.SKU) && textCount == CurrentLabel.LayoutManager.LabelObjects.Count;
            }
        }        

        /// <summary>
        /// True when there is no data table or it has at most one row.
        /// </summary>
        public bool IsSingleLabel
        {
            get { return DataService.CurrentDataTable == null || DataService.CurrentDataTable.Rows.Count <= 1; }
        }

        public List<EDesktopPrintQuality> PrintQualities
        {
            get
            {
                if (_printQualities == null)
                {
                    _printQualities = new List<EDesktopPrintQuality>()
                    {
                        EDesktopPrintQuality.Auto,
                        EDesktopPrintQuality.Text,
                        EDesktopPrintQuality.Barcode
                    };
                    if (ShowHighSpeedOption)
                        _printQualities.Add(EDesktopPrintQuality.HighSpeed);

                }
                return _printQualities;
            }
        }

        public int NumCopies
        {
            get { return _numCopies; }
            set
            {
                _numCopies = value;
                OnPropertyChanged("NumCopies");
            }
        }

        public bool Collate
        {
            get { return _collate; }
            set
            {
                _collate = value;
                OnPropertyChanged("Collate");
            }
        }

        /// <summary>
        /// Asked of the printer on every read, so it is not cached.
        /// </summary>
        public bool IsAutoCutterSupported
        {
            get { return PrinterService.CurrentPrinter.IsAutoCutterSupported(); }
        }

        public bool AutoCut
        {
            get { return _autoCut; }
            set
            {
                _autoCut = value;
                OnPropertyChanged("AutoCut");
            }
        }       

        public ERollSelection RollSelection
        {
            get { return _rollSelection; }
            set
            {
                _rollSelection = value;
                OnPropertyChanged("RollSelection");
            }
        }

        public EDesktopPrintQuality PrintQuality
        {
            get { return _printQuality; }
            set
            {
                _printQuality = value;
                OnPropertyChanged("PrintQuality");
            }
        }
        
        public EPrintDensity PrintDensity
        {
            get { return _printDensity; }
            set
            {
                _printDensity = value;
                OnPropertyChanged("PrintDensity");
            }
        }                

        public bool IsMirrored
        {
            get { return _isMirrored; }
            set
            {
                _isMirrored = value;
                OnPropertyChanged("IsMirrored");
            }
        }

        /// <summary>
        /// Used to determine which range the user wants to print. (All/Current/Range)
        /// </summary>
        public bool PrintAll
        {
            get { return _printAll; }
            set
            {
                _printAll = value;
                OnPropertyChanged("PrintAll");
            }
        }

        /// <summary>
        /// Used to determine which range the user wants to print. (All/Current/Range)
        /// </summary>
        public bool PrintCurrent
        {
            get { return _printCurrent; }
            set
            {
                _printCurrent = value;
                OnPropertyChanged("PrintCurrent");
            }
        }

        /// <summary>
        /// Used to determine which range the user wants to print. (All/Current/Range)
        /// </summary>
        public bool PrintRange
        {
            get { return _printRange; }
            set
            {
                _printRange = value;

                // Leaving range mode clears the text. Through the PrintRangeText setter this
                // re-validates with PrintRange false, which resets PrintRangeHasErrors to false.
                if (!_printRange)
                    PrintRangeText = string.Empty;

                OnPropertyChanged("PrintRange");
            }
        }

        /// <summary>
        /// The setter validates after converting, so PrintRangeHasErrors tracks every edit.
        /// GetPageNumbersFromRange converts the digits back with ToNormalNumber before parsing.
        /// </summary>
        public string PrintRangeText
        {
            get { return _printRangeText; }
            set
            {
                // Convert regular numbers to Persian if Persian keyboard is in use
                _printRangeText = value.ToNativeNumber();

                PrintRangeIsValid();

                OnPropertyChanged("PrintRangeText");
            }
        }

        public bool PrintRangeHasErrors
        {
            get { return _printRangeHasErrors; }
            set
            {
                _printRangeHasErrors = value;
                OnPropertyChanged("PrintRangeHasErrors");
            }
        }

        /// <summary>
        /// Raises change notifications for PrinterErrors and for the derived PrinterError. It then
        /// makes the print command re-check CanPrint. The null check reads the field directly, so
        /// no command is created just to notify.
        /// </summary>
        public string[] PrinterErrors
        {
            get { return _printerErrors; }
            set
            {
                _printerErrors = value;
                OnPropertyChanged("PrinterErrors");
                OnPropertyChanged("PrinterError");
                if (_printCommand != null)
                    _printCommand.RaiseCanExecuteChanged();
            }
        }
        /// <summary>
        /// The first message, or null when the array is null or empty. CanPrint treats null and
        /// empty as no error.
        /// </summary>
        public string PrinterError
        {
            get
            {
                return _printerErrors?.FirstOrDefault();
            }
        }

        private IPrinterError CurrentPrinterError
        {
            get { return PrinterService.CurrentPrinter.PrinterCommunication as IPrinterError; }
        }

        /// <summary>
        /// SetField returns true only when the value actually changes. Each flag becomes true only
        /// when the value equals its localized label, and a value matching none clears all three.
        /// Choosing custom runs PrintRangeSelectedCommand, which pre-fills the range text.
        /// </summary>
        public string SelectedPrintRange
        {
            get { return _selectedPrintRange; }
            set
            {
                if (SetField(ref _selectedPrintRange, value))
                {
                    PrintAll = value == AddressBookLoc.ALL.TrimEnd('.');
                    PrintCurrent = value == DCD.CURRENT;
                    PrintRange = value == DCD.CUSTOM;
                    
                    if (PrintRange)
                        PrintRangeSelectedCommand?.Execute(null);
                }
            }
        }

        #endregion

        #region Commands

        public ICommand CloseCommand
        {
            get
            {
                return _closeCommand ?? (_closeCommand =
                           new DelegateCommand(OnClose));
            }
        }

        /// <summary>
        /// Detaches from the current printer's error event and unsubscribes from printer changes
        /// before closing the window.
        /// </summary>
        void OnClose()
        {
            if (CurrentPrinterError != null)
            {
                CurrentPrinterError.PrinterErrorsChanged -= Error_PrinterErrorsChanged;
            }

            if (_printerChangedTicket != null)
            {
                EventService.GetEvent<PrinterChangedEvent>().Unsubscribe(_printerChangedTicket);
                _printerChangedTicket = null;
            }

            UserInteractionService.CloseActiveWindow();
        }

        public ICommand PrintRangeSelectedCommand
        {
            get
            {
                return _printRangeSelectedCommand ?? (_printRangeSelectedCommand =
                           new DelegateCommand(OnPrintRangeSelected));
            }
        }

        /// <summary>
        /// Fill in the custom print range textbox with default values.
        /// We don't only need to validate and throw errors if the user edits it manually
        /// </summary>
        private void OnPrintRangeSelected()
        {
            // Fills the text only when it is empty, so text the user typed earlier is kept. With
            // 25 data rows the text becomes "1-25". With no table, or a single row, it becomes
            // "1".
            if (string.IsNullOrEmpty(PrintRangeText))
            {
                int limit = 1;
                if (DataService.CurrentDataTable != null && DataService.CurrentDataTable.Rows.Count > 1)
                {
                    limit = DataService.CurrentDataTable.Rows.Count;
                }

                if (limit == 1)
                {
                    PrintRangeText = "1";
                }
                else
                {
                    PrintRangeText = $"{1}-{limit}";
                }
            }
        }

        public ICommand PrintCommand
        {
            get
            {
                // CanPrint is the command's predicate, so it runs on every CanExecute query and
                // refreshes PrintEnabled each time.
                return _printCommand ?? (_printCommand = new DelegateCommand(OnPrint, CanPrint));
            }
        }

        /// <summary>
        /// An InvalidOperationException raised while closing this window is swallowed so printing
        /// still goes ahead. The send-to-printer window is closed on every path. A job that is too
        /// big then shows an OK box. Any other exception is shown as a five-second notification
        /// with its message.
        /// </summary>
        private async void OnPrint()
        {
            //Close current _printRegion and show a "Send to Printer" loading window while the task is running async
            try
            {
                UserInteractionService.CloseWindowWithDataContext(this);
            }
            catch (InvalidOperationException)
            { }

            SendToPrinterViewModel stpvm = new SendToPrinterViewModel();
            ShowSendToPrinterWindow(stpvm);

            /* Allow the user to see the send to printer window, but a delay, once they see the normal print window, only then close the send to printer. 
                Add a delay when user wants to print a large batch!
            */
            await Task.Delay(300);
            try
            {
                await PrintAsync();
                UserInteractionService.CloseWindowWithDataContext(stpvm);
            }
            catch (DYMOPrintJobTooBigException)
            {
                UserInteractionService.CloseWindowWithDataContext(stpvm);
                await UserInteractionService.ShowOKBox(DialogLoc.PrintJobTooBigTitle, DialogLoc.PrintJobTooBigMessage);                            
            }            
            catch (Exception ex)
            {
                UserInteractionService.CloseWindowWithDataContext(stpvm);
                UserInteractionService.ShowNotification(ex.Message, TimeSpan.FromSeconds(5));
            }
        }

        /// <summary>
        /// Declared async void, so OnPrint starts the dialog and carries on without waiting for it
        /// to close.
        /// </summary>
        private async void ShowSendToPrinterWindow(SendToPrinterViewModel vm)
        {
            await UserInteractionService.ShowDialogWindow(vm);
        }        

        #endregion

        #region Private methods

        /// <summary>
        /// Range validity is checked first, which also updates PrintRangeHasErrors as a side
        /// effect. It then requires an empty PrinterError and a printer that supports IPrint.
        /// </summary>
        private bool CanPrint()
        {
            _canPrint = PrintRangeIsValid();
            _canPrint = _canPrint && string.IsNullOrEmpty(PrinterError) && PrinterService.CurrentPrinter.PrinterCommunication is IPrint;
            OnPropertyChanged("PrintEnabled");
            return _canPrint;
        }

        /// <summary>
        /// Only checked in range mode. The range must yield at least one page and no page above the
        /// row count, or above 1 when there is no table. With 10 rows, "2-4, 12" fails because of
        /// 12, and "abc" fails because it yields no pages. Repeated pages such as "1,1" pass.
        /// </summary>
        private bool PrintRangeIsValid()
        {            
            var isValidRange = true;            
            if (PrintRange)
            {
                // ToArray runs the lazy parser once, so Count and Any do not each parse the text
                // again.
                IEnumerable<int> pageNumbers = GetPageNumbersFromRange().ToArray();
                var maxNum = DataService.CurrentDataTable != null ? DataService.CurrentDataTable.Rows.Count : 1;
                isValidRange = pageNumbers.Count() != 0 && !pageNumbers.Any(p => p > maxNum);
            }

            PrintRangeHasErrors = !isValidRange;
            return isValidRange;
        }

        public bool PrintEnabled
        {
            get
            {
                return _canPrint;
            }
        }

        public async Task PrintAsync()
        {
            // Milliseconds to wait after the job is sent, before PrintAsync returns and OnPrint
            // closes the send-to-printer window.
            var timeDelay = 3000;

            // UseChainMarks is true when the printer has no cutter or auto-cut is off.
            PrintParameters prms = new PrintParameters
            {
                LabelForUpdate = LabelService.CurrentLabel,
                Copies = NumCopies,
                Mirror = IsMirrored,
                PrintQuality = GetPrintQuality(),
                PrintDensity = PrintDensity,
                Collate = Collate,
                EnableHighSpeedMode = PrintQuality == EDesktopPrintQuality.HighSpeed,
                UseChainMarks = !PrinterService.CurrentPrinter.IsAutoCutterSupported() || !AutoCut,                
            };

            //both possible rolls for dual rolls models
            if (DesktopPreferenceService.BothRollPrinters.Any(p => p == PrinterService.CurrentPrinter.Name))
            {
                // Printers named in BothRollPrinters always print on both rolls. Otherwise the
                // roll comes from the printer's own IRollSelection, and when neither applies prms
                // keeps its default.
                prms.RollSelection = ERollSelection.Both;
            }
            else if (PrinterService.CurrentPrinter.PrinterCommunication is IRollSelection rollSelection)
            {
                prms.RollSelection = rollSelection.RollSelection;
            }

            // The result is indexed by row position below: by CurrentRow, and by page number minus
            // one.
            var labels = DataMappingHelper.GetMappedLabels(LabelService.CurrentLabel, DataService.CurrentDataTable);

            // All labels are prepared concurrently. If any one of them reports
            // barcode-and-graphics quality, that quality replaces the GetPrintQuality choice for
            // the whole job.
            if ((await Task.WhenAll(labels.Select(l => l.PrepareForPrintingAsync()))).Contains(EPrintQuality.PrintQualityBarcodeAndGraphics))
            {
                prms.PrintQuality = EPrintQuality.PrintQualityBarcodeAndGraphics;
            }

            if (PrintCurrent)
            {
                // Current mode prints only the label at DataService.CurrentRow.
                labels = new List<ILabel<ILayoutManager>>()
                {
                    labels.ElementAt(DataService.CurrentRow)
                };
            }

            else if (PrintRange)
            {
                // Pages become zero-based indexes in a set, so duplicates collapse and labels keep
                // their original order. For example, "3,1-2,3" gives {2,0,1}, which prints labels
                // 0, 1, 2. Indexes past the end are ignored.
                var labelIndexes = GetPageNumbersFromRange().Select(p => p - 1).ToHashSet();

                List<ILabel<ILayoutManager>> labelsInRange = new List<ILabel<ILayoutManager>>();

                for (int i = 0; i < labels.Count(); i++)
                {
                    if (labelIndexes.Contains(i))
                        labelsInRange.Add(labels.ElementAt(i));
                }

                labels = labelsInRange;

                // Integer division adds 100 ms for each full 100 labels. For example, 250 labels
                // adds 200, giving 3200 ms, while 99 labels adds nothing.
                timeDelay += labels.Count() / 100 * 100;
            }

            // With no labels left, the method returns before printing or recording the label as
            // recent.
            if (!labels.Any())
                return;

            // Copies are expanded before the low-stock check, so the count passed on includes
            // them.
            labels = HandleUpdateAfterPrint(prms, labels);

            ShowLowLabelsNotification(labels.Count());

            await PrinterService.PrintAsync(labels, prms);

            DesktopPreferenceService.AddLabelInfoToRecent(ConsumableService.CurrentLabelInfo, false);

            await Task.Delay(timeDelay);
        }

        /// <summary>
        /// Returns quietly unless the printer reports itself connected, through IPrinterInfo or
        /// else IPrinterConnected. Twin-roll printers warn only when listed in BothRollPrinters and
        /// the helper reports mismatched sides. Single-roll printers warn when fewer than 20 labels
        /// remain or the job needs more than remain. For example, 30 left with 35 to print warns,
        /// while 30 left with 10 to print does not.
        /// </summary>
        private void ShowLowLabelsNotification(int numLabels)
        {
            bool isPrinterConnected = false;
            IPrinterInfo workingPrinter = PrinterService.CurrentPrinter.PrinterCommunication as IPrinterInfo;
            if (workingPrinter != null)
            {
                isPrinterConnected = workingPrinter.IsConnected;
            }
            else
            {
                IPrinterConnected simplePrinter = PrinterService.CurrentPrinter.PrinterCommunication as IPrinterConnected;
                if (simplePrinter != null)
                    isPrinterConnected = simplePrinter.Connected;
            }
            if (!isPrinterConnected)
                return; //don't continue since we're not actually connected to a printer

            ITwinRollStatus twinRollStatus = PrinterService.CurrentPrinter.PrinterCommunication as ITwinRollStatus;
            if (twinRollStatus != null)
            { // show notification alert that remaining labels on each side is different        
                if (DesktopPreferenceService.BothRollPrinters.Contains(PrinterService.CurrentPrinter.Name) && TwinTurboHelper.IsRemainingLowBothSidesDoNotMatch(twinRollStatus, numLabels))
                {
                    UserInteractionService.ShowNotification(DesktopLoc.RemainingLowBothSidesDoNotMatch, TimeSpan.FromSeconds(5));
                }
            }
            else
            {
                IRollStatus status = PrinterService.CurrentPrinter.PrinterCommunication as IRollStatus;
                if (status != null)
                {
                    if (status.LabelsRemaining < 20 || numLabels > status.LabelsRemaining)
                    {
                        UserInteractionService.ShowNotification(DesktopLoc.RemainingLabelsLow, TimeSpan.FromSeconds(5));
                    }
                }
            }
        }

        /// <summary>
        /// Applies only when NumCopies is above 1 and any object on the current label implements
        /// IUpdateAfterPrint. Copies are then sent as separate labels, with prms.Copies set to 1.
        /// For labels A and B with 3 copies, collated output is A',B',A',B',A',B' (all clones), and
        /// uncollated output is A,A',A',B,B',B'.
        /// </summary>
        private IEnumerable<ILabel<ILayoutManager>> HandleUpdateAfterPrint(PrintParameters prms, IEnumerable<ILabel<ILayoutManager>> labels)
        {
            bool useUpdateAfterPrint = LabelService.CurrentLabel.LayoutManager.LabelObjects.OfType<IUpdateAfterPrint>().Any();
            if (NumCopies > 1 && useUpdateAfterPrint)
            {
                prms.Copies = 1;
                List<ILabel<ILayoutManager>> multipleLabels = new List<ILabel<ILayoutManager>>();
                if (prms.Collate)
                {
                    for (int copiesCount = 0; copiesCount < NumCopies; copiesCount++)
                    {
                        foreach (var label in labels)
                        {
                            var newLabel = label.Clone() as ILabel<ILayoutManager>;
                            multipleLabels.Add(newLabel);
                        }
                    }
                }
                else
                {
                    foreach (var label in labels)
                    {
                        multipleLabels.Add(label);

                        for (int copiesCount = 1; copiesCount < NumCopies; copiesCount++)
                        {
                            var newLabel = label.Clone() as ILabel<ILayoutManager>;
                            multipleLabels.Add(newLabel);
                        }
                    }
                }

                labels = multipleLabels;
            }

            return labels;
        }

        /// <summary>
        /// RAPTOR_SKUS wins first, then Auto, Barcode and HighSpeed map directly. Text falls
        /// through to an object count: any image, barcode, or address object needing an intelligent
        /// mail barcode gives barcode-and-graphics. For example, Text with one image gives
        /// barcode-and-graphics.
        /// </summary>
        public EPrintQuality GetPrintQuality()
        {
            if (RAPTOR_SKUS.Contains(CurrentLabel.LabelInfo.SKU))
                return EPrintQuality.PrintQualityBarcodeAndGraphics;

            if (PrintQuality == EDesktopPrintQuality.Auto)
                return EPrintQuality.PrintQualityGraphics;

            if (PrintQuality == EDesktopPrintQuality.Barcode)
                return EPrintQuality.PrintQualityBarcodeAndGraphics;

            if (PrintQuality == EDesktopPrintQuality.HighSpeed)
                return EPrintQuality.PrintQualityGraphics;

            int imageCount = CurrentLabel.LayoutManager.LabelObjects.OfType<IImageObject>().Count();
            int barcodeCount = CurrentLabel.LayoutManager.LabelObjects.OfType<IBaseBarcodeObject>().Count();
            int intelligentBarcodeCount = CurrentLabel.LayoutManager.LabelObjects.OfType<IAddressObject>().Count(ao => ao.NeedIntelligentMailBarcode);

            if (imageCount + barcodeCount + intelligentBarcodeCount > 0)
                return EPrintQuality.PrintQualityBarcodeAndGraphics;

            return EPrintQuality.PrintQualityGraphics;
        }

        /// <summary>
        /// Lazy, so PrintRangeText is read again on each enumeration. Items are split by commas.
        /// Each item is either a positive number or "a-b" with 0 &lt; a &lt;= b, and anything else
        /// is skipped silently. For example, "1, 3-5, x, 7-6, 0" yields 1, 3, 4, 5.
        /// </summary>
        public IEnumerable<int> GetPageNumbersFromRange()
        {
            string unicodeText = PrintRangeText.ToNormalNumber();
            if (!string.IsNullOrEmpty(unicodeText))
            {
                var expressions = unicodeText.Split(',').Select(s => s.Trim()).Where(s => !string.IsNullOrWhiteSpace(s));

                foreach (var expression in expressions)
                {
                    // The current expression is a single number
                    if (int.TryParse(expression, out var pageNumber) && pageNumber > 0)
                    {
                        yield return pageNumber;
                    }
                    // The current expression represents a range of numbers.
                    else
                    {
                        var tokens = expression.Split('-');
                        if (tokens.Length == 2 && int.TryParse(tokens[0].Trim(), out var startRange) && int.TryParse(tokens[1].Trim(), out var endRange) && startRange > 0 && endRange >= startRange)
                        {
                            var count = endRange - startRange + 1;
                            foreach (var num in Enumerable.Range(startRange, count))
                            {
                                yield return num;
                            }
                        }
                    }
                }
            }

            yield break;
        }

        #endregion

        /// <summary>
        /// Holds no cleanup. Subscriptions are released in OnClose.
        /// </summary>
        public void Dispose()
        {

        }

        /// <summary>
        /// Maps the localized Auto, Text and Barcode strings to their values. Any other string, and
        /// null, gives Auto.
        /// </summary>
        private EDesktopPrintQuality ParsePrintQuality(string input)
        {
            if (input != null)
            {
                if (input.Equals(PrintSettingsLoc.PQAuto))
                    return EDesktopPrintQuality.Auto;

                if (input.Equals(PrintSettingsLoc.PQText))
                    return EDesktopPrintQuality.Text;

                if (input.Equals(PrintSettingsLoc.PQBarcode))
                    return EDesktopPrintQuality.Barcode;

                else return EDesktopPrintQuality.Auto;
            }

            else return EDesktopPrintQuality.Auto;
        }
    }
}
