/*
 * Offers a segmented choice among four fixed address-option sources, each a value of EContactMode.
 * Every constructor calls Initialize, which sets the item width to 155 and replaces Items with
 * four new items. Only the DYMO item is built with its second argument set to true. DisableItems
 * stores a flag and copies it onto the Disabled state of each item that exists at that moment.
 */
using System.Collections.Generic;
using Foundation;
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    /// <summary>
    /// Segmented control for selecting provider for address options (DYMO, Google, Outlook or Apple)
    /// </summary>
    [Register("AddressOptionsSegmentControl")]
    public class AddressOptionsSegmentControl : SegmentedControl<EContactMode> 
	{
        /// <summary>
        /// Backing value for DisableItems; it starts false because Initialize never reads or
        /// applies it.
        /// </summary>
        private bool _disableItems;


        public AddressOptionsSegmentControl (CoreGraphics.CGRect rect) : base(rect)
		{
            Initialize();
        }

        public AddressOptionsSegmentControl(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public AddressOptionsSegmentControl(NSCoder coder)
            : base(coder)
        {
            Initialize();
        }

        public bool DisableItems
        {
            get
            {
                return _disableItems;
            }
            set
            {
                _disableItems = value;
                // The null check lets the flag be stored even when there are no items. The getter
                // reports the stored flag, not the items' current Disabled values.
                if (Items != null)
                {
                    foreach (SegmentedControlItem<EContactMode> item in Items)
                    {
                        item.Disabled = value;
                    }
                }
            }
        }



        private void Initialize()
        {
            // Fixed width for each of the four segments.
            ItemWidth = 155;

            Items = new List<SegmentedControlItem<EContactMode>>()
            {
                new SegmentedControlItem<EContactMode>("DYMO", true, "", "", EContactMode.DYMOLists, true, Resources.Localization.ManageContactsLoc.DYMOLists),
                new SegmentedControlItem<EContactMode>("Google", false, "group-6", "group-4", EContactMode.Goggle, true, Resources.Localization.ManageContactsLoc.GoogleContacts),
                new SegmentedControlItem<EContactMode>("Outlook", false, "group-9", "microsoft-outlook-icon-138383", EContactMode.Outlook, true, Resources.Localization.ManageContactsLoc.MicrosoftOutlook),
                new SegmentedControlItem<EContactMode>("Apple", false, "apple-logo", "apple-logo-selected", EContactMode.Apple, true, Resources.Localization.ManageContactsLoc.AppleContacts)
            };
        }        
	}
}
