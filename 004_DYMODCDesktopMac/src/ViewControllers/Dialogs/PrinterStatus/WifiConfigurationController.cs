/*
 * Hosts the Wi-Fi setup dialog as one of several child screens swapped in by a ViewSwapController.
 * A multi-binding turns four WiFiConfigurationViewModel states into a screen name and writes it to
 * ChildContent. The ChildContent setter loads a controller from the storyboard of that name and
 * makes it the current view. Every child receives this controller's own ViewModel, so all screens
 * act on one shared view model. The ViewSwap child must be captured in AddChildViewController
 * before the first ChildContent value arrives.
 */
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using Foundation;
using DYMO.DCDesktop.ViewModels.NetworkConfigureVMs;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.Application.Mac.Styles;
using AppKit;
using DYMO.DCDesktop.Mac.CustomControllers;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs.PrinterStatus
{
    [Register("WifiConfigurationController")]
    public partial class WifiConfigurationController : BaseVMNoNewViewController<WiFiConfigurationViewModel>
    {
        /// <summary>
        /// Each name serves both as a storyboard file name and as the identifier of the controller
        /// inside that storyboard.
        /// </summary>
        const string WifiNetworkListView = "WifiNetworkList";
        const string WifiWaitProgressView = "WifiWaitProgress";
        const string WifiNetworkDetails = "WifiNetworkDetails";
        const string WifiNetworkConfigure = "WifiNetworkConfigure";

        string _childContent;

        private ViewSwapController ViewSwap
        {
            get; set;
        }

        public string ChildContent
        {
            get => _childContent; set
            {
                _childContent = value;
                // Passes the same value as storyboard name and identifier. Each change builds a
                // new child controller rather than reusing an earlier one.
                ViewSwap.CurrentViewController = GetViewControllerByName(value, value);
            }
        }

        public WifiConfigurationController(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public WifiConfigurationController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public WifiConfigurationController() : base("WifiConfiguration", NSBundle.MainBundle)
        {
            Initialize();
        }

        void Initialize()
        {
        }

        public override void AddChildViewController(NSViewController childViewController)
        {
            base.AddChildViewController(childViewController);
            // Only a ViewSwapController child is kept; if more than one is added, the last one
            // wins.
            if(childViewController is ViewSwapController viewSwap)
            {
                ViewSwap = viewSwap;
            }
        }

        protected override void SetControlProperties()
        {
            // Setting WantsLayer first gives the view a backing layer, so Layer is non-null when
            // its colour is set.
            View.WantsLayer = true;
            View.Layer.BackgroundColor = UIColors.UIMain.CGColor;
        }

        protected override void InitializeBindings()
        {
            // There are four names for the four sources, in the order of the WithSource calls
            // below. IsInitializing and IsConnecting both map to the wait-progress screen, and
            // DefaultViewName is the fallback list screen.
            var viewSelector = new ViewSelectorConverter()
            {
                ViewNames = new[] { WifiWaitProgressView, WifiWaitProgressView, WifiNetworkDetails, WifiNetworkConfigure },
                DefaultViewName = WifiNetworkListView
            };

            // One instance serves both object-valued sources, turning the NetworkDetails and
            // ConfigureNetworkInfoViewModel references into boxed bools for the selector.
            var inverseNullToBoolBoxedConverter = new InverseNullToBoolBoxedConverter();

            Bindings.Add(MultiBinding<string>.Create()
                .WithSource(Binding<object>.Create().FromSource(ViewModel, "IsInitializing"))
                .WithSource(Binding<object>.Create().FromSource(ViewModel, "IsConnecting"))
                .WithSource(Binding<object>.Create().FromSource(ViewModel, "NetworkDetails").WithConverter(inverseNullToBoolBoxedConverter))
                .WithSource(Binding<object>.Create().FromSource(ViewModel, "ConfigureNetworkInfoViewModel").WithConverter(inverseNullToBoolBoxedConverter))
                .WithConverter(viewSelector)
                .ToDestination(this, "ChildContent")
                .OnMainThread()
                .Bind());
        }

        public BaseVMNoNewViewController<WiFiConfigurationViewModel> GetViewControllerByName(string storyboardName, string storyboardId)
        {
            var _viewController = NSStoryboard.FromName(storyboardName, null).InstantiateControllerWithIdentifier(storyboardId) as BaseVMNoNewViewController<WiFiConfigurationViewModel>;
            // The new child shares this ViewModel, so its bindings see the same state that
            // selected it.
            _viewController.ViewModel = ViewModel;

            return _viewController;
        }
    }
}
