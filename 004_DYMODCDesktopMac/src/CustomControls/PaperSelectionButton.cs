/*
 * Implements a pop-up button showing the selected paper's name, details, a label preview and a
 * roll-status panel, all defined in a nib that Initialize loads with this control as owner.
 * Setting CurrentLabelInfo, SwitchLabelCommand or RollStatusRootVM pushes the current values into
 * the roll-status view model on the main thread. Until a root view model has supplied RollStatusVM
 * these updates do nothing. Values set earlier still take effect once it arrives, because each
 * update reads every property afresh. Opening or closing the pop-up flips the chevron, runs
 * OpenClosePopupCommand and raises ButtonOpened.
 */
using System;
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.ViewModels.PrinterInfo;
using DYMO.LabelAPI.Interfaces;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("PaperSelectionButton")]
    public class PaperSelectionButton : BasePopUpButton
    {
        private ILabelInfo<IPaperInfo> _currentLabelInfo;
        private RollStatusRootViewModel _rollStatusRootVM;
        private System.Windows.Input.ICommand _switchLabelCommand;

        /// <summary>
        /// Raised from PopupVisibilityChanged, with true on open and false on close, after
        /// OpenClosePopupCommand has run.
        /// </summary>
        public event EventHandler<bool> ButtonOpened;

        public System.Windows.Input.ICommand OpenClosePopupCommand { get; set; }

        /// <summary>
        /// Reads and writes the nib's text field directly, so it works only after Initialize has
        /// loaded the nib.
        /// </summary>
        public string DisplayLongName
        {
            get { return this._paperNameTextField.StringValue; }
            set { this._paperNameTextField.StringValue = value; }
        }
        public string Details
        {
            get { return this._detailsTextField.StringValue; }
            set { this._detailsTextField.StringValue = value; }
        }

        public ILabelInfo<IPaperInfo> CurrentLabelInfo
        {
            get => _currentLabelInfo;
            set
            {
                _currentLabelInfo = value;
                UpdateRollStatusViews();
            }
        }

        /// <summary>
        /// Passes straight through to the label viewer control from the nib.
        /// </summary>
        public DYMO.LabelAPI.Interfaces.ILabel<DYMO.LabelAPI.Interfaces.ILayoutManager> Label
        {
            get { return _labelViewerControl.Label; }
            set { _labelViewerControl.Label = value; }
        }

        public RollStatusRootViewModel RollStatusRootVM
        {
            get => _rollStatusRootVM;
            set
            {
                // The getter still returns the old root at this point, so the old view model goes
                // back to the root that created it before the swap; assigning null leaves
                // RollStatusVM null, which turns later updates into no-ops.
                RollStatusRootVM?.ReleaseVM(RollStatusVM);
                _rollStatusRootVM = value;
                RollStatusVM = RollStatusRootVM?.NewVM();
                UpdateRollStatusViews();
            }
        }

        /// <summary>
        /// Setting this directly does not refresh the views; the next update through the other
        /// setters picks it up.
        /// </summary>
        public RollStatusViewModel RollStatusVM { get; set; }

        public System.Windows.Input.ICommand SwitchLabelCommand
        {
            get => _switchLabelCommand;
            set
            {
                _switchLabelCommand = value;
                UpdateRollStatusViews();
            }
        }

        #region Constructors

        public PaperSelectionButton(NativeHandle handle)
            : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public PaperSelectionButton(NSCoder coder)
            : base(coder)
        {
            Initialize();
        }

        [Export("initWithFrame:")]
        public PaperSelectionButton(CGRect frameRect)
            : base(frameRect)
        {
            Initialize();
        }

        #endregion Constructors

        void Initialize()
        {
            // Load the nib
            NSBundle.MainBundle.LoadNibNamed("PaperSelectionButton", this, out NSArray _);
            this.ButtonView = this._contentView;
            this._contentView.Frame = Bounds;
            // The content view fills Bounds and follows the control's size as it changes.
            this._contentView.AutoresizingMask = NSViewResizingMask.HeightSizable | NSViewResizingMask.WidthSizable;

            SetStyles();
            // With auto-enabling off, AppKit keeps each menu item's Enabled flag as set instead of
            // validating items against their targets.
            this.PopUpMenu.AutoEnablesItems = false;

        }

        protected override void PopupVisibilityChanged(bool isOpen)
        {
            // Guards against calls that arrive before the nib has supplied the outlet.
            if (_chevronImageView == null) return;
            // For a menu shown below the button the chevron points down when closed and up when
            // open, and the other way round for other locations.
            if (PopUpLocation == Helpers.EPopUpLocation.Bottom)
                _chevronImageView.Image = NSImage.ImageNamed(isOpen ? "chevron-up" : "chevron-down");
            else
                _chevronImageView.Image = NSImage.ImageNamed(isOpen ? "chevron-down" : "chevron-up");

            OpenClosePopupCommand?.Execute(isOpen);

            this.ButtonOpened?.Invoke(this, isOpen);
        }

        #region Label Preview

        public void SetLabelPreviewVisibility(bool isVisible)
        {
            // A width of 76 points shows the preview, and 0 collapses its width constraint so the
            // preview takes no space.
            this._labelViewerWidthConstraint.Constant = isVisible ? 76 : 0;
        }

        #endregion

        /// <summary>
        /// Read only by UpdateRollStatusViews, so a change takes effect on the next update rather
        /// than at once.
        /// </summary>
        public bool DetailsMode { get; set; }

        #region Outlets and Actions
        void SetStyles()
        {
            this._paperNameTextField.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine, UIColors.UIMain, UIColors.TextColor);
            this._detailsTextField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.UIMain, UIColors.TextColor);
        }

        /// <summary>
        /// Copies the current label info and switch command into RollStatusVM, then shows either
        /// the small or the large roll-status view with matching IsLarge and switch-button flags
        /// and hides the other. The work goes through InvokeOnMainThread because it touches AppKit
        /// views, so the setters may be called from other threads.
        /// </summary>
        void UpdateRollStatusViews()
        {
            if (RollStatusVM == null)
                return;

            NSApplication.SharedApplication.InvokeOnMainThread(() =>
            {
                // Set in both modes.
                RollStatusVM.ShowNotInPrinterMessage = true;
                RollStatusVM.LabelInfoWrapper = CurrentLabelInfo;
                RollStatusVM.SwitchLabelCommand = SwitchLabelCommand;

                if (DetailsMode)
                {
                    RollStatusVM.IsLarge = true;
                    RollStatusVM.ShowSwitchLabelButton = true;

                    _rollStatusView.Hidden = true;
                    _rollStatusViewLarge.Hidden = false;
                    _rollStatusViewLarge.ViewModel = RollStatusVM;
                }
                else
                {
                    RollStatusVM.IsLarge = false;
                    RollStatusVM.ShowSwitchLabelButton = false;

                    _rollStatusView.Hidden = false;
                    _rollStatusViewLarge.Hidden = true;
                    _rollStatusView.ViewModel = RollStatusVM;
                }
            });
        }

        [Outlet]
        NSImageView _chevronImageView { get; set; }

        [Outlet]
        NSView _contentView { get; set; }

        [Outlet]
        NSTextField _detailsTextField { get; set; }

        [Outlet]
        LabelViewerControl _labelViewerControl { get; set; }

        [Outlet]
        NSLayoutConstraint _labelViewerWidthConstraint { get; set; }

        [Outlet]
        NSTextField _paperNameTextField { get; set; }

        [Outlet]
        RollStatusView _rollStatusView { get; set; }

        [Outlet]
        RollStatusView _rollStatusViewLarge { get; set; }

        /// <summary>
        /// Disposes each outlet that is present and then clears it, so a second call disposes
        /// nothing.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (_chevronImageView != null)
            {
                _chevronImageView.Dispose();
                _chevronImageView = null;
            }

            if (_detailsTextField != null)
            {
                _detailsTextField.Dispose();
                _detailsTextField = null;
            }

            if (_contentView != null)
            {
                _contentView.Dispose();
                _contentView = null;
            }

            if (_labelViewerControl != null)
            {
                _labelViewerControl.Dispose();
                _labelViewerControl = null;
            }

            if (_labelViewerWidthConstraint != null)
            {
                _labelViewerWidthConstraint.Dispose();
                _labelViewerWidthConstraint = null;
            }

            if (_paperNameTextField != null)
            {
                _paperNameTextField.Dispose();
                _paperNameTextField = null;
            }

            if (_rollStatusView != null)
            {
                _rollStatusView.Dispose();
                _rollStatusView = null;
            }

            if (_rollStatusViewLarge != null)
            {
                _rollStatusViewLarge.Dispose();
                _rollStatusViewLarge = null;
            }
        }
        #endregion Outlets and Actions
    }
}
