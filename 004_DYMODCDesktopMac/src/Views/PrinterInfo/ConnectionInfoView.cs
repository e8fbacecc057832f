using System;
using System.Collections.Generic;
using AppKit;
using CoreAnimation;
using CoreGraphics;
using DYMO.DCDesktop.Mac.Converters;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Helpers;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.ViewModels.PrinterInfo;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.Views.PrinterInfo
{
    /// <summary>
    /// Shows a printer's connection text and icon; built the same way as the battery view, from the
    /// nib named by NameOfNib.
    /// </summary>
    [Register("ConnectionInfoView")]
    public class ConnectionInfoView : BaseBindableView<ConnectionInfoViewModel>
    {
#region Constructors

        [Export("initWithCoder:")]
        public ConnectionInfoView(NSCoder coder) : base(coder)
        {
            // Note: this .ctor should not contain any initialization logic,
            // All UI setup should be performed in the SetControlProperties method
        }


        [Export("initWithFrame:")]
        public ConnectionInfoView(CGRect frameRect) : base(frameRect)
        {
            // Note: this .ctor should not contain any initialization logic,
            // All UI setup should be performed in the SetControlProperties method
        }

        // Called when created from unmanaged code
        public ConnectionInfoView(NativeHandle handle) : base(handle)
        {
        }

#endregion

        #region Members

        protected override string NameOfNib
        {
            get
            {
                // Must match the nib file name, or the outlets stay unconnected.
                return "ConnectionInfoView";
            }
        }

        [Outlet]
        private NSImageView _connectionStatusIcon { get; set; }

        [Outlet]
        private NSTextField _connectionStatusLabel { get; set; }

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
			_connectionStatusLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallLabel);
        }

        /// <summary>
        /// Initializes the bindings.
        /// </summary>
        public override void InitializeBindings(ICollection<IDisposable> bindings)
        {
			// With no view model the label and icon keep whatever the nib shows.
			if(ViewModel == null) return;
			// Both bindings are one-way and delivered on the main thread, since AppKit controls
			// may only be updated there.
			bindings.Add(Binding<string>.Create().FromSource(ViewModel, "ConnectionStatus").ToDestination(_connectionStatusLabel, "StringValue").OneWay().OnMainThread().Bind());
			// StatusIcon is turned into a named image by the converter; the icon control only ever
			// receives an NSImage.
			bindings.Add(Binding<NSImage>.Create().FromSource(ViewModel, "StatusIcon").ToDestination(_connectionStatusIcon, "Image").WithConverter(new PrinterStatusIconToNSImageConverter()).OneWay().OnMainThread().Bind());
        }

        /// <summary>
        /// Each outlet is disposed and nulled once; calling this again is harmless.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_connectionStatusLabel != null)
            {
                _connectionStatusLabel.Dispose();
                _connectionStatusLabel = null;
            }

            if (_connectionStatusIcon != null)
            {
                _connectionStatusIcon.Dispose();
                _connectionStatusIcon = null;
            }
        }

        #endregion
    }
}
