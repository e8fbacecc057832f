/*
 * Presents a single available update: Install downloads it in a separate dialog and applies it
 * once the download succeeds, while Remind me later just closes the window.
 */
using System;
using System.Windows.Input;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.DCDesktop.Misc.Updates;

namespace DYMO.DCDesktop.ViewModels
{
    [Storyboard("UpdateDetails", "UpdateDetails")]
    public class UpdateDetailsViewModel : BaseViewModelWithServices
    {
        #region Public Properties
        private DcdUpdateItem _dcdUpdateItem;
        public DcdUpdateItem DcdUpdateItem
        {
            get => _dcdUpdateItem;
            set
            {
                _dcdUpdateItem = value;
                OnPropertyChanged(nameof(DcdUpdateItem));
            }
        }
        #endregion
        #region Commands
        private DelegateCommand _installCommand;
        public ICommand InstallCommand => _installCommand ?? (_installCommand = new DelegateCommand(OnInstall));
        private void OnInstall()
        {
            // The details window is closed before the download dialog is shown.
            UserInteractionService.CloseActiveWindow(true);
            var vm = new DownloadUpdateViewModel(new DcdUpdateItem[] { DcdUpdateItem });
            // The continuation is attached before the dialog opens, and ExecuteSynchronously runs
            // it on the thread that finishes the download; a faulted or cancelled download skips
            // Apply.
            vm.DownloadUpdates().ContinueWith((p) =>
            {
                // Only when the OS version string lacks "Windows" does this code close the
                // download window itself.
                if(!Environment.OSVersion.VersionString.Contains("Windows"))
                {
                    UserInteractionService.CloseWindowWithDataContext(vm);
                }
                if (p.Status == System.Threading.Tasks.TaskStatus.RanToCompletion)
                {
                    DcdUpdateItem.Apply();
                }
            }, System.Threading.Tasks.TaskContinuationOptions.ExecuteSynchronously);
            UserInteractionService.ShowDialogWindow(vm, true, true);
        }

        private DelegateCommand _remindMeLaterCommand;
        public ICommand RemindMeLaterCommand => _remindMeLaterCommand ?? (_remindMeLaterCommand = new DelegateCommand(OnRemindMeLater));
        private void OnRemindMeLater()
        {
            UserInteractionService.CloseActiveWindow();
        }
        #endregion

        #region CTORs
        public UpdateDetailsViewModel(DcdUpdateItem dcdUpdate)
        {
            DcdUpdateItem = dcdUpdate;
        }
        #endregion
    }
}
