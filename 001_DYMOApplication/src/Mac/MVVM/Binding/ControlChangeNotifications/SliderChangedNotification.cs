/*
 * Makes itself the slider's target, with a valueChanged: action. Each value change then raises
 * OnValueChanged with this adapter as sender. Setting the target replaces any target the slider
 * already had.
 */
using AppKit;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using Foundation;
using ObjCRuntime;
using System;

namespace DYMO.Application.Mac.MVVM.Binding.ControlChangeNotifications
{
	public class SliderChangedNotification : NSObject, IPropertyChangedNotification
	{
		public SliderChangedNotification(NSSlider control)
		{
			Control = control;
			Control.Target = this;
			var selector = new Selector("valueChanged:");
			Control.Action = selector;
		}

		#region IPropertyChangedNotification implementation
		public event EventHandler OnValueChanged;
		#endregion

		/// <summary>
		/// Must match the selector assigned in the constructor.
		/// </summary>
		[Export("valueChanged:")]
		public void SliderValueChanged(NSSlider sender)
		{
			OnValueChanged?.Invoke(this, EventArgs.Empty);
		}

		protected NSSlider Control { get; private set; }
	}
}
