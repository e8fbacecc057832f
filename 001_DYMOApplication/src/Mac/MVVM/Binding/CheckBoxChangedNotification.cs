/*
 * Reports checkbox changes by wrapping the button in a ButtonFromGroupClickedNotification. Its
 * command event is re-raised as OnValueChanged, with the checkbox as sender. Clicks on sibling
 * buttons in the same superview therefore count as value changes too.
 */
using AppKit;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using System;

namespace DYMO.Application.Mac.MVVM.Binding
{
	public class CheckBoxChangedNotification : IPropertyChangedNotification
	{
		public CheckBoxChangedNotification (NSButton control)
		{
			Control = control;
			Command = new ButtonFromGroupClickedNotification (control);
			Command.OnCommandInitiated += CheckedChanged;
		}

		private ICommandInitiated Command { get; set; }

		private void CheckedChanged(object sender, EventArgs e)
		{
			if (OnValueChanged != null)
			{
				OnValueChanged (Control, EventArgs.Empty);
			}
		}
		protected NSButton Control { get; set; }
		#region IPropertyChangedNotification implementation
		public event EventHandler OnValueChanged;
		#endregion

		#region IDisposable implementation
		public void Dispose ()
		{
			Command.OnCommandInitiated -= CheckedChanged;
			Control = null;
		}
		#endregion
	}
}
