// Stand-in for the Apple platform's alerts (see README.md): with no one to answer, an alert
// writes one line with its texts to standard output and is answered with its first button.
using System;
using System.Collections.Generic;
using Foundation;

namespace AppKit
{
	public enum NSAlertStyle : ulong
	{
		Warning,
		Informational,
		Critical
	}

	public enum NSAlertButtonReturn : long
	{
		First = 1000,
		Second = 1001,
		Third = 1002,
	}

	public class NSAlert : NSObject
	{
		/// <summary>The answer of the first button; the next ones count up from it.</summary>
		public const nint FirstButtonReturn = 1000;

		readonly List<string> _buttons = new List<string> ();

		public NSAlertStyle AlertStyle { get; set; }

		public string MessageText { get; set; } = string.Empty;

		public string InformativeText { get; set; } = string.Empty;

		public static NSAlert WithMessage (string message, string defaultButton, string alternateButton, string otherButton, string full)
		{
			var alert = new NSAlert { MessageText = message, InformativeText = full };
			foreach (var button in new [] { defaultButton, alternateButton, otherButton })
				if (button != null)
					alert.AddButton (button);
			return alert;
		}

		public NSButton AddButton (string title)
		{
			_buttons.Add (title);
			return new NSButton { Title = title };
		}

		public nint RunModal ()
		{
			Console.WriteLine ($"alert: {MessageText} {InformativeText}".TrimEnd ());
			return FirstButtonReturn;
		}

		public void BeginSheet (NSWindow window, Action<nint> onEnded)
		{
			var response = RunModal ();
			BeginInvokeOnMainThread (() => onEnded?.Invoke (response));
		}
	}
}
