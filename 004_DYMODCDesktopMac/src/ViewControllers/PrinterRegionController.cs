/*
 * Connects the printer-selection button in the printer region to the controller's view model.
 * InitializeBindings gives the button the view model and a factory that builds a new
 * CantFindPrinterMenuItem on each call. SetControlProperties subscribes to the button's open/close
 * changes and sets DisableLabelsDetectedview on it. Each open/close change is then forwarded to
 * the view model's ButtonOpenCloseCommand.
 */
using AppKit;
using Foundation;
using ObjCRuntime;

using DYMO.Application.Mac.ViewControllers;
using DYMO.DCDesktop.ViewModels;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Printers;
using DYMO.DCDesktop.Mac.Views;

namespace DYMO.DCDesktop.Mac.ViewControllers
{
    public partial class PrinterRegionController : BaseVMNoNewViewController<PrinterRegionViewModel>
    {
        #region Constructors

        public PrinterRegionController (NativeHandle handle) : base (handle)
        {
            Initialize();
        }

        [Export ("initWithCoder:")]
        public PrinterRegionController (NSCoder coder) : base (coder)
        {
            Initialize();
        }

        /// <summary>
        /// Loads the controller's view from the nib named "PrinterRegion" in the main bundle.
        /// </summary>
        public PrinterRegionController () : base("PrinterRegion", NSBundle.MainBundle)
        {
            Initialize();
        }

        private void Initialize()
        {

        }

        #endregion

        protected override void InitializeBindings()
        {
            _printerSelectionButton.ViewModel = this.ViewModel;
            // The lambda returns a fresh item each time it runs, so no menu item instance is
            // shared between calls.
            _printerSelectionButton.ExtraMenuItem = () =>
            {
                return new CantFindPrinterMenuItem();
            };
        }

        protected override void SetControlProperties()
        {
            _printerSelectionButton.IsOpenChanged += _printerSelectionButton_IsOpenChanged;

            _printerSelectionButton.DisableLabelsDetectedview = true;
        }

        private void _printerSelectionButton_IsOpenChanged(object sender, bool isOpen)
        {
            // The new open state is the command parameter, so ViewModel must already be assigned
            // when the button raises this event.
            ViewModel.ButtonOpenCloseCommand.Execute(isOpen);
        }
    }
}
