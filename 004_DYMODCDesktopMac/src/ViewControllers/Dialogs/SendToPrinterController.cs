/*
 * Shows a busy dialog: a rounded box with a localized title, an image view spun by a repeating
 * Core Animation rotation, and a close button. InitializeBindings does all the styling and starts
 * the spin. ViewWillAppear makes the window transparent and removes its title bar. Pressing close
 * removes the animation by its key and then asks the user interaction service to close the active
 * window, passing false.
 */
using System;
using CoreAnimation;
using CoreGraphics;
using DYMO.Application.Mac.Helpers;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs
{
    [Register(nameof(SendToPrinterController))]
    public partial class SendToPrinterController : BaseVMNoNewViewController<SendToPrinterViewModel>
    {
        /// <summary>
        /// The service is resolved from the service locator on every access, not stored.
        /// </summary>
        private IDesktopUserInteractionService UserInteractionService => ServiceLocator.Instance.CreateServiceFromInterface<IDesktopUserInteractionService>().Value;

        public SendToPrinterController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }
        [Export("initWithCoder:")]
        public SendToPrinterController(NSCoder coder) : base(coder)
        {
            Initialize();
        }
        public SendToPrinterController()
            : base("SendToPrinter", NSBundle.MainBundle)
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        protected override void InitializeBindings()
        {
            View.WantsLayer = true;
            View.Layer.BackgroundColor = UIColors.Transparent.CGColor;

            _boxView.WantsLayer = true;
            _boxView.Layer.CornerRadius = 5;
            _boxView.Layer.BackgroundColor = UIColors.UIMain.CGColor;

            _sendToPrinterLabel.SetLabelStyle(NSTextFieldExtension.EStyles.Title);
            _sendToPrinterLabel.StringValue = EditPropertiesLoc.SendToPrinter;

            // The rotation goes from 0 to -2π radians, one full turn, and repeats forever. At
            // Speed 0.3 with the default 0.25 s duration, one turn takes about 0.83 s.
            var animationSpin = new CABasicAnimation
            {
                KeyPath = "transform.rotation"
            };
            animationSpin.From = NSObject.FromObject(0f);
            animationSpin.To = NSObject.FromObject(-2 * Math.PI);
            animationSpin.RepeatCount = float.PositiveInfinity;
            animationSpin.Speed = 0.3f;

            _spinnerImageView.WantsLayer = true;
            _spinnerImageView.SetAnchorPoint(new CGPoint(0.5, 0.5));
            // The key "imagerotation" must match the one removed in the close handler, or the spin
            // keeps running.
            _spinnerImageView.Layer.AddAnimation(animationSpin, "imagerotation");

            _closeButton.Activated += (o, a) =>
            {
                _spinnerImageView.Layer.RemoveAnimation("imagerotation");
                UserInteractionService.CloseActiveWindow(false);
            };
        }

        public override void ViewWillAppear()
        {
            base.ViewWillAppear();
            View.Window.MakeTransparent();
            View.Window.RemoveTitlebar();

            // The same centre anchor point is applied again once the view is about to appear.
            _spinnerImageView.SetAnchorPoint(new CGPoint(0.5, 0.5));
        }
    }
}
