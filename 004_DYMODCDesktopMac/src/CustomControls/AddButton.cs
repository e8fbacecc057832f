/*
 * A pop-up button that offers label objects as menu entries and reports which one the user picks.
 * The LabelObjects setter rebuilds the menu, ordered by OrderIndex, with an icon and display name
 * for each entry. Each entry's activation goes to MenuItemActivated. That handler assigns the
 * picked object to SelectedLabelObject and then sets it back to null. Both constructors install an
 * AddButtonView as the button's content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppKit;
using Foundation;
using ObjCRuntime;
using DYMO.CrossPlatform.Common.Interfaces;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;

namespace DYMO.DCDesktop.Mac.CustomControls {
    /// <summary>
    /// Registers the class with the Objective-C runtime as "AddButton", so interface files can
    /// create it by that name.
    /// </summary>
    [Register("AddButton")]
    public class AddButton : BasePopUpButton {

        /// <summary>
        /// Raised on every assignment to SelectedLabelObject, even the reset to null. A menu pick
        /// therefore gives two events: the first with the chosen object, the second with null.
        /// </summary>
        public event EventHandler SelectedLabelObjectChanged;

        /// <summary>
        /// Both constructors call LocalInitialize, so ButtonView is set however the native object
        /// is created.
        /// </summary>
        public AddButton(NativeHandle handle) : base(handle) {
            LocalInitialize();
        }

        [Export("initWithCoder:")]
        public AddButton(NSCoder coder) : base(coder) {
            this.LocalInitialize();
        }

        private void LocalInitialize() {
            this.ButtonView = new AddButtonView();
        }

        private IEnumerable<ILabelObjectCapabilities> _labelObjects;
        public IEnumerable<ILabelObjectCapabilities> LabelObjects {
            get { return _labelObjects; }
            set {
                // Setting null throws here. A different sequence replaces the old menu items.
                if (!value.Equals(_labelObjects)) {
                    // Unless the sequence type overrides Equals, the check compares references. A
                    // new list with the same contents still rebuilds the menu.
                    _labelObjects = value;
                    PopUpMenu.RemoveAllItems();
                    foreach (ILabelObjectCapabilities item in LabelObjects.OrderBy(a => a.OrderIndex)) {
                        IconHeaderMenuItem<ILabelObjectCapabilities> submenuItem = new IconHeaderMenuItem<ILabelObjectCapabilities>(item.IconName, item.DisplayName, item);
                        // RemoveAllItems drops the old entries first, so each rebuild adds every
                        // object exactly once.
                        submenuItem.Activated += MenuItemActivated;
                        AddMenuItem(submenuItem);
                    }
                }
            }
        }
        private void MenuItemActivated(object sender, EventArgs e) {
            // A sender that is not a tagged menu item is ignored.
            if (!(sender is IDymoTagMenuItem<ILabelObjectCapabilities> selectedItem)) {
                return;
            }
            // Handlers must read SelectedLabelObject during this first event, because the next
            // line clears it.
            this.SelectedLabelObject = selectedItem.DymoTag;

            // reset the displayed name. I can't find a way to prevent it from changing programmatically activating a menu item.
            this.SelectedLabelObject = null;
        }


        private ILabelObjectCapabilities _selectedLabelObject;
        public ILabelObjectCapabilities SelectedLabelObject {
            get { return _selectedLabelObject; }
            set {
                _selectedLabelObject = value;
                if (this.SelectedLabelObjectChanged != null) {
                    SelectedLabelObjectChanged?.Invoke(this, EventArgs.Empty);
                }                
            }
        }

    }
}
