/*
 * A collection-view cell that displays one address-book entry, with a checkbox for selection, an
 * address preview text field and buttons to edit, save or cancel. Assigning AddressEntry hooks the
 * entry's PropertyChanged event and rebuilds the bindings through BindingsExtension, which draw
 * their list from InitializeBindings. Because EnableOldDesign is true, editing happens inside the
 * single preview field. EnableEditingAddress, reached by the edit button or a double click, opens
 * editing; the save button, the cancel button or the field delegate's editing-ended event closes
 * it. Selected and the checkbox mirror each other, with _ignoreEvent breaking the feedback loop.
 * Outlets are connected only after the nib loads, and AwakeFromNib then runs SetControlProperties
 * to wire the handlers.
 */
using DYMO.AddressBook.Resources;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.Delegates;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using AddressBookLoc = DYMO.AddressBook.Resources.AddressBookLoc;
using Foundation;
using ObjCRuntime;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DYMO.DCDesktop.Mac.Views
{
	/// <summary>
	/// Registers the class with the Objective-C runtime under this name, so the XIB can create
	/// instances of it.
	/// </summary>
	[Register("AddressBookEntryViewItem")]
	public class AddressBookEntryViewItem : AppKit.NSCollectionViewItem, IBindingsExtension
	{
		#region Fields
		/// <summary>
		/// Always true, so every branch that tests it takes the preview-field path. The per-field
		/// labels and text fields are styled and bound only when it is false, and the edit-box
		/// height stays 0, because IsEditing &amp;&amp; !true is false.
		/// </summary>
		private readonly bool EnableOldDesign = true;
		/// <summary>
		/// Created in Initialize, which every constructor calls, so it exists before the
		/// AddressEntry setter calls UpdateBindings.
		/// </summary>
		private BindingsExtension _bindingsExtension;
		/// <summary>
		/// Created once in SetControlProperties; the null check there keeps a second call from
		/// attaching a second recognizer.
		/// </summary>
		private AppKit.NSClickGestureRecognizer _editAddressDoubleClickRecognizer;
		/// <summary>
		/// Starts true, so checkbox changes are dropped until Selected has been set once while
		/// Enabled is true; only that setter clears it.
		/// </summary>
		private bool _ignoreEvent = true;
		#endregion

		#region Properties

		private bool _enabled = true;
		public bool Enabled
		{
			get { return _enabled; }
			// Writes through to _checkBox, so the checkbox outlet must already be connected when
			// this is set.
			set
            {
				_enabled = value;
				_checkBox.Enabled = _enabled;
            }
		}
		public override bool Selected
		{
			// While Enabled is false the assignment is ignored entirely, so a disabled item keeps
			// both its selection and its checkbox. Otherwise the checkbox is synced inside an
			// _ignoreEvent window, so any IsCheckedChanged raised here does not re-enter Selected
			// or fire OnSelectItemChanged. For example, the collection view selecting an item
			// checks its box silently.
			set
			{
				if (Enabled)
				{
					// Calls the base setter only on a real change.
					if (Selected != value)
					{
						base.Selected = value;
					}
					_ignoreEvent = true;
					_checkBox.IsChecked = value;
					_ignoreEvent = false;
				}
			}
			get { return base.Selected; }
		}

		private AddressBook.AddressListEntry _addressEntry;
		public AddressBook.AddressListEntry AddressEntry
		{
			get { return _addressEntry; }
			// The order matters: unhook the old entry, assign the new one, refresh the image view,
			// rebuild the bindings against the new entry, then hook it. A null value just unhooks,
			// which is how Dispose detaches the entry.
			set
			{
				//dispose of old event handler
				if (_addressEntry != null)
					_addressEntry.PropertyChanged -= _addressEntryOnPropertyChanged;

				_addressEntry = value;

				InitFromAddress();

				_bindingsExtension.UpdateBindings();

				//initialize new event handler
				if (_addressEntry != null)
					_addressEntry.PropertyChanged += _addressEntryOnPropertyChanged;
			}
		}

		/// <summary>
		/// Reacts only to IsEditing. The editing height is 310 only in the new design while
		/// editing; with EnableOldDesign set it is always 0. Invalidating the layout makes the
		/// collection view measure the item again.
		/// </summary>
		private void _addressEntryOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(AddressEntry.IsEditing))
            {
				_editBoxHeightConstraint.Constant = AddressEntry.IsEditing && !EnableOldDesign ? 310 : 0;

				CollectionView?.CollectionViewLayout?.InvalidateLayout();
            }
		}


		public int Index { get; set; }
		private bool _canEditAddress;
		public bool CanEditAddress
		{
			get { return _canEditAddress; }
			// This can run from Initialize before any outlet exists, hence the null check on the
			// button. ApplyCanEditAddressState has its own guards for the recognizer and the
			// preview field.
			set
			{
				_canEditAddress = value;

				if (_editAddressButton != null)
				{
					_editAddressButton.Hidden = !value;
				}

				ApplyCanEditAddressState();
			}
		}
		/// <summary>
		/// Read only in SetControlProperties, so it must be set before the nib awakes to take
		/// effect.
		/// </summary>
		public float? MainWidthOverride { get; set; }
		#endregion

		#region Events
		/// <summary>
		/// Raised only when the user toggles the checkbox, not when Selected is set in code. The
		/// sender is this item and the EventArgs is null.
		/// </summary>
		public event EventHandler OnSelectItemChanged;
		#endregion

		#region Constructors
		// Called when created from unmanaged code
		public AddressBookEntryViewItem(NativeHandle handle) : base(handle)
		{
			Initialize();
		}

		// Called when created directly from a XIB file
		[Export("initWithCoder:")]
		public AddressBookEntryViewItem(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		// Call to load from the XIB/NIB file
		public AddressBookEntryViewItem() : base("AddressBookEntryViewItem", NSBundle.MainBundle)
		{
			Initialize();
		}

		// Shared initialization code
		void Initialize()
		{
			// Outlets are not connected yet, so this only stores the flag; its effect on the
			// recognizer and the preview field comes later, from SetControlProperties.
			CanEditAddress = true; //default

			// The extension receives this item as its IBindingsExtension, and InitializeBindings
			// supplies the binding list.
			_bindingsExtension = new BindingsExtension(this);
		}
		#endregion

		#region Overrides

		public override void AwakeFromNib()
		{
			base.AwakeFromNib();
			// Runs here because outlets are only guaranteed to be connected once the nib has
			// loaded.
			SetControlProperties();
		}

		public override void ViewDidAppear()
		{
			base.ViewDidAppear();

			_bindingsExtension.OnViewAppear();
		}

		public override void ViewDidDisappear()
		{
			base.ViewDidDisappear();

			_bindingsExtension.OnViewDisappear();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Called from AwakeFromNib. It styles the view, collapses the edit box, applies any width
		/// override and does the design-specific setup. It then attaches the checkbox and button
		/// handlers and finally refreshes the image view.
		/// </summary>
		public void SetControlProperties()
		{
			// The layer must be requested before Layer can take a background color.
			_contentView.WantsLayer = true;
			_contentView.Layer.BackgroundColor = UIColors.UIDetailColor.CGColor;

			_editBoxHeightConstraint.Constant = 0;

			// Only a non-null override changes the width constraint; otherwise the XIB's value
			// stays.
			if (MainWidthOverride != null)
				_mainBoxWidthConstraint.Constant = MainWidthOverride.Value;

			if (EnableOldDesign)
            {
				SetTextFieldProperties(_addressPreviewTextField);

				// The delegate's TextEditingEnded commits the preview edit through
				// OnAddressEditingEnded.
				var parseFieldsTextFieldDelegate = new MultiLineNSTextFieldDelegate(3);
				parseFieldsTextFieldDelegate.TextEditingEnded += OnAddressEditingEnded;

				_addressPreviewTextField.Delegate = parseFieldsTextFieldDelegate;

				if (_editAddressDoubleClickRecognizer == null)
				{
					// A double click on the preview field calls EnableEditingAddress. Because
					// DelaysPrimaryMouseButtonEvents is false, single clicks reach the field at
					// once instead of waiting for the gesture to fail.
					_editAddressDoubleClickRecognizer = new AppKit.NSClickGestureRecognizer(EnableEditingAddress)
					{
						NumberOfClicksRequired = 2,
						DelaysPrimaryMouseButtonEvents = false
					};
					_addressPreviewTextField.AddGestureRecognizer(_editAddressDoubleClickRecognizer);
				}

				// The recognizer exists now, so a CanEditAddress of false set earlier can finally
				// disable it.
				ApplyCanEditAddressState();
			}
			else
            {
				// New-design path: each field label gets its localized caption and each text field
				// the shared styling.
				_firstNameLabel.SetStyle(NSTextFieldExtension.EStyles.SmallBody);
				_firstNameLabel.StringValue = AddressBookLoc.FirstName;

				_lastNameLabel.SetStyle(NSTextFieldExtension.EStyles.SmallBody);
				_lastNameLabel.StringValue = AddressBookLoc.LastName;

				_companyLabel.SetStyle(NSTextFieldExtension.EStyles.SmallBody);
				_companyLabel.StringValue = AddressBookLoc.Company;

				_address1Label.SetStyle(NSTextFieldExtension.EStyles.SmallBody);
				_address1Label.StringValue = AddressBookLoc.Address1;

				_address2Label.SetStyle(NSTextFieldExtension.EStyles.SmallBody);
				_address2Label.StringValue = AddressBookLoc.Address2;

				_address3Label.SetStyle(NSTextFieldExtension.EStyles.SmallBody);
				_address3Label.StringValue = AddressBookLoc.Address3;

				_cityLabel.SetStyle(NSTextFieldExtension.EStyles.SmallBody);
				_cityLabel.StringValue = AddressBookLoc.City;

				_stateLabel.SetStyle(NSTextFieldExtension.EStyles.SmallBody);
				_stateLabel.StringValue = AddressBookLoc.State;

				_zipLabel.SetStyle(NSTextFieldExtension.EStyles.SmallBody);
				_zipLabel.StringValue = AddressBookLoc.Zip;

				_countryLabel.SetStyle(NSTextFieldExtension.EStyles.SmallBody);
				_countryLabel.StringValue = AddressBookLoc.Country;

				_emailLabel.SetStyle(NSTextFieldExtension.EStyles.SmallBody);
				_emailLabel.StringValue = AddressBookLoc.Email;

				_phoneLabel.SetStyle(NSTextFieldExtension.EStyles.SmallBody);
				_phoneLabel.StringValue = AddressBookLoc.Phone;

				SetTextFieldProperties(_firstNameTextField);
				SetTextFieldProperties(_lastNameTextField);
				SetTextFieldProperties(_companyTextField);
				SetTextFieldProperties(_address1TextField);
				SetTextFieldProperties(_address2TextField);
				SetTextFieldProperties(_address3TextField);
				SetTextFieldProperties(_cityTextField);
				SetTextFieldProperties(_stateTextField);
				SetTextFieldProperties(_zipTextField);
				SetTextFieldProperties(_countryTextField);
				SetTextFieldProperties(_emailTextField);
				SetTextFieldProperties(_phoneTextField);
				SetTextFieldProperties(_addressPreviewTextField);
			}

			// Leaves the checkbox with no caption text.
			_checkBox.Text = string.Empty;
			_checkBox.IsCheckedChanged += _checkBox_IsCheckedChanged;

			_editAddressButton.Activated += _editAddressButton_Activated;

			// Save is styled as the primary button and Cancel as the secondary one.
			_saveEditButton.Text = ManageContactsLoc.Save;
			_saveEditButton.Style = CustomControls.DYMOButton.EDYMOButtonStyle.Primary;
			_saveEditButton.Activated += _saveEditButton_Activated;

			_cancelEditButton.Text = ManageContactsLoc.Cancel;
			_cancelEditButton.Style = CustomControls.DYMOButton.EDYMOButtonStyle.Secondary;
			_cancelEditButton.Activated += _cancelEditButton_Activated;

			// Reapplies the image-view rule now that the outlet is connected, in case AddressEntry
			// was assigned earlier.
			InitFromAddress();
		}

		/// <summary>
		/// Fills the extension's collection. IsEditing drives _editingBox.Hidden through
		/// InverseBoolConverter, so true (editing) makes the box visible. With EnableOldDesign set,
		/// that binding and the RawData-to-preview binding are the only ones created.
		/// </summary>
		public void InitializeBindings(ICollection<IDisposable> bindings)
		{
			if (AddressEntry != null)
			{
				bindings.Add(
					Binding<bool>
					   .Create()
					   .FromSource(AddressEntry, nameof(AddressEntry.IsEditing))
					   .ToDestination(_editingBox, "Hidden")
					   .WithConverter(new InverseBoolConverter())
					   .Bind()
				   );

				// New design only: Save and Cancel appear only while IsEditing is true.
				if (!EnableOldDesign)
				{
					bindings.Add(
					   Binding<bool>
					   .Create()
					   .FromSource(AddressEntry, nameof(AddressEntry.IsEditing))
					   .ToDestination(_cancelEditButton, "Hidden")
					   .WithConverter(new InverseBoolConverter())
					   .Bind()
				   );

					bindings.Add(
						Binding<bool>
						 .Create()
						 .FromSource(AddressEntry, nameof(AddressEntry.IsEditing))
						 .ToDestination(_saveEditButton, "Hidden")
						 .WithConverter(new InverseBoolConverter())
						 .Bind()
					 );
				}
			}

			if (!EnableOldDesign)
            {
				bindings.Add(
					Binding<string>
						.Create()
						.FromSource(AddressEntry, nameof(AddressEntry.FirstNameData))
						.ToDestination(_firstNameTextField, "StringValue")
						.TwoWay()
						.WithConverter(new NullStringConverter())
						.Bind()
				);

				bindings.Add(
					Binding<string>
						.Create()
						.FromSource(AddressEntry, nameof(AddressEntry.LastNameData))
						.ToDestination(_lastNameTextField, "StringValue")
						.TwoWay()
						.WithConverter(new NullStringConverter())
						.Bind()
				);

				bindings.Add(
					Binding<string>
						.Create()
						.FromSource(AddressEntry, nameof(AddressEntry.CompanyData))
						.ToDestination(_companyTextField, "StringValue")
						.TwoWay()
						.WithConverter(new NullStringConverter())
						.Bind()
				);

				bindings.Add(
					Binding<string>
						.Create()
						.FromSource(AddressEntry, nameof(AddressEntry.Address1Data))
						.ToDestination(_address1TextField, "StringValue")
						.TwoWay()
						.WithConverter(new NullStringConverter())
						.Bind()
				);

				bindings.Add(
					Binding<string>
						.Create()
						.FromSource(AddressEntry, nameof(AddressEntry.Address2Data))
						.ToDestination(_address2TextField, "StringValue")
						.TwoWay()
						.WithConverter(new NullStringConverter())
						.Bind()
				);

				bindings.Add(
					Binding<string>
						.Create()
						.FromSource(AddressEntry, nameof(AddressEntry.Address3Data))
						.ToDestination(_address3TextField, "StringValue")
						.TwoWay()
						.WithConverter(new NullStringConverter())
						.Bind()
				);

				bindings.Add(
					Binding<string>
						.Create()
						.FromSource(AddressEntry, nameof(AddressEntry.CityData))
						.ToDestination(_cityTextField, "StringValue")
						.TwoWay()
						.WithConverter(new NullStringConverter())
						.Bind()
				);

				bindings.Add(
					Binding<string>
						.Create()
						.FromSource(AddressEntry, nameof(AddressEntry.StateData))
						.ToDestination(_stateTextField, "StringValue")
						.TwoWay()
						.WithConverter(new NullStringConverter())
						.Bind()
				);

				bindings.Add(
					Binding<string>
						.Create()
						.FromSource(AddressEntry, nameof(AddressEntry.ZipData))
						.ToDestination(_zipTextField, "StringValue")
						.TwoWay()
						.WithConverter(new NullStringConverter())
						.Bind()
				);

				bindings.Add(
					Binding<string>
						.Create()
						.FromSource(AddressEntry, nameof(AddressEntry.CountryData))
						.ToDestination(_countryTextField, "StringValue")
						.TwoWay()
						.WithConverter(new NullStringConverter())
						.Bind()
				);

				bindings.Add(
					Binding<string>
						.Create()
						.FromSource(AddressEntry, nameof(AddressEntry.EmailData))
						.ToDestination(_emailTextField, "StringValue")
						.TwoWay()
						.WithConverter(new NullStringConverter())
						.Bind()
				);

				bindings.Add(
					Binding<string>
						.Create()
						.FromSource(AddressEntry, nameof(AddressEntry.PhoneData))
						.ToDestination(_phoneTextField, "StringValue")
						.TwoWay()
						.WithConverter(new NullStringConverter())
						.Bind()
				);
			}

			// Two-way, so text typed into the preview field is written back to the entry's
			// RawData.
			bindings.Add(
				Binding<string>
					.Create()
					.FromSource(AddressEntry, nameof(AddressEntry.RawData))
					.ToDestination(_addressPreviewTextField, "StringValue")
					.TwoWay()
					.WithConverter(new NullStringConverter())
					.Bind()
			);
		}

		/// <summary>
		/// Cancels through the entry's command, closes the preview field for input and takes away
		/// its focus, then shows the edit button again. Unlike the save handler, it does not set
		/// IsEditing itself.
		/// </summary>
		private void _cancelEditButton_Activated(object sender, EventArgs e)
		{
			AddressEntry.CancelEditingCommand.Execute(null);

			if (EnableOldDesign)
            {
				_addressPreviewTextField.Enabled = false;
				_addressPreviewTextField.ResignFirstResponder();
			}
			_editAddressButton.Hidden = false;

			InitFromAddress();
		}

		private void _saveEditButton_Activated(object sender, EventArgs e)
		{
			AddressEntry.DoneEditingCommand.Execute(null);

			if (EnableOldDesign)
			{
				_addressPreviewTextField.Enabled = false;
				_addressPreviewTextField.ResignFirstResponder();
			}
			// Setting this after the command raises PropertyChanged, which updates the edit-box
			// height and the _editingBox binding.
			AddressEntry.IsEditing = false;
			_editAddressButton.Hidden = false;

			InitFromAddress();
		}

		private void _editAddressButton_Activated(object sender, EventArgs e)
		{
			EnableEditingAddress();
		}

		/// <summary>
		/// A user toggle sets Selected, which re-syncs the checkbox inside the _ignoreEvent window,
		/// and then notifies listeners. The event fires even when Selected ignored the value
		/// because Enabled is false.
		/// </summary>
		private void _checkBox_IsCheckedChanged(object sender, EventArgs e)
		{
			if (!_ignoreEvent)
			{
				this.Selected = _checkBox.IsChecked;

				OnSelectItemChanged?.Invoke(this, null);
			}
		}

		/// <summary>
		/// The image shows only when the entry is Fixed and editing is allowed. For example, Fixed
		/// true with CanEditAddress false hides it. A null entry leaves the image view unchanged.
		/// </summary>
		private void InitFromAddress()
		{
			if (AddressEntry != null)
			{
				_imageView.Hidden = AddressEntry.Fixed == false || CanEditAddress == false;
			}
		}

		/// <summary>
		/// Needs a non-null AddressEntry, which it dereferences unconditionally. When editing is
		/// not allowed, no command runs, but the button and box are still set from the current
		/// IsEditing. If IsEditing is true after the command, the edit button hides and the content
		/// box shows.
		/// </summary>
		private void EnableEditingAddress()
		{
			if (CanEditAddress)
			{
				AddressEntry.EditCommand.Execute(null);
				if (EnableOldDesign)
                {
					_addressPreviewTextField.Enabled = true;
					_addressPreviewTextField.Editable = true;
					_addressPreviewTextField.BecomeFirstResponder();
				}
			}

			_editAddressButton.Hidden = AddressEntry.IsEditing;
			_contentBox.Hidden = !AddressEntry.IsEditing;
		}

		/// <summary>
		/// Shared look for every text field: small body style, no focus ring, a square bezel and no
		/// undo-service notification.
		/// </summary>
		private void SetTextFieldProperties(CustomControls.DYMOTextField textField)
		{
			textField.SetStyle(NSTextFieldExtension.EStyles.SmallBody);
			textField.EnableUndoServiceNotification = false;

			textField.FocusRingType = AppKit.NSFocusRingType.None;
			textField.BezelStyle = AppKit.NSTextFieldBezelStyle.Square;
		}

		/// <summary>
		/// Commits through DoneEditingCommand when the preview delegate reports the end of editing.
		/// Unlike the save button, it neither gives up focus nor clears IsEditing.
		/// </summary>
		private void OnAddressEditingEnded(object sender, EventArgs e)
		{
			AddressEntry.DoneEditingCommand.Execute(null);

			_addressPreviewTextField.Enabled = false;
			_editAddressButton.Hidden = false;

			InitFromAddress();
		}

		/// <summary>
		/// May run before outlets or the recognizer exist, hence the null checks. It only ever
		/// turns editing off; making the field editable is left to EnableEditingAddress.
		/// </summary>
		private void ApplyCanEditAddressState()
		{
			if (_editAddressDoubleClickRecognizer != null)
			{
				_editAddressDoubleClickRecognizer.Enabled = CanEditAddress;
			}

			if (_addressPreviewTextField != null && CanEditAddress == false)
			{
				_addressPreviewTextField.Editable = false;
				_addressPreviewTextField.ResignFirstResponder();
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Clearing AddressEntry afterwards unhooks the PropertyChanged handler, so the entry
			// stops calling into this disposed item.
			base.Dispose(disposing);
			AddressEntry = null;
		}

		#endregion

		#region Outlets

		/// <summary>
		/// Connected by the nib loader and null before the nib loads.
		/// </summary>
		[Outlet]
		private AppKit.NSTextField _address1Label { get; set; }

		[Outlet]
		private CustomControls.DYMOTextField _address1TextField { get; set; }

		[Outlet]
		private AppKit.NSTextField _address2Label { get; set; }

		[Outlet]
		private CustomControls.DYMOTextField _address2TextField { get; set; }

		[Outlet]
		private AppKit.NSTextField _address3Label { get; set; }

		[Outlet]
		private CustomControls.DYMOTextField _address3TextField { get; set; }

		[Outlet]
		private CustomControls.DYMOTextField _addressPreviewTextField { get; set; }

		[Outlet]
		private CustomControls.DYMOButton _cancelEditButton { get; set; }

		[Outlet]
		private CustomControls.DYMOCheckBox _checkBox { get; set; }

		[Outlet]
		private AppKit.NSTextField _cityLabel { get; set; }

		[Outlet]
		private CustomControls.DYMOTextField _cityTextField { get; set; }

		[Outlet]
		private AppKit.NSTextField _companyLabel { get; set; }

		[Outlet]
		private CustomControls.DYMOTextField _companyTextField { get; set; }

		[Outlet]
		private AppKit.NSBox _contentBox { get; set; }

		[Outlet]
		private AppKit.NSView _contentView { get; set; }

		[Outlet]
		private AppKit.NSTextField _countryLabel { get; set; }

		[Outlet]
		private CustomControls.DYMOTextField _countryTextField { get; set; }

		[Outlet]
		private AppKit.NSButton _editAddressButton { get; set; }

		[Outlet]
		private AppKit.NSLayoutConstraint _editBoxHeightConstraint { get; set; }

		[Outlet]
		private AppKit.NSBox _editingBox { get; set; }

		[Outlet]
		private AppKit.NSTextField _emailLabel { get; set; }

		[Outlet]
		private CustomControls.DYMOTextField _emailTextField { get; set; }

		[Outlet]
		private AppKit.NSTextField _firstNameLabel { get; set; }

		[Outlet]
		private CustomControls.DYMOTextField _firstNameTextField { get; set; }

		[Outlet]
		private AppKit.NSImageView _imageView { get; set; }

		[Outlet]
		private AppKit.NSTextField _lastNameLabel { get; set; }

		[Outlet]
		private CustomControls.DYMOTextField _lastNameTextField { get; set; }

		[Outlet]
		private AppKit.NSLayoutConstraint _mainBoxWidthConstraint { get; set; }

		[Outlet]
		private AppKit.NSTextField _phoneLabel { get; set; }

		[Outlet]
		private CustomControls.DYMOTextField _phoneTextField { get; set; }

		[Outlet]
		private CustomControls.DYMOButton _saveEditButton { get; set; }

		[Outlet]
		private AppKit.NSTextField _stateLabel { get; set; }

		[Outlet]
		private CustomControls.DYMOTextField _stateTextField { get; set; }

		[Outlet]
		private AppKit.NSTextField _zipLabel { get; set; }

		[Outlet]
		private CustomControls.DYMOTextField _zipTextField { get; set; }

		/// <summary>
		/// Disposes each outlet and sets it to null; the null checks skip any outlet that was never
		/// connected.
		/// </summary>
		void ReleaseDesignerOutlets()
		{
			if (_address1Label != null)
			{
				_address1Label.Dispose();
				_address1Label = null;
			}

			if (_address1TextField != null)
			{
				_address1TextField.Dispose();
				_address1TextField = null;
			}

			if (_address2Label != null)
			{
				_address2Label.Dispose();
				_address2Label = null;
			}

			if (_address2TextField != null)
			{
				_address2TextField.Dispose();
				_address2TextField = null;
			}

			if (_address3Label != null)
			{
				_address3Label.Dispose();
				_address3Label = null;
			}

			if (_address3TextField != null)
			{
				_address3TextField.Dispose();
				_address3TextField = null;
			}

			if (_addressPreviewTextField != null)
			{
				_addressPreviewTextField.Dispose();
				_addressPreviewTextField = null;
			}

			if (_cancelEditButton != null)
			{
				_cancelEditButton.Dispose();
				_cancelEditButton = null;
			}

			if (_checkBox != null)
			{
				_checkBox.Dispose();
				_checkBox = null;
			}

			if (_cityLabel != null)
			{
				_cityLabel.Dispose();
				_cityLabel = null;
			}

			if (_cityTextField != null)
			{
				_cityTextField.Dispose();
				_cityTextField = null;
			}

			if (_companyLabel != null)
			{
				_companyLabel.Dispose();
				_companyLabel = null;
			}

			if (_companyTextField != null)
			{
				_companyTextField.Dispose();
				_companyTextField = null;
			}

			if (_contentBox != null)
			{
				_contentBox.Dispose();
				_contentBox = null;
			}

			if (_contentView != null)
			{
				_contentView.Dispose();
				_contentView = null;
			}

			if (_countryLabel != null)
			{
				_countryLabel.Dispose();
				_countryLabel = null;
			}

			if (_countryTextField != null)
			{
				_countryTextField.Dispose();
				_countryTextField = null;
			}

			if (_editAddressButton != null)
			{
				_editAddressButton.Dispose();
				_editAddressButton = null;
			}

			if (_editBoxHeightConstraint != null)
			{
				_editBoxHeightConstraint.Dispose();
				_editBoxHeightConstraint = null;
			}

			if (_editingBox != null)
			{
				_editingBox.Dispose();
				_editingBox = null;
			}

			if (_emailLabel != null)
			{
				_emailLabel.Dispose();
				_emailLabel = null;
			}

			if (_emailTextField != null)
			{
				_emailTextField.Dispose();
				_emailTextField = null;
			}

			if (_firstNameLabel != null)
			{
				_firstNameLabel.Dispose();
				_firstNameLabel = null;
			}

			if (_firstNameTextField != null)
			{
				_firstNameTextField.Dispose();
				_firstNameTextField = null;
			}

			if (_imageView != null)
			{
				_imageView.Dispose();
				_imageView = null;
			}

			if (_lastNameLabel != null)
			{
				_lastNameLabel.Dispose();
				_lastNameLabel = null;
			}

			if (_lastNameTextField != null)
			{
				_lastNameTextField.Dispose();
				_lastNameTextField = null;
			}

			if (_phoneLabel != null)
			{
				_phoneLabel.Dispose();
				_phoneLabel = null;
			}

			if (_phoneTextField != null)
			{
				_phoneTextField.Dispose();
				_phoneTextField = null;
			}

			if (_saveEditButton != null)
			{
				_saveEditButton.Dispose();
				_saveEditButton = null;
			}

			if (_stateLabel != null)
			{
				_stateLabel.Dispose();
				_stateLabel = null;
			}

			if (_stateTextField != null)
			{
				_stateTextField.Dispose();
				_stateTextField = null;
			}

			if (_zipLabel != null)
			{
				_zipLabel.Dispose();
				_zipLabel = null;
			}

			if (_zipTextField != null)
			{
				_zipTextField.Dispose();
				_zipTextField = null;
			}

			if (_mainBoxWidthConstraint != null)
			{
				_mainBoxWidthConstraint.Dispose();
				_mainBoxWidthConstraint = null;
			}
		}

		#endregion
    }
}
