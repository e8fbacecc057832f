/*
 * Shows a compact popover menu of five transparent buttons: cut, copy, paste, delete and select.
 * Cut, copy, paste and delete execute the shared ApplicationCommands, and select executes the view
 * model's SelectCommand. Every button also closes the hosting popover, which the caller must store
 * in Popover. Popover is null-checked, so if it is not set, clicks only run the command. The menu
 * width comes from the buttons' measured text plus fixed padding. Close handlers are attached in
 * InitializeBindings and detached in ViewDidDisappear.
 */
using System;
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.ViewControllers;
using DYMO.Application.Mac.Styles;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Commands;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.ViewModels;
using DYMO.DCDesktop.Resources.Localization;
using Foundation;
using ObjCRuntime;


namespace DYMO.DCDesktop.Mac.ViewControllers
{
    [Register("LabelMenuController")]
    public partial class LabelMenuController : BaseVMViewController<LabelMenuViewModel>
    {
        #region Constructors

        // Called when created from unmanaged code
        public LabelMenuController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        // Called when created directly from a XIB file
        [Export("initWithCoder:")]
        public LabelMenuController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        // Call to load from the XIB/NIB file
        public LabelMenuController() : base("LabelMenu", NSBundle.MainBundle)
        {
            Initialize();
        }

        // Shared initialization code
        void Initialize()
        {
        }

        #endregion

        public override void ViewDidDisappear()
        {
            // Detaches each close handler attached in InitializeBindings. Removing a handler that
            // is not attached does nothing.
            _cutButton.Activated -= ClosePopoverDeferred;
            _copyButton.Activated -= ClosePopoverDeferred;
            _pasteButton.Activated -= ClosePopoverDeferred;
            _deleteButton.Activated -= ClosePopoverDeferred;
            _selectButton.Activated -= ClosePopoverDeferred;
            base.ViewDidDisappear();
        }

        /// <summary>
        /// The close is queued on the main thread rather than run at once, so the click that
        /// triggered it finishes before the popover and this view go away.
        /// </summary>
        private void ClosePopoverDeferred(object sender, EventArgs e)
        {
            BeginInvokeOnMainThread(() => Popover?.Close());
        }

        /// <summary>
        /// Set by whoever presents the menu. It may stay null, and the close call then does
        /// nothing.
        /// </summary>
        public NSPopover Popover { get; set; }

        protected override void SetControlProperties()
        {
            View.Layer.BackgroundColor = UIColors.UIMain.CGColor;

            _cutButton.Text = MainWindowLoc.Cut;
            _cutButton.Style = DYMOButton.EDYMOButtonStyle.Transparent;

            _copyButton.Text = MainWindowLoc.Copy;
            _copyButton.Style = DYMOButton.EDYMOButtonStyle.Transparent;

            _pasteButton.Text = MainWindowLoc.Paste;
            _pasteButton.Style = DYMOButton.EDYMOButtonStyle.Transparent;

            _deleteButton.Text = MainWindowLoc.Delete;
            _deleteButton.Style = DYMOButton.EDYMOButtonStyle.Transparent;

            // The localized word gets a trailing " >", giving for example "Select >".
            _selectButton.Text = $"{MainWindowLoc.Select} >";
            _selectButton.Style = DYMOButton.EDYMOButtonStyle.Transparent;

            _verticalLine1.FillColor = UIColors.BorderBrush;
            _verticalLine2.FillColor = UIColors.BorderBrush;

            // The width is measured after every button's text is set, because intrinsic size
            // depends on the localized text. For example, widths of 40, 45, 48, 50 and 70 give 80
            // + 253 = 333 points.
            nfloat menuWidth = 80 + _cutButton.IntrinsicContentSize.Width + _copyButton.IntrinsicContentSize.Width + _pasteButton.IntrinsicContentSize.Width +
                    _deleteButton.IntrinsicContentSize.Width + _selectButton.IntrinsicContentSize.Width;

            // The height is fixed at 46 points, and only the width adapts to the text.
            PreferredContentSize = new CGSize(menuWidth, 46);
        }

        protected override void InitializeBindings()
        {
            // Only the select button uses this controller's view model, and the four edit buttons
            // use the application-wide command instance.
            Bindings.Add(CommandBinding.Create().WhenButtonPressed(_cutButton)
                .Execute(ApplicationCommands.Instance.CutCommand).Bind());
            Bindings.Add(CommandBinding.Create().WhenButtonPressed(_copyButton)
                .Execute(ApplicationCommands.Instance.CopyCommand).Bind());
            Bindings.Add(CommandBinding.Create().WhenButtonPressed(_pasteButton)
                .Execute(ApplicationCommands.Instance.PasteCommand).Bind());
            Bindings.Add(CommandBinding.Create().WhenButtonPressed(_deleteButton)
                .Execute(ApplicationCommands.Instance.DeleteCommand).Bind());
            Bindings.Add(CommandBinding.Create().WhenButtonPressed(_selectButton)
                .Execute(ViewModel.SelectCommand).Bind());

            // Each button gets a second handler alongside its command binding, so any click also
            // dismisses the popover.
            _cutButton.Activated += ClosePopoverDeferred;
            _copyButton.Activated += ClosePopoverDeferred;
            _pasteButton.Activated += ClosePopoverDeferred;
            _deleteButton.Activated += ClosePopoverDeferred;
            _selectButton.Activated += ClosePopoverDeferred;
        }

        [Outlet]
        DYMOButton _copyButton { get; set; }

        [Outlet]
        DYMOButton _cutButton { get; set; }

        [Outlet]
        DYMOButton _deleteButton { get; set; }

        [Outlet]
        DYMOButton _pasteButton { get; set; }

        [Outlet]
        DYMOButton _selectButton { get; set; }

        [Outlet]
        NSBox _verticalLine1 { get; set; }

        [Outlet]
        NSBox _verticalLine2 { get; set; }

        /// <summary>
        /// Releases all seven outlets, including the two separator boxes, and sets each one to
        /// null, so a repeated call skips them.
        /// </summary>
        void ReleaseDesignerOutlets()
        {

            if (_verticalLine1 != null)
            {
                _verticalLine1.Dispose();
                _verticalLine1 = null;
            }

            if (_verticalLine2 != null)
            {
                _verticalLine2.Dispose();
                _verticalLine2 = null;
            }

            if (_cutButton != null)
            {
                _cutButton.Dispose();
                _cutButton = null;
            }

            if (_copyButton != null)
            {
                _copyButton.Dispose();
                _copyButton = null;
            }

            if (_deleteButton != null)
            {
                _deleteButton.Dispose();
                _deleteButton = null;
            }

            if (_pasteButton != null)
            {
                _pasteButton.Dispose();
                _pasteButton = null;
            }

            if (_selectButton != null)
            {
                _selectButton.Dispose();
                _selectButton = null;
            }
        }
    }
}
