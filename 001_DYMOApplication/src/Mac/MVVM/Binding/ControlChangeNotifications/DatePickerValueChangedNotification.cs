/*
 * Makes itself the date picker's target, with a valueChanged: action. Each change then raises
 * OnValueChanged with this adapter as sender.
 */
using AppKit;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using Foundation;
using ObjCRuntime;
using System;

namespace DYMO.Application.Mac.MVVM.Binding.ControlChangeNotifications
{
	public class DatePickerValueChangedNotification : NSObject, IPropertyChangedNotification
	{
		public DatePickerValueChangedNotification(NSDatePicker control)
		{
			Control = control;
			// This replaces any target and action already set on the picker.
			Control.Target = this;
			var selector = new Selector("valueChanged:");
			Control.Action = selector;
		}
		#region IPropertyChangedNotification implementation
		public event EventHandler OnValueChanged;
		#endregion

		/// <summary>
		/// This selector string must match the one built in the constructor, or AppKit finds no
		/// method to call.
		/// </summary>
		[Export("valueChanged:")]
		public void DatePickerValueChanged(NSDatePicker sender)
		{
			OnValueChanged?.Invoke(this, EventArgs.Empty);
		}

		protected NSDatePicker Control { get; private set; }
	}
}
