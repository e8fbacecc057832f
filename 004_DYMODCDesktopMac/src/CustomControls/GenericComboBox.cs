/*
 * Implements a pop-up button whose menu shows one custom-view entry per item of type T and whose
 * face shows a view of the selected item. SetDataSource copies the values into Items and stores a
 * view generator, which is either a caller's function or a text label built from a named property.
 * RefreshComboBox then rebuilds the menu from Items. Choosing an entry runs MenuSelected, which
 * checks that entry, shows its view on the ComboButtonView and assigns SelectedItem. The setter
 * raises SelectedItemChanged and OnValueChanged once per actual change, and ComboMenuItem with
 * ComboMenuItemView carry each entry's value, content view and check mark.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    public class GenericComboBox<T> : BasePopUpButton, IPropertyChangedNotification
    {
        public event EventHandler SelectedItemChanged;
        public event EventHandler OnValueChanged;

        private T _selectedItem;
        /// <summary>
        /// Assigning a different value raises both events and then calls MenuSelected, which
        /// assigns the same value again; that nested assignment compares equal and only re-checks
        /// the menu, so events fire once while the face view is built twice. Assigning an equal
        /// value just re-checks; assigning a differing null clears the face view and unchecks every
        /// entry.
        /// </summary>
        public T SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                if (!CompareItems(value, _selectedItem))
                {
                    _selectedItem = value;
                    SelectedItemChanged?.Invoke(this, EventArgs.Empty);
                    OnValueChanged?.Invoke(this, EventArgs.Empty);
                    MenuSelected(_selectedItem);
                }
                else
                {
                    SetCurrentItemAsChecked(value);
                }
            }
        }

        private IList<T> _items;
        public IList<T> Items
        {
            get
            {
                return _items;
            }
            set
            {
                this._items = value;
            }
        }

        /// <summary>
        /// When null, GenerateViewFromItem falls back to a label showing the item's ToString.
        /// </summary>
        public Func<T, NSView> ViewToDisplay { get; set; } = null;

        public GenericComboBox(CGRect rect) : base(rect)
        {
            LocalInitialize();
        }

        // Called when created from unmanaged code
        public GenericComboBox(NativeHandle handle) : base(handle)
        {
            LocalInitialize();
        }
        [Export("initWithCoder:")]
        public GenericComboBox(NSCoder coder) : base(coder)
        {
            LocalInitialize();
        }


        public void SetDataSource(string propDisplayName, IEnumerable<T> values)
        {
            // propDisplayName must name a public property present on each item's runtime type with
            // a non-null value, since GetDisplayText calls ToString on it; an empty name uses the
            // item's own ToString.
            ViewToDisplay = GeneratePropNameFunction(propDisplayName);
            // Values are copied into a new list, so later changes to the source sequence do not
            // reach the menu until SetDataSource runs again.
            this.Items = new List<T>();
            foreach (T v in values)
            {
                this.Items.Add(v);
            }
            this.RefreshComboBox();
        }

        public void SetDataSource(Func<T, NSView> generatorfunc, IEnumerable<T> values)
        {
            ViewToDisplay = generatorfunc;
            this.Items = new List<T>();
            foreach (T v in values)
            {
                this.Items.Add(v);
            }
            this.RefreshComboBox();
        }

        public void RefreshComboBox()
        {
            if (Items != null)
            {
                // Rebuilt entries start unchecked; the check mark returns only when SelectedItem
                // is assigned again.
                this.PopUpMenu.RemoveAllItems();
                foreach (T item in this.Items)
                {
                    AddMenuItem(GenerateMenuItem(item));
                }

                // For a value type T this test is always true, so an enum combo shows its default
                // value's view before any choice.
                if (SelectedItem != null)
                {
                    (ButtonView as ComboButtonView).SelectedItemView = GenerateViewFromItem(SelectedItem);
                }
            }

            // Runs even when Items is null, which is the case during construction.
            ApplyStyleAfterRefreshCombobox();
        }

        /// <summary>
        /// Because LocalInitialize calls this from the base constructors, an override runs before
        /// the subclass constructor body, when the subclass's own fields are not yet set.
        /// </summary>
        public virtual void ApplyStyleAfterRefreshCombobox() { }

        protected void LocalInitialize()
        {
            this.WantsLayer = true;
            this.Layer.BorderWidth = 1;
            this.Layer.BorderColor = NSColor.LightGray.CGColor;
            this.Layer.BackgroundColor = NSColor.White.CGColor;

            // MenuSelected and RefreshComboBox cast ButtonView to ComboButtonView, so it must stay
            // that type.
            ButtonView = new ComboButtonView(this.Frame);
            this.RefreshComboBox();
        }

        public override void SetFrameSize(CGSize newSize)
        {
            base.SetFrameSize(newSize);
            if (ButtonView != null)
            {
                // Keeps the face filling the control after each resize.
                ButtonView.Frame = new CGRect(0, 0, newSize.Width, newSize.Height);
            }
        }

        const int IMPORT_FROM_EXCEL_ID = -3;
        const int SEPARATOR_ITEM = -6;

        protected virtual NSMenuItem GenerateMenuItem(T item)
        {
            // Passes the combo's Frame so each entry view takes the combo's size; entries built
            // here are never dummies.
            ComboMenuItem<T> cmi = new ComboMenuItem<T>(GenerateViewFromItem(item), this.Frame, false, item);
            cmi.Activated += MenuItemActivated;

            return cmi;
        }

        private void MenuItemActivated(object sender, EventArgs e)
        {
            ComboMenuItem<T> cmi = sender as ComboMenuItem<T>;
            // Dummy entries and senders that are not ComboMenuItem<T> are ignored.
            if (cmi == null || cmi.IsDummy)
            {
                return;
            }

            this.MenuSelected(cmi.DymoTag);
        }

        private void MenuSelected(T itemSel)
        {
            ComboButtonView btn = (ComboButtonView)ButtonView;
            if (itemSel == null)
            {
                btn.SelectedItemView = null;

                foreach (ComboMenuItem<T> cMenu in this.PopUpMenu.Items.OfType<ComboMenuItem<T>>().Where(x => !x.IsDummy))
                {
                    cMenu.Checked = false;
                }
            }
            else
            {
                SetCurrentItemAsChecked(itemSel);
                btn.SelectedItemView = this.GenerateViewFromItem(itemSel);
                this.SelectedItem = itemSel;
            }
        }

        protected void SetCurrentItemAsChecked(T itemSel)
        {
            try
            {
                if (itemSel == null)
                {
                    return;
                }

                foreach (var cMenu in this.PopUpMenu.Items.OfType<ComboMenuItem<T>>().Where(x => !x.IsDummy))
                {
                    // object.Equals checks the entry whose value matches and unchecks the rest; no
                    // entry stays checked if the value is not in the menu. Errors are logged and
                    // not rethrown.
                    cMenu.Checked = object.Equals(cMenu.DymoTag, itemSel);
                }
            }
            catch (Exception e)
            {
                DYMOLog.Error(e);
            }
        }

        protected NSView GenerateViewFromItem(T item)
        {
            return ViewToDisplay != null ? ViewToDisplay(item) : GeneratePropNameFunction("")(item);
        }

        private Func<T, NSView> GeneratePropNameFunction(string propName)
        {
            return (T t) =>
                {
                    string text = GetDisplayText(propName, t);
                    // Each call builds a fresh label: one line, truncated at the end, Arial 14
                    // over the whole text (its UTF-16 length equals the NSString range), with the
                    // Aqua appearance regardless of the system appearance.
                    NSTextField textLabel = new NSTextField() { Cell = new VerticallyCenteredTextFieldCell() };
                    textLabel.Cell.Wraps = false;
                    textLabel.Cell.TruncatesLastVisibleLine = true;
                    NSMutableAttributedString attributedText = new NSMutableAttributedString(text);
                    NSRange fullRange = new NSRange(0, text.Length);

                    attributedText.BeginEditing();
                    attributedText.AddAttribute(NSStringAttributeKey.Font, NSFont.FromFontName("Arial", 14), fullRange);
                    attributedText.EndEditing();

                    textLabel.AttributedStringValue = attributedText;
                    textLabel.TextColor = DYMO.Application.Mac.Styles.UIColors.TextColor;
                    textLabel.Editable = false;
                    textLabel.DrawsBackground = false;
                    textLabel.Selectable = false;
                    textLabel.Bordered = false;
                    textLabel.Appearance = NSAppearance.GetAppearance(NSAppearance.NameAqua);
                    return textLabel;
                };
        }

        private string GetDisplayText(string propName, T item)
        {
            if (item != null)
            {
                if (string.IsNullOrEmpty(propName))
                {
                    return item.ToString();
                }
                PropertyInfo pi = item.GetType().GetProperty(propName);
                return pi.GetValue(item, null).ToString();
            }
            return string.Empty;
        }

        private bool CompareItems(T item1, T item2)
        {
            // Nulls compare equal only to each other; otherwise the first item's Equals decides.
            if (item1 == null && item2 == null)
            {
                return true;
            }
            if (item1 == null && item2 != null)
            {
                return false;
            }
            if (item1 != null && item2 == null)
            {
                return false;
            }

            return item1.Equals(item2);
        }


    }



    class ComboButtonView : BaseChevronButtonView
    {
        private NSView _selectedItemView = null;
        public NSView SelectedItemView
        {
            get
            {
                return _selectedItemView;
            }
            set
            {
                // The previous view is detached before the new one is added, so the face holds at
                // most one item view.
                if (_selectedItemView != null)
                {
                    _selectedItemView.RemoveFromSuperview();
                }

                _selectedItemView = value;
                if (_selectedItemView != null)
                {
                    // Leaves 5 points at the left and 25 at the right: a 200-point-wide face puts
                    // the view at x 5 with width 170.
                    var width = this.Frame.Width - (NFloat)30;
                    var rect = new CGRect(new CGPoint(5, 0), new CGSize(width, this.Frame.Height));
                    _selectedItemView.Frame = rect;
                    this.AddSubview(_selectedItemView);
                }
            }
        }


        public ComboButtonView(CGRect frame) : base(frame)
        {

        }

        public override void SetFrameSize(CGSize newSize)
        {
            base.SetFrameSize(newSize);
            if (SelectedItemView != null)
            {
                // Reapplies the setter's layout after a resize.
                var width = this.Frame.Width - (NFloat)30;
                var rect = new CGRect(new CGPoint(5, 0), new CGSize(width, this.Frame.Height));
                this.SelectedItemView.Frame = rect;
            }
        }
    }


    public class ComboMenuItem<T> : BaseMenuItem<T>
    {
        public ComboMenuItem(NativeHandle handle) : base(handle)
        {
        }

        public ComboMenuItem(NSView content, T dymoTag = default(T))
            : base(dymoTag)
        {
            this.DymoView = new ComboMenuItemView(content, this);
        }

        public ComboMenuItem(NSView content, CGRect frame, bool isDummy = false, T dymoTag = default(T))
            : base(dymoTag)
        {
            this.DymoView = new ComboMenuItemView(content, this, frame, isDummy);
        }

        public bool Checked
        {
            get
            {
                // Reads through View; entries without a ComboMenuItemView report unchecked and
                // ignore assignments.
                ComboMenuItemView view = this.View as ComboMenuItemView;
                return view != null && view.Checked;
            }
            set
            {
                ComboMenuItemView view = this.View as ComboMenuItemView;
                if (view != null) view.Checked = value;
            }
        }

        /// <summary>
        /// Hides the base member and reads the flag from DymoView.
        /// </summary>
        public new bool IsDummy
        {
            get
            {
                return this.DymoView.IsDummy;
            }
        }
    }

    public class ComboMenuItemView : BaseSelectableMenuItemView
    {
        private NSView _contentView;
        private bool _checked;

        public ComboMenuItemView(NativeHandle handle) : base(handle)
        {
        }

        public ComboMenuItemView(NSView view, NSMenuItem menuItem) : base(menuItem)
        {
            this._contentView = view;

            this.LayoutControls();
        }

        public ComboMenuItemView(NSView view, NSMenuItem menuItem, CGRect frame, bool isDummy = false) : base(menuItem, frame, isDummy)
        {
            this._contentView = view;

            this.LayoutControls();
        }

        protected void LayoutControls()
        {
            // With a 200-point-wide entry, content spans x 5 to 170 and the 14-point check image
            // sits at x 178, hidden until Checked is set.
            this._contentView.Frame = new CGRect(5, 0, this.Frame.Width - 35, this.Frame.Height);
            this.AddSubview(this._contentView);

            this.CheckView = new NSImageView(new CGRect(this.Frame.Width - 22, 8, 14, 14));
            this.CheckView.Hidden = true;
            this.CheckView.Image = NSImage.ImageNamed("check");
            this.AddSubview(CheckView);
        }

        NSImageView CheckView
        {
            get;
            set;
        }

        public bool Checked
        {
            get
            {
                return this._checked;
            }

            set
            {
                this._checked = value;
                // Only the check image's visibility follows Checked; the content view is left
                // unchanged.
                this.CheckView.Hidden = !this.Checked;
            }
        }
    }
}
