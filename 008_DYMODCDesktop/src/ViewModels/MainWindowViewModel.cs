using DYMO.Application.AllPlatforms.Interfaces;
using DYMO.CloudflareAddin;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Enums;
using DYMO.CrossPlatform.Common.Helpers;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.ServiceImplementations;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using DYMO.CrossPlatform.Services.ServiceImplementations.LabelApplicationService;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.DCDesktop.Events;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Misc;
using DYMO.DCDesktop.Models;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.Wrappers;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml;
using DYMO.DCDesktop.Misc.Updates;
using Environment = System.Environment;

namespace DYMO.DCDesktop.ViewModels
{
    /// <summary>
    /// The middle man between the UI and the backend logic.
    /// All DC Desktop logic occurs behind this object
    /// </summary>
    public class MainWindowViewModel : BaseViewModelWithServices, IDropDownInfoProvider
    {
        #region consts
        /// <summary>
        /// Silent update checks are skipped when the last check is newer than this span. With a
        /// last check 36 hours ago, a silent check returns early; after 48 hours it runs.
        /// </summary>
        private static readonly TimeSpan UPDATES_TIME_THRESHOLD = TimeSpan.FromDays(2);
#endregion

        #region Private fields

        private CancellationTokenSource _notificationTokenSource;
        private ICustomConsumableService _customConsumableService;
        
        private TaskCompletionSource<bool> _currentCompletionSource;
        private FirmwareProblemObserver _firmwareProblemObserver;
        
        private BaseViewModelWithServices _activeViewModel;
        private string _currentFilepath;
        protected bool _isDirty;
        private string _currentFilename = string.Empty;
        private string _notificationMessage = "";
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public MainWindowViewModel()
        {
            _isMetric = DesktopPreferenceService.CurrentMeasurementType == EMeasurementType.Metric;

            // Listen for data being imported
            EventService.GetEvent<DataTableChangedEvent>().Subscribe(OnDataTableChanged);
            EventService.GetEvent<UndoServiceStateChangedEvent>().Subscribe(OnUndoChanged);
            EventService.GetEvent<CurrentLabelLockedLayoutChanged>().Subscribe(OnLockLayoutChanged);
            EventService.GetEvent<CloseMainWindowDropDownEvent>().Subscribe(OnCloseMainWindowDropDown);
            EventService.GetEvent<UnitOfMeasurementChangedEvent>().Subscribe(unit => OnPropertyChanged("IsMetric"));
            EventService.GetEvent<BlurRequestEvent>().Subscribe(OnBlurRequest);
            EventService.GetEvent<ShowRulerChangedEvent>().Subscribe(isShow => OnPropertyChanged("ShowRulers"));
            EventService.GetEvent<ShowGuidesChangedEvent>().Subscribe(isShow => OnPropertyChanged("ShowGuides"));
            EventService.GetEvent<ShowNotificationEvent>().Subscribe(OnShowNotification);
            EventService.GetEvent<CurrentLabelChangedEvent>().Subscribe(OnLabelChanged);
            EventService.GetEvent<CurrentLabelObjectsChangedEvent>().Subscribe(OnCurrentLabelObjectsChanged);

            _firmwareProblemObserver = new FirmwareProblemObserver();
        }
        #endregion

        #region Properties
        /// <summary>
        /// The custom consumable service is resolved from the locator on first use and then kept.
        /// </summary>
        private ICustomConsumableService CustomConsumableService => _customConsumableService ??
            (_customConsumableService = ServiceLocator.Instance.CreateServiceFromInterface<ICustomConsumableService>().Value);

        /// <summary>
        /// The ViewModel that is acting as the default (i.e. restore) end of the RegionSwitcher
        /// </summary>
        public BaseViewModelWithServices ActiveViewModel
        {
            get => _activeViewModel;
            set
            {
                // A refresh only happens when the view model type changes or one side is null.
                // Setting another instance of the same type keeps the first instance and raises no
                // change.
                bool changeCachedModel = false;

                // we will need to cache the label designer, either if there isn't an _activeViewModel
                // or the types don't match
                if (value == null || _activeViewModel == null)
                {
                    changeCachedModel = true;
                }
                else if (!_activeViewModel.GetType().Equals(value.GetType()))
                {
                    changeCachedModel = true;
                }

                if (changeCachedModel)
                {
                    // The designer is always cached here, so ShowDialogArea returns to the label
                    // designer whichever view was active before.
                    CachedVM = LabelDesignVM;
                    _activeViewModel = value;

                    // Update the help bubble tokens
                    if (_activeViewModel is ISupportsHelpBubbles helpBubblesVM)
                    {
                        HelpService.CurrentViewTokens = helpBubblesVM.ViewTokens;
                    }
                    else
                    {
                        HelpService.CurrentViewTokens = null;
                    }

                    OnPropertyChanged("ActiveViewModel");
                }
            }
        }

        private BaseViewModelWithServices CachedVM { get; set; }

        protected AboutViewModel AboutVM { get; set; }
        #endregion

        #region Events
        /// <summary>
        /// Fired when a dialog needs to be displayed in the main view.
        /// </summary>
        public event EventHandler<TaskCompletionSource<bool>> DialogRequested;
        #endregion

        #region Commands

        /// <summary>
        /// Create a new label
        /// </summary>
        public ICommand NewCommand => _newCommand ?? (_newCommand = new DelegateCommand<object>(OnNew, CanNew));
        private DelegateCommand<object> _newCommand;

        private bool CanNew(object arg)
        {
            return !(ActiveViewModel is SettingsWindowViewModel);
        }

        private async void OnNew(object prm)
        {
            // Save before hand if dirty
            if (!await SaveBeforeHelper())
                return;

            DialogTarget = prm;

            var vm = CreateNewLabelViewModel;
            ActiveViewModel = vm;

            if (await ShowDialogArea())
            {
                // The old designer is disposed and dropped so that the LabelDesignVM getter builds
                // a new one for the new label. MakeInitialViewModelSetupForLabel raises
                // LabelDesignVM so bindings fetch it.
                _labelDesignVM.Dispose();
                _labelDesignVM = null;

                DataService.CurrentDataTable = null;

                // commit initial settings
                await vm.PrintRegionVM.Model.Commit();
                vm.PaperRegionVM.Model.Commit();
                vm.TemplateSelectionVM.Commit();

                MakeInitialViewModelSetupForLabel(String.Empty);
                SetFirstTextObjectSelected();
            }
            DYMOCommandManager.Instance.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Open an existing label
        /// </summary>
        public ICommand OpenCommand => _openCommand ?? (_openCommand = new DelegateCommand<object>(OnOpen, CanOpen));
        private DelegateCommand<object> _openCommand;

        private bool CanOpen(object arg)
        {
            return !(ActiveViewModel is SettingsWindowViewModel);
        }

        private async void OnOpen(object prm)
        {
            // Save before hand if dirty
            if (!await SaveBeforeHelper())
                return;

            DialogTarget = prm;

            // Clearing the open-file view model makes the getter build a fresh one, so no earlier
            // selection carries over.
            OpenFileViewModel = null;
            var bfvm = OpenFileViewModel;
            ActiveViewModel = bfvm;

            if (await ShowDialogArea())
            {
                // IgnoreSetFirstPrinter is copied onto the current designer just before it is
                // disposed and recreated.
                LabelDesignVM.WorkspaceVM.PrinterRegionVM.IgnoreSetFirstPrinter = bfvm.PrintRegionVM.IgnoreSetFirstPrinter;
                _labelDesignVM.Dispose();
                _labelDesignVM = null;

                // The printer picked in the open dialog is made current before the file is loaded,
                // so the consumable check below runs against it.
                await PrinterService.SetCurrentPrinter(bfvm.PrintRegionVM.CurrentPrinter);

                await TryOpenFile(bfvm.LabelToOpen.Item, true);
                PrinterService.CheckConsumable();
                SetFirstTextObjectSelected();
                DYMOCommandManager.Instance.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Save the current label
        /// </summary>
        public ICommand SaveCommand => _saveCommand ?? (_saveCommand = new DelegateCommand(OnSave, CanSave));
        private DelegateCommand _saveCommand;

        private async void OnSave()
        {
            await SaveLabelAsync();
        }

        private async Task SaveLabelAsync()
        {
            // Saving a clean label does nothing. That is also why SaveBeforeHelper can test
            // _isDirty right after calling this.
            if (!_isDirty)
                return;
            
            // Try to save in a default spot or open a saveAs dialog
            if (String.IsNullOrEmpty(_currentFilepath) || !Directory.Exists(Path.GetPathRoot(_currentFilepath)))
            {
                await SaveLabelAsAsync();
            }
            else
            {
                try
                {
                    var savedPath = await DCDesktopLabelService.SaveCurrentDesktopLabel(_currentFilepath);
                    // An empty saved path means nothing was written, so the dirty flag and the
                    // recent lists stay as they are.
                    if (String.IsNullOrEmpty(savedPath))
                        return;
                                        
                    var favorite = new FavoriteLabelWrapper(savedPath);
                    DesktopPreferenceService.AddLabelToRecent(favorite);
                    DesktopPreferenceService.AddLabelInfoToRecent(ConsumableService.CurrentLabelInfo, true);

                    _isDirty = false;

                    // The save service may return a path that differs from the requested one other
                    // than by letter case. Only then are the path and the stored last-saved path
                    // updated.
                    if (String.Compare(savedPath, _currentFilepath, true) != 0)
                        OnCurrentFilepathChanged(savedPath);

                    OnPropertyChanged("CurrentLabelTitle");
                }
                catch (UnauthorizedAccessException e)
                {
                    DYMOLog.Error(e);
                    await SaveLabelAsAsync();
                }
                catch (AggregateException e)
                {
                    var innerExceptions = e.InnerExceptions.OfType<UnauthorizedAccessException>();
                    if (innerExceptions.Count() > 0)
                    {
                        DYMOLog.Error(innerExceptions.First());
                        await SaveLabelAsAsync();
                    }
                }
            }
            DYMOCommandManager.Instance.InvalidateRequerySuggested();
        }

        protected bool CanSave()
        {
            return !IsDropDownOpen && _isDirty;
        }

        /// <summary>
        /// Save the current label as a new file
        /// </summary>
        public ICommand SaveAsCommand => _saveAsCommand ?? (_saveAsCommand = new DelegateCommand(OnSaveAs));
        private DelegateCommand _saveAsCommand;

        private async void OnSaveAs()
        {
            await SaveLabelAsAsync();
        }

        private async Task SaveLabelAsAsync()
        {
            try
            {
                // Open the native dialog
                var initialFilename = await UserInteractionService.BrowseForSaveFile(DCDesktopLabel.FILE_EXTENSION, DCDesktopLabel.LABEL_FILE_EXTENSIONS,
                    DesktopLoc.OpenFileFilter + "(*.label, *.labelx, *.dlabel, *.dymo)");
                
                if (!string.IsNullOrEmpty(initialFilename))
                {
                    var savedPath = await DCDesktopLabelService.SaveCurrentDesktopLabel(initialFilename);
                    if (String.IsNullOrEmpty(savedPath))
                        return;

                    var favorite = new FavoriteLabelWrapper(savedPath);
                    DesktopPreferenceService.AddLabelToRecent(favorite);
                    DesktopPreferenceService.AddLabelInfoToRecent(ConsumableService.CurrentLabelInfo, true);

                    _isDirty = false;

                    // Change filepath to be the new label location
                    OnCurrentFilepathChanged(savedPath);
                    OnPropertyChanged("CurrentLabelTitle");
                }

                // A quit that asked for this save closes the app once the label is saved; a
                // cancelled save panel leaves it open, and a later save does not close it.
                if (MustCallCloseApp && !_isDirty)
                    CallCloseApp();
                MustCallCloseApp = false;

                DYMOCommandManager.Instance.InvalidateRequerySuggested();
            }
            catch (UnauthorizedAccessException e)
            {
                DYMOLog.Error(e);
            }
            catch (AggregateException e)
            {
                var innerExceptions = e.InnerExceptions.OfType<UnauthorizedAccessException>();
                if (innerExceptions.Count() > 0)
                {
                    DYMOLog.Error(innerExceptions.First());
                }
            }
        }

        /// <summary>
        /// Open the import data dialog
        /// </summary>
        public ICommand ImportDataCommand => _importDataCommand ?? (_importDataCommand = new DelegateCommand<object>(OnImportData, CanImportData));
        private DelegateCommand<object> _importDataCommand;

        private async void OnImportData(object prm)
        {
            DialogTarget = prm;

            // Have the base window display the dialog
            var vm = ImportDataViewModel;
            ActiveViewModel = vm;

            await ShowDialogArea();

            OnPropertyChanged("IsDataImported");
        }

        private bool CanImportData(object prm)
        {
            return ImportDataEnabled;
        }

        /// <summary>
        /// Open a dialog to see the csv data that has been imported
        /// </summary>
        public ICommand ViewDataCommand => _viewDataCommand ?? (_viewDataCommand = new DelegateCommand(OnViewData));
        private DelegateCommand _viewDataCommand;

        private async void OnViewData()
        {
            var vm = new ViewDataViewModel();
            // ReSharper disable once PossibleNullReferenceException
            await UserInteractionService.ShowDialogWindow(vm, new DYMOSize(940f, 431f));
        }

        /// <summary>
        /// Command to open the settings UI
        /// </summary>
        public ICommand SettingsCommand => _settingsCommand ?? (_settingsCommand = new DelegateCommand<object>(OnSettings));
        private DelegateCommand<object> _settingsCommand;

        private async void OnSettings(object prm)
        {
            DialogTarget = prm;

            SettingsWindowViewModel = null;
            ActiveViewModel = SettingsWindowViewModel;

            await ShowDialogArea();
        }

        /// <summary>
        /// Command to zoom in and out
        /// </summary>
        public ICommand ZoomCommand => _zoomCommand ?? (_zoomCommand = new DelegateCommand<EZoomDirection>(OnZoom));
        private DelegateCommand<EZoomDirection> _zoomCommand;

        private void OnZoom(EZoomDirection zoomDir)
        {
            ZoomService.IncrementZoom(zoomDir);
        }

        /// <summary>
        /// Command to zoom to fit
        /// </summary>
        public ICommand ZoomToFitCommand => _zoomToFitCommand ?? (_zoomToFitCommand = new DelegateCommand(OnZoomToFit));
        private DelegateCommand _zoomToFitCommand;

        private void OnZoomToFit()
        {
            EventService.GetEvent<ZoomToFitEvent>().Publish(this);
        }

        /// <summary>
        /// Command to zoom to 100%
        /// </summary>
        public ICommand Zoom100Command => _zoom100Command ?? (_zoom100Command = new DelegateCommand(OnZoom100));
        private DelegateCommand _zoom100Command;

        private void OnZoom100()
        {
            ZoomService.ZoomLevel = 1.0;
        }

        /// <summary>
        /// Command to display the version of the app
        /// </summary>
        public ICommand VersionCommand => _versionCommand ?? (_versionCommand = new DelegateCommand(OnVersion));
        private DelegateCommand _versionCommand;

        private async void OnVersion()
        {
            var ver = typeof (MainWindowViewModel).GetTypeInfo().Assembly.GetName().Version;
            await UserInteractionService.ShowSuccess(string.Format("Version: {0}", ver), null, DialogLoc.OK);
        }


        /// <summary>
        /// Command to select all label objects
        /// </summary>
        public ICommand SelectAllCommand => _selectAllCommand ?? (_selectAllCommand = new DelegateCommand(OnSelectAll, CanSelectObjects));
        private DelegateCommand _selectAllCommand;

        private void OnSelectAll()
        {
            // The HashSet removes duplicate object names before publishing. An empty label
            // publishes nothing.
            var objectNames = new HashSet<string>(LabelService.CurrentLabel.LayoutManager.LabelObjects.Select(lo => lo.Name));
            if (objectNames.Count > 0)
                EventService.GetEvent<SelectLabelObjectsEvent>().Publish(objectNames);
        }

        private bool CanSelectObjects()
        {
            // need at least one object
            return (LabelService.CurrentLabel != null) && (LabelService.CurrentLabel.LayoutManager.LabelObjects.Count > 0);
        }

        /// <summary>
        /// Command to select a label object by its name
        /// </summary>
        public ICommand SelectObjectCommand => _selectObjectCommand ?? (_selectObjectCommand = new DelegateCommand<string>(OnSelectObject));
        private DelegateCommand<string> _selectObjectCommand;

        private void OnSelectObject(string objName)
        {
            // The event adds to the selection (as an object checked in a list does): a picked object is selected alone.
            LabelObjectService.CurrentLabelObjects.Clear();
            EventService.GetEvent<SelectLabelObjectsEvent>().Publish(new HashSet<string>(){ objName });
        }

        /// <summary>
        /// Command to check for app updates
        /// </summary>
        public ICommand CheckForUpdatesCommand => _checkForUpdatesCommand ?? (_checkForUpdatesCommand = new DelegateCommand<bool>(OnCheckForUpdates));
        private DelegateCommand<bool> _checkForUpdatesCommand;

        private async void OnCheckForUpdates(bool isSilent)
        {
            if (isSilent)
            {
                // Silent checks honour the user preference and the two-day spacing. A manual check
                // ignores both.
                if (!DesktopPreferenceService.CheckForUpdates || (DateTime.Now - DesktopPreferenceService.LastUpdateCheck < UPDATES_TIME_THRESHOLD))
                    return;
            }
            
            DYMOLog.Info($"Version - Assembly: v{DesktopPreferenceService.AssemblyVersion}, LatestInstalled: v{DesktopPreferenceService.LastInstalledVersion}");

            var updateItems = await UpdateHelper.CheckForUpdates();
            
            if (updateItems.Any())
            {
                var donShowUpdateWindow = false;

                // One update entry for this app that is not newer than the running assembly is not
                // shown. Any other single entry, or two or more entries, opens the update window.
                if (updateItems.Count == 1)
                {
                    if (updateItems.Any(u => u.ProductName.Contains("DYMO Connect")))
                    {
                        donShowUpdateWindow = !updateItems.Any(u => u.Version > DesktopPreferenceService.AssemblyVersion);
                    }
                }

                if (!donShowUpdateWindow)
                {
                    var vm = new AvailableUpdatesViewModel(updateItems, isSilent);
                    UserInteractionService.ShowDialogWindow(vm, true, true);
                }
            }
            else
            {
                // With no updates found, a running assembly newer than the last installed version
                // means an update has just been applied. The user is told once, because the stored
                // version is then raised.
                if (DesktopPreferenceService.LastInstalledVersion < DesktopPreferenceService.AssemblyVersion)
                {
                    await UserInteractionService.ShowOKBox(DesktopLoc.UpdateSuccesful, string.Format(DesktopLoc.UpdateSuccessfulMsg, DesktopPreferenceService.AssemblyVersion), null, null, null);
                    DesktopPreferenceService.LastInstalledVersion = DesktopPreferenceService.AssemblyVersion;
                }
                else if (!isSilent)
                {
                    await UserInteractionService.ShowOKBox(null, DesktopLoc.AllUpToDate, null, null, null);
                }
            }
            // The check time is recorded whether or not anything was found, which restarts the
            // silent-check span.
            DesktopPreferenceService.LastUpdateCheck = DateTime.Now;
        }

        /// <summary>
        /// Command to open the help for the app
        /// </summary>
        public ICommand OpenHelpCommand => _openHelpCommand ?? (_openHelpCommand = new DelegateCommand(OnOpenHelp));
        private DelegateCommand _openHelpCommand;

        private void OnOpenHelp()
        {
            ServiceLocator.Instance.CreateTypeFromInterface<IProcessHelper>().
                StartProcess(PrinterUserGuideWrapper.GetLangSpecificURL("https://help.labelvendor.example/dls/DCDesktop/win/{0}/Content/Home.htm"));
        }

        /// <summary>
        /// Command to open a User Guide from the list of User Guides
        /// </summary>
        public ICommand OpenUserGuideCommand => _openUserGuideCommand ?? (_openUserGuideCommand = new DelegateCommand<PrinterUserGuideWrapper>(OnOpenUserGuide));
        private DelegateCommand<PrinterUserGuideWrapper> _openUserGuideCommand;

        private void OnOpenUserGuide(PrinterUserGuideWrapper ug)
        {
            ServiceLocator.Instance.CreateTypeFromInterface<IProcessHelper>().StartProcess(ug.URL);
        }

        /// <summary>
        /// Command to import custom labels
        /// </summary>
        public ICommand ImportCustomLabelsCommand
        {
            get
            {
                if (_importCustomLabels == null)
                    _importCustomLabels = new DelegateCommand(ImportCustomLabels, CanImportCustomLabels);

                return _importCustomLabels;
            }
        }
        private DelegateCommand _importCustomLabels;

        private bool CanImportCustomLabels()
        {
            var retVal = false;

            // Only enabled from the New Label screen
            if (ActiveViewModel is CreateNewLabelViewModel)
                retVal = true;

            return retVal;
        }

        private async void ImportCustomLabels()
        {
            await ((CreateNewLabelViewModel)ActiveViewModel).ImportCustomLabels();
        }
     
        /// <summary>
        /// Command to manage contact addresses
        /// </summary>
        public ICommand ManageContactsCommand => _manageContactsCommand ?? (_manageContactsCommand = new DelegateCommand<object>(OnManageContacts));
        private DelegateCommand<object> _manageContactsCommand;

        private void OnManageContacts(object prm)
        {
            UserInteractionService.ShowManageContactDialog((ManageContactViewModel)LabelAppService.CurrentManageContactViewModel, ManageContactsLoc.ManageContacts);
        }

        /// <summary>
        /// Command to open the buy labels url
        /// </summary>
        public ICommand BuyLabelsCommand => _buyLabelsCommand ?? (_buyLabelsCommand = new DelegateCommand(OnBuyLabels));
        private DelegateCommand _buyLabelsCommand;

        private void OnBuyLabels()
        {
            var geo = ServiceLocator.Instance.CreateTypeFromInterface<IRegionHelper>().GeoName;
            var url = HelpService.GetMatchedLink(ConsumableService.CurrentLabelInfo, geo);

            ServiceLocator.Instance.CreateTypeFromInterface<IProcessHelper>().StartProcess(url);
        }

        /// <summary>
        /// Command to open register label url
        /// </summary>
        public ICommand RegisterCommand => _registerCommand ?? (_registerCommand = new DelegateCommand(OnRegister));
        private DelegateCommand _registerCommand;

        private void OnRegister()
        {
            var regionHelper = ServiceLocator.Instance.CreateTypeFromInterface<IRegionHelper>();
            var processHelper = ServiceLocator.Instance.CreateTypeFromInterface<IProcessHelper>();
            var countryPath = string.Empty;
            var cultureString = System.Globalization.CultureInfo.CurrentUICulture.Name;
            switch (cultureString)
            {
                case "en":
                    countryPath = "en_US";
                    break;
                case "fr":
                case "fr-CA":
                    countryPath = "fr_FR";
                    break;
                case "de":
                    countryPath = "de_DE";
                    break;
                case "nl":
                    countryPath = "nl_BE";
                    break;
                default:
                    countryPath = regionHelper.Region == EDYMO_Region.Edr_Europe ? "en_GB" : "en_US";
                    break;
            }
            
            processHelper.StartProcess(string.Format("https://www.labelvendor.example/{0}/online-support-product-registration", countryPath));
        }

        /// <summary>
        /// Command to show the about window
        /// </summary>
        public ICommand AboutCommand => _aboutCommand ?? (_aboutCommand = new DelegateCommand(OnAbout));
        private DelegateCommand _aboutCommand;

        private void OnAbout()
        {
            UserInteractionService.ShowDialogWindow(AboutVM, null);
        }

        /// <summary>
        /// Command that turns on the metric setting
        /// </summary>
        public ICommand MetricCommand => _metricCommand ?? (_metricCommand = new DelegateCommand(OnMetric));
        private DelegateCommand _metricCommand;

        private void OnMetric()
        {
            IsMetric = true;
        }

        /// <summary>
        /// Command that turns off the metric setting
        /// </summary>
        public ICommand EnglishCommand => _englishCommand ?? (_englishCommand = new DelegateCommand(OnEnglish));
        private DelegateCommand _englishCommand;

        private void OnEnglish()
        {
            IsMetric = false;
        }

        /// <summary>
        /// Command to stop notification display
        /// </summary>
        public ICommand CancelNotificationCommand => _cancelNotificationCommand ?? (_cancelNotificationCommand = new DelegateCommand(OnCancelNotification));
        private DelegateCommand _cancelNotificationCommand;
        
        private void OnCancelNotification()
        {
            _notificationTokenSource?.Cancel();
            ShowNotification = false;
            _notificationTokenSource = null;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// LabelPath of a file from an associated software
        /// The property has to be set before the OnLoaded event is fired.
        /// </summary>
        public static string AppLaunchFilename { get; set; }

        /// <summary>
        /// The ViewModel for the Design Window
        /// </summary>
        public LabelDesignRegionViewModel LabelDesignVM
        {
            get
            {
                if (_labelDesignVM == null)
                    _labelDesignVM = new LabelDesignRegionViewModel(this);

                return _labelDesignVM;
            }
        }
        private LabelDesignRegionViewModel _labelDesignVM;

        /// <summary>
        /// The ViewModel for CreateNewLabelView
        /// </summary>
        public CreateNewLabelViewModel CreateNewLabelViewModel
        {
            get { return _newLabelVM ?? (_newLabelVM = new CreateNewLabelViewModel()); }
            protected set
            {
                _newLabelVM = value; OnPropertyChanged("CreateNewLabelViewModel");
            }
        }
        private CreateNewLabelViewModel _newLabelVM;

        /// <summary>
        /// The ViewModel for OpenFileView
        /// </summary>
        public OpenFileViewModel OpenFileViewModel
        {
            get
            {
                if (_openFileVM == null)
                {
                    _openFileVM = new OpenFileViewModel();
                    OnPropertyChanged("OpenFileViewModel");
                }
                return _openFileVM;
            }
            protected set { _openFileVM = value; OnPropertyChanged("OpenFileViewModel"); }
        }
        private OpenFileViewModel _openFileVM;

        /// <summary>
        /// The ViewModel for SettingsWindow
        /// </summary>
        public SettingsWindowViewModel SettingsWindowViewModel
        {
            get { return _settingsVM ?? (_settingsVM = new SettingsWindowViewModel()); }
            protected set
            {
                _settingsVM = value; OnPropertyChanged("SettingsWindowViewModel");
            }
        }
        private SettingsWindowViewModel _settingsVM;

        /// <summary>
        /// The ViewModel for the ImportData dialog
        /// </summary>
        public ImportDataViewModel ImportDataViewModel
        {
            get
            {
                if (_importDataVM == null)
                {
                    _importDataVM = new ImportDataViewModel();
                    OnPropertyChanged("ImportDataViewModel");
                }
                else
                {
                    // Each time an existing import view model is fetched, its items are reloaded.
                    _importDataVM.LoadItems();
                }

                return _importDataVM;
            }
            protected set { _importDataVM = value; OnPropertyChanged("ImportDataViewModel"); }
        }
        private ImportDataViewModel _importDataVM;

        /// <summary>
        /// The ViewModel for the ViewDataView
        /// </summary>
        public ViewDataViewModel ViewDataViewModel
        {
            get
            {
                if (_viewDataVM == null)
                {
                    _viewDataVM = new ViewDataViewModel();
                    OnPropertyChanged("ViewDataViewModel");
                }
                return _viewDataVM;
            }
            protected set { _viewDataVM = value; OnPropertyChanged("ViewDataViewModel"); }
        }
        private ViewDataViewModel _viewDataVM;

        /// <summary>
        /// The type of view that should be displayed in the 
        /// region between Top Banner and the Bottom Toolbar.
        /// </summary>
        public IDialogContent DialogContent
        {
            get => _dialogContent;
            set
            {
                _dialogContent = value;
                OnPropertyChanged("DialogContent");
                OnPropertyChanged("ImportDataEnabled");
            }
        }
        private IDialogContent _dialogContent;

        /// <summary>
        /// Pass-thru object for dialogs to spawn other dialogs.
        /// Actual type depending on the origin of the dialog. Object in this case
        /// will either be null, a label object, or something else.
        /// </summary>
        public object DialogTarget
        {
            get => _dialogTarget;
            set
            {
                _dialogTarget = value;
                OnPropertyChanged("DialogTarget");
            }
        }
        private object _dialogTarget;

        /// <summary>
        /// Title of the current label that should appear in the top banner.
        /// </summary>
        public string CurrentLabelTitle
        {
            get
            {
                var retVal = "DYMO Connect";
                // With no file name the title falls back to the app name, for example "DYMO
                // Connect*" for a dirty new label.
                if (!string.IsNullOrWhiteSpace(_currentFilename))
                {
                    retVal = _currentFilename;
                }
                if (_isDirty)
                {
                    // A trailing asterisk marks unsaved changes, for example "Box*".
                    retVal += "*";
                }

                return retVal;
            }
        }

        /// <summary>
        /// This boolean should be bound to weather or not the drop
        /// down container (area blow the banner) is active.
        /// </summary>
        public bool IsDropDownOpen
        {
            get => _isDropDownOpen;
            private set
            {
                _isDropDownOpen = value;
                OnPropertyChanged("IsDropDownOpen");
                OnPropertyChanged("ImportDataEnabled");
            }
        }
        private bool _isDropDownOpen;

        /// <summary>
        /// Boolean for weather or not data has been imported for use
        /// </summary>
        public bool IsDataImported => DataService.CurrentDataTable != null && DataService.CurrentDataTable.Rows.Count > 0 &&
                                      !DataService.CurrentDataTable.IsFromAddressBook;

        /// <summary>
        /// Boolean for weather or not import data is enabled
        /// </summary>
        public bool ImportDataEnabled => !IsDropDownOpen || DialogContent is ImportDataViewModel;


        public IEnumerable<ILabelObjectCapabilities> LabelObjects
        {
            get => _labelObjects ??
                      (_labelObjects = LabelObjectService.PotentialLabelObjects);
        }
        private IEnumerable<ILabelObjectCapabilities> _labelObjects;

        /// <summary>
        /// Gets the label objects on the current label
        /// </summary>
        public IEnumerable<LabelObjectSelectionWrapper> ObjectsOnLabel
        {
            get
            {
                var retVal = new List<LabelObjectSelectionWrapper>();
                if (LabelService.CurrentLabel != null)
                {
                    foreach (var lo in LabelService.CurrentLabel.LayoutManager.LabelObjects)
                    {
                        retVal.Add(new LabelObjectSelectionWrapper(lo));
                    }
                }

                return retVal;
            }
        }

        /// <summary>
        /// Boolean is true whenever there are objects on the label
        /// </summary>
        public bool DoesLabelHaveObjects => ObjectsOnLabel.Count() > 0;

        public bool DoesLabelHaveSelectedObjects => LabelObjectService.CurrentLabelObjects.Count() > 0;

        /// <summary>
        /// Should the ruler be shown?
        /// </summary>
        public bool ShowRulers
        {
            get => DesktopPreferenceService.ShowRulers;
            set
            {
                DesktopPreferenceService.ShowRulers = value;
                OnPropertyChanged("ShowRulers");
            }
        }

        /// <summary>
        /// Should the guides be shown?
        /// </summary>
        public bool ShowGuides
        {
            get => DesktopPreferenceService.ShowGuides;
            set
            {
                DesktopPreferenceService.ShowGuides = value;
                OnPropertyChanged("ShowGuides");
            }
        }

        /// <summary>
        /// Should the error message be displayed.
        /// </summary>
        public bool ShowErrorMessage
        {
            get => _showErrorMessage;
            set
            {
                _showErrorMessage = value;
                OnPropertyChanged("ShowErrorMessage");
            }
        }
        private bool _showErrorMessage;

        /// <summary>
        /// Is the application view in metric values set in the prefs
        /// </summary>
        public bool IsMetric
        {
            get => _isMetric;
            set
            {
                // The preference is written only when the value actually changes.
                if (!SetField(ref _isMetric, value)) return;
                DesktopPreferenceService.CurrentMeasurementType = value ? EMeasurementType.Metric : EMeasurementType.English;
            }
        }
        private bool _isMetric;

        /// <summary>
        /// Number of items on the undo stack
        /// </summary>
        public int UndoCount => UndoService.Count;

        /// <summary>
        /// Should the undo count be shown along with the undo button
        /// </summary>
        public bool ShowUndoCount => false;

        /// <summary>
        /// Bool that has the current lock state of the layout
        /// </summary>
        public bool LockLayout
        {
            get => LabelService.LockedLayout;
            set
            {
                LabelService.LockedLayout = value;
                OnPropertyChanged("LockLayout");
            }
        }

        /// <summary>
        /// Gets a list of User Guides for the app plus favorited printers
        /// </summary>
        public IEnumerable<PrinterUserGuideWrapper> PrinterUserGuides
        {
            get
            {
                var retVal = new List<PrinterUserGuideWrapper>();

                // Add the generic DC Desktop user guide
                retVal.Add(new PrinterUserGuideWrapper(DesktopLoc.DCD, PrinterUserGuideWrapper.GetLangSpecificURL("http://download.labelvendor.example/dymo/user-guides/Software/DYMO_Connect/DYMOConnect_UserGuide.{0}.pdf")));

                // Add any favorited printers and their user manuals
                foreach (var printer in PrinterService.Printers)
                {
                    try
                    {
                        var ug = PrinterUserGuideWrapper.GetUserGuideWrapperForPrinter(printer);
                        // Guides are unique by title, so printers sharing a guide add it once.
                        // Printers with no guide are logged and left out.
                        if (retVal.Where(p => p.Title == ug.Title).Count() == 0)
                        {
                            retVal.Add(ug);
                        }
                    }
                    catch (ArgumentException e) // no User Guide for printer
                    {
                        DYMOLog.Error(e);
                    }
                }

                return retVal;
            }
        }

        /// <summary>
        /// Should the main region have a blur effect applied
        /// </summary>
        public bool UseBlurEffect
        {
            get => _useBlurEffect;
            set
            {
                _useBlurEffect = value;
                OnPropertyChanged("UseBlurEffect");
            }
        }
        private bool _useBlurEffect;

        /// <summary>
        /// Should we call closeApp after saving a label
        /// </summary>
        public bool MustCallCloseApp { get; set; }

        /// <summary>
        /// can show the notification bar.
        /// </summary>
        public bool ShowNotification
        {
            get => _showNotification;
            set
            {
                _showNotification = value;
                OnPropertyChanged("ShowNotification");
            }
        }
        private bool _showNotification;

        /// <summary>
        /// The message shown in the notification bar.
        /// </summary>
        public string NotificationMessage
        {
            get => _notificationMessage;
            set
            {
                _notificationMessage = value;
                OnPropertyChanged("NotificationMessage");
            }
        }

        public bool ShowFirstTextObjectSelected { get; set; }

        #endregion

        public async Task HandleAppLaunchFile()
        {
            // A file handed over at launch wins over the last saved file. It is cleared only after
            // it loads, and on failure the last-saved fallback runs.
            if (AppLaunchFilename != null)
            {
                // If no compatible printer is found yet, the custom consumables load is awaited,
                // then the file is opened anyway.
                if (!IsAbleToOpenLabelFromOpenFile(AppLaunchFilename))
                {
                    await CustomConsumableService.TaskOfLoadingCustomConsumables;
                }

                if (await LoadFileChosenAtFileManager(AppLaunchFilename))
                {
                    AppLaunchFilename = null;
                    SetupInialState();
                    
                    return;
                }
            }
            
            var fileHelper = ServiceLocator.Instance.CreateTypeFromInterface<IFileHelper>();

            // Check for the last saved file
            var filePath = DesktopPreferenceService.LastSavedPath;
            // The last file is reopened only if it exists and some printer supports its label.
            // Otherwise the last label application is restored.
            if (!string.IsNullOrEmpty(filePath) && fileHelper.FileExists(filePath) && IsAbleToOpenLabelFromOpenFile(filePath))
            {
                await TryOpenFile(filePath, false);
            }
            else if (!string.IsNullOrEmpty(DesktopPreferenceService.LastSavedLabelApplication))
            {
                AdoptLastLabelApplication(DesktopPreferenceService.LastSavedLabelApplication);
            }

            SetupInialState();
        }

        private void SetupInialState()
        {
            // back to opened file from filemanagement, set isDirty to false
            _isDirty = false;
            
            UndoService.InitializeStack();
            SetFirstTextObjectSelected();
            DYMOCommandManager.Instance.InvalidateRequerySuggested();
        }

        public async Task OpenLabelFile(string targetPath)
        {
            if (await SaveBeforeHelper())
            {
                await LoadFileChosenAtFileManager(targetPath);
                // Called right after loading so that an unsupported-region failure is reported
                // once and the flag is reset for the next open.
                await HandleInvalidFile();
            }
        }

        private bool IsAbleToOpenLabelFromOpenFile(string targetPath)
        {
            try
            {
                // GetLabel fully parses the file just to read its label info, so the file is read
                // twice when it is opened afterwards.
                var labelInfo = GetLabel(targetPath).LabelInfo;
                return labelInfo != null && PrinterService.GetFirstCompatiblePrinter(labelInfo) != null;
            }
            catch (DYMOSerializationException)
            {
                //old type label file, ignore
                return false;
            }
        }

        private ILabel<ILayoutManager> GetLabel(string targetPath)
        {
            // The extension comparison is exact and case-sensitive. Only the native extension is
            // read with the desktop schema; every other file goes through the label helper.
            if (Path.GetExtension(targetPath) == DCDesktopLabel.FILE_EXTENSION)
            {
                return FileService.OpenFile<DCDesktopLabel>(targetPath, typeof (DCDesktopLabel).GetTypeInfo().Assembly,
                    "Resources.Schemas", new[] { "DesktopLabel.xsd" }).Label;
            }
            else
            {
                return
                    ServiceLocator.Instance.CreateTypeFromInterface<ILabelHelper>().OpenLabel(targetPath);
            }
        }

        private async Task<bool> LoadFileChosenAtFileManager(string targetPath)
        {
            try
            {
                var labelFromFileSystem = GetLabel(targetPath);
                if (labelFromFileSystem != null)
                {
                    // Label info is updated against the current printer before the support test.
                    // If that printer does not support it, the first compatible printer becomes
                    // current.
                    var updatedLabelInfo = RollDetectionHelpers.UpdateLabelInfo(PrinterService.CurrentPrinter, labelFromFileSystem).LabelInfo;
                    if (!ConsumableService.DoesPrinterSupportLabelInfo(updatedLabelInfo, PrinterService.CurrentPrinter))
                    {
                        var printerSupportFileLabelInfo = PrinterService.GetFirstCompatiblePrinter(updatedLabelInfo);
                        if (printerSupportFileLabelInfo == null)
                        {
                            // With no compatible printer the error flag is set. SetCurrentPrinter
                            // is still called with null, and the open is skipped below.
                            // HandleInvalidFile reports and clears the flag.
                            ShowErrorMessage = true;
                        }
                        await PrinterService.SetCurrentPrinter(printerSupportFileLabelInfo);
                    }
                }

                // A flag already left set by an earlier failure also blocks this open until
                // HandleInvalidFile clears it.
                if (!ShowErrorMessage)
                {
                    return await TryOpenFile(targetPath, true);
                }
            }
            catch (DYMOSerializationException e)
            {
                DYMOLog.Info($"load error of file: {targetPath}");
                DYMOLog.Error(e);
                await UserInteractionService.ShowOKBox(DialogLoc.FileCannotBeOpened, DesktopLoc.InvalidFile
                    + Environment.NewLine + targetPath);
            }
            return false;
        }

        public async Task HandleInvalidFile()
        {
            if (ShowErrorMessage)
            {
                DYMOLog.Error(new Exception("This label is not supported in the current region."));

                await UserInteractionService.ShowOKBox(DialogLoc.FileCannotBeOpened, DialogLoc.SelectAnother);
                ShowErrorMessage = false;
            }
        }

        public async Task<bool> SaveBeforeHelper()
        {
            // Nothing is prompted while a drop-down is open, and the caller is allowed to go on.
            if (IsDropDownOpen)
                return true;

            // Nothing to save
            if (!_isDirty)
                return true;

            var retVal = false;

            // Open the YesNoCancel box
            var result = await UserInteractionService.ShowYesNoCancelBox(
                DialogLoc.SaveConfirmHeader, DialogLoc.SaveConfirmText, DialogLoc.Save, DialogLoc.DontSave, DialogLoc.Cancel);

            // OK means Save, No means Don't Save, and any other result, including Cancel, returns
            // false and blocks the caller.
            if (result == DYMOMessageBoxResult.OK)
            {
                // The save is awaited, so the dirty check below sees its outcome.
                await SaveLabelAsync();
                if (!_isDirty) // If they canceled the saveAs they should go back to what they are doing
                    retVal = true;
            }
            else if (result == DYMOMessageBoxResult.No)
            {
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Used at the startup of DCD when no last saved file is found on the filesystem.
        /// To adopt the used library.
        /// </summary>
        /// <param name="labelApplicationName">The name of the label application.</param>
        private void AdoptLastLabelApplication(string labelApplicationName)
        {
            Lazy<ILabelApplication, ILabelApplicationCapabilities> labelApplication = null;

            foreach (var vm in LabelAppService.AllowableApplications)
            {
                // Names are compared with ordinal, case-sensitive Equals. The first match wins,
                // and no match leaves the current application unchanged.
                if (vm.Metadata.LabelApplicationName.Equals(labelApplicationName))
                {
                    labelApplication = vm;
                    break;
                }
            }

            if (labelApplication != null)
            {
                LabelAppService.CurrentLabelApplication = labelApplication;
                var labelApp = LabelAppService.CurrentLabelApplication.Value;
                if (labelApp != null)
                {
                    labelApp.Initialize();
                    
                    // initialize printer, print layout, paper and label printing measurement
                    var defaultLabel = labelApp as IDefaultLabel;
                    // InitializeLabel is only called on applications that also implement
                    // IDefaultLabel.
                    defaultLabel?.InitializeLabel(null);
                }
            }
        }

        /// <summary>
        /// Sets up the ViewModel to look like a label was just opened. Used for New and Open commands
        /// </summary>
        /// <param name="targetPath"></param>
        private void MakeInitialViewModelSetupForLabel(string targetPath)
        {
            // Re-request the designer VM
            OnPropertyChanged("LabelDesignVM");

            // if we have found an item that matches the last opened path
            // set up the data binding
            if (!String.IsNullOrEmpty(targetPath))
            {
                OnPropertyChanged("IsDataImported");
                EventService.GetEvent<LabelLoadedFromFileSystem>().Publish(targetPath);
            }

            UndoService.InitializeStack();

            // A zoom level of 1 is 100 percent. Each opened or new label starts at 100 percent
            // with a fresh undo stack and a clean dirty flag.
            ZoomService.ZoomLevel = 1;
            _isDirty = false;

            // Update file path and title
            OnCurrentFilepathChanged(targetPath);
            OnPropertyChanged("CurrentLabelTitle");
        }

        /// <summary>
        /// Implements the use of the response from the related dialog window.
        /// </summary>
        /// <returns></returns>
        private async Task<bool> ShowDialogArea()
        {
            // The active view model must implement IDialogContent. A view model that does not
            // leaves dialog null, and the later DialogContent.CompletionSource assignment would
            // throw.
            var dialog = ActiveViewModel as IDialogContent;

            // Stop dialogs from doubling up
            if (IsDropDownOpen && DialogContent != null && DialogContent.GetType().Equals(dialog.GetType()))
            {
                // A second request for the same dialog type while it is open cancels the pending
                // completion source. The first ShowDialogArea call then sees
                // TaskCanceledException, treats it as false, and does the teardown. This call
                // returns false at once, so the same dialog type toggles closed rather than
                // stacking.
                _currentCompletionSource.SetCanceled();
                return false;
            }

            DialogContent = dialog;
            _currentCompletionSource = new TaskCompletionSource<bool>();
            DialogContent.CompletionSource = _currentCompletionSource;

            IsDropDownOpen = true;
            DialogRequested?.Invoke(this, _currentCompletionSource);

            var result = false;
            try
            {
                // This waits until the dialog sets a result or is cancelled. Cancellation is
                // swallowed so that the teardown below always runs and the result stays false.
                result = await _currentCompletionSource.Task;
            }
            catch (TaskCanceledException)
            { }

            IsDropDownOpen = false;
            // The disposed dialog view models are set to null below, so the next open creates
            // fresh instances. ImportDataViewModel and ViewDataViewModel are kept and reused.
            CreateNewLabelViewModel?.Dispose();
            SettingsWindowViewModel?.Dispose();
            
            CreateNewLabelViewModel = null;
            OpenFileViewModel = null;
            SettingsWindowViewModel = null;
            
            // This restores the view that was cached when the dialog replaced it. The
            // ActiveViewModel setter only acts on a null value or a type change, so going back to
            // the same type is a no-op.
            ActiveViewModel = CachedVM;

            return result;
        }

        /// <summary>
        /// Event for DataTable changes from CSV import page
        /// </summary>
        /// <param name="obj"></param>
        private void OnDataTableChanged(DataTable obj)
        {
            OnPropertyChanged("IsDataImported");
        }

        /// <summary>
        /// Event for changes to the undo stack
        /// </summary>
        /// <param name="obj"></param>
        private void OnUndoChanged(EUndoServiceState obj)
        {
            // Any change to the undo stack, an undo included, makes the label dirty
            _isDirty = true;

            OnPropertyChanged("CurrentLabelTitle");
            OnPropertyChanged("UndoCount");

            OnPropertyChanged("ObjectsOnLabel");
            OnPropertyChanged("DoesLabelHaveObjects");
        }

        /// <summary>
        /// DESKTOP-128 and maybe others
        /// When the current label is changed by a clone operation,
        /// it must update the object on the label page even if
        /// the “Check printer compatibility of the whole layout” is checked
        /// </summary>
        /// <param name="obj"></param>
        private void OnLabelChanged(ILabel<ILayoutManager> obj)
        {
            OnPropertyChanged("ObjectsOnLabel");
            OnPropertyChanged("DoesLabelHaveObjects");
        }

        /// <summary>
        /// Event for changes to the selected label objects
        /// </summary>
        /// <param name="obj"></param>
        private void OnCurrentLabelObjectsChanged(EnumerableCollection<ILabelObject> obj)
        {
            OnPropertyChanged("DoesLabelHaveSelectedObjects");
        }

        /// <summary>
        /// Event for changes to the label lock setting
        /// </summary>
        /// <param name="obj"></param>
        private void OnLockLayoutChanged(bool obj)
        {
            OnPropertyChanged("LockLayout");
        }

        /// <summary>
        /// Close any dropdown windows when the main window is closed
        /// </summary>
        /// <param name="obj"></param>
        private async void OnCloseMainWindowDropDown(object obj)
        {
            if (IsDropDownOpen)
            {
                // With a drop-down open, ShowDialogArea is called again with the same active view
                // model. That hits the double-up branch and cancels the pending dialog.
                await ShowDialogArea();
            }
        }

        /// <summary>
        /// Handles the request of the blur of the main window region
        /// </summary>
        /// <param name="args"></param>
        private void OnBlurRequest(BlurRequestArgs args)
        {
            UseBlurEffect = args.IsBlurred;
        }

        /// <summary>
        /// Called when the current label path has changed
        /// </summary>
        /// <param name="newPath"></param>
        private void OnCurrentFilepathChanged(string newPath)
        {
            _currentFilepath = newPath;
            // The title uses the bare file name, so "C:\\Labels\\Box.label" shows as "Box".
            _currentFilename = string.IsNullOrEmpty(newPath) ? newPath : Path.GetFileNameWithoutExtension(newPath);

            DesktopPreferenceService.LastSavedPath = _currentFilepath;
            // This also writes the stored preferences, so startup reopens this path or falls back
            // to this label application.
            DesktopPreferenceService.LastSavedLabelApplication = LabelAppService.CurrentLabelApplication.Metadata.LabelApplicationName;
        }

        /// <summary>
        /// The base class does nothing here. Subclasses override it to close the app after a save
        /// triggered from the file system.
        /// </summary>
        protected virtual void CallCloseApp()
        {
            return;
        }

        protected void OnShutdown()
        {
            _firmwareProblemObserver.Dispose();
        }

        /// <summary>
        /// Handles the notification
        /// </summary>
        /// <param name="args"></param>
        private async void OnShowNotification(NotificationArgs args)
        {
            // If a notification is already displayed, cancel it.
            if (_notificationTokenSource != null)
            {
                // The earlier display's delay throws TaskCanceledException and returns without
                // hiding the bar, so the new message keeps it visible.
                _notificationTokenSource.Cancel();
            }
            // A new source is made for each notification. Only this method and cancellation
            // replace it; a display that completes sets it to null.
            _notificationTokenSource = new CancellationTokenSource();
            await DisplayNotification(args, _notificationTokenSource.Token);
        }

        /// <summary>
        /// Display a notification popup using the given arguments
        /// </summary>
        /// <param name="args"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        private async Task DisplayNotification(NotificationArgs args, CancellationToken token)
        {
            try
            {
                NotificationMessage = args.Message;
                ShowNotification = true;
                // When the delay runs out without cancellation, the bar is hidden and the source
                // cleared. If the display is cancelled, the visibility is left to whoever
                // cancelled.
                await Task.Delay(args.Duration, token);
                ShowNotification = false;
                _notificationTokenSource = null;
            }
            catch (TaskCanceledException)
            { }
        }

        private async void SetFirstTextObjectSelected()
        {
            ShowFirstTextObjectSelected = true;
            if (Environment.OSVersion.Platform != PlatformID.Unix)
            {
                //we need to wait for the LabelObject to be ready to be selected
                await Task.Delay(100);
                DisplayFirstTextObjectHighlighted();
            }
        }

        /// <summary>
        /// This method ise used to force highlighting of the first text object
        /// on the current label. It should only be used if a new label is loaded.
        /// or if workspace is displayed again.
        /// </summary>
        /// <returns></returns>
        public void DisplayFirstTextObjectHighlighted()
        {
            // Prefix/suffix text objects are skipped. The first plain text object in layout order
            // gets the highlight, and none means nothing is published.
            ILabelObject firstObjectForSelection = LabelService.CurrentLabel?.LayoutManager.LabelObjects.
                FirstOrDefault(f => f is ITextObject && !(f is IPrePostTextObject));
            
            if (firstObjectForSelection != null)
            {
                EventService.GetEvent<SetTextObjectAsTypeableEvent>().Publish(firstObjectForSelection.Name);
            }
        }

        private async Task<bool> TryOpenFile(string filePath, bool showError)
        {
            try
            {
                DCDesktopLabelService.OpenFile(filePath);
                MakeInitialViewModelSetupForLabel(filePath);
                return true;
            }
            catch (Exception e) when (e is XmlException || e is DYMOSerializationException || e is FileNotFoundException)
            {
                DYMOLog.Error(e);
                if (showError)
                {
                    var message = DesktopLoc.InvalidFile + Environment.NewLine + filePath;
                    await UserInteractionService.ShowOKBox(DialogLoc.FileCannotBeOpened, message);
                }

                return false;
            }
        }
    }
}
