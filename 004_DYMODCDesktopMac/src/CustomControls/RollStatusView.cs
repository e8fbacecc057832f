/*
 * Shows a roll's status: the remaining-label count in a coloured badge, a not-in-printer notice
 * and a switch-label button. The layout comes from a nib, and SetControlProperties applies fixed
 * styles and text. InitializeBindings first sizes the badge for a large or small presentation,
 * then binds visibility, count text, badge colour and the button's command to a
 * RollStatusViewModel.
 */
using System;

using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.Converters;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels.PrinterInfo;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("RollStatusView")]
    public partial class RollStatusView : BaseBindableView<RollStatusViewModel>
    {
        /// <summary>
        /// Must equal the nib resource name that the base class loads to populate the outlets.
        /// </summary>
        protected override string NameOfNib
        {
            get
            {
                return "RollStatusView";
            }
        }

        public RollStatusView(NativeHandle handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public RollStatusView(NSCoder coder) : base(coder)
        {
        }

        [Export("initWithFrame:")]
        public RollStatusView(CGRect frameRect) : base(frameRect)
        {
        }

        public override void SetControlProperties()
        {
            // Starting colour for the badge; the IsLowLabels binding replaces it once bindings are
            // set up.
            _labelsRemainingBox.FillColor = UIColors.DYMOColor;

            _labelsRemainingCountLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody,
                                                     UIColors.Transparent,
                                                     UIColors.TextColor);

            _labelsRemainingLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody,
                                                UIColors.Transparent,
                                                UIColors.TextColor);

            _labelsRemainingLabel.StringValue = PaperSelectionLoc.LabelRemaining;
            _notInPrinterLabel.StringValue = PaperSelectionLoc.NotInPrinter;
            _switchLabelButton.StringValue = PaperSelectionLoc.SwitchLabel;
        }

        public override void InitializeBindings(System.Collections.Generic.ICollection<IDisposable> bindings)
        {
            // With no view model, no sizing or bindings are applied, and the nib's defaults
            // remain.
            if (ViewModel == null)
            {
                return;
            }

            // IsLarge is read once here, not bound, so a later change has no effect unless the
            // bindings are set up again.
            _labelsRemainingCountLabel.Font = NSFont.SystemFontOfSize(ViewModel.IsLarge ? 16 : 12, NSFontWeight.Bold);
            // Large gives a 16pt count in a 38×21 badge stacked vertically on CenterX with no
            // spacing; small gives 12pt in 30×16, laid out horizontally on CenterY with 8 points
            // between items.
            _labelsRemainingWidth.Constant = ViewModel.IsLarge ? 38 : 30;
            _labelsRemainingHeight.Constant = ViewModel.IsLarge ? 21 : 16;
            _labelsRemainingView.Orientation = ViewModel.IsLarge ? NSUserInterfaceLayoutOrientation.Vertical : NSUserInterfaceLayoutOrientation.Horizontal;
            _labelsRemainingView.Alignment = ViewModel.IsLarge ? NSLayoutAttribute.CenterX : NSLayoutAttribute.CenterY;
            _labelsRemainingView.Spacing = ViewModel.IsLarge ? 0 : 8;

            // Unlike RollInfoView, these Hide* properties map straight to Hidden with no inverse
            // converter.
            bindings.Add(Binding<bool>
                       .Create()
                       .FromSource(ViewModel, nameof(RollStatusViewModel.HideLabelsRemaining))
                       .ToDestination(_labelsRemainingView, nameof(_labelsRemainingView.Hidden))
                       .OneWay()
                       .OnMainThread()
                       .Bind());

            bindings.Add(Binding<bool>
                       .Create()
                       .FromSource(ViewModel, nameof(RollStatusViewModel.HideNotInPrinter))
                       .ToDestination(_notInPrinterView, nameof(_notInPrinterView.Hidden))
                       .OneWay()
                       .OnMainThread()
                       .Bind());

            bindings.Add(Binding<bool>
                       .Create()
                       .FromSource(ViewModel, nameof(RollStatusViewModel.HideSwitchLabel))
                       .ToDestination(_switchLabelButton, nameof(_switchLabelButton.Hidden))
                       .OneWay()
                       .OnMainThread()
                       .Bind());

            // The count arrives already formatted as a string, so the view does no number
            // formatting.
            bindings.Add(Binding<string>
                       .Create()
                       .FromSource(ViewModel, nameof(RollStatusViewModel.LabelsRemainingCount))
                       .ToDestination(_labelsRemainingCountLabel, nameof(_labelsRemainingCountLabel.StringValue))
                       .OneWay()
                       .OnMainThread()
                       .Bind());

            // BoolToNSColorConverter turns the IsLowLabels flag into one of the two given colours
            // for the badge fill.
            bindings.Add(Binding<NSColor>
                       .Create()
                       .FromSource(ViewModel, nameof(RollStatusViewModel.IsLowLabels))
                       .ToDestination(_labelsRemainingBox, nameof(_labelsRemainingBox.FillColor))
                       .WithConverter(new BoolToNSColorConverter(UIColors.LowLabels, UIColors.DYMOColor))
                       .OneWay()
                       .OnMainThread()
                       .Bind());

            // The command is bound rather than assigned, so replacing SwitchLabelCommand on the
            // view model updates the button.
            bindings.Add(Binding<System.Windows.Input.ICommand>
                       .Create()
                       .FromSource(ViewModel, nameof(RollStatusViewModel.SwitchLabelCommand))
                       .ToDestination(_switchLabelButton, nameof(_switchLabelButton.Command))
                       .OneWay()
                       .OnMainThread()
                       .Bind());
        }
    }
}
