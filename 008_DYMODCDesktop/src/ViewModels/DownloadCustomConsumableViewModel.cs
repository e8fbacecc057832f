/*
 * Downloads the given custom consumable files in parallel and applies the decompressed results,
 * then closes the window. Each file gets its own progress reporter from a shared manager, so
 * DownloadProgress reflects the combined work and ends at 100. Each file is downloaded to a temp
 * path, given the extension of its source name, and decompressed. The whole run takes at least two
 * seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.Helpers.ProgressHelper;
using DYMO.CrossPlatform.Services.ServiceImplementations.Consumables;
using System.Threading.Tasks;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Resources;

namespace DYMO.DCDesktop.ViewModels
{
    [Storyboard("DownloadCustomConsumable", "DownloadCustomConsumable")]
    public class DownloadCustomConsumableViewModel : BaseViewModelWithServices
    {
	    #region Properties

	    private string _skusHeader;
	    public string SkusHeader
	    {
		    get => _skusHeader;
		    // SetField stores the value and raises the change notification used by the view.
		    set => SetField(ref _skusHeader, value);
	    }

	    private int _downloadProgress;
	    public int DownloadProgress
	    {
		    get => _downloadProgress;
		    set => SetField(ref _downloadProgress, value);
	    }

	    private readonly IList<string> _customConsumableFileNames;

	    #endregion

        #region Public Methods
        
        public DownloadCustomConsumableViewModel(string skusHeader, IList<string> customConsumableFileNames)
        {
	        SkusHeader = skusHeader;
            _customConsumableFileNames = customConsumableFileNames;
        }
        
        public async Task DownloadCustomConsumableItems()
        {
	        // downloading and writing file to disk should take 2 seconds at least, because of the animation
	        var downloadTask = Download();
	        // If any download fails, WhenAll rethrows, so the apply and close steps below are
	        // skipped and the exception reaches the caller.
	        await Task.WhenAll(downloadTask, Task.Delay(TimeSpan.FromSeconds(2)));
	        // Reading Result cannot block here because WhenAll has already completed the task.
	        CustomConsumableService.ApplyCustomConsumables(downloadTask.Result, "");
	        UserInteractionService.CloseActiveWindow(false);
        }

        #endregion

        #region Private Methods

        private async Task<List<string>> Download()
        {
	        // The Progress instance updates DownloadProgress through the synchronization context
	        // captured at construction.
	        var progress = new Progress<int>(p => this.DownloadProgress = p);
	        // Given the file count, the manager hands each index its own reporter that feeds the
	        // single combined progress value.
	        var progressManager = new ParallelProgressManager(progress, _customConsumableFileNames.Count);
	        var downloadTasks = _customConsumableFileNames.Select(
		        (customConsumableFileName, i) => 
			        DownloadAndRenameAsync(customConsumableFileName, progressManager.GetProgressPart(i)));
	        // The resulting paths keep the order of the file names, whatever order the downloads
	        // finish in.
	        var paths = await Task.WhenAll(downloadTasks);
	        ((IProgress<int>)progress).Report(100);
	        return paths.ToList();
        }

        private async Task<string> DownloadAndRenameAsync(string fileName, IProgress<int> progress)
        {
	        // The downloaded file is stored under a fresh temp path.
	        var filePath = FileService.GetTempPath();
	        await CustomConsumableService.DownloadCustomConsumableFile(fileName, filePath, progress);
	        // Decompress receives the temp path carrying the source name's extension; for
	        // "labels.zip" that is the temp path ending in ".zip".
	        return CustomConsumableService.Decompress(FileService.ChangeExtension(filePath, FileService.GetExtension(fileName)));
        }

        #endregion
    }
}
