/*
 * Turns clicks on an NSButton into a command event. The same object also passes the Enabled flag
 * straight through to the button. The group variant also listens to every sibling NSButton under
 * the same superview. A click on any button in that group raises the same event. Dispose detaches
 * the handlers and clears the references. A second call to Dispose finds them null and does
 * nothing.
 */
using AppKit;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DYMO.Application.Mac.MVVM.Binding
{
	public class ButtonClickedNotification : ICommandInitiatedWithEnabling
	{
		protected NSButton Control { get; set; }

		public ButtonClickedNotification(NSButton control)
		{
			Control = control;
			Control.Activated += CheckedChanged;
		}

		protected void CheckedChanged(object sender, EventArgs e)
		{
			if (OnCommandInitiated != null)
			{
				// The sender is always the wrapped button, even when a sibling was clicked.
				OnCommandInitiated.Invoke(Control, EventArgs.Empty);
			}
		}
		#region ICommandInitiatedWithEnabling implementation

		public event EventHandler OnCommandInitiated;


		public bool Enabled
		{
			get 
			{
				return Control.Enabled;
			}
			set 
			{
				Control.Enabled = value;
			}
		}
		#endregion

		#region IDisposable implementation

		public virtual void Dispose()
		{
			if (Control != null)
			{
				Control.Activated -= CheckedChanged;
				Control = null;
			}
		}
		#endregion
	}

	public class ButtonFromGroupClickedNotification : ButtonClickedNotification
	{
		protected IEnumerable<NSButton> GroupOfButtons { get; set; }

		public ButtonFromGroupClickedNotification(NSButton control) : base(control)
		{
			// The siblings are captured once, at construction, by ToList, so buttons added to the
			// superview later are not watched. The button must already sit in a superview, or the
			// Superview access throws.
			GroupOfButtons = Control.Superview.Subviews.OfType<NSButton>().Where<NSButton>(x => x != control).ToList();
			foreach (NSButton otherButton in GroupOfButtons)
			{
				otherButton.Activated += CheckedChanged;
			}
		}

		public override void Dispose()
		{
			// The base call clears Control first; only sibling handlers remain to detach here.
			base.Dispose();

			if (GroupOfButtons != null)
			{
				foreach (NSButton otherButton in GroupOfButtons)
				{
					otherButton.Activated -= CheckedChanged;
				}
				GroupOfButtons = null;
			}
		}
	}
}
