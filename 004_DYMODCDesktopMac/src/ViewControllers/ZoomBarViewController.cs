/*
 * Connects a macOS zoom bar's controls to a ZoomBarViewModel and styles them. The list of zoom
 * steps and the current zoom flow from the view model into the custom zoom button and the slider
 * through property bindings. The zoom-in, zoom-out and fit buttons run the view model's commands.
 * The controls are nib outlets, so the binding and styling code needs the nib to have connected
 * them first. The outlet release method disposes each control and clears it afterwards.
 */
using System.Collections.Generic;
using AppKit;
using Foundation;
using ObjCRuntime;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;

namespace DYMO.DCDesktop.Mac.ViewControllers
{
    /// <summary>
    /// Exposes the class to the Objective-C runtime under this name so a nib or storyboard can
    /// instantiate it.
    /// </summary>
    [Register(nameof(ZoomBarViewController))]
    public class ZoomBarViewController : BaseVMViewController<ZoomBarViewModel>
    {
        /// <summary>
        /// Used by the runtime when it wraps an existing native object.
        /// </summary>
        public ZoomBarViewController(NativeHandle handle) : base(handle) 
        {
            Initialize();
        }

        /// <summary>
        /// Called when the controller is unarchived from a nib or storyboard; the Export maps it to
        /// the Objective-C initializer.
        /// </summary>
        [Export("initWithCoder:")]
        public ZoomBarViewController(NSCoder coder) : base(coder) 
        {
            Initialize();
        }

        /// <summary>
        /// Creates the controller in code and loads its view from the ZoomBarView nib in the main
        /// bundle.
        /// </summary>
        public ZoomBarViewController() : base("ZoomBarView", NSBundle.MainBundle) 
        {
            Initialize();
        }

        void Initialize()
        {
        }

        protected override void InitializeBindings()
        {
            Bindings.Add(
                // bind viewmodel list of possible zoom values to zoom button
                Binding<List<double>>.Create()
                        .FromSource(ViewModel, nameof(ZoomBarViewModel.ZoomValues))
                        .ToDestination(_zoomButton, nameof(ZoomButton.ZoomValues))
                        .OneWay()
                        .Bind()
            );
            // Uses the same source property as the slider binding below, so the button and the
            // slider both follow CurrentZoom; the button's ZoomLevelChanged event is also handed
            // to this binding.
            Bindings.Add(
                    // bind viewmodel current zoom value to zoom button
                    Binding<double>.Create()
                            .FromSource(ViewModel, nameof(ZoomBarViewModel.CurrentZoom))
                            .ToDestination(_zoomButton, nameof(ZoomButton.CurrentZoom))
                            .OnDestinationEvent(_zoomButton, "ZoomLevelChanged")
                            .Bind()
            );
            Bindings.Add(
                    // bind slider value to viewmodel current zoom value
                    Binding<double>.Create()
                            .FromSource(ViewModel, nameof(ZoomBarViewModel.CurrentZoom))
                            .ToDestination(_zoomSlider, nameof(NSSlider.DoubleValue))
                            .Bind()
            );

            // Each command binding runs the given view model command when its button is pressed.
            Bindings.Add(
                CommandBinding.Create()
                                .WhenButtonPressed(_zoomToFitButton)
                                .Execute(ViewModel.ZoomToFitCommand)
                                .Bind()
            );

            Bindings.Add(
                CommandBinding.Create()
                                .WhenButtonPressed(_zoomInButton)
                                .Execute(ViewModel.ZoomInCommand)
                                .Bind()
            );

            Bindings.Add(
                CommandBinding.Create()
                                .WhenButtonPressed(_zoomOutButton)
                                .Execute(ViewModel.ZoomOutCommand)
                                .Bind()
            );
        }

        protected override void SetControlProperties()
        {
            base.SetControlProperties();
            // A plain NSView has no backing layer unless this is set, so without it the next line
            // would reach a null Layer.
            this._zoomBarView.WantsLayer = true;
            // The layer takes a CoreGraphics colour, hence the CGColor conversion.
            this._zoomBarView.Layer.BackgroundColor = UIColors.UIDetailColor.CGColor;
            _zoomInButton.ToolTip = ZoomBarLoc.ZoomIn;
            _zoomOutButton.ToolTip = ZoomBarLoc.ZoomOut;
            _zoomToFitButton.ToolTip = ZoomBarLoc.FitToScreen;
            _zoomSlider.ToolTip = ZoomBarLoc.ZoomLabel;

            _zoomSlider.TrackFillColor = UIColors.DYMOColor;
        }

        /// <summary>
        /// Outlets are filled in when the nib loads and stay null until then.
        /// </summary>
        [Outlet]
        NSView _zoomBarView { get; set; }

        [Outlet]
        ZoomButton _zoomButton { get; set; }

        [Outlet]
        NSButton _zoomInButton { get; set; }

        [Outlet]
        NSButton _zoomOutButton { get; set; }

        [Outlet]
        NSSlider _zoomSlider { get; set; }

        [Outlet]
        NSButton _zoomToFitButton { get; set; }

        /// <summary>
        /// The null checks let this run when an outlet was never connected or was already released,
        /// and nulling each property after Dispose keeps later code from reaching a disposed
        /// wrapper.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (_zoomBarView != null)
            {
                _zoomBarView.Dispose();
                _zoomBarView = null;
            }

            if (_zoomButton != null)
            {
                _zoomButton.Dispose();
                _zoomButton = null;
            }

            if (_zoomSlider != null)
            {
                _zoomSlider.Dispose();
                _zoomSlider = null;
            }

            if (_zoomToFitButton != null)
            {
                _zoomToFitButton.Dispose();
                _zoomToFitButton = null;
            }

            if (_zoomOutButton != null)
            {
                _zoomOutButton.Dispose();
                _zoomOutButton = null;
            }

            if (_zoomInButton != null)
            {
                _zoomInButton.Dispose();
                _zoomInButton = null;
            }
        }
    }
}
