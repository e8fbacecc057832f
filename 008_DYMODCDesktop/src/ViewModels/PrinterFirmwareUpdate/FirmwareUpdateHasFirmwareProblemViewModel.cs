/*
 * View model for the screen shown when the printer's firmware has a problem. Restore calls the
 * caller's restore action and can run only while the firmware manager reports an available
 * version. Support resolves a process helper from the service locator when clicked and opens a
 * fixed support address with it. Both commands are built lazily and cached.
 */
using System;
using System.Windows.Input;
using DYMO.Application.AllPlatforms.Interfaces;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.DCDesktop.ViewModels.PrinterFirmwareUpdate
{
    [Storyboard("FirmwareUpdateHasFirmwareProblem", "FirmwareUpdateHasFirmwareProblem")]
    public class FirmwareUpdateHasFirmwareProblemViewModel : BaseViewModel, IDisposable
    {
        private readonly IFirmwarePrinterManager _firmwarePrinterManager;
        private readonly Action _restore;
        private DelegateCommand _restoreCommand;
        private DelegateCommand _supportCommand;

        public FirmwareUpdateHasFirmwareProblemViewModel(IFirmwarePrinterManager firmwarePrinterManager, Action restore)
        {
            _firmwarePrinterManager = firmwarePrinterManager;
            _restore = restore;
        }

        public ICommand Restore =>
            _restoreCommand ?? (_restoreCommand = new DelegateCommand(OnRestore, OnCanRestore));

        private bool OnCanRestore()
        {
            // Returns false when either the manager or its available version is null.
            // DelegateCommand receives this as its can-execute check, so Restore is offered only
            // when there is firmware to restore.
            return _firmwarePrinterManager?.AvailableFirmwareVersion != null;
        }

        private void OnRestore()
        {
            _restore?.Invoke();
        }

        public ICommand Support =>
            _supportCommand ?? (_supportCommand = new DelegateCommand(OnSupport));

        private void OnSupport()
        {
            IProcessHelper processHelper = ServiceLocator.Instance.CreateTypeFromInterface<IProcessHelper>();
            processHelper.StartProcess("https://vendor.example/contactus");
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }


}
