/*
 * Shows a count of label errors beside a coloured circle and, on a single click, opens a popover
 * listing those errors. The popover, its controller from the "PopOver" storyboard and the error
 * list control inside it are built once during construction and then reused. ErrorCount is bound
 * to the text label on the main thread. A LabelErrorsForMacChangedEvent subscription, made when
 * the view appears, recolours the circle and regenerates the list. Picking an error in the list
 * writes it back to the view model and has the view model publish its selection event.
 */
using System;
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.CrossPlatform.Services.Events;
using DYMO.DCDesktop.Mac.Converters;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.ViewControllers.Dialogs;
using DYMO.DCDesktop.Resources.Localization;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers
{
    [Register("LabelErrorsViewController")]
    public class LabelErrorsViewController : BaseVMViewController<DCDesktop.ViewModels.LabelErrorViewModel>
    {
        #region declarations

        private DYMOPopOver dymoPO;
        private PopOverController popoverVC;
        private LabelObjectErrorCollectionControl labelObjectErrorCollectionControl;

        /// <summary>
        /// Composite format with {0} left for the error count, followed by a space and the
        /// localized errors word. It is passed to the converter in InitializeBindings.
        /// </summary>
        private string errorsFormat = $"{{0}} {DYMO.DCDesktop.Resources.Localization.ZoomBarLoc.Errors}";
        /// <summary>
        /// This size is passed to the popover, while the list control inside it is created with its
        /// own 320 by 210 frame.
        /// </summary>
        private int popoverWidth = 260;
        private int popoverHeight = 135;

        #endregion

        #region ctors

        public LabelErrorsViewController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public LabelErrorsViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public LabelErrorsViewController() : base("LabelErrorsView", NSBundle.MainBundle)
        {
            Initialize();
        }

        private void Initialize()
        {
            LocalInitialize();
        }

        #endregion

        #region private methods

        /// <summary>
        /// Every constructor runs this, so the popover exists before any click or event handler can
        /// use it.
        /// </summary>
        private void LocalInitialize()
        {
            //Create popOver and get PopOverController from storyboard
            NSStoryboard storyboard = NSStoryboard.FromName("PopOver", null);
            popoverVC = (PopOverController) storyboard.InstantiateControllerWithIdentifier("PopOver");
            dymoPO = new DYMOPopOver(popoverWidth, popoverHeight, false, true);
            dymoPO.SetViewController(popoverVC);
            SetPopOverControls();
        }

        /// <summary>
        /// Gives the list control a back reference to the popover and hooks its selection event
        /// before adding it as a subview.
        /// </summary>
        private void SetPopOverControls()
        {
            //Add LabelControl to PopOver
            labelObjectErrorCollectionControl =
                new LabelObjectErrorCollectionControl(new CGRect(10, 5, 320, 210));
            labelObjectErrorCollectionControl.DYMOPopOver = dymoPO;
            labelObjectErrorCollectionControl.Layer.CornerRadius = 5;
            labelObjectErrorCollectionControl.Layer.BackgroundColor = UIColors.UIMain.CGColor;
            labelObjectErrorCollectionControl.LabelObjectErrorSelectedChanged += LabelObjectErrorSelectedChanged;
            dymoPO.AddSubView(labelObjectErrorCollectionControl);
        }

        #endregion

        protected override void SetControlProperties()
        {
            // When we set background color XCode does not see _circleColorBox and says that we dont have xib, 
            // therefore we make workaround
            _circleColorBox.WantsLayer = true;

            // The border is red when there is at least one error and system green at zero.
            // OnLabelErrorChanged applies the same rule on later updates.
            _circleColorBox.BorderColor = ViewModel.ErrorCount > 0 ? NSColor.Red : NSColor.SystemGreen;
        }

        protected override void InitializeBindings()
        {
            // OnMainThread makes the update of the text field happen on the main thread.
            Bindings.Add(Binding<string>.Create()
                .FromSource(ViewModel, "ErrorCount")
                .ToDestination(_errorsLabel, "StringValue")
                .WithConverter(new IntToStringFormatConverter(errorsFormat))
                .OneWay()
                .OnMainThread()
                .Bind());
        }

        #region MouseEvents

        public override void MouseDown(NSEvent theEvent)
        {
            base.MouseDown(theEvent);
            // Only single clicks act, and only while there are errors. A click toggles the
            // popover: it closes it if showing, otherwise it rebuilds the list from LabelErrors so
            // it is current and then shows it.
            if (theEvent.ClickCount == 1)
            {
                if (ViewModel.ErrorCount > 0)
                {
                    if (dymoPO.Showing)
                    {
                        dymoPO.CloseWindow();
                    }
                    else
                    {
                        labelObjectErrorCollectionControl.GenerateErrorsCollectionView(ViewModel.LabelErrors);
                        // The offsets come from the view bounds. For a view 30 high and 100 wide
                        // they are 30 - 20 = 10 and 100 / 2 + 40 = 90.
                        dymoPO.ShowWindow(View, EPopOverPlacement.AboveCentered,
                            (float) View.Bounds.Height - 20,
                            (float) (View.Bounds.Width / 2 + 40));
                    }
                }
            }
        }

        #endregion

        public override void ViewWillAppear()
        {
            base.ViewWillAppear();
            EventService.GetEvent<LabelErrorsForMacChangedEvent>().Subscribe(OnLabelErrorChanged);
        }

        /// <summary>
        /// The control's selected error is copied into the view model before publishing, so the
        /// published event sees the new selection.
        /// </summary>
        private void LabelObjectErrorSelectedChanged(object sender, System.EventArgs e)
        {
            ViewModel.SelectedLabelObjectError = labelObjectErrorCollectionControl.LabelObjectErrorSelected;
            ViewModel.PublishLabelObjectSelectDialogChangedEvent();
        }

        /// <summary>
        /// The bool argument is ignored. Both the circle colour and the popover list are refreshed
        /// from the view model.
        /// </summary>
        private void OnLabelErrorChanged(bool obj)
        {
            _circleColorBox.BorderColor = ViewModel.ErrorCount > 0 ? NSColor.Red : NSColor.SystemGreen;
            labelObjectErrorCollectionControl.GenerateErrorsCollectionView(ViewModel.LabelErrors);
        }

        #region outlets

        [Outlet]
        private NSBox _circleColorBox { get; set; }

        [Outlet]
        private NSTextField _errorsLabel { get; set; }

        /// <summary>
        /// Disposes and nulls each outlet that is still set.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_circleColorBox != null)
            {
                _circleColorBox.Dispose();
                _circleColorBox = null;
            }

            if (_errorsLabel != null)
            {
                _errorsLabel.Dispose();
                _errorsLabel = null;
            }
        }

        #endregion
    }
}
