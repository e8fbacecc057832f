/*
 * Holds a printer selection button and an embedded paper details controller, both fed from
 * sub-view-models of a WorkspaceConfigurationViewModel. The paper controller is captured in
 * PrepareForSegue and given PaperRegionVM directly. Bindings then keep the button's and the paper
 * controller's view models in step. Setting a new view model after the view has loaded reruns
 * InitializeBindings, which clears the old bindings first.
 */
using AppKit;
using Foundation;
using ObjCRuntime;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.CustomControls.MenuItems;
using DYMO.DCDesktop.Mac.Helpers;
using DYMO.DCDesktop.Mac.ViewControllers.Papers;
using DYMO.DCDesktop.Mac.Views;
using DYMO.DCDesktop.ViewModels;

namespace DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers
{
    [Register("WorkspaceConfigurationController")]
    public class WorkspaceConfigurationController : BaseVMNoNewViewController<WorkspaceConfigurationViewModel>
    {
        #region declarations

        /// <summary>
        /// Set only by PrepareForSegue and used as a binding destination, so the paper details
        /// segue must fire before the bindings are created.
        /// </summary>
        private PaperDetailsViewController _paperVC;

        #endregion

        #region ctors

        public WorkspaceConfigurationController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public WorkspaceConfigurationController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public WorkspaceConfigurationController() : base("WorkspaceConfiguration", NSBundle.MainBundle)
        {
            Initialize();
        }

        private void Initialize() { }

        #endregion

        /// <summary>
        /// Before the view has loaded, nothing is bound here.
        /// </summary>
        protected override void OnViewModelSet()
        {
            if (ViewLoaded)
            {
                InitializeBindings();
            }
        }

        public override void PrepareForSegue(NSStoryboardSegue segue, NSObject sender)
        {
            if (segue.Identifier == "paperDetailsSegue")
            {
                _paperVC = segue.DestinationController as PaperDetailsViewController;
                _paperVC.ViewModel = ViewModel.PaperRegionVM;
            }
        }

        protected override void SetControlProperties()
        {
            // The button's open and close changes are forwarded to the view model, and its extra
            // menu item is built by a factory lambda.
            _printerSelectionButton.PopUpLocation = EPopUpLocation.Top;
            _printerSelectionButton.DisableLabelsDetectedview = false;
            _printerSelectionButton.IsOpenChanged += _printerSelectionButton_IsOpenChanged;
            // The lambda reads ViewModel.PrinterRegionVM each time it is invoked, so every item it
            // creates gets the printer status command of the view model current at that moment.
            _printerSelectionButton.ExtraMenuItem = () => 
                new PrinterStatusMenuItem()
                {
                    PrinterStatusCommand = ViewModel.PrinterRegionVM.PrinterStatusCommand
                };
        }

        protected override void InitializeBindings()
        {
            this.ClearBindings(); // this is because on refresh we need to run initializebindings again (enable/disble command)
            Bindings.Add(Binding<PrinterRegionViewModel>.Create()
                .FromSource(ViewModel, "PrinterRegionVM")
                .ToDestination(_printerSelectionButton, "ViewModel")
                .OneWay()
                .Bind());

            // _paperVC is the destination here, so it must already be set by PrepareForSegue when
            // this runs.
            Bindings.Add(Binding<PaperRegionViewModel>.Create()
                .FromSource(ViewModel, "PaperRegionVM")
                .ToDestination(_paperVC, "ViewModel")
                .OneWay()
                .Bind());
        }

        /// <summary>
        /// isOpen is passed unchanged as the command parameter.
        /// </summary>
        private void _printerSelectionButton_IsOpenChanged(object sender, bool isOpen)
        {
            ViewModel.PrinterRegionVM.ButtonOpenCloseCommand.Execute(isOpen);
        }

        #region outlets

        [Outlet]
        private PrinterSelectionButton _printerSelectionButton { get; set; }

        /// <summary>
        /// Disposes and nulls the outlet if it is still set.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_printerSelectionButton != null)
            {
                _printerSelectionButton.Dispose();
                _printerSelectionButton = null;
            }
        }

        #endregion
    }
}
