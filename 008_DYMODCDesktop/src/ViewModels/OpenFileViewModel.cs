/*
 * Backs the dialog for choosing a label file to open. It offers three categories: recent files,
 * favorite files, and a browse entry that runs a file picker. Opening first loads the label and
 * checks that the current printer supports it. If the printer does not, the user may switch to a
 * compatible printer. A successful open copies SelectedLabel into LabelToOpen and completes
 * CompletionSource with true, and Cancel completes it with false. CompletionSource must therefore
 * be assigned before either command runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml;
using DYMO.Application.AllPlatforms.Controls;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Helpers;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.DCDesktop.DAL.Models;
using DYMO.DCDesktop.Events;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Models;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.ViewModels
{
    public class OpenFileViewModel : BaseViewModelWithServices, IDialogContent
    {
        private PrinterRegionViewModel _printRegionVM;

        private MasterItem _selectedCategory;
        private IEnumerableCollection<MasterItem> _categories;
        private FavoriteLabelWrapper _selectedLabel;
        private FavoriteLabelWrapper _labelToOpen;

        private DelegateCommand<FavoriteLabelWrapper> _markAsFavoriteCommand;
        private DelegateCommand _browseForLabelCommand;
        private DelegateCommand _openCommand;
        private DelegateCommand _cancelCommand;
        private DelegateCommand _printerStatusCommand;

        private DelegateCommand<FavoriteLabelWrapper> _previewLabelCommand;

        public OpenFileViewModel()
        {
            // The Categories getter builds the list on first access, and index 0 is the Recent
            // entry, so the dialog starts on recent files.
            SelectedCategory = Categories[0];
        }

        public PrinterRegionViewModel PrintRegionVM
        {
            get
            {
                // This is created lazily on first use, with a standalone region model. Its
                // CurrentPrinter drives the validity check and the printer status dialog, and a
                // successful compatibility prompt replaces it.
                return _printRegionVM ?? (_printRegionVM = new PrinterRegionViewModel(new PrinterRegionStandaloneModel()));
            }
        }

        public MasterItem SelectedCategory
        {
            get { return _selectedCategory; }
            set
            {
                _selectedCategory = value;
                OnPropertyChanged("SelectedCategory");
                // Message is computed from SelectedCategory, so it must be re-announced whenever
                // the category changes.
                OnPropertyChanged("Message");
            }
        }

        public IEnumerableCollection<MasterItem> Categories
        {
            get
            {
                if (_categories == null)
                {
                    // The order is fixed: Recent, Favorites, Browse. The constructor relies on
                    // Recent being first. Browse has no items and carries BrowseForLabelCommand
                    // instead.
                    _categories = new EnumerableCollection<MasterItem>()
                    {
                        new MasterItem(OpenLabelLoc.Recent, DesktopPreferenceService.RecentlySavedFiles)
                        {
                            IsEnabled = true,
                        },
                        new FavoriteLabelItem()
                        {
                           IsEnabled = true,
                        },
                        new MasterItem(OpenLabelLoc.Browse,null)
                        {
                            IsEnabled = true,
                            Command = BrowseForLabelCommand,
                        }
                    };
                }
                return _categories;
            }
        }

        public string Message
        {
            get
            {
                // The text depends only on the category name, not on how many items it holds.
                // Browse, any other category, and a null selection all give an empty string.
                if (SelectedCategory != null)
                {
                    if (SelectedCategory.Name.Equals(OpenLabelLoc.Recent))
                    {
                        return OpenLabelLoc.NoRecent;
                    }
                    else if (SelectedCategory.Name.Equals(OpenLabelLoc.Favorites))
                    {
                        return OpenLabelLoc.NoFavorites;
                    }
                    return string.Empty;
                }
                return string.Empty;
            }
        }

        public FavoriteLabelWrapper SelectedLabel
        {
            get { return _selectedLabel; }
            set
            {
                _selectedLabel = value;

                OnPropertyChanged("SelectedLabel");
                // OpenCommand's CanOpen reads SelectedLabel, so command states are re-queried to
                // enable or disable Open.
                DYMOCommandManager.Instance.InvalidateRequerySuggested();
            }
        }
        /// <summary>
        /// This is assigned only in OnOpen, right before CompletionSource gets true. A caller
        /// should read it only after a true result.
        /// </summary>
        public FavoriteLabelWrapper LabelToOpen
        {
            get { return _labelToOpen; }
            set
            {
                _labelToOpen = value;

                OnPropertyChanged("LabelToOpen");
            }
        }

        #region Public Commands

        /// <summary>
        /// Toggles the favorite state of the given label
        /// </summary>
        public ICommand MarkAsFavoriteCommand
        {
            get { return _markAsFavoriteCommand ?? (_markAsFavoriteCommand = new DelegateCommand<FavoriteLabelWrapper>(OnMarkAsFavorite)); }
        }

        private void OnMarkAsFavorite(FavoriteLabelWrapper obj)
        {
            // This flips the wrapper's own flag. A null argument would throw here.
            obj.IsFavorite = !obj.IsFavorite;
        }

        public ICommand BrowseForLabelCommand
        {
            get { return _browseForLabelCommand ?? (_browseForLabelCommand = new DelegateCommand(async () => await BrowseForLabel())); }
        }

        /// <summary>
        /// Opens selected label
        /// </summary>
        public ICommand OpenCommand
        {
            get { return _openCommand ?? (_openCommand = new DelegateCommand(async () => await OnOpen(), CanOpen)); }
        }

        private async Task OnOpen()
        {
            // An invalid file, or a printer mismatch the user declines, returns false and leaves
            // the dialog open for another choice.
            if (await CheckLabelValidity())
            {
                // SetResult throws on a completed task, so a repeated Open after the dialog has
                // finished is ignored instead of failing.
                if (!CompletionSource.Task.IsCompleted)
                {
                    LabelToOpen = SelectedLabel;
                    CompletionSource.SetResult(true);
                }
            }
        }

        private bool CanOpen()
        {
            return SelectedLabel != null;
        }

        /// <summary>
        /// Cancels selection
        /// </summary>
        public ICommand CancelCommand
        {
            get { return _cancelCommand ?? (_cancelCommand = new DelegateCommand(OnCancel)); }
        }

        private void OnCancel()
        {
            // TrySetResult makes a Cancel after Open, or a second Cancel, a no-op.
            CompletionSource.TrySetResult(false);
        }

        public ICommand PrinterStatusCommand
        {
            get { return _printerStatusCommand ?? (_printerStatusCommand = new DelegateCommand(OnPrinterStatus)); }
        }

        private void OnPrinterStatus()
        {
            PrinterStatusViewModel printerStatusVM = new PrinterStatusViewModel(PrintRegionVM.CurrentPrinter);
            UserInteractionService.ShowDialogWindow(printerStatusVM, true, true);
        }

        /// <summary>
        /// Previews current label
        /// </summary>
        public ICommand PreviewLabelCommand
        {
            get { return _previewLabelCommand ?? (_previewLabelCommand = new DelegateCommand<FavoriteLabelWrapper>(OnPreviewLabel)); }
        }

        /// <summary>
        /// This is async void because it is the command handler. Only the four exception types
        /// below are turned into the invalid-file message.
        /// </summary>
        private async void OnPreviewLabel(FavoriteLabelWrapper wrapper)
        {
            try
            {
                // The label is fully loaded to build the preview. The title is the bare file name;
                // for example "C:\Labels\Address.dymo" gives "Address".
                LabelPreviewViewModel vm = new LabelPreviewViewModel(ServiceLocator.Instance.CreateTypeFromInterface<ILabelHelper>().OpenLabel(wrapper.Item),
                    Path.GetFileNameWithoutExtension(wrapper.Item));

                EventService.GetEvent<LightboxRequestedEvent>().Publish(new LightBoxRequest(vm));
                // The lightbox and the blur are requested separately as two events.
                EventService.GetEvent<BlurRequestEvent>().Publish(new BlurRequestArgs(true));
            }
            catch (NullReferenceException e)
            {
                await HandleInvalidFile(e);
            }
            catch (DYMOSerializationException e)
            {
                await HandleInvalidFile(e);
            }
            catch (XmlException e)
            {
                await HandleInvalidFile(e);
            }
            catch (FileNotFoundException e)
            {
                await HandleInvalidFile(e);
            }
        }

        #endregion

        #region Browse For Label Methods

        /// <summary>
        /// The picker returns null or empty when nothing is chosen, and then nothing changes.
        /// Otherwise the chosen file replaces SelectedLabel and is opened at once, so browsing
        /// skips a separate Open step.
        /// </summary>
        public async Task BrowseForLabel()
        {
            string filename = await UserInteractionService.BrowseForOpenFile(".dymo", DCDesktopLabel.LABEL_FILE_EXTENSIONS, DesktopLoc.OpenFileFilter  + " (*.label, *.labelx, *.dlabel, *.dymo)");
            if (!string.IsNullOrEmpty(filename))
            {
                SelectedLabel = new FavoriteLabelWrapper(filename);
                await OnOpen();
            }
        }

        /// <summary>
        /// This returns true when the label can be opened with the current printer, or after the
        /// user accepts a switch to a compatible printer. It returns false on load errors, on a
        /// label with no compatible printer in the region, or when the user declines.
        /// </summary>
        private async Task<bool> CheckLabelValidity()
        {
            ILabel<ILayoutManager> labelToOpen;
            try
            {
                // Each listed load failure goes to HandleInvalidFile, which always yields false.
                labelToOpen = ServiceLocator.Instance.CreateTypeFromInterface<ILabelHelper>().OpenLabel(SelectedLabel.Item);
            }
            catch (Exception e) when (e is NullReferenceException || e is XmlException || e is FileNotFoundException || e is UnauthorizedAccessException || e is DYMOSerializationException)
            {
                return await HandleInvalidFile(e);
            }

            // The label info is first adjusted from what roll detection reports for the current
            // printer, and only then is compatibility tested.
            labelToOpen = RollDetectionHelpers.UpdateLabelInfo(PrintRegionVM.CurrentPrinter, labelToOpen);

            if (!ConsumableService.DoesPrinterSupportLabelInfo(labelToOpen.LabelInfo, PrintRegionVM.CurrentPrinter, ""))
            {
                // This model looks for a printer in the region that supports the label info. A
                // null CurrentPrinter means none exists.
                PrinterRegionStandaloneCompatibleModel regionModel = new PrinterRegionStandaloneCompatibleModel(labelToOpen.LabelInfo);

                if (regionModel.CurrentPrinter == null)
                {
                    // The exception is built only to be logged. The user still sees the generic
                    // cannot-open message.
                    Exception e = new Exception("This label is not supported in the current region.");
                    return await HandleInvalidFile(e);
                }

                PrinterRegionViewModel vm = new PrinterRegionViewModel(regionModel);

                // The region view model is shown inside the prompt so the user can pick among
                // compatible printers. On OK that choice is copied to this dialog's printer.
                if (await UserInteractionService.ShowOKCancelBox(DialogLoc.PrinterMismatch, DialogLoc.NotCompatibleLabel, DialogLoc.Continue, null, vm) == DYMOMessageBoxResult.OK)
                {
                    PrintRegionVM.CurrentPrinter = vm.CurrentPrinter;
                    PrintRegionVM.IgnoreSetFirstPrinter = true;
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// This logs the error and tells the user to pick another file. It always returns false, so
        /// callers can return its result directly.
        /// </summary>
        private async Task<bool> HandleInvalidFile(Exception ex)
        {
            DYMOLog.Error(ex);
            await UserInteractionService.ShowOKBox(DialogLoc.FileCannotBeOpened, DialogLoc.SelectAnother);
            return false;
        }

        /// <summary>
        /// Result true means LabelToOpen holds the chosen label, and false means the dialog was
        /// cancelled.
        /// </summary>
        public TaskCompletionSource<bool> CompletionSource { get; set; }

        #endregion
    }

    /// <summary>
    /// This category's items are the favorite label files from the preference service. It reloads
    /// them whenever a label favorite changes.
    /// </summary>
    public class FavoriteLabelItem : MasterItem, INotifyChildCountChanged
    {
        private EnumerableCollection<FavoriteLabelWrapper> _favoriteLabels;

        public override System.Collections.IEnumerable Items
        {
            get
            {
                return _favoriteLabels;
            }
        }

        public FavoriteLabelItem() : base(OpenLabelLoc.Favorites, null)
        {
            // Only label-type favorite changes are acted on; see OnFavoriteChanged.
            ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value.GetEvent<FavoriteChangedEvent>()
                .Subscribe(OnFavoriteChanged);
            _favoriteLabels = new EnumerableCollection<FavoriteLabelWrapper>(ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value.FavoriteFiles);
        }

        private void OnFavoriteChanged(FavoriteChangedArgs args)
        {
            if (args.FavType == EFavoriteType.Label)
            {
                // The same collection instance is cleared and refilled, so anything holding Items
                // keeps a valid reference. Listeners are then told that the count may have
                // changed.
                _favoriteLabels.Clear();
                _favoriteLabels.AddRange(ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value.FavoriteFiles);

                ChildCountChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler ChildCountChanged;
    }
}
