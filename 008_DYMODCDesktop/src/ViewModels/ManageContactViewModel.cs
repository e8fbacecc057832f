/*
 * Runs the contacts dialog, which switches between the built-in address book and cloud contact
 * providers. The constructor collects the registered contact helpers keyed by provider, builds the
 * list of selectable modes (Apple only when its helper exists), and loads the content for the
 * default Mode. Each Mode change cancels any pending load, picks a lazily created view model for
 * the mode, and starts loading with a fresh token. Closing stops address fixing, cleans up or
 * resets the built-in view model and its import state, cancels loading, and raises Completed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using DYMO.Application.Interfaces;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.DCDesktop.Interfaces;
using DYMO.LabelAPI;
using DYMO.CrossPlatform.Common;
using DYMO.DCDesktop.ViewModels.AddressBookVMs;

namespace DYMO.DCDesktop.ViewModels
{
    [Storyboard("ManageContacts", "ManageContacts")]
    public class ManageContactViewModel : BaseViewModelWithServices, IDisposable, ICloseableDialog
    {
        #region Fields

        /// <summary>
        /// Token source for the load in progress; it is replaced on each mode change so the
        /// previous load is cancelled.
        /// </summary>
        private CancellationTokenSource _authorizationCts;
        private DymoContactViewModel _dymoVM;
        /// <summary>
        /// One helper per provider; ToDictionary requires each ContactProvider to be unique.
        /// </summary>
        private readonly IDictionary<EContactProvider, IContactsHelper> _contactHelpers;
        private CloudContactsViewModel _googleViewModel;
        private CloudContactsViewModel _outlookViewModel;
        private CloudContactsViewModel _appleCloudViewModel;
        private EContactMode _mode;
        private BaseContactsViewModel _currentContent;
        private bool _isFixing;
        private DelegateCommand _closeCommand;

        #endregion

        #region Properties

        public DymoContactViewModel DymoVM => _dymoVM ?? (_dymoVM = new DymoContactViewModel());

        /// <summary>
        /// The same instance as DymoVM, seen through its import base type.
        /// </summary>
        public ImportFromDataFileViewModel ImportFromDataFileVM => DymoVM;

        /// <summary>
        /// Null when no helper is registered for the provider. A null result is not cached, so each
        /// read tries to create it again.
        /// </summary>
        public CloudContactsViewModel GoogleViewModel => _googleViewModel
            ?? (_googleViewModel = CreateCloudContactsViewModel(EContactProvider.Google));
        public CloudContactsViewModel OutlookViewModel => _outlookViewModel
            ?? (_outlookViewModel = CreateCloudContactsViewModel(EContactProvider.Outlook));
        public CloudContactsViewModel AppleCloudViewModel => _appleCloudViewModel
            ?? (_appleCloudViewModel = CreateCloudContactsViewModel(EContactProvider.Apple));

        public EContactMode Mode
        {
            get
            {
                return _mode;
            }

            set
            {
                // There is no equality check, so setting the same mode again reloads its content.
                _mode = value;
                OnPropertyChanged(nameof(Mode));
                SetContent();
            }
        }

        public IEnumerable ContactModes { get; }

        public BaseContactsViewModel CurrentContent { get => _currentContent; set => SetField(ref _currentContent, value); }

        public bool IsFixing
        {
            get { return _isFixing; }
            set
            {
                _isFixing = value;
                OnPropertyChanged(nameof(IsFixing));
            }
        }

        #endregion

        #region Constructor

        public ManageContactViewModel()
        {
            try
            {
                _contactHelpers = ServiceLocator.Instance.CreateMany<IContactsHelper>()
                    .Select(x => x.Value)
                    .ToDictionary(x => x.ContactProvider);
            }
            catch (KeyNotFoundException)
            {
                // With no helpers, every cloud view model is null and only the address book loads
                // content.
                _contactHelpers = new Dictionary<EContactProvider, IContactsHelper>();
            }

            // Built once, so helpers registered later do not change the mode list.
            ContactModes = ImplementedContactModes().ToList();

            SetContent();
        }

        #endregion

        #region Private methods

        private IEnumerable<EContactMode> ImplementedContactModes()
        {
            yield return EContactMode.AddressBook;
            yield return EContactMode.GMail;
            yield return EContactMode.Outlook;

            // Google and Outlook are always listed, even without a helper; selecting them then
            // gives null content.
            if (_contactHelpers.ContainsKey(EContactProvider.Apple))
            {
                yield return EContactMode.AppleCloud;
            }
        }

        //Method for loading contacts from the selected contact manager
        private async void SetContent()
        {
            // The previous load is cancelled before the new token is created.
            _authorizationCts?.Cancel();
            _authorizationCts = new CancellationTokenSource();

            switch (Mode)
            {
                case EContactMode.AddressBook:
                    CurrentContent = DymoVM;
                    break;
                case EContactMode.GMail:
                    CurrentContent = GoogleViewModel;
                    break;
                case EContactMode.Outlook:
                    CurrentContent = OutlookViewModel;
                    break;
                case EContactMode.AppleCloud:
                    CurrentContent = AppleCloudViewModel;
                    break;
                default:
                    // Any mode not listed above throws.
                    throw new ArgumentOutOfRangeException();
            }

            // A cloud source without a registered helper gives null content here, and no contacts
            // are loaded.
            if (CurrentContent != null)
            {
                await CurrentContent.LoadContacts(_authorizationCts.Token);
            }
        }

        private CloudContactsViewModel CreateCloudContactsViewModel(EContactProvider contactProvider)
        {
            // A missing helper gives null instead of throwing.
            if (!_contactHelpers.TryGetValue(contactProvider, out var helper))
            {
                return null;
            }

            return new CloudContactsViewModel(helper);
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Does nothing.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion

        #region ICloseableDialog implementation

        public event EventHandler Completed;

        #region CloseCommand

        public ICommand CloseCommand
        {
            get
            {
                if (_closeCommand == null)
                {
                    // Created on first read and then reused.
                    _closeCommand = new DelegateCommand(OnClose);
                }

                return _closeCommand;
            }
        }

        private void OnClose()
        {
            // The view is cleaned up first, then the load is cancelled, then listeners are
            // notified.
            CloseManageContactView();
            _authorizationCts?.Cancel();
            // Cleared so that a later SetContent has no old source to cancel.
            _authorizationCts = null;

            if (Completed != null)
            {
                Completed(this, EventArgs.Empty);
            }
        }

        #endregion

        public void CloseManageContactView()
        {
            CurrentContent?.StopAddressFixingProcess();

            // The old design only clears the list-name error and editing flags, while the new
            // design calls Cleanup.
            if (DymoVM?.EnableOldDesign == true)
            {
                if (DymoVM?.HasListNamingError == true)
                {
                    DymoVM.HasListNamingError = false;
                }
                if (DymoVM?.IsEditingListName == true)
                {
                    DymoVM.IsEditingListName = false;
                }
            }
            else
            {
                DymoVM?.Cleanup();
            }

            // Import state is reset only while a spreadsheet import is in progress.
            if (ImportFromDataFileVM?.IsImportingExcel == true)
            {
                ImportFromDataFileVM.ResetPropertiesControls();
                ImportFromDataFileVM.ResetListSelection();
            }
        }

        #endregion
    }
}
