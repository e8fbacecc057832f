// WARNING
//
// This file has been generated automatically by Visual Studio to store outlets and
// actions made in the UI designer. If it is removed, Visual Studio will re-create
// it without them. Do not re-use this file, instead put your definitions in:
// DYMOContactsViewController.cs

using Foundation;
using System.CodeDom.Compiler;

namespace DYMO.DCDesktop.Mac.ViewControllers.AdressBookViewControllers
{
    partial class DYMOContactsViewController
    {
        [Outlet]
        AppKit.NSTextField _address1Label { get; set; }


        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOTextField _address1TextField { get; set; }


        [Outlet]
        AppKit.NSTextField _address2Label { get; set; }


        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOTextField _address2TextField { get; set; }


        [Outlet]
        AppKit.NSTextField _address3Label { get; set; }


        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOTextField _address3TextField { get; set; }


        [Outlet]
        AppKit.NSCollectionView _addressesCollectionView { get; set; }


        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOTextField _addressPreviewTextField { get; set; }


        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOButton _addToListButton { get; set; }


        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOButton _cancelDeleteButton { get; set; }


        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOButton _cancelDeleteListButton { get; set; }


        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOButton _cancelNewEntryButton { get; set; }


        [Outlet]
        AppKit.NSTextField _cityLabel { get; set; }


        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOTextField _cityTextField { get; set; }


        [Outlet]
        AppKit.NSTextField _companyLabel { get; set; }


        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOTextField _companyTextField { get; set; }


        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOButton _confirmDeleteButton { get; set; }


        [Outlet]
        AppKit.NSTextField _contactsCounterLabel { get; set; }


        [Outlet]
        AppKit.NSTextField _contactsSelectedLabel { get; set; }


        [Outlet]
        AppKit.NSTextField _counterFixedLabel { get; set; }


        [Outlet]
        AppKit.NSTextField _counterUnableFixLabel { get; set; }


        [Outlet]
        AppKit.NSTextField _countryLabel { get; set; }


        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOTextField _countryTextField { get; set; }


        [Outlet]
        AppKit.NSButton _createButton { get; set; }


        [Outlet]
        AppKit.NSButton _deleteButton { get; set; }


        [Outlet]
        AppKit.NSBox _deleteEntriesBox { get; set; }


        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOButton _deleteEntryButton { get; set; }


        [Outlet]
        AppKit.NSBox _deleteListBox { get; set; }


        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOButton _deleteListButton { get; set; }


        [Outlet]
        AppKit.NSTextField _deleteListLabel { get; set; }


        [Outlet]
        AppKit.NSTextField _deleteSubtitleLabel { get; set; }


        [Outlet]
        AppKit.NSTextField _deleteTitleLabel { get; set; }


        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOSpinner _dymoSpinner { get; set; }


        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOTextField _editTextField { get; set; }


        [Outlet]
        AppKit.NSTextField _emailLabel { get; set; }


        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOTextField _emailTextField { get; set; }


        [Outlet]
        AppKit.NSTextField _enterAddressLabel { get; set; }


        [Outlet]
        AppKit.NSTextField _firstNameLabel { get; set; }


        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOTextField _firstNameTextField { get; set; }


        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOButton _fixAddressesButton { get; set; }


        [Outlet]
        AppKit.NSBox _fixingAddressBox { get; set; }


        [Outlet]
        AppKit.NSTextField _fixingAddressLabel { get; set; }


        [Outlet]
        AppKit.NSImageView _imgListNameEditError { get; set; }


        [Outlet]
        AppKit.NSTextField _lastNameLabel { get; set; }


        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOTextField _lastNameTextField { get; set; }


        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOListsComboBox _listComboBox { get; set; }


        [Outlet]
        AppKit.NSBox _mainButtonsBox { get; set; }


        [Outlet]
        AppKit.NSTextField _messageDeleteListLabel { get; set; }


        [Outlet]
        AppKit.NSBox _newEntryBox { get; set; }


        [Outlet]
        AppKit.NSLayoutConstraint _newEntryBoxHeightConstraint { get; set; }


        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOButton _newEntryButton { get; set; }


        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.ContactsOrderByComboBox _orderByComboBox { get; set; }


        [Outlet]
        AppKit.NSTextField _phoneLabel { get; set; }


        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOTextField _phoneTextField { get; set; }


        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOTextField _searchTextField { get; set; }


        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOCheckBox _selectAllCheckBox { get; set; }


        [Outlet]
        AppKit.NSTextField _sortByLabel { get; set; }


        [Outlet]
        AppKit.NSTextField _stateLabel { get; set; }


        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOTextField _stateTextField { get; set; }


        [Outlet]
        AppKit.NSTextField _zipLabel { get; set; }


        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOTextField _zipTextField { get; set; }

        void ReleaseDesignerOutlets ()
        {
            if (_newEntryBoxHeightConstraint != null) {
                _newEntryBoxHeightConstraint.Dispose ();
                _newEntryBoxHeightConstraint = null;
            }

            if (_enterAddressLabel != null) {
                _enterAddressLabel.Dispose ();
                _enterAddressLabel = null;
            }

            if (_address1Label != null) {
                _address1Label.Dispose ();
                _address1Label = null;
            }

            if (_address1TextField != null) {
                _address1TextField.Dispose ();
                _address1TextField = null;
            }

            if (_address2Label != null) {
                _address2Label.Dispose ();
                _address2Label = null;
            }

            if (_address2TextField != null) {
                _address2TextField.Dispose ();
                _address2TextField = null;
            }

            if (_address3Label != null) {
                _address3Label.Dispose ();
                _address3Label = null;
            }

            if (_address3TextField != null) {
                _address3TextField.Dispose ();
                _address3TextField = null;
            }

            if (_addressesCollectionView != null) {
                _addressesCollectionView.Dispose ();
                _addressesCollectionView = null;
            }

            if (_addressPreviewTextField != null) {
                _addressPreviewTextField.Dispose ();
                _addressPreviewTextField = null;
            }

            if (_addToListButton != null) {
                _addToListButton.Dispose ();
                _addToListButton = null;
            }

            if (_cancelDeleteButton != null) {
                _cancelDeleteButton.Dispose ();
                _cancelDeleteButton = null;
            }

            if (_cancelDeleteListButton != null) {
                _cancelDeleteListButton.Dispose ();
                _cancelDeleteListButton = null;
            }

            if (_cancelNewEntryButton != null) {
                _cancelNewEntryButton.Dispose ();
                _cancelNewEntryButton = null;
            }

            if (_cityLabel != null) {
                _cityLabel.Dispose ();
                _cityLabel = null;
            }

            if (_cityTextField != null) {
                _cityTextField.Dispose ();
                _cityTextField = null;
            }

            if (_companyLabel != null) {
                _companyLabel.Dispose ();
                _companyLabel = null;
            }

            if (_companyTextField != null) {
                _companyTextField.Dispose ();
                _companyTextField = null;
            }

            if (_confirmDeleteButton != null) {
                _confirmDeleteButton.Dispose ();
                _confirmDeleteButton = null;
            }

            if (_contactsCounterLabel != null) {
                _contactsCounterLabel.Dispose ();
                _contactsCounterLabel = null;
            }

            if (_contactsSelectedLabel != null) {
                _contactsSelectedLabel.Dispose ();
                _contactsSelectedLabel = null;
            }

            if (_counterFixedLabel != null) {
                _counterFixedLabel.Dispose ();
                _counterFixedLabel = null;
            }

            if (_counterUnableFixLabel != null) {
                _counterUnableFixLabel.Dispose ();
                _counterUnableFixLabel = null;
            }

            if (_countryLabel != null) {
                _countryLabel.Dispose ();
                _countryLabel = null;
            }

            if (_countryTextField != null) {
                _countryTextField.Dispose ();
                _countryTextField = null;
            }

            if (_createButton != null) {
                _createButton.Dispose ();
                _createButton = null;
            }

            if (_deleteButton != null) {
                _deleteButton.Dispose ();
                _deleteButton = null;
            }

            if (_deleteEntriesBox != null) {
                _deleteEntriesBox.Dispose ();
                _deleteEntriesBox = null;
            }

            if (_deleteEntryButton != null) {
                _deleteEntryButton.Dispose ();
                _deleteEntryButton = null;
            }

            if (_deleteListBox != null) {
                _deleteListBox.Dispose ();
                _deleteListBox = null;
            }

            if (_deleteListButton != null) {
                _deleteListButton.Dispose ();
                _deleteListButton = null;
            }

            if (_deleteListLabel != null) {
                _deleteListLabel.Dispose ();
                _deleteListLabel = null;
            }

            if (_deleteSubtitleLabel != null) {
                _deleteSubtitleLabel.Dispose ();
                _deleteSubtitleLabel = null;
            }

            if (_deleteTitleLabel != null) {
                _deleteTitleLabel.Dispose ();
                _deleteTitleLabel = null;
            }

            if (_dymoSpinner != null) {
                _dymoSpinner.Dispose ();
                _dymoSpinner = null;
            }

            if (_editTextField != null) {
                _editTextField.Dispose ();
                _editTextField = null;
            }

            if (_emailLabel != null) {
                _emailLabel.Dispose ();
                _emailLabel = null;
            }

            if (_emailTextField != null) {
                _emailTextField.Dispose ();
                _emailTextField = null;
            }

            if (_firstNameLabel != null) {
                _firstNameLabel.Dispose ();
                _firstNameLabel = null;
            }

            if (_firstNameTextField != null) {
                _firstNameTextField.Dispose ();
                _firstNameTextField = null;
            }

            if (_fixAddressesButton != null) {
                _fixAddressesButton.Dispose ();
                _fixAddressesButton = null;
            }

            if (_fixingAddressBox != null) {
                _fixingAddressBox.Dispose ();
                _fixingAddressBox = null;
            }

            if (_fixingAddressLabel != null) {
                _fixingAddressLabel.Dispose ();
                _fixingAddressLabel = null;
            }

            if (_imgListNameEditError != null) {
                _imgListNameEditError.Dispose ();
                _imgListNameEditError = null;
            }

            if (_lastNameLabel != null) {
                _lastNameLabel.Dispose ();
                _lastNameLabel = null;
            }

            if (_lastNameTextField != null) {
                _lastNameTextField.Dispose ();
                _lastNameTextField = null;
            }

            if (_listComboBox != null) {
                _listComboBox.Dispose ();
                _listComboBox = null;
            }

            if (_mainButtonsBox != null) {
                _mainButtonsBox.Dispose ();
                _mainButtonsBox = null;
            }

            if (_messageDeleteListLabel != null) {
                _messageDeleteListLabel.Dispose ();
                _messageDeleteListLabel = null;
            }

            if (_newEntryBox != null) {
                _newEntryBox.Dispose ();
                _newEntryBox = null;
            }

            if (_newEntryButton != null) {
                _newEntryButton.Dispose ();
                _newEntryButton = null;
            }

            if (_orderByComboBox != null) {
                _orderByComboBox.Dispose ();
                _orderByComboBox = null;
            }

            if (_phoneLabel != null) {
                _phoneLabel.Dispose ();
                _phoneLabel = null;
            }

            if (_phoneTextField != null) {
                _phoneTextField.Dispose ();
                _phoneTextField = null;
            }

            if (_searchTextField != null) {
                _searchTextField.Dispose ();
                _searchTextField = null;
            }

            if (_selectAllCheckBox != null) {
                _selectAllCheckBox.Dispose ();
                _selectAllCheckBox = null;
            }

            if (_sortByLabel != null) {
                _sortByLabel.Dispose ();
                _sortByLabel = null;
            }

            if (_stateLabel != null) {
                _stateLabel.Dispose ();
                _stateLabel = null;
            }

            if (_stateTextField != null) {
                _stateTextField.Dispose ();
                _stateTextField = null;
            }

            if (_zipLabel != null) {
                _zipLabel.Dispose ();
                _zipLabel = null;
            }

            if (_zipTextField != null) {
                _zipTextField.Dispose ();
                _zipTextField = null;
            }
        }
    }
}
