/*
 * Shows the label-object errors reported by the label error service and lets the user jump to one.
 * Errors are seeded from the service's last error set and replaced on every
 * LabelErrorsChangedEvent. Row numbers are stored one higher than received, for display. Choosing
 * an error can move the data service's current row back to the zero-based row and publishes a
 * selection event for the object. Choosing an error also closes the chooser popup, which the open
 * command shows only when there are errors.
 */
#region using

using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.ServiceImplementations;
using DYMO.LabelAPI.Public.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DYMO.CrossPlatform.Common.MVVM;

#endregion

using System;
namespace DYMO.DCDesktop.ViewModels
{
    public class LabelErrorViewModel : BaseViewModelWithServices
    {
        private bool _isLabelChooserOpen;
        public int ErrorCount
        {
            // Reports 0 if the list has been set to null.
            get { return LabelErrors?.Count ?? 0; }
        }

        private List<LabelObjectError> _labelErrors =
            new List<LabelObjectError>();
        public bool IsLabelChooserOpen
        {
            get => _isLabelChooserOpen;
            set
            {
                _isLabelChooserOpen = value;
                OnPropertyChanged(nameof(IsLabelChooserOpen));
            }
        }
        public List<LabelObjectError> LabelErrors
        {
            get
            {
                return _labelErrors;
            }
            set
            {
                _labelErrors = value;
                OnPropertyChanged(nameof(LabelErrors));
                // ErrorCount is derived from LabelErrors, so its change is raised here too.
                OnPropertyChanged("ErrorCount"); // not annotation safe
            }
        }

        private LabelObjectError _selectedLabelObjectError;

        public LabelObjectError SelectedLabelObjectError
        {
            get { return _selectedLabelObjectError; }
            set
            {
                _selectedLabelObjectError = value;

                // Clearing the selection skips navigation and publishing but still closes the
                // chooser below.
                if (_selectedLabelObjectError != null)
                {
                    // Row navigation happens only when the error belongs to the object mapped to
                    // the current data table. The displayed row is turned back into a zero-based
                    // index, so displayed row 3 sets CurrentRow 2.
                    if (_selectedLabelObjectError.LabelObjectName ==
                        DataMappingHelper.GetMappedLabelObjectName(DataService.CurrentDataTable))
                    {
                        DataService.CurrentRow = _selectedLabelObjectError.ErrorRowNumber - 1;
                    }
                    // A set holding just this object's name is published so listeners select that
                    // single object.
                    EventService.GetEvent<SelectLabelObjectsEvent>()
                        .Publish(new HashSet<string> { _selectedLabelObjectError.LabelObjectName });
                }

                IsLabelChooserOpen = false;
                OnPropertyChanged("SelectedLabelObjectError"); // not annotation safe
            }
        }

        private IDataMappingHelper _dataMappingHelper;

        public IDataMappingHelper DataMappingHelper
        {
            // Resolved through the service locator on first use, then cached.
            get { return _dataMappingHelper ?? (_dataMappingHelper = ServiceLocator.Instance.CreateTypeFromInterface<IDataMappingHelper>()); }
        }


        public LabelErrorViewModel() 
        {
            // New error sets arrive by event, and the error set recorded before this view model
            // existed is loaded right after, so the list is not empty at start.
            EventService
                .GetEvent<LabelErrorsChangedEvent>()
                .Subscribe(SetLabelErrors);

            ILabelErrorService labelErrorService = ServiceLocator.Instance.CreateServiceFromInterface<ILabelErrorService>().Value;
            SetLabelErrors(labelErrorService.LastErrorSet);
        }

        private void SetLabelErrors(IEnumerable<LabelObjectError> inputErrors)
        {
            // Each error is copied with its row shifted up by one, so row 0 shows as 1; the input
            // objects are left unchanged.
            LabelErrors = inputErrors.Select(err => new LabelObjectError(err.LabelObjectName, err.ErrorRowNumber + 1))
                .ToList();
        }

        public void PublishLabelObjectSelectDialogChangedEvent()
        {
            if (SelectedLabelObjectError != null)
            {
                // Nothing is published when no error is selected.
                EventService.GetEvent<LabelObjectErrorSelectedEvent>().Publish(SelectedLabelObjectError.LabelObjectName);
            }
        }
        private DelegateCommand _openLabelChooserCommand;
        public ICommand OpenLabelChooserCommand
        {
            get
            {
                return _openLabelChooserCommand ?? 
                       (_openLabelChooserCommand = new DelegateCommand(OnOpenLabelChooser));
            }
        }

        private void OnOpenLabelChooser()
        {
            // With no errors the chooser stays closed.
            if (LabelErrors.Count > 0)
            {
                IsLabelChooserOpen = true;
            }
        }

        private DelegateCommand _itemClickedCommand;
        public ICommand ItemClickedCommand
        {
            get
            {
                return _itemClickedCommand ?? 
                    (_itemClickedCommand = new DelegateCommand(OnItemClicked)); 
            }
        }

        private void OnItemClicked()
        {
            IsLabelChooserOpen = false; 
            // The field is cleared directly to bypass the setter, which would navigate and
            // publish. The change is then raised by hand so the view drops its selection.
            _selectedLabelObjectError = null;
            OnPropertyChanged(nameof(SelectedLabelObjectError));
        }
    }
}
