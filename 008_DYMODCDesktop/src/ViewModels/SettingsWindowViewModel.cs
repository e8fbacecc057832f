/*
 * Runs the settings dialog. It builds one preference view model per settings category and
 * initializes each one. It exposes commands that change which category is shown, and commands that
 * either commit every category or reload every category. Save calls Commit on each category and
 * Cancel re-initializes each one; both then drop the reset subscription and complete
 * CompletionSource with true or false, so whoever awaits the dialog learns the outcome. A
 * ResetEvent that arrives while the dialog is open also re-initializes every category.
 * BackupCurrentLabel separately stores the current label as one-line XML in desktop preferences
 * and saves those preferences locally.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Services.ServiceImplementations.AddressPreferenceService;
using DYMO.CrossPlatform.Services.ServiceImplementations.DesktopPreferenceService;
using DYMO.CrossPlatform.Common.ExtensionMethods;
using DYMO.CrossPlatform.Services.Events;
using System.Collections.Generic;
using DYMO.DCDesktop.Interfaces;
using System;
using System.Linq;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.ViewModels
{
    public class SettingsWindowViewModel : BaseViewModelWithServices, IDialogContent, IDisposable
    {

        /// <summary>
        /// Every element must derive from BasePreferenceVM, because OnReset, Cancel and Save cast
        /// each entry directly, and that cast throws InvalidCastException for any other type.
        /// </summary>
        private List<BasePropertyNotify> _settingsCategories;
        private BasePropertyNotify _selectedViewModel;
        private DelegateCommand _cancelCommand;
        private DelegateCommand _saveCommand;
        private DelegateCommand _printerSettingsCommand;
        private DelegateCommand _rulersAndGuidesCommand;
        private DelegateCommand _lockLabelCommand;
        private DelegateCommand _unitsOfMeasureCommand;
        private DelegateCommand _languageCommand;
        private DelegateCommand _displayCommand;
        private DelegateCommand _restoreCommand;
        private DelegateCommand _dataAnalyticsCommand;
        private DelegateCommand _checkForUpdatesCommand;

        #region CTOR
        /// <summary>
        /// Initialize runs before SubscribeToEvents, so the category list already exists by the
        /// time a ResetEvent can reach OnReset, which iterates it.
        /// </summary>
        public SettingsWindowViewModel() : base()
        {
            Initialize();
            SubscribeToEvents();
        }
        #endregion CTOR

        #region Helpers
        /// <summary>
        /// Holds the token returned by Subscribe; null means "not subscribed", which is what makes
        /// repeated subscribe or unsubscribe calls do nothing extra.
        /// </summary>
        private object ResetTicket { get; set; }

        private void SubscribeToEvents()
        {
            if (ResetTicket == null)
            {
                ResetTicket = EventService.GetEvent<ResetEvent>().Subscribe(OnReset);
            }
        }

        /// <summary>
        /// The string payload is ignored; any reset reloads every category in place, and
        /// SelectedViewModel keeps pointing at the same instance.
        /// </summary>
        private void OnReset(string obj)
        {
            foreach (var category in SettingsCategories)
            {
                var model = (BasePreferenceVM)category;
                model.Initialize();
            }
        }

        private void UnSubscribeToEvents()
        {
            if (ResetTicket != null)
            {
                EventService.GetEvent<ResetEvent>().Unsubscribe(ResetTicket);
                // Clearing the ticket means a later Dispose after Save or Cancel finds nothing to
                // unsubscribe.
                ResetTicket = null;
            }
        }


        private void Initialize()
        {
            // The order of this list is the order of SettingsCategories, and index 0 (the printer
            // settings category) becomes the initial selection below.
            var categories = new List<BasePropertyNotify>
            {
                new PrinterSettingsViewModel(),
                new RulersAndGuidesViewModel(),
                new LockLabelLayoutViewModel(),
                new UnitsOfMeasureViewModel(),
                new LanguageViewModel(),
                new DisplayViewModel(),
                new RestoreFactorySettingsViewModel(),
                new DataAnalyticsViewModel(),
                new CheckForUpdatesViewModel()
            };

            foreach (var category in categories)
            {
                var model = (BasePreferenceVM)category;
                model.Initialize();
            }

            _settingsCategories = categories;
            // The notification is raised by hand because SettingsCategories has no setter to raise
            // it.
            OnPropertyChanged(nameof(SettingsCategories));

            SelectedViewModel = SettingsCategories[0];
            OnPropertyChanged(nameof(SelectedViewModel));
        }

        #endregion Helpers

        #region Public Properties
        public List<BasePropertyNotify> SettingsCategories
        {
            get
            {
                return _settingsCategories;
            }
        }

        /// <summary>
        /// The category whose view is currently shown; the navigation commands only ever assign
        /// instances already held in SettingsCategories, never new ones.
        /// </summary>
        public BasePropertyNotify SelectedViewModel
        {
            get
            {
                return _selectedViewModel;
            }
            set
            {
                _selectedViewModel = value;
                OnPropertyChanged(nameof(SelectedViewModel));
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                // Each command is created on first read and then cached, so every binding receives
                // the same instance.
                if (_cancelCommand == null)
                {
                    _cancelCommand = new DelegateCommand(Cancel, CanCancel);
                }

                return _cancelCommand;
            }
        }

        private bool CanCancel()
        {
            return true;
        }

        /// <summary>
        /// Re-runs Initialize on every category, the same step used for a reset, rather than
        /// committing anything.
        /// </summary>
        private void Cancel()
        {
            foreach (var category in SettingsCategories)
            {
                var model = (BasePreferenceVM)category;
                model.Initialize();
            }

            UnSubscribeToEvents();
            // SetResult throws InvalidOperationException if the task already has a result, while
            // Save uses TrySetResult; the null-conditional skips completion when no source was
            // assigned.
            CompletionSource?.SetResult(false);
        }

        public ICommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new DelegateCommand(Save, CanSave);
                }

                return _saveCommand;
            }
        }

        private bool CanSave()
        {
            return true;
        }

        /// <summary>
        /// Commits the categories in list order before the subscription is dropped and the awaiting
        /// code is released with true.
        /// </summary>
        private void Save()
        {
            foreach (var category in SettingsCategories)
            {
                var model = (BasePreferenceVM)category;
                model.Commit();
            }

            UnSubscribeToEvents();

            CompletionSource?.TrySetResult(true);
        }

        public ICommand PrinterSettingsCommand
        {
            get
            {
                if (_printerSettingsCommand == null)
                {
                    _printerSettingsCommand = new DelegateCommand(PrinterSettings);
                }
                return _printerSettingsCommand;
            }
        }

        private void PrinterSettings()
        {
            // OfType/First picks out the single instance created in Initialize; First throws if
            // the type is missing, so each navigation command depends on its type staying in that
            // list.
            SelectedViewModel = SettingsCategories.OfType<PrinterSettingsViewModel>().First();
        }

        public ICommand RulersAndGuidesCommand
        {
            get
            {
                if (_rulersAndGuidesCommand == null)
                {
                    _rulersAndGuidesCommand = new DelegateCommand(RulersAndGuides);
                }

                return _rulersAndGuidesCommand;
            }
        }

        private void RulersAndGuides()
        {
            SelectedViewModel = SettingsCategories.OfType<RulersAndGuidesViewModel>().First();
        }

        public ICommand LockLabelCommand
        {
            get
            {
                if (_lockLabelCommand == null)
                {
                    _lockLabelCommand = new DelegateCommand(LockLabel);
                }

                return _lockLabelCommand;
            }
        }

        private void LockLabel()
        {
            SelectedViewModel = SettingsCategories.OfType<LockLabelLayoutViewModel>().First();
        }

        public ICommand UnitsOfMeasureCommand
        {
            get
            {
                if (_unitsOfMeasureCommand == null)
                {
                    _unitsOfMeasureCommand = new DelegateCommand(UnitsOfMeasure);
                }

                return _unitsOfMeasureCommand;
            }
        }

        private void UnitsOfMeasure()
        {
            SelectedViewModel = SettingsCategories.OfType<UnitsOfMeasureViewModel>().First();
        }

        public ICommand LanguageCommand
        {
            get
            {
                if (_languageCommand == null)
                {
                    _languageCommand = new DelegateCommand(Language);
                }

                return _languageCommand;
            }
        }

        private void Language()
        {
            SelectedViewModel = SettingsCategories.OfType<LanguageViewModel>().First();
        }

        public ICommand DisplayCommand
        {
            get
            {
                if (_displayCommand == null)
                {
                    _displayCommand = new DelegateCommand(Display);
                }

                return _displayCommand;
            }
        }

        private void Display()
        {
            SelectedViewModel = SettingsCategories.OfType<DisplayViewModel>().First();
        }

        public ICommand RestoreCommand
        {
            get
            {
                if (_restoreCommand == null)
                {
                    _restoreCommand = new DelegateCommand(Restore);
                }

                return _restoreCommand;
            }
        }

        private void Restore()
        {
            SelectedViewModel = SettingsCategories.OfType<RestoreFactorySettingsViewModel>().First();
        }

        public ICommand DataAnalyticsCommand
        {
            get
            {
                if (_dataAnalyticsCommand == null)
                {
                    _dataAnalyticsCommand = new DelegateCommand(DataAnalytics);
                }

                return _dataAnalyticsCommand;
            }
        }

        private void DataAnalytics()
        {
            SelectedViewModel = SettingsCategories.OfType<DataAnalyticsViewModel>().First();
        }

        public ICommand CheckForUpdatesCommand
        {
            get
            {
                if (_checkForUpdatesCommand == null)
                {
                    _checkForUpdatesCommand = new DelegateCommand(CheckForUpdates);
                }

                return _checkForUpdatesCommand;
            }
        }
        private void CheckForUpdates()
        {
            SelectedViewModel = SettingsCategories.OfType<CheckForUpdatesViewModel>().First();
        }
        #endregion Public Properties

        #region IDisposable
        /// <summary>
        /// Only removes the reset subscription; after Save or Cancel the ticket is already null, so
        /// this call does nothing more.
        /// </summary>
        public void Dispose()
        {
            UnSubscribeToEvents();
        }
        #endregion IDisposable

        #region IDialogContent

        /// <summary>
        /// Assigned by the code that shows the dialog; Save and Cancel complete it, and a null
        /// value means neither of them signals anyone.
        /// </summary>
        public TaskCompletionSource<bool> CompletionSource { get; set; }
        public async Task BackupCurrentLabel()
        {
            // With no current label there is nothing to back up, and the preferences are left
            // untouched.
            if (LabelService.CurrentLabel == null)
            {
                return;
            }

            var labelHelper = ServiceLocator.Instance.CreateTypeFromInterface<ILabelHelper>();
            // The helper is resolved from the service locator on every call, and the XML it
            // produces replaces any earlier BackupLabel value.
            DesktopPreferenceService.BackupLabel = labelHelper.AsOneLineXml(LabelService.CurrentLabel);
            // Once the returned task completes, the local save has also finished.
            await DesktopPreferenceService.SaveLocal();
        }
        #endregion IDialogContent
    }
}
