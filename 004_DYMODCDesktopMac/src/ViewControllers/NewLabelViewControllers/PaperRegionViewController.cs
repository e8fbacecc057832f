/*
 * Runs a paper-selection panel: a popup button that hosts a menu item, a searchable collection
 * view of label papers, a no-results message and a details view, all driven by a
 * PaperRegionViewModel through bindings. When the view model's Papers change, they pass through a
 * converter into the Wrappers setter, which rebuilds the collection view's data source and shows
 * or hides the no-results stack. Selecting an item runs the view model's PaperItemPressedCommand,
 * and confirming or cancelling the details view clears the selection. Scrolling makes the visible
 * items recheck the mouse position. Handlers and the scroll observer are attached in ViewDidLoad
 * and detached in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.DCDesktop.Mac.Converters;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.CustomControls.MenuItems;
using DYMO.DCDesktop.Mac.DataSources;
using DYMO.DCDesktop.Mac.Delegates;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using DYMO.DCDesktop.ViewModels.PrinterInfo;
using DYMO.LabelAPI.Interfaces;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.ViewControllers.NewLabelViewControllers
{
    /// <summary>
    /// Exposes the class to the Objective-C runtime under this name, so the XIB can create it and
    /// connect its outlets.
    /// </summary>
    [Register("PaperRegionViewController")]
    public class PaperRegionViewController : BaseVMNoNewViewController<PaperRegionViewModel>
    {
        /// <summary>
        /// Token returned by AddObserver, kept so Dispose can unregister the scroll observer.
        /// </summary>
        private NSObject _boundsChangedObserver;
        /// <summary>
        /// Last collection pushed through the Wrappers binding.
        /// </summary>
        private IEnumerable<MultipleLabelInfoWrapper> _wrappers;
        private IThreadHelper _threadHelper;

        /// <summary>
        /// Destination of the Papers binding; every set rebuilds the data source, even when the
        /// same collection is assigned again, and the value must be enumerable and ViewModel must
        /// be set because UpdateDataSource reads both.
        /// </summary>
        public IEnumerable<MultipleLabelInfoWrapper> Wrappers
        {
            get => _wrappers;
            set
            {
                _wrappers = value;
                UpdateDataSource(value);
            }
        }

        #region Constructors

        // Called when created from unmanaged code
        public PaperRegionViewController(NativeHandle handle)
            : base(handle)
        {
        }

        // Called when created directly from a XIB file
        [Export("initWithCoder:")]
        public PaperRegionViewController(NSCoder coder)
            : base(coder)
        {
        }

        // Call to load from the XIB/NIB file
        public PaperRegionViewController()
            : base("PaperRegion", NSBundle.MainBundle)
        {
        }

        #endregion

        /// <summary>
        /// Resolved from the service locator on first access and cached in _threadHelper after
        /// that.
        /// </summary>
        private IThreadHelper ThreadHelper => _threadHelper ?? (_threadHelper = ServiceLocator.Instance.CreateTypeFromInterface<IThreadHelper>());

        #region View lifecycle

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // Matching unsubscriptions are in Dispose; both details events share one handler
            // because each only clears the selection.
            _paperSelectionButton.ButtonOpened += OnPopupButtonStateChanged;
            _detailsView.DetailsCancelled += OnDetailsConfirmedCancelled;
            _detailsView.DetailsConfirmed += OnDetailsConfirmedCancelled;

            // We need to update this manually as somehow the view is missing the dark background
            _menuItem.View.WantsLayer = true;
            _menuItem.View.Layer.BackgroundColor = UIColors.UIMain.CGColor;

            // Attaches the outlet menu item to the popup button.
            _paperSelectionButton.AddMenuItem(_menuItem);
            var scrollView = _labelCollectionView.EnclosingScrollView;
            // A clip view only posts bounds-change notifications when this flag is on, so without
            // it the observer below would never fire on scroll.
            scrollView.ContentView.PostsBoundsChangedNotifications = true;
            // The observer listens only to this content view, so bounds changes of other views do
            // not trigger OnLabelCollectionScroll.
            _boundsChangedObserver = NSNotificationCenter.DefaultCenter.AddObserver(NSView.BoundsChangedNotification, OnLabelCollectionScroll, scrollView.ContentView);

            // SetStyles also installs the collection view delegate and registers the item nib and
            // header classes, which the data source relies on when items are created.
            SetStyles();
            SetStrings();
        }

        /// <summary>
        /// Once the view has appeared, a new view model has its old bindings cleared and rebuilt
        /// against it; before that, nothing is done here.
        /// </summary>
        protected override void OnViewModelSet()
        {
            if (IsAlreadyAppeared)
            {
                this.ClearBindings();
                InitializeBindings();
            }
        }

        protected override void InitializeBindings()
        {
            // RollStatusRootVM goes one-way to both the popup button and the details view, so both
            // show the same roll status.
            Bindings.Add(Binding<RollStatusRootViewModel>
                .Create()
                .FromSource(ViewModel, nameof(ViewModel.RollStatusRootVM))
                .ToDestination(_paperSelectionButton, nameof(_paperSelectionButton.RollStatusRootVM))
                .OneWay()
                .Bind());

            Bindings.Add(Binding<RollStatusRootViewModel>
                .Create()
                .FromSource(ViewModel, nameof(ViewModel.RollStatusRootVM))
                .ToDestination(_detailsView, nameof(_detailsView.RollStatusRootVM))
                .OneWay()
                .Bind());

            // Dotted paths bind to properties of the current wrapper; OnMainThread applies the
            // update on the main thread, where AppKit views must be changed.
            Bindings.Add(Binding<ILabel<ILayoutManager>>
                .Create()
                .FromSource(ViewModel, $"{nameof(ViewModel.CurrentLabelInfoWrapper)}.{nameof(ViewModel.CurrentLabelInfoWrapper.Label)}")
                .ToDestination(_paperSelectionButton, nameof(_paperSelectionButton.Label))
                .OneWay()
                .OnMainThread()
                .Bind());

            Bindings.Add(Binding<string>
                .Create()
                .FromSource(ViewModel, $"{nameof(ViewModel.CurrentLabelInfoWrapper)}.{nameof(ViewModel.CurrentLabelInfoWrapper.DisplayLongName)}")
                .ToDestination(_paperSelectionButton, nameof(_paperSelectionButton.DisplayLongName))
                .OneWay()
                .OnMainThread()
                .Bind());

            Bindings.Add(Binding<string>
                .Create()
                .FromSource(ViewModel, $"{nameof(ViewModel.CurrentLabelInfoWrapper)}.{nameof(ViewModel.CurrentLabelInfoWrapper.DisplayNameWrapper)}.{nameof(ViewModel.CurrentLabelInfoWrapper.DisplayNameWrapper.Details)}")
                .ToDestination(_paperSelectionButton, nameof(_paperSelectionButton.Details))
                .OneWay()
                .OnMainThread()
                .Bind());

            Bindings.Add(Binding<bool>
                .Create()
                .FromSource(ViewModel, nameof(ViewModel.DetailsMode))
                .ToDestination(_paperSelectionButton, nameof(_paperSelectionButton.DetailsMode))
                .OneWay()
                .OnMainThread()
                .Bind());

            Bindings.Add(Binding<bool>
                .Create()
                .FromSource(ViewModel, nameof(ViewModel.DetailsMode))
                .ToDestination(_detailsView, nameof(_detailsView.DetailsMode))
                .OneWay()
                .OnMainThread()
                .Bind());

            // Papers pass through the sort converter and land on this controller's Wrappers
            // property, whose setter rebuilds the collection view data source.
            Bindings.Add(Binding<EnumerableCollection<MultipleLabelInfoWrapper>>
                .Create()
                .FromSource(ViewModel, nameof(ViewModel.Papers))
                .ToDestination(this, nameof(Wrappers))
                .WithConverter(new MultiLabelInfoWrapperSortConverter())
                .OneWay()
                .OnMainThread()
                .Bind());

            // Of all these bindings, only this one is marked IgnoreComparison.
            Bindings.Add(Binding<ILabelInfo<IPaperInfo>>
                .Create()
                .FromSource(ViewModel, nameof(ViewModel.CurrentLabelInfo))
                .ToDestination(_paperSelectionButton, nameof(_paperSelectionButton.CurrentLabelInfo))
                .OneWay()
                .IgnoreComparison()
                .Bind());

            Bindings.Add(Binding<string>
                .Create()
                .FromSource(ViewModel, nameof(ViewModel.SearchCriteria))
                .ToDestination(_searchCriteriaTextField, nameof(_searchCriteriaTextField.StringValue))
                .Bind());

            // The wrapper chosen for details is pushed one-way into the details view.
            Bindings.Add(Binding<MultipleLabelInfoWrapper>
                .Create()
                .FromSource(ViewModel, $"{nameof(ViewModel.DetailsLabelInfoWrapper)}")
                .ToDestination(_detailsView, nameof(_detailsView.SelectedWrapper))
                .OneWay()
                .Bind());

            // ViewDetails drives two views in opposite ways: when it is true, the items view is
            // hidden and the inverse converter shows the details view; when it is false, the
            // reverse holds, so only one of them is visible.
            Bindings.Add(Binding<bool>
                .Create()
                .FromSource(ViewModel, nameof(ViewModel.ViewDetails))
                .ToDestination(_itemsView, nameof(_itemsView.Hidden))
                .Bind());

            Bindings.Add(Binding<bool>
                .Create()
                .FromSource(ViewModel, nameof(ViewModel.ViewDetails))
                .ToDestination(_detailsView, nameof(_detailsView.Hidden))
                .WithConverter(new InverseBoolConverter())
                .Bind());

            // Two-way, so opening or closing the popup from the UI writes back to IsMenuOpened,
            // and the view model can also open or close it.
            Bindings.Add(Binding<bool>
                .Create()
                .FromSource(ViewModel, nameof(ViewModel.IsMenuOpened))
                .ToDestination(_paperSelectionButton, nameof(_paperSelectionButton.IsOpen))
                .TwoWay()
                .Bind());

            // Commands are assigned directly rather than bound, so they are taken from the view
            // model current at binding time and reassigned when OnViewModelSet rebuilds.
            _paperSelectionButton.OpenClosePopupCommand = ViewModel.OpenClosePopupCommand;
            _detailsView.CancelCommand = ViewModel.CancelCommand;
            _detailsView.OKCommand = ViewModel.OkCommand;
        }

        private void SetStrings()
        {
            _noResultsTextField.StringValue = PaperSelectionLoc.SorryMessage;
            // The section title is shown upper-cased.
            _searchTextField.StringValue = PaperSelectionLoc.SearchTitle.ToUpper();
            _searchCriteriaTextField.PlaceholderString = PaperSelectionLoc.Search;
        }

        /// <summary>
        /// Gives the root view a layer so its background colour can be set, then styles the text
        /// fields and prepares the collection view.
        /// </summary>
        private void SetStyles()
        {
            View.WantsLayer = true;
            View.Layer.BackgroundColor = UIColors.UIMain.CGColor;

            _searchTextField.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine2, UIColors.UIMain, UIColors.TextColor);

            _searchCriteriaTextField.EnableUndoServiceNotification = false;
            _searchCriteriaTextField.BackgroundColor = UIColors.UIMain;
            _searchCriteriaTextField.TextColor = UIColors.TextColor;

            _noResultsTextField.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine,
                UIColors.Transparent,
                UIColors.TextColor);

            // The delegate raises SelectionChanged when the user picks an item, and that drives
            // the view model command.
            var flowLayoutDelegate = new LabelSelectionCollectionViewFlowLayoutDelegate();
            flowLayoutDelegate.SelectionChanged += labelCollectionView_SelectionChanged;
            _labelCollectionView.Delegate = flowLayoutDelegate;
            // Items are created from the MultipleLabelCollectionViewItem nib under the
            // "multipleLabelItem" identifier; the three section headers are all plain
            // NSTextFields, told apart by identifier.
            _labelCollectionView.RegisterNib(new NSNib("MultipleLabelCollectionViewItem", NSBundle.MainBundle), "multipleLabelItem");
            _labelCollectionView.RegisterClassForSupplementaryView(typeof(NSTextField), NSCollectionElementKind.SectionHeader, "recentLabels");
            _labelCollectionView.RegisterClassForSupplementaryView(typeof(NSTextField), NSCollectionElementKind.SectionHeader, "allLabels");
            _labelCollectionView.RegisterClassForSupplementaryView(typeof(NSTextField), NSCollectionElementKind.SectionHeader, "detectedLabels");

        }

        /// <summary>
        /// With an empty selection nothing happens; otherwise only the first selected index path is
        /// used and its item's wrapper is passed to PaperItemPressedCommand.
        /// </summary>
        private void labelCollectionView_SelectionChanged(object sender, EventArgs e)
        {
            if (_labelCollectionView.SelectionIndexPaths.Count == 0)
            {
                return;
            }
            var selectedIndexPath = _labelCollectionView.SelectionIndexPaths.First() as NSIndexPath;
            var item = _labelCollectionView.GetItem(selectedIndexPath) as MultipleLabelCollectionViewItem;
            // The command may be null and is then skipped; the item is cast without a null check.
            ViewModel.PaperItemPressedCommand?.Execute(item.Wrapper);
        }

        /// <summary>
        /// The old data source is disposed before a new one replaces it. The new one takes the
        /// RollStatusRootVM current at this moment, so it changes only when Wrappers is set again.
        /// For example, zero wrappers makes Any() false, so the no-results stack is shown.
        /// </summary>
        private void UpdateDataSource(IEnumerable<MultipleLabelInfoWrapper> wrappers)
        {
            _labelCollectionView.DataSource?.Dispose();
            var dataSource = new MultipleLabelCollectionViewDataSource();
            dataSource.RollStatusRootVM = ViewModel.RollStatusRootVM;
            dataSource.Items = wrappers;
            _labelCollectionView.DataSource = dataSource;
            _noResultsStackView.Hidden = wrappers.Any();
        }

        /// <summary>
        /// Acts only when the popup opens: it scrolls back to the top-left, clears any previous
        /// selection and sizes the collection view to its layout's content size, so the enclosing
        /// scroll view can reach every item.
        /// </summary>
        private void OnPopupButtonStateChanged(object sender, bool opened)
        {
            if (!opened)
            {
                return;
            }
            _labelCollectionView.ScrollPoint(CGPoint.Empty);
            _labelCollectionView.DeselectAll(this);
            _labelCollectionView.SetFrameSize(_labelCollectionView.CollectionViewLayout.CollectionViewContentSize);
        }

        /// <summary>
        /// Clears the selection when the details view is confirmed or cancelled; the sender is
        /// passed on when it is an NSObject, otherwise null.
        /// </summary>
        private void OnDetailsConfirmedCancelled(object sender, EventArgs e)
        {
            _labelCollectionView.DeselectAll(sender as NSObject);
        }

        /// <summary>
        /// Runs on every bounds change of the clip view and asks each visible label item to recheck
        /// the mouse position, since scrolling moves items under a still pointer.
        /// </summary>
        private void OnLabelCollectionScroll(NSNotification notification)
        {
            foreach (var wrapper in _labelCollectionView.VisibleItems.OfType<MultipleLabelCollectionViewItem>())
            {
                wrapper.CheckMousePosition();
            }
        }

        /// <summary>
        /// Reverses the ViewDidLoad subscriptions; the observer is checked for null because it
        /// exists only after ViewDidLoad has run.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _paperSelectionButton.ButtonOpened -= OnPopupButtonStateChanged;
                _detailsView.DetailsCancelled -= OnDetailsConfirmedCancelled;
                _detailsView.DetailsConfirmed -= OnDetailsConfirmedCancelled;
                if (_boundsChangedObserver != null)
                {
                    NSNotificationCenter.DefaultCenter.RemoveObserver(_boundsChangedObserver);
                    _boundsChangedObserver.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        [Outlet]
        private DetailsPaperView _detailsView { get; set; }

        [Outlet]
        private NSView _itemsView { get; set; }

        [Outlet]
        private NSCollectionView _labelCollectionView { get; set; }

        [Outlet]
        private NSMenuItem _menuItem { get; set; }

        [Outlet]
        private NSStackView _noResultsStackView { get; set; }

        [Outlet]
        private NSTextField _noResultsTextField { get; set; }

        [Outlet]
        private PaperSelectionButton _paperSelectionButton { get; set; }

        [Outlet]
        private DYMOTextField _searchCriteriaTextField { get; set; }

        [Outlet]
        private NSTextField _searchTextField { get; set; }

        /// <summary>
        /// Each outlet is checked for null, then disposed and cleared, so repeated calls skip
        /// outlets that are already released.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_itemsView != null)
            {
                _itemsView.Dispose();
                _itemsView = null;
            }

            if (_detailsView != null)
            {
                _detailsView.Dispose();
                _detailsView = null;
            }

            if (_labelCollectionView != null)
            {
                _labelCollectionView.Dispose();
                _labelCollectionView = null;
            }

            if (_menuItem != null)
            {
                _menuItem.Dispose();
                _menuItem = null;
            }

            if (_noResultsStackView != null)
            {
                _noResultsStackView.Dispose();
                _noResultsStackView = null;
            }

            if (_noResultsTextField != null)
            {
                _noResultsTextField.Dispose();
                _noResultsTextField = null;
            }

            if (_paperSelectionButton != null)
            {
                _paperSelectionButton.Dispose();
                _paperSelectionButton = null;
            }

            if (_searchCriteriaTextField != null)
            {
                _searchCriteriaTextField.Dispose();
                _searchCriteriaTextField = null;
            }

            if (_searchTextField != null)
            {
                _searchTextField.Dispose();
                _searchTextField = null;
            }
        }
    }
}
