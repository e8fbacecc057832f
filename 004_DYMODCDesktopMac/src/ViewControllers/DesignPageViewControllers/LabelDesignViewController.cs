/*
 * Hosts the label design area: a label edit control framed by horizontal and vertical rulers, a
 * print button, and two embedded child controllers for workspace configuration and the action bar.
 * State flows one way from LabelDesignRegionViewModel through bindings. Zoom, units and ruler
 * visibility go to the rulers and edit control, the current label goes to the edit control, and
 * the edit control's scroll offset feeds both rulers. The child controllers are captured in
 * PrepareForSegue and given their view models there, and later bindings replace those view models
 * when the parent's properties change. Replacing this controller's own view model after it has
 * appeared tears down and rebuilds every binding.
 */
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Commands;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.CustomControls.LabelEditControl;
using DYMO.DCDesktop.ViewModels;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers
{
    [Register("LabelDesignViewController")]
    public class LabelDesignViewController : BaseVMNoNewViewController<LabelDesignRegionViewModel>
    {
        /// <summary>
        /// Both child controller fields are set only in PrepareForSegue. InitializeBindings uses
        /// them as binding destinations, so the segues must have fired before the bindings are
        /// created.
        /// </summary>
        private ActionBarViewController _actionBarController;
        private WorkspaceConfigurationController _workspaceController;

        #region ctors

        public LabelDesignViewController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public LabelDesignViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public LabelDesignViewController() : base("LabelDesignView", NSBundle.MainBundle)
        {
            Initialize();
        }

        private void Initialize() { }

        #endregion

        /// <summary>
        /// Once the view has appeared, the existing bindings still point at the old view model, so
        /// they are cleared and rebuilt against the new one. Before that point, nothing is done
        /// here.
        /// </summary>
        protected override void OnViewModelSet()
        {
            if (IsAlreadyAppeared)
            {
                this.ClearBindings();
                InitializeBindings();
            }
        }

        protected override void InitializeBindings()
        {
            // The edit control and both rulers below share the same ZoomLevel source, so the label
            // drawing and the ruler scales follow one zoom value.
            Bindings.Add(Binding<float>.Create()
                .FromSource(ViewModel, "ZoomLevel")
                .ToDestination(_labelEditControl, "ScaleFactor")
                .OneWay()
                .Bind());

            // Of all the bindings here, only this one is built with IgnoreComparison. It applies
            // to the label object handed to the edit control.
            Bindings.Add(Binding<ILabel<ILayoutManager>>.Create()
                .FromSource(ViewModel, "CurrentLabel")
                .ToDestination(_labelEditControl, "Label")
                .OneWay()
                .IgnoreComparison()
                .Bind());

            // The source is a control rather than the view model, so OnSourceEvent names the
            // OffsetPointChanged event that triggers each push of OffsetPoint to the ruler. The
            // vertical ruler gets an identical binding next.
            Bindings.Add(Binding<DYMOPoint>.Create()
                .FromSource(_labelEditControl, "OffsetPoint")
                .OnSourceEvent(_labelEditControl, "OffsetPointChanged")
                .ToDestination(_horizontalRuler, "OffsetPoint")
                .OneWay()
                .Bind());

            Bindings.Add(Binding<DYMOPoint>.Create()
                .FromSource(_labelEditControl, "OffsetPoint")
                .OnSourceEvent(_labelEditControl, "OffsetPointChanged")
                .ToDestination(_verticalRuler, "OffsetPoint")
                .OneWay()
                .Bind());

            Bindings.Add(Binding<DYMO.CrossPlatform.Common.Enums.EMeasurementType>.Create()
                .FromSource(ViewModel, "CurrentUnits")
                .ToDestination(_horizontalRuler, "Units")
                .OneWay()
                .Bind());

            Bindings.Add(Binding<DYMO.CrossPlatform.Common.Enums.EMeasurementType>.Create()
                .FromSource(ViewModel, "CurrentUnits")
                .ToDestination(_verticalRuler, "Units")
                .OneWay()
                .Bind());

            Bindings.Add(Binding<bool>.Create()
                .FromSource(ViewModel, "ShowRulers")
                .ToDestination(_horizontalRuler, "IsVisible")
                .OneWay()
                .Bind());

            Bindings.Add(Binding<bool>.Create()
                .FromSource(ViewModel, "ShowRulers")
                .ToDestination(_verticalRuler, "IsVisible")
                .OneWay()
                .Bind());

            Bindings.Add(Binding<float>.Create()
                .FromSource(ViewModel, "ZoomLevel")
                .ToDestination(_horizontalRuler, "ScaleFactor")
                .OneWay()
                .Bind());

            Bindings.Add(Binding<float>.Create()
                .FromSource(ViewModel, "ZoomLevel")
                .ToDestination(_verticalRuler, "ScaleFactor")
                .OneWay()
                .Bind());

            // The print button shows the view model's label-count text, and its two inner buttons
            // are bound separately below.
            Bindings.Add(Binding<string>.Create()
                .FromSource(ViewModel, "NumLabelText")
                .ToDestination(_printButton, "NumLabelText")
                .OneWay()
                .Bind());

            // Direct print runs the application-wide PrintCommand instead of a command on this
            // view model. The settings button runs the view model's PrintSettingsCommand.
            Bindings.Add(CommandBinding.Create()
                .WhenButtonPressed(_printButton.DirectPrintButton)
                .Execute(ApplicationCommands.Instance.PrintCommand)
                .Bind());

            Bindings.Add(CommandBinding.Create()
                .WhenButtonPressed(_printButton.PrintSettingsButton)
                .Execute(ViewModel.PrintSettingsCommand)
                .Bind());

            // These two bindings keep the embedded controllers in step when WorkspaceVM or
            // ActionBarViewModel changes after the first assignment made in PrepareForSegue.
            Bindings.Add(Binding<WorkspaceConfigurationViewModel>.Create()
                .FromSource(ViewModel, "WorkspaceVM")
                .ToDestination(_workspaceController, "ViewModel")
                .OneWay()
                .Bind());
            
            Bindings.Add(Binding<ActionBarViewModel>.Create()
                .FromSource(ViewModel, "ActionBarViewModel")
                .ToDestination(_actionBarController, "ViewModel")
                .OneWay()
                .Bind());
        }

        /// <summary>
        /// Orientation is fixed in code, so the two Ruler outlets differ only by these assignments.
        /// The edit control is then given the scroll content view, its width constraint and the
        /// enclosing scroll view.
        /// </summary>
        protected override void SetControlProperties()
        {
            base.SetControlProperties();
            
            _horizontalRuler.Orientation = EOrientation.Horizontal;
            _verticalRuler.Orientation = EOrientation.Vertical;

            _labelEditControl.ScrollContentView = _scrollbarViewLEC;
            _labelEditControl.ScrollViewWidthConstraint = _scrollbarLECWidthConstraint;
            _labelEditControl.ScrollMainView = _scrollbarMainView;
        }

        public override void ViewDidAppear()
        {
            // First responder need to be set for key commands
            if (_labelEditControl.Window != null)
            {
                // MakeFirstResponder needs a window, so when the control is not yet in one this
                // step is skipped.
                _labelEditControl.Window.MakeFirstResponder(_labelEditControl);
            }
        }

        /// <summary>
        /// The segue identifier decides which child controller is captured. The child gets its view
        /// model straight away instead of waiting for the bindings. Any other identifier is
        /// ignored.
        /// </summary>
        public override void PrepareForSegue(NSStoryboardSegue segue, NSObject sender)
        {
            if (segue.Identifier == "WorkspaceConfigurationSegue")
            {
                _workspaceController = segue.DestinationController as WorkspaceConfigurationController;
                _workspaceController.ViewModel = ViewModel.WorkspaceVM;
            }
            if (segue.Identifier == "ActionBarSegue")
            {
                _actionBarController = segue.DestinationController as ActionBarViewController;
                _actionBarController.ViewModel = ViewModel.ActionBarViewModel;
            }
        }

        #region outlets

        [Outlet]
        private NSBox _cornerBox { get; set; }

        [Outlet]
        private Ruler _horizontalRuler { get; set; }

        [Outlet]
        private LabelEditControl _labelEditControl { get; set; }

        [Outlet]
        private PrintButton _printButton { get; set; }

        [Outlet]
        private NSLayoutConstraint _scrollbarLECWidthConstraint { get; set; }

        [Outlet]
        private NSScrollView _scrollbarMainView { get; set; }

        [Outlet]
        private ScrollContentView _scrollbarViewLEC { get; set; }

        [Outlet]
        private Ruler _verticalRuler { get; set; }

        /// <summary>
        /// Disposes each outlet that is still set and nulls the reference.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_cornerBox != null)
            {
                _cornerBox.Dispose();
                _cornerBox = null;
            }

            if (_horizontalRuler != null)
            {
                _horizontalRuler.Dispose();
                _horizontalRuler = null;
            }

            if (_labelEditControl != null)
            {
                _labelEditControl.Dispose();
                _labelEditControl = null;
            }

            if (_printButton != null)
            {
                _printButton.Dispose();
                _printButton = null;
            }

            if (_verticalRuler != null)
            {
                _verticalRuler.Dispose();
                _verticalRuler = null;
            }

            if (_scrollbarViewLEC != null)
            {
                _scrollbarViewLEC.Dispose();
                _scrollbarViewLEC = null;
            }

            if (_scrollbarLECWidthConstraint != null)
            {
                _scrollbarLECWidthConstraint.Dispose();
                _scrollbarLECWidthConstraint = null;
            }

            if (_scrollbarMainView != null)
            {
                _scrollbarMainView.Dispose();
                _scrollbarMainView = null;
            }
        }

        #endregion
    }
}
