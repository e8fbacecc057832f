/*
 * Base for control adapters. The constructor stores the control, then calls SetDelegate.
 * Subclasses call DelegateFoundChange to raise OnValueChanged with the control as sender.
 */
using System;
using AppKit;

namespace DYMO.Application.Mac.MVVM.Binding
{
	public abstract class ControlChangeNotificationsBaseClass<T> where T : NSControl
	{
		protected abstract Delegate SetDelegate();

		public ControlChangeNotificationsBaseClass (T control)
		{
			Control = control;
			// This runs before the subclass constructor body, so subclass fields are not yet set.
			// The returned Delegate is discarded; a subclass must assign the Delegate property
			// itself.
			SetDelegate ();
		}

		protected void DelegateFoundChange()
		{
			if (OnValueChanged != null) 
			{
				OnValueChanged (Control, EventArgs.Empty);
			}
		}

		#region IPropertyChangedNotification implementation
		public event EventHandler OnValueChanged;
		#endregion

		#region IDisposable implementation
		public void Dispose ()
		{
			// Only the Delegate property is cleared; Control stays set.
			Delegate = null;
		}
		#endregion

		protected T Control { get; set; }

		protected Delegate Delegate { get; set; }
	}
}
