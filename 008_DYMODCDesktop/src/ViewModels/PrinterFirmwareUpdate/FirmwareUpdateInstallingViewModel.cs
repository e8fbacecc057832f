/*
 * View model for the install-progress screen. Creating it immediately starts the firmware
 * installation on a pool thread and reports progress into ProgressValue. When the work ends it
 * calls the success action for a true result, or the failure action for a false result or any
 * exception.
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
    [Storyboard("FirmwareUpdateInstalling", "FirmwareUpdateInstalling")]
    public class FirmwareUpdateInstallingViewModel : BaseViewModel, IDisposable
    {
        private readonly IProgress<double> _progress;
        private readonly IFirmwarePrinterManager _firmwarePrinterManager;
        private double _progressValue;

        private readonly Action _success;
        private readonly Action _failed;

        public FirmwareUpdateInstallingViewModel(IFirmwarePrinterManager firmwarePrinterManager, Action success, Action failed)
        {
            _success = success;
            _failed = failed;
            _firmwarePrinterManager = firmwarePrinterManager;
            _progress = new Progress<double>(d =>
            {
                ProgressValue = d;
            });

            // The fields above are assigned before this call because the progress and completion
            // handlers read them. Start returns at its first await, so the constructor finishes
            // while installation continues.
            Start();
        }

        /// <summary>
        /// async void: an exception from InstallFirmware is caught here and reported through the
        /// failure callback.
        /// </summary>
        private async void Start()
        {
            bool result;
            try
            {
                // No cancellation is passed, so once started the install runs until it succeeds or
                // fails, whatever happens to this view model.
                result = await Task.Run(() => _firmwarePrinterManager.InstallFirmware(_progress, CancellationToken.None));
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
            {
                _failed?.Invoke();
            }
        }

        public string ProgressValueText => string.Format(PrinterFirmwareUpdateLoc.ProgressValueLabel, ProgressValue.ToString("N0"));

        public double ProgressValue
        {
            get { return _progressValue; }
            set
            {
                // Changes smaller than 0.01 are ignored. A real change also notifies
                // ProgressValueText, which formats with N0, so 99.6 is shown as 100.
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
