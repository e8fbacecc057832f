/*
 * Backs the label editing area: it exposes the current label, zoom, units, rulers, snapping, the
 * print count text and twin-roll status for binding, and it reacts to printer and consumable
 * events. The constructor seeds the units from preferences and subscribes to the event service,
 * keeping one ticket per event so Dispose can unsubscribe each of them. Roll and printer change
 * events go to async handlers that, outside the browser, are marshalled to the main thread and
 * then call shared dialog helpers, which may switch the paper to the detected consumable. Most
 * state lives in shared services (label, preferences, printer, consumable); the class itself keeps
 * only units, data mode, the lightbox flag and lazily built child view models.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Input;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Enums;
using DYMO.CrossPlatform.Common.Helpers;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.Misc;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.ServiceImplementations;
using DYMO.DCDesktop.Events;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Kernel;
using DYMO.DCDesktop.Misc;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;
using DYMO.LabelAPI.Helpers;

namespace DYMO.DCDesktop.ViewModels
{
    /// <summary>
    /// In the Label Designer window this is the new entire layout where you can do editing.
    /// </summary>
    public class LabelDesignRegionViewModel : BaseCustomConsumableViewModel, ISupportsHelpBubbles, IDisposable
    {
        #region Constants
        /// <summary>
        /// Help-bubble tokens for the design page; ViewTokens picks which of them are offered on
        /// the current platform.
        /// </summary>
        public const string ADDBUTTONHELPTOKEN = "AddButton";
        public const string ALIGNBUTTONSHELPTOKEN = "AlignButtons";
        public const string OBJECTPROPERTIESHELPTOKEN = "ObjectProperties";
        public const string HELPBUTTONHELPTOKEN = "HelpButton";
        public const string IMPORTBUTTONHELPTOKEN = "ImportButton";
        #endregion

        #region Commands
        private DelegateCommand _printSettingsCommand;
        #endregion

        /// <summary>
        /// Backing field for CurrentUnits, set first from the preference service and then by
        /// unit-change events.
        /// </summary>
        private EMeasurementType _currentUnits;
        /// <summary>
        /// Tells whether a drop-down is open; the dialog paths check it so that roll-change prompts
        /// are not raised over an open drop-down.
        /// </summary>
        private readonly IDropDownInfoProvider _dropDownInfoProvider;
        private WorkspaceConfigurationViewModel _workspaceVM;
        private ActionBarViewModel _actionBarViewModel;

        private bool _isDataMode = false;

        /// <summary>
        /// Set by a lightbox request and cleared on lightbox close; while true,
        /// ContinueToShowDialog does not show the base dialog.
        /// </summary>
        private bool _isLightboxed;

        public static string DESIGNPAGETOKEN = "DesignPage";
        private ITwinTurboHelper _twinTurboHelper;
        /// <summary>
        /// Resolved from the service locator on first use and cached in the field, so later reads
        /// reuse the same helper.
        /// </summary>
        private ITwinTurboHelper TwinTurboHelper => _twinTurboHelper ?? (_twinTurboHelper = ServiceLocator.Instance.CreateTypeFromInterface<ITwinTurboHelper>());

        public ViewTokens ViewTokens
        {
            get
            {
                // Builds a new ViewTokens on every read: on iOS only the add, align and
                // object-properties tokens are offered, while every other system also gets the
                // help and import tokens.
                return ServiceLocator.Instance.CreateTypeFromInterface<IDeviceInfo>().OperatingSystem == EOperatingSystem.iOS ? new ViewTokens(DESIGNPAGETOKEN, new List<string> {
                    ADDBUTTONHELPTOKEN,
                    ALIGNBUTTONSHELPTOKEN,
                    OBJECTPROPERTIESHELPTOKEN
                } ) : new ViewTokens(DESIGNPAGETOKEN, new List<string> {
                    ADDBUTTONHELPTOKEN,
                    ALIGNBUTTONSHELPTOKEN,
                    OBJECTPROPERTIESHELPTOKEN,
                    HELPBUTTONHELPTOKEN,
                    IMPORTBUTTONHELPTOKEN
                } );
            }
        }

        public LabelDesignRegionViewModel(IDropDownInfoProvider dropDownInfoProvider)
        {
            _dropDownInfoProvider = dropDownInfoProvider;
            // The units are read before subscribing, so a later unit-change event overwrites this
            // starting value rather than being overwritten by it.
            CurrentUnits = DesktopPreferenceService.CurrentMeasurementType;
            SubscribeToEvents();
        }

        /// <summary>
        /// False only when running in a browser; the roll and printer handlers use it to decide
        /// between posting work to the main thread and awaiting it directly.
        /// </summary>
        private bool _isDesktopApp = !OperatingSystem.IsBrowser();

        #region UI Commands
        /// <summary>
        /// The command is created on first read and cached, so every binding gets the same
        /// instance.
        /// </summary>
        public ICommand PrintSettingsCommand => _printSettingsCommand ?? (_printSettingsCommand = new DelegateCommand(OnPrintSettings));
        #endregion

        #region UI Command Handlers
        /// <summary>
        /// when the print settings command handler is
        /// invoked, this modal page appears.
        /// </summary>
        private void OnPrintSettings()
        {
            PrintRegionViewModel viewModel = new PrintRegionViewModel();
            // The print settings dialog is shown at a fixed size of 810 by 550.
            UserInteractionService.ShowDialogWindow(viewModel, new DYMOSize(810, 550));
        }
        #endregion

        /// <summary>
        /// Restore the label from the backup label.
        /// </summary>
        public void RestoreLabel()
        {
            // With no stored backup there is nothing to restore, and the current label is left
            // untouched.
            if (string.IsNullOrEmpty(DesktopPreferenceService.BackupLabel))
            {
                return;
            }
            ILabelHelper labelHelper = ServiceLocator.Instance.CreateTypeFromInterface<ILabelHelper>();
            // The backup is parsed from its one-line XML form and set straight on the label
            // service, bypassing the CurrentLabel setter here.
            LabelService.CurrentLabel = labelHelper.FromOneLineXml(DesktopPreferenceService.BackupLabel);
        }

        public ILabel<ILayoutManager> CurrentLabel
        {
            get {
                // The getter falls back to CreateLabel when the service holds no label; that also
                // stores the new label in the service, so the next read finds it, though it can
                // still be null when no label info is selected.
                var label = LabelService.CurrentLabel;
                if (label == null)
                {
                    label = CreateLabel();
                }
                return label;
            }
            set
            {
                // Only a label that differs from the current one is stored and announced, which
                // avoids redundant change notifications for the same label.
                if (!value.Equals(this.CurrentLabel))
                {
                    LabelService.CurrentLabel = value;
                    OnPropertyChanged("CurrentLabel");
                }
            }
        }

        public bool EnableSnapping
        {
            get { return DesktopPreferenceService.ShowGuides; }
        }

        public float ZoomLevel
        {
            // The zoom service keeps a double; it is narrowed to float for the view.
            get { return (float)ZoomService.ZoomLevel; }
        }

        public EMeasurementType CurrentUnits
        {
            get { return _currentUnits; }
            set
            {
                _currentUnits = value;
                OnPropertyChanged("CurrentUnits");
            }
        }

        public bool ShowRulers
        {
            get { return DesktopPreferenceService.ShowRulers; }
        }

        public WorkspaceConfigurationViewModel WorkspaceVM
        {
            get
            {
                if (_workspaceVM == null)
                {
                    _workspaceVM = new WorkspaceConfigurationViewModel();
                }
                return _workspaceVM;
            }
        }

        public ActionBarViewModel ActionBarViewModel
        {
            get 
            {
                if (_actionBarViewModel == null)
                    _actionBarViewModel = new ActionBarViewModel();
                return _actionBarViewModel;
            }
        }

        /// <summary>
        /// Worked example: with 2 copies and a data table of 3 rows this gives 6 and the
        /// multi-label text; with no table, or a table with 0 rows, the record count is raised to
        /// 1, so 1 copy yields the single-label text.
        /// </summary>
        public string NumLabelText
        {
            get
            {
                int numRecords = DataService.CurrentDataTable == null ? 1 : DataService.CurrentDataTable.Rows.Count;
                numRecords = Math.Max(1, numRecords); // Always show at least one record
                int numLabels = DesktopPreferenceService.PrintSettings.NumCopies * numRecords;
                if (numLabels == 1)
                {
                    return PrintSettingsLoc.OneLabelPrint;
                }
                CultureInfo culture = System.Globalization.CultureInfo.DefaultThreadCurrentCulture;
                // The count is turned into native digits for the default thread culture before it
                // is put into the localized format string.
                return string.Format(PrintSettingsLoc.MultiLabelPrint, PersianConversion.ToNativeNumber(numLabels, culture));
            }
        }

        public bool IsDataMode
        {
            get { return _isDataMode; }
            set 
            {
                // No equality check here, so every assignment raises IsDataMode, even when the
                // value is unchanged.
                _isDataMode = value;
                OnPropertyChanged("IsDataMode");
            }
        }

        /// <summary>
        /// True when the current printer's name is in the preference list of printers that use both
        /// rolls.
        /// </summary>
        private bool UseBothRolls => DesktopPreferenceService.BothRollPrinters.Contains(PrinterService.CurrentPrinter.Name);

        /// <summary>
        /// The printer communication is passed as ITwinRollStatus, so for a printer without twin
        /// rolls the helper receives null.
        /// </summary>
        public bool UseBothRollsHasError => TwinTurboHelper.UseBothRollsHasError(PrinterService.CurrentPrinter?.PrinterCommunication as ITwinRollStatus, UseBothRolls);

        /// <summary>
        /// The two localized texts are passed in so that the helper can return the message for an
        /// empty side or for sides whose labels do not match.
        /// </summary>
        public string UseBothRollsErrorMessage => TwinTurboHelper.UseBothRollsErrorMessage(PrinterService.CurrentPrinter?.PrinterCommunication as ITwinRollStatus, UseBothRolls, PrinterStatusLoc.SideIsEmpty, PrinterStatusLoc.BothSidesDoNotMatch);

        #region Private Methods
        /// <summary>
        /// Builds a new label for the selected label info, stores it in the label service and
        /// resets the undo stack; with no label info selected it stores and returns null.
        /// </summary>
        private ILabel<ILayoutManager> CreateLabel()
        {
            ILabel<ILayoutManager> label = null;
            if (ConsumableService.CurrentLabelInfo != null)
            {
                // The text object gets ShrinkToFit so that its initial text is shrunk to fit the
                // label instead of spilling past it.
                ILayoutManager layoutManager = LabelAppService.CurrentLabelApplication.Value.CreateLayoutManager();
                label = LabelFactory.Create(ConsumableService.CurrentLabelInfo, layoutManager);
                //set fit mode to SHRINK_TO_FIT, so text will be initially shrinked in order be fitted
                label.LayoutManager.AddLabelObject<ITextObject>().FormattedText.FitMode = ETextFitMode.ShrinkToFit;
            }

            // The label is stored even when it is null, so the service always reflects the result
            // of this call.
            LabelService.CurrentLabel = label;

            // Only dynamic layout managers support alignment; they center every label object,
            // which here is the single new text object, both horizontally and vertically.
            if (LabelService.CurrentLabel?.LayoutManager is IDynamicLayoutManager layoutManagerWithAlign)
            {
                layoutManagerWithAlign.AlignToLabelHorizontal(layoutManagerWithAlign.LabelObjects, EHorizAlignment.Center);
                layoutManagerWithAlign.AlignToLabelVertical(layoutManagerWithAlign.LabelObjects, EVertAlignment.Center);
            }

            // The undo stack is started after the label is built and aligned, so those setup steps
            // cannot be undone.
            UndoService.InitializeStack();
            return label;
        }

        /// <summary>
        /// Reports the printer as connected through whichever interface its communication object
        /// offers; if that object lacks the expected interface, the result stays false.
        /// </summary>
        private bool PrinterIsConnected(IPrinter printer)
        {
            var isConnected = false;

            // On Windows, or for the one driver name tested here, connection state comes from
            // IPrinterInfo.IsConnected; on every other path it comes from
            // IPrinterConnected.Connected.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows) || printer.DriverName == "DYMO LabelWriter 550 Twin Turbo")
            {
                if (printer.PrinterCommunication is IPrinterInfo printerInfo)
                    isConnected = printerInfo.IsConnected;
            }
            else
            {
                if (printer.PrinterCommunication is IPrinterConnected printerConnected)
                    isConnected = printerConnected.Connected;
            }

            return isConnected;
        }
        #endregion

        #region event handlers
        /// <summary>
        /// Runs for every roll change reported by the printer. Unknown media is handed to
        /// CheckCustomConsumable and stops here, and consumables on the External paper
        /// platform stop here too. As an async void handler, an exception thrown after an await is not
        /// returned to the publisher.
        /// </summary>
        private async void OnConsumableInPrinterChanged(ConsumableInPrinterChangedArgs args)
        {
            //this is the case of unknown media
            if (CheckCustomConsumable(args.NewConsumable, args.SkuNumber))
                return;

            // Consumables on the External platform are not matched against the label here.
            if (args.NewConsumable?.PaperInfo.Platform == EPaperPlatform.External)
                return;

            // Only LabelWriter printers compare the inserted continuous roll against the current
            // label; other families and null consumables skip straight to the roll-status handling
            // below.
            if (PrinterService.CurrentPrinter.PrinterFamily == EPrinterFamily.LabelWriter && args.NewConsumable != null)
            {
                IContinuousLabelInfo inPrinter = args.NewConsumable as IContinuousLabelInfo;
                if (inPrinter == null) return;
                IContinuousLabelInfo lastUsed = DesktopPreferenceService.LastUsedCartridgeBySize as IContinuousLabelInfo;

                // When the last-used cartridge has the same D1 width as the inserted one, the
                // last-used entry is used in its place, so a roll of the same size keeps the
                // stored cartridge choice.
                if (lastUsed != null && lastUsed.D1Width == inPrinter.D1Width)
                    inPrinter = lastUsed;

                IContinuousLabelInfo contCurrentLabe = ConsumableService.CurrentLabelInfo as IContinuousLabelInfo;
                // An incompatible roll starts a main-thread prompt; the method does not wait for
                // that prompt and goes on to the roll-status handling below.
                if (contCurrentLabe != null && !inPrinter.PaperInfo.IsCompatibleWith(contCurrentLabe.PaperInfo))
                {
                    ThreadHelper.InvokeOnMainThread(async () =>
                    {
                        try
                        {
                            // Any open dialog is closed first; an InvalidOperationException from
                            // this call is ignored so that the prompt is still shown.
                            UserInteractionService.CloseActiveWindow(false);
                        }
                        catch (InvalidOperationException)
                        {
                        }

                        EventService.GetEvent<CloseMainWindowDropDownEvent>().Publish(this);

                        // Data mode is switched off before asking, and it stays off even when the
                        // user cancels.
                        IsDataMode = false;
                        if (await UserInteractionService.ShowOKCancelBox(DialogLoc.NewLabelInPrinter, DialogLoc.SizeDoesNotMatch,
                            DialogLoc.InsertedSize, DialogLoc.CurrentSize) != DYMOMessageBoxResult.OK)
                        {
                            return;
                        }

                        // The whole switch runs in one undo transaction, so it can be undone as a
                        // single step.
                        using (UndoService.CreateTransaction())
                        {
                            // The label is cloned before the label info is changed; the rebuilt
                            // label is made from this clone, the new layout manager and the
                            // printer's minimum label length.
                            ILabel<ILayoutManager> currentLabel = LabelService.CurrentLabel.Clone() as ILabel<ILayoutManager>;
                            ConsumableService.SetCurrentLabelInfo(inPrinter, ELabelInfoSelection.FromStorage);
                            ILayoutManager layout = LabelAppService.CurrentLabelApplication.Value.CreateLayoutManager(inPrinter);
                            LabelService.CurrentLabel = LabelFactory.CreateLabelFromExistingLabel(currentLabel, layout, inPrinter, PrinterService.CurrentPrinter.MinimumLabelLength);
                        }
                    });
                }
            }

            IRollStatus rs = PrinterService.CurrentPrinter.PrinterCommunication as IRollStatus;

            //only show the dialog asking to change if the dropdown window is closed
            var ddClosed = !_dropDownInfoProvider.IsDropDownOpen;
            if (rs != null && ddClosed)
            {
                if (_isDesktopApp)
                {
                    // Outside the browser the work is posted to the main thread; in the browser it
                    // is awaited directly on the current context.
                    ThreadHelper.InvokeOnMainThread(async () =>
                    {
                        await HandleConsumableChangeAsync(args, rs);
                    });
                }
                else
                {
                    await HandleConsumableChangeAsync(args, rs);
                }
            }
        }

        /// <summary>
        /// First lets the shared dialog helper compare the new and the last known consumable with
        /// the current label info, switching the paper to the detected roll when the helper returns
        /// true, and then checks twin-roll conditions.
        /// </summary>
        private async Task HandleConsumableChangeAsync(ConsumableInPrinterChangedArgs args, IRollStatus rs)
        {
            if (args.NewConsumable != null && await RollStatusDialogHelper.HandleConsumableChangeAsync(args.NewConsumable, args.LastKnownConsumable, ConsumableService.CurrentLabelInfo, PrinterService.CurrentPrinter.PrinterCommunication, DesktopLoc.NewLabelTypeDetectedTitle, DesktopLoc.NewLabelTypeDetectedMessage1))
            {
                WorkspaceVM.PaperRegionVM.SwitchToDetectedCommand.Execute(null);
            }

            if (rs is ITwinRollStatus twinRollStatus)
            {
                // UseBothRolls and the membership test below check the same preference list, so
                // both twin-roll notices depend on the printer being registered for both rolls.
                if (UseBothRolls)
                {
                    // A non-blank message means the two sides hold labels that do not match, and
                    // it is shown as a notification.
                    var message = TwinTurboHelper.IsBothSidesDoNotMatch(args.NewConsumable, args.LastKnownConsumable, twinRollStatus);
                    if (!string.IsNullOrWhiteSpace(message))
                    {
                        RollStatusDialogHelper.ShowBothSidesDoNotMatchNotification(message);
                    }
                }

                if (DesktopPreferenceService.BothRollPrinters.Contains(PrinterService.CurrentPrinter.Name))
                {
                    if (TwinTurboHelper.IsRemainingLowBothSidesDoNotMatch(twinRollStatus))
                    {
                        // The low-remaining notice stays on screen for 5 seconds.
                        UserInteractionService.ShowNotification(DesktopLoc.RemainingLowBothSidesDoNotMatch, TimeSpan.FromSeconds(5));
                    }
                }
            }
        }

        private void OnConsumableChanged(ILabelInfo<IPaperInfo> newConsumable)
        {
            // Without a current label or its label info there is nothing to update.
            if (LabelService?.CurrentLabel?.LabelInfo == null)
                return;

            // Check if the new consumable info is compatible with the current one.
            // If it is just update it, if it isn't there is no need to update it, it will be updated
            // when new media is loaded.
            if (newConsumable.IsCompatibleWith(LabelService.CurrentLabel.LabelInfo))
            {
                LabelService.CurrentLabel.LabelInfo = newConsumable;
            }
        }

        [ExcludeFromCodeCoverage]
        private void OnRollStatusChanged(IRollStatus rollStatus)
        {
            // Only an unknown label triggers the dialog, which ContinueToShowDialog may still
            // suppress.
            if(rollStatus.IsUnknownLabelInserted)
                ContinueToShowDialog();
        }

        private void OnCurrentLabelChanged(ILabel<ILayoutManager> label)
        {
            // Relays the label service change so that bindings on CurrentLabel read the new label
            // again.
            OnPropertyChanged("CurrentLabel");
        }

        private void OnCurrentLabelObjectsChanged(EnumerableCollection<ILabelObject> labelObjs)
        {
        }

        private void OnZoomChanged(double obj)
        {
            OnPropertyChanged("ZoomLevel");
        }

        private void OnDataTableChanged(DataTable obj)
        {
            // Removing the data table also leaves data mode; in every case the print count text is
            // refreshed, since it depends on the row count.
            if (obj == null)
                IsDataMode = false;
            OnPropertyChanged("NumLabelText");
        }

        private void OnMeasureUnitChanged(EMeasurementType unit)
        {
            // Goes through the property setter so that CurrentUnits raises its change
            // notification.
            CurrentUnits = unit;
        }

        private void OnShowRulerChanged(bool newValue)
        {
            OnPropertyChanged("ShowRulers");
        }

        private void OnShowGuidesChanged(bool newValue)
        {
            OnPropertyChanged("EnableSnapping");
        }

        private void OnPrintSettingsChanged(Object obj)
        {
            OnPropertyChanged("NumLabelText");
        }

        private void OnLightboxRequested(LightBoxRequest obj)
        {
            _isLightboxed = true;
        }

        private void OnLightboxClose(Object obj)
        {
            _isLightboxed = false;
        }

        private async void OnCurrentPrinterChanged(PrinterChange pc)
        {
            // Either printer may be null, so both roll statuses are read with null-conditional
            // access; a missing interface also yields null.
            IRollStatus newRs = pc.NewPrinter?.PrinterCommunication as IRollStatus;
            IRollStatus oldRs = pc.OldPrinter?.PrinterCommunication as IRollStatus;
            // The connection state is read here, before any marshalling, and passed on as a value
            // to the handler.
            var isConnected = PrinterIsConnected(pc.NewPrinter);

            if (_isDesktopApp)
            {
                ThreadHelper.InvokeOnMainThread(async () =>
                {
                    await HandlePrinterRollStatusChange(pc, newRs, oldRs, isConnected);
                });
            }
            else
            {
                // ConfigureAwait(false) lets the continuation run off the captured context in the
                // browser path.
                await HandlePrinterRollStatusChange(pc, newRs, oldRs, isConnected).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Picks the dialog from the old and new roll status: with both present and connected it
        /// compares new and old consumables; with only a new one it treats the change as startup
        /// with the printer already attached.
        /// </summary>
        private async Task HandlePrinterRollStatusChange(PrinterChange pc, IRollStatus newRs, IRollStatus oldRs, bool isConnected)
        {
            if (newRs != null && oldRs != null && isConnected)
            {
                // With no consumable reported, only an unknown roll leads to the unknown-label
                // dialog; any other validity shows nothing.
                if (newRs.CurrentConsumable != null)
                {
                    if (await RollStatusDialogHelper.HandleConsumableChangeAsync(newRs.CurrentConsumable, oldRs.CurrentConsumable, ConsumableService.CurrentLabelInfo, pc.NewPrinter.PrinterCommunication, DesktopLoc.NewPrinterSelected, DesktopLoc.NewLabelTypeDetectedMessage2))
                    {
                        WorkspaceVM.PaperRegionVM.SwitchToDetectedCommand.Execute(null);
                    }
                }
                else if (newRs.RollValidity == ERollValidity.Unknown)
                {
                    await RollStatusDialogHelper.ShowUnknownLabelDialog();
                }
            }
            else if (newRs != null && oldRs == null) //this is startup with printer already connected
            {
                if (isConnected)
                {
                    // At startup there is no old roll, so the new consumable is compared against
                    // the current label info, with null as the third argument and the startup
                    // title and message.
                    if (await RollStatusDialogHelper.HandleConsumableChangeAsync(newRs.CurrentConsumable, ConsumableService.CurrentLabelInfo, null, pc.NewPrinter.PrinterCommunication, DesktopLoc.NewLabelTypeDetectedTitle, DesktopLoc.NewLabelTypeDetectedMessage1))
                    {
                        WorkspaceVM.PaperRegionVM.SwitchToDetectedCommand.Execute(null);
                    }
                }
                else if (newRs.RollValidity == ERollValidity.Unknown)
                {
                    await RollStatusDialogHelper.ShowUnknownLabelDialog();
                }
            }

            // The twin-roll checks run after whichever dialog above was shown, for every twin-roll
            // printer, connected or not.
            if (newRs is ITwinRollStatus twinRollStatus)
            {
                // A printer in auto-selection mode is added to the both-rolls list when it is not
                // already there.
                if (twinRollStatus.IsAutoSelection && !UseBothRolls)
                {
                    DesktopPreferenceService.AddBothRollPrinter(pc.NewPrinter.Name);
                }
                // The both-rolls properties are re-raised so that bindings pick up any change to
                // the list.
                UseBothRollsPropertyChanged();

                if (UseBothRolls)
                {
                    // The old printer may be absent, so its consumable is passed as null in that
                    // case.
                    var message = TwinTurboHelper.IsBothSidesDoNotMatch(newRs.CurrentConsumable, oldRs?.CurrentConsumable, twinRollStatus);
                    if (!string.IsNullOrWhiteSpace(message))
                    {
                        RollStatusDialogHelper.ShowBothSidesDoNotMatchNotification(message);
                    }
                }

                // This test reads the current printer's name, while the list entry added above
                // uses the new printer's name from the event.
                if (DesktopPreferenceService.BothRollPrinters.Contains(PrinterService.CurrentPrinter.Name))
                {
                    if (TwinTurboHelper.IsRemainingLowBothSidesDoNotMatch(twinRollStatus))
                    {
                        UserInteractionService.ShowNotification(DesktopLoc.RemainingLowBothSidesDoNotMatch, TimeSpan.FromSeconds(5));
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the both-rolls bindings only when the current printer reports twin-roll
        /// status; otherwise the selection change is ignored here.
        /// </summary>
        private void OnTwinTurboUseBothRollsSelectionChanged(bool param)
        {
            if (PrinterService.CurrentPrinter.PrinterCommunication is not ITwinRollStatus twinRollStatus)
            {
                return;
            }
            UseBothRollsPropertyChanged();
        }

        /// <summary>
        /// Raises the three both-rolls properties together, since the error flag and message are
        /// derived from UseBothRolls.
        /// </summary>
        private void UseBothRollsPropertyChanged()
        {
            OnPropertyChanged("UseBothRolls");
            OnPropertyChanged("UseBothRollsHasError");
            OnPropertyChanged("UseBothRollsErrorMessage");
        }

        protected override void ContinueToShowDialog(string insertedSku = "")
        {
            // The base dialog is shown only when no drop-down is open and no lightbox is showing;
            // otherwise the request is dropped.
            if (!_dropDownInfoProvider.IsDropDownOpen && !_isLightboxed)
                base.ContinueToShowDialog(insertedSku);
        }
        
        #endregion

		#region Event handling
		/// <summary>
		/// Each ticket is returned by Subscribe and is needed to unsubscribe; null means not
		/// subscribed.
		/// </summary>
		private Object ConsumableChangedTicket { get; set; }
		private Object RollStatusChangedTicket { get; set; }
		private Object ConsumableInPrinterChangedTicket { get; set; }
		private Object LabelChangedTicket { get; set; }
		private Object LabelObjectsChangedTicket { get; set; }
		private Object ZoomTicket { get; set; }
		private Object MeasureUnitTicket { get; set; }
		private Object DataTableChangedTicket { get; set; }
		private Object ShowRulersChangedTicket { get; set; }
		private Object ShowGuidesChangedTicket { get; set; }
		private Object PrintSettingsChangedTicket { get; set; }
		private Object LightboxRequestedEventTicket { get; set; }
		private Object LightboxCloseEventTicket { get; set; }
		private Object CurrentPrinterChangedTicket { get; set; }
		private Object TwinTurboUseBothRollsSelectionTicket { get; set; }

		private void SubscribeToEvents()
		{
			// Each subscription is made only when its ticket is null, so a repeated call does not
			// subscribe a handler twice.
			if (ConsumableChangedTicket == null)
				ConsumableChangedTicket = EventService.GetEvent<ConsumableChangedEvent>().Subscribe(OnConsumableChanged);
			if (RollStatusChangedTicket == null)
				RollStatusChangedTicket = EventService.GetEvent<RollStatusChangedEvent>().Subscribe(OnRollStatusChanged);
			if (ConsumableInPrinterChangedTicket == null)
				ConsumableInPrinterChangedTicket = EventService.GetEvent<ConsumableInPrinterChangedEvent>().Subscribe(OnConsumableInPrinterChanged);
			if (LabelChangedTicket == null)
				LabelChangedTicket = EventService.GetEvent<CurrentLabelChangedEvent>().Subscribe(OnCurrentLabelChanged);
			if (LabelObjectsChangedTicket == null)
				LabelObjectsChangedTicket = EventService.GetEvent<CurrentLabelObjectsChangedEvent>().Subscribe(OnCurrentLabelObjectsChanged);
			if (MeasureUnitTicket == null)
				MeasureUnitTicket = EventService.GetEvent<UnitOfMeasurementChangedEvent>().Subscribe(OnMeasureUnitChanged);
			if (ZoomTicket == null)
				ZoomTicket = EventService.GetEvent<ZoomChangedEvent>().Subscribe(OnZoomChanged);
			if (DataTableChangedTicket == null)
				DataTableChangedTicket = EventService.GetEvent<DataTableChangedEvent>().Subscribe(OnDataTableChanged);
			if (ShowRulersChangedTicket == null)
				ShowRulersChangedTicket = EventService.GetEvent<ShowRulerChangedEvent>().Subscribe(OnShowRulerChanged);
			if (ShowGuidesChangedTicket == null)
				ShowGuidesChangedTicket = EventService.GetEvent<ShowGuidesChangedEvent>().Subscribe(OnShowGuidesChanged);
			if (PrintSettingsChangedTicket == null)
				PrintSettingsChangedTicket = EventService.GetEvent<PrintSettingsChangedEvent>().Subscribe(OnPrintSettingsChanged);
			if (LightboxRequestedEventTicket == null)
				LightboxRequestedEventTicket = EventService.GetEvent<LightboxRequestedEvent>().Subscribe(OnLightboxRequested);
			if (LightboxCloseEventTicket == null)
				LightboxCloseEventTicket = EventService.GetEvent<LightboxCloseEvent>().Subscribe(OnLightboxClose);
			if (CurrentPrinterChangedTicket == null)
				CurrentPrinterChangedTicket = EventService.GetEvent<PrinterChangedEvent>().Subscribe(OnCurrentPrinterChanged);
			if (TwinTurboUseBothRollsSelectionTicket == null)
				TwinTurboUseBothRollsSelectionTicket = EventService.GetEvent<TwinTurboUseBothRollsSelectionEvent>().Subscribe(OnTwinTurboUseBothRollsSelectionChanged);
		}

		private void UnSubscribeToEvents()
		{
			// Every ticket is unsubscribed and then cleared, so a later SubscribeToEvents call
			// would subscribe again.
			if (ConsumableChangedTicket != null)
			{
				EventService.GetEvent<ConsumableChangedEvent>().Unsubscribe(ConsumableChangedTicket);
				ConsumableChangedTicket = null;
			}

			if (RollStatusChangedTicket != null)
			{
				EventService.GetEvent<RollStatusChangedEvent>().Unsubscribe(RollStatusChangedTicket);
				RollStatusChangedTicket = null;
			}

            if (ConsumableInPrinterChangedTicket != null)
			{
				EventService.GetEvent<ConsumableInPrinterChangedEvent>().Unsubscribe(ConsumableInPrinterChangedTicket);
				ConsumableInPrinterChangedTicket = null;
			}

			if (LabelChangedTicket != null)
			{
				EventService.GetEvent<CurrentLabelChangedEvent>().Unsubscribe(LabelChangedTicket);
				LabelChangedTicket = null;
			}

			if (LabelObjectsChangedTicket != null)
			{
				EventService.GetEvent<CurrentLabelObjectsChangedEvent>().Unsubscribe(LabelObjectsChangedTicket);
				LabelObjectsChangedTicket = null;
			}

			if (MeasureUnitTicket != null)
			{
				EventService.GetEvent<UnitOfMeasurementChangedEvent>().Unsubscribe(MeasureUnitTicket);
				MeasureUnitTicket = null;
			}

			if (ZoomTicket != null)
			{
				EventService.GetEvent<ZoomChangedEvent>().Unsubscribe(ZoomTicket);
				ZoomTicket = null;
			}

			if (DataTableChangedTicket != null)
			{
				EventService.GetEvent<DataTableChangedEvent>().Unsubscribe(DataTableChangedTicket);
				DataTableChangedTicket = null;
			}

			if (ShowRulersChangedTicket != null)
			{
				EventService.GetEvent<ShowRulerChangedEvent>().Unsubscribe(ShowRulersChangedTicket);
				ShowRulersChangedTicket = null;
			}

			if (ShowGuidesChangedTicket != null)
			{
				EventService.GetEvent<ShowGuidesChangedEvent>().Unsubscribe(ShowGuidesChangedTicket);
				ShowGuidesChangedTicket = null;
			}

			if (PrintSettingsChangedTicket != null)
			{
				EventService.GetEvent<PrintSettingsChangedEvent>().Unsubscribe(PrintSettingsChangedTicket);
				PrintSettingsChangedTicket = null;
			}

			if (LightboxRequestedEventTicket != null)
			{
				LightboxRequestedEventTicket = EventService.GetEvent<LightboxRequestedEvent>().Unsubscribe(LightboxRequestedEventTicket);
				LightboxRequestedEventTicket = null;
			}

			if (LightboxCloseEventTicket != null)
			{
				LightboxCloseEventTicket = EventService.GetEvent<LightboxCloseEvent>().Unsubscribe(LightboxCloseEventTicket);
				LightboxCloseEventTicket = null;
			}

			if (CurrentPrinterChangedTicket != null)
			{
				CurrentPrinterChangedTicket = EventService.GetEvent<PrinterChangedEvent>().Unsubscribe(CurrentPrinterChangedTicket);
				CurrentPrinterChangedTicket = null;
			}

			if (TwinTurboUseBothRollsSelectionTicket != null)
			{
				EventService.GetEvent<TwinTurboUseBothRollsSelectionEvent>().Unsubscribe(TwinTurboUseBothRollsSelectionTicket);
				TwinTurboUseBothRollsSelectionTicket = null;
			}
		}
		#endregion

		#region IDisposable Members

		/// <summary>
		/// Stops all event handling first, then disposes the workspace view model only if it was
		/// created.
		/// </summary>
		public void Dispose()
        {
            UnSubscribeToEvents();
            _workspaceVM?.Dispose();
        }

        #endregion
    }
}
