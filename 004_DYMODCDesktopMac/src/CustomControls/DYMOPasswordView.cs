/*
 * Builds a bordered password box that switches between masked and plain entry. It does this by
 * stacking two single-line fields, a plain one and a secure one, in the same frame, plus a toggle
 * button at the right. Only one field is shown at a time. On each switch, the text is copied into
 * the field about to appear. Both fields send focus and change events up to the outer view, which
 * recolours its border and raises one OnValueChanged. The two custom cells inset the text area
 * horizontally and centre it vertically, for drawing and for editing alike.
 */
using System;
using System.Runtime.InteropServices;
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.DCDesktop.Mac.Styles;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    /// <summary>
    /// Registered under this name with the Objective-C runtime so native code can create it, which
    /// goes through the NativeHandle constructor. Each constructor runs AddSubviews first, since
    /// the Enabled setter and the layout use the layer and the child controls it creates.
    /// </summary>
    [Register("DYMOPasswordView")]
    public class DYMOPasswordView : NSView, IPropertyChangedNotification
    {
        #region Fields

        private NSButton _viewModeSwitch;
        private DYMOPasswordNSTextField _textField;
        private DYMOPasswordNSSecureTextField _secureTextField;
        /// <summary>
        /// Starts as Hidden, the enum's zero value, so the secure field is the one shown until the
        /// mode changes.
        /// </summary>
        private PasswordViewMode _passwordView;

        #endregion Fields

        #region Properties

        public PasswordViewMode PasswordView
        {
            get => _passwordView;
            set
            {
                // Ignored while disabled or when the mode is unchanged, so no text is copied and
                // the layout is not redone in those cases.
                if (Enabled && _passwordView != value)
                {
                    _passwordView = value;

                    if (_passwordView == PasswordViewMode.Hidden)
                    {
                        // Copies the text from the field being hidden into the field being shown,
                        // so the content survives the swap. The button is On in Hidden mode and
                        // Off in Visibile mode.
                        _secureTextField.StringValue = _textField.StringValue;
                        _viewModeSwitch.State = NSCellStateValue.On;
                    }
                    else
                    {
                        _textField.StringValue = _secureTextField.StringValue;
                        _viewModeSwitch.State = NSCellStateValue.Off;
                    }

                    // Swaps which field is hidden; see LayoutSubviews.
                    LayoutSubviews();
                }
            }
        }

        private bool _enabled = true;

        public bool Enabled
        {
            get => _enabled;

            set
            {
                // Sends the flag to all three child controls, greys the border and swaps in the
                // disabled images, so the whole control changes look together.
                _enabled = value;
                _viewModeSwitch.Enabled = value;
                _secureTextField.Enabled = value;
                _textField.Enabled = value;
                Layer.BorderColor = value ? UIColors.BorderBrush.CGColor : UIColors.Disabled.CGColor;
                UpdateImages();
            }
        }

        public string Text
        {
            // Reads from whichever field is currently shown; after a switch, that field already
            // holds the copied text.
            get => (PasswordView == PasswordViewMode.Hidden) ?  _secureTextField.StringValue : _textField.StringValue;
            
            set
            {
                // Assignments made while disabled are dropped silently.
                if (!Enabled)
                {
                    return;
                }

                // Writes both fields, so either mode shows the new value without relying on the
                // copy done during a switch.
                _textField.StringValue = value;
                _secureTextField.StringValue = value;
            }
        }

        public NSFormatter Formatter
        {
            // Both fields get the same formatter, so reading it from the plain field is enough.
            get => _textField.Formatter;
            set
            {
                _textField.Formatter = value;
                _secureTextField.Formatter = value;
            }
        }

        #endregion Properties

        #region Events

        /// <summary>
        /// Raised once per text change in the visible field; the sender is this view, not the inner
        /// field.
        /// </summary>
        public event EventHandler OnValueChanged;

        #endregion Events

        #region Constructors

        public DYMOPasswordView()
        {
            AddSubviews();
        }

        [Export("initWithFrame:")]
        public DYMOPasswordView(CGRect frame) : base(frame)
        {
            AddSubviews();
            LayoutSubviews();
        }

        public DYMOPasswordView(NativeHandle handle) : base(handle)
        {
            AddSubviews();
        }

        #endregion Constructors

        #region Methods

        #region Overridden methods

        public override void SetFrameSize(CGSize newSize)
        {
            base.SetFrameSize(newSize);
            LayoutSubviews();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Unsubscribe();
            }

            base.Dispose(disposing);
        }

        #endregion Overridden methods

        #region Methods

        private void AddSubviews()
        {
            WantsLayer = true;
            // The outer layer draws the only visible frame. The inner fields turn their own bezel
            // and border off.
            Layer.CornerRadius = 3;
            Layer.BorderColor = UIColors.BorderBrush.CGColor;
            Layer.BorderWidth = 1;

            //Switch
            _viewModeSwitch = new NSButton();
            // PushOnPushOff flips State on each click. Image is drawn in the Off state (Visibile)
            // and AlternateImage in the On state (Hidden).
            _viewModeSwitch.SetButtonType(NSButtonType.PushOnPushOff);
            _viewModeSwitch.Title = string.Empty;
            // Enabled is still its default of true here, so the enabled images are loaded.
            UpdateImages();
            AddSubview(_viewModeSwitch);

            //TextField
            _textField = new DYMOPasswordNSTextField
            {
                FocusRingType = NSFocusRingType.None,
                UsesSingleLineMode = true
            };

            _textField.SetStyle(NSTextFieldExtension.EStyles.DYMOPasswordTextBox);
            // With wrapping off and scrolling on, long input stays on one line and scrolls
            // sideways instead of growing.
            _textField.Cell.Wraps = false;
            _textField.Cell.Scrollable = true;
            AddSubview(_textField);

            //SecureTextField
            _secureTextField = new DYMOPasswordNSSecureTextField
            {
                FocusRingType = NSFocusRingType.None,
                UsesSingleLineMode = true
            };

            _secureTextField.SetStyle(NSTextFieldExtension.EStyles.DYMOPasswordTextBox);
            _secureTextField.Cell.Wraps = false;
            _secureTextField.Cell.Scrollable = true;
            AddSubview(_secureTextField);

            // Subscribed once per instance; Dispose undoes it through Unsubscribe.
            Subscribe();
        }

        private void UpdateImages()
        {
            if (Enabled)
            {
                _viewModeSwitch.Image = NSImage.ImageNamed("show-password");
                _viewModeSwitch.AlternateImage = NSImage.ImageNamed("hide-password");
            }
            else
            {
                _viewModeSwitch.Image = NSImage.ImageNamed("show-password-disabled");
                _viewModeSwitch.AlternateImage = NSImage.ImageNamed("hide-password-disabled");
            }
        }

        /// <summary>
        /// Both fields use the same handlers, so the border and the value event behave the same in
        /// either mode.
        /// </summary>
        private void Subscribe()
        {
            _viewModeSwitch.Activated += SwitchButton_Activated;
            _textField.OnValueChanged += PasswordChanged;
            _textField.GotFocusChanged += GotFocus;
            _textField.LostFocusChanged += LostFocus;
            _secureTextField.OnValueChanged += PasswordChanged;
            _secureTextField.GotFocusChanged += GotFocus;
            _secureTextField.LostFocusChanged += LostFocus;
        }

        private void Unsubscribe()
        {
            _viewModeSwitch.Activated -= SwitchButton_Activated;
            _textField.OnValueChanged -= PasswordChanged;
            _textField.GotFocusChanged -= GotFocus;
            _textField.LostFocusChanged -= LostFocus;
            _secureTextField.OnValueChanged -= PasswordChanged;
            _secureTextField.GotFocusChanged -= GotFocus;
            _secureTextField.LostFocusChanged -= LostFocus;
        }

        private void PasswordChanged(object sender, EventArgs e)
        {
            OnValueChanged?.Invoke(this, EventArgs.Empty);
        }

        private void GotFocus(object sender, EventArgs e)
        {
            // Focus highlight. LostFocus restores the normal colour when editing ends in either
            // field.
            Layer.BorderColor = UIColors.DYMOColor.CGColor;
        }

        private void LostFocus(object sender, EventArgs e)
        {
            Layer.BorderColor = UIColors.BorderBrush.CGColor;
        }

        private void SwitchButton_Activated(object sender, EventArgs e)
        {
            // By the time Activated fires, the click has already flipped the button's State. The
            // PasswordView setter then sets it to match the new mode. After the swap, focus moves
            // to the field that is now shown and all its text is selected. Undefined enum values
            // throw.
            switch (PasswordView)
            {
                case PasswordViewMode.Hidden:
                    PasswordView = PasswordViewMode.Visibile;
                    _textField.BecomeFirstResponder();
                    _textField.SelectText(_textField);
                    break;
                case PasswordViewMode.Visibile:
                    PasswordView = PasswordViewMode.Hidden;
                    _secureTextField.BecomeFirstResponder();
                    _secureTextField.SelectText(_secureTextField);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void LayoutSubviews()
        {
            float compensation = 15;
            // Worked example: at a width of 200, each field is 200 - 15 - 3 - 10 = 172 wide. The
            // 15-wide button starts at x = 175, which leaves a 3-point gap before it and 10 points
            // after it. Both fields share the same rectangle, so the Hidden flags below decide
            // which one is seen.
            _textField.Frame = new CGRect(0, 0, Frame.Width - compensation - 3 - 10, Frame.Height);
            _secureTextField.Frame = new CGRect(0, 0, Frame.Width - compensation - 3 - 10, Frame.Height);
            _viewModeSwitch.Frame = new CGRect(Frame.Width - compensation - 10, 0, compensation, Frame.Height);

            // Exactly one field is hidden for each mode. The fields only report changes while
            // visible, so this also decides which field raises OnValueChanged.
            _textField.Hidden = PasswordView == PasswordViewMode.Hidden;
            _secureTextField.Hidden = PasswordView == PasswordViewMode.Visibile;
        }

        #endregion Methods

        #region Other

        public enum PasswordViewMode
        {
            Hidden,
            Visibile
        }

        #endregion Other

        #endregion Methods
    }

    /// <summary>
    /// Plain-text field used for Visibile mode. It acts as its own delegate to turn AppKit editing
    /// notifications into focus and value events.
    /// </summary>
    public class DYMOPasswordNSTextField : NSTextField, INSTextFieldDelegate, IPropertyChangedNotification
    {
        #region Events

        public event EventHandler OnValueChanged;

        public event EventHandler GotFocusChanged;

        public event EventHandler LostFocusChanged;

        #endregion Events

        #region Constructors

        public DYMOPasswordNSTextField() : base()
        {
            Initialize();
        }

        public DYMOPasswordNSTextField(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithFrame:")]
        public DYMOPasswordNSTextField(CGRect frameRect) : base(frameRect)
        {
            Initialize();
        }

        #endregion Constructors

        #region Methods

        private void Initialize()
        {
            // Replaces the default cell with the padded cell, so text is inset by 16 on the left
            // and 4 on the right.
            Cell = new DYMOPasswordTextFieldCell();
            WantsLayer = true;
            Layer.BorderWidth = 0;
            Bezeled = false;
            // Delegate set to itself, so the controlText exports below receive this field's
            // editing notifications.
            Delegate = this;
        }

        #region Overridden methods

        /// <summary>
        /// Raises GotFocusChanged and returns the result of the base method.
        /// </summary>
        public override bool BecomeFirstResponder()
        {
            var result = base.BecomeFirstResponder();
            // Raised whatever the base call returned.
            GotFocusChanged?.Invoke(this, EventArgs.Empty);
            
            return result;
        }

        #endregion Overridden methods

        #region INSTextFieldDelegate implemented methods

        [Export("controlTextDidBeginEditing:")]
        public void EditingBegan(NSNotification notification)
        {
        }

        [Export("controlTextDidEndEditing:")]
        public void EditingEnded(NSNotification notification)
        {
            // The end of editing is treated as losing focus.
            LostFocusChanged?.Invoke(this, EventArgs.Empty);
        }

        [Export("controlTextDidChange:")]
        public void OnTextChanged(NSNotification notification)
        {
            // Text changed while hidden is not reported. Only the field on screen drives the outer
            // OnValueChanged.
            if (!Hidden)
            {
                OnValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        #endregion INSTextFieldDelegate implemented methods

        #endregion Methods
    }

    /// <summary>
    /// Secure counterpart of DYMOPasswordNSTextField, used for Hidden mode. It has the same events
    /// and delegate wiring, but uses a secure padded cell.
    /// </summary>
    public class DYMOPasswordNSSecureTextField : NSSecureTextField, INSTextFieldDelegate, IPropertyChangedNotification
    {
        #region Events

        public event EventHandler OnValueChanged;

        public event EventHandler GotFocusChanged;

        public event EventHandler LostFocusChanged;

        #endregion Events

        #region Constructors

        public DYMOPasswordNSSecureTextField() : base()
        {
            Initialize();
        }

        public DYMOPasswordNSSecureTextField(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithFrame:")]
        public DYMOPasswordNSSecureTextField(CGRect frameRect) : base(frameRect)
        {
            Initialize();
        }

        #endregion Constructors

        #region Methods

        private void Initialize()
        {
            // Uses the secure cell subclass, so masking is kept along with the same padding.
            Cell = new DYMOPasswordSecureTextFieldCell();
            WantsLayer = true;
            Layer.BorderWidth = 0;
            Bezeled = false;
            Delegate = this;
        }

        #region Overridden methods

        /// <summary>
        /// Raises GotFocusChanged and returns the result of the base method, as the plain
        /// field does.
        /// </summary>
        public override bool BecomeFirstResponder()
        {
            var result = base.BecomeFirstResponder();
            GotFocusChanged?.Invoke(this, EventArgs.Empty);

            return result;
        }
        #endregion Overridden methods

        #region INSTextFieldDelegate implemented methods

        [Export("controlTextDidBeginEditing:")]
        public void EditingBegan(NSNotification notification)
        {
        }

        [Export("controlTextDidEndEditing:")]
        public void EditingEnded(NSNotification notification)
        {
            LostFocusChanged?.Invoke(this, EventArgs.Empty);
        }

        [Export("controlTextDidChange:")]
        public void OnTextChanged(NSNotification notification)
        {
            // Same visibility check as the plain field.
            if (!Hidden)
            {
                OnValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        #endregion INSTextFieldDelegate implemented methods

        #endregion Methods
    }

    /// <summary>
    /// Cell that shifts the text rectangle right by PaddingLeft and narrows it by both paddings.
    /// The same rectangle is used for title layout, drawing, editing and selection, so the field
    /// editor lines up with the drawn text.
    /// </summary>
    public class DYMOPasswordTextFieldCell : NSTextFieldCell
    {
        /// <summary>
        /// Public fields, so the inset can be changed per cell; PaddingWidth follows any change.
        /// </summary>
        public NFloat PaddingLeft = 16;

        public NFloat PaddingRight = 4;

        public NFloat PaddingWidth => PaddingLeft + PaddingRight;

        public CGRect AdjustFrame(CGRect source)
        {
            // Calls base.TitleRectForBounds instead of the override, which itself calls this
            // method and would otherwise recurse.
            var frame = base.TitleRectForBounds(source);
            var height = CellSizeForBounds(source).Height;
            // Centres the text vertically. For example, a 30-high rectangle and an 18-high cell
            // size give Y += 6. With the default padding, X grows by 16 and the width shrinks by
            // 20.
            frame.Y += (frame.Height - height) / 2f;
            frame.X += PaddingLeft;
            frame.Width -= PaddingWidth;
            return frame;
        }

        public override CGRect TitleRectForBounds(CGRect theRect)
        {
            return AdjustFrame(theRect);
        }

        public override void EditWithFrame(CGRect aRect, NSView inView, NSText editor, NSObject delegateObject, NSEvent theEvent)
        {
            // Editing and selection start in the adjusted rectangle, so the caret and selection do
            // not jump when the field becomes active.
            base.EditWithFrame(AdjustFrame(aRect), inView, editor, delegateObject, theEvent);
        }

        public override void SelectWithFrame(CGRect aRect, NSView inView, NSText editor, NSObject delegateObject, nint selStart, nint selLength)
        {
            base.SelectWithFrame(AdjustFrame(aRect), inView, editor, delegateObject, selStart, selLength);
        }

        public override void DrawInteriorWithFrame(CGRect cellFrame, NSView inView)
        {
            base.DrawInteriorWithFrame(AdjustFrame(cellFrame), inView);
        }
    }

    /// <summary>
    /// Same padding and centring as DYMOPasswordTextFieldCell, applied to the secure cell so both
    /// modes place text identically.
    /// </summary>
    public class DYMOPasswordSecureTextFieldCell : NSSecureTextFieldCell
    {
        public NFloat PaddingLeft = 16;

        public NFloat PaddingRight = 4;

        public NFloat PaddingWidth => PaddingLeft + PaddingRight;

        public CGRect AdjustFrame(CGRect source)
        {
            // Base call again avoids recursing through the override below.
            var frame = base.TitleRectForBounds(source);
            var height = CellSizeForBounds(source).Height;
            frame.Y += (frame.Height - height) / 2f;
            frame.X += PaddingLeft;
            frame.Width -= PaddingWidth;
            return frame;
        }

        public override CGRect TitleRectForBounds(CGRect theRect)
        {
            return AdjustFrame(theRect);
        }

        public override void EditWithFrame(CGRect aRect, NSView inView, NSText editor, NSObject delegateObject, NSEvent theEvent)
        {
            base.EditWithFrame(AdjustFrame(aRect), inView, editor, delegateObject, theEvent);
        }

        public override void SelectWithFrame(CGRect aRect, NSView inView, NSText editor, NSObject delegateObject, nint selStart, nint selLength)
        {
            base.SelectWithFrame(AdjustFrame(aRect), inView, editor, delegateObject, selStart, selLength);
        }

        public override void DrawInteriorWithFrame(CGRect cellFrame, NSView inView)
        {
            base.DrawInteriorWithFrame(AdjustFrame(cellFrame), inView);
        }
    }
}
