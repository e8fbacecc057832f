using System;
using System.Collections.Generic;
using AppKit;
using CoreAnimation;
using CoreGraphics;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.ViewModels.PrinterInfo;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using Foundation;
using ObjCRuntime;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.DCDesktop.Mac.Converters;

namespace DYMO.DCDesktop.Mac.Views.PrinterInfo
{
    /// <summary>
    /// Hosts the battery icon and level text for one printer; the layout comes from the nib named
    /// by NameOfNib, and every binding stays one-way from the view model.
    /// </summary>
    [Register("BatteryInfoView")]
    public class BatteryInfoView : BaseBindableView<BatteryInfoViewModel>
    {
#region Constructors

        [Export("initWithCoder:")]
        public BatteryInfoView(NSCoder coder) : base(coder)
        {
            // Note: this .ctor should not contain any initialization logic,
            // All UI setup should be performed in the SetControlProperties method
        }


        [Export("initWithFrame:")]
        public BatteryInfoView(CGRect frameRect) : base(frameRect)
        {
            // Note: this .ctor should not contain any initialization logic,
            // All UI setup should be performed in the SetControlProperties method
        }

        // Called when created from unmanaged code
        public BatteryInfoView(NativeHandle handle) : base(handle)
        {
        }

#endregion

        #region Members

        protected override string NameOfNib
        {
            get
            {
                // Must match the nib file name exactly, or the outlets below are never connected
                // and stay null.
                return "BatteryInfoView";
            }
        }

        [Outlet]
        private NSImageView _batteryStateIcon { get; set; }

        [Outlet]
        private NSTextField _batteryStateLabel { get; set; }

        [Outlet]
        private NSView _contentView { get; set; }

        #endregion

        #region Event Handlers

        #endregion

        #region Public/Private Methods

        /// <summary>
        /// Sets the control properties.
        /// UI properties such as fonts, colors and alignment are changed at this point.
        /// </summary>
        public override void SetControlProperties()
        {
			// Runs before bindings, so the label style is in place before the first level text
			// arrives.
			_batteryStateLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallLabel);
        }

        /// <summary>
        /// Initializes the bindings.
        /// </summary>
        public override void InitializeBindings(ICollection<IDisposable> bindings)
        {
			// Without a view model there is nothing to bind, so the outlets keep their nib state.
			if (ViewModel == null) return;
			// The view is hidden when the battery is not available, so the bound flag is inverted:
			// IsAvailable false gives Hidden true.
			bindings.Add(Binding<bool>.Create().FromSource(ViewModel, "IsAvailable").ToDestination(_contentView, "Hidden").WithConverter(new InverseBoolConverter()).OneWay().OnMainThread().Bind());
			bindings.Add(Binding<NSImage>.Create().FromSource(ViewModel, "Status").ToDestination(_batteryStateIcon, "Image").WithConverter(new BatteryStatusIconToNSImageConverter()).OneWay().OnMainThread().Bind());
			// LevelPercentage is already a string, so no converter is needed; all three bindings
			// marshal to the main thread because AppKit controls must only be touched there.
			bindings.Add(Binding<string>.Create().FromSource(ViewModel, "LevelPercentage").ToDestination(_batteryStateLabel, "StringValue").OneWay().OnMainThread().Bind());
        }

        /// <summary>
        /// Disposes each outlet once and nulls it, so a second call does nothing.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_contentView != null)
            {
                _contentView.Dispose();
                _contentView = null;
            }

            if (_batteryStateIcon != null)
            {
                _batteryStateIcon.Dispose();
                _batteryStateIcon = null;
            }

            if (_batteryStateLabel != null)
            {
                _batteryStateLabel.Dispose();
                _batteryStateLabel = null;
            }
        }

        #endregion
    }
}
