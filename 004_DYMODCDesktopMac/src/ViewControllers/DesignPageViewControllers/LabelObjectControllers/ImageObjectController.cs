/*
 * Drives the property panel for an image object on a label: a title, four expanders, a browse
 * button, fill and stretch radios, alignment and rotation controls, a border sub-controller, and
 * three clipart grids (recent, favorites, full clipart) whose selections pass the picked image to
 * the view model. SetControlProperties sets up views, grid layouts and a frame observer on the
 * stack view, and InitializeBindings wires the view model to controls, the border controller and
 * the grid data sources. When an expander toggles, a data source changes or the view appears,
 * UpdateConstraints sizes each grid to its content height. A frame change recomputes ViewHeight on
 * the main queue.
 */
using System;
using AppKit;
using DYMO.DCDesktop.Mac.DataSources;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Mac.ViewControllers.Shared;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.DCDesktop.Mac.Converters;
using DYMO.DCDesktop.Mac.Delegates;
using DYMO.DCDesktop.Mac.Views;
using DYMO.DCDesktop.ViewModels;
using DYMO.LabelAPI.Interfaces;
using Foundation;
using CoreGraphics;
using DYMO.Application.Mac.ViewControllers;
using System.Linq;
using System.Collections.Generic;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.LabelAPI;
using CoreFoundation;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.CrossPlatform.Common.Interfaces;

namespace DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers.LabelObjectControllers
{
    /// <summary>
    /// The Register name lets the Objective-C runtime and the "ImageObject" nib create this
    /// controller. The generic base supplies ViewModel, Bindings, ViewHeight and the
    /// SetControlProperties and InitializeBindings hooks overridden here.
    /// </summary>
    [Register("ImageObjectController")]
    public class ImageObjectController : BaseVMNoNewViewController<ImageLabelObjectViewModel>, IDisposable
    {
        /// <summary>
        /// Set only in PrepareForSegue for "borderEditingSegue". Until then it is null, and the two
        /// border bindings in InitializeBindings would target nothing.
        /// </summary>
        private BorderEditingViewController _borderEditingController;

        /// <summary>
        /// Token returned by AddObserver for the stack view frame notification. Dispose removes the
        /// observer with it.
        /// </summary>
        private NSObject NotificationObserver { get; set; }
        /// <summary>
        /// Supplies the panel title through DisplayName. It may be null, in which case the title is
        /// empty.
        /// </summary>
        public ILabelObjectCapabilities Capabilities { get; set; }

        public ImageObjectController(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public ImageObjectController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        /// <summary>
        /// Loads the panel from the "ImageObject" nib in the main bundle. The other two
        /// constructors are the native-handle and coder paths the runtime uses.
        /// </summary>
        public ImageObjectController() : base("ImageObject", NSBundle.MainBundle)
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Only detaches the frame-change observer. It does not release outlets or bindings.
        /// </summary>
        public void Dispose()
        {
            NSNotificationCenter.DefaultCenter.RemoveObserver(NotificationObserver);
        }

        /// <summary>
        /// Calls the base first, then configures the expanders, the buttons and the three grids. It
        /// ends by sizing the grids and subscribing to stack view frame changes.
        /// </summary>
        protected override void SetControlProperties()
        {
            base.SetControlProperties();

            // Null Capabilities or a null DisplayName both fall back to an empty title.
            _imageTitle.StringValue = Capabilities?.DisplayName ?? string.Empty;

            // Each expander gets a header, hosts one content view, and calls ExpanderValueChanged
            // when toggled so the grid heights are recomputed.
            _recentExpander.HeaderText = ViewModel.RecentLoc;
            _recentExpander.ContentView = _recentsCollectionView;
            _recentExpander.OnValueChangeScroll += ExpanderValueChanged;
            // Recent starts expanded. Favorites, clipart and layout start collapsed.
            _recentExpander.IsExpanded = true;

            _favoritesExpander.HeaderText = ViewModel.FavoritesLoc;
            _favoritesExpander.ContentView = _favoritesCollectionView;
            _favoritesExpander.OnValueChangeScroll += ExpanderValueChanged;
            _favoritesExpander.IsExpanded = false;

            _clipArtExpander.HeaderText = ViewModel.ClipartLoc;
            _clipArtExpander.ContentView = _clipartCollectionView;
            _clipArtExpander.OnValueChangeScroll += ExpanderValueChanged;
            _clipArtExpander.IsExpanded = false;

            _layoutExpander.HeaderText = EditPropertiesLoc.Layout;
            _layoutExpander.ContentView = _layoutControlContainerView;
            _layoutExpander.OnValueChangeScroll += ExpanderValueChanged;
            _layoutExpander.IsExpanded = false;

            _browseButton.Style = CustomControls.DYMOButton.EDYMOButtonStyle.Primary;
            _browseButton.Text = EditPropertiesLoc.Browse;
            _fillRadioButton.StringValue = EditPropertiesLoc.Fill;
            _stretchRadioButton.StringValue = EditPropertiesLoc.Stretch;

            // All three grids register the same "ClipartCollectionViewItem" nib under
            // "clipartItem". The selection handlers cast each item to ClipartCollectionViewItem to
            // read its Wrapper.
            _recentsCollectionView.RegisterNib(new NSNib("ClipartCollectionViewItem", NSBundle.MainBundle), "clipartItem");
            // Each grid gets its own delegate instance, so a selection change reaches the handler
            // for that grid.
            LabelSelectionCollectionViewFlowLayoutDelegate recentDelegate = new LabelSelectionCollectionViewFlowLayoutDelegate();
            recentDelegate.SelectionChanged += recentSelectionChanged;
            _recentsCollectionView.Delegate = recentDelegate;
            // The recent and favorites flow layouts are configured the same way: zero spacing and
            // 70×80 cells. Five such cells fill a 350-point row with no gaps.
            var rflow = (_recentsCollectionView.CollectionViewLayout as NSCollectionViewFlowLayout);
            rflow.MinimumInteritemSpacing = 0;
            rflow.MinimumLineSpacing = 0;
            rflow.ItemSize = new CGSize(70, 80);
            // The negative top inset pulls the first row up by 25 points. The clipart layout below
            // gets no inset, because it shows section headers.
            rflow.SectionInset = new NSEdgeInsets(-25, 0, 0, 0);

            _favoritesCollectionView.RegisterNib(new NSNib("ClipartCollectionViewItem", NSBundle.MainBundle), "clipartItem");
            LabelSelectionCollectionViewFlowLayoutDelegate favoriteDelegate = new LabelSelectionCollectionViewFlowLayoutDelegate();
            favoriteDelegate.SelectionChanged += favoriteSelectionChanged;
            _favoritesCollectionView.Delegate = favoriteDelegate;
            var fflow = (_favoritesCollectionView.CollectionViewLayout as NSCollectionViewFlowLayout);
            fflow.MinimumInteritemSpacing = 0;
            fflow.MinimumLineSpacing = 0;
            fflow.ItemSize = new CGSize(70, 80);
            fflow.SectionInset = new NSEdgeInsets(-25, 0, 0, 0);

            _clipartCollectionView.RegisterNib(new NSNib("ClipartCollectionViewItem", NSBundle.MainBundle), "clipartItem");
            // Only the clipart grid has section headers, drawn by ClipartCategoryHeader under the
            // "sectionHeader" identifier.
            _clipartCollectionView.RegisterClassForSupplementaryView(typeof(ClipartCategoryHeader), NSCollectionElementKind.SectionHeader, "sectionHeader");
            LabelSelectionCollectionViewFlowLayoutDelegate clipartDelegate = new LabelSelectionCollectionViewFlowLayoutDelegate();
            clipartDelegate.SelectionChanged += clipartSelectionChanged;
            _clipartCollectionView.Delegate = clipartDelegate;

            // Same spacing and cell size as the other two grids, but the default section inset is
            // kept.
            var cflow = (_clipartCollectionView.CollectionViewLayout as NSCollectionViewFlowLayout);
            cflow.MinimumInteritemSpacing = 0;
            cflow.MinimumLineSpacing = 0;
            cflow.ItemSize = new CGSize(70, 80);

            // Sizes the grids once the layouts are configured. ViewDidAppear and each change event
            // size them again later.
            UpdateConstraints();

            // The observer is scoped to _stackView, so only that view's frame changes call
            // OnStackViewFrameChanged.
            NotificationObserver = NSNotificationCenter.DefaultCenter.AddObserver(new NSString("NSViewFrameDidChangeNotification"),
                OnStackViewFrameChanged, _stackView);
        }

        /// <summary>
        /// Connects the view model to the controls and the border controller, then gives each grid
        /// a data source built from the matching view model collection.
        /// </summary>
        protected override void InitializeBindings()
        {
            Bindings.Add(CommandBinding.Create().WhenButtonPressed(_browseButton).Execute(ViewModel.BrowseForImageCommand).Bind());

            // Both radio buttons read the same IsFill value and differ only in the argument given
            // to BoolToCellStateConverter.
            Bindings.Add(Binding<NSCellStateValue>.Create().FromSource(ViewModel, "IsFill")
                .ToDestination(_fillRadioButton, "State")
                .WithConverter(new BoolToCellStateConverter(false)).Bind());
            Bindings.Add(Binding<NSCellStateValue>.Create().FromSource(ViewModel, "IsFill")
                .ToDestination(_stretchRadioButton, "State")
                .WithConverter(new BoolToCellStateConverter(true)).Bind());

            // Each alignment and rotation control takes its selected value from the matching
            // property of LabelObject through a nested path.
            Bindings.Add(Binding<EHorizAlignment>.Create().FromSource(ViewModel, "LabelObject.HorizontalAlignment")
                .ToDestination(_horizontalImageAlignmentSegmentControl, "SelectedValueItem").Bind());
            Bindings.Add(Binding<EVertAlignment>.Create().FromSource(ViewModel, "LabelObject.VerticalAlignment")
                .ToDestination(_verticalAlignmentSegmentControl, "SelectedValueItem").Bind());
            Bindings.Add(Binding<ERotation>.Create().FromSource(ViewModel, "LabelObject.Rotation")
                .ToDestination(_rotationSegmentControl, "SelectedValueItem").Bind());

            // These one-way bindings push the current label object and label into the border
            // controller captured in PrepareForSegue. Changes made in that controller do not flow
            // back through them.
            Bindings.Add(Binding<ISupportsBorder>.Create().FromSource(ViewModel, "LabelObject")
               .ToDestination(_borderEditingController, "BorderContext")
               .OneWay()
               .Bind());

            Bindings.Add(Binding<ILabel<ILayoutManager>>.Create().FromSource(ViewModel, "CurrentLabel")
               .ToDestination(_borderEditingController, "Label")
               .OneWay()
               .Bind());

            // The clipart source gets AllClipArt once, with no binding. Later size changes arrive
            // through ExpandedSectionsChanged instead.
            IEnumerable<BaseFavoriteWrapper> clipArt = ViewModel.ClipartVM.AllClipArt;
            var dataSource = new ClipArtCollectionViewDataSource { Clipart = clipArt };
            dataSource.ExpandedSectionsChanged += Ds_ExpandedSectionsChanged;
            _clipartCollectionView.DataSource = dataSource;

            // The favorites and recents sources start with the current collections. The bindings
            // below then replace Images whenever FavVM.AllClipArt or RecentVM.AllClipArt changes,
            // and each source's DataChanged leads to a height update.
            var favoriteArt = ViewModel.FavVM.AllClipArt;
            var favDataSource = new ImagesCollectionViewDataSource { Images = favoriteArt };
            _favoritesCollectionView.DataSource = favDataSource;
            favDataSource.DataChanged += FavSource_DataChanged;
            Bindings.Add(Binding<IEnumerable<BaseFavoriteWrapper>>.Create().FromSource(ViewModel, "FavVM.AllClipArt")
                .ToDestination(favDataSource, "Images")
                .Bind());

            var recentArt = ViewModel.RecentVM.AllClipArt;
            var recentsDataSource = new ImagesCollectionViewDataSource { Images = recentArt };
            _recentsCollectionView.DataSource = recentsDataSource;
            recentsDataSource.DataChanged += recentsSource_DataChanged;
            Bindings.Add(Binding<IEnumerable<BaseFavoriteWrapper>>.Create().FromSource(ViewModel, "RecentVM.AllClipArt")
                .ToDestination(recentsDataSource, "Images")
                .Bind());
        }

        /// <summary>
        /// Captures the embedded border editor and seeds it with the label object and label, before
        /// the bindings keep it current. Other segue identifiers are ignored.
        /// </summary>
        public override void PrepareForSegue(NSStoryboardSegue segue, NSObject sender)
        {
            if (segue.Identifier == "borderEditingSegue")
            {
                _borderEditingController = segue.DestinationController as BorderEditingViewController;
                _borderEditingController.BorderContext = ViewModel.LabelObject;
                _borderEditingController.Label = ViewModel.CurrentLabel;
            }
        }

        /// <summary>
        /// Before the view appears, each grid is widened by 0.025 points. For example, a
        /// 300-point-wide grid becomes 300.025 points wide.
        /// </summary>
        public override void ViewWillAppear()
        {
            base.ViewWillAppear();

            foreach (NSCollectionView collView in new[] { _recentsCollectionView, _favoritesCollectionView, _clipartCollectionView })
            {
                collView.Frame = new CGRect(collView.Frame.X, collView.Frame.Y, collView.Frame.Width + 0.025f, collView.Frame.Height);
            }
        }

        /// <summary>
        /// Recomputes the grid heights after appearance, once the layouts have content sizes for
        /// the visible frame.
        /// </summary>
        public override void ViewDidAppear()
        {
            UpdateConstraints();
        }

        /// <summary>
        /// Runs for each frame change of _stackView. The work is queued on the main queue, not done
        /// inline.
        /// </summary>
        private void OnStackViewFrameChanged(NSNotification notification)
        {
            DispatchQueue.MainQueue.DispatchAsync(new Action(delegate
            {
                // Skips the update when the controller has no parent view controller.
                if (ParentViewController == null)
                {
                    return;
                }

                // Height is 5 + title height + 8 + stack height. For example, a title 20 points
                // tall and a stack 400 points tall give 5 + 20 + 8 + 400 = 433.
                ViewHeight = 5 + (float)_imageTitle.Bounds.Height + 8 + (float)_stackView.Bounds.Height;
            }));
        }

        /// <summary>
        /// Sets each grid's height constraint to the content height its layout reports. With
        /// 80-point cells and zero line spacing, three rows reach 240 points, plus any header or
        /// inset.
        /// </summary>
        private void UpdateConstraints()
        {
            _clipartHeightConstraint.Constant = _clipartCollectionView.CollectionViewLayout.CollectionViewContentSize.Height;
            _recentsHeightConstraint.Constant = _recentsCollectionView.CollectionViewLayout.CollectionViewContentSize.Height;
            _favoritesHeightConstraint.Constant = _favoritesCollectionView.CollectionViewLayout.CollectionViewContentSize.Height;
        }

        /// <summary>
        /// Shared handler for all four expanders. Every toggle recomputes all three grid heights.
        /// </summary>
        private void ExpanderValueChanged(object sender, EventArgs e)
        {
            UpdateConstraints();
        }

        /// <summary>
        /// The three selection handlers follow one pattern. Each reads the first selected item,
        /// stores its Wrapper on its own sub-view-model, clears the other two grids, and then asks
        /// the view model to add the image.
        /// </summary>
        private void clipartSelectionChanged(object sender, EventArgs e)
        {
            // An empty selection, such as after a DeselectAll, returns without doing anything.
            if (_clipartCollectionView.SelectionIndexPaths.Count == 0)
            {
                return;
            }

            // Only the first selected index path is used, even if several are selected.
            NSIndexPath indexPath = _clipartCollectionView.SelectionIndexPaths.First() as NSIndexPath;
            var item = _clipartCollectionView.GetItem(indexPath) as ClipartCollectionViewItem;

            // The clipart selection is stored on ClipartVM, favorites on FavVM and recents on
            // RecentVM.
            ViewModel.ClipartVM.SelectedImage = item.Wrapper;
            // Clearing the other grids keeps a highlight in only one of the three at a time.
            _recentsCollectionView.DeselectAll(this);
            _favoritesCollectionView.DeselectAll(this);

            // The stored wrapper is what gets sent, not the item read from the grid.
            ClipArtAddRequest(ViewModel.ClipartVM.SelectedImage);
        }
        /// <summary>
        /// Same steps as the clipart handler, but the favorites grid is the source and FavVM takes
        /// the selection.
        /// </summary>
        private void favoriteSelectionChanged(object sender, EventArgs e)
        {
            if (_favoritesCollectionView.SelectionIndexPaths.Count == 0)
            {
                return;
            }

            NSIndexPath indexPath = _favoritesCollectionView.SelectionIndexPaths.First() as NSIndexPath;
            var item = _favoritesCollectionView.GetItem(indexPath) as ClipartCollectionViewItem;

            ViewModel.FavVM.SelectedImage = item.Wrapper;
            _recentsCollectionView.DeselectAll(this);
            _clipartCollectionView.DeselectAll(this);

            ClipArtAddRequest(ViewModel.FavVM.SelectedImage);
        }
        /// <summary>
        /// Same steps as the clipart handler, but the recents grid is the source and RecentVM takes
        /// the selection.
        /// </summary>
        private void recentSelectionChanged(object sender, EventArgs e)
        {
            if (_recentsCollectionView.SelectionIndexPaths.Count == 0)
            {
                return;
            }

            NSIndexPath indexPath = _recentsCollectionView.SelectionIndexPaths.First() as NSIndexPath;
            var item = _recentsCollectionView.GetItem(indexPath) as ClipartCollectionViewItem;

            ViewModel.RecentVM.SelectedImage = item.Wrapper;
            _clipartCollectionView.DeselectAll(this);
            _favoritesCollectionView.DeselectAll(this);

            ClipArtAddRequest(ViewModel.RecentVM.SelectedImage);
        }
        /// <summary>
        /// The single path by which any of the three grids hands a picked image to the view model.
        /// </summary>
        private void ClipArtAddRequest(BaseFavoriteWrapper wrapper)
        {
            // Calls the view model's clipart add handler directly, with a null sender.
            ViewModel.ClipartVM_ClipArtAddRequested(null, wrapper);
        }
        /// <summary>
        /// The three data-change handlers below all recompute grid heights, because added or
        /// removed images, or expanded clipart sections, change the content height.
        /// </summary>
        private void FavSource_DataChanged(object sender, EventArgs e)
        {
            UpdateConstraints();
        }
        private void recentsSource_DataChanged(object sender, EventArgs e)
        {
            UpdateConstraints();
        }
        private void Ds_ExpandedSectionsChanged(object sender, EventArgs e)
        {
            UpdateConstraints();
        }

        /// <summary>
        /// Outlets connected from the nib. They are null until the view loads, so the setup methods
        /// above depend on the view being loaded first.
        /// </summary>
        [Outlet]
        private DYMOButton _browseButton { get; set; }

        [Outlet]
        private NSCollectionView _clipartCollectionView { get; set; }

        [Outlet]
        private ExpanderControl _clipArtExpander { get; set; }

        [Outlet]
        private NSLayoutConstraint _clipartHeightConstraint { get; set; }

        [Outlet]
        private NSCollectionView _favoritesCollectionView { get; set; }

        [Outlet]
        private ExpanderControl _favoritesExpander { get; set; }

        [Outlet]
        private NSLayoutConstraint _favoritesHeightConstraint { get; set; }

        [Outlet]
        private NSButton _fillRadioButton { get; set; }

        [Outlet]
        private HorizontalImageAlignmentSegmentControl _horizontalImageAlignmentSegmentControl { get; set; }

        [Outlet]
        private TitleTextField _imageTitle { get; set; }

        [Outlet]
        private NSStackView _layoutControlContainerView { get; set; }

        [Outlet]
        private ExpanderControl _layoutExpander { get; set; }

        [Outlet]
        private ExpanderControl _recentExpander { get; set; }

        [Outlet]
        private NSCollectionView _recentsCollectionView { get; set; }

        [Outlet]
        private NSLayoutConstraint _recentsHeightConstraint { get; set; }

        [Outlet]
        private RotationSegmentedControl _rotationSegmentControl { get; set; }

        [Outlet]
        private NSTextField _showMarginLabel { get; set; }

        [Outlet]
        private ToggleSwitch _showMarginToggleSwitch { get; set; }

        [Outlet]
        private NSTextField _showOutlineLabel { get; set; }

        [Outlet]
        private ToggleSwitch _showOutlineToggleSwitch { get; set; }

        [Outlet]
        private NSStackView _stackView { get; set; }

        [Outlet]
        private NSButton _stretchRadioButton { get; set; }

        [Outlet]
        private VerticalAlignmentSegmentControl _verticalAlignmentSegmentControl { get; set; }

        /// <summary>
        /// Disposes each outlet that is still set, then nulls it, so a repeated call skips the ones
        /// already released.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_browseButton != null)
            {
                _browseButton.Dispose();
                _browseButton = null;
            }

            if (_clipartCollectionView != null)
            {
                _clipartCollectionView.Dispose();
                _clipartCollectionView = null;
            }

            if (_clipArtExpander != null)
            {
                _clipArtExpander.Dispose();
                _clipArtExpander = null;
            }

            if (_clipartHeightConstraint != null)
            {
                _clipartHeightConstraint.Dispose();
                _clipartHeightConstraint = null;
            }

            if (_favoritesCollectionView != null)
            {
                _favoritesCollectionView.Dispose();
                _favoritesCollectionView = null;
            }

            if (_favoritesExpander != null)
            {
                _favoritesExpander.Dispose();
                _favoritesExpander = null;
            }

            if (_favoritesHeightConstraint != null)
            {
                _favoritesHeightConstraint.Dispose();
                _favoritesHeightConstraint = null;
            }

            if (_fillRadioButton != null)
            {
                _fillRadioButton.Dispose();
                _fillRadioButton = null;
            }

            if (_horizontalImageAlignmentSegmentControl != null)
            {
                _horizontalImageAlignmentSegmentControl.Dispose();
                _horizontalImageAlignmentSegmentControl = null;
            }

            if (_imageTitle != null)
            {
                _imageTitle.Dispose();
                _imageTitle = null;
            }

            if (_layoutControlContainerView != null)
            {
                _layoutControlContainerView.Dispose();
                _layoutControlContainerView = null;
            }

            if (_layoutExpander != null)
            {
                _layoutExpander.Dispose();
                _layoutExpander = null;
            }

            if (_recentExpander != null)
            {
                _recentExpander.Dispose();
                _recentExpander = null;
            }

            if (_recentsCollectionView != null)
            {
                _recentsCollectionView.Dispose();
                _recentsCollectionView = null;
            }

            if (_recentsHeightConstraint != null)
            {
                _recentsHeightConstraint.Dispose();
                _recentsHeightConstraint = null;
            }

            if (_rotationSegmentControl != null)
            {
                _rotationSegmentControl.Dispose();
                _rotationSegmentControl = null;
            }

            if (_showMarginLabel != null)
            {
                _showMarginLabel.Dispose();
                _showMarginLabel = null;
            }

            if (_showMarginToggleSwitch != null)
            {
                _showMarginToggleSwitch.Dispose();
                _showMarginToggleSwitch = null;
            }

            if (_showOutlineLabel != null)
            {
                _showOutlineLabel.Dispose();
                _showOutlineLabel = null;
            }

            if (_showOutlineToggleSwitch != null)
            {
                _showOutlineToggleSwitch.Dispose();
                _showOutlineToggleSwitch = null;
            }

            if (_stretchRadioButton != null)
            {
                _stretchRadioButton.Dispose();
                _stretchRadioButton = null;
            }

            if (_verticalAlignmentSegmentControl != null)
            {
                _verticalAlignmentSegmentControl.Dispose();
                _verticalAlignmentSegmentControl = null;
            }

            if (_stackView != null)
            {
                _stackView.Dispose();
                _stackView = null;
            }
        }
    }
}
