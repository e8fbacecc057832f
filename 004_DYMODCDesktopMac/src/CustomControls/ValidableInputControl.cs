using DYMO.Application.Mac.Styles;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.DCDesktop.Mac.Converters;
using DYMO.DCDesktop.Mac.Formatters;
using DYMO.DCDesktop.Mac.Helpers;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using AppKit;
using Foundation;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("ValidableInputControl")]
    public class ValidableInputControl : BaseCustomView, IPropertyChangedNotification
    {
        #region Private fields

        private bool _restrictLengthToMaxChars = true;
        private StringToCharCountStringConverter _counterConverter;
        private bool _hideCounter;
        private uint _maxChars;
        #endregion

        #region Event

        /// <summary>
        /// This event is raised when the Input field value has changed
        /// </summary>
        public event EventHandler OnValueChanged;

        #endregion

        #region Properties

        protected override string NameOfNib {
            get => nameof(ValidableInputControl);
        }

        #endregion

        #region Designable Properties

        /// <summary>
        /// Set the input field value
        /// </summary>
        public string InputValue {
            // The value comes straight from the field, so it always matches what the user sees.
            get => _inputField.StringValue;

            set {
                // An identical value is ignored, so setting the same text does not raise
                // OnValueChanged again.
                if (_inputField.StringValue == value)
                    return;

                // A value set from code updates the counter and raises OnValueChanged, just as
                // typing does.
                _inputField.StringValue = value;
                SetCounterText(value);
                this.OnValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Sets the height of the input field
        /// </summary>
        [Export("inputFieldHeight"), Browsable(true), DisplayName("InputFieldHeight")]
        public NFloat InputFieldHeight {
            // The getter returns the laid-out frame height. After the setter changes the
            // constraint, reading it back can give the old height until the next layout pass.
            get => _inputField.Frame.Height;
            set => _heightConstraint.Constant = value;
        }

        /// <summary>
        /// Gets or sets IsMultiLine value of the input field
        /// </summary>
        public bool IsMultiline { get => _inputField.IsMultiline; set => _inputField.IsMultiline = value; }

        /// <summary>
        /// Sets whether the location of number of chars left should be visible or not
        /// </summary>
        [Export("hideCounter"), Browsable(true), DisplayName("HideCounter")]
        public bool HideCounter {
            get => _hideCounter;

            set {
                if (_hideCounter == value)
                    return;

                // The flag and the label's Hidden state are always assigned together.
                _counterLabel.Hidden = _hideCounter = value;
            }
        }

        /// <summary>
        /// Sets the invalid state of the controll. This method has no effect on the internal state of the control,
        /// it just shows and hides the border outside the control
        /// </summary>
        public bool IndicateIsValid {
            // True means valid: the error box is hidden. When invalid, the field is highlighted,
            // and its HighlightedColor is Negative.
            get => _errorBox.Hidden;

            set {
                _errorBox.Hidden = value;
                _inputField.Highlighted = !value;
            }
        }

        /// <summary>
        /// Gets or sets the control title value
        /// </summary>
        public string Title {
            get => _titleLabel.StringValue;
            set => _titleLabel.StringValue = value;
        }

        /// <summary>
        /// Gets or sets whether the input character count is checked if it exceeds max chars or not
        /// </summary>
        public bool RestrictLengthToMaxChars {
            get => _restrictLengthToMaxChars;
            set {
                _restrictLengthToMaxChars = value;
                UpdateInputFieldFormatter();
            }
        }
        
        /// <summary>
        /// Gets or sets the maximum number of characters in the input field
        /// </summary>
        public uint MaxChars {
            get => _maxChars;

            set {
                // Skipping an unchanged value avoids rebuilding the converter and the formatter.
                if (_maxChars == value)
                    return;

                _maxChars = value;
                // Zero means no limit: there is no counter converter and no length formatter, and
                // the counter label is hidden. The converter must be replaced before
                // SetCounterText so the counter uses the new limit.
                _counterConverter = value == 0 ? null : new StringToCharCountStringConverter((int)value);
                UpdateInputFieldFormatter();
                SetCounterText(this.InputValue);
                // The counter shows only when a limit exists and HideCounter is false.
                _counterLabel.Hidden = HideCounter || value == 0;
            }
        }

        /// <summary>
        /// Gets or sets the message to be presented when the value is marked as invalid
        /// </summary>
        public string ErrorText {
            get => _errorLabel.StringValue;
            set => _errorLabel.StringValue = value;
        }

        #endregion

        #region Constructor

        public ValidableInputControl(ObjCRuntime.NativeHandle handle) : base(handle) => Initialize();

        /// <summary>
        /// Used when created in designer
        /// </summary>
        [Export("initWithCoder:")]
        public ValidableInputControl(Foundation.NSCoder coder) : base(coder) => Initialize();

        [Export("initWithFrame:")]
        public ValidableInputControl(CoreGraphics.CGRect frameRect) : base(frameRect) => Initialize();

        /// <summary>
        /// The title and error text start with localized defaults, which callers can override
        /// through Title and ErrorText.
        /// </summary>
        private void Initialize()
        {
            _titleLabel.StringValue = EditPropertiesLoc.Text;
            _titleLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);

            _errorLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBodyError);
            _counterLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBodyDisable);
            _inputField.SetLabelStyle(NSTextFieldExtension.EStyles.DYMOTextBox);
            _inputField.HighlightedColor = UIColors.Negative;
            _inputField.FocusRingType = NSFocusRingType.None;
            _inputField.Editable = true;
        
            _inputField.Changed += OnInputFieldChanged;
            _errorLabel.StringValue = EditPropertiesLoc.InvalidData;
        }

        /// <summary>
        /// Handlers run before the counter is refreshed for the new text.
        /// </summary>
        private void OnInputFieldChanged(object sender, EventArgs e)
        {
            this.OnValueChanged?.Invoke(this, EventArgs.Empty);
            this.SetCounterText(this.InputValue);
        }

        private void SetCounterText(string text)
        {
            // With no limit set, the counter label keeps whatever text it already has.
            if (_counterConverter == null)
                return;

            _counterLabel.StringValue = _counterConverter.PropertyGetConverter(text);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Detaching the handler stops a disposed control from receiving change events.
            if (disposing)
                _inputField.Changed -= OnInputFieldChanged;
        }

        #endregion

        /// <summary>
        /// Length is enforced only when MaxChars is non-zero and RestrictLengthToMaxChars is true.
        /// Example: with MaxChars 10 and no restriction, more than 10 characters can be typed while
        /// the counter is still shown.
        /// </summary>
        private void UpdateInputFieldFormatter() => _inputField.Formatter = MaxChars != 0 && RestrictLengthToMaxChars ? new MaxLengthFormatter(MaxChars) : null;

        #region Outlets

        [Outlet]
        private NSTextField _counterLabel { get; set; }

        [Outlet]
        private NSView _errorBox { get; set; }

        [Outlet]
        private NSTextField _errorLabel { get; set; }

        [Outlet]
        private NSLayoutConstraint _heightConstraint { get; set; }

        [Outlet]
        private DYMOTextField _inputField { get; set; }

        [Outlet]
        private NSTextField _titleLabel { get; set; }

        private void ReleaseDesignerOutlets()
        {
            if (_heightConstraint != null) {
                _heightConstraint.Dispose();
                _heightConstraint = null;
            }

            if (_counterLabel != null) {
                _counterLabel.Dispose();
                _counterLabel = null;
            }

            if (_errorBox != null) {
                _errorBox.Dispose();
                _errorBox = null;
            }

            if (_errorLabel != null) {
                _errorLabel.Dispose();
                _errorLabel = null;
            }

            if (_inputField != null) {
                _inputField.Dispose();
                _inputField = null;
            }

            if (_titleLabel != null) {
                _titleLabel.Dispose();
                _titleLabel = null;
            }
        }

        #endregion
    }
}
