/*
 * Drives a label-paper picker: it builds a list of label stacks from the model's label infos,
 * filtered by the search text, and adds recent entries and a stack for the label detected in the
 * printer. Commands handle pressing a stack, opening a details view on a clone of it, and applying
 * a label and orientation to LabelService.CurrentLabel. Applying uses the details clone and
 * _pressedWrapper together, so a stack must be pressed or preselected before OnSetLabel or OnOk
 * runs. The constructor attaches model handlers and service subscriptions, and Dispose releases
 * them. Model changes, search changes and most service events rebuild Papers and reset the cached
 * current-label wrapper.
 */
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Enums;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Models;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Models;
using DYMO.DCDesktop.Printer;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels.PrinterInfo;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DYMO.Application.AllPlatforms;
using System.Reflection;
using System.Windows.Input;
using DYMO.CrossPlatform.Services.ServiceImplementations;

namespace DYMO.DCDesktop.ViewModels
{
    /// <summary>
    /// Owners must call Dispose. It detaches the model handlers, removes the service subscriptions,
    /// and disposes the model and the roll status view model.
    /// </summary>
    public class PaperRegionViewModel : BaseViewModelWithServices, IDisposable
    {
        #region Fields

        /// <summary>
        /// Set once in the constructor and exposed as DetailsMode. When the popup opens, it decides
        /// whether a matching stack is preselected into the details view.
        /// </summary>
        private readonly bool _isDetailsMode;

        /// <summary>
        /// The stack whose details were last opened; only CloneWithOrientationSet assigns it.
        /// OnSetLabel (with details open) and OnOk write the chosen label info back into it.
        /// </summary>
        private MultipleLabelInfoWrapper _pressedWrapper;
        private DelegateCommand _setLabelCommand;
        private DelegateCommand _okCommand;
        private DelegateCommand _cancelCommand;
        private DelegateCommand<MultipleLabelInfoWrapper> _paperItemPressedCommand;
        private DelegateCommand<bool> _openClosePopupCommand;
        private DelegateCommand _switchToDetectedCommand;

        /// <summary>
        /// A working clone of _pressedWrapper shown in the details view. Changes to its
        /// DisplayedLabelInfo or OrientationToSet reach the real stack only when OnSetLabel or OnOk
        /// copies them back. It is null when no details are open.
        /// </summary>
        private MultipleLabelInfoWrapper _detailsLabelInfoWrapper;
        /// <summary>
        /// Lazy cache behind CurrentLabelInfoWrapper. ResetCurrentLabelInfoWrapper nulls it, so the
        /// next read builds a new wrapper from the current label info.
        /// </summary>
        private FavoriteLabelInfoWrapper _currentLabelInfoWrapper;

        private bool _viewDetails;
        private bool _isMenuOpened;

        /// <summary>
        /// An empty value means no filtering. GetFilteredPapers then returns every model label
        /// info.
        /// </summary>
        private string _searchCriteria = string.Empty;
        private EnumerableCollection<MultipleLabelInfoWrapper> _papers;

        #endregion

        #region Constructor

        /// <summary>
        /// Handlers are attached and Model is assigned before GetPapers runs, because GetPapers
        /// reads Model.LabelInfos, Model.LabelInPrinter and Model.CurrentLabelInfo.
        /// </summary>
        public PaperRegionViewModel(PaperRegionBaseModel model, bool isDetailsMode)
            : base()
        {
            Model = model;
            Model.LabelInfosChanged += Model_LabelInfosChanged;
            Model.CurrentLabelInfoChanged += Model_CurrentLabelInfoChanged;
            Model.PrinterChanged += Model_PrinterChanged;
            _isDetailsMode = isDetailsMode;

            Papers = GetPapers();

            SubscribeToEvents();

            if (Model.PrinterCommunication != null)
            {
                // Without printer communication, RollStatusRootVM stays null until a printer
                // change event creates it.
                UpdateRollStatusRootVM();
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Passes through to LabelService.LockedLayout. Changes made elsewhere reach bindings
        /// through the CurrentLabelLockedLayoutChanged subscription.
        /// </summary>
        public bool LayoutLocked
        {
            get { return LabelService.LockedLayout; }
            set
            {
                LabelService.LockedLayout = value;
                OnPropertyChanged("LayoutLocked");
            }
        }

        /// <summary>
        /// Holds the undo transaction that OnSetLabel opens and then commits and disposes within
        /// the same call.
        /// </summary>
        private ITransaction Transaction { get; set; }

        public ICommand SetLabelCommand
        {
            get
            {
                return _setLabelCommand ?? (_setLabelCommand = new DelegateCommand(OnSetLabel));
            }
        }

        /// <summary>
        /// Applies the label chosen in the details view to the current label. This is async void so
        /// it can await the orientation warning. A non-OK answer returns before any undo
        /// transaction is opened or the label is touched.
        /// </summary>
        private async void OnSetLabel()
        {
            // Landscape is the fallback when no details are open. It feeds both the DowStorage
            // template filter and ChooseOrientation.
            ELabelOrientation cache = ELabelOrientation.Landscape;
            // Stays null when no details are open, unless the DowStorage branch below replaces it.
            ILabelInfo<IPaperInfo> cacheLabelInfo = null;
            if (DetailsLabelInfoWrapper != null)
            {
                // Writes the choice back to the real stack, because the details view edited only a
                // clone.
                _pressedWrapper.DisplayedLabelInfo = DetailsLabelInfoWrapper.DisplayedLabelInfo;
                cache = DetailsLabelInfoWrapper.OrientationToSet;

                bool temporaryOrientationChanged;
                // Predicts whether applying will change orientation, mirroring ChooseOrientation.
                // For example, with a non-GA portrait-default paper, current orientation Portrait
                // and OrientationToSet Portrait, the flag is true and the warning is shown.
                if (LabelService.CurrentLabel.PaperInfo.DefaultOrientation == ELabelOrientation.Landscape ||
                    DYMO.LabelAPI.Helpers.LabelsAndObjectsHelper.IsGALabel(LabelService.CurrentLabel.LabelInfo.SKU))
                {
                    temporaryOrientationChanged = LabelService.CurrentLabel.Orientation != cache;
                }
                else
                {
                    temporaryOrientationChanged = LabelService.CurrentLabel.Orientation == cache;
                }

                // The clone lets the paper-info swap below leave the entry held by the details
                // wrapper unchanged.
                cacheLabelInfo = (ILabelInfo<IPaperInfo>)DetailsLabelInfoWrapper.DisplayedLabelInfo.Clone();
                IEnumerable<IPaperInfo> papers = PaperInfoFactory.GetPaperInfosForPrinter(PrinterService.CurrentPrinter.DriverName);
                ILabelInfoUpdate labelInfoUpdate = cacheLabelInfo as ILabelInfoUpdate;
                if (labelInfoUpdate != null)
                {
                    // Swaps in the paper info with the same name from the current printer's driver
                    // list. If no name matches, FirstOrDefault passes null to SetPaperInfo. This
                    // happens only when the clone implements ILabelInfoUpdate.
                    labelInfoUpdate.SetPaperInfo(papers.FirstOrDefault(p => p.Name == cacheLabelInfo.PaperInfo.Name));
                }
                // warn user 
                if (temporaryOrientationChanged)
                {
                    var result = await UserInteractionService.ShowOKCancelBox(PaperRegionLoc.ChangingOrientationTitle,
                        PaperRegionLoc.ChangingOrientationWarning, PaperRegionLoc.Continue, PaperRegionLoc.Cancel);

                    // On cancel, the cached wrapper is reset, but the DisplayedLabelInfo already
                    // written into _pressedWrapper above stays as it is.
                    if (result != DYMO.DCDesktop.Interfaces.DYMOMessageBoxResult.OK)
                    {
                        ResetCurrentLabelInfoWrapper();
                        return;
                    }
                }
            }
            ViewDetails = false;

            // Groups the label changes below into a single undo step. It is committed and disposed
            // after the try block.
            Transaction = UndoService.CreateTransaction(generateTicket: true);

            // The test reads Model.CurrentLabelInfo, not cacheLabelInfo.
            bool isDow = DowStorageLabelHelper.IsDowStorageLabel(CurrentLabelInfo.SKU);
            if (isDow) // For DOWStorage we need to switch the template to the correct one and then publish the event
            {
                // Looks for a DowStorage template matching the target orientation and the current
                // label's description. The null-conditional chain yields null if the service or
                // the template list is missing, and the current label is then left as it is.
                ILabel<ILayoutManager> newLabel =
                    LabelTemplateService?.GetTemplatesForAppAndLabel("DowStorage", LabelService.CurrentLabel.LabelInfo, true)?.
                        FirstOrDefault(a => a.Orientation == cache && a.Description == LabelService.CurrentLabel.Description);
                if (newLabel != null)
                {
                    // Enumerates a clone so that removing from newLabel's layout manager does not
                    // alter the sequence being walked. Each listed object whose name lacks
                    // "DowHideDayBarImage" is passed to Remove.
                    foreach (ILabelObject lO in ((ILabel<ILayoutManager>)newLabel.Clone()).LayoutManager.LabelObjects.Where(lo => !lo.Name.Contains("DowHideDayBarImage")))
                    {
                        newLabel.LayoutManager.Remove(lO);
                    }
                    LabelService.CurrentLabel = newLabel;
                    // The template's label info replaces the details choice for the steps below.
                    cacheLabelInfo = newLabel.LabelInfo;
                }
            }

            ConsumableService.SetCurrentLabelInfo(cacheLabelInfo, ELabelInfoSelection.FromOptions, false);
            // An ArgumentException from either assignment is swallowed. If the LabelInfo
            // assignment throws, the orientation is not set, and the transaction is still
            // committed.
            try
            {
                LabelService.CurrentLabel.LabelInfo = cacheLabelInfo;
                LabelService.CurrentLabel.Orientation = ChooseOrientation(cache);
            }
            catch (ArgumentException)
            {
            }

            Transaction.Commit();
            Transaction.Dispose();

            // Clear current label objects
            LabelObjectService.CurrentLabelObjects.Clear();

            // Forces CurrentLabelInfoWrapper to be rebuilt from the now-current label info.
            ResetCurrentLabelInfoWrapper();
            if (isDow)
            {
                // Raise an event to announce that the current label object(s) have been selected, thus forcing a fresh read by property panels.
                EventService.GetEvent<LabelPropertiesCurrentLabelObjectsSelectedEvent>().Publish(true);
            }
        }

        /// <summary>
        /// The notification makes bindings re-read the getter, which creates a new
        /// FavoriteLabelInfoWrapper because the cache is null.
        /// </summary>
        private void ResetCurrentLabelInfoWrapper()
        {
            _currentLabelInfoWrapper = null;
            OnPropertyChanged("CurrentLabelInfoWrapper");
        }

        /// <summary>
        /// Returns the requested orientation as is for landscape-default papers, or for GA labels
        /// whose default is Portrait. Otherwise it ignores the argument and flips the current
        /// orientation; for example, a non-GA portrait-default label currently in Landscape gets
        /// Portrait.
        /// </summary>
        private ELabelOrientation ChooseOrientation(ELabelOrientation selectedOrientation)
        {
            if (LabelService.CurrentLabel.PaperInfo.DefaultOrientation == ELabelOrientation.Landscape
                || (DYMO.LabelAPI.Helpers.LabelsAndObjectsHelper.IsGALabel(LabelService.CurrentLabel.LabelInfo.SKU)
                    && LabelService.CurrentLabel.PaperInfo.DefaultOrientation == ELabelOrientation.Portrait))
            {
                return selectedOrientation;
            }

            return LabelService.CurrentLabel.Orientation == ELabelOrientation.Portrait ?
                ELabelOrientation.Landscape : ELabelOrientation.Portrait;
        }

        public ICommand OkCommand
        {
            get
            {
                return _okCommand ?? (_okCommand = new DelegateCommand(OnOk));
            }
        }

        /// <summary>
        /// Needs the details view open. DetailsLabelInfoWrapper is passed to the helper, which
        /// reads its DisplayedLabelInfo, and _pressedWrapper must already be set.
        /// </summary>
        private void OnOk()
        {
            SetCurrentLabelInfoOrientationHelper(DetailsLabelInfoWrapper);

            // Copies the now-current label info back into the real stack so the list shows the
            // choice.
            _pressedWrapper.DisplayedLabelInfo = CurrentLabelInfo;

            IsMenuOpened = false;

            DetailsLabelInfoWrapper = null;

        }

        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand ?? (_cancelCommand = new DelegateCommand(OnCancel));
            }
        }

        /// <summary>
        /// Drops the details clone; _pressedWrapper and the current label are left untouched.
        /// </summary>
        private void OnCancel()
        {
            ViewDetails = false;
            DetailsLabelInfoWrapper = null;
        }

        public ICommand PaperItemPressedCommand
        {
            get
            {
                return _paperItemPressedCommand ?? (_paperItemPressedCommand = new DelegateCommand<MultipleLabelInfoWrapper>(OnPaperItemPressed));
            }
        }

        /// <summary>
        /// Presses are ignored while details are shown. A stack with several entries opens details
        /// on a clone. A single-entry stack is applied at once and closes the menu.
        /// </summary>
        private void OnPaperItemPressed(MultipleLabelInfoWrapper wrapper)
        {
            if (wrapper == null || ViewDetails)
            {
                return;
            }

            if (wrapper.ContainsMoreThanOneLabelInfo)
            {
                DetailsLabelInfoWrapper = CloneWithOrientationSet(wrapper);
                ViewDetails = true;
            }
            else
            {
                // If a details clone is still set, for example one preselected in details mode,
                // the helper also applies that clone's orientation.
                SetCurrentLabelInfoOrientationHelper(wrapper);
                IsMenuOpened = false;
            }
        }

        /// <summary>
        /// Remembers the source as the stack to write back into. It returns a clone seeded with the
        /// current label's orientation, so the details view starts from the label as it is now.
        /// </summary>
        private MultipleLabelInfoWrapper CloneWithOrientationSet(MultipleLabelInfoWrapper source)
        {
            _pressedWrapper = source;
            MultipleLabelInfoWrapper toSet = _pressedWrapper.Clone();
            toSet.OrientationToSet = LabelService.CurrentLabel.Orientation;
            return toSet;
        }

        public ICommand OpenClosePopupCommand
        {
            get
            {
                return _openClosePopupCommand ?? (_openClosePopupCommand = new DelegateCommand<bool>(OnOpenClosePopup));
            }
        }

        /// <summary>
        /// Opening only matters in details mode. Closing clears the search, which rebuilds Papers
        /// through the SearchCriteria setter, and leaves the details view.
        /// </summary>
        private void OnOpenClosePopup(bool isOpening)
        {
            if (isOpening)
            {
                if (DetailsMode)
                {
                    // In details mode, opening the popup preselects the non-Recent stack whose
                    // name matches the current label. If none matches, none is preselected.
                    MultipleLabelInfoWrapper match = Papers.FirstOrDefault(
                                u => (u.DisplayName == CurrentLabelInfo.Name) && (u.GroupType != ELabelGroupType.Recent));
                    DetailsLabelInfoWrapper = match != null ? CloneWithOrientationSet(match) : null;
                }
            }
            else
            {
                SearchCriteria = string.Empty;
                ViewDetails = false;
            }
        }

        public ICommand SwitchToDetectedCommand
        {
            get
            {
                return _switchToDetectedCommand ?? (_switchToDetectedCommand = new DelegateCommand(OnSwitchToDetected));
            }
        }

        /// <summary>
        /// Rebuilds the current label for the consumable reported by the roll status view model. It
        /// does nothing when roll status is unsupported or no consumable is reported.
        /// </summary>
        private void OnSwitchToDetected()
        {
            if (!RollStatusRootVM.IsSupported || RollStatusRootVM.CurrentConsumable == null)
            {
                return;
            }

            ILabel<ILayoutManager> dowLabelWithCurrentDay = null;
            // For DowStorage consumables, it picks the template whose description contains today's
            // DayOfWeek enum name (for example "Monday") and whose orientation matches the current
            // label.
            if (DowStorageLabelHelper.IsDowStorageLabel(RollStatusRootVM.CurrentConsumable.SKU))
            {
                dowLabelWithCurrentDay = LabelTemplateService?.GetTemplatesForAppAndLabel("DowStorage", RollStatusRootVM.CurrentConsumable, true)?.
                        FirstOrDefault(a => a.Description.Contains(DateTime.Today.DayOfWeek.ToString()) && a.Orientation == LabelService.CurrentLabel.Orientation);
            }

            // Recreates the roll status view model after the template lookup. The code below reads
            // CurrentConsumable from the new instance.
            UpdateRollStatusRootVM();
            // The using block places the label replacement and the label-info updates under one
            // undo transaction.
            using (UndoService.CreateTransaction(generateTicket: true))
            {
                if (dowLabelWithCurrentDay == null)
                {
                    LabelService.CurrentLabel =
                        LabelFactory.CreateLabelFromExistingLabel(LabelService.CurrentLabel,
                                                                  LabelAppService.CurrentLabelApplication.Value.CreateLayoutManager(RollStatusRootVM.CurrentConsumable),
                                                                  RollStatusRootVM.CurrentConsumable);
                }
                else
                {
                    LabelService.CurrentLabel =
                        LabelFactory.CreateDowLabelFromExistingLabel(LabelService.CurrentLabel,
                                                                  LabelAppService.CurrentLabelApplication.Value.CreateLayoutManager(RollStatusRootVM.CurrentConsumable),
                                                                  RollStatusRootVM.CurrentConsumable, dowLabelWithCurrentDay);
                }

                // The setter updates the model, gives every stack the new value and resets the
                // cached wrapper.
                CurrentLabelInfo = RollStatusRootVM.CurrentConsumable;
                ConsumableService.SetCurrentLabelInfo(RollStatusRootVM.CurrentConsumable, ELabelInfoSelection.FromOptions, false);
            }
        }

        public bool DetailsMode
        {
            get
            {
                return _isDetailsMode;
            }
        }

        public string SearchHeader
        {
            get { return PaperRegionLoc.Search.ToUpper(); }
        }
        /// <summary>
        /// SetField returns false for an unchanged value, so setting the same text does not rebuild
        /// the list.
        /// </summary>
        public string SearchCriteria
        {
            get { return _searchCriteria; }
            set
            {
                if (!SetField(ref _searchCriteria, value, "SearchCriteria")) return;
                Papers = GetPapers();
                OnPropertyChanged("PapersNotEmpty");
                OnPropertyChanged("PapersEmpty");
            }
        }

        internal PaperRegionBaseModel Model { get; private set; }

        /// <summary>
        /// A null value always passes the guard, so it is stored and notified even when the model
        /// already holds null. A non-null value equal to the current one is skipped.
        /// </summary>
        public ILabelInfo<IPaperInfo> CurrentLabelInfo
        {
            get { return Model.CurrentLabelInfo; }
            set
            {
                if (value == null || !value.Equals(Model.CurrentLabelInfo))
                {
                    Model.CurrentLabelInfo = value;
                    OnPropertyChanged("CurrentLabelInfo");
                    PingAllWrappersContainsCurrent();
                    OnPropertyChanged("CurrentLabelInfo");

                    ResetCurrentLabelInfoWrapper();

                    OnPropertyChanged("RollStatusRootVM");
                }
            }
        }

        /// <summary>
        /// Sets the label, then runs the same refresh as a model label-infos change: Papers is
        /// rebuilt, the cached wrapper is reset and RollStatusRootVM is re-notified.
        /// </summary>
        public void SetCustomLabel(ILabelInfo<IPaperInfo> custom)
        {
            CurrentLabelInfo = custom;
            Model_LabelInfosChanged(this, EventArgs.Empty);
        }

        public MultipleLabelInfoWrapper DetailsLabelInfoWrapper
        {
            get { return _detailsLabelInfoWrapper; }
            private set { SetField(ref _detailsLabelInfoWrapper, value, "DetailsLabelInfoWrapper"); }
        }

        /// <summary>
        /// Returns null while there is no current label. Otherwise it creates the wrapper on first
        /// read and keeps it until ResetCurrentLabelInfoWrapper runs.
        /// </summary>
        public FavoriteLabelInfoWrapper CurrentLabelInfoWrapper
        {
            get
            {
                if (CurrentLabelInfo == null)
                {
                    return null;
                }
                if (_currentLabelInfoWrapper == null)
                {
                    _currentLabelInfoWrapper = new FavoriteLabelInfoWrapper(CurrentLabelInfo);
                }

                return _currentLabelInfoWrapper;
            }
        }

        public RollStatusRootViewModel RollStatusRootVM
        {
            get; set;
        }

        /// <summary>
        /// Disposes the previous instance before replacing it. The new one gets
        /// Model.PrinterCommunication, which is not checked for null on this path.
        /// </summary>
        private void UpdateRollStatusRootVM()
        {
            if (RollStatusRootVM != null)
            {
                RollStatusRootVM.Dispose();
            }

            RollStatusRootVM = new RollStatusRootViewModel(Model.PrinterCommunication);

            OnPropertyChanged("RollStatusRootVM");
        }

        #region Commands

        /// <summary>
        /// The orientation comes from DetailsLabelInfoWrapper, not from toSet, and is applied only
        /// while a details clone exists. The final reset also covers the case where the setter
        /// skipped an unchanged value.
        /// </summary>
        public void SetCurrentLabelInfoOrientationHelper(MultipleLabelInfoWrapper toSet)
        {
            CurrentLabelInfo = toSet.DisplayedLabelInfo;
            if (DetailsLabelInfoWrapper != null)
            {
                LabelService.CurrentLabel.Orientation = ChooseOrientation(DetailsLabelInfoWrapper.OrientationToSet);
            }
            ResetCurrentLabelInfoWrapper();
        }
        #endregion

        public bool ViewDetails
        {
            get { return _viewDetails; }
            set { SetField(ref _viewDetails, value, "ViewDetails"); }
        }

        public bool IsMenuOpened
        {
            get { return _isMenuOpened; }
            set { SetField(ref _isMenuOpened, value, "IsMenuOpened"); }
        }

        public bool PapersNotEmpty
        {
            // IndexOf with an empty search returns 0, so with no search text any stack whose
            // displayed info has non-null SearchTerms counts as a match.
            get { return Papers.Any(u => (u.DisplayedLabelInfo != null) && (u.DisplayedLabelInfo.SearchTerms != null) && (u.DisplayedLabelInfo.SearchTerms.IndexOf(SearchCriteria, 0, StringComparison.CurrentCultureIgnoreCase) != -1)); }
        }

        public bool PapersEmpty
        {
            get { return !PapersNotEmpty; }
        }

        public EnumerableCollection<MultipleLabelInfoWrapper> Papers
        {
            get { return _papers; }
            private set { SetField(ref _papers, value, "Papers"); }
        }

        /// <summary>
        /// Gives every stack in Papers the new current label info; Papers must be built first.
        /// </summary>
        private void PingAllWrappersContainsCurrent()
        {
            foreach (MultipleLabelInfoWrapper wrapper in Papers)
            {
                wrapper.CurrentLabelInfo = CurrentLabelInfo;
            }
        }

        /// <summary>
        /// Builds a new list in four passes. It collects filtered papers and resolves recent
        /// entries, adds optional Recent stacks, and merges each paper into a compatible stack of
        /// equal width. It then shows the current label in each stack and finally puts a detected
        /// stack first.
        /// </summary>
        public EnumerableCollection<MultipleLabelInfoWrapper> GetPapers()
        {
            EnumerableCollection<MultipleLabelInfoWrapper> stacks = new EnumerableCollection<MultipleLabelInfoWrapper>();

            EnumerableCollection<ILabelInfo<IPaperInfo>> allowedPapers = GetFilteredPapers();

            Collection<ILabelInfo<IPaperInfo>> recentLabelInfos = DesktopPreferenceService.RecentlySavedLabelInfos;
            List<FavoriteLabelInfoWrapper> recentWrapperList = new List<FavoriteLabelInfoWrapper>(recentLabelInfos.Count);

            foreach (ILabelInfo<IPaperInfo> li in recentLabelInfos)
            {
                FavoriteLabelInfoWrapper wrapper = new FavoriteLabelInfoWrapper(li);
                recentWrapperList.Add(wrapper);

                // A recent entry without label info is reloaded from the model entry whose Name
                // equals its Item. Entries with no match keep null and are ignored by the recent
                // check below.
                if (wrapper.LabelInfo == null)
                {
                    ILabelInfo<IPaperInfo> paperInfo = Model.LabelInfos.FirstOrDefault(p =>
                                                                p.Name == wrapper.Item);
                    if (paperInfo != null)
                    {
                        wrapper.ReloadLabelInfo(paperInfo);
                    }
                }
            }

            // Stays null when the printer reports no label. The SKU comparison then excludes only
            // recent entries whose SKU is null.
            string detectedSKU = null;
            if (Model.LabelInPrinter != null)
            {
                detectedSKU = Model.LabelInPrinter.SKU;
            }

            // Only Recent stacks take sequential orders (0, 1, 2...); every regular stack gets the
            // fixed Order 4.
            int order = 0;

            foreach (ILabelInfo<IPaperInfo> paper in allowedPapers)
            {
                //add the recently used wrappers
                if (recentWrapperList.Any(u => (u.LabelInfo != null) && (u.LabelInfo.Name == paper.Name) && (u.LabelInfo.SKU != detectedSKU)))
                {
                    MultipleLabelInfoWrapper stack = new MultipleLabelInfoWrapper(CurrentLabelInfo);
                    stack.AddLabelInfo((ILabelInfo<IPaperInfo>)paper.Clone());
                    stack.GroupType = ELabelGroupType.Recent;
                    stack.Order = order++;
                    stacks.Add(stack);
                }

                // Looks for the first non-Recent stack whose displayed label is compatible and has
                // the same paper width. No detected stack exists yet at this point.
                MultipleLabelInfoWrapper wrapperWithSamePaperType = stacks.FirstOrDefault(u => u.DisplayedLabelInfo.IsCompatibleWith(paper) && u.DisplayedLabelInfo.PaperInfo.Width == paper.PaperInfo.Width && u.GroupType != ELabelGroupType.Recent);
                bool appendToExistingWrapper = false;
                // While searching, a paper that would duplicate an entry starts its own stack.
                // With no search, any matching stack takes the paper.
                if (SearchCriteria.Length > 0)
                {
                    if (wrapperWithSamePaperType != null && !wrapperWithSamePaperType.WouldCreateDuplicate(paper))
                    {
                        appendToExistingWrapper = true;
                    }
                }
                else if (wrapperWithSamePaperType != null)
                {
                    appendToExistingWrapper = true;
                }

                if (appendToExistingWrapper)
                {
                    // Appends the model's own instance, whereas a new stack receives a clone.
                    wrapperWithSamePaperType.AddLabelInfo(paper);
                }
                else
                {
                    MultipleLabelInfoWrapper wrapper = new MultipleLabelInfoWrapper(CurrentLabelInfo);
                    wrapper.Order = 4;
                    wrapper.AddLabelInfo((ILabelInfo<IPaperInfo>)paper.Clone());
                    stacks.Add(wrapper);
                }
            }

            // Makes each stack display its entry equal to the current label, if it has one.
            foreach (MultipleLabelInfoWrapper wrapper in stacks)
            {
                if (wrapper.GroupType != ELabelGroupType.Detected)
                {
                    ILabelInfo<IPaperInfo> sameLabelInfo = wrapper.GetFirstSameLabelInfoOrDefault(CurrentLabelInfo);
                    if (sameLabelInfo != null)
                    {
                        wrapper.DisplayedLabelInfo = sameLabelInfo;
                    }
                }
            }

            // The detected stack is added only for models other than PaperRegionCompatibleModel,
            // and only when it matches the search; an empty search matches whenever SearchTerms is
            // non-null. Inserting at index 0 puts it first.
            if (Model is PaperRegionCompatibleModel == false && Model.LabelInPrinter != null)
            {
                ILabelInfo<IPaperInfo> currentLabelInfo = (ILabelInfo<IPaperInfo>)Model.LabelInPrinter.Clone();
                if (LabelMatchesSearchCriteria(currentLabelInfo))
                {
                    MultipleLabelInfoWrapper wrapperForCurrentLabel = new MultipleLabelInfoWrapper(currentLabelInfo);
                    wrapperForCurrentLabel.AddLabelInfo(currentLabelInfo);
                    wrapperForCurrentLabel.GroupType = ELabelGroupType.Detected;
                    wrapperForCurrentLabel.CurrentLabelInfo = CurrentLabelInfo;
                    stacks.Insert(0, wrapperForCurrentLabel);
                }
            }

            return stacks;
        }

        private EnumerableCollection<ILabelInfo<IPaperInfo>> GetFilteredPapers()
        {
            EnumerableCollection<ILabelInfo<IPaperInfo>> allowedPapers = new EnumerableCollection<ILabelInfo<IPaperInfo>>();
            // Null or empty search text returns every model label info; otherwise it returns only
            // those matching.
            if (string.IsNullOrEmpty(SearchCriteria))
            {
                allowedPapers.AddRange(Model.LabelInfos);
            }
            else
            {
                foreach (ILabelInfo<IPaperInfo> paper in Model.LabelInfos)
                {
                    if (LabelMatchesSearchCriteria(paper))
                    {
                        allowedPapers.Add(paper);
                    }
                }
            }

            return allowedPapers;
        }

        /// <summary>
        /// A case-insensitive substring test under the current culture. Null SearchTerms never
        /// match.
        /// </summary>
        private bool LabelMatchesSearchCriteria(ILabelInfo<IPaperInfo> labelInfo)
        {
            bool matches = false;

            if (labelInfo.SearchTerms != null && labelInfo.SearchTerms.IndexOf(SearchCriteria, 0, StringComparison.CurrentCultureIgnoreCase) != -1)
            {
                matches = true;
            }
            return matches;
        }

        public void Commit()
        {
            Model.Commit();
        }

        #endregion

        #region Events

        /// <summary>
        /// The ticket returned by Subscribe; null means not subscribed. The null checks make
        /// subscribing and unsubscribing safe to repeat without double registration.
        /// </summary>
        private object RecentLabelInfosChangedTicket { get; set; }
        private object UnitsOfMeasureChangedTicket { get; set; }
        private object LayoutLockedChangedTicket { get; set; }
        private object PrinterChangedTicket { get; set; }

        private void SubscribeToEvents()
        {
            if (RecentLabelInfosChangedTicket == null)
            {
                RecentLabelInfosChangedTicket = EventService.GetEvent<RecentLabelInfosChangedEvent>().Subscribe(RecentLabelInfosChanged);
            }
            if (UnitsOfMeasureChangedTicket == null)
            {
                UnitsOfMeasureChangedTicket = EventService.GetEvent<UnitOfMeasurementChangedEvent>().Subscribe(UnitsOfMeasureChanged);
            }
            if (LayoutLockedChangedTicket == null)
            {
                LayoutLockedChangedTicket = EventService.GetEvent<CurrentLabelLockedLayoutChanged>().Subscribe(LockedLayoutChanged);
            }
            if (PrinterChangedTicket == null)
            {
                PrinterChangedTicket = EventService.GetEvent<PrinterChangedEvent>().Subscribe(PrinterChanged);
            }
        }

        private void LockedLayoutChanged(bool locked)
        {
            OnPropertyChanged("LayoutLocked");
        }

        /// <summary>
        /// Each stack converts its units. Reading CurrentLabelInfoWrapper creates the wrapper if
        /// needed, so the null-conditional call is skipped only when there is no current label.
        /// </summary>
        private void UnitsOfMeasureChanged(EMeasurementType measurementType)
        {
            foreach (MultipleLabelInfoWrapper wrapper in Papers)
            {
                wrapper.RespondToChangeInUnitsOfMeasurement(measurementType);
            }
            OnPropertyChanged("CurrentLabelInfo");

            // The cached CurrentLabelInfoWrapper is null when there is no current label.
            CurrentLabelInfoWrapper?.RespondToChangeInUnitsOfMeasurement();
            OnPropertyChanged("CurrentLabelInfoWrapper");
        }

        /// <summary>
        /// Raises a change notice for Papers without rebuilding it, then resets the cached wrapper.
        /// </summary>
        public void RecentLabelInfosChanged(ILabelInfo<IPaperInfo> newRecent)
        {
            OnPropertyChanged("Papers");
            ResetCurrentLabelInfoWrapper();
        }

        private void PrinterChanged(PrinterChange obj)
        {
            UpdateRollStatusRootVM();
        }

        /// <summary>
        /// Besides removing the service subscriptions, this detaches the three model handlers
        /// attached in the constructor.
        /// </summary>
        private void UnSubscribeToEvents()
        {
            if (RecentLabelInfosChangedTicket != null)
            {
                EventService.GetEvent<RecentLabelInfosChangedEvent>().Unsubscribe(RecentLabelInfosChangedTicket);
                RecentLabelInfosChangedTicket = null;
            }
            if (UnitsOfMeasureChangedTicket != null)
            {
                EventService.GetEvent<UnitOfMeasurementChangedEvent>().Unsubscribe(UnitsOfMeasureChangedTicket);
                UnitsOfMeasureChangedTicket = null;
            }
            if (LayoutLockedChangedTicket != null)
            {
                EventService.GetEvent<CurrentLabelLockedLayoutChanged>().Unsubscribe(LayoutLockedChangedTicket);
                LayoutLockedChangedTicket = null;
            }
            if (PrinterChangedTicket != null)
            {
                EventService.GetEvent<PrinterChangedEvent>().Unsubscribe(PrinterChangedTicket);
                PrinterChangedTicket = null;
            }
            Model.LabelInfosChanged -= Model_LabelInfosChanged;
            Model.CurrentLabelInfoChanged -= Model_CurrentLabelInfoChanged;
            Model.PrinterChanged -= Model_PrinterChanged;
        }

        /// <summary>
        /// Rebuilds the list from the model's new label infos and re-notifies the roll status
        /// binding.
        /// </summary>
        private void Model_LabelInfosChanged(object sender, EventArgs e)
        {
            Papers = GetPapers();
            ResetCurrentLabelInfoWrapper();
            OnPropertyChanged("RollStatusRootVM");
        }

        /// <summary>
        /// Papers is rebuilt because each stack takes the current label info when it is
        /// constructed.
        /// </summary>
        private void Model_CurrentLabelInfoChanged(object sender, ILabelInfo<IPaperInfo> e)
        {
            OnPropertyChanged("CurrentLabelInfo");
            Papers = GetPapers();
            ResetCurrentLabelInfoWrapper();
        }

        private void Model_PrinterChanged(object sender, EventArgs e)
        {
            UpdateRollStatusRootVM();
        }

        #endregion

        /// <summary>
        /// Handlers are detached before the model is disposed, so events raised during
        /// Model.Dispose no longer reach this view model.
        /// </summary>
        public void Dispose()
        {
            UnSubscribeToEvents();
            if (Model != null)
            {
                Model.Dispose();
            }
            if (RollStatusRootVM != null)
            {
                RollStatusRootVM.Dispose();
            }
        }
    }
}
