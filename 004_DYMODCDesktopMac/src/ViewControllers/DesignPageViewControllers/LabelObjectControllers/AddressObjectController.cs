/*
 * Drives the macOS property panel for an address label object and links its controls to an
 * AddressLabelObjectViewModel. Initialize builds the contacts data source. SetControlProperties
 * fills in text, styles and expanders, and subscribes to view-model and control events.
 * InitializeBindings then connects controls to view-model properties and commands. The border and
 * text-format child controllers are captured in PrepareForSegue, and the bindings and
 * ViewDidAppear use them afterwards. Contact selection is kept in
 * ViewModel.SelectionOperations.SelectedEntries and copied to the data source so the collection
 * view shows which contacts are checked.
 */
using System;
using System.Linq;
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using DYMO.AddressBook;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using DYMO.Application.Mac.MVVM.Binding.Converters;
using DYMO.Application.Mac.ViewControllers;
using DYMO.DCDesktop.Mac.DataSources;
using DYMO.DCDesktop.Mac.ViewControllers.Shared;
using DYMO.DCDesktop.Mac.Views;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using DYMO.DCDesktop.Mac.CustomControls;

namespace DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers.LabelObjectControllers
{
	[Register("AddressObjectController")]
	public class AddressObjectController : BaseVMNoNewViewController<AddressLabelObjectViewModel>
	{
		/// <summary>
		/// Set in PrepareForSegue. ViewDidAppear and the border bindings depend on it being set
		/// before they run.
		/// </summary>
		private BorderEditingViewController _borderEditingController;
		/// <summary>
		/// Set in PrepareForSegue. The TextViewModel binding in InitializeBindings writes into it.
		/// </summary>
		private TextFormatEditingController _textFormatEditingController;
		
		/// <summary>
		/// Its DisplayName becomes the panel title. A null Capabilities or a null name gives an
		/// empty title.
		/// </summary>
		public ILabelObjectCapabilities Capabilities { get; set; }
		
#region Data sources
		/// <summary>
		/// Created once in Initialize and reused. UpdateDataSource swaps its items and
		/// UpdateAddressBookEnable toggles its Enable flag.
		/// </summary>
		private AddressItemCollectionViewDataSource source;
#endregion
		
		/// <summary>
		/// Written by a one-way binding from the view model. Every write refreshes the fix button's
		/// text and image.
		/// </summary>
		public bool IsFixing
		{
			get { return _isFixing; }
			set
			{
				_isFixing = value;
				UpdateFixButtonText();
			}
		}
		private bool _isFixing;
		
		/// <summary>
		/// Null means no fix result yet and shows the default "fix" text. True shows the failure
		/// text and error icon, and false shows the success text and check icon.
		/// </summary>
		public bool? HasFixError
		{
			get { return _hasFixError; }
			set
			{
				_hasFixError = value;
				UpdateFixButtonText();
			}
		}
		private bool? _hasFixError;
		
		/// <summary>
		/// Bound one-way from the view model. Setting it enables or disables every address-book
		/// control and reloads the collection view.
		/// </summary>
		public bool IsMappedAddressObjectSelected
		{
			get { return _isMappedAddressObjectSelected; }
			set
			{
				_isMappedAddressObjectSelected = value;
				UpdateAddressBookEnable(value);
			}
		}
		private bool _isMappedAddressObjectSelected;
		/// <summary>
		/// Lets ViewDidAppear add the border controls' height to the layout constraint on the first
		/// appearance only, so later appearances do not grow it again.
		/// </summary>
		private bool _isFirstTimeShown = true;

		#region Constructors

		// Called when created from unmanaged code
		public AddressObjectController (NativeHandle handle) : base (handle)
		{
			Initialize();
		}

		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public AddressObjectController (NSCoder coder) : base (coder)
		{
			Initialize();
		}

		// Call to load from the XIB/NIB file
		public AddressObjectController() : base ("AddressObject", NSBundle.MainBundle)
		{
			Initialize();
		}
		
		//shared initialization code
		void Initialize()
		{
			// Every constructor calls this, so the data source and its event handlers exist before
			// any view lifecycle method runs. Editing and grouping are off and the item width is
			// fixed at 180 points.
			source = new AddressItemCollectionViewDataSource();
			source.NumberOfItemsChanged += Source_NumberOfItemsChanged;
			source.SelectedItemChanged += Source_SelectedItemChanged;
			source.EnableEditing = false;
			source.EnableGrouping = false;
			source.MainWidthOverride = 180f;
		}
#endregion
		
		protected override void SetControlProperties()
		{
			// Capabilities is read here, so it has to be set before the view loads. Otherwise the
			// title stays empty.
			_addressTitle.StringValue = Capabilities?.DisplayName ?? string.Empty;
			
			_optionsExpander.HeaderText = EditPropertiesLoc.Options;
			_optionsExpander.ContentView = _optionsView;
			// Every expander reports toggles to ExpanderValueChanged, which grows or shrinks
			// ViewHeight by the height of that section's content.
			_optionsExpander.OnValueChangeScroll += ExpanderValueChanged;
			_optionsExpander.IsExpanded = true;
			
			_fixButton.Style = DCDesktop.Mac.CustomControls.DYMOButton.EDYMOButtonStyle.Secondary;
			_fixButton.Text = EditPropertiesLoc.FixAddress;
			_fixButton.ButtonImage = null;
			_fixButton.ToolTip = EditPropertiesLoc.FixAddressDesc;
			
			_iMBLabel.StringValue = EditPropertiesLoc.IMB;
			_iMBLabel.ToolTip = EditPropertiesLoc.IMBDesc;
			_iMBErrorMessageLabel.StringValue = EditPropertiesLoc.IMBErrorMessage;
			
			_iMBAboveRadioButton.Title = EditPropertiesLoc.Above;
			_iMBBelowRadioButton.Title = EditPropertiesLoc.Below;
			_iMBAboveRadioButton.Activated += _iMBAboveRadioButton_Activated;
			_iMBBelowRadioButton.Activated += _iMBBelowRadioButton_Activated;
			
			_formatExpander.HeaderText = EditPropertiesLoc.Format;
			_formatExpander.ContentView = _textFormatContainer;
			_formatExpander.OnValueChangeScroll += ExpanderValueChanged;
			_formatExpander.IsExpanded = true;
			
			_layoutExpander.HeaderText = EditPropertiesLoc.Layout;
			_layoutExpander.ContentView = _layoutView;
			_layoutExpander.OnValueChangeScroll += ExpanderValueChanged;
			// Layout and contacts start collapsed while options and format start expanded, so the
			// starting ViewHeight has to match these states.
			_layoutExpander.IsExpanded = false;
			
			_contactsExpander.HeaderText = EditPropertiesLoc.ContactsOption;
			_contactsExpander.ContentView = _contactsView;
			_contactsExpander.OnValueChangeScroll += ExpanderValueChanged;
			_contactsExpander.IsExpanded = false;
			_manageContactsButton.Text = EditPropertiesLoc.ManageContacts;
			_manageContactsButton.Style = DCDesktop.Mac.CustomControls.DYMOButton.EDYMOButtonStyle.Primary;
			_manageContactsButton.ToolTip = EditPropertiesLoc.ManageContactsDescription;
			
			_addressListComboBox.Items = ViewModel.AddressLists;
			// The items are assigned directly here. InitializeBindings later sets the same lists
			// again through SetDataSource with the "Name" display member.
			_addressListComboBox.RefreshComboBox();
			
			_searchCriteriaTextField.PlaceholderString = ManageContactsLoc.Search;
			_searchCriteriaTextField.EnableUndoServiceNotification = false;
			_searchCriteriaTextField.SetStyle(Styles.NSTextFieldExtension.EStyles.DYMOTextBox);
			_searchCriteriaTextField.FocusRingType = NSFocusRingType.None;
			_searchCriteriaTextField.Layer.CornerRadius = 3;
			
			_selectAllCheckBox.Text = ManageContactsLoc.SelectAll;
			_selectAllCheckBox.IsChecked = false;
			
			_noContactsLabel.StringValue = ManageContactsLoc.NoContacts;
			_noContactsLabel.SetLabelStyle(Styles.NSTextFieldExtension.EStyles.SmallBody);
			
			// From now on, changes in the view model's collections rebuild the contacts grid and
			// changes in its lists refresh the combo box.
			ViewModel.CollectionsHaveChanged += ViewModel_CollectionsHaveChanged;
			ViewModel.ListsHaveChanged += ViewModel_ListsHaveChanged;
			_searchCriteriaTextField.OnValueChanged += _searchTextField_Changed;
			// Choosing a different address list clears the search field so the old filter text is
			// not shown against the new list.
			_addressListComboBox.SelectedItemChanged += (o, e) =>
				{
					_searchCriteriaTextField.StringValue = string.Empty;
				};
			
			UpdateDataSource();
		}

		protected override void InitializeBindings()
		{
			try
			{
				// With no view model there is nothing to bind, so the method returns before
				// clearing any existing bindings.
				if (ViewModel == null) return;

				// Removing old bindings first keeps a second call from adding duplicate bindings.
				ClearBindings();
				if (ViewModel.AddressLists != null)
				{
					_addressListComboBox.SetDataSource("Name", ViewModel.AddressLists);
				}

				// A new delegate is created on every call and its SelectionChanged event is routed
				// to AddressCollectionDelegate_SelectionChanged.
				AddressObjectCollectionViewDelegate addressObjectCollectionViewDelegate = new AddressObjectCollectionViewDelegate();
				addressObjectCollectionViewDelegate.SelectionChanged += AddressCollectionDelegate_SelectionChanged;
				_addressesCollectionView.Delegate = addressObjectCollectionViewDelegate;
				_addressesCollectionView.RegisterNib(new NSNib("AddressBookEntryViewItem", NSBundle.MainBundle), "addressBookEntryItem");
				
				Bindings.Add(CommandBinding.Create().When(_fixButton).Execute(ViewModel.FixAddressCommand).Bind());
				Bindings.Add(FluentExtensions.FromSource<bool>(Binding<bool>.Create(), ViewModel, "IsFixing").ToDestination<bool>(this, "IsFixing").OneWay().Bind());
				Bindings.Add(FluentExtensions.FromSource<bool?>(Binding<bool?>.Create(), ViewModel, "HasFixError").ToDestination<bool?>(this, "HasFixError").OneWay().Bind());
				Bindings.Add(FluentExtensions.FromSource<bool>(Binding<bool>.Create(), ViewModel, "IsFixAddressEnabled").ToDestination<bool>(_fixButton, "Enabled").OneWay().Bind());
				// Unlike the OneWay bindings, this one also names the combo box's OnValueChanged
				// event as a destination event.
				Bindings.Add(FluentExtensions.FromSource<AddressList>(Binding<AddressList>.Create(), ViewModel, "SelectedAddressList").ToDestination<AddressList>(_addressListComboBox, "SelectedItem").OnDestinationEvent(_addressListComboBox, "OnValueChanged").Bind());
				// One-way from view model to field, with null shown as empty text. Edits typed
				// into the field reach the view model through _searchTextField_Changed instead.
				Bindings.Add(FluentExtensions.FromSource<string>(Binding<string>.Create(), ViewModel, "SearchText").ToDestination<string>(_searchCriteriaTextField, "StringValue").WithConverter(new NullToEmptyStringConverter()).OneWay().Bind());
				Bindings.Add(FluentExtensions.FromSource<bool>(Binding<bool>.Create(), ViewModel, "SelectAll").ToDestination<bool>(_selectAllCheckBox, "IsChecked").OnDestinationEvent(_selectAllCheckBox, "IsCheckedChanged").Bind());
				
				// Binds this controller's own ViewModel into the text-format child controller, so
				// _textFormatEditingController must already have been set by the segue.
				Bindings.Add(BindingExtensions.FromSource<BaseTextLabelObjectViewModel<IAddressObject>>(Binding<BaseTextLabelObjectViewModel<IAddressObject>>.Create(), this, "ViewModel").ToDestination<BaseTextLabelObjectViewModel<IAddressObject>>(_textFormatEditingController, "TextViewModel").OneWay().Bind());
				
				Bindings.Add(FluentExtensions.FromSource<ERotation>(Binding<ERotation>.Create(), ViewModel, "LabelObject.Rotation").ToDestination<ERotation>(_rotSegCtrl, "SelectedValueItem").OnDestinationEvent(_rotSegCtrl, "OnValueChanged").Bind());
				Bindings.Add(FluentExtensions.FromSource<ISupportsBorder>(Binding<ISupportsBorder>.Create(), ViewModel, "LabelObject").ToDestination<ISupportsBorder>(_borderEditingController, "BorderContext").OneWay().Bind());
				Bindings.Add(FluentExtensions.FromSource<ILabel<ILayoutManager>>(Binding<ILabel<ILayoutManager>>.Create(), ViewModel, "CurrentLabel").ToDestination<ILabel<ILayoutManager>>(_borderEditingController, "Label").OneWay().Bind());
				
				Bindings.Add(CommandBinding.Create().WhenButtonPressed(_manageContactsButton).Execute(ViewModel.OpenManageContactCommand).Bind());
				Bindings.Add(FluentExtensions.FromSource<bool>(Binding<bool>.Create(), ViewModel, "IsMappedAddressObjectSelected").ToDestination<bool>(this, "IsMappedAddressObjectSelected").OneWay().Bind());
				// A list is picked automatically only when none is selected and more than two
				// lists exist. For example, with three lists the first one becomes selected.
				if (ViewModel.SelectedAddressList == null && ViewModel.AddressLists.Count > 2)
				{
					ViewModel.SelectedAddressList = ViewModel.AddressLists.FirstOrDefault();
				}
				
				//bind IMB
				Bindings.Add(FluentExtensions.FromSource<bool>(Binding<bool>.Create(), ViewModel, "ShowIMBBarcode").ToDestination<bool>(_iMBToggleSwitch, "Checked").Bind());
				Bindings.Add(FluentExtensions.FromSource<bool>(Binding<bool>.Create(), ViewModel, "CanApplyIMBToggle").ToDestination<bool>(_iMBToggleSwitch, "Enabled").Bind());
				// The IMB section is hidden whenever the toggle is unchecked, because
				// InverseBoolConverter flips Checked before it is written to Hidden.
				Bindings.Add(BindingExtensions.FromSource<bool>(Binding<bool>.Create(), _iMBToggleSwitch, "Checked").ToDestination<bool>(_iMBSectionCustomView, "Hidden").WithConverter(new InverseBoolConverter()).Bind());

				// Converts between NSCellStateValue and bool so that the radio buttons' State can
				// follow the view model's boolean above/below flags.
				IValueConverter<NSCellStateValue> converter = ValueConverterFactory<NSCellStateValue>.CreateValueConverter(typeof(NSCellStateValue), typeof(bool));
				Bindings.Add(FluentExtensions.FromSource<bool>(Binding<bool>.Create(), ViewModel, "CanApplyIMB").ToDestination<bool>(_iMBAboveRadioButton, "Enabled").Bind());
				Bindings.Add(FluentExtensions.FromSource<NSCellStateValue>(Binding<NSCellStateValue>.Create(), ViewModel, "IsIMBBarcodeAbove").ToDestination<NSCellStateValue>(_iMBAboveRadioButton, "State").WithConverter(converter).Bind());
				Bindings.Add(FluentExtensions.FromSource<bool>(Binding<bool>.Create(), ViewModel, "CanApplyIMB").ToDestination<bool>(_iMBBelowRadioButton, "Enabled").Bind());
				Bindings.Add(FluentExtensions.FromSource<NSCellStateValue>(Binding<NSCellStateValue>.Create(), ViewModel, "IsIMBBarcodeBelow").ToDestination<NSCellStateValue>(_iMBBelowRadioButton, "State").WithConverter(converter).Bind());

				// The error view is hidden while CanApplyIMB is true and shown when it is false.
				Bindings.Add(FluentExtensions.FromSource<bool>(Binding<bool>.Create(), ViewModel, "CanApplyIMB").ToDestination<bool>(_iMBErrorView, "Hidden").Bind());
			}
			catch (NullReferenceException e)
			{
				// Only a NullReferenceException is caught. It is logged, and any bindings added
				// before the failure stay in place.
				DYMOLog.Info("Error initializing bindings in AddressObjectController");
				DYMOLog.Error(e);
			}
		}
		
		public override void PrepareForSegue(NSStoryboardSegue segue, NSObject sender)
		{
			if (segue.Identifier == "borderEditingSegue")
			{
				// The border controller's context and label are set right away so it has values
				// before the bindings in InitializeBindings take over. Its ShowBorder callback
				// resizes the layout section.
				_borderEditingController = segue.DestinationController as BorderEditingViewController;
				_borderEditingController.BorderContext = ViewModel.LabelObject;
				_borderEditingController.Label = ViewModel.CurrentLabel;
				_borderEditingController.OnShowBorderValueChanged = ResizeLayoutView;
			}
			else if (segue.Identifier == "textFormatSegue")
			{
				_textFormatEditingController = segue.DestinationController as TextFormatEditingController;
			}
		}
		
		public override void ViewDidAppear()
		{
			base.ViewDidAppear();
			if (_isFirstTimeShown)
			{
				_isFirstTimeShown = false;
				// Adds the child controller's height of layout controls to the layout section's
				// constraint after the child has been laid out.
				_heightOfLayoutView.Constant += _borderEditingController.HeightOfLayoutControlsView;
			}
		}

		private void ExpanderValueChanged(object sender, EventArgs e)
		{
			var section = sender as ExpanderControl;
			if (section != null)
				ViewHeight += ( section.IsExpanded ? 1 : -1 ) * (float)section.ContentView.Frame.Size.Height;
		}

		private void ViewModel_CollectionsHaveChanged(object sender, EventArgs e)
		{
			UpdateDataSource();
		}

		private void ViewModel_ListsHaveChanged(object sender, EventArgs e)
		{
			_addressListComboBox.SetDataSource("Name", ViewModel.AddressLists);
		}
		
		private void AddressCollectionDelegate_SelectionChanged(object sender, EventArgs e)
		{
			// get selected items
			NSSet selected = _addressesCollectionView.SelectionIndexPaths;
			// Selection is ignored while the data source is disabled, and only the first selected
			// index path is used. Clicking an entry adds it when absent and removes it when
			// present.
			if (source.Enable && selected.Count > 0)
			{
				NSIndexPath indexPath = selected.First() as NSIndexPath;
				AddressListEntry entry = source.Items.ElementAt((int)indexPath.Item);
				if (entry != null)
				{
					if (!ViewModel.SelectionOperations.SelectedEntries.Contains(entry))
					{
						ViewModel.SelectionOperations.SelectedEntries.Add(entry);
					}
					else
					{
						ViewModel.SelectionOperations.SelectedEntries.Remove(entry);
					}
				}
			}
		}

		private void Source_NumberOfItemsChanged(object sender, nint count)
		{
			// With a count of zero, the select-all box, the collection view and the scroll view
			// are hidden and the "no contacts" label is shown. Any positive count reverses this.
			_selectAllCheckBox.Hidden = _addressesCollectionView.Hidden = count == 0;
			_addressEntriesScrollView.Hidden = (count == 0);
			_noContactsLabel.Hidden = (count > 0);
		}

		private void Source_SelectedItemChanged(object sender, EventArgs e)
		{
			//Fix for adding selected items to collection. This kind of delegate is not called when checkbox is clicked, so I am handling it ass Activated event.
			AddressBookEntryViewItem item = sender as AddressBookEntryViewItem;
			// Looks up the matching entry among the filtered entries. Adding or removing it
			// toggles its IsChecked flag in step with SelectedEntries.
			AddressListEntry entry = ViewModel.SelectionOperations.FilteredEntries.First(a => a == item.AddressEntry);
			if (!ViewModel.SelectionOperations.SelectedEntries.Contains(entry))
			{
				entry.IsChecked = true;
				ViewModel.SelectionOperations.SelectedEntries.Add(entry);
			}
			else
			{
				entry.IsChecked = false;
				ViewModel.SelectionOperations.SelectedEntries.Remove(entry);
			}
			// Copies the updated selection back to the data source and then tells the view model
			// that the selection changed.
			source.SelectedEntries = ViewModel.SelectionOperations.SelectedEntries;
			ViewModel.SelectionEntryChanged();
			
		}

		private void UpdateDataSource()
		{
			// The grid is rebuilt only when the view model has address entries. The filtered
			// entries are sorted by RawData into a new collection and the collection view is
			// reloaded.
			if (ViewModel.AddressEntries != null)
			{
				// instantiate the data source object
				source.Items = new System.Collections.ObjectModel.ObservableCollection<AddressListEntry>(ViewModel.SelectionOperations.FilteredEntries.OrderBy(e => e.RawData));
				source.SelectedEntries = ViewModel.SelectionOperations.SelectedEntries;
				// tell the CollectionView the Data Source & Reload Data
				_addressesCollectionView.DataSource = source;
				_addressesCollectionView.ReloadData();
				// The select-all label shows the number of entries now displayed, for example 12
				// when the filter leaves twelve contacts.
				_selectAllCheckBox.Text = string.Format(ManageContactsLoc.SelectAllWithCount, source.Items.Count);
			}
		}
		private void _searchTextField_Changed(object sender, EventArgs e)
		{
			// Acts only when the field text differs from the view model's SearchText. This avoids
			// rebuilding the grid when the one-way binding has just written the same value into
			// the field.
			if (ViewModel.SearchText != _searchCriteriaTextField.StringValue)
			{
				ViewModel.SearchText = _searchCriteriaTextField.StringValue;
				UpdateDataSource();
			}
		}
		
		private void UpdateFixButtonText()
		{
			// Checking in progress takes priority over any earlier result, so the "checking" text
			// replaces a previous success or error message.
			if (IsFixing)
			{
				_fixButton.Text = EditPropertiesLoc.CheckingAddress;
				_fixButton.ButtonImage = null;
			}
			else if (!HasFixError.HasValue)
			{
				_fixButton.Text = EditPropertiesLoc.FixAddress;
				_fixButton.ButtonImage = null;
			}
			else if (HasFixError.Value)
			{
				_fixButton.Text = EditPropertiesLoc.UnableToFix;
				_fixButton.ButtonImage = NSImage.ImageNamed("error-14");
			}
			else
			{
				_fixButton.Text = EditPropertiesLoc.AddressUpdated;
				_fixButton.ButtonImage = NSImage.ImageNamed("check-14-positive");
			}
		}
		
		private void UpdateAddressBookEnable(bool isSelected)
		{
			_addressListComboBox.Enabled = isSelected;
			_addressListComboBox.DisablePopUpMenu = !isSelected;
			_searchCriteriaTextField.Enabled = isSelected;
			_selectAllCheckBox.Enabled = isSelected;
			// The combo box, search field and select-all box follow isSelected. The data source is
			// reassigned and reloaded so its items redraw with the new Enable value.
			source.Enable = isSelected;
			_addressesCollectionView.DataSource = source;
			_addressesCollectionView.ReloadData();
		}
		
		private void ResizeLayoutView(float heightChanges)
		{
            // Keeps the layout section's constraint and the panel's overall ViewHeight in step
            // when the border options change size.
            _heightOfLayoutView.Constant += heightChanges;
			ViewHeight += heightChanges;
		}
		private void _iMBAboveRadioButton_Activated(object sender, EventArgs e)
		{
			// Both flags are set so that exactly one position is true. Their radio buttons then
			// follow through the State bindings.
			ViewModel.IsIMBBarcodeBelow = false;
			ViewModel.IsIMBBarcodeAbove = true;
		}
		
		private void _iMBBelowRadioButton_Activated(object sender, EventArgs e)
		{
			ViewModel.IsIMBBarcodeBelow = true;
			ViewModel.IsIMBBarcodeAbove = false;
		}

		[Outlet]
		private NSBox _addressEntriesBox { get; set; }

		[Outlet]
		private NSScrollView _addressEntriesScrollView { get; set; }

		[Outlet]
		private NSCollectionView _addressesCollectionView { get; set; }

		[Outlet]
		private AddressListComboBox _addressListComboBox { get; set; }

		[Outlet]
		private TitleTextField _addressTitle { get; set; }

		[Outlet]
		private ExpanderControl _contactsExpander { get; set; }

		[Outlet]
		private NSStackView _contactsView { get; set; }

		[Outlet]
		private DYMOButton _fixButton { get; set; }

		[Outlet]
		private ExpanderControl _formatExpander { get; set; }

		[Outlet]
		private NSLayoutConstraint _heightOfLayoutView { get; set; }

		[Outlet]
		private DYMORadioButton _iMBAboveRadioButton { get; set; }

		[Outlet]
		private DYMORadioButton _iMBBelowRadioButton { get; set; }

		[Outlet]
		private NSTextField _iMBErrorMessageLabel { get; set; }

		[Outlet]
		private NSView _iMBErrorView { get; set; }

		[Outlet]
		private NSTextField _iMBLabel { get; set; }

		[Outlet]
		private NSView _iMBSectionCustomView { get; set; }

		[Outlet]
		private ToggleSwitch _iMBToggleSwitch { get; set; }

		[Outlet]
		private ExpanderControl _layoutExpander { get; set; }

		[Outlet]
		private NSView _layoutView { get; set; }

		[Outlet]
		private DYMOButton _manageContactsButton { get; set; }

		[Outlet]
		private NSTextField _noContactsLabel { get; set; }

		[Outlet]
		private ExpanderControl _optionsExpander { get; set; }

		[Outlet]
		private NSView _optionsView { get; set; }

		[Outlet]
		private RotationSegmentedControl _rotSegCtrl { get; set; }

		[Outlet]
		private DYMOTextField _searchCriteriaTextField { get; set; }

		[Outlet]
		private NSImageView _searchImageView { get; set; }

		[Outlet]
		private DYMOCheckBox _selectAllCheckBox { get; set; }

		[Outlet]
		private NSView _textFormatContainer { get; set; }

		/// <summary>
		/// Disposes each outlet that is still set and clears its reference, leaving every outlet
		/// property null afterwards.
		/// </summary>
		private void ReleaseDesignerOutlets()
		{
			if (_addressEntriesBox != null)
			{
				_addressEntriesBox.Dispose();
				_addressEntriesBox = null;
			}

			if (_addressEntriesScrollView != null)
			{
				_addressEntriesScrollView.Dispose();
				_addressEntriesScrollView = null;
			}

			if (_addressesCollectionView != null)
			{
				_addressesCollectionView.Dispose();
				_addressesCollectionView = null;
			}

			if (_addressListComboBox != null)
			{
				_addressListComboBox.Dispose();
				_addressListComboBox = null;
			}

			if (_addressTitle != null)
			{
				_addressTitle.Dispose();
				_addressTitle = null;
			}

			if (_contactsExpander != null)
			{
				_contactsExpander.Dispose();
				_contactsExpander = null;
			}

			if (_contactsView != null)
			{
				_contactsView.Dispose();
				_contactsView = null;
			}

			if (_fixButton != null)
			{
				_fixButton.Dispose();
				_fixButton = null;
			}

			if (_formatExpander != null)
			{
				_formatExpander.Dispose();
				_formatExpander = null;
			}

			if (_heightOfLayoutView != null)
			{
				_heightOfLayoutView.Dispose();
				_heightOfLayoutView = null;
			}

			if (_layoutExpander != null)
			{
				_layoutExpander.Dispose();
				_layoutExpander = null;
			}

			if (_layoutView != null)
			{
				_layoutView.Dispose();
				_layoutView = null;
			}

			if (_manageContactsButton != null)
			{
				_manageContactsButton.Dispose();
				_manageContactsButton = null;
			}

			if (_noContactsLabel != null)
			{
				_noContactsLabel.Dispose();
				_noContactsLabel = null;
			}

			if (_optionsExpander != null)
			{
				_optionsExpander.Dispose();
				_optionsExpander = null;
			}

			if (_optionsView != null)
			{
				_optionsView.Dispose();
				_optionsView = null;
			}

			if (_rotSegCtrl != null)
			{
				_rotSegCtrl.Dispose();
				_rotSegCtrl = null;
			}

			if (_searchCriteriaTextField != null)
			{
				_searchCriteriaTextField.Dispose();
				_searchCriteriaTextField = null;
			}

			if (_searchImageView != null)
			{
				_searchImageView.Dispose();
				_searchImageView = null;
			}

			if (_selectAllCheckBox != null)
			{
				_selectAllCheckBox.Dispose();
				_selectAllCheckBox = null;
			}

			if (_textFormatContainer != null)
			{
				_textFormatContainer.Dispose();
				_textFormatContainer = null;
			}

			if (_iMBToggleSwitch != null)
			{
				_iMBToggleSwitch.Dispose();
				_iMBToggleSwitch = null;
			}

			if (_iMBLabel != null)
			{
				_iMBLabel.Dispose();
				_iMBLabel = null;
			}

			if (_iMBAboveRadioButton != null)
			{
				_iMBAboveRadioButton.Dispose();
				_iMBAboveRadioButton = null;
			}

			if (_iMBBelowRadioButton != null)
			{
				_iMBBelowRadioButton.Dispose();
				_iMBBelowRadioButton = null;
			}

			if (_iMBSectionCustomView != null)
			{
				_iMBSectionCustomView.Dispose();
				_iMBSectionCustomView = null;
			}

			if (_iMBErrorMessageLabel != null)
			{
				_iMBErrorMessageLabel.Dispose();
				_iMBErrorMessageLabel = null;
			}

			if (_iMBErrorView != null)
			{
				_iMBErrorView.Dispose();
				_iMBErrorView = null;
			}
		}
	}
}
