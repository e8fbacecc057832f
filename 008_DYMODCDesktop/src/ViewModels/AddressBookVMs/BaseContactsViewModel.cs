/*
 * A base for contact views. It tracks checked entries through SelectionContactActions and runs
 * address correction over the selected entries one at a time, counting those fixed and those that
 * failed. StopAddressFixingProcess sets a flag that ends the run before the next entry. Subclasses
 * can override how an address is read and saved, react to selection changes, and load contacts.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DYMO.AddressBook;
using DYMO.CrossPlatform.Common.Helpers;
using DYMO.CrossPlatform.Common.MVVM;

namespace DYMO.DCDesktop.ViewModels.AddressBookVMs
{
    public abstract class BaseContactsViewModel : BaseViewModelWithServices
    {
        /// <summary>
        /// Created with OnSelectedEntry as its callback, so subclasses hear about every check or
        /// uncheck.
        /// </summary>
        public readonly SelectionContactActions SelectionOperations;
        public event EventHandler CollectionsHaveChanged;
        /// <summary>
        /// Checked only before each entry and reset when it ends a run. A stop requested while no
        /// run is active stays set and ends the next run before its first entry.
        /// </summary>
        bool _needToStopAddressFixing = false;
        private int _fixedCount = 0;
        public int SelectedCount => SelectionOperations.SelectedEntries?.Count ?? 0;
        public int FixedCount
        {
            get => _fixedCount;
            set => SetField(ref _fixedCount, value, nameof(FixedCount));
        }
        private int _errorCount = 0;
        public int ErrorCount
        {
            get => _errorCount;
            set => SetField(ref _errorCount, value, nameof(ErrorCount));
        }

        private bool _isFixing = false;

        public bool IsFixing
        {
            get => _isFixing;
            set
            {
                // Keeps the IsFixing flag of the current ManageContactViewModel in step, when that
                // is the active contact view.
                if (LabelAppService.CurrentManageContactViewModel is ManageContactViewModel)
                    ((ManageContactViewModel)LabelAppService.CurrentManageContactViewModel).IsFixing = value;

                _isFixing = value;
                OnPropertyChanged(nameof(IsFixing));
            }
        }

        protected BaseContactsViewModel()
        {
            SelectionOperations = new SelectionContactActions(OnSelectedEntry);
        }

        DelegateCommand _fixAddressesCommand;
        public DelegateCommand FixAddressesCommand =>
            _fixAddressesCommand ?? (_fixAddressesCommand = new DelegateCommand(OnFixAddresses, () => SelectedCount > 0));

        async void OnFixAddresses()
        {
            FixedCount = 0;
            ErrorCount = 0;
            IsFixing = true;
            // Works on a copy, so changes to the selection during the awaits below do not disturb
            // the loop.
            foreach (var entry in new List<AddressListEntry>(SelectionOperations.SelectedEntries))
            {
                if (_needToStopAddressFixing)
                {
                    _needToStopAddressFixing = false;
                    break;
                }
                try
                {
                    // Entries already marked Fixed skip the fixer call but are still counted in
                    // FixedCount.
                    if(!entry.Fixed)
                    {
                        string result = await AddressFixer.CorrectAddress(GetAddressFromEnrty(entry));
                        await UpdateEntryAsync(entry, result);
                        entry.Fixed = true;
                    }

                    FixedCount++;
                }
                catch (AddressFixer.UnableToFixAddressException)
                {
                    // An address that cannot be corrected is counted and the loop moves on to the
                    // next entry.
                    ErrorCount++;
                }
                catch (AddressFixer.AddressFixingApiUnreacheableException)
                {
                    // This is an unrecoverable exception (meaning we shouldn't keep trying to fix addresses after this exception)
                    break;
                }
            }

            // Runs after the loop ends, also after a break, so views refresh and IsFixing is
            // cleared.
            InvokeCollectionsChanged();
            IsFixing = false;
        }

        protected void InvokeCollectionsChanged()
        {
            CollectionsHaveChanged?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// By default the whole RawData string is sent to the fixer.
        /// </summary>
        protected virtual string GetAddressFromEnrty(AddressListEntry entry)
        {
            return entry.RawData;
        }
        /// <summary>
        /// By default the corrected text replaces RawData and the entry is saved to the address
        /// book database.
        /// </summary>
        protected virtual async Task UpdateEntryAsync(AddressListEntry entry, string result)
        {
            entry.RawData = result;
            await AddressBookDB.Instance.UpdateEntry(entry.ABEntry);
        }

        protected virtual void OnSelectedEntry(AddressListEntry obj)
        {
        }

        /// <summary>
        /// The default loads nothing and completes at once.
        /// </summary>
        public virtual Task LoadContacts(CancellationToken token)
        {
            return Task.CompletedTask;
        }

        public void StopAddressFixingProcess()
        {
            _needToStopAddressFixing = true;
        }
    }
}
