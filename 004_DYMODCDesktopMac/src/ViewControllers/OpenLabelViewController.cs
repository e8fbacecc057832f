/*
 * Runs the open-label dialog, where the user picks a recent or favorite label from a collection
 * view or browses for a file. The list buttons set the view model's SelectedCategory. A binding
 * copies that value into this controller's SelectedCategory, and its setter rebuilds the button
 * states, the empty-list text and the collection data source. Collection selection is copied into
 * ViewModel.SelectedLabel, and the Open button or a double-click runs OpenCommand. Browse waits
 * for the view model's file browse and then returns to the list category recorded in _lastIndex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AppKit;
using Foundation;
using ObjCRuntime;
using DYMO.Application.AllPlatforms.Controls;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.Mac.DataSources;
using DYMO.DCDesktop.Mac.Delegates;
using DYMO.DCDesktop.Mac.DYMOEvents;
using DYMO.DCDesktop.Mac.Layouts;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Mac.Views;
using DYMO.DCDesktop.ViewModels;

namespace DYMO.DCDesktop.Mac.ViewControllers;

public partial class OpenLabelViewController : BaseVMNoNewViewController<OpenFileViewModel>
{
    /// <summary>
    /// Index into ViewModel.Categories of the last list category shown: 0 after Recent, 1 after
    /// Favorites. Browse uses it to switch back once browsing ends.
    /// </summary>
    private int _lastIndex;

    #region Properties

    private MasterItem _selectedCategory;
    public MasterItem SelectedCategory
    {
        get => _selectedCategory;
        set
        {
            // Every assignment reruns the category handling, even when the same item is set again;
            // the handling is started without being awaited.
            _selectedCategory = value;
            this.HandleCategoryChanged();
        }
    }

    #endregion
    #region Constructors

    public OpenLabelViewController(NativeHandle handle) : base(handle)
    {
        this.Initialize();
    }

    [Export("initWithCoder:")]
    public OpenLabelViewController(NSCoder coder) : base(coder)
    {
        this.Initialize();
    }

    public OpenLabelViewController() : base("OpenLabelView", NSBundle.MainBundle)
    {
        this.Initialize();
    }

    /// <summary>
    /// Called by all three constructors, so the event subscriptions exist however the controller is
    /// created.
    /// </summary>
    void Initialize()
    {
        _lastIndex = 0;
        this.EventService.GetEvent<MainWindowDialogRequested>().Subscribe(this.OnDialogRequested);

        this.EventService.GetEvent<FavoriteChangedEvent>().Subscribe((args) =>
        {
            // A favorite toggle redraws the current items; the data source itself is not replaced.
            _labelCollectionView.ReloadData();
        });
        this.EventService.GetEvent<PreviewFavoriteLabelEvent>().Subscribe(this.OnPreviewLabel);

        this.EventService.GetEvent<FavoriteLabelDoubleClickedEvent>().Subscribe(this.OnLabelDoubleClicked);
    }

    #endregion

    protected TaskCompletionSource<bool> TaskCompletionSource { get; set; }
    /// <summary>
    /// Keeps the dialog's completion source so that DoneButtonClicked can cancel it later.
    /// </summary>
    private void OnDialogRequested(TaskCompletionSource<bool> obj)
    {
        this.TaskCompletionSource = obj;
    }

    #region BaseViewController overrides

    protected override void SetControlProperties()
    {
        this.SetStrings();
        this.SetStyles();

        this._printerSelectionButton.DisableLabelsDetectedview = true;
    }

    /// <summary>
    /// Bindings are set up first so that SelectedCategory already holds the view model's value when
    /// the category is handled. The layout, delegate and nib registration run only after that await
    /// finishes, so a Browse category delays them until browsing ends.
    /// </summary>
    protected override async void InitializeBindings()
    {
        this.InitBindings();
        await this.HandleCategoryChangedAsync();
        CollectionViewLeftFlowLayout layout = this._labelCollectionView.CollectionViewLayout as CollectionViewLeftFlowLayout;
        layout.SectionInset = new NSEdgeInsets(0, 0, 0, 0);
        // Each label tile is 220 by 150 points, with at least 20 points between tiles in a row.
        layout.ItemSize = new CoreGraphics.CGSize(220, 150);
        layout.MinimumInteritemSpacing = 20f;

        // This delegate's SelectionChanged event keeps ViewModel.SelectedLabel in step with the
        // collection view's selection.
        this._labelCollectionView.Delegate = new CollectionViewChangedDelegate();
        (this._labelCollectionView.Delegate as CollectionViewChangedDelegate).SelectionChanged += this.CollDelegate_SelectionChanged;
        this._labelCollectionView.RegisterNib(new NSNib("FavoriteLabelCollectionViewItem", NSBundle.MainBundle), "labelItem");
    }

    #endregion

    #region Private Methods

    private void SetStrings()
    {
        this._openButton.Text = DYMO.DCDesktop.Resources.Localization.OpenLabelLoc.Open;
        this._cancelButton.Text = DYMO.DCDesktop.Resources.Localization.OpenLabelLoc.Cancel;

        this._recentsButton.Title = DYMO.DCDesktop.Resources.Localization.OpenLabelLoc.Recent;
        this._favoritesButton.Title = DYMO.DCDesktop.Resources.Localization.OpenLabelLoc.Favorites;
        this._browseButton.Title = DYMO.DCDesktop.Resources.Localization.OpenLabelLoc.Browse;

        this._anyLabelTypeTextField.StringValue = DYMO.DCDesktop.Resources.Localization.OpenLabelLoc.AnyLabelType;
        this._labelTypeTextField.StringValue = DYMO.DCDesktop.Resources.Localization.CreateNewLabelLoc.LabelType;
        this._printerTextField.StringValue = DYMO.DCDesktop.Resources.Localization.CreateNewLabelLoc.Printer;
        // Default empty-list text; the category handling switches it to NoFavorites for the
        // Favorites list.
        this._emptyListTextField.StringValue = DYMO.DCDesktop.Resources.Localization.OpenLabelLoc.NoRecent;

        this._printerStatusButton.Title = DYMO.DCDesktop.Resources.Localization.CreateNewLabelLoc.PrinterStatus;
    }

    private void SetStyles()
    {
        this._headerBox.FillColor = UIColors.UIDetailColor;
        this._cancelButton.Style = CustomControls.DYMOButton.EDYMOButtonStyle.Secondary;

        this._anyLabelTypeBox.FillColor = UIColors.Transparent;
        this._anyLabelTypeBox.BorderColor = UIColors.BorderBrush;
        this._anyLabelTypeBox.CornerRadius = 3f;

        this._anyLabelTypeTextField.SetStyle(NSTextFieldExtension.EStyles.HeadLine);
        this._anyLabelTypeTextField.TextColor = UIColors.TextColor;
        this._labelTypeTextField.SetStyle(NSTextFieldExtension.EStyles.HeadLine);
        this._labelTypeTextField.TextColor = UIColors.TextColor;

        this._printerSelectionBox.FillColor = UIColors.UIMain;
        this._printerSelectionBox.BorderColor = UIColors.BorderBrush;
        this._printerSelectionBox.CornerRadius = 3f;

        this._printerTextField.SetStyle(NSTextFieldExtension.EStyles.HeadLine);
        this._printerTextField.TextColor = UIColors.TextColor;
        this._printerStatusButton.ContentTintColor = UIColors.TextColor;

        this._footerBox.BorderColor = UIColors.BorderBrush;

        this._emptyListTextField.SetStyle(NSTextFieldExtension.EStyles.BodyDisable);
    }

    private void InitBindings()
    {
        // One-way binding: the view model's PrintRegionVM is pushed into the printer selection
        // button's ViewModel.
        this.Bindings.Add(BindingExtensions.ToDestination(Binding<PrinterRegionViewModel>.Create()
                                                                  .FromSource(this.ViewModel, nameof(this.ViewModel.PrintRegionVM)),
                                                          this._printerSelectionButton, nameof(DYMO.DCDesktop.Mac.Views.PrinterSelectionButton.ViewModel))
                                                  .OneWay()
                                                  .Bind());
        
        this.Bindings.Add(CommandBinding.Create()
                                        .WhenButtonPressed(this._printerStatusButton)
                                        .Execute(this.ViewModel.PrinterStatusCommand)
                                        .Bind());

        this.Bindings.Add(CommandBinding.Create()
                                        .When(this._openButton)
                                        .Execute(this.ViewModel.OpenCommand)
                                        .Bind());

        // Carries view-model category changes, including those made by ListButtonClicked, into
        // this controller's SelectedCategory setter.
        this.Bindings.Add(Binding<MasterItem>.Create()
                                             .FromSource(this.ViewModel, nameof(this.ViewModel.SelectedCategory))
                                             .ToDestination(this, nameof(this.SelectedCategory))
                                             .Bind());

        // The printer menu asks this factory for an extra entry, and it returns a new
        // CantFindPrinterMenuItem on each call.
        _printerSelectionButton.ExtraMenuItem = () =>
        {
            return new CantFindPrinterMenuItem();
        };
    }

    /// <summary>
    /// async void wrapper so the property setter can start the asynchronous handling.
    /// </summary>
    private async void HandleCategoryChanged()
    {
        await this.HandleCategoryChangedAsync();
    }

    private async Task HandleCategoryChangedAsync()
    {
        // All three buttons are cleared first so that only the matching one is turned on; a null
        // category leaves all three off.
        _recentsButton.State = NSCellStateValue.Off;
        _favoritesButton.State = NSCellStateValue.Off;
        _browseButton.State = NSCellStateValue.Off;
        if (SelectedCategory != null)
        {
            // Categories are recognized by comparing their Name with the localized button titles.
            if (SelectedCategory.Name == DYMO.DCDesktop.Resources.Localization.OpenLabelLoc.Recent)
            {
                this._recentsButton.State = NSCellStateValue.On;
                this._emptyListTextField.StringValue = DYMO.DCDesktop.Resources.Localization.OpenLabelLoc.NoRecent;
                _lastIndex = 0; 
                this.UpdateDataSource();

            }
            else if (SelectedCategory.Name == DYMO.DCDesktop.Resources.Localization.OpenLabelLoc.Favorites)
            {
                this._favoritesButton.State = NSCellStateValue.On;
                this._emptyListTextField.StringValue = DYMO.DCDesktop.Resources.Localization.OpenLabelLoc.NoFavorites;
                _lastIndex = 1;
                this.UpdateDataSource();
            }
            else if (SelectedCategory.Name == DYMO.DCDesktop.Resources.Localization.OpenLabelLoc.Browse)
            {
                this._browseButton.State = NSCellStateValue.On;
                ViewModel.SelectedLabel = null;
                // SelectedLabel is cleared before browsing, so no list selection remains attached
                // during the browse.
                await ViewModel.BrowseForLabel();
                // Switches back to the previous list. Example: Favorites was shown, so _lastIndex
                // is 1; after browsing, Categories[1] is set, and through the binding this method
                // runs again on the Favorites branch.
                ViewModel.SelectedCategory = ViewModel.Categories[_lastIndex];
            }
        }
    }

    /// <summary>
    /// Builds a new data source from the selected category's items on every list switch. The scroll
    /// view is hidden when there are no items.
    /// </summary>
    private void UpdateDataSource()
    {
        FavoriteLabelWrapperCollectionViewDataSource source = new FavoriteLabelWrapperCollectionViewDataSource();
        source.Items = ViewModel.SelectedCategory.Items as IEnumerable<FavoriteLabelWrapper>;
        source.NumberOfItemsChanged += Source_NumberOfItemsChanged;
        this._labelCollectionView.DataSource = source;
        this._labelScrollView.Hidden = source.Items.Count() == 0;

        // Re-reads the selection for the new data, which clears or replaces SelectedLabel.
        this.CollDelegate_SelectionChanged(this, null);
    }

    private void CollDelegate_SelectionChanged(object sender, EventArgs args)
    {
        // An empty selection sets SelectedLabel to null. Otherwise the first index path the set
        // returns is used, because NSSet has no defined order.
        NSSet selectedItems = _labelCollectionView.SelectionIndexPaths;
        if (selectedItems.Count == 0)
        {
            ViewModel.SelectedLabel = null;
            return;
        }

        NSIndexPath indFirst = selectedItems.First() as NSIndexPath;
        FavoriteLabelCollectionViewItem item = _labelCollectionView.GetItem(indFirst.Item) as FavoriteLabelCollectionViewItem;
        ViewModel.SelectedLabel = item.FavoriteLabelWrapper;
    }

    private void OnPreviewLabel(FavoriteLabelWrapper wrapper)
    {
        this.ViewModel.PreviewLabelCommand.Execute(wrapper);
    }

    /// <summary>
    /// Keeps the scroll view's visibility in step when the data source reports a new item count,
    /// for example hidden when the count reaches 0.
    /// </summary>
    private void Source_NumberOfItemsChanged(object sender, nint count)
    {
        this._labelScrollView.Hidden = count == 0;
    }

    private void OnLabelDoubleClicked(FavoriteLabelWrapper wrapper)
    {
        // The clicked wrapper is not passed; OpenCommand runs with a null parameter.
        this.ViewModel.OpenCommand.Execute(null);
    }
    #endregion
    
    #region Actions
    /// <summary>
    /// Cancels the completion source received from the dialog request, which ends the awaiting
    /// dialog.
    /// </summary>
    [Action("DoneButtonClicked:")]
    partial void DoneButtonClicked(NSButton sender)
    {
        TaskCompletionSource.SetCanceled();
    }

    /// <summary>
    /// The button-to-index mapping, 0 for Recent, 1 for Favorites and 2 for Browse, must match the
    /// order of ViewModel.Categories and the _lastIndex values. Any other sender throws
    /// ArgumentException.
    /// </summary>
    [Action("ListButtonClicked:")]
    partial void ListButtonClicked(NSObject sender)
    {
        // Setting the view model's property will fire the property changed
        // events so the state will update itself.
        if (sender == _recentsButton)
        {
            this.ViewModel.SelectedCategory = this.ViewModel.Categories[0];
        }
        else if (sender == _favoritesButton)
        {
            this.ViewModel.SelectedCategory = this.ViewModel.Categories[1];
        }
        else if (sender == _browseButton)
        {
            this.ViewModel.SelectedCategory = this.ViewModel.Categories[2];
        }
        else
        {
            throw new ArgumentException("Unknown button");
        }
    }
    #endregion
}

/// <summary>
/// Event carrying a FavoriteLabelWrapper. This controller handles it by running PreviewLabelCommand
/// with that wrapper.
/// </summary>
public class PreviewFavoriteLabelEvent : DYMO.CrossPlatform.Services.ServiceImplementations.EventService.DYMOEvent<FavoriteLabelWrapper>
{

}
