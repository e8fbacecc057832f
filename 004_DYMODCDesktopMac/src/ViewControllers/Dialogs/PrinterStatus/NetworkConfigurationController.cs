/*
 * Hosts a network-configuration dialog whose lower area is a swap controller showing the view for
 * the view model's ActiveViewModel. AddChildViewController captures the child ViewSwapController
 * titled "secondary". The SecondaryContent setter then pushes the active view model's controller
 * into that child, so the child must be added before the binding writes SecondaryContent. The
 * remaining bindings do three things. They show the active title in the header and keep the LAN
 * checkbox in sync both ways. They also hide the checkbox or the whole header and recompute the
 * matching height constraints.
 */
using AppKit;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Mac.Helpers;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels.NetworkConfigureVMs;
using Foundation;
using ObjCRuntime;
using DYMO.Application.Mac.Helpers;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs.PrinterStatus
{
    public partial class NetworkConfigurationController : BaseVMNoNewViewController<NetworkConfigurationViewModel>
    {
        #region fields

        /// <summary>
        /// Set only through AddChildViewController. It stays null until a child titled "secondary"
        /// is added.
        /// </summary>
        ViewSwapController _secondaryViewSwap;
        object _secondaryContent;

        #endregion fields

        #region properties

        protected ViewSwapController SecondaryViewSwap
        {
            get { return _secondaryViewSwap; }
            set { _secondaryViewSwap = value; }
        }

        /// <summary>
        /// Writing this swaps the displayed child view. A null value clears the swap area, and if
        /// SecondaryViewSwap is still null the setter throws.
        /// </summary>
        public object SecondaryContent
        {
            get { return _secondaryContent; }
            set
            {
                _secondaryContent = value;
                SecondaryViewSwap.CurrentViewController = value != null ? value.GetViewController() : null;
            }
        }

        #endregion properties

        #region constructors

        // Called when created from unmanaged code
        public NetworkConfigurationController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }
        // Called when created directly from a XIB file
        [Export("initWithCoder:")]
        public NetworkConfigurationController(NSCoder coder) : base(coder)
        {
            Initialize();
        }
        // Call to load from the XIB/NIB file
        public NetworkConfigurationController() : base("NetworkConfiguration", NSBundle.MainBundle)
        {
            Initialize();
        }
        // Shared initialization code
        void Initialize() { }

        #endregion constructors

        #region methods

        public override void AddChildViewController(NSViewController childViewController)
        {
            base.AddChildViewController(childViewController);

            // The title "secondary" marks which ViewSwapController child receives
            // SecondaryContent. Other children are only passed to the base class.
            if (childViewController is ViewSwapController && childViewController.Title == "secondary")
            {
                SecondaryViewSwap = (ViewSwapController)childViewController;
            }
        }

        protected override void SetControlProperties()
        {
            // AppKit gives the view a backing layer only when WantsLayer is true, so this must
            // come before View.Layer is used on the next line.
            View.WantsLayer = true;
            View.Layer.BackgroundColor = UIColors.UIMain.CGColor;

            _headerTextField.SetLabelStyle(NSTextFieldExtension.EStyles.Title, UIColors.UIMain, UIColors.TextColor);

            _lanConnectionCheckBox.Text = PrinterStatusLoc.LanConnection;
        }

        protected override void InitializeBindings()
        {
            Bindings.Add(Binding<string>
                .Create()
                .FromSource(ViewModel, _vm => _vm.ActiveViewModel.Title)
                .ToDestination(_headerTextField, x => x.StringValue)
                .OnMainThread()
                .OneWay()
                .Bind());

            Bindings.Add(Binding<object>
                .Create()
                .FromSource(ViewModel, _vm => _vm.ActiveViewModel)
                .ToDestination(this, _vc => _vc.SecondaryContent)
                .OneWay()
                .Bind());

            // Two-way binding: ticking the checkbox raises IsCheckedChanged, which writes back to
            // IsLan.
            Bindings.Add(Binding<bool>
                .Create()
                .FromSource(ViewModel, _vm => _vm.IsLan)
                .ToDestination(_lanConnectionCheckBox, x => x.IsChecked)
                .OnDestinationEvent(_lanConnectionCheckBox, nameof(_lanConnectionCheckBox.IsCheckedChanged))
                .Bind());

            // The checkbox is hidden when either LanOnly or DisplaySubView is true. The trigger
            // sets its height and top spacing to 0 when hidden, and to 20 each when shown.
            Bindings.Add(MultiBinding<bool>.Create()
                .WithSource(Binding<object>.Create()
                    .FromSource(ViewModel, _vm => _vm.LanOnly))
                .WithSource(Binding<object>.Create()
                    .FromSource(ViewModel, _vm => _vm.ActiveViewModel.DisplaySubView))
                .WithConverter(new OrConverter())
                .ToDestination(_lanConnectionCheckBox, _control => _control.Hidden)
                .WithDestinationChangeTrigger(x =>
                {
                    _lanConnectionCheckBoxHeight.Constant = x ? 0 : 20;
                    _lanConnectionCheckBoxTop.Constant = x ? 0 : 20;
                })
                .Bind());

            // Header height while shown is 62 plus the checkbox's top and height constants, which
            // the previous binding's trigger writes. With the checkbox shown that is 102, and with
            // it hidden it is 62. When IsSettingConfiguration is true, the header is hidden and
            // its height becomes 0.
            Bindings.Add(Binding<bool>
                .Create()
                .FromSource(ViewModel, vm => vm.ActiveViewModel.IsSettingConfiguration)
                .ToDestination(_headerPartView, control => control.Hidden)
                .OnMainThread()
                .OneWay()
                .WithDestinationChangeTrigger(x => _headerPartViewHeight.Constant = !x ? 62 + _lanConnectionCheckBoxTop.Constant + _lanConnectionCheckBoxHeight.Constant : 0)
                .Bind());
        }

        #endregion methods
    }
}
