/*
 * Drives the property panel for a counter label object: it localizes and styles the panel's fields
 * inside three expanders, binds them to the view model's counter settings, and hands the embedded
 * border and text-format editors their data. Segues capture those child editors,
 * SetControlProperties prepares the controls and attaches the toggle handlers once, and
 * InitializeBindings connects fields to model properties and then syncs the prefix and suffix
 * switches from the current text. The prefix and suffix rows hide their text field and collapse a
 * height constraint when switched off, and expanding or collapsing a section changes ViewHeight by
 * that section's content height.
 */
using AppKit;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Formatters;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Mac.ViewControllers.Shared;
using DYMO.DCDesktop.ViewModels;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using Foundation;
using System;

namespace DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers.LabelObjectControllers
{
    /// <summary>
    /// Registers the class with the Objective-C runtime under this name so the interface file can
    /// create it; the generic base class supplies ViewModel, Bindings, ViewHeight and the
    /// SetControlProperties and InitializeBindings hooks overridden here.
    /// </summary>
    [Register("CounterObjectController")]
    public class CounterObjectController : BaseVMNoNewViewController<CounterLabelObjectViewModel>
    {
        #region Public properties
        /// <summary>
        /// Read only in SetControlProperties to fill the title, so it must be set before that runs;
        /// a null value leaves the title empty.
        /// </summary>
        public ILabelObjectCapabilities Capabilities { get; set; }
        #endregion Public properties

        #region Constructors
        /// <summary>
        /// All three constructors end in Initialize, so setup placed there runs however the
        /// controller is created.
        /// </summary>
        public CounterObjectController(ObjCRuntime.NativeHandle handle) : base(handle) { Initialize(); }

        [Export("initWithCoder:")]
        public CounterObjectController(NSCoder coder) : base(coder) { Initialize(); }

        /// <summary>
        /// Loads the interface named "CounterObject" from the main bundle.
        /// </summary>
        public CounterObjectController() : base("CounterObject", NSBundle.MainBundle) { Initialize(); }

        /// <summary>
        /// Currently empty; it is the shared hook for the three constructors.
        /// </summary>
        private void Initialize()
        {
        }

        #endregion


        #region View lifecycle
        
        protected override void SetControlProperties()
        {
            base.SetControlProperties();
            // A null Capabilities or a null DisplayName both give an empty title instead of
            // throwing.
            _counterTitle.StringValue = Capabilities?.DisplayName ?? string.Empty;

            _optionsExpander.HeaderText = DYMO.DCDesktop.Resources.Localization.EditPropertiesLoc.Options;
            _optionsExpander.ContentView = _counterOptionsStackView;
            // Removing the handler before adding it keeps one subscription if this method runs
            // again; a duplicate would change ViewHeight twice per toggle.
            _optionsExpander.OnValueChangeScroll -= ExpanderValueChanged;
            _optionsExpander.OnValueChangeScroll += ExpanderValueChanged;
            // Only the options section starts open; format and layout start collapsed, so
            // ExpanderValueChanged adds their height only when the user opens them.
            _optionsExpander.IsExpanded = true;

            _formatExpander.HeaderText = DYMO.DCDesktop.Resources.Localization.EditPropertiesLoc.Format;
            // Despite its name this outlet is an NSView, the container that shows the embedded
            // text-format editor.
            _formatExpander.ContentView = _textFormatEditingViewController;
            _formatExpander.OnValueChangeScroll -= ExpanderValueChanged;
            _formatExpander.OnValueChangeScroll += ExpanderValueChanged;
            _formatExpander.IsExpanded = false;

            _layoutExpander.HeaderText = DYMO.DCDesktop.Resources.Localization.EditPropertiesLoc.Layout;
            _layoutExpander.ContentView = _layoutContainerStackView;
            _layoutExpander.OnValueChangeScroll -= ExpanderValueChanged;
            _layoutExpander.OnValueChangeScroll += ExpanderValueChanged;
            _layoutExpander.IsExpanded = false;

            _startNumberLabel.StringValue = DYMO.DCDesktop.Resources.Localization.EditPropertiesLoc.StartNumber;
            _startNumberLabel.SetLabelStyle(Styles.NSTextFieldExtension.EStyles.SmallBody);
            _startNumberTextField.SetStyle(Styles.NSTextFieldExtension.EStyles.DYMOTextBox);
            _startNumberTextField.FocusRingType = NSFocusRingType.None;
            _startNumberTextField.Layer.CornerRadius = 3;
            // Restricts the start number to integer input; the allowed range is whatever the
            // formatter's parameterless constructor sets.
            _startNumberTextField.Formatter = new IntegerOnlyFormatter();

            _incrementLabel.StringValue = DYMO.DCDesktop.Resources.Localization.EditPropertiesLoc.Increment;
            _incrementLabel.SetLabelStyle(Styles.NSTextFieldExtension.EStyles.SmallBody);
            _incrementTextField.SetStyle(Styles.NSTextFieldExtension.EStyles.DYMOTextBox);
            _incrementTextField.FocusRingType = NSFocusRingType.None;
            _incrementTextField.Layer.CornerRadius = 3;
            _incrementTextField.Formatter = new IntegerOnlyFormatter();

            _prefixLabel.StringValue = DYMO.DCDesktop.Resources.Localization.EditPropertiesLoc.AddPrefix;
            _prefixLabel.SetLabelStyle(Styles.NSTextFieldExtension.EStyles.SmallBody);
            _prefixTextField.SetStyle(Styles.NSTextFieldExtension.EStyles.DYMOTextBox);
            _prefixTextField.FocusRingType = NSFocusRingType.None;
            _prefixTextField.Layer.CornerRadius = 3;

            _suffixLabel.StringValue = DYMO.DCDesktop.Resources.Localization.EditPropertiesLoc.AddSuffix;
            _suffixLabel.SetLabelStyle(Styles.NSTextFieldExtension.EStyles.SmallBody);
            _suffixTextField.SetStyle(Styles.NSTextFieldExtension.EStyles.DYMOTextBox);
            _suffixTextField.FocusRingType = NSFocusRingType.None;
            _suffixTextField.Layer.CornerRadius = 3;

            _leadingZerosLabel.StringValue = DYMO.DCDesktop.Resources.Localization.EditPropertiesLoc.PrintZeros;
            _leadingZerosLabel.SetLabelStyle(Styles.NSTextFieldExtension.EStyles.SmallBody);

            _numDigitsLabel.StringValue = DYMO.DCDesktop.Resources.Localization.EditPropertiesLoc.NumDigits;
            _numDigitsLabel.SetLabelStyle(Styles.NSTextFieldExtension.EStyles.SmallBody);
            _numDigitsTextField.SetStyle(Styles.NSTextFieldExtension.EStyles.DYMOTextBox);
            _numDigitsTextField.FocusRingType = NSFocusRingType.None;
            _numDigitsTextField.Layer.CornerRadius = 3;
            // The explicit bounds keep the digit count between 0 and Int32.MaxValue, so a negative
            // width cannot be typed.
            _numDigitsTextField.Formatter = new IntegerOnlyFormatter(0, Int32.MaxValue);

            // The toggle handlers are added with anonymous delegates that cannot be removed later,
            // so this flag is the only thing preventing a second set of handlers if
            // SetControlProperties runs again.
            if (!EventsCheckSuscribed)
            {
                SubscribeEventsChanged();
                EventsCheckSuscribed = true;
            }
        }

        protected override void InitializeBindings()
        {
            // Source paths such as "LabelObject.StartAt" are strings, so renaming a model property
            // breaks the binding without a compile error.
            Bindings.Add(Binding<int>.Create()
                .FromSource(ViewModel, "LabelObject.StartAt")
                .ToDestination(_startNumberTextField, nameof(_startNumberTextField.IntValue))
                .Quiet()
                .Bind());

            Bindings.Add(Binding<int>.Create()
                .FromSource(ViewModel, "LabelObject.Increment")
                .ToDestination(_incrementTextField, nameof(_incrementTextField.IntValue))
                .Quiet()
                .Bind());

            // One way from the switch to the text field: the field is hidden exactly when the
            // switch is off, and editing the field never changes the switch.
            Bindings.Add(Binding<bool>.Create()
                .FromSource(_prefixToggleSwitch, nameof(_prefixToggleSwitch.Checked))
                .ToDestination(_prefixTextField, nameof(_prefixTextField.Hidden))
                .WithConverter(new InverseBoolConverter())
                .OneWay()
                .Bind());

            // The prefix text itself is bound separately; the switch has no model property and is
            // derived from this text in RefreshCheckedItems.
            Bindings.Add(Binding<string>.Create()
                .FromSource(ViewModel, "LabelObject.Prefix")
                .ToDestination(_prefixTextField, nameof(_prefixTextField.StringValue))
                .Quiet()
                .Bind());

            Bindings.Add(Binding<bool>.Create()
                .FromSource(_suffixToggleSwitch, nameof(_suffixToggleSwitch.Checked))
                .ToDestination(_suffixTextField, nameof(_suffixTextField.Hidden))
                .WithConverter(new InverseBoolConverter())
                .OneWay()
                .Bind());

            // The suffix field edits the model's Postfix property.
            Bindings.Add(Binding<string>.Create()
                .FromSource(ViewModel, "LabelObject.Postfix")
                .ToDestination(_suffixTextField, nameof(_suffixTextField.StringValue))
                .Quiet()
                .Bind());

            // Declared without OneWay, so the switch both shows and changes the model's
            // leading-zeros flag.
            Bindings.Add(Binding<bool>.Create()
                .FromSource(ViewModel, "LabelObject.PrintLeadingZeros")
                .ToDestination(_leadingZerosToggleSwitch, nameof(_leadingZerosToggleSwitch.Checked))
                .Bind());

            // Hides the digit-count row whenever leading zeros are off, because the width only
            // matters when zeros are printed.
            Bindings.Add(Binding<bool>.Create()
                .FromSource(_leadingZerosToggleSwitch, nameof(_leadingZerosToggleSwitch.Checked))
                .ToDestination(_numberOfDigitsView, nameof(_numberOfDigitsView.Hidden))
                .WithConverter(new InverseBoolConverter())
                .OneWay()
                .Bind());

            // The digit-count field writes the model's TextWidth.
            Bindings.Add(Binding<int>.Create()
                .FromSource(ViewModel, "LabelObject.TextWidth")
                .ToDestination(_numDigitsTextField, nameof(_numDigitsTextField.IntValue))
                .Quiet()
                .Bind());

            // Runs after the bindings exist so the prefix and suffix switches match the loaded
            // object; for example Prefix "A-" turns the switch on, shows the field and sets its
            // row height to 30, while a null Prefix turns it off, empties the field and collapses
            // the row to 0.
            RefreshCheckedItems();

            // Binding for the text format editing panel
            Bindings.Add(Binding<BaseTextLabelObjectViewModel<ICounterObject>>.Create()
                .FromSource(this, nameof(ViewModel))
                .ToDestination(_textFormatEditingController, nameof(_textFormatEditingController.TextViewModel))
                .OneWay()
                .Bind());

            // Rotation flows back to the model when the segmented control raises OnValueChanged,
            // not on plain property changes.
            Bindings.Add(Binding<ERotation>.Create()
                .FromSource(ViewModel, "LabelObject.Rotation")
                .ToDestination(_rotationSegmentControl, nameof(_rotationSegmentControl.SelectedValueItem))
                .OnDestinationEvent(_rotationSegmentControl, nameof(_rotationSegmentControl.OnValueChanged))
                .Bind());

            // The label object itself is handed over as the border context, so the border editor
            // changes it directly through ISupportsBorder.
            Bindings.Add(Binding<ISupportsBorder>.Create()
                .FromSource(ViewModel, nameof(CounterLabelObjectViewModel.LabelObject))
                .ToDestination(_borderEditingController, nameof(_borderEditingController.BorderContext))
                .OneWay()
                .Bind());

            // The border editor also receives the label that contains this object.
            Bindings.Add(Binding<DYMO.LabelAPI.Interfaces.ILabel<DYMO.LabelAPI.Interfaces.ILayoutManager>>.Create()
                .FromSource(ViewModel, nameof(CounterLabelObjectViewModel.CurrentLabel))
                .ToDestination(_borderEditingController, nameof(_borderEditingController.Label))
                .OneWay()
                .Bind());
        }

        #endregion

        #region Prepare for segue
        /// <summary>
        /// Called as embedded content loads; it stores the child controllers so the bindings and
        /// expanders can reach them.
        /// </summary>
        public override void PrepareForSegue(NSStoryboardSegue segue, NSObject sender)
        {
            switch (segue.Identifier)
            {
                case "borderEditingSegue":
                    // The border editor is given its context and label right away, matching the
                    // values the border bindings later push.
                    _borderEditingController = segue.DestinationController as BorderEditingViewController;
                    _borderEditingController.BorderContext = ViewModel.LabelObject;
                    _borderEditingController.Label = ViewModel.CurrentLabel;
                    break;
                case "textFormatSegue":
                    // Only captured here; its TextViewModel arrives through the binding from
                    // ViewModel.
                    _textFormatEditingController = segue.DestinationController as TextFormatEditingController;
                    break;
            }
        }
        #endregion Prepare for segue

        #region Events

        /// <summary>
        /// Copies model values into the controls and derives each switch from whether its text is
        /// non-empty, since no model property stores the switch state.
        /// </summary>
        private void RefreshCheckedItems()
        {
            _startNumberTextField.IntValue = ViewModel.LabelObject.StartAt;

            _prefixToggleSwitch.Checked = !string.IsNullOrEmpty(ViewModel.LabelObject.Prefix);
            // A null prefix becomes an empty field, as StringValue is given an empty string rather
            // than null.
            _prefixTextField.StringValue = ViewModel.LabelObject.Prefix ?? string.Empty;
            _prefixTextField.Hidden = !_prefixToggleSwitch.Checked;

            _suffixToggleSwitch.Checked = !string.IsNullOrEmpty(ViewModel.LabelObject.Postfix);
            _suffixTextField.StringValue = ViewModel.LabelObject.Postfix ?? string.Empty;
            _suffixTextField.Hidden = !_suffixToggleSwitch.Checked;

            // Sizes both rows to match the switch states just set.
            UpdateHeightConstraints();
        }

        /// <summary>
        /// Must run only once; see the flag check in SetControlProperties.
        /// </summary>
        private void SubscribeEventsChanged()
        {
            _prefixToggleSwitch.OnValueChanged += delegate (object o, EventArgs s)
            {
                // Turning a switch off clears both the model and the field, so a hidden prefix
                // leaves no text on the object; turning it on only reopens an empty field.
                if (!_prefixToggleSwitch.Checked)
                {
                    ViewModel.LabelObject.Prefix = string.Empty;
                    _prefixTextField.StringValue = string.Empty;
                }
                // Called on both on and off so the row height follows the switch.
                UpdateHeightConstraints();
            };

            // Same rule as the prefix handler, applied to Postfix.
            _suffixToggleSwitch.OnValueChanged += delegate (object o, EventArgs s)
            {
                if (!_suffixToggleSwitch.Checked)
                {
                    ViewModel.LabelObject.Postfix = string.Empty;
                    _suffixTextField.StringValue = string.Empty;
                }
                UpdateHeightConstraints();
            };

        }

        /// <summary>
        /// A row is 30 points tall while its switch is on and 0 when off, which collapses the
        /// hidden field's space in the stack.
        /// </summary>
        private void UpdateHeightConstraints()
        {
            float textFieldHeight = 30f;

            _prefixHeightConst.Constant = _prefixToggleSwitch.Checked ? textFieldHeight : 0f;
            _suffixHeightConst.Constant = _suffixToggleSwitch.Checked ? textFieldHeight : 0f;
        }

        /// <summary>
        /// Adjusts the panel height by the expander's content height: with content 120 points tall,
        /// expanding adds 120 and collapsing subtracts 120. Senders that are not expanders are
        /// ignored.
        /// </summary>
        void ExpanderValueChanged(object sender, EventArgs e)
        {
            if (sender is CustomControls.ExpanderControl expander)
            {
                // The content frame height is cast to float before being added to ViewHeight.
                ViewHeight += (expander.IsExpanded ? 1 : -1) * (float)expander.ContentView.Frame.Size.Height;
            }
        }

        #endregion

        #region Fields
        /// <summary>
        /// Set only in PrepareForSegue and null until that segue has run; the bindings use them as
        /// destinations.
        /// </summary>
        private BorderEditingViewController _borderEditingController;
        private TextFormatEditingController _textFormatEditingController;

        /// <summary>
        /// False until SubscribeEventsChanged has attached the toggle handlers.
        /// </summary>
        private bool EventsCheckSuscribed;
        #endregion

        #region Outlets
        /// <summary>
        /// Outlets are connected from the interface file when the view loads; the names stay as the
        /// interface file expects.
        /// </summary>
        [Outlet]
        private NSView _borderEditingViewController { get; set; }

        [Outlet]
        private NSStackView _counterOptionsStackView { get; set; }

        [Outlet]
        private TitleTextField _counterTitle { get; set; }

        [Outlet]
        private ExpanderControl _formatExpander { get; set; }

        [Outlet]
        private NSTextField _incrementLabel { get; set; }

        [Outlet]
        private DYMOTextField _incrementTextField { get; set; }

        [Outlet]
        private NSStackView _layoutContainerStackView { get; set; }

        [Outlet]
        private ExpanderControl _layoutExpander { get; set; }

        [Outlet]
        private NSTextField _leadingZerosLabel { get; set; }

        [Outlet]
        private ToggleSwitch _leadingZerosToggleSwitch { get; set; }

        [Outlet]
        private NSView _numberOfDigitsView { get; set; }

        [Outlet]
        private NSTextField _numDigitsLabel { get; set; }

        [Outlet]
        private DYMOTextField _numDigitsTextField { get; set; }

        [Outlet]
        private ExpanderControl _optionsExpander { get; set; }

        /// <summary>
        /// Height of the prefix row, driven by UpdateHeightConstraints.
        /// </summary>
        [Outlet]
        private NSLayoutConstraint _prefixHeightConst { get; set; }

        [Outlet]
        private NSTextField _prefixLabel { get; set; }

        [Outlet]
        private DYMOTextField _prefixTextField { get; set; }

        [Outlet]
        private ToggleSwitch _prefixToggleSwitch { get; set; }

        [Outlet]
        private RotationSegmentedControl _rotationSegmentControl { get; set; }

        [Outlet]
        private NSTextField _startNumberLabel { get; set; }

        [Outlet]
        private DYMOTextField _startNumberTextField { get; set; }

        /// <summary>
        /// Height of the suffix row, driven by UpdateHeightConstraints.
        /// </summary>
        [Outlet]
        private NSLayoutConstraint _suffixHeightConst { get; set; }

        [Outlet]
        private NSTextField _suffixLabel { get; set; }

        [Outlet]
        private DYMOTextField _suffixTextField { get; set; }

        [Outlet]
        private ToggleSwitch _suffixToggleSwitch { get; set; }

        /// <summary>
        /// Container view for the text-format editor, used as the format expander's content.
        /// </summary>
        [Outlet]
        private NSView _textFormatEditingViewController { get; set; }

        /// <summary>
        /// Disposes every outlet declared above and sets it to null; the null checks skip outlets
        /// that were never connected and make a second call do nothing. The child controller fields
        /// are not touched here.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_borderEditingViewController != null)
            {
                _borderEditingViewController.Dispose();
                _borderEditingViewController = null;
            }

            if (_counterOptionsStackView != null)
            {
                _counterOptionsStackView.Dispose();
                _counterOptionsStackView = null;
            }

            if (_counterTitle != null)
            {
                _counterTitle.Dispose();
                _counterTitle = null;
            }

            if (_formatExpander != null)
            {
                _formatExpander.Dispose();
                _formatExpander = null;
            }

            if (_incrementLabel != null)
            {
                _incrementLabel.Dispose();
                _incrementLabel = null;
            }

            if (_incrementTextField != null)
            {
                _incrementTextField.Dispose();
                _incrementTextField = null;
            }

            if (_layoutContainerStackView != null)
            {
                _layoutContainerStackView.Dispose();
                _layoutContainerStackView = null;
            }

            if (_layoutExpander != null)
            {
                _layoutExpander.Dispose();
                _layoutExpander = null;
            }

            if (_leadingZerosLabel != null)
            {
                _leadingZerosLabel.Dispose();
                _leadingZerosLabel = null;
            }

            if (_leadingZerosToggleSwitch != null)
            {
                _leadingZerosToggleSwitch.Dispose();
                _leadingZerosToggleSwitch = null;
            }

            if (_numberOfDigitsView != null)
            {
                _numberOfDigitsView.Dispose();
                _numberOfDigitsView = null;
            }

            if (_numDigitsLabel != null)
            {
                _numDigitsLabel.Dispose();
                _numDigitsLabel = null;
            }

            if (_numDigitsTextField != null)
            {
                _numDigitsTextField.Dispose();
                _numDigitsTextField = null;
            }

            if (_optionsExpander != null)
            {
                _optionsExpander.Dispose();
                _optionsExpander = null;
            }

            if (_prefixLabel != null)
            {
                _prefixLabel.Dispose();
                _prefixLabel = null;
            }

            if (_prefixTextField != null)
            {
                _prefixTextField.Dispose();
                _prefixTextField = null;
            }

            if (_prefixToggleSwitch != null)
            {
                _prefixToggleSwitch.Dispose();
                _prefixToggleSwitch = null;
            }

            if (_rotationSegmentControl != null)
            {
                _rotationSegmentControl.Dispose();
                _rotationSegmentControl = null;
            }

            if (_startNumberLabel != null)
            {
                _startNumberLabel.Dispose();
                _startNumberLabel = null;
            }

            if (_startNumberTextField != null)
            {
                _startNumberTextField.Dispose();
                _startNumberTextField = null;
            }

            if (_suffixLabel != null)
            {
                _suffixLabel.Dispose();
                _suffixLabel = null;
            }

            if (_suffixTextField != null)
            {
                _suffixTextField.Dispose();
                _suffixTextField = null;
            }

            if (_suffixToggleSwitch != null)
            {
                _suffixToggleSwitch.Dispose();
                _suffixToggleSwitch = null;
            }

            if (_textFormatEditingViewController != null)
            {
                _textFormatEditingViewController.Dispose();
                _textFormatEditingViewController = null;
            }

            // The two height constraints are released last, after the views.
            if (_prefixHeightConst != null)
            {
                _prefixHeightConst.Dispose();
                _prefixHeightConst = null;
            }

            if (_suffixHeightConst != null)
            {
                _suffixHeightConst.Dispose();
                _suffixHeightConst = null;
            }
        }
        #endregion
    }
}
