/*
 * Shows the roll loaded in a printer bay, loading its layout from a nib and binding its outlets to
 * a RollInfoViewModel. SetControlProperties applies fixed styles and localised text.
 * InitializeBindings then ties visibility, text and the nested status view to view-model
 * properties, with updates marshalled to the main thread. The roll-status child is driven by
 * handing it a RollStatusViewModel taken from this view's model.
 */
using System;

using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels.PrinterInfo;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("RollInfoView")]
    public partial class RollInfoView : BaseBindableView<RollInfoViewModel>
    {
        /// <summary>
        /// Must match the nib resource name, since the base class uses it to load the layout that
        /// fills the outlets.
        /// </summary>
        protected override string NameOfNib
        {
            get
            {
                return "RollInfoView";
            }
        }

        public RollInfoView(NativeHandle handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public RollInfoView(NSCoder coder) : base(coder)
        {
        }

        [Export("initWithFrame:")]
        public RollInfoView(CGRect frameRect) : base(frameRect)
        {
        }

        /// <summary>
        /// Sets values that never change, so it needs no view model.
        /// </summary>
        public override void SetControlProperties()
        {
            _labelTextField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody,
                                          UIColors.Transparent,
                                          UIColors.TextColor);

            _skuTextField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody,
                                        UIColors.Transparent,
                                        UIColors.TextColor);

            // The empty-bay text is set here, but InitializeBindings hides this label whenever a
            // view model is present.
            _isEmptyLabel.StringValue = PrinterStatusLoc.BayIsEmpty;
            _downloadTemplateButton.StringValue = PrinterStatusLoc.DownloadLabelTemplate;
        }

        /// <summary>
        /// Each binding goes into the caller's collection so that they can all be disposed together
        /// later.
        /// </summary>
        public override void InitializeBindings(System.Collections.Generic.ICollection<IDisposable> bindings)
        {
            // Without a view model nothing is bound, and the download button gets no command.
            if (ViewModel == null)
            {
                return;
            }

            _isEmptyLabel.Hidden = true;

            // InverseBoolConverter flips the value, so the roll details are hidden exactly when
            // IsRollValid is false.
            bindings.Add(Binding<bool>
                          .Create()
                          .FromSource(ViewModel, nameof(RollInfoViewModel.IsRollValid))
                          .ToDestination(_rollInfoContainer, nameof(_rollInfoContainer.Hidden))
                          .WithConverter(new InverseBoolConverter())
                          .OneWay()
                          .OnMainThread()
                          .Bind());

            // OnMainThread routes updates through the main thread, as AppKit views require, even
            // when the view model changes on another thread.
            bindings.Add(Binding<string>
                          .Create()
                          .FromSource(ViewModel, nameof(RollInfoViewModel.LongName))
                          .ToDestination(_labelTextField, nameof(_labelTextField.StringValue))
                          .OneWay()
                          .OnMainThread()
                          .Bind());

            bindings.Add(Binding<string>
                         .Create()
                         .FromSource(ViewModel, nameof(RollInfoViewModel.SkuDetails))
                         .ToDestination(_skuTextField, nameof(_skuTextField.StringValue))
                         .OneWay()
                         .OnMainThread()
                         .Bind());

            // Also inverted: the custom-label section appears only when IsUnknownConsumable is
            // true.
            bindings.Add(Binding<bool>
                             .Create()
                             .FromSource(ViewModel, nameof(RollInfoViewModel.IsUnknownConsumable))
                             .ToDestination(_customRollInfoContainer, nameof(_customRollInfoContainer.Hidden))
                             .WithConverter(new InverseBoolConverter())
                             .OneWay()
                             .OnMainThread()
                             .Bind());

            bindings.Add(Binding<string>
                         .Create()
                         .FromSource(ViewModel, nameof(RollInfoViewModel.SkuDetected))
                         .ToDestination(_customLabelDetectedTextField, nameof(_customLabelDetectedTextField.StringValue))
                         .OneWay()
                         .OnMainThread()
                         .Bind());

            // Assigning ViewModel on the child passes the status model down; a new RollStatusVM on
            // this model replaces the child's model.
            bindings.Add(Binding<RollStatusViewModel>
                         .Create()
                         .FromSource(ViewModel, nameof(RollInfoViewModel.RollStatusVM))
                         .ToDestination(_rollStatusView, nameof(_rollStatusView.ViewModel))
                         .OneWay()
                         .OnMainThread()
                         .Bind());

            // Assigned once rather than bound, so the button keeps whatever command the view model
            // had at bind time.
            _downloadTemplateButton.Command = ViewModel.DownloadLabelTemplateCommand;
        }
    }
}
