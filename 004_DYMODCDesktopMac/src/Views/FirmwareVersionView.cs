/*
 * A nib-based view bound to a FirmwareVersionInfoViewModel that shows the current firmware version
 * as a small label. SetControlProperties styles the label. InitializeBindings hides the content
 * when the view model has no firmware info and keeps the label text in step with
 * FirmwareCurrentVersion, with updates applied on the main thread. The bindings go into the
 * caller's collection for later disposal.
 */
using System;
using System.Collections.Generic;

using AppKit;
using Foundation;
using ObjCRuntime;

using DYMO.DCDesktop.ViewModels.PrinterInfo;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;

namespace DYMO.DCDesktop.Mac.Views
{
    [Register ("FirmwareVersionView")]
    public partial class FirmwareVersionView : BaseBindableView<FirmwareVersionInfoViewModel>
    {
        #region Constructors

        [Export ("initWithCoder:")]
        public FirmwareVersionView (NSCoder coder) : base (coder)
        {
        }
        
        [Export ("initWithFrame:")]
        public FirmwareVersionView (CoreGraphics.CGRect frameRect) : base(frameRect)
        {
        }

        public FirmwareVersionView (NativeHandle handle) : base (handle)
        {
        }

        #endregion

        #region BaseBindableView overrides

        protected override string NameOfNib
        {
            get
            { 
                return "FirmwareVersionView";
            }
        }

        public override void SetControlProperties ()
        {
            _firmwareVersionLabel.SetLabelStyle (NSTextFieldExtension.EStyles.SmallLabel);
        }
        
        public override void InitializeBindings (ICollection<IDisposable> bindings) 
        {
            // With no view model, no bindings are created and the label keeps its nib text.
            if (ViewModel == null)
            {
                return;
            }
            // The value is inverted before it reaches Hidden. HasFirmwareInfo false makes Hidden
            // true, so the version is hidden whenever no firmware info is present.
            bindings.Add (Binding<bool>.Create ().FromSource (ViewModel, x => x.HasFirmwareInfo).ToDestination (_contentView, x => x.Hidden).WithConverter (new InverseBoolConverter ()).OneWay ().OnMainThread ().Bind ());
            // Each change to FirmwareCurrentVersion is copied into the label's StringValue on the
            // main thread. The binding is one way, so label edits never reach the view model.
            bindings.Add (Binding<string>.Create ().FromSource (ViewModel, x => x.FirmwareCurrentVersion).ToDestination (_firmwareVersionLabel, x => x.StringValue).OneWay ().OnMainThread ().Bind ());
        }

        #endregion
    }
}
