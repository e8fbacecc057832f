/*
 * Runs the print settings dialog for a label: it loads its controls from the "PrintSettingsRegion"
 * NIB and binds them to a PrintRegionViewModel, which holds all settings and commands.
 * SetControlProperties gives the label viewer its scroll views, then styles the controls and sets
 * starting values. InitializeBindings links each control to a view-model property, and the print
 * button to PrintCommand. RangeRadio_Activated keeps the custom-range text field and the view
 * model's range flags in step when a range radio is clicked. Close, cancel and print act only
 * through view-model commands.
 */
using System;
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using DYMO.Application.Mac.Helpers;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Misc;
using DYMO.Application.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using DYMO.DCDesktop.Services;
using DYMO.DCDesktop.Mac.Converters;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Helpers;
using DYMO.DCDesktop.Mac.Styles;
using SkiaSharp;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Skia;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs
{
    public partial class PrintSettingsRegionController : BaseVMNoNewViewController<PrintRegionViewModel>
    {
        #region Constructor
        /// <summary>
        /// Constructors needed because this dialog is defined in a NIB file.
        /// </summary>
        #region Called when created from unmanaged code

        public PrintSettingsRegionController(NativeHandle handle) : base(handle)
        {
            this.Initialize();
        }

        /// <summary>
        /// Lets the Objective-C runtime build the controller when it is unarchived from a NIB or
        /// storyboard.
        /// </summary>
        [Export("initWithCoder:")]
        public PrintSettingsRegionController(NSCoder coder) : base(coder)
        {
            this.Initialize();
        }

        #endregion

        #region Call to load from the XIB/NIB file
        /// <summary>
        /// Loads the "PrintSettingsRegion" interface from the main bundle; all outlets used below
        /// come from it.
        /// </summary>
        public PrintSettingsRegionController() : base("PrintSettingsRegion", NSBundle.MainBundle)
        {
            this.Initialize();
        }

        /// <summary>
        /// Empty, but every constructor calls it, so code added here runs however the controller is
        /// created.
        /// </summary>
        private void Initialize()
        {
        }

        #endregion
        #endregion
        protected override void SetControlProperties()
        {
            // The viewer gets its scroll view and content view before InitializeControlSettings
            // sets its ScaleToFit and MaxContentSize.
            _labelViewer.ScrollView = this._scrollView;
            _labelViewer.ScrollContentView = this._scrollContentView;
            
            this.InitializeControlSettings();
        }
        #region binding init

        protected override void InitializeBindings()
        {
            // One-way, so the preview follows CurrentLabel but never writes back to the view
            // model.
            this.Bindings.Add(Binding<ILabel<ILayoutManager>>.Create()
                .FromSource(ViewModel, nameof(PrintRegionViewModel.CurrentLabel))
                .ToDestination(_labelViewer, nameof(_labelViewer.Label))
                .OneWay().Bind());

            // A null PrinterError is shown as empty text through NullToEmptyStringConverter.
            this.Bindings.Add(Binding<string>.Create()
                .FromSource(ViewModel, nameof(PrintRegionViewModel.PrinterError))
                .ToDestination(_errorString, nameof(_errorString.StringValue))
                .WithConverter(new NullToEmptyStringConverter())
                .OneWay().Bind());

            // The error icon's Hidden flag comes from the same PrinterError string, so the icon
            // and the message change together.
            this.Bindings.Add(Binding<bool>.Create()
                .FromSource(ViewModel, nameof(PrintRegionViewModel.PrinterError))
                .ToDestination(_errorImage, nameof(_errorImage.Hidden))
                .WithConverter(new IsEmptyStringConverter())
                .OneWay().Bind());

            // No OneWay() is called here, unlike the preview and error bindings; the stepper's 1
            // to 500 limits are set in InitializeControlSettings.
            this.Bindings.Add(Binding<int>.Create()
                .FromSource(ViewModel, nameof(PrintRegionViewModel.NumCopies))
                .ToDestination(_copiesStepper, nameof(_copiesStepper.Value))
                .Bind());

            // Each of the three range radios is bound to its own bool flag through
            // BoolToCellStateConverter(false); RangeRadio_Activated also changes these flags
            // directly.
            this.Bindings.Add(Binding<NSCellStateValue>.Create()
                .FromSource(ViewModel, nameof(PrintRegionViewModel.PrintAll))
                .ToDestination(_allRangeRadio, nameof(_allRangeRadio.State))
                .WithConverter(new BoolToCellStateConverter(false))
                .Bind());

            this.Bindings.Add(Binding<NSCellStateValue>.Create()
                .FromSource(ViewModel, nameof(PrintRegionViewModel.PrintCurrent))
                .ToDestination(_currentRangeRadio, nameof(_currentRangeRadio.State))
                .WithConverter(new BoolToCellStateConverter(false))
                .Bind());

            this.Bindings.Add(Binding<NSCellStateValue>.Create()
                .FromSource(ViewModel, nameof(PrintRegionViewModel.PrintRange))
                .ToDestination(_customRangeRadio, nameof(_customRangeRadio.State))
                .WithConverter(new BoolToCellStateConverter(false))
                .Bind());

            // The text field's Enabled state is also set directly in InitializeControlSettings and
            // RangeRadio_Activated, so all three places affect it.
            this.Bindings.Add(Binding<bool>.Create()
                .FromSource(ViewModel, nameof(PrintRegionViewModel.PrintRange))
                .ToDestination(_customRangeTextField, nameof(_customRangeTextField.Enabled))
                .OneWay().Bind());
            
            // Source and destination are reversed here: the text field is the source, and its text
            // is copied into PrintRangeText when the field raises OnValueChanged.
            this.Bindings.Add(Binding<string>.Create()
                .FromSource(_customRangeTextField, nameof(_customRangeTextField.StringValue))
                .ToDestination(ViewModel, nameof(PrintRegionViewModel.PrintRangeText))
                .OnSourceEvent(_customRangeTextField, nameof(_customRangeTextField.OnValueChanged))
                .Bind());

            // The message and the icon below are both driven from PrintRangeHasErrors through the
            // same converter, so they show and hide together.
            this.Bindings.Add(Binding<bool>.Create()
                .FromSource(ViewModel, nameof(PrintRegionViewModel.PrintRangeHasErrors))
                .ToDestination(_printRangeHasErrors, nameof(_printRangeHasErrors.Hidden))
                .WithConverter(new InverseBoolConverter())
                .OneWay().Bind());

            this.Bindings.Add(Binding<bool>.Create()
                .FromSource(ViewModel, nameof(PrintRegionViewModel.PrintRangeHasErrors))
                .ToDestination(_printRangeErrorImage, nameof(_printRangeErrorImage.Hidden))
                .WithConverter(new InverseBoolConverter())
                .OneWay().Bind());

            // Mirroring feeds both the toggle and, in the next binding, the preview, so flipping
            // the toggle also mirrors the shown label.
            this.Bindings.Add(Binding<bool>.Create()
                 .FromSource(ViewModel, nameof(PrintRegionViewModel.IsMirrored))
                 .ToDestination(_mirrorToggle, nameof(_mirrorToggle.Checked))
                 .Bind());

            this.Bindings.Add(Binding<bool>.Create()
                .FromSource(ViewModel, nameof(PrintRegionViewModel.IsMirrored))
                .ToDestination(_labelViewer, nameof(_labelViewer.IsMirrored))
                .OneWay().Bind());

            this.Bindings.Add(Binding<bool>.Create()
                .FromSource(ViewModel, nameof(PrintRegionViewModel.ShowHighSpeedOption))
                .ToDestination(_printQualityCombo, nameof(_printQualityCombo.ShowHighSpeedOption))
                .OneWay().Bind());
            
            this.Bindings.Add(Binding<bool>.Create()
                .FromSource(ViewModel, nameof(PrintRegionViewModel.NumCopies))
                .ToDestination(_collateToggle, nameof(_collateToggle.Enabled))
                .WithConverter(new IntOneToBoolConverter())
                .OneWay().Bind());

            this.Bindings.Add(Binding<bool>.Create()
                .FromSource(ViewModel, nameof(PrintRegionViewModel.Collate))
                .ToDestination(_collateToggle, nameof(_collateToggle.Checked))
                .Bind());
            
            this.Bindings.Add(Binding<bool>.Create()
                .FromSource(ViewModel, nameof(PrintRegionViewModel.AutoCut))
                .ToDestination(_autoCutToggle, nameof(_autoCutToggle.Checked))
                .Bind());
            
            // The whole auto-cut box, not just the toggle, is shown or hidden from
            // IsAutoCutterSupported.
            this.Bindings.Add(Binding<bool>.Create()
                .FromSource(ViewModel, nameof(PrintRegionViewModel.IsAutoCutterSupported))
                .ToDestination(_autoCutBox, nameof(_autoCutBox.Hidden))
                .WithConverter(new InverseBoolConverter())
                .Bind());

            this.Bindings.Add(Binding<EDesktopPrintQuality>.Create()
                .FromSource(ViewModel, nameof(PrintRegionViewModel.PrintQuality))
                .ToDestination(_printQualityCombo, nameof(_printQualityCombo.SelectedItem))
                .Bind());
            
            // The print-quality box's visibility depends on IsLabelwriterPrinter, while
            // ShowHighSpeedOption separately controls which choices the combo offers.
            this.Bindings.Add(Binding<bool>.Create()
                .FromSource(ViewModel, nameof(PrintRegionViewModel.IsLabelwriterPrinter))
                .ToDestination(_printQualityBox, nameof(_printQualityBox.Hidden))
                .WithConverter(new InverseBoolConverter())
                .Bind());
            
            // Clicking the print button runs PrintCommand; RangeRadio_Activated also sets the
            // button's Enabled state from PrintCommand.CanExecute.
            this.Bindings.Add(CommandBinding
                .Create()
                .When(_printButton)
                .Execute(ViewModel.PrintCommand)
                .Bind());
        }
        #endregion

        #region Control init

        /// <summary>
        /// Runs after the viewer is given its scroll views; it applies strings, colours, styles,
        /// limits and event handlers, reading the ViewModel for starting states.
        /// </summary>
        private void InitializeControlSettings()
        {
            this.InitializeStrings();

            // In AppKit, WantsLayer must be true before Layer exists; otherwise the background
            // colour and corner-radius settings would have no layer to act on.
            this.View.WantsLayer = true;
            this.View.Layer.BackgroundColor = UIColors.UIMain.CGColor;
            this.View.Layer.CornerRadius = 5;

            this._topBox.WantsLayer = true;
            this._topBox.Layer.BackgroundColor = UIColors.UIMain.CGColor;

            this._leftBox.WantsLayer = true;
            this._leftBox.Layer.BackgroundColor = UIColors.UIDetailColor.CGColor;
            
            this._bottomBox.WantsLayer = true;
            this._bottomBox.Layer.BackgroundColor = UIColors.UIDetailColor.CGColor;

            this._previewBox.WantsLayer = true;
            this._previewBox.Layer.BackgroundColor = UIColors.LECBackground.CGColor;

            this._copiesStepper.Enabled = true;

            this._headerLabel.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine);
            this._copiesLabel.SetLabelStyle(NSTextFieldExtension.EStyles.Body);
            this._mirrorLabel.SetLabelStyle(NSTextFieldExtension.EStyles.Body);
            this._printQualityLabel.SetLabelStyle(NSTextFieldExtension.EStyles.Body);
            this._rangeLabel.SetLabelStyle(NSTextFieldExtension.EStyles.Body);
            this._collateLabel.SetLabelStyle(NSTextFieldExtension.EStyles.Body);
            this._autoCutLabel.SetLabelStyle(NSTextFieldExtension.EStyles.Body);

            this._printButton.Style = DYMOButton.EDYMOButtonStyle.Primary;
            this._cancelButton.Style = DYMOButton.EDYMOButtonStyle.Secondary;
            
            this._errorString.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBodyError, UIColors.Transparent);

            this._printRangeHasErrors.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBodyError, UIColors.Transparent);
            
            // The copy count is kept between 1 and 500 by the stepper itself.
            this._copiesStepper.MinValue = 1;
            this._copiesStepper.MaxValue = 500;

            var mainWindow = MainWindowController.SharedInstance().Window;

            _labelViewer.ScaleToFit = false;
            // The preview is capped at 40% of the main window's width and 70% of its height; for
            // example, a 1000 by 800 window gives a 400 by 560 maximum.
            _labelViewer.MaxContentSize = new CGSize((double)mainWindow.Frame.Width * 0.4, (double)mainWindow.Frame.Height * 0.7);
            
            // Close and cancel do the same thing: both run CloseCommand with a null parameter.
            this._closeButton.Activated += (o, a) => ViewModel.CloseCommand.Execute(null);
            this._cancelButton.Activated += (o, a) => ViewModel.CloseCommand.Execute(null);

            // One chained assignment sets all four range controls, so a single-label document
            // disables every range choice and the custom-range field.
            this._allRangeRadio.Enabled = this._customRangeRadio.Enabled = this._currentRangeRadio.Enabled = 
                this._customRangeTextField.Enabled = !ViewModel.IsSingleLabel;

            this._collateToggle.Enabled = ViewModel.NumCopies > 1;

            // All three radios share one handler, which reads the states of every radio instead of
            // relying on the sender.
            this._allRangeRadio.Activated += RangeRadio_Activated;
            this._currentRangeRadio.Activated += RangeRadio_Activated;
            this._customRangeRadio.Activated += RangeRadio_Activated;

            // The three radios are forced to the Aqua appearance, whatever appearance the rest of
            // the view uses.
            this._allRangeRadio.Appearance = NSAppearance.GetAppearance(NSAppearance.NameAqua);
            this._currentRangeRadio.Appearance = NSAppearance.GetAppearance(NSAppearance.NameAqua);
            this._customRangeRadio.Appearance = NSAppearance.GetAppearance(NSAppearance.NameAqua);
            this._customRangeTextField.EnableUndoServiceNotification = false;
            this._customRangeTextField.FocusRingType = NSFocusRingType.None;
        }

        /// <summary>
        /// Fills labels, button texts, the auto-cut tooltip and the invalid-range message from the
        /// localized resource classes.
        /// </summary>
        private void InitializeStrings()
        {
            this._headerLabel.StringValue = PreferencesLoc.PrinterSettings;
            this._printButton.Text = PrintSettingsLoc.Print;
            this._cancelButton.Text = PreferencesLoc.Cancel;

            this._copiesLabel.StringValue = PreferencesLoc.Copies;
            this._mirrorLabel.StringValue = PreferencesLoc.Mirror;
            this._printQualityLabel.StringValue = PreferencesLoc.PrintQuality;
            this._rangeLabel.StringValue = PrintSettingsLoc.Range;
            this._collateLabel.StringValue = PreferencesLoc.Collate;
            this._autoCutLabel.StringValue = PreferencesLoc.AutoCut;
            this._autoCutTooltip.ToolTip = PreferencesLoc.AutoCutTooltip;

            this._allRangeRadio.Title = PrintSettingsLoc.All;
            this._currentRangeRadio.Title = PrintSettingsLoc.Current;
            // The custom-range radio gets an empty title, so the custom range text field is the
            // only text beside it.
            this._customRangeRadio.Title = string.Empty;

            this._printRangeHasErrors.StringValue = PrintSettingsLoc.InvalidRange;
        }

        #endregion
        #region events

        /// <summary>
        /// Keeps the custom range field and the view model's range state consistent when a range
        /// radio is clicked.
        /// </summary>
        private void RangeRadio_Activated(object sender, EventArgs e)
        {
            // When All or Current is on, the custom range no longer applies, so the field is
            // cleared and loses focus.
            if (_allRangeRadio.State == NSCellStateValue.On ||
                _currentRangeRadio.State == NSCellStateValue.On)
            {
                //disable the text field, it is irrelevant while the corresponding radio button is selected
                _customRangeTextField.Enabled = false;
                _customRangeTextField.StringValue = string.Empty;
                _customRangeTextField.ResignFirstResponder();

                // Both flags are reset so the range error message and icon bound to
                // PrintRangeHasErrors no longer reflect an abandoned custom range.
                ViewModel.PrintRange = false;
                ViewModel.PrintRangeHasErrors = false;
            }
            else if (_customRangeRadio.State == NSCellStateValue.On)
            {
                //custom range selected.
                ViewModel.PrintRangeSelectedCommand.Execute(null);
                // The command runs first, so the field is then filled with PrintRangeText as the
                // view model holds it after the command.
                _customRangeTextField.Enabled = true;
                _customRangeTextField.StringValue = ViewModel.PrintRangeText;
                _customRangeTextField.BecomeFirstResponder();
                // The print button is updated here straight from PrintCommand.CanExecute, so it
                // reflects the custom range as soon as that option is chosen.
                this._printButton.Enabled = ViewModel.PrintCommand.CanExecute(null);
            }
        }
        #endregion

        /// <summary>
        /// Each time the view appears, its window is made transparent; the view's own background
        /// and 5-point corner radius are set in InitializeControlSettings.
        /// </summary>
        public override void ViewWillAppear()
        {
            base.ViewWillAppear();

            this.View.Window.MakeTransparent();
        }
    }
}
