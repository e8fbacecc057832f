/*
 * Drives a label-properties panel with three expanders: options (border editing and fixed-length
 * controls), a checkbox list of the label's objects with a select-all box, and a day-of-the-week
 * picker. SetControlProperties styles the controls, wires the expanders and subscribes to
 * view-model events, and InitializeBindings links view-model properties to controls. The border
 * editor arrives through a storyboard segue in PrepareForSegue and is later read by the bindings
 * and the height logic. SelectObjectsVM.ObjectsOnLabel is the shared state: checkbox clicks and
 * view-model events write IsSelected on its entries, then UpdateDataSource reloads the collection
 * view. ViewHeight and the options height constraint change by increments as expanders toggle or
 * the border editor resizes, and each refresh snaps the constraint to a fixed value.
 */
using System;
using System.Linq;
using AppKit;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.DataSources;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Mac.ViewControllers.Shared;
using DYMO.DCDesktop.Mac.Views;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using DYMO.LabelAPI;
using EFontStyle = DYMO.Application.Mac.Styles.EFontStyle;
using Foundation;
using ObjCRuntime;
using static DYMO.DCDesktop.Mac.Styles.NSTextFieldExtension;
using static DYMO.Application.Mac.Styles.UIColors;
using static DYMO.Application.Mac.Styles.UIFonts;

namespace DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers.LabelObjectControllers
{
    /// <summary>
    /// Register exposes this class to the Objective-C runtime under the given name, so nib and
    /// storyboard files can create it.
    /// </summary>
    [Register("LabelPropertiesController")]
    public class LabelPropertiesController : BaseVMNoNewViewController<EditLabelPropertiesViewModel>
    {
        /// <summary>
        /// Starting total height given to ViewHeight; expander toggles and border-size changes then
        /// add to it or subtract from it.
        /// </summary>
        private const float VIEW_HEIGHT = 670f;
        /// <summary>
        /// Fixed constraint values that ResetHeightOfOptionsViewConstant applies to the options
        /// area: 115 points when the label shows a border, 20 when it does not.
        /// </summary>
        private const float OPTION_HEIGHT_SHOW_BORDER = 115f;
        private const float OPTION_HEIGHT_HIDE_BORDER = 20f;

        [Outlet]
        private ExpanderControl _dowExpander { get; set; }

        [Outlet]
        private DowSelectionControl _dowSelectionControl { get; set; }

        /// <summary>
        /// Height of the options area: on first appearance it grows by the border editor's
        /// layout-controls height, ResizeOptionsView shifts it by deltas, and
        /// ResetHeightOfOptionsViewConstant snaps it to 115 or 20.
        /// </summary>
        [Outlet]
        private NSLayoutConstraint _heightOfOptionsView { get; set; }

        [Outlet]
        private NSImageView _imgLabelLength { get; set; }

        [Outlet]
        private NSCollectionView _labelObjectCollectionView { get; set; }

        [Outlet]
        private TitleTextField _labelPropTitle { get; set; }

        [Outlet]
        private NSTextField _lblFixedLength { get; set; }

        [Outlet]
        private NSTextField _lblLabelLength { get; set; }

        [Outlet]
        private ExpanderControl _objectsExpander { get; set; }

        [Outlet]
        private NSView _objectsView { get; set; }

        [Outlet]
        private ExpanderControl _optionsExpander { get; set; }

        [Outlet]
        private NSView _optionsView { get; set; }

        [Outlet]
        private DYMOCheckBox _selectAllCheckBox { get; set; }

        [Outlet]
        private NSStackView _stackView { get; set; }

        [Outlet]
        private NSStackView _stackViewFixedLength { get; set; }

        [Outlet]
        private NSStackView _stackViewLabelLength { get; set; }

        [Outlet]
        private NSStackView _stackViewLabelOptions { get; set; }

        [Outlet]
        private DYMOTextField _textFieldFixedLength { get; set; }

        [Outlet]
        private ToggleSwitch _toggleFixedLength { get; set; }

        /// <summary>
        /// Assigned only in PrepareForSegue; InitializeBindings, ViewDidAppear and
        /// ResetHeightOfOptionsViewConstant all dereference it.
        /// </summary>
        private BorderEditingViewController _borderEditingController;
        /// <summary>
        /// One data source instance is reused for every reload, so its SelectedItemChanged
        /// subscription is made only once.
        /// </summary>
        private LabelObjectCollectionViewDataSource source;
        /// <summary>
        /// Set just before code changes _selectAllCheckBox, so the resulting IsCheckedChanged
        /// returns early instead of rewriting every object's selection; the handler clears it when
        /// it consumes it.
        /// </summary>
        private bool _callFromOneCheckBox;
        /// <summary>
        /// Ensures the border editor's layout-controls height is added to the options constraint
        /// only once, not on every ViewDidAppear.
        /// </summary>
        private bool _isFirstTimeShown = true;

        /// <summary>
        /// Each constructor path calls Initialize, so the data source and its event subscription
        /// exist before any view setup runs.
        /// </summary>
        public LabelPropertiesController(NativeHandle handle)
            : base(handle)
        {
            Initialize();
        }

        [Export ("initWithCoder:")]
        public LabelPropertiesController(NSCoder coder)
            : base(coder)
        {
            Initialize();
        }

        /// <summary>
        /// Loads the view from the "LabelProperties" nib in the main bundle.
        /// </summary>
        public LabelPropertiesController()
            : base("LabelProperties", NSBundle.MainBundle)
        {
            Initialize();
        }

        private void Initialize()
        {
            source = new LabelObjectCollectionViewDataSource();
            source.SelectedItemChanged += this.Source_SelectedItemChanged;
        }

        /// <summary>
        /// Sets the starting height, the collection layout, localized text and styles, then
        /// subscribes to view-model events and restores a saved day-of-week selection.
        /// </summary>
        protected override void SetControlProperties()
        {
            ViewHeight = VIEW_HEIGHT;
            // Items are laid out at 250 by 70 points with no section inset and 2 points between
            // items.
            var layout = _labelObjectCollectionView.CollectionViewLayout as Layouts.CollectionViewExpandableLayout;
            layout.SectionInset = new NSEdgeInsets(0, 0, 0, 0);
            layout.ItemSize = new CoreGraphics.CGSize(250, 70);
            layout.MinimumInteritemSpacing = 2;

            _labelPropTitle.Font = UIFont(EFontStyle.HeadlineStyle);
            _labelPropTitle.StringValue = EditPropertiesLoc.LabelProperties;

            _optionsExpander.HeaderText = EditPropertiesLoc.Options;
            _optionsExpander.ContentView = _optionsView;
            // All three expanders share ExpanderValueChanged, which adds or subtracts the
            // expander's content height from ViewHeight.
            _optionsExpander.OnValueChangeScroll += this.ExpanderValueChanged;
            _optionsExpander.IsExpanded = true;

            _objectsExpander.HeaderText = EditPropertiesLoc.Objects;
            _objectsExpander.ContentView = _objectsView;
            _objectsExpander.OnValueChangeScroll += this.ExpanderValueChanged;
            _objectsExpander.IsExpanded = true;

            _dowExpander.HeaderText = EditPropertiesLoc.DayOfTheWeek;
            _dowExpander.ContentView = _dowSelectionControl;
            _dowExpander.OnValueChangeScroll += this.ExpanderValueChanged;
            _dowExpander.IsExpanded = true;
            // The day-of-week section is enabled only for day-of-week labels; the IsDowLabel
            // binding keeps it in step afterwards.
            _dowExpander.Enabled = ViewModel.IsDowLabel;

            _selectAllCheckBox.Text = MainWindowLoc.SelectAll;
            _selectAllCheckBox.IsCheckedChanged += this.SelectAllCheckBox_IsCheckedChanged;

            _imgLabelLength.ToolTip = EditPropertiesLoc.ToolTipLabelLength;
            _lblFixedLength.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, Transparent, TextColor);
            _lblFixedLength.StringValue = EditPropertiesLoc.FixedLength;

            // The fixed length is committed through UpdateFixedValueCommand only when editing ends
            // with Enter or lost focus, not on each keystroke.
            _textFieldFixedLength.ChangeOnEnterLostFocusOnly = true;
            _textFieldFixedLength.EndEditingCommand = ViewModel.UpdateFixedValueCommand;
            _textFieldFixedLength.SetStyle(NSTextFieldExtension.EStyles.DYMOTextBox);
            _textFieldFixedLength.FocusRingType = NSFocusRingType.None;

            // A backing layer must exist before its CornerRadius can be set, so WantsLayer is
            // enabled first.
            _textFieldFixedLength.WantsLayer = true;
            _textFieldFixedLength.Layer.CornerRadius = 3.0f;

            // All three handlers end in UpdateDataSource; the select-dialog and objects-changed
            // handlers first sync the select-all box.
            ViewModel.LabelObjectNameChanged += ViewModel_LabelObjectNameChanged;
            ViewModel.CurrentLabelObjectsChanged += ViewModel_CurrentLabelObjectsChanged;
            ViewModel.LabelObjectSelectDialogChanged += ViewModel_LabelObjectSelectDialogChanged;

            // For a day-of-week label the view model opens its existing data first, so
            // SelectedDowName is current when the picker is set.
            if (ViewModel.IsDowLabel)
            {
                ViewModel.OpenExistingDowLabel();
                _dowSelectionControl.SetSelectedDow(ViewModel.SelectedDowName);
            }
        }

        protected override void InitializeBindings()
        {
            // Clearing first keeps bindings from piling up if this method runs more than once.
            ClearBindings();

            // Registers the item nib under the "labelObjectCollectionEntryItem" identifier before
            // any reload asks for items.
            _labelObjectCollectionView.RegisterNib(new NSNib("LabelObjectCollectionViewItem", NSBundle.MainBundle), "labelObjectCollectionEntryItem");

            // Collapsing the options expander hides the options stack: IsExpanded true becomes
            // Hidden false through InverseBoolConverter.
            Bindings.Add(Binding<bool>.Create().FromSource(_optionsExpander, nameof(_optionsExpander.IsExpanded)).
               ToDestination(_stackViewLabelOptions, nameof(_stackViewLabelOptions.Hidden)).WithConverter(new InverseBoolConverter()).Bind());

            // CurrentLabel goes to the border editor both as its border context and as its label;
            // both bindings are one-way, so the editor never writes CurrentLabel back.
            Bindings.Add(Binding<LabelAPI.Interfaces.ISupportsBorder>.Create().FromSource(ViewModel, nameof(ViewModel.CurrentLabel)).
                ToDestination(_borderEditingController, nameof(_borderEditingController.BorderContext)).IgnoreComparison().OneWay().Bind());

            Bindings.Add(Binding<LabelAPI.Interfaces.ILabel<LabelAPI.Interfaces.ILayoutManager>>.Create().FromSource(ViewModel, nameof(ViewModel.CurrentLabel)).
               ToDestination(_borderEditingController, nameof(_borderEditingController.Label)).IgnoreComparison().OneWay().Bind());

            // Two-way, so Enabled on the day-of-week expander and IsDowLabel follow each other.
            Bindings.Add(Binding<bool>.Create().FromSource(ViewModel, nameof(ViewModel.IsDowLabel)).
                ToDestination(_dowExpander, nameof(_dowExpander.Enabled)).TwoWay().Bind());

            // Picking a day runs DowButtonClickedCommand with the picker's SelectedDow as its
            // parameter; the next binding pushes SelectedDowName back to the picker one way.
            Bindings.Add(CommandBinding.Create().OnEvent(_dowSelectionControl, nameof(_dowSelectionControl.SelectedDowChanged))
                .Execute(ViewModel.DowButtonClickedCommand).WithBoundParameter(_dowSelectionControl, nameof(_dowSelectionControl.SelectedDow)).Bind());

            Bindings.Add(Binding<LabelAPI.EDayOfTheWeek>.Create().FromSource(ViewModel, nameof(ViewModel.SelectedDowName)).
                ToDestination(_dowSelectionControl, nameof(_dowSelectionControl.SelectedDow)).IgnoreComparison().OneWay().Bind());

            // Fixed-length controls are visible only while the label is a growing label.
            Bindings.Add(Binding<bool>.Create().FromSource(ViewModel, nameof(ViewModel.IsGrowingLabel)).
                ToDestination(_stackViewFixedLength, nameof(_stackViewFixedLength.Hidden)).WithConverter(new InverseBoolConverter()).Bind());

            // Flipping the toggle writes HasFixedLength, and a view-model change moves the toggle.
            Bindings.Add(Binding<bool>.Create().FromSource(ViewModel, nameof(ViewModel.HasFixedLength)).
                 ToDestination(_toggleFixedLength, nameof(_toggleFixedLength.Checked)).TwoWay().Bind());

            // The label-length row shows only while a fixed length is set.
            Bindings.Add(Binding<bool>.Create().FromSource(ViewModel, nameof(ViewModel.HasFixedLength)).
                ToDestination(_stackViewLabelLength, nameof(_stackViewLabelLength.Hidden)).WithConverter(new InverseBoolConverter()).Bind());

            // The label-length caption follows LabelLengthTitle.
            Bindings.Add(Binding<string>.Create().FromSource(ViewModel, nameof(ViewModel.LabelLengthTitle)).
                ToDestination(_lblLabelLength, nameof(_lblLabelLength.StringValue)).Bind());

            // One-way: typed text reaches the view model only through the end-editing command set
            // in SetControlProperties.
            Bindings.Add(Binding<string>.Create().FromSource(ViewModel, nameof(ViewModel.FixedLengthDisplay)).
                ToDestination(_textFieldFixedLength, nameof(_textFieldFixedLength.StringValue)).OneWay().Bind());
        }

        /// <summary>
        /// Captures the embedded border editor, gives it the current label, and routes its
        /// show-border size changes into ResizeOptionsView.
        /// </summary>
        public override void PrepareForSegue(NSStoryboardSegue segue, NSObject sender)
        {
            if (segue.Identifier == "borderEditingSegue")
            {
                _borderEditingController = segue.DestinationController as BorderEditingViewController;
                _borderEditingController.BorderContext = ViewModel.CurrentLabel;
                _borderEditingController.OnShowBorderValueChanged = ResizeOptionsView;
            }
        }

        /// <summary>
        /// The first appearance adds the border editor's layout-controls height to the options
        /// constraint; every appearance then refreshes the object list, and that refresh may snap
        /// the constraint to 115 or 20.
        /// </summary>
        public override void ViewDidAppear()
        {
            base.ViewDidAppear();

            if (_isFirstTimeShown)
            {
                _isFirstTimeShown = false;
                _heightOfOptionsView.Constant += (nfloat)_borderEditingController.HeightOfLayoutControlsView;
            }

            UpdateDataSource();
        }

        /// <summary>
        /// Handles a select-all click by copying the box's state to every object entry and to
        /// SelectAllChecked, then reloading the list.
        /// </summary>
        private void SelectAllCheckBox_IsCheckedChanged(object sender, EventArgs e)
        {
            // A change made by code is consumed here, clearing the flag so the next real click is
            // processed.
            if(_callFromOneCheckBox)
            {
                _callFromOneCheckBox = false;
                return;
            }

            // Without an object-selection view model, a click changes nothing beyond the box
            // itself.
            if (ViewModel.SelectObjectsVM != null)
            {
                if (sender is DYMOCheckBox senderCheckBox)
                {
                    var isChecked = senderCheckBox.IsChecked;
                    
                    foreach (var objectOnLabel in ViewModel.SelectObjectsVM.ObjectsOnLabel)
                        objectOnLabel.IsSelected = isChecked;
                    ViewModel.SelectObjectsVM.SelectAllChecked = isChecked;

                    UpdateDataSource();
                }
            }
        }

        private void ViewModel_LabelObjectSelectDialogChanged(object sender, EventArgs e)
        {
            ResetSelectAllCheckBox_UpdateItems();
        }

        private void ViewModel_CurrentLabelObjectsChanged(object sender, EventArgs e)
        {
            ResetSelectAllCheckBox_UpdateItems();
        }

        /// <summary>
        /// Mirrors SelectAllChecked on the select-all box while the suppression flag is up, then
        /// reloads the list.
        /// </summary>
        private void ResetSelectAllCheckBox_UpdateItems()
        {
            // Setting IsChecked can raise IsCheckedChanged; the flag makes that handler return
            // without touching the objects, and clearing it afterwards keeps it from lingering if
            // no event was raised.
            _callFromOneCheckBox = true;
            if (ViewModel.SelectObjectsVM.SelectAllChecked)
            {
                _selectAllCheckBox.IsChecked = true;
            }
            else
            {
                _selectAllCheckBox.IsChecked = false;
            }
            _callFromOneCheckBox = false;

            UpdateDataSource();
        }

        private void ViewModel_LabelObjectNameChanged(object sender, EventArgs e)
        {
            UpdateDataSource();
        }

        /// <summary>
        /// Example: collapsing an expander whose content frame is 200 points tall takes 200 from
        /// ViewHeight, and expanding it again adds the 200 back.
        /// </summary>
        private void ExpanderValueChanged(object sender, EventArgs e)
        {
            if (sender is ExpanderControl expander)
            {
                ViewHeight += (expander.IsExpanded ? 1 : -1) * (float)expander.ContentView.Frame.Size.Height;
            }
        }

        /// <summary>
        /// Receives a signed delta from the border editor; for example, +95 grows both the options
        /// constraint and ViewHeight by 95, and -95 shrinks both.
        /// </summary>
        private void ResizeOptionsView(float heightChanges)
        {
            _heightOfOptionsView.Constant += (nfloat)heightChanges;
            ViewHeight += heightChanges;
        }

        /// <summary>
        /// Raised by the data source when an item's checkbox changes; the sender is that collection
        /// item.
        /// </summary>
        private void Source_SelectedItemChanged(object sender, EventArgs e)
        {
            var item = sender as LabelObjectCollectionViewItem;

            ViewModel.SelectObjectsVM.SkipReloadObjectsOnLabel = true;
            // Entries are matched to the item by LabelObject.Name, so when names repeat the first
            // matching entry is used.
            var objectOnLabel = ViewModel?.SelectObjectsVM?.ObjectsOnLabel?.FirstOrDefault(a => a.LabelObject.Name == item.LabelObjectEntry.LabelObject.Name);
            ViewModel.SelectObjectsVM.SkipReloadObjectsOnLabel = false;

            // Acts only when the entry's state differs from the item's, so a re-report of the same
            // state makes no view-model calls.
            if (objectOnLabel.IsSelected != item.Selected)
            {
                var objectName = item.LabelObjectEntry?.LabelObject?.Name;

                objectOnLabel.IsSelected = item.Selected;
                // Checking notifies OnItemChecked and enables the item's edit button; unchecking
                // notifies OnItemUnchecked, ends text editing in the item and disables the button.
                if (item.Selected)
                {
                    ViewModel.SelectObjectsVM.OnItemChecked(objectName);
                    item.CanEditObjectButtonClick = true;
                }
                else
                {
                    ViewModel.SelectObjectsVM.OnItemUnchecked(objectName);
                    item.LabelObjectTextFieldResignFirstResponder();
                    item.CanEditObjectButtonClick = false;
                }

                // After OnItemChecked or OnItemUnchecked, SelectAllChecked is mirrored on the
                // select-all box, and the flag stops that change from reselecting every object.
                _callFromOneCheckBox = true;
                
                if (ViewModel.SelectObjectsVM.SelectAllChecked)
                {
                    _selectAllCheckBox.IsChecked = true;
                }
                else
                {
                    _selectAllCheckBox.IsChecked = false;
                }

                _callFromOneCheckBox = false;
            }
        }

        /// <summary>
        /// Reloads the collection from ObjectsOnLabel when it exists and always finishes by
        /// snapping the options height.
        /// </summary>
        private void UpdateDataSource()
        {
            if (ViewModel.SelectObjectsVM?.ObjectsOnLabel != null)
            {
                source.CurrentEditingLableObjectName = ViewModel.CurrentEditingLableObjectName;
                source.Items = ViewModel.SelectObjectsVM.ObjectsOnLabel;
                _labelObjectCollectionView.DataSource = source;
                _labelObjectCollectionView.ReloadData();

                // Clearing the name after one reload makes it a one-shot value, so later reloads
                // do not reapply it.
                ViewModel.CurrentEditingLableObjectName = string.Empty;
            }

            ResetHeightOfOptionsViewConstant();
        }

        /// <summary>
        /// Does nothing without a border context; otherwise sets the constraint to 115 when a
        /// border is shown or 20 when hidden, and writes only when the value differs. ViewHeight is
        /// left unchanged.
        /// </summary>
        private void ResetHeightOfOptionsViewConstant()
        {
            if (_borderEditingController.BorderContext == null)
            {
                return;
            }

            if (_borderEditingController.BorderContext.ShowBorder && _heightOfOptionsView.Constant != OPTION_HEIGHT_SHOW_BORDER)
            {
                _heightOfOptionsView.Constant = OPTION_HEIGHT_SHOW_BORDER;
            }
            else if (!_borderEditingController.BorderContext.ShowBorder && _heightOfOptionsView.Constant != OPTION_HEIGHT_HIDE_BORDER)
            {
                _heightOfOptionsView.Constant = OPTION_HEIGHT_HIDE_BORDER;
            }
        }

        /// <summary>
        /// Disposes each designer outlet that is still set and nulls the property, so a second call
        /// skips those already released.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_imgLabelLength != null)
            {
                _imgLabelLength.Dispose();
                _imgLabelLength = null;
            }

            if (_stackViewFixedLength != null)
            {
                _stackViewFixedLength.Dispose();
                _stackViewFixedLength = null;
            }

            if (_textFieldFixedLength != null)
            {
                _textFieldFixedLength.Dispose();
                _textFieldFixedLength = null;
            }

            if (_toggleFixedLength != null)
            {
                _toggleFixedLength.Dispose();
                _toggleFixedLength = null;
            }

            if (_lblFixedLength != null)
            {
                _lblFixedLength.Dispose();
                _lblFixedLength = null;
            }

            if (_lblLabelLength != null)
            {
                _lblLabelLength.Dispose();
                _lblLabelLength = null;
            }

            if (_stackViewLabelLength != null)
            {
                _stackViewLabelLength.Dispose();
                _stackViewLabelLength = null;
            }

            if (_stackViewLabelOptions != null)
            {
                _stackViewLabelOptions.Dispose();
                _stackViewLabelOptions = null;
            }

            if (_labelObjectCollectionView != null)
            {
                _labelObjectCollectionView.Dispose();
                _labelObjectCollectionView = null;
            }

            if (_labelPropTitle != null)
            {
                _labelPropTitle.Dispose();
                _labelPropTitle = null;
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

            if (_objectsExpander != null)
            {
                _objectsExpander.Dispose();
                _objectsExpander = null;
            }

            if (_objectsView != null)
            {
                _objectsView.Dispose();
                _objectsView = null;
            }

            if (_selectAllCheckBox != null)
            {
                _selectAllCheckBox.Dispose();
                _selectAllCheckBox = null;
            }

            if (_stackView != null)
            {
                _stackView.Dispose();
                _stackView = null;
            }

            if (_heightOfOptionsView != null)
            {
                _heightOfOptionsView.Dispose();
                _heightOfOptionsView = null;
            }

            if (_dowExpander != null)
            {
                _dowExpander.Dispose();
                _dowExpander = null;
            }

            if (_dowSelectionControl != null)
            {
                _dowSelectionControl.Dispose();
                _dowSelectionControl = null;
            }
        }

    }
}
