/*
 * Shows the status of a printer with two rolls, with a switch for using both. SetControlProperties
 * gives two labels their localized text and style. InitializeBindings passes TwinRollInfoVM to a
 * custom view and links UseBothRolls to the switch's Checked state. The three constructors mirror
 * the other status controllers and load the TwinTurboStatus nib by default.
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
    [Register("TwinTurboStatusController")]
    public partial class TwinTurboStatusController : BaseVMNoNewViewController<TwinTurboStatusViewModel>
    {
        public TwinTurboStatusController(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public TwinTurboStatusController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public TwinTurboStatusController() : base("TwinTurboStatus", NSBundle.MainBundle)
        {
            Initialize();
        }

        void Initialize()
        {
        }


        protected override void SetControlProperties()
        {
            _bothRollsTextField.StringValue = PrinterStatusLoc.UseBothRolls;
            _bothRollsTextField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.UIMain, UIColors.TextColor);

            _messageTextField.StringValue = PrinterStatusLoc.BothRollsMessage;
            _messageTextField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.UIMain, UIColors.TextColor);
        }

        protected override void InitializeBindings()
        {
            // This binding is one way and marshalled to the main thread, so the custom view only
            // receives the view model and never replaces it.
            Bindings.Add(Binding<DCDesktop.ViewModels.PrinterInfo.TwinRollInfoViewModel>.Create()
                .FromSource(ViewModel, "TwinRollInfoVM")
                .ToDestination(_twinRollInfoView, "ViewModel")
                .OneWay()
                .OnMainThread()
                .Bind());

            // Unlike the binding above, this one gives no direction or thread, so it uses whatever
            // the builder defaults to. Whether toggling the switch reaches UseBothRolls depends on
            // that default.
            Bindings.Add(Binding<bool>.Create()
                .FromSource(ViewModel, "UseBothRolls")
                .ToDestination(_bothRollsToggleSwitch, "Checked")
                .Bind());
        }
    }
}
