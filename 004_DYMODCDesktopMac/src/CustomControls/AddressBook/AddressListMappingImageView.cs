/*
 * An icon for an address object that opens a popover where the user picks which contact lists the
 * address belongs to. It uses the inherited list control in special-items mode. Whenever the view
 * model reports a change, its address lists become checkable items. Ticking an item runs the view
 * model's SelectedCommand with that list's ID. MouseUp toggles the popover, updating the current
 * contact text before showing it.
 */
using System;
using System.Linq;
using AppKit;
using CoreGraphics;
using DYMO.DCDesktop.Mac.DYMOEvents;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels.AddressBookVMs;
using DYMO.LabelAPI.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Mac.Styles;
using Foundation;
using DYMO.DCDesktop.Mac.CustomControls.DataMapping;

namespace DYMO.DCDesktop.Mac.CustomControls.AddressBook
{
    public class AddressListMappingImageView : DataMappingImageView
    {
        private AddressToContactListMappingViewModel addressToListVM;

        /// <summary>
        /// Init method for the address to Contacts popover control
        /// </summary>
        /// <param name="labelObj"></param>
        public AddressListMappingImageView(ILabelObject labelObj) : base(labelObj)
        {
            IconImage = "group-3";
            // The view model starts with the address's formatted text as the current contact row.
            addressToListVM = new DYMO.DCDesktop.ViewModels.AddressBookVMs.AddressToContactListMappingViewModel { CurrentContactRowData = (labelObj as IAddressObject).FormattedText.ToString() };
            DMControl.HeaderString = AddToContactListLoc.Header;
            // Special-items mode makes the list control show SpecialListItems instead of data
            // table columns.
            this.DMControl.CreateListFromSpecialItems = true;

            // The checkbox list is rebuilt every time the view model's address lists change.
            addressToListVM.OnAdressListChanged += (s, e) => { GetCheckeableList(); };
            // Subscribing means the list control forwards clicks here instead of changing column
            // mappings itself.
            this.DMControl.OnListItemSelected += DMControl_OnListItemSelected;
            this.ToolTip = AddToContactListLoc.DisplayDialogTooltip;
		}

        public AddressListMappingImageView(ObjCRuntime.NativeHandle handle) : base(handle) { }

        public AddressListMappingImageView(CGRect frameRect) : base(frameRect) { }

        #region Private Methods

        private void GetCheckeableList()
        {
            if (addressToListVM.AddressLists != null)
            {
                // Each address list becomes an item with its ID as text, its name and its checked
                // state; a null Checked counts as unchecked.
                this.DMControl.SpecialListItems = addressToListVM.AddressLists.Select(s => new CheckeableMappingItem { ItemID = s.AddressList.ID.ToString(), ItemTextDisplay = s.AddressList.Name, IsSelected = s.Checked ?? false}).ToList();
                this.DMControl.RefreshControls();
            }
        }
        /// <summary>
        /// Loads the data of the selected item to the addressbook service
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DMControl_OnListItemSelected(object sender, EventArgs e)
		{
			DataMappingListItem dmli = sender as DataMappingListItem;
			if (dmli != null)
			{
                // The ID is parsed back to an int; it was produced by AddressList.ID.ToString()
                // when the items were built.
                addressToListVM.SelectedCommand.Execute(int.Parse(dmli.ID));
            }
		}
        #endregion

        public void RefreshControl()
        {
            DMControl.RefreshControls();
        }

        public override void MouseUp(NSEvent theEvent)
        {
            // Acts only when DataMapOpened is set and the list control exists, and clears the flag
            // so a click is handled once.
            if (DataMapOpened && DMControl != null)
			{
				//Refresh the controls according to the selection from the addressbook dialog
				DMControl.RefreshControls();
				DataMapOpened = false;
				// Toggles the popover: an open one is closed, a closed one is shown.
				if (dymoPO.Showing)
				{
					dymoPO.CloseWindow();
				}
                else
                {    
                    IAddressObject addressObj = LabelObject as IAddressObject;
                    if (addressObj != null)
                    {
                        // Refreshes the contact text, which may have changed since construction,
                        // before the popover opens.
                        addressToListVM.CurrentContactRowData = addressObj.FormattedText.ToString();
                    }
                    // Popover is placed at the bottom right with offsets 0 and 62.
                    dymoPO.ShowWindow(this, EPopOverPlacement.BottomRight, 0, 62);
                }
			}
        }
    }
}
