/*
 * Picks a change-notification adapter for a control by testing its type in a fixed order. A
 * control that already implements the interface is returned as is. After that come combo box,
 * slider, date picker and menu item. Buttons are handled last. Any other control throws
 * NotSupportedException.
 */
using AppKit;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using Foundation;
using System;

namespace DYMO.Application.Mac.MVVM.Binding.ControlChangeNotifications
{
	public static class ControlChangedNotificationFactory
	{
		public static IPropertyChangedNotification CreateControlPropertyChanged(NSObject control)
		{
			IPropertyChangedNotification result = null;
			
			if (control is IPropertyChangedNotification)
			{
				result = control as IPropertyChangedNotification;
			}
			else if (control is NSComboBox)
			{
				result = new ComboBoxChangedNotification(control as NSComboBox);
			}
			else if (control is NSSlider)
			{
				result = new SliderChangedNotification(control as NSSlider);
			}
			else if (control is NSDatePicker)
			{
				result = new DatePickerValueChangedNotification(control as NSDatePicker);
			}
			else if (control is NSMenuItem)
			{
				result = new MenuItemStateNotification(control as NSMenuItem);
			}
			else if (control is NSButton && !(control as NSButton).Cell.ImageDimsWhenDisabled)
			{
				if ((control as NSButton).Cell.ShowsStateBy == NSCellStyleMask.ContentsCell)
				{
					result = new CheckBoxChangedNotification(control as NSButton);
				}
				else
				{
					throw new NotSupportedException();
				}
			}
			else
			{
				throw new NotSupportedException();
			}

			return result;
		}
	}
}
