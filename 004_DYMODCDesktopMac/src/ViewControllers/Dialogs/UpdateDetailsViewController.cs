/*
 * Fills an update-notice dialog from the view model's DcdUpdateItem and wires its two buttons to
 * the view model's commands. SetControlProperties runs the base setup first, then sets label texts
 * and styles, and then attaches the click handlers. InitializeBindings adds nothing, so the texts
 * are copied once and do not follow later changes to DcdUpdateItem. ViewWillAppear removes the
 * window's title bar.
 */
using AppKit;
using DYMO.Application.Mac.Helpers;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Helpers;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs
{
    [Register(nameof(UpdateDetailsViewController))]
    public partial class UpdateDetailsViewController : BaseVMNoNewViewController<UpdateDetailsViewModel>
    {
        public UpdateDetailsViewController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public UpdateDetailsViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public UpdateDetailsViewController()
            : base("UpdateDetails", NSBundle.MainBundle)
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        public override void ViewWillAppear()
        {
            base.ViewWillAppear();
            View.Window.RemoveTitlebar();
        }

        protected override void InitializeBindings()
        {
        }

        protected override void SetControlProperties()
        {
            base.SetControlProperties();
            InitializeStylesAndStrings();
            InitializeCommandActions();
        }

        private void InitializeStylesAndStrings()
        {
            View.WantsLayer = true;
            View.Layer.BackgroundColor = NSColor.White.CGColor;

            // DcdUpdateItem must be non-null here, because its fields are read directly.
            _updateNameLabel.StringValue = this.ViewModel.DcdUpdateItem.UpdateName;
            _updateNameLabel.SetLabelStyle(NSTextFieldExtension.EStyles.Title);
            // ProductName is passed as the format argument to the localized NewVersionAvailable
            // template, and below to DownloadMsg.
            _newVersionLabel.StringValue = string.Format(UpdateLoc.NewVersionAvailable, this.ViewModel.DcdUpdateItem.ProductName);
            _newVersionLabel.SetLabelStyle(NSTextFieldExtension.EStyles.Body);
            _messageLabel.StringValue = this.ViewModel.DcdUpdateItem.Message;
            _messageLabel.SetLabelStyle(NSTextFieldExtension.EStyles.Body);
            _downloadMessageLabel.StringValue = string.Format(UpdateLoc.DownloadMsg, this.ViewModel.DcdUpdateItem.ProductName);
            _downloadMessageLabel.SetLabelStyle(NSTextFieldExtension.EStyles.Body);
            _remindmeButton.Style = DYMOButton.EDYMOButtonStyle.Secondary;
            _remindmeButton.Text = UpdateLoc.RemindMe;

            // SizeToFit comes after Text is set so the button fits the localized caption. Called
            // earlier, it would size the button for the previous text.
            _remindmeButton.SizeToFit();

            _downloadButton.Style = DYMOButton.EDYMOButtonStyle.Primary;
            _downloadButton.Text = UpdateLoc.DownloadAndInstall;

            _downloadButton.SizeToFit();
        }

        private void InitializeCommandActions()
        {
            // Each button runs its command with a null parameter from an Activated handler rather
            // than through a command binding.
            _remindmeButton.Activated += (o, a) =>
            {
                ViewModel.RemindMeLaterCommand.Execute(null);
            };

            _downloadButton.Activated += (o, a) =>
            {
                ViewModel.InstallCommand.Execute(null);
            };
        }
    }
}
