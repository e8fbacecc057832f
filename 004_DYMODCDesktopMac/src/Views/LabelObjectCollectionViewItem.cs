/*
 * Shows one label object as a row with a checkbox, an icon, an editable name, an edit button and
 * an optional error panel. Selection and the checkbox mirror each other. Setting Selected ticks
 * the box with _ignoreEvent raised. A user tick sets Selected and raises OnSelectItemChanged. The
 * edit button is visible only while the item is selected, and it starts rename mode. Rename mode
 * enables the field, runs the entry's EditCommand, shows the full name and puts the caret at the
 * end. When the text delegate reports that editing has ended, the name is written back,
 * DoneEditingCommand runs, and the shortened display name returns.
 */
using System;
using AppKit;
using DYMO.Application.Mac.Styles;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Delegates;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.Wrappers;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.Views
{
    [Register("LabelObjectCollectionViewItem")]
    public class LabelObjectCollectionViewItem : NSCollectionViewItem
    {
        #region Private Fields

        private LabelObjectSelectionWrapper _labelObjectEntry;
        private bool _canEditObjectButtonClick;
        private bool _canEditObject;
        private bool _labelObjectHasError;
        #endregion

        #region Public Properties
        public override bool Selected
        {
            get => base.Selected;
            set
            {
                // Returning early on an unchanged value stops the loop in which the checkbox
                // handler sets Selected back to the value it already has.
                if (Selected == value)
                    return;
                base.Selected = value;
                // The content view gets a backing layer the first time the selection changes.
                if (!_contentView.WantsLayer)
                    _contentView.WantsLayer = true;
                if (_checkBox.IsChecked != value)
                {
                    // By the time the checkbox changes here, base.Selected already equals value.
                    // The handler therefore sees Selected == IsChecked, and while _ignoreEvent is
                    // true it does nothing.
                    _ignoreEvent = true;
                    _checkBox.IsChecked = value;
                    // Resets the pointer to the arrow cursor after the programmatic tick.
                    NSCursor.ArrowCursor.Set();
                    _ignoreEvent = false;
                }
                // The edit button shows only while the item is selected.
                CanEditObjectButtonClick = value;
            }
        }

        public LabelObjectSelectionWrapper LabelObjectEntry
        {
            get => _labelObjectEntry;
            set
            {
                _labelObjectEntry = value;
                InitFromLabelObject();
            }
        }

        public int Index { get; set; }
        #endregion

        #region Button State Logic
        public bool CanEditObjectButtonClick
        {
            get => _canEditObjectButtonClick;
            set
            {
                _canEditObjectButtonClick = value;
                // The null check is needed because Selected can change before the nib connects the
                // button.
                if (_editLabelObjectButton != null) _editLabelObjectButton.Hidden = !_canEditObjectButtonClick;
            }
        }

        public bool CanEditObject
        {
            get => _canEditObject;
            set
            {
                _canEditObject = value;
                // Initialize sets this in the constructor while the outlets are still null, so at
                // that point only the field is stored.
                if (_labelObjectTextField != null)
                {
                    _labelObjectTextField.Enabled = _canEditObject;
                    _labelObjectTextField.Editable = _canEditObject;
                }
            }
        }

        public bool LabelObjectHasError
        {
            get => _labelObjectHasError;
            set
            {
                _labelObjectHasError = value;
                if (_errorView != null)
                    _errorView.Hidden = !value;

                if (_heightOfErrorView != null)
                    _heightOfErrorView.Constant = LabelObjectHasError ? 60 : 30;
            }
        }
        #endregion

        #region Events
        public event EventHandler OnSelectItemChanged;
        #endregion

        /// <summary>
        /// Starts as true, yet a real user tick still gets through. For example, with Selected
        /// false, a tick makes IsChecked true, so the second test in the handler passes.
        /// </summary>
        private bool _ignoreEvent = true;

        #region Constructors
        
        public LabelObjectCollectionViewItem (NativeHandle handle) : base (handle)
        {
            Initialize();
        }

        [Export ("initWithCoder:")]
        public LabelObjectCollectionViewItem (NSCoder coder) : base (coder)
        {
            Initialize();
        }

        public LabelObjectCollectionViewItem() : base("LabelObjectCollectionViewItem", NSBundle.MainBundle)
        {
            Initialize();
        }

        private void Initialize()
        {
            CanEditObject = false;
        }
        #endregion

        #region View Initialization
        
        public override void AwakeFromNib ()
        {
            base.AwakeFromNib ();
            _contentBox.FillColor = UIColors.UIDetailColor;
            _contentBox.BorderColor = UIColors.UIDetailColor;

            // The checkbox label is cleared because the name is shown in the separate text field.
            _checkBox.Text = string.Empty;
            _checkBox.IsCheckedChanged += _checkBox_IsCheckedChanged;

            // The delegate's TextEditingEnded event is what ends rename mode, through
            // OnTextEditingHasDone.
            MultiLineNSTextFieldDelegate del = new MultiLineNSTextFieldDelegate(1);
            del.TextEditingEnded += OnTextEditingHasDone;

            // This assumes the text field already has a layer when the nib wakes.
            _labelObjectTextField.Layer.BorderWidth = 0;
            _labelObjectTextField.Delegate = del;
            _editLabelObjectButton.Activated += _editLabelObjectButton_Activated;
            _errorMessage.StringValue = EditPropertiesLoc.LabelObjectErrorMessage;
            
            InitFromLabelObject();
            // The setter writes to the text field on every call. After these two calls, the
            // now-connected field is disabled and not editable.
            CanEditObject = true;
            CanEditObject = false;
        }

        private void _editLabelObjectButton_Activated(object sender, EventArgs e)
        {
            // A click while already editing is ignored, so EditCommand does not run twice.
            if (!CanEditObject)
                EnableEditingLabelObject();
        }

        private void _checkBox_IsCheckedChanged(object sender, EventArgs e)
        {
            // The change is handled when it comes from the user, or when Selected disagrees with
            // the checkbox. Listeners are told only after Selected has been updated, and they
            // receive null event arguments.
            if (!_ignoreEvent || (Selected != _checkBox.IsChecked))
            {
                Selected = _checkBox.IsChecked;
                OnSelectItemChanged?.Invoke(this, null);
            }
        }

        private void InitFromLabelObject()
        {
            if (LabelObjectEntry != null)
            {
                // The icon is looked up by name among the app's image assets.
                _imageView.Image = NSImage.ImageNamed(LabelObjectEntry.IconName);
                DisplayLabelObjectName();
            }
        }

        private void DisplayLabelObjectName()
        {
            string objectName = LabelObjectEntry.LabelObject.Name;
            // When not editing, names longer than 18 characters are cut to their first 15
            // characters plus "...". For example, a 20-character name becomes 18 characters. Names
            // of 16 to 18 characters are shown whole. While the entry reports IsEditing, the full
            // name is always shown.
            if (!LabelObjectEntry.IsEditing && !string.IsNullOrWhiteSpace(objectName) && objectName.Length > 18)
            {
                objectName = objectName.Substring(0, 15) + "...";
            }

            _labelObjectTextField.StringValue = objectName;
        }
        #endregion

        #region Label Object editing
        public void EnableEditingLabelObject()
        {
            CanEditObject = true;
            // EditCommand runs before the name is redisplayed, so the IsEditing state it leaves
            // decides whether the full name appears.
            LabelObjectEntry.EditCommand.Execute(null);
            DisplayLabelObjectName();

            _labelObjectTextField.BecomeFirstResponder();
            // CurrentEditor is null unless the field actually became first responder. The
            // zero-length range places the caret after the last character instead of selecting all
            // the text.
            if (_labelObjectTextField.CurrentEditor != null)
            {
                _labelObjectTextField.CurrentEditor.SelectedRange = new NSRange(_labelObjectTextField.StringValue.Length, 0);
            }
        }

        public void OnTextEditingHasDone(object sender, EventArgs e)
        {
            CanEditObject = false;

            // The name is written back only when it differs from the field's text.
            if (LabelObjectEntry.LabelObject.Name != _labelObjectTextField.StringValue)
            {
                LabelObjectEntry.LabelObject.Name = _labelObjectTextField.StringValue;
            }

            LabelObjectEntry.DoneEditingCommand.Execute(null);
            // The entry is re-read after DoneEditingCommand, so the icon and the shortened name
            // reflect the finished edit.
            InitFromLabelObject();
            LabelObjectTextFieldResignFirstResponder();
        }

        public void LabelObjectTextFieldResignFirstResponder()
        {
            _labelObjectTextField.ResignFirstResponder();
        }
        #endregion

        #region Outlets
        [Outlet]
        private DYMOTextField _labelObjectTextField { get; set; }

        [Outlet]
        private NSImageView _imageView { get; set; }

        [Outlet]
        private DYMOCheckBox _checkBox { get; set; }

        [Outlet]
        private NSBox _contentBox { get; set; }

        [Outlet]
        private NSView _contentView { get; set; }

        [Outlet]
        private NSButton _editLabelObjectButton { get; set; }

        [Outlet]
        private NSView _errorView { get; set; }

        [Outlet]
        private NSTextField _errorMessage { get; set; }

        [Outlet]
        private NSLayoutConstraint _heightOfErrorView { get; set; }

        private void ReleaseDesignerOutlets()
        {
            if (_labelObjectTextField != null)
            {
                _labelObjectTextField.Dispose();
                _labelObjectTextField = null;
            }

            if (_imageView != null)
            {
                _imageView.Dispose();
                _imageView = null;
            }

            if (_checkBox != null)
            {
                _checkBox.Dispose();
                _checkBox = null;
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

            if (_editLabelObjectButton != null)
            {
                _editLabelObjectButton.Dispose();
                _editLabelObjectButton = null;
            }

            if (_errorView != null)
            {
                _errorView.Dispose();
                _errorView = null;
            }

            if (_errorMessage != null)
            {
                _errorMessage.Dispose();
                _errorMessage = null;
            }

            if (_heightOfErrorView != null)
            {
                _heightOfErrorView.Dispose();
                _heightOfErrorView = null;
            }
        }
        #endregion
    }
}
