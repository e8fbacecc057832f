/*
 * View model for the download-progress screen. Constructing it starts the firmware download at
 * once on a pool thread and feeds each progress report into ProgressValue. When the work ends it
 * calls exactly one of the two actions: success for a true result, and failure for a false result
 * or any thrown exception. The actions supplied by the caller decide what happens next.
 */
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI.Public.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace DYMO.DCDesktop.ViewModels.PrinterFirmwareUpdate
{
    [Storyboard("FirmwareUpdateDownloading", "FirmwareUpdateDownloading")]
    public class FirmwareUpdateDownloadingViewModel : BaseViewModel, IDisposable
    {
        private readonly IProgress<double> _progress;
        private readonly IFirmwarePrinterManager _firmwarePrinterManager;
        private double _progressValue;

        private readonly Action _success;
        private readonly Action _failed;

        public FirmwareUpdateDownloadingViewModel(IFirmwarePrinterManager firmwarePrinterManager, Action success, Action failed)
        {
            _success = success;
            _failed = failed;
            _firmwarePrinterManager = firmwarePrinterManager;
            // Progress<T> posts each report to the synchronization context captured here, so
            // creating the view model on the UI thread makes the setter raise change events there
            // even though the download runs on a pool thread.
            _progress = new Progress<double>(d =>
            {
                ProgressValue = d;
            });

            Start();
        }

        /// <summary>
        /// async void: an exception thrown by DownloadFirmware is caught here and reported through
        /// the failure callback.
        /// </summary>
        private async void Start()
        {
            bool result;
            try
            {
                result = await Task.Run(() => _firmwarePrinterManager.DownloadFirmware(_progress, CancellationToken.None));
            }
            catch (Exception)
            {
                _failed?.Invoke();
                return;
            }
            if (result)
            {
                _success?.Invoke();
            }
            else
                _failed?.Invoke();
        }

        public string ProgressValueText => string.Format(PrinterFirmwareUpdateLoc.ProgressValueLabel, ProgressValue.ToString("N0"));

        public double ProgressValue
        {
            get { return _progressValue; }
            set
            {
                // Changes under 0.01 are dropped to spare the bindings. For example, 42.004 after
                // 42.0 is ignored, while 42.02 is stored and also refreshes ProgressValueText,
                // which uses N0 and so shows 42.
                if (Math.Abs(value - _progressValue) < 0.01)
                    return;

                _progressValue = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(ProgressValueText));
            }
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
