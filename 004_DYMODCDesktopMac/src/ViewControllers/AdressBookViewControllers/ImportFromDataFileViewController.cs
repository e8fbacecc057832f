/*
 * Drives the macOS screen that imports contacts from a data file. The user picks a table, says
 * whether its first row holds headers, maps each of twelve address-book fields to a source column,
 * steps through records in a preview, and then imports or cancels. The controller holds no import
 * logic of its own: it pushes view-model data into controls and forwards button presses to
 * view-model commands through the Bindings collection. SetControlProperties applies localized text
 * and styles and subscribes to the view model's column-change event. InitializeBindings fills the
 * table and column lists and creates every binding, while the grid rows are recopied from the view
 * model on ViewWillAppear and whenever the view model reports changed column data. Most of the
 * field-specific wiring is created only when the view model is a DymoContactViewModel.
 */
using System;

using AppKit;
using Foundation;
using ObjCRuntime;
using System.Windows.Input;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.ViewModels;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Delegates;
using DYMO.DCDesktop.Mac.DataSources;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.AddressBook.Models;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.AddressBook.Resources;
using AddressBookLoc = DYMO.AddressBook.Resources.AddressBookLoc;

namespace DYMO.DCDesktop.Mac.ViewControllers.AdressBookViewControllers
{
	/// <summary>
	/// Registers the class with the Objective-C runtime under this name, so the nib can instantiate
	/// this controller and connect the outlets declared below.
	/// </summary>
	[Register("ImportFromDataFileViewController")]
	public class ImportFromDataFileViewController : BaseViewController
	{
		#region Private variables

		/// <summary>
		/// Backs the imported-rows collection view. It is created once in Initialize, and
		/// afterwards only its Items collection is replaced, by UpdateDataSource.
		/// </summary>
		private ImportedRowCollectionViewDataSource _source;
		/// <summary>
		/// Supplies the table names, the header flag, the imported rows and the column-changed
		/// event. It must be assigned before SetControlProperties or InitializeBindings runs,
		/// because both read it without a null check.
		/// </summary>
		private ImportFromDataFileViewModel _viewModel;

		#endregion

		#region Initializations
		#region Constructors

		/// <summary>
		/// Used when the native side creates the controller from an existing handle.
		/// </summary>
		public ImportFromDataFileViewController (NativeHandle handle) : base (handle)
		{
			// Every constructor calls Initialize, so _source exists whichever path creates the
			// controller, and UpdateDataSource and the selection handler can rely on it.
			Initialize ();
		}

		/// <summary>
		/// To avoid Xamarin pre-linking removing any methods from the NIB file, add an initializer that takes an NSCoder as a parameter
		/// </summary>
		/// <param name="coder">NIB contents.</param>
		[Export ("initWithCoder:")]
		public ImportFromDataFileViewController (NSCoder coder) : base (coder)
		{
			// The nib decoding path needs the same setup as the other constructors.
			Initialize ();
		}

		/// <summary>
		/// Loads the interface from the nib named ImportFromDataFileView in the main bundle.
		/// </summary>
		public ImportFromDataFileViewController () : base ("ImportFromDataFileView", NSBundle.MainBundle)
		{
			Initialize ();
		}

		#endregion

		/// <summary>
		/// Creates only the row data source. The view model and all bindings are set up later,
		/// because outlets are not connected yet at construction time.
		/// </summary>
		private void Initialize ()
		{
			_source = new ImportedRowCollectionViewDataSource ();
		}
		#endregion

		#region Public properties

		/// <summary>
		/// Any value, including null, is stored as given.
		/// </summary>
		public ImportFromDataFileViewModel ViewModel {
			get { return _viewModel; }
			set { _viewModel = value; }
		}

		/// <summary>
		/// The `as` cast yields null when ViewModel is null or is not a DymoContactViewModel.
		/// InitializeBindings and SetMappingDataSources check for that null and then skip all
		/// per-field mapping, preview and command wiring.
		/// </summary>
		public DymoContactViewModel DymoContactViewModel {
			get { return ViewModel as DymoContactViewModel; }
		}

		#endregion

		#region Controls

		/// <summary>
		/// Each [Outlet] property is filled in by the nib when the view loads, so none of them can
		/// be used from the constructors or from Initialize.
		/// </summary>
		[Outlet]
        private MappableColumnComboBox _address1ComboBox { get; set; }
        [Outlet]
        private NSTextField _address1Label { get; set; }
        [Outlet]
        private MappableColumnComboBox _address2ComboBox { get; set; }
        [Outlet]
        private NSTextField _address2Label { get; set; }
        [Outlet]
        private MappableColumnComboBox _address3ComboBox { get; set; }
        [Outlet]
        private NSTextField _address3Label { get; set; }
        [Outlet]
        private DYMOTextField _addressPreviewTextField { get; set; }
        [Outlet]
        private DYMOButton _cancelButton { get; set; }
        [Outlet]
        private MappableColumnComboBox _cityComboBox { get; set; }
        [Outlet]
        private NSTextField _cityLabel { get; set; }
        [Outlet]
        private MappableColumnComboBox _companyComboBox { get; set; }
        [Outlet]
        private NSTextField _companyLabel { get; set; }
        [Outlet]
        private MappableColumnComboBox _countryComboBox { get; set; }
        [Outlet]
        private NSTextField _countryLabel { get; set; }
        [Outlet]
        private MappableColumnComboBox _emailComboBox { get; set; }
        [Outlet]
        private NSTextField _emailLabel { get; set; }
        [Outlet]
        private MappableColumnComboBox _firstNameComboBox { get; set; }
        [Outlet]
        private NSTextField _firstNameLabel { get; set; }
        [Outlet]
        private NSTextField _firstRowColumnHeaderLabel { get; set; }
        /// <summary>
        /// Bound one way to FirstRowAsHeaders in InitializeBindings, and its caption is set in
        /// ApplyUIStyle.
        /// </summary>
        [Outlet]
        private ToggleSwitch _firstRowIsColumnHeader { get; set; }
        [Outlet]
        private DYMOButton _importButton { get; set; }
        [Outlet]
        private NSTextField _importListLabel { get; set; }
        [Outlet]
        private MappableColumnComboBox _lastNameComboBox { get; set; }
        [Outlet]
        private NSTextField _lastNameLabel { get; set; }
        [Outlet]
        private NSButton _nextRecordButton { get; set; }
        [Outlet]
        private MappableColumnComboBox _phoneComboBox { get; set; }
        [Outlet]
        private NSTextField _phoneLabel { get; set; }
        [Outlet]
        private NSButton _previousRecordButton { get; set; }
        [Outlet]
        private MappableColumnComboBox _stateComboBox { get; set; }
        [Outlet]
        private NSTextField _stateLabel { get; set; }
        /// <summary>
        /// Shows ViewModel.TablesNames, and its SelectedItem follows SelectedTableName.
        /// </summary>
        [Outlet]
        private StringComboBox _tableNameComboBox { get; set; }
        [Outlet]
        private NSTextField _zipCodeLabel { get; set; }
        [Outlet]
        private MappableColumnComboBox _zipComboBox { get; set; }
		/// <summary>
		/// The twelve Clear links each pair with one field's combo box. Their visibility and
		/// command come from bindings, and each gets a ClearMappingParameter naming its field.
		/// </summary>
		[Outlet]
		private ButtonTextField _clearFirstNameLbl { get; set; }
		[Outlet]
		private ButtonTextField _clearLastNameLbl { get; set; }
		[Outlet]
		private ButtonTextField _clearCompanyLbl { get; set; }
		[Outlet]
		private ButtonTextField _clearAddress1Lbl { get; set; }
		[Outlet]
		private ButtonTextField _clearAddress2Lbl { get; set; }
		[Outlet]
		private ButtonTextField _clearAddress3Lbl { get; set; }
		[Outlet]
		private ButtonTextField _clearCityLbl { get; set; }
		[Outlet]
		private ButtonTextField _clearStateLbl { get; set; }
		[Outlet]
		private ButtonTextField _clearZipLbl { get; set; }
		[Outlet]
		private ButtonTextField _clearCountryLbl { get; set; }
		[Outlet]
		private ButtonTextField _clearEmailLbl { get; set; }
		[Outlet]
		private ButtonTextField _clearPhoneLbl { get; set; }

		/// <summary>
		/// Dereferences ViewModel unconditionally, so a null view model throws here. The event
		/// subscription is what later makes ViewModel_ColumnDataCollectionsHaveChanged refresh the
		/// grid rows.
		/// </summary>
		protected override void SetControlProperties()
		{
			ApplyUIStyle ();
			ViewModel.ColumnDataCollectionsHaveChanged += ViewModel_ColumnDataCollectionsHaveChanged;
		}

		protected override void InitializeBindings()
		{
			// Runs before anything is added to Bindings in this method, so whatever it releases
			// comes from an earlier pass, not from this one.
			ClearBindings();

			// The table names are assigned and the combo refreshed before the SelectedTableName
			// binding below is created, so the bound selection arrives in a list that already
			// holds those names.
			_tableNameComboBox.Items = ViewModel.TablesNames;
			_tableNameComboBox.RefreshComboBox();

			//Set Mapped Column Datasources
			SetMappingDataSources ();

			var importCollecteionViewDelegate = new CollectionViewChangedDelegate();
			importCollecteionViewDelegate.SelectionChanged += ImportFromDataFileCollection_SelectionChanged;

			// One-way: the view model's SelectedTableName sets the combo's SelectedItem. No TwoWay
			// is requested, unlike the field mappings.
			Bindings.Add(Binding<string>.Create()
				.FromSource(ViewModel, "SelectedTableName")
				.ToDestination(_tableNameComboBox, "SelectedItem")
				.Bind());

			// One-way from FirstRowAsHeaders to the toggle's Checked state.
			Bindings.Add(Binding<bool>.Create()
				.FromSource(ViewModel, "FirstRowAsHeaders")
				.ToDestination(_firstRowIsColumnHeader, "Checked")
				.Bind());

			// Everything below depends on members of DymoContactViewModel. With a plain
			// ImportFromDataFileViewModel, only the table-name and header bindings above exist.
			if (DymoContactViewModel != null)
			{
				// The twelve mapping bindings are TwoWay, so picking a column in a combo box
				// writes the Selected...Mapping property, and changes made by the view model move
				// the combo's selection. The property-name strings must match the view model
				// exactly, and they are repeated in the Hidden bindings and the
				// ClearMappingParameter values below.
				Bindings.Add(Binding<DymoContactViewModel.MappableColumnItem>.Create()
					.FromSource(DymoContactViewModel, "SelectedFirstNameMapping")
					.ToDestination(_firstNameComboBox, "SelectedItem")
					.TwoWay()
					.Bind());
				
				Bindings.Add(Binding<DymoContactViewModel.MappableColumnItem>.Create()
					.FromSource(DymoContactViewModel, "SelectedLastNameMapping")
					.ToDestination(_lastNameComboBox, "SelectedItem")
					.TwoWay()
					.Bind());
				
				Bindings.Add(Binding<DymoContactViewModel.MappableColumnItem>.Create()
					.FromSource(DymoContactViewModel, "SelectedCompanyMapping")
					.ToDestination(_companyComboBox, "SelectedItem")
					.TwoWay()
					.Bind());

				Bindings.Add(Binding<DymoContactViewModel.MappableColumnItem>.Create()
					.FromSource(DymoContactViewModel, "SelectedAddress1Mapping")
					.ToDestination(_address1ComboBox, "SelectedItem")
					.TwoWay()
					.Bind());

				Bindings.Add(Binding<DymoContactViewModel.MappableColumnItem>.Create()
					.FromSource(DymoContactViewModel, "SelectedAddress2Mapping")
					.ToDestination(_address2ComboBox, "SelectedItem")
					.TwoWay()
					.Bind());

				Bindings.Add(Binding<DymoContactViewModel.MappableColumnItem>.Create()
					.FromSource(DymoContactViewModel, "SelectedAddress3Mapping")
					.ToDestination(_address3ComboBox, "SelectedItem")
					.TwoWay()
					.Bind());

				Bindings.Add(Binding<DymoContactViewModel.MappableColumnItem>.Create()
					.FromSource(DymoContactViewModel, "SelectedCityMapping")
					.ToDestination(_cityComboBox, "SelectedItem")
					.TwoWay()
					.Bind());

				Bindings.Add(Binding<DymoContactViewModel.MappableColumnItem>.Create()
					.FromSource(DymoContactViewModel, "SelectedStateMapping")
					.ToDestination(_stateComboBox, "SelectedItem")
					.TwoWay()
					.Bind());

				Bindings.Add(Binding<DymoContactViewModel.MappableColumnItem>.Create()
					.FromSource(DymoContactViewModel, "SelectedZipMapping")
					.ToDestination(_zipComboBox, "SelectedItem")
					.TwoWay()
					.Bind());

				Bindings.Add(Binding<DymoContactViewModel.MappableColumnItem>.Create()
					.FromSource(DymoContactViewModel, "SelectedCountryMapping")
					.ToDestination(_countryComboBox, "SelectedItem")
					.TwoWay()
					.Bind());
				
				Bindings.Add(Binding<DymoContactViewModel.MappableColumnItem>.Create()
					.FromSource(DymoContactViewModel, "SelectedEmailMapping")
					.ToDestination(_emailComboBox, "SelectedItem")
					.TwoWay()
					.Bind());
				
				Bindings.Add(Binding<DymoContactViewModel.MappableColumnItem>.Create()
					.FromSource(DymoContactViewModel, "SelectedPhoneMapping")
					.ToDestination(_phoneComboBox, "SelectedItem")
					.TwoWay()
					.Bind());

				// One-way: the formatted address preview text replaces the preview field's
				// StringValue whenever AddressTextPreview changes.
				Bindings.Add(Binding<string>.Create()
					.FromSource(DymoContactViewModel, "AddressTextPreview")
					.ToDestination(_addressPreviewTextField, "StringValue")
					.Bind());

				// Binds the same Selected...Mapping property a second time, this time through
				// NullHiddenConverter to the Hidden flag of the matching Clear link. One mapping
				// value therefore drives both its combo box and the visibility of its Clear link,
				// and this holds for each of the twelve fields.
				Bindings.Add(Binding<bool>.Create()
					.FromSource(DymoContactViewModel, "SelectedFirstNameMapping")
					.ToDestination(_clearFirstNameLbl, "Hidden")
					.WithConverter(new NullHiddenConverter())
					.Bind());

				Bindings.Add(Binding<bool>.Create()
					.FromSource(DymoContactViewModel, "SelectedLastNameMapping")
					.ToDestination(_clearLastNameLbl, "Hidden")
					.WithConverter(new NullHiddenConverter())
					.Bind());

				Bindings.Add(Binding<bool>.Create()
					.FromSource(DymoContactViewModel, "SelectedCompanyMapping")
					.ToDestination(_clearCompanyLbl, "Hidden")
					.WithConverter(new NullHiddenConverter())
					.Bind());

				Bindings.Add(Binding<bool>.Create()
					.FromSource(DymoContactViewModel, "SelectedAddress1Mapping")
					.ToDestination(_clearAddress1Lbl, "Hidden")
					.WithConverter(new NullHiddenConverter())
					.Bind());

				Bindings.Add(Binding<bool>.Create()
					.FromSource(DymoContactViewModel, "SelectedAddress2Mapping")
					.ToDestination(_clearAddress2Lbl, "Hidden")
					.WithConverter(new NullHiddenConverter())
					.Bind());

				Bindings.Add(Binding<bool>.Create()
					.FromSource(DymoContactViewModel, "SelectedAddress3Mapping")
					.ToDestination(_clearAddress3Lbl, "Hidden")
					.WithConverter(new NullHiddenConverter())
					.Bind());

				Bindings.Add(Binding<bool>.Create()
					.FromSource(DymoContactViewModel, "SelectedCityMapping")
					.ToDestination(_clearCityLbl, "Hidden")
					.WithConverter(new NullHiddenConverter())
					.Bind());

				Bindings.Add(Binding<bool>.Create()
					.FromSource(DymoContactViewModel, "SelectedStateMapping")
					.ToDestination(_clearStateLbl, "Hidden")
					.WithConverter(new NullHiddenConverter())
					.Bind());

				Bindings.Add(Binding<bool>.Create()
					.FromSource(DymoContactViewModel, "SelectedZipMapping")
					.ToDestination(_clearZipLbl, "Hidden")
					.WithConverter(new NullHiddenConverter())
					.Bind());

				Bindings.Add(Binding<bool>.Create()
					.FromSource(DymoContactViewModel, "SelectedCountryMapping")
					.ToDestination(_clearCountryLbl, "Hidden")
					.WithConverter(new NullHiddenConverter())
					.Bind());

				Bindings.Add(Binding<bool>.Create()
					.FromSource(DymoContactViewModel, "SelectedEmailMapping")
					.ToDestination(_clearEmailLbl, "Hidden")
					.WithConverter(new NullHiddenConverter())
					.Bind());

				Bindings.Add(Binding<bool>.Create()
					.FromSource(DymoContactViewModel, "SelectedPhoneMapping")
					.ToDestination(_clearPhoneLbl, "Hidden")
					.WithConverter(new NullHiddenConverter())
					.Bind());

				// Button presses are forwarded to view-model commands. Cancel, Import, Previous
				// and Next each run one command, and this controller adds no handling of its own.
				Bindings.Add(CommandBinding.Create()
					.WhenButtonPressed(_cancelButton)
					.Execute(DymoContactViewModel.CancelImportCommand)
					.Bind());

				Bindings.Add(CommandBinding.Create()
					.WhenButtonPressed(_importButton)
					.Execute(DymoContactViewModel.ImportCommand)
					.Bind());

				Bindings.Add(CommandBinding.Create()
					.WhenButtonPressed(_previousRecordButton)
					.Execute(DymoContactViewModel.PreviousRecordCommand)
					.Bind());

				Bindings.Add(CommandBinding.Create()
					.WhenButtonPressed(_nextRecordButton)
					.Execute(DymoContactViewModel.NextRecordCommand)
					.Bind());

				// All twelve Clear links bind their Command to the one ClearMappingCommand. The
				// links are told apart only by the CommandParameter assigned right after each
				// binding.
				Bindings.Add(Binding<ICommand>.Create()
					.FromSource(DymoContactViewModel, "ClearMappingCommand")
					.ToDestination(_clearFirstNameLbl, "Command")
					.Bind());
				// The parameter is a plain assignment, not a binding. Its Field and PropertyName
				// must name the same field as the link, for example FirstName with
				// "SelectedFirstNameMapping", the same string used in the TwoWay binding for
				// _firstNameComboBox.
				_clearFirstNameLbl.CommandParameter = new ClearMappingParameter { Field = EAddressBookField.FirstName, PropertyName = "SelectedFirstNameMapping" };

				Bindings.Add(Binding<ICommand>.Create()
					.FromSource(DymoContactViewModel, "ClearMappingCommand")
					.ToDestination(_clearLastNameLbl, "Command")
					.Bind());
				// Same pairing rule for last name: the string must equal the one in the
				// _lastNameComboBox binding.
				_clearLastNameLbl.CommandParameter = new ClearMappingParameter { Field = EAddressBookField.LastName, PropertyName = "SelectedLastNameMapping" };

				Bindings.Add(Binding<ICommand>.Create()
					.FromSource(DymoContactViewModel, "ClearMappingCommand")
					.ToDestination(_clearCompanyLbl, "Command")
					.Bind());
				_clearCompanyLbl.CommandParameter = new ClearMappingParameter { Field = EAddressBookField.Company, PropertyName = "SelectedCompanyMapping" };

				Bindings.Add(Binding<ICommand>.Create()
					.FromSource(DymoContactViewModel, "ClearMappingCommand")
					.ToDestination(_clearAddress1Lbl, "Command")
					.Bind());
				// Address1 pairs with "SelectedAddress1Mapping"; keep it in step with the
				// _address1ComboBox binding.
				_clearAddress1Lbl.CommandParameter = new ClearMappingParameter { Field = EAddressBookField.Address1, PropertyName = "SelectedAddress1Mapping" };

				Bindings.Add(Binding<ICommand>.Create()
					.FromSource(DymoContactViewModel, "ClearMappingCommand")
					.ToDestination(_clearAddress2Lbl, "Command")
					.Bind());
				_clearAddress2Lbl.CommandParameter = new ClearMappingParameter { Field = EAddressBookField.Address2, PropertyName = "SelectedAddress2Mapping" };

				Bindings.Add(Binding<ICommand>.Create()
					.FromSource(DymoContactViewModel, "ClearMappingCommand")
					.ToDestination(_clearAddress3Lbl, "Command")
					.Bind());
				_clearAddress3Lbl.CommandParameter = new ClearMappingParameter { Field = EAddressBookField.Address3, PropertyName = "SelectedAddress3Mapping" };

				Bindings.Add(Binding<ICommand>.Create()
					.FromSource(DymoContactViewModel, "ClearMappingCommand")
					.ToDestination(_clearCityLbl, "Command")
					.Bind());
				// City pairs with "SelectedCityMapping", the same name used in the city combo and
				// Hidden bindings.
				_clearCityLbl.CommandParameter = new ClearMappingParameter { Field = EAddressBookField.City, PropertyName = "SelectedCityMapping" };

				Bindings.Add(Binding<ICommand>.Create()
					.FromSource(DymoContactViewModel, "ClearMappingCommand")
					.ToDestination(_clearStateLbl, "Command")
					.Bind());
				_clearStateLbl.CommandParameter = new ClearMappingParameter { Field = EAddressBookField.State, PropertyName = "SelectedStateMapping" };

				Bindings.Add(Binding<ICommand>.Create()
					.FromSource(DymoContactViewModel, "ClearMappingCommand")
					.ToDestination(_clearZipLbl, "Command")
					.Bind());
				// Zip pairs with "SelectedZipMapping", as used for _zipComboBox.
				_clearZipLbl.CommandParameter = new ClearMappingParameter { Field = EAddressBookField.Zip, PropertyName = "SelectedZipMapping" };

				Bindings.Add(Binding<ICommand>.Create()
					.FromSource(DymoContactViewModel, "ClearMappingCommand")
					.ToDestination(_clearCountryLbl, "Command")
					.Bind());
				_clearCountryLbl.CommandParameter = new ClearMappingParameter { Field = EAddressBookField.Country, PropertyName = "SelectedCountryMapping" };

				Bindings.Add(Binding<ICommand>.Create()
					.FromSource(DymoContactViewModel, "ClearMappingCommand")
					.ToDestination(_clearEmailLbl, "Command")
					.Bind());
				_clearEmailLbl.CommandParameter = new ClearMappingParameter { Field = EAddressBookField.Email, PropertyName = "SelectedEmailMapping" };

				Bindings.Add(Binding<ICommand>.Create()
					.FromSource(DymoContactViewModel, "ClearMappingCommand")
					.ToDestination(_clearPhoneLbl, "Command")
					.Bind());
				// Phone pairs with "SelectedPhoneMapping", as used for _phoneComboBox and its
				// Hidden binding.
				_clearPhoneLbl.CommandParameter = new ClearMappingParameter { Field = EAddressBookField.Phone, PropertyName = "SelectedPhoneMapping" };
			}
		}
		#endregion
		/// <summary>
		/// The base call runs first, and then the grid rows are rebuilt from
		/// ViewModel.ImportedRowValues each time the view is about to appear, not just on the first
		/// display.
		/// </summary>
		public override void ViewWillAppear()
		{
			base.ViewWillAppear();

			UpdateDataSource();
		}

		/// <summary>
		/// Sets all static text from the localization classes and applies the shared styles. It is
		/// called from SetControlProperties, so the outlets must already be connected when it runs.
		/// </summary>
		private void ApplyUIStyle()
		{
			// The list title and the header toggle's caption come from ManageContactsLoc, while
			// the field labels below come from AddressBookLoc.
			_importListLabel.StringValue = ManageContactsLoc.ImportListTitle;
			_firstRowIsColumnHeader.StringValue = ManageContactsLoc.FirstRowHeader;
			
			// Cancel and Import both use the Secondary style. Only their localized text tells them
			// apart.
			_cancelButton.Style = CustomControls.DYMOButton.EDYMOButtonStyle.Secondary;
			_cancelButton.Text = ManageContactsLoc.Cancel;
			_importButton.Style = CustomControls.DYMOButton.EDYMOButtonStyle.Secondary;
			_importButton.Text = ManageContactsLoc.Import;
			// The preview field is given the text-box look instead of a label style.
			_addressPreviewTextField.SetLabelStyle(Styles.NSTextFieldExtension.EStyles.DYMOTextBox);
			
			//Set Edit detail formated Labels

			_firstNameLabel.StringValue = AddressBookLoc.FirstName;
			// Each field label first gets its localized text and then the SmallBody style; the
			// same two steps repeat for all twelve fields.
			_firstNameLabel.SetLabelStyle (Styles.NSTextFieldExtension.EStyles.SmallBody);
			_lastNameLabel.StringValue = AddressBookLoc.LastName;
			_lastNameLabel.SetLabelStyle (Styles.NSTextFieldExtension.EStyles.SmallBody);
			_companyLabel.StringValue = AddressBookLoc.Company;
			_companyLabel.SetLabelStyle (Styles.NSTextFieldExtension.EStyles.SmallBody);
			_address1Label.StringValue = AddressBookLoc.Address1;
			_address1Label.SetLabelStyle (Styles.NSTextFieldExtension.EStyles.SmallBody);
			_address2Label.StringValue = AddressBookLoc.Address2;
			_address2Label.SetLabelStyle (Styles.NSTextFieldExtension.EStyles.SmallBody);
			_address3Label.StringValue = AddressBookLoc.Address3;
			_address3Label.SetLabelStyle (Styles.NSTextFieldExtension.EStyles.SmallBody);
			_cityLabel.StringValue = AddressBookLoc.City;
			_cityLabel.SetLabelStyle (Styles.NSTextFieldExtension.EStyles.SmallBody);
			_stateLabel.StringValue = AddressBookLoc.State;
			_stateLabel.SetLabelStyle (Styles.NSTextFieldExtension.EStyles.SmallBody);
			_zipCodeLabel.StringValue = AddressBookLoc.Zip;
			_zipCodeLabel.SetLabelStyle (Styles.NSTextFieldExtension.EStyles.SmallBody);
			_countryLabel.StringValue = AddressBookLoc.Country;
			_countryLabel.SetLabelStyle (Styles.NSTextFieldExtension.EStyles.SmallBody);
			_emailLabel.StringValue = AddressBookLoc.Email;
			_emailLabel.SetLabelStyle (Styles.NSTextFieldExtension.EStyles.SmallBody);
			_phoneLabel.StringValue = AddressBookLoc.Phone;
			_phoneLabel.SetLabelStyle (Styles.NSTextFieldExtension.EStyles.SmallBody);

			//Clear Map Style
			_clearFirstNameLbl.SetLabelStyle(Styles.NSTextFieldExtension.EStyles.TextButtonStyle);
			// Each Clear link gets the text-button style and the localized "Clear" caption.
			// Whether a link is visible is left to the Hidden bindings.
			_clearFirstNameLbl.StringValue = AddressBookLoc.Clear;

			_clearFirstNameLbl.SetLabelStyle(Styles.NSTextFieldExtension.EStyles.TextButtonStyle);
			_clearFirstNameLbl.StringValue = AddressBookLoc.Clear;

			_clearLastNameLbl.SetLabelStyle(Styles.NSTextFieldExtension.EStyles.TextButtonStyle);
			_clearLastNameLbl.StringValue = AddressBookLoc.Clear;

			_clearCompanyLbl.SetLabelStyle(Styles.NSTextFieldExtension.EStyles.TextButtonStyle);
			_clearCompanyLbl.StringValue = AddressBookLoc.Clear;

			_clearAddress1Lbl.SetLabelStyle(Styles.NSTextFieldExtension.EStyles.TextButtonStyle);
			_clearAddress1Lbl.StringValue = AddressBookLoc.Clear;

			_clearAddress2Lbl.SetLabelStyle(Styles.NSTextFieldExtension.EStyles.TextButtonStyle);
			_clearAddress2Lbl.StringValue = AddressBookLoc.Clear;

			_clearAddress3Lbl.SetLabelStyle(Styles.NSTextFieldExtension.EStyles.TextButtonStyle);
			_clearAddress3Lbl.StringValue = AddressBookLoc.Clear;

			_clearCityLbl.SetLabelStyle(Styles.NSTextFieldExtension.EStyles.TextButtonStyle);
			_clearCityLbl.StringValue = AddressBookLoc.Clear;

			_clearStateLbl.SetLabelStyle(Styles.NSTextFieldExtension.EStyles.TextButtonStyle);
			_clearStateLbl.StringValue = AddressBookLoc.Clear;

			_clearZipLbl.SetLabelStyle(Styles.NSTextFieldExtension.EStyles.TextButtonStyle);
			_clearZipLbl.StringValue = AddressBookLoc.Clear;

			_clearCountryLbl.SetLabelStyle(Styles.NSTextFieldExtension.EStyles.TextButtonStyle);
			_clearCountryLbl.StringValue = AddressBookLoc.Clear;

			_clearEmailLbl.SetLabelStyle(Styles.NSTextFieldExtension.EStyles.TextButtonStyle);
			_clearEmailLbl.StringValue = AddressBookLoc.Clear;

			_clearPhoneLbl.SetLabelStyle(Styles.NSTextFieldExtension.EStyles.TextButtonStyle);
			_clearPhoneLbl.StringValue = AddressBookLoc.Clear;
		}

		/// <summary>
		/// The loadTable argument is ignored. Any reported change to the column data rebuilds the
		/// grid rows in the same way.
		/// </summary>
		private void ViewModel_ColumnDataCollectionsHaveChanged (object sender, bool loadTable)
		{
			UpdateDataSource ();
		}

		/// <summary>
		/// Clears the view model's current imported item and sets Selected to false on every row,
		/// so after a selection change no row is left marked as chosen. _source.Items must already
		/// be set, which UpdateDataSource does.
		/// </summary>
		private void ImportFromDataFileCollection_SelectionChanged(object sender, EventArgs e)
		{
			ViewModel.CurrentImpItemSelected = null;
			foreach (ImportedTableRowItem item in _source.Items) {
				item.Selected = false;
			}
		}

		/// <summary>
		/// Copies ImportedRowValues into a new ObservableCollection and assigns it to the data
		/// source. Later changes to the view model's collection do not reach the grid until this
		/// runs again. When ImportedRowValues is null, the previous Items are kept instead of being
		/// cleared.
		/// </summary>
		private void UpdateDataSource() {
			if (ViewModel.ImportedRowValues != null) {
				_source.Items = new System.Collections.ObjectModel.ObservableCollection<ImportedTableRowItem> (ViewModel.ImportedRowValues);
			}
		}

		/// <summary>
		/// All twelve mapping combo boxes share the single MappableColumns collection and display
		/// each item's "Text" member. Nothing is set when the view model is not a
		/// DymoContactViewModel.
		/// </summary>
		private void SetMappingDataSources () {
			if (DymoContactViewModel != null) {
				// This runs before the TwoWay SelectedItem bindings are created in
				// InitializeBindings, so each combo already holds the column items when its
				// selection is bound.
				_firstNameComboBox.SetDataSource ("Text", DymoContactViewModel.MappableColumns);
				_lastNameComboBox.SetDataSource ("Text", DymoContactViewModel.MappableColumns);
				_companyComboBox.SetDataSource ("Text", DymoContactViewModel.MappableColumns);
				_address1ComboBox.SetDataSource ("Text", DymoContactViewModel.MappableColumns);
				_address2ComboBox.SetDataSource ("Text", DymoContactViewModel.MappableColumns);
				_address3ComboBox.SetDataSource ("Text", DymoContactViewModel.MappableColumns);
				_cityComboBox.SetDataSource ("Text", DymoContactViewModel.MappableColumns);
				_stateComboBox.SetDataSource ("Text", DymoContactViewModel.MappableColumns);
				_zipComboBox.SetDataSource ("Text", DymoContactViewModel.MappableColumns);
				_countryComboBox.SetDataSource ("Text", DymoContactViewModel.MappableColumns);
				_emailComboBox.SetDataSource ("Text", DymoContactViewModel.MappableColumns);
				_phoneComboBox.SetDataSource ("Text", DymoContactViewModel.MappableColumns);
			}
		}

		/// <summary>
		/// Disposes each outlet and sets it to null. The `?.` skips any outlet that was never
		/// connected, so the method can run even when some or all outlets are null.
		/// </summary>
		private void ReleaseDesignerOutlets ()
		{
			_address1ComboBox?.Dispose (); _address1ComboBox = null;
			_address1Label?.Dispose (); _address1Label = null;
			_address2ComboBox?.Dispose (); _address2ComboBox = null;
			_address2Label?.Dispose (); _address2Label = null;
			_address3ComboBox?.Dispose (); _address3ComboBox = null;
			_address3Label?.Dispose (); _address3Label = null;
			_addressPreviewTextField?.Dispose (); _addressPreviewTextField = null;
			_cancelButton?.Dispose (); _cancelButton = null;
			_cityComboBox?.Dispose (); _cityComboBox = null;
			_cityLabel?.Dispose (); _cityLabel = null;
			_companyComboBox?.Dispose (); _companyComboBox = null;
			_companyLabel?.Dispose (); _companyLabel = null;
			_countryComboBox?.Dispose (); _countryComboBox = null;
			_countryLabel?.Dispose (); _countryLabel = null;
			_emailComboBox?.Dispose (); _emailComboBox = null;
			_emailLabel?.Dispose (); _emailLabel = null;
			_firstNameComboBox?.Dispose (); _firstNameComboBox = null;
			_firstNameLabel?.Dispose (); _firstNameLabel = null;
			_firstRowColumnHeaderLabel?.Dispose (); _firstRowColumnHeaderLabel = null;
			_firstRowIsColumnHeader?.Dispose (); _firstRowIsColumnHeader = null;
			_importButton?.Dispose (); _importButton = null;
			_importListLabel?.Dispose (); _importListLabel = null;
			_lastNameComboBox?.Dispose (); _lastNameComboBox = null;
			_lastNameLabel?.Dispose (); _lastNameLabel = null;
			_nextRecordButton?.Dispose (); _nextRecordButton = null;
			_phoneComboBox?.Dispose (); _phoneComboBox = null;
			_phoneLabel?.Dispose (); _phoneLabel = null;
			_previousRecordButton?.Dispose (); _previousRecordButton = null;
			_stateComboBox?.Dispose (); _stateComboBox = null;
			_stateLabel?.Dispose (); _stateLabel = null;
			_tableNameComboBox?.Dispose (); _tableNameComboBox = null;
			_zipCodeLabel?.Dispose (); _zipCodeLabel = null;
			_zipComboBox?.Dispose (); _zipComboBox = null;
			// The twelve Clear links are released the same way as the nib controls above them.
			_clearFirstNameLbl?.Dispose (); _clearFirstNameLbl = null;
			_clearLastNameLbl?.Dispose (); _clearLastNameLbl = null;
			_clearCompanyLbl?.Dispose (); _clearCompanyLbl = null;
			_clearAddress1Lbl?.Dispose (); _clearAddress1Lbl = null;
			_clearAddress2Lbl?.Dispose (); _clearAddress2Lbl = null;
			_clearAddress3Lbl?.Dispose (); _clearAddress3Lbl = null;
			_clearCityLbl?.Dispose (); _clearCityLbl = null;
			_clearStateLbl?.Dispose (); _clearStateLbl = null;
			_clearZipLbl?.Dispose (); _clearZipLbl = null;
			_clearCountryLbl?.Dispose (); _clearCountryLbl = null;
			_clearEmailLbl?.Dispose (); _clearEmailLbl = null;
			_clearPhoneLbl?.Dispose (); _clearPhoneLbl = null;
		}
	}
}
