/*
 * Shows the roll detected in a printer. SetControlProperties styles two labels and a download
 * button and gives the button its localized text. InitializeBindings then links
 * RollDetectionStatusViewModel properties to those controls: text, visibility, a nested roll
 * status view model and the button command. Every binding flows one way from the view model to the
 * views, so no control writes back. The three constructors cover a native handle, a coder and the
 * RollDetectionStatus nib in the main bundle.
 */
using Foundation;
using AppKit;

using DYMO.Application.Mac.ViewControllers;
using DYMO.Application.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.ViewModels;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs.PrinterStatus
{
    [Register("RollDetectionStatusController")]
    public partial class RollDetectionStatusController : BaseVMNoNewViewController<RollDetectionStatusViewModel>
    {
        /// <summary>
        /// Used when the Objective-C runtime wraps an existing native instance; like the other two
        /// constructors it ends in Initialize, whose body is empty.
        /// </summary>
        public RollDetectionStatusController(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public RollDetectionStatusController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        /// <summary>
        /// Loads the RollDetectionStatus nib from the main bundle, so a nib of that name must ship
        /// with the app.
        /// </summary>
        public RollDetectionStatusController() : base("RollDetectionStatus", NSBundle.MainBundle)
        {
            Initialize();
        }

        void Initialize()
        {
        }

        protected override void SetControlProperties()
        {
            _longNameTextField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.UIMain, UIColors.TextColor);
            _skuTextField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.UIMain, UIColors.TextColor);
            // The two labels above use UIColors.TextColor, while the button uses
            // UIColors.DYMOColor.
            _downloadTemplateButton.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.UIMain, UIColors.DYMOColor);
            _downloadTemplateButton.StringValue = PrinterStatusLoc.DownloadLabelTemplate;
        }

        protected override void InitializeBindings()
        {
            // Runs before any Add, so Bindings is cleared ahead of being rebuilt.
            ClearBindings();

            // DisplayNameWrapper.Details is a nested path, so the SKU field follows the Details
            // property of the wrapper object.
            Bindings.Add(Binding<string>.Create()
                .FromSource(ViewModel, "DisplayNameWrapper.Details")
                .ToDestination(_skuTextField, "StringValue")
                .OneWay()
                .Quiet()
                .OnMainThread()
                .Bind());

            Bindings.Add(Binding<string>.Create()
                .FromSource(ViewModel, "LongNameLabelTextValue")
                .ToDestination(_longNameTextField, "StringValue")
                .OneWay()
                .Quiet()
                .OnMainThread()
                .Bind());

            // The three Show* flags pass through InverseBoolConverter before reaching Hidden,
            // because Hidden has the opposite sense to Show.
            Bindings.Add(Binding<bool>.Create()
                .FromSource(ViewModel, "ShowRollInfoPanelConsumableValid")
                .WithConverter(new InverseBoolConverter())
                .ToDestination(_downloadTemplateButton, "Hidden")
                .OneWay()
                .Quiet()
                .OnMainThread()
                .Bind());

            Bindings.Add(Binding<bool>.Create()
                .FromSource(ViewModel, "ShowLongNameLabel")
                .WithConverter(new InverseBoolConverter())
                .ToDestination(_longNameTextField, "Hidden")
                .OneWay()
                .Quiet()
                .OnMainThread()
                .Bind());

            Bindings.Add(Binding<bool>.Create()
                .FromSource(ViewModel, "ShowMainPanel")
                .WithConverter(new InverseBoolConverter())
                .ToDestination(_mainView, "Hidden")
                .OneWay()
                .Quiet()
                .OnMainThread()
                .Bind());

            // There is no converter here, so when IsNullCurrentConsumable is true, Hidden is true
            // and the roll status view disappears.
            Bindings.Add(Binding<bool>.Create()
                .FromSource(ViewModel, "IsNullCurrentConsumable")
                .ToDestination(_rollStatusView, "Hidden")
                .OneWay()
                .Quiet()
                .OnMainThread()
                .Bind());

            // Passes the nested RollStatusViewModel to the custom view's ViewModel property, so
            // that view renders from the same object the parent view model exposes.
            Bindings.Add(Binding<DCDesktop.ViewModels.PrinterInfo.RollStatusViewModel>.Create()
                .FromSource(ViewModel, "RollStatusVM")
                .ToDestination(_rollStatusView, "ViewModel")
                .OneWay()
                .Quiet()
                .OnMainThread()
                .Bind());

            // Attaching the command lets a click on the download button run the view model's
            // DownloadLabelTemplateCommand.
            Bindings.Add(Binding<System.Windows.Input.ICommand>.Create()
                .FromSource(ViewModel, "DownloadLabelTemplateCommand")
                .ToDestination(_downloadTemplateButton, "Command")
                .OneWay()
                .Quiet()
                .OnMainThread()
                .Bind());
        }
    }
}
