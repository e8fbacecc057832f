using System;
using System.Collections.Generic;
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
    /// <summary>Base class for numeric up/down controls.</summary>
    /// <remarks>This class is base on NSControl. This class is designed to be derived by the implementation of float, int and nfloat.</remarks>
    /// <category>Custom Control</category>
    public abstract class BaseNumericUpDown<T> : NSControl, INSAccessibilityStepper, INSAccessibilityStaticText, IPropertyChangedNotification where T : struct
	{
		/// <summary>
		/// Numeric stepper made of a minus button, a centered text field and a plus button laid out
		/// in the frame.
		/// </summary>
		private DYMOButton _decrementButton;
		private DYMOButton _incrementButton;
		private NSTextField _inputField;
		private T _value;
		private T _minValue;
		private T _maxValue;
		private T _increment;

		/// <summary>Gets or sets the current value.</summary>
		public T Value
		{
			get =>
				_value;
            set
			{
				// Equal values do nothing, so setting the same value neither rewrites the text
				// field nor raises OnValueChanged.
				if (!EqualityComparer<T>.Default.Equals(value, _value))
				{
					_value = value;
					// The field is rewritten before the event so handlers see matching text.
					_inputField.StringValue = value.ToString();
					OnValueChanged?.Invoke(this, new EventArgs());
					AccessibilityValue = ConvertValueToNSNumber();
				}
			}
        }

        /// <summary>Gets or sets the minimum value.</summary>
        public T MinValue
		{
			get =>
                _minValue;
            set
			{
				if (!EqualityComparer<T>.Default.Equals(value, _minValue))
				{
					_minValue = value;
				}
			}
		}

		/// <summary>Gets or sets the maximum value.</summary>
		public T MaxValue
		{
			get =>
                _maxValue;
			set
			{
				if (!EqualityComparer<T>.Default.Equals(value, _maxValue))
				{
					_maxValue = value;
				}
			}
		}

		/// <summary>Gets or sets the increment value (step).</summary>
		public T Increment
		{
			get =>
                _increment;
			set
			{
				if (!EqualityComparer<T>.Default.Equals(value, _increment))
				{
					_increment = value;
				}
			}
		}

		/// <summary>Initializes a new instance of the <see cref="BaseNumericUpDown{T}"/> class.</summary>
		/// <param name="frame">Assign a frame value (x, y, width, height) for the control.</param>
		public BaseNumericUpDown(CGRect frame)
		{
			Frame = frame;
			Initialize();
		}

        public BaseNumericUpDown(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        /// <summary>Initializes a new instance of the <see cref="BaseNumericUpDown{T}"/> class.</summary>
        /// <param name="coder">Defines an object that encodes and decodes objects.</param>
        [Export("initWithCoder:")]
        public BaseNumericUpDown(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		/// <summary>
		/// Order matters: the type check fails before building subviews, and SetDefaults runs after
		/// the text field exists because the Value setter writes to it.
		/// </summary>
		protected void Initialize()
		{
			ValidateGenericType();
			CreateSubviews();
			SetDefaults();
		}

		///<summary>Defines the format of the Value input.</summary>
    	protected virtual NSFormatter InputFormatter => null;

		/// <summary>Sets the Value and the property to its default values.</summary>
    	protected abstract void SetDefaults();

		/// <summary>Subtracts the Value with the value of Increment and updates the Value and the other related controls.</summary>
		protected abstract void OnDecrement();

		///<summary>Increments the Value with the value of Increment and updates the Value and the other related controls.</summary>
    	protected abstract void OnIncrement();

		///<summary>Sets the text value of the Value.</summary>
    	protected abstract void UpdateValueFromText(string text);

		/// <summary>Converts the Value to a NSNumber.</summary>
    	protected abstract NSNumber ConvertValueToNSNumber();

		private void CreateSubviews()
		{
			// Buttons are squares as tall as the frame; the field fills the middle. With a 120x30
			// frame each button is 30x30 and the field is 60 wide at x=30.
			_decrementButton = new DYMOButton(new CGRect(0, 0, Frame.Height, Frame.Height));
			_decrementButton.Style = DYMOButton.EDYMOButtonStyle.Secondary;
			_decrementButton.ButtonImage = NSImage.ImageNamed("subtract-14");
			_decrementButton.Activated += (sender, args) =>
				OnDecrement();
			AddSubview(_decrementButton);

			_inputField = new NSTextField();
			_inputField.Cell = new VerticallyCenteredTextFieldCell() { Editable = true };
			// InputFormatter is virtual and read here during base construction, so an override
			// must not depend on subclass constructor state.
			_inputField.Cell.Formatter = InputFormatter;
			_inputField.Frame = new CGRect(Frame.Height, 0, Frame.Width - 2 * Frame.Height, Frame.Height);
			_inputField.SetStyle(NSTextFieldExtension.EStyles.DYMOTextBox);
			_inputField.Alignment = NSTextAlignment.Center;
			// Each edit passes the raw text to the derived class to parse.
			_inputField.Changed += (object sender, EventArgs args) =>
				UpdateValueFromText(_inputField.StringValue);
			_inputField.FocusRingType = NSFocusRingType.None;
			AddSubview(_inputField);

			_incrementButton = new DYMOButton(new CGRect(Frame.Width - Frame.Height, 0, Frame.Height, Frame.Height));
			_incrementButton.Style = DYMOButton.EDYMOButtonStyle.Secondary;
			_incrementButton.ButtonImage = NSImage.ImageNamed("add-14");
			_incrementButton.Activated += (sender, args) =>
				OnIncrement();
			AddSubview(_incrementButton);
		}

		private void ValidateGenericType()
		{
			// Only int, float and NFloat are accepted, matching the derived implementations.
			if (typeof(T) != typeof(int) && typeof(T) != typeof(float) && typeof(T) != typeof(NFloat))
			{
				throw new ArgumentException("Generic type T must be a number");
			}
		}

		public event EventHandler OnValueChanged;

		/// <summary>
		/// Accessibility steps go through the same path as the buttons before the base handling
		/// runs.
		/// </summary>
		public override bool AccessibilityPerformIncrement()
		{
			OnIncrement();
			return base.AccessibilityPerformIncrement();
		}

		public override bool AccessibilityPerformDecrement()
		{
			OnDecrement();
			return base.AccessibilityPerformDecrement();
		}

		/// <summary>
		/// Assistive technology reads the displayed text, which can differ from Value while the
		/// user is typing.
		/// </summary>
		string INSAccessibilityStaticText.AccessibilityValue => _inputField.StringValue;
	}
}
