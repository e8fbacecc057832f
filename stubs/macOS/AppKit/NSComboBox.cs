// Stand-in for the Apple platform's combo box (see stubs/README.md): it keeps what is set, and
// selecting an item tells its delegate, as a user's choice does.
using Foundation;
using ObjCRuntime;

namespace AppKit
{
	public interface INSComboBoxDelegate
	{
	}

	public class NSComboBox : NSTextField
	{
		public NSObject WeakDelegate { get; set; }

		public bool UsesDataSource { get; set; }

		public nint VisibleItems { get; set; }

		public bool Completes { get; set; }

		public NSComboBoxDataSource DataSource { get; set; }

		public nint SelectedIndex { get; private set; } = -1;

		/// <summary>Selects the item, shows its text, and sends comboBoxSelectionDidChange: to the delegate.</summary>
		public void SelectItem (nint index)
		{
			SelectedIndex = index;
			if (UsesDataSource && DataSource != null && index >= 0)
				StringValue = DataSource.ObjectValueForItem (this, index)?.ToString () ?? string.Empty;
			if (WeakDelegate != null)
				NSApplication.SharedApplication.SendAction (new Selector ("comboBoxSelectionDidChange:"), WeakDelegate, new NSNotification ("NSComboBoxSelectionDidChangeNotification", this));
		}

		public void DeselectItem (nint index)
		{
			if (SelectedIndex == index)
				SelectedIndex = -1;
		}
	}

	public abstract class NSComboBoxDataSource : NSObject
	{
		public abstract nint IndexOfItem (NSComboBox comboBox, string value);

		public abstract nint ItemCount (NSComboBox comboBox);

		public abstract NSObject ObjectValueForItem (NSComboBox comboBox, nint index);

		public virtual string CompletedString (NSComboBox comboBox, string uncompletedString) => null;
	}
}
