/*
 * Links an NSComboBox to the binding layer in two ways. ComboBoxChangedNotification makes itself
 * the box's delegate and raises OnValueChanged when the selection changes.
 * ComboBoxDataSourceBinding switches the box to data-source mode, backed by MyComboBoxDataSource.
 * That data source reads items from the collection and renders each T through the converter's
 * PropertySetConverter. The binding's typed Value maps the selection back through
 * PropertyGetConverter.
 */
using AppKit;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using System;
using Foundation;
using ObjCRuntime;

namespace DYMO.Application.Mac.MVVM.Binding
{
	public class ComboBoxChangedNotification : NSObject, IPropertyChangedNotification, INSComboBoxDelegate
	{
		public ComboBoxChangedNotification (NSComboBox control)
		{
			Control = control;
			// Replaces any delegate already on the box; as a weak delegate, the box does not keep
			// this object alive.
			Control.WeakDelegate = this;
		}

		/// <summary>
		/// The Export attribute maps this method to the delegate selector AppKit sends when the
		/// selection changes.
		/// </summary>
		[Export ("comboBoxSelectionDidChange:")]
		public void SelectionChanged (NSNotification notification)
		{
			if (OnValueChanged != null) {
				OnValueChanged (this, EventArgs.Empty);
			}
		}

		private NSComboBox Control { get; set; }
		#region IPropertyChangedNotification implementation

		public event EventHandler OnValueChanged;

		#endregion

		protected override void Dispose (bool disposing)
		{
			// The control is touched through InvokeOnMainThread because AppKit objects belong to
			// the main thread, and Dispose may run elsewhere, for example from a finalizer.
			InvokeOnMainThread (() => 
				{
					if (Control != null && Control.WeakDelegate != null) {
						Control.WeakDelegate = null;
					}

					if (Control != null ){
						Control = null;
					}
				});

			base.Dispose (disposing);
		}
	}

	public class ComboBoxDataSourceBinding<T> : IDisposable, IPropertyGetterSetter<T>
	{
		public ComboBoxDataSourceBinding (NSComboBox control, IEnumerableCollection<T> collection, IValueConverter<T> conv)
		{
			Collection = collection;
			Control = control;
			Converter = conv;
			Control.UsesDataSource = true;
			Control.DataSource = new MyComboBoxDataSource<T> (collection, conv);
		}

		private IEnumerableCollection<T> Collection { get; set; }

		private NSComboBox Control { get; set; }

		public T Value {
			get {
				// With no selection SelectedIndex is -1, and the default value is returned.
				if (Control.SelectedIndex < 0) {
					return default(T);
				}
				// The displayed object is read back from the data source at the selected index,
				// then converted to T.
				NSObject obj = Control.DataSource.ObjectValueForItem (Control, Control.SelectedIndex);
				return Converter.PropertyGetConverter (obj);
			}
			set {
				// Example: setting 12 turns it into "12" and asks the data source for its index,
				// which converts the text back to T and looks it up. If found, that row is
				// selected. If not, the text is still shown but any selection is cleared, so the
				// getter then returns default(T). A null reference value throws here.
				string valAsString = value.ToString ();
				int index = (int)Control.DataSource.IndexOfItem (Control, valAsString);
				Control.StringValue = valAsString;
				if (index >= 0) {
					Control.SelectItem (index);
				} else if (Control.SelectedIndex >= 0) {
					Control.DeselectItem (Control.SelectedIndex);
				}
			}
		}

		public IValueConverter<T> Converter { get; protected set; }

		#region IDisposable implementation

		public void Dispose ()
		{
			if (Control != null) {
				// Detaching the data source keeps the box from calling into this collection after
				// disposal.
				Control.DataSource = null;
				Control = null;
			}
		}

		#endregion
	}

	public class MyComboBoxDataSource<T> : NSComboBoxDataSource
	{
		public MyComboBoxDataSource (IEnumerableCollection<T> collection, IValueConverter<T> converter) : base ()
		{
			Collection = collection;
			Converter = converter;
		}

		private IEnumerableCollection<T> Collection { get; set; }

		private IValueConverter<T> Converter { get; set; }

		#region implemented abstract members of NSComboBoxDataSource
		public override nint IndexOfItem (NSComboBox comboBox, string value)
		{
			// The combo box passes typed text; it is converted to T before the collection lookup.
			T valAsT = Converter.PropertyGetConverter (value);
			return Collection.IndexOf (valAsT);
		}

		public override nint ItemCount (NSComboBox comboBox)
		{
			return Collection.Count;
		}

		public override NSObject ObjectValueForItem(NSComboBox comboBox, nint index)
		{
			// The index from AppKit is narrowed to int to index the collection.
			T val = Collection [(int)index];
			return (NSObject)Converter.PropertySetConverter (val);
		}
		#endregion
	}
}
