/*
 * Shows a "Connecting" screen with a spinner while a Wi-Fi connection is in progress.
 * SetControlProperties paints the main background and sets the localized title, and ViewWillAppear
 * starts the spinner. No view model values or commands are bound, so the screen stays the same
 * until the caller replaces it.
 */
using AppKit;
using Foundation;
using ObjCRuntime;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.Helpers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.ViewModels.NetworkConfigureVMs;
namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs.PrinterStatus
{
    [Register("WifiWaitProgressController")]
    public class WifiWaitProgressController:BaseVMNoNewViewController<WiFiConfigurationViewModel>
    {
        

        
        public WifiWaitProgressController (NativeHandle handle) : base (handle)
        {
            Initialize();
        }

        [Export ("initWithCoder:")]
        public WifiWaitProgressController (NSCoder coder) : base (coder)
        {
            Initialize();
        }

        /// <summary>
        /// Loads the nib named WifiWaitProgress from the main bundle.
        /// </summary>
        public WifiWaitProgressController():base("WifiWaitProgress", NSBundle.MainBundle)
        {
            Initialize();
        }

        private void Initialize()
        {}

        protected override void SetControlProperties()
        {
            // Layer backing must be on before View.Layer is used for the background colour on the
            // next line.
            View.WantsLayer = true;
            View.Layer.BackgroundColor = DYMO.Application.Mac.Styles.UIColors.UIMain.CGColor;


            _connectingTextField.SetStyle(NSTextFieldExtension.EStyles.Title);
            _connectingTextField.StringValue = DYMO.DCDesktop.Resources.Localization.PrinterStatusLoc.Connecting;
        }

        public override void ViewWillAppear()
        {
            // The spinner is started here rather than during control setup, so it starts again
            // each time the view is about to appear.
            base.ViewWillAppear();
            _spinner.StartAnimation();
        }

        /// <summary>
        /// Left empty because this screen shows only fixed text and an animation.
        /// </summary>
        protected override void InitializeBindings()
        {
        }

        #region Designer outlets
        
        [Outlet]
        private NSTextField _connectingTextField { get; set; }

        [Outlet]
        private DYMO.DCDesktop.Mac.CustomControls.DYMOSpinner _spinner { get; set; }
        #endregion


        /// <summary>
        /// Disposes and nulls both outlets; null checks make repeated calls do nothing.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_connectingTextField != null)
            {
                _connectingTextField.Dispose ();
                _connectingTextField = null;
            }
            if (_spinner != null)
            {
                _spinner.Dispose ();
                _spinner = null;
            }
        }
    }
    
}
