/*
 * View model for a label's properties panel. It keeps the selected-objects list in step with
 * canvas selection, switches between day-of-the-week storage labels, and edits a label's fixed
 * length. The constructor caches the service's current label and subscribes to ten event-service
 * events; each subscription's ticket is kept so Dispose can unsubscribe it. Handlers mostly
 * forward to SelectObjectsVM and raise property changes. Fixed lengths are stored in inches and
 * shown in the user's unit. CalculateFixedLength clamps, converts and stores every fixed-length
 * change inside an undo transaction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using DYMO.DCDesktop.Dialogs.UserVariableDialog.ViewModels;
using DYMO.CrossPlatform.Common.Enums;
using DYMO.CrossPlatform.Common.ExceptionUtils;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Services.Stubs;
using DYMO.CrossPlatform.Services.Events;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Attributes;
using DYMO.LabelAPI.Interfaces;
using DYMO.PrinterCommands.Printers;
using DYMO.CrossPlatform.Common.Enums.Messages;
using DYMO.LabelAPI.Helpers;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.DCDesktop.Wrappers;
using DYMO.CrossPlatform.DYMOMessages.DYMOMessageContents;
using DYMO.CrossPlatform.Services.Interfaces;
using SelectObjectsViewModel = DYMO.DCDesktop.ViewModels.SelectObjectsViewModel;
using DYMO.Controls.AllPlatforms.LabelEditing;
using DYMO.Controls.AllPlatforms.LabelEditing.ViewModels;

namespace DYMO.DCDesktop.ViewModels
{
    public class EditLabelPropertiesViewModel : BaseViewModelWithServices, IDisposable
    {   
        /// <summary>
        /// Every EDayOfTheWeek value, built once as a list so the same sequence is enumerated on
        /// each read.
        /// </summary>
        public IEnumerable<EDayOfTheWeek> DowDays { get; } = Enum.GetValues(typeof(EDayOfTheWeek)).OfType<EDayOfTheWeek>().ToList();

        /// <summary>
        /// Raised by OnDowButtonClicked while it swaps the current label. While raised,
        /// PopulateSelectedDowDisplayName won't overwrite the day the user just picked if the
        /// label-changed handler runs during the swap.
        /// </summary>
        private bool _skipSetSelectedDowName;

        public EditLabelPropertiesViewModel()
        {
            // The label is cached before subscribing, so CurrentLabel has a value even before the
            // first CurrentLabelChangedEvent arrives.
            _currentLabel = LabelService.CurrentLabel;
            SubscribeToEvents();
           
        }

        public event EventHandler LabelObjectNameChanged;
        public event EventHandler CurrentLabelObjectsChanged;
        public event EventHandler LabelObjectSelectDialogChanged;

        /// <summary>
        /// Each ticket holds the token returned by Subscribe; Unsubscribe needs the same token to
        /// detach that handler.
        /// </summary>
        private object CurrentLabelChangedEventTicket { get; set; }
        private object LabelObjectNameEditedEventTicket { get; set; }
        private object LabelObjectNameEditingEventTicket { get; set; }
        private object SelectAllLabelObjectsTicket { get; set; }
        private object  FrameStateChangedEventTicket {  get; set; }
        private object CurrentLabelObjectsChangedTicket { get; set; }
        private object LabelObjectSelectDialogChangedTicket { get; set; }
        private object MeasureUnitChangedTicket { get; set; }
        private object UndoChangedTicket {  get; set; }

        private object LabelObjectErrorSelectedTicket { get; set; }

        /// <summary>
        /// Each subscription's token goes into its own ticket property; UnsubscribeToEvents
        /// releases the same set of events.
        /// </summary>
        private void SubscribeToEvents()
        {
            CurrentLabelChangedEventTicket = EventService.GetEvent<CurrentLabelChangedEvent>()
                .Subscribe(OnCurrentLabelChanged);

            LabelObjectNameEditedEventTicket = EventService.GetEvent<LabelObjectNameEditedEvent>()
                .Subscribe(OnLabelObjectNameEdited);

            LabelObjectNameEditingEventTicket = EventService.GetEvent<LabelObjectNameEditingEvent>()
                .Subscribe(OnLabelObjectNameEditing);

            SelectAllLabelObjectsTicket = EventService.GetEvent<SelectAllLabelObjectsEvent>()
                .Subscribe(OnSelectAllLabelObjects);

            FrameStateChangedEventTicket =  EventService.GetEvent<FrameStateChangedEvent>()
                .Subscribe(OnFrameStateChanged);

            CurrentLabelObjectsChangedTicket = EventService.GetEvent<CurrentLabelObjectsChangedEvent>()
                .Subscribe(OnCurrentLabelObjectsChanged);

            MeasureUnitChangedTicket = EventService.GetEvent<UnitOfMeasurementChangedEvent>()
                .Subscribe(OnMeasureUnitChanged);

            UndoChangedTicket = EventService.GetEvent<UndoServiceStateChangedEvent>()
                .Subscribe(OnUndoChanged);

            LabelObjectSelectDialogChangedTicket = EventService.GetEvent<LabelObjectSelectDialogChangedEvent>()
                .Subscribe(OnLabelObjectSelectDialogChanged);

            LabelObjectErrorSelectedTicket = EventService.GetEvent<LabelObjectErrorSelectedEvent>()
                .Subscribe(OnLabelObjectErrorSelected);
        }

        /// <summary>
        /// Each ticket is checked for null and cleared after unsubscribing, so a second call, such
        /// as a repeated Dispose, does nothing.
        /// </summary>
        private void UnsubscribeToEvents()
        {
            if (CurrentLabelChangedEventTicket != null)
            {
                EventService.GetEvent<CurrentLabelChangedEvent>()
                    .Unsubscribe(CurrentLabelChangedEventTicket);
                CurrentLabelChangedEventTicket = null;
            }

            if (LabelObjectNameEditedEventTicket != null)
            {
                EventService.GetEvent<LabelObjectNameEditedEvent>()
                    .Unsubscribe(LabelObjectNameEditedEventTicket);
                LabelObjectNameEditedEventTicket = null;
            }

            if (LabelObjectNameEditingEventTicket != null)
            {
                EventService.GetEvent<LabelObjectNameEditingEvent>()
                    .Unsubscribe(LabelObjectNameEditingEventTicket);
                LabelObjectNameEditingEventTicket = null;
            }

            if (SelectAllLabelObjectsTicket != null)
            {
                EventService.GetEvent<SelectAllLabelObjectsEvent>()
                    .Unsubscribe(SelectAllLabelObjectsTicket);
                SelectAllLabelObjectsTicket = null;
            }
            if (FrameStateChangedEventTicket != null)
            {
                EventService.GetEvent<FrameStateChangedEvent>()
                    .Unsubscribe(FrameStateChangedEventTicket);
                FrameStateChangedEventTicket = null;
            }
            if (CurrentLabelObjectsChangedTicket != null)
            {
                EventService.GetEvent<CurrentLabelObjectsChangedEvent>()
                    .Unsubscribe(CurrentLabelObjectsChangedTicket);
                CurrentLabelObjectsChangedTicket = null;
            }
            if (LabelObjectSelectDialogChangedTicket != null)
            {
                EventService.GetEvent<LabelObjectSelectDialogChangedEvent>()
                    .Unsubscribe(LabelObjectSelectDialogChangedTicket);
                LabelObjectSelectDialogChangedTicket = null;
            }
            if (MeasureUnitChangedTicket != null)
            {
                EventService.GetEvent<UnitOfMeasurementChangedEvent>()
                    .Unsubscribe(MeasureUnitChangedTicket);
                MeasureUnitChangedTicket = null;
            }
            if (UndoChangedTicket != null)
            {
                EventService.GetEvent<UndoServiceStateChangedEvent>()
                    .Unsubscribe(UndoChangedTicket);
                UndoChangedTicket = null;
            }

            if (LabelObjectErrorSelectedTicket != null)
            {
                EventService.GetEvent<LabelObjectErrorSelectedEvent>().Unsubscribe(LabelObjectErrorSelectedTicket);
                LabelObjectErrorSelectedTicket = null;
            }
        }
        /// <summary>
        /// Refreshes everything that depends on the label. Object names are revalidated, and the
        /// object list is refreshed a second time only when validation reports a name error. If the
        /// new label has a fixed length, its stored inch value is rescaled to the display unit and
        /// passed back through CalculateFixedLength, which clamps it; an English-unit label stored
        /// at 20 inches is saved back as 16.
        /// </summary>
        private void OnCurrentLabelChanged(ILabel<ILayoutManager> label)
        {
            _currentLabel = label;
            OnPropertyChanged("CurrentLabel");
            SelectObjectsVM.ObjectsOnLabelOnPropertyChanged();
            SelectObjectsVM.ObjectNameValidation();
            if(SelectObjectsVM.HaveAnyObjectNameHasError)
            {
                SelectObjectsVM.ObjectsOnLabelOnPropertyChanged();
            }
            OnPropertyChanged("IsDowLabel");
            PopulateSelectedDowDisplayName(label);
            OnPropertyChanged("IsGrowingLabel");
            OnPropertyChanged("HasFixedLength");
            OnPropertyChanged("FixedLengthDisplay");
            if(CurrentLabel != null)
            {
                if(((ISupportsFixedLength)CurrentLabel).HasFixedLength)
                {
                    var fixedLengthSize = ((ISupportsFixedLength)CurrentLabel).FixedLengthValue * LengthRatio;
                    CalculateFixedLength(fixedLengthSize);
                }
            }
        }

        /// <summary>
        /// Picks the first enum value, in enum order, whose name appears in the description; a
        /// description ending "Storage Monday" yields Monday. Casting to the nullable type makes
        /// FirstOrDefault return null when no day matches, which leaves SelectedDowName unchanged.
        /// </summary>
        private void PopulateSelectedDowDisplayName(ILabel<ILayoutManager> label)
        {
            if(!_skipSetSelectedDowName && this.IsDowLabel && !string.IsNullOrWhiteSpace(label.Description))
            {
                var maybeDowName = Enum.GetValues(typeof(EDayOfTheWeek)).Cast<EDayOfTheWeek?>().FirstOrDefault(day => label.Description.Contains(day.ToString()));
                if(maybeDowName.HasValue)
                {
                    SelectedDowName = maybeDowName.Value;
                }
            }
        }
        
        /// <summary>
        /// Revalidates names before refreshing the list so the refreshed rows show the new error
        /// state. Listeners are then told through LabelObjectNameChanged.
        /// </summary>
        private void OnLabelObjectNameEdited(LabelObjectSelectionWrapper wrapper)
        {
            SelectObjectsVM.ObjectNameValidation();
            SelectObjectsVM.ObjectsOnLabelOnPropertyChanged();
            LabelObjectNameChanged?.Invoke(this, null);
        }
        private void OnLabelObjectNameEditing(LabelObjectSelectionWrapper wrapper)
        {
            // Records the name as it was when editing began.
            CurrentEditingLableObjectName = wrapper.LabelObject.Name;
        }
        private void OnSelectAllLabelObjects(bool selected)
        {
            SelectObjectsVM.ChangeAllSelection(selected);
        }
        /// <summary>
        /// Only Selected and Normal states change the list; any other frame state is ignored. The
        /// selection is matched by object name.
        /// </summary>
        private void OnFrameStateChanged(FrameStateChangedPayLoad obj)
        {
            LabelObjectFrameViewModel frame = obj.Sender;
            if (frame != null && (obj.State == EFrameState.Selected || obj.State == EFrameState.Normal))
            {
                SelectObjectsVM.ChangeSelection(frame.LabelObject.Name, obj.State == EFrameState.Selected);
                SelectObjectsVM.ObjectsOnLabelOnPropertyChanged();
                // Deselecting the only object on the label also unchecks "select all", since
                // nothing is selected any more.
                if(obj.State == EFrameState.Normal && SelectObjectsVM.ObjectCount == 1 && SelectObjectsVM.SelectAllChecked)
                {
                    SelectObjectsVM.SelectAllChecked = false;
                }
            }
        }

        private void OnCurrentLabelObjectsChanged(EnumerableCollection<ILabelObject> selectedLabelObjects)
        {
            ResetObjectIsSelect(selectedLabelObjects);
        }

        private void OnLabelObjectSelectDialogChanged(EnumerableCollection<ILabelObject>  selectedLabelObjects)
        {
            ResetObjectIsSelect(selectedLabelObjects);
        }

        /// <summary>
        /// Collects the objects that are already selected plus any object whose name matches the
        /// error object.
        /// </summary>
        private void OnLabelObjectErrorSelected(string oejectName)
        {
            // LabelObjectSelectDialogChanged SelectedLabelObjects might not contain sibling objects
            // but CanvasControlViewModel selects one of the siblings because all siblings highlights (selection frame)
            var _currentLabelObjectswithSiblingSelectedlist = SelectObjectsVM.ObjectsOnLabel.Where(lo => lo.IsSelected || lo.LabelObject.Name == oejectName).ToList();
            // If that covers every object on the label, only the dialog-changed event is raised
            // and the list selection is left as it is.
            if (SelectObjectsVM.ObjectsOnLabel.Count == _currentLabelObjectswithSiblingSelectedlist.Count)
            {
                LabelObjectSelectDialogChanged?.Invoke(this, null);
            }
            else
            {
                // Otherwise the names are mapped back to the service's current label objects, and
                // the list is reset to exactly those objects.
                var selectedLabelObjectNames = _currentLabelObjectswithSiblingSelectedlist.Select(wr => wr.LabelObject.Name).ToHashSet();
                ResetObjectIsSelect(new EnumerableCollection<ILabelObject>(LabelObjectService.CurrentLabelObjects.Where(lo => selectedLabelObjectNames.Contains(lo.Name))));
            }
        }
        /// <summary>
        /// Shared by three handlers: the list's selection is rebuilt first, then listeners are
        /// notified, so they see the updated state.
        /// </summary>
        private void ResetObjectIsSelect(EnumerableCollection<ILabelObject> selectedLabelObjects)
        {
            SelectObjectsVM.ResetObjectIsSelect(selectedLabelObjects);
            LabelObjectSelectDialogChanged?.Invoke(this, null);
        }
        /// <summary>
        /// An undo or redo can change the fixed length, so both bindings that show it are
        /// refreshed.
        /// </summary>
        private void OnUndoChanged(EUndoServiceState state)
        {
            OnMultiPropertyChanged(new string[] { "FixedLengthDisplay", "HasFixedLength" });
        }


        private ILabel<ILayoutManager> _currentLabel;

        public ILabel<ILayoutManager> CurrentLabel
        {
            get { return _currentLabel; }
        }

        private DelegateCommand _clearAllCommand;

        public ICommand ClearAllCommand
        {
            get
            {
                if (_clearAllCommand == null)
                {
                    _clearAllCommand = new DelegateCommand(ClearAll);
                }
                return _clearAllCommand;
            }
        }

        /// <summary>
        /// Wrapping the removal in a transaction makes clearing the whole layout a single undo
        /// step.
        /// </summary>
        private void ClearAll()
        {
            using (UndoService.CreateTransaction())
            {
                _currentLabel.LayoutManager.RemoveAll();
                OnPropertyChanged("CurrentLabel");
            }
        }

        /// <summary>
        /// Null-safe: with no label or label info, the SKU passed on is null.
        /// </summary>
        public bool IsDowLabel => DowStorageLabelHelper.IsDowStorageLabel(CurrentLabel?.LabelInfo?.SKU);

        /* Day Of Week Colorful Printer Labels */
        private EDayOfTheWeek _selectedDowName;

        public EDayOfTheWeek SelectedDowName
        {
            get
            {
                return _selectedDowName;
            }
            set
            {
                SetField(ref _selectedDowName, value);
            }
        }

        /// <summary>
        /// Created on first use, so handlers that run before any binding still reach the same
        /// instance.
        /// </summary>
        private SelectObjectsViewModel _selectObjectsVM;
        public SelectObjectsViewModel SelectObjectsVM
        {
            get => _selectObjectsVM ?? (_selectObjectsVM = new SelectObjectsViewModel(true));
        }

        private DelegateCommand _nameAnObjectsOptionCommand;

        public ICommand NameAnObjectsOptionCommand
        {
            get => _nameAnObjectsOptionCommand ?? (_nameAnObjectsOptionCommand = new DelegateCommand(() => SelectObjectsVM.ObjectsOnLabelOnPropertyChanged()));
        }
        private string _currentEditingLableObjectName;
        public string CurrentEditingLableObjectName
        {
            get => _currentEditingLableObjectName;
            set => SetField(ref _currentEditingLableObjectName, value);
        }
        private DelegateCommand<EDayOfTheWeek> _dowButtonClickedCommand;

        public ICommand DowButtonClickedCommand
        {
            get
            {
                if (_dowButtonClickedCommand == null)
                {
                    _dowButtonClickedCommand = new DelegateCommand<EDayOfTheWeek>(OnDowButtonClicked);
                }
                return _dowButtonClickedCommand;
            }
        }

        /// <summary>
        /// The clicked day is stored first, because GetDowLabelToChange builds the target
        /// description from SelectedDowName.
        /// </summary>
        private void OnDowButtonClicked(EDayOfTheWeek dowValue)
        {
            SelectedDowName = dowValue;

            ILabel<ILayoutManager> newLabel = GetDowLabelToChange();
            
            _skipSetSelectedDowName = true;
            // If no matching template exists, the current label stays as it is, but the selected
            // day still changes.
            if (newLabel != null)
            {
                // The replacement label takes the old label's border settings before it becomes
                // current.
                LabelService.CurrentLabel = GetLabelUpdatedBorderContext(newLabel);
                // Publishing an empty collection clears the object selection for the new label.
                EventService.GetEvent<CurrentLabelObjectsChangedEvent>()
                    .Publish(new EnumerableCollection<ILabelObject>());
            }
            _skipSetSelectedDowName = false;
        }

        /// <summary>
        /// Looks for the day template with the same orientation as the current label. For a
        /// standard label and Tuesday, it matches the description "DYMO Label Day of the Week
        /// Storage Tuesday". Shot labels use their own prefix, so they switch only to other Shot
        /// templates. It returns null if there is no template service, no templates, or no match.
        /// </summary>
        private ILabel<ILayoutManager> GetDowLabelToChange()
        {
            IEnumerableCollection<ILabel<ILayoutManager>> relatedDowLabels = LabelTemplateService?.GetTemplatesForAppAndLabel("DowStorage", CurrentLabel.LabelInfo, true);

            string labelDescription = "DYMO Label Day of the Week Storage ";
            
            // This is a fix for Shot labels as the label description is "DYMO Label Day of the Week Storage Shot "
            if (CurrentLabel?.Description?.Contains("DYMO Label Day of the Week Storage Shot ") ?? false)
            {
                labelDescription = "DYMO Label Day of the Week Storage Shot ";
            }
            
            labelDescription += SelectedDowName.ToString();

            return relatedDowLabels?.FirstOrDefault(label => label.Description == labelDescription && 
                                                         label.Orientation == CurrentLabel.Orientation);
        }

        /// <summary>
        /// Unlike PopulateSelectedDowDisplayName, this always assigns a day. Sunday is the fallback
        /// when the description names none, and Description must not be null.
        /// </summary>
        public void OpenExistingDowLabel()
        {
            EDayOfTheWeek currentDay = EDayOfTheWeek.Sunday;
            string labelDescription = CurrentLabel.Description;

            foreach (EDayOfTheWeek day in Enum.GetValues(typeof(EDayOfTheWeek)))
            {
                if (labelDescription.Contains(day.ToString()))
                {
                    currentDay = day;
                    break;
                }
            }

            SelectedDowName = currentDay;
        }

        /// <summary>
        /// Changes newLabel itself: four border properties are copied from the current label, and
        /// the same instance is returned.
        /// </summary>
        private ILabel<ILayoutManager> GetLabelUpdatedBorderContext(ILabel<ILayoutManager> newLabel)
        {
            // Set the borcder context for the newly loaded label
            ((ISupportsBorder)newLabel).ShowBorder =      ((ISupportsBorder)CurrentLabel).ShowBorder;
            ((ISupportsBorder)newLabel).BorderColor =     ((ISupportsBorder)CurrentLabel).BorderColor;
            ((ISupportsBorder)newLabel).BorderStyle =     ((ISupportsBorder)CurrentLabel).BorderStyle;
            ((ISupportsBorder)newLabel).BorderThickness = ((ISupportsBorder)CurrentLabel).BorderThickness;

            return newLabel;
        }

        public bool IsGrowingLabel => CurrentLabel?.LayoutManager is IGrowingDynamicLayoutManager;

        /// <summary>
        /// Multiplier from stored inches to display units; for example, 2 inches shows as 50.8 in
        /// metric and 2 in English.
        /// </summary>
        private float LengthRatio => DesktopPreferenceService.CurrentMeasurementType == EMeasurementType.Metric
            ? RATIO_INCH_MM
            : 1f;

        /// <summary>
        /// Clamp bounds for fixed-length input. Which pair applies depends on the current
        /// measurement type, and the bounds are given in that unit before any conversion to inches.
        /// </summary>
        private const float MIN_LENGTH_INCH = 1.6f;
        private const float MAX_LENGTH_INCH = 16f;
        private const int MIN_LENGTH_MM = 40;
        private const int MAX_LENGTH_MM = 400;
        private const float RATIO_INCH_MM = 25.4f;

        public string LabelLengthTitle => DesktopPreferenceService.CurrentMeasurementType == EMeasurementType.English
            ? Resources.Localization.EditPropertiesLoc.LabelLengthInch
            : Resources.Localization.EditPropertiesLoc.LabelLengthMM;

        /// <summary>
        /// The getter returns false when there is no label. The setter returns early when the value
        /// is unchanged, so no recalculation or undo transaction happens.
        /// </summary>
        public bool HasFixedLength
        {
            get => ((ISupportsFixedLength) CurrentLabel)?.HasFixedLength ?? false;
            set
            {
                if (((ISupportsFixedLength)CurrentLabel).HasFixedLength == value)
                {
                    return;
                }

                ((ISupportsFixedLength)CurrentLabel).HasFixedLength = value;
                // When the flag is set, the current label width is taken as the starting fixed
                // length. It is scaled to display units and then clamped.
                CalculateFixedLength(CurrentLabel.LabelSize.Width * LengthRatio);
                // When fixed length is turned off on a growing layout, the layout is asked to grow
                // again to fit its content.
                if (!value && CurrentLabel.LayoutManager is IGrowingDynamicLayoutManager dynamicLayoutManager)
                {
                    dynamicLayoutManager.GrowLayoutToContain(null);
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The stored inch value is shown in the display unit with at most one decimal; 1.6 inches
        /// in metric gives 40.64, shown as "40.6". A missing label shows "0".
        /// </summary>
        public string FixedLengthDisplay => ((((ISupportsFixedLength) CurrentLabel)?.FixedLengthValue ?? 0f) * LengthRatio).ToString("0.#");

        private DelegateCommand<string> _updateFixedValueCommand;
        public ICommand UpdateFixedValueCommand => _updateFixedValueCommand ??
                                                   (_updateFixedValueCommand = new DelegateCommand<string>(OnUpdateFixedValueCommand));

        /// <summary>
        /// A null argument is ignored. Text that doesn't parse as a float falls back to the minimum
        /// for the current unit, so in metric, "abc" becomes 40 mm.
        /// </summary>
        private void OnUpdateFixedValueCommand(string obj)
        {
            if (obj == null)
            {
                return;
            }

            if (float.TryParse(obj, out float newVal))
            {
                CalculateFixedLength(newVal);
                return;
            }

            CalculateFixedLength(DesktopPreferenceService.CurrentMeasurementType == EMeasurementType.Metric ? MIN_LENGTH_MM : MIN_LENGTH_INCH);
        }

        /// <summary>
        /// The input must be in the current display unit. It is clamped to that unit's range, then
        /// converted to inches when metric is on; for example, 500 mm clamps to 400 and is stored
        /// as about 15.75 inches. English input such as 0.5 is clamped to 1.6. The stored value,
        /// the layout correction and the display refresh all happen inside one undo transaction, so
        /// they undo together.
        /// </summary>
        private void CalculateFixedLength(float value)
        {
            using (UndoService.CreateTransaction())
            {
                bool metricOn = DesktopPreferenceService.CurrentMeasurementType == EMeasurementType.Metric;
                float minValue = metricOn ? MIN_LENGTH_MM : MIN_LENGTH_INCH;
                float maxValue = metricOn ? MAX_LENGTH_MM : MAX_LENGTH_INCH;
                float correctedValue = Math.Max(minValue, Math.Min(maxValue, value));

                if (metricOn)
                {
                    correctedValue /= RATIO_INCH_MM;
                }

                ((ISupportsFixedLength)CurrentLabel).FixedLengthValue = correctedValue;

                // Layouts that support correction adjust their objects to the new length.
                if (CurrentLabel.LayoutManager is ISupportsLayoutCorrection correction)
                {
                    correction.CorrectLabelObjects();
                }

                OnPropertyChanged("FixedLengthDisplay");
            }
        }

        /// <summary>
        /// A fixed length is re-saved from its scaled value using the current unit ratio. It is
        /// then clamped again, and the unit title refreshes either way.
        /// </summary>
        private void OnMeasureUnitChanged(EMeasurementType type)
        {
            if (((ISupportsFixedLength)CurrentLabel)?.HasFixedLength ?? false)
            {
                CalculateFixedLength(((ISupportsFixedLength)CurrentLabel).FixedLengthValue * LengthRatio);
            }
            OnPropertyChanged("LabelLengthTitle");
        }

        /// <summary>
        /// Dispose must be called to release the event subscriptions.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeToEvents();
        }
    }
}
