/*
 * Downloads a set of update items concurrently and closes the window afterwards. The three-second
 * delay task gives the run a minimum duration, and every item reports into the single
 * DownloadProgress value.
 */
using System.Collections.Generic;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Misc.Updates;
using DYMO.DCDesktop.Resources.Localization;
using System.Threading.Tasks;
using DYMO.CrossPlatform.Common.Helpers.ProgressHelper;
using DYMO.CrossPlatform.Library.TypeConfiguration;
using static System.Threading.Thread;

namespace DYMO.DCDesktop.ViewModels
{
    [Storyboard("DownloadUpdate", "DownloadUpdate")]
    public class DownloadUpdateViewModel : BaseViewModelWithServices
    {
        private IEnumerable<DcdUpdateItem> _updateItems;
        public IEnumerable<DcdUpdateItem> UpdateItems
        {
            get { return _updateItems; }
            // This setter raises no change notification, unlike DownloadProgress.
            set { _updateItems = value; }
        }

        private int _downloadProgress;
        public int DownloadProgress
        {
            get { return _downloadProgress; }
            set 
            {
                _downloadProgress = value;
                OnPropertyChanged("DownloadProgress");
            } 
        }

        public DownloadUpdateViewModel(IEnumerable<DcdUpdateItem> updates)
        {
            this.UpdateItems = updates;
        }

        public async Task DownloadUpdates()
        {
	        // downloading and writing file to disk should take 3 seconds at least, because of the animation
            var taskList = new List<Task> { Task.Delay(3000) };
            foreach (var item in UpdateItems)
            {
	            // Every item writes to the same property, so the displayed value is whichever
	            // report arrived last.
	            taskList.Add(item.Download(progress => this.DownloadProgress = progress));
            }

            // A failed item makes WhenAll throw, so the window stays open and the exception
            // reaches the caller.
            await Task.WhenAll(taskList);
            UserInteractionService.CloseActiveWindow(false);
        }
    }
}
