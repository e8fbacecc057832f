/*
 * Backs a dialog that lists the available updates and offers to install them all, remind later,
 * close, or show details for one update. The update list and its count are exposed for binding,
 * and DoNotShow keeps the inverse of the CheckForUpdates preference in sync in both directions.
 * Update-all closes this dialog, opens a download dialog, and applies every listed update only if
 * the download task completes successfully. The other commands close this dialog with false, and
 * learn-more then opens a details dialog for the chosen item.
 */
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.DCDesktop.Misc.Updates;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;
using DYMO.LabelAPI;
using DYMO.DCDesktop.ViewModels.Dialogs;

namespace DYMO.DCDesktop.ViewModels
{
    [Storyboard("AvailableUpdates", "AvailableUpdates")]
    public class AvailableUpdatesViewModel : BaseViewModelWithServices
    {
        private IEnumerable<DcdUpdateItem> _availableUpdates;
        private bool _doNotShow;
        private bool _canShowDoNotShow;

        public AvailableUpdatesViewModel(IEnumerable<DcdUpdateItem> updates, bool canShowDoNotShow)
        {
            AvailableUpdates = updates;
            CanShowDoNotShow = canShowDoNotShow;
            // Starts as the inverse of the preference. The setter writes back only when the
            // preference equals the new value, so this first assignment never rewrites the
            // preference.
            DoNotShow = !DesktopPreferenceService.CheckForUpdates;
        }

        public IEnumerable<DcdUpdateItem> AvailableUpdates
        {
            get
            {
                return _availableUpdates;
            }

            set
            {
                _availableUpdates = value;
                OnPropertyChanged("AvailableUpdates");
                // UpdateCount is computed from the collection, so a new collection must raise its
                // change too.
                OnPropertyChanged("UpdateCount");
            }
        }

        public int UpdateCount
        {
            // Enumerates the collection on every read, and throws if the collection is null.
            get { return _availableUpdates.Count(); }
        }

        public bool DoNotShow
        {
            get { return _doNotShow; }
            set
            {
                if (SetField(ref _doNotShow, value, "DoNotShow"))
                {
                    // Keeps CheckForUpdates equal to !DoNotShow. For example, DoNotShow set to
                    // true with CheckForUpdates still true writes false; if the preference already
                    // matches, nothing is written.
                    if (DesktopPreferenceService.CheckForUpdates == _doNotShow)
                    {
                        DesktopPreferenceService.CheckForUpdates = !_doNotShow;
                    }
                }
            }
        }

        public bool CanShowDoNotShow
        {
            get { return _canShowDoNotShow; }
            set
            {
                SetField(ref _canShowDoNotShow, value, "CanShowDoNotShow");
            }
        }

        private DelegateCommand _updateAllCommand;
        public ICommand UpdateAllCommand
        {
            // Created on first read and cached, so bindings always get the same command instance.
            get { return _updateAllCommand = _updateAllCommand ?? new DelegateCommand(OnUpdateAll); }
        }

        private void OnUpdateAll()
        {
            // This dialog is closed with true before the download dialog is created and shown.
            UserInteractionService.CloseActiveWindow(true);

            var downloadUpdateViewModel = new DownloadUpdateViewModel(AvailableUpdates);
            // Each update is applied only once the download task runs to completion.
            downloadUpdateViewModel.DownloadUpdates().ContinueWith(
                p =>
                {
                    // Reads AvailableUpdates when the continuation runs. ExecuteSynchronously runs
                    // it on the thread that completes the download, and a faulted or cancelled
                    // download applies nothing.
                    foreach (var item in AvailableUpdates)
                    {
                        item.Apply();
                    }
                }, TaskContinuationOptions.ExecuteSynchronously | TaskContinuationOptions.OnlyOnRanToCompletion);

            // The continuation is registered before the dialog is shown, so a download that
            // finishes while the dialog is open still triggers the apply step.
            UserInteractionService.ShowDialogWindow(downloadUpdateViewModel);
        }

        private DelegateCommand _remindMeLaterCommand;
        public ICommand RemindMeLaterCommand
        {
            get { return _remindMeLaterCommand = _remindMeLaterCommand ?? new DelegateCommand(OnRemindMeLater); }
        }

        private void OnRemindMeLater()
        {
            // Closes with false, the same as CloseCommand; no preference is touched.
            UserInteractionService.CloseActiveWindow(false);
        }

        private DelegateCommand _closeCommand;
        public ICommand CloseCommand
        {
            get { return _closeCommand = _closeCommand ?? new DelegateCommand(OnCloseCommand); }
        }

        private void OnCloseCommand()
        {
            UserInteractionService.CloseActiveWindow(false);
        }

        private DelegateCommand<DcdUpdateItem> _learnMoreCommand;
        public ICommand LearnMoreCommand
        {
            get
            {
                return _learnMoreCommand = _learnMoreCommand ?? new DelegateCommand<DcdUpdateItem>(OnLearnMore);
            }
        }

        private void OnLearnMore(DcdUpdateItem dcdUpdate)
        {
            // The list dialog closes first, and then the details dialog opens for the one clicked
            // update.
            UserInteractionService.CloseActiveWindow(false);

            var detailsVM = new UpdateDetailsViewModel(dcdUpdate);
            UserInteractionService.ShowDialogWindow(detailsVM);
        }
    }
}
