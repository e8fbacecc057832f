/*
 * Drives the macOS options panel for a date/time label object, covering date and time format
 * choice, show-date and show-time switches, prefix and suffix text, and pickers for a static date
 * and time. State is split between two sources. VM supplies the show flags and static-mode flags,
 * and CurrentLabelObject holds the format, the 24-hour flag, the prefix, the postfix and
 * StaticDateTime. The format item lists are built once in the constructor. After the view loads,
 * the base-class overrides style the controls, subscribe the event handlers and build the
 * bindings. Replacing CurrentLabelObject rebuilds every binding and re-syncs the switches. The
 * toggle handlers keep at least one of date or time shown, and Dispose removes the event
 * subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppKit;
using CoreAnimation;
using DYMO.Application.Mac;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.Converters;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using DYMO.LabelAPI;
using EFontStyle = DYMO.Application.Mac.Styles.EFontStyle;
using DYMO.LabelAPI.Interfaces;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.ViewControllers.Shared
{
    [Register ("DateTimeOptionsViewController")]
    public class DateTimeOptionsViewController : BaseViewController
    {
        /// <summary>
        /// Token returned by the event service's Subscribe; it is needed to unsubscribe, and it is
        /// reset to null once released so the release happens only once.
        /// </summary>
        private object _windowMouseEventTicket;

        private DateTimeLabelObjectViewModel _vm;
        private IDateTimeObject _currentLabelObject;

        /// <summary>
        /// True from the moment SubscribeEventsChanged runs until Dispose unsubscribes; it stops a
        /// repeated SetControlProperties call from attaching every handler a second time.
        /// </summary>
        private bool EventsCheckSubcribed;

        public DateTimeLabelObjectViewModel VM
        {
            get { return _vm; }
            // The value must not be null, because Equals is called on it. An equal value is
            // ignored, and a new one is only stored, with no rebinding; VM's bindings are created
            // in InitBindings.
            set 
            {
                if (!value.Equals(_vm))
                {
                    _vm = value;
                }     
            }
        }

        public IDateTimeObject CurrentLabelObject
        {
            get { return _currentLabelObject; }
            // The value must not be null, because Equals is called on it. A different object
            // triggers InitBindings, which does nothing until the view is loaded, and then a
            // resync of switches and combo selections from the new object. Setting an equal object
            // changes nothing.
            set 
            {
                if (!value.Equals(_currentLabelObject))
                 {
                    _currentLabelObject = value;
                    InitBindings();
                    if (ViewLoaded)
                        RefreshCheckedItems();
                 }
            }
        }

        /// <summary>
        /// Format items shared by the combo boxes, their converters and RefreshCheckedItems; the
        /// selected item is always looked up in these same lists.
        /// </summary>
        IEnumerable<DateTimeFormatItem> timeItems,dateItems;

        /// <summary>
        /// Each of the three construction paths calls Initialize, so the item lists exist however
        /// the controller is created.
        /// </summary>
        public DateTimeOptionsViewController (NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public DateTimeOptionsViewController (NSCoder coder) : base(coder)
        {            
            Initialize();
        }
        
        /// <summary>
        /// Loads the "DateTimeOptions" nib from the main bundle.
        /// </summary>
        public DateTimeOptionsViewController () : base("DateTimeOptions", NSBundle.MainBundle)
        {
            Initialize();
        }

        /// <summary>
        /// Runs before any view or binding exists, so InitBindings and RefreshCheckedItems can rely
        /// on both lists being filled.
        /// </summary>
        void Initialize()
        {
            dateItems = GetListOfDates();
            timeItems = GetListOfTimes();
        }

        /// <summary>
        /// Sets localized captions and styles on the outlets, so it must run after the nib has
        /// connected them. It also performs the one-time event subscription, which dereferences VM,
        /// so VM has to be assigned before this runs.
        /// </summary>
        protected override void SetControlProperties()
        {

            base.SetControlProperties();

            _lbShowDate.StringValue = EditPropertiesLoc.ShowDate;
            _lbShowDate.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
            _lbShowtime.StringValue = EditPropertiesLoc.ShowTime;
            _lbShowtime.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
            _lblShowPrefix.StringValue = EditPropertiesLoc.AddPrefix;
            _lblShowPrefix.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
            _lblShowPostfix.StringValue = EditPropertiesLoc.AddSuffix;
            _lblShowPostfix.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
            _lblStaticDateTime.StringValue = EditPropertiesLoc.StaticDateAndTime;
            _lblStaticDateTime.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
            _textfieldAddPrefix.SetStyle(NSTextFieldExtension.EStyles.DYMOTextBox);
            _textfieldAddPrefix.FocusRingType = NSFocusRingType.None;
            // The view has to be layer-backed before Layer can be used; setting WantsLayer creates
            // that layer, and only then is the corner radius applied.
            _textfieldAddPrefix.WantsLayer=true;
            _textfieldAddPrefix.Layer.CornerRadius=3;
            _textfieldAddPostfix.SetStyle(NSTextFieldExtension.EStyles.DYMOTextBox);
            _textfieldAddPostfix.FocusRingType = NSFocusRingType.None;
            _textfieldAddPostfix.WantsLayer=true;
            _textfieldAddPostfix.Layer.CornerRadius=3;

            _lblDateFormat.StringValue = EditPropertiesLoc.DateFormat;
            _lblTimeFormat.StringValue = EditPropertiesLoc.TimeFormat;

            _lblStaticTime.StringValue = EditPropertiesLoc.Time;
            _lblStaticTime.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
            _staticTimePicker.Cell.Font = UIFonts.UIFont(EFontStyle.SmallBodyNormalStyle);
            _staticTimePicker.Cell.Bordered = true;
            _staticTimePicker.Cell.Editable = true;
            _staticTimePicker.Cell.BackgroundColor = NSColor.White;
            _staticTimePicker.Cell.TextColor = UIColors.TextColor;

            _lblStaticDate.StringValue = EditPropertiesLoc.Date;
            _lblStaticDate.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
            _staticDatePicker.Cell.Font = UIFonts.UIFont(EFontStyle.SmallBodyNormalStyle);
            _staticDatePicker.Cell.Bordered = true;
            _staticDatePicker.Cell.Editable = true;
            _staticDatePicker.Cell.BackgroundColor = NSColor.White;
            _staticDatePicker.Cell.TextColor = UIColors.TextColor;

            _staticDatePicker.PresentsCalendarOverlay = true;
            // The setting is written through key-value coding by its string name, so a misspelled
            // key only shows up at run time.
            _staticDatePicker.SetValueForKey(NSObject.FromObject(true), new NSString("forcesLeadingZeroes"));

            // The flag keeps the handlers attached once per controller, whatever the number of
            // calls; Dispose clears it after detaching.
            if (!EventsCheckSubcribed)
            {
                SubscribeEventsChanged();
                EventsCheckSubcribed = true;
            }

        }

        /// <summary>
        /// Bindings are rebuilt here, but the controls are resynced only when both the label object
        /// and VM are present. RefreshCheckedItems reads members of both objects.
        /// </summary>
        protected override void InitializeBindings()
        {
            InitBindings();
            if (CurrentLabelObject != null && VM != null)
                RefreshCheckedItems();
        }


        /// <summary>
        /// Rebuilds the full binding set against the current VM and CurrentLabelObject. It is
        /// skipped before the view loads, because the outlets are not connected yet. ClearBindings
        /// runs first, so after a label object swap no binding still targets the previous object.
        /// </summary>
        private void InitBindings()
        {
            if (ViewLoaded)
            {
                ClearBindings();

                // Links VM.ShowDate to the show-date switch; the switch handlers below change this
                // same Checked value.
                Bindings.Add(Binding<bool>.Create().FromSource(VM, "ShowDate")
                                    .ToDestination(_tgShowDate, "Checked")
                                    .Bind()); 

                // The combo box gets dateItems with StringDateFormat as the text it displays. The
                // converter receives the same list, so the label's Format value is mapped to one
                // of these exact instances, and the user's choice is written back when the combo
                // raises OnValueChanged.
                _cbDates.SetDataSource("StringDateFormat", this.dateItems);
                var dateConverter = new DateFormatEnumConveter(dateItems);
                Bindings.Add(Binding<DateTimeFormatItem>.Create().FromSource(this.CurrentLabelObject, "Format")
                                        .ToDestination(_cbDates, "SelectedItem")
                                        .OnDestinationEvent(_cbDates, "OnValueChanged")
                                        .WithConverter(dateConverter)
                                        .Bind());

                // With InverseBoolConverter, a checked switch gives Hidden = false. Turning Show
                // Date off therefore hides both the date format combo and its caption; OneWay
                // means visibility never writes back to the switch.
                Bindings.Add(Binding<bool>.Create().FromSource(_tgShowDate, "Checked")
                                    .ToDestination(_cbDates, "Hidden")
                                    .WithConverter(new InverseBoolConverter())
                                    .OneWay()
                                    .Bind()); 
                Bindings.Add(Binding<bool>.Create().FromSource(_tgShowDate, "Checked")
                                    .ToDestination(_lblDateFormat, "Hidden")
                                    .WithConverter(new InverseBoolConverter())
                                    .OneWay()
                                    .Bind()); 

                Bindings.Add(Binding<bool>.Create().FromSource(VM, "ShowTime")
                                    .ToDestination(_tgShowTime, "Checked")
                                    .Bind()); 



                // The time combo binds a bool, not a format, because timeItems holds just two
                // entries keyed by Is24Hrs. The converter picks the entry whose flag matches
                // Use24HourTime and reads the flag back when the user chooses.
                this._cbTimes.SetDataSource("StringTimeFormat", this.timeItems);
                var timeConverter = new TimeFormatBoolConverter(timeItems);
                Bindings.Add(Binding<DateTimeFormatItem>.Create().FromSource(this.CurrentLabelObject, "Use24HourTime")
                                        .ToDestination(_cbTimes, "SelectedItem")
                                        .OnDestinationEvent(_cbTimes, "OnValueChanged")
                                        .WithConverter(timeConverter)
                                        .Bind());

                Bindings.Add(Binding<bool>.Create().FromSource(_tgShowTime, "Checked")
                                    .ToDestination(_lblTimeFormat, "Hidden")
                                    .WithConverter(new InverseBoolConverter())
                                    .OneWay()
                                    .Bind()); 
                Bindings.Add(Binding<bool>.Create().FromSource(_tgShowTime, "Checked")
                                    .ToDestination(_cbTimes, "Hidden")
                                    .WithConverter(new InverseBoolConverter())
                                    .OneWay()
                                    .Bind()); 

                #region Static Date Time Binding.
                // This group drives static-mode controls purely from VM flags. Each picker and its
                // caption are hidden when the VM reports that part of the static value as not
                // shown.
                Bindings.Add(Binding<string>.Create().FromSource(VM, "StaticDateTimeText")
                                    .ToDestination(_lblStaticDateTime, "StringValue")
                                    .Bind());

                Bindings.Add(Binding<bool>.Create().FromSource(VM, "IsStatic")
                                    .ToDestination(_tgStaticDateTime, "Checked")
                                    .Bind());

                Bindings.Add(Binding<bool>.Create().FromSource(VM, "ShowStaticTime")
                                    .ToDestination(_staticTimePicker, "Hidden")
                                    .WithConverter(new InverseBoolConverter())
                                    .Bind());

                Bindings.Add(Binding<bool>.Create().FromSource(VM, "ShowStaticTime")
                                    .ToDestination(_lblStaticTime, "Hidden")
                                    .WithConverter(new InverseBoolConverter())
                                    .Bind());

                Bindings.Add(Binding<bool>.Create().FromSource(VM, "ShowStaticDate")
                                    .ToDestination(_staticDatePicker, "Hidden")
                                    .WithConverter(new InverseBoolConverter())
                                    .Bind());

                Bindings.Add(Binding<bool>.Create().FromSource(VM, "ShowStaticDate")
                                    .ToDestination(_lblStaticDate, "Hidden")
                                    .WithConverter(new InverseBoolConverter())
                                    .Bind());

               

                #endregion

                // The time picker's locale is derived from Use24HourTime, so the picker's display
                // follows the same 24-hour setting as the time format combo.
                Bindings.Add(Binding<NSLocale>.Create().FromSource(CurrentLabelObject, "Use24HourTime")
                                .ToDestination(_staticTimePicker, "Locale")
                                .WithConverter(new TimePickerLocaleConverter())
                                .Bind());

                // Both pickers bind two-way to the single StaticDateTime value, one for its time
                // part and one for its date part, with DateTime and NSDate converted in each
                // direction.
                Bindings.Add(Binding<NSDate>.Create().FromSource(CurrentLabelObject, "StaticDateTime")
                                .ToDestination(_staticTimePicker, "DateValue")
                                .WithConverter(new DateTimeToNSDateConverter())
                                .TwoWay()
                                .Bind());
                Bindings.Add(Binding<NSDate>.Create().FromSource(CurrentLabelObject, "StaticDateTime")
                                .ToDestination(_staticDatePicker, "DateValue")
                                .WithConverter(new DateTimeToNSDateConverter())
                                .TwoWay()
                                .Bind());

                // The prefix and suffix switches only control whether their text fields are
                // visible. The text itself binds separately to Prefix and Postfix on the label
                // object.
                Bindings.Add(Binding<bool>.Create().FromSource(_tgswitchPrefix, "Checked")
                                    .ToDestination(_textfieldAddPrefix, "Hidden")
                                    .WithConverter(new InverseBoolConverter())
                                    .OneWay()
                                    .Bind());

                Bindings.Add(
                    Binding<string>.Create().FromSource(CurrentLabelObject, "Prefix")
                                    .ToDestination(_textfieldAddPrefix, "StringValue")
                                    .Quiet()
                                    .Bind());

                Bindings.Add(Binding<bool>.Create().FromSource(_tgswitchPostfix, "Checked")
                                    .ToDestination(_textfieldAddPostfix, "Hidden")
                                    .WithConverter(new InverseBoolConverter())
                                    .OneWay()
                                    .Bind());

                Bindings.Add(
                    Binding<string>.Create().FromSource(CurrentLabelObject, "Postfix")
                                    .ToDestination(_textfieldAddPostfix, "StringValue")
                                    .Quiet()
                                    .Bind());
            }
        }

        #region Time and Date Items
        /// <summary>
        /// Yields one item per EDateFormat value, in the order Enum.GetValues returns them, with
        /// display text from DateFormatConverter. Adding a value to the enum adds a combo entry
        /// with no change here.
        /// </summary>
        private IEnumerable<DateTimeFormatItem> GetListOfDates()
        {
            var dates = new List<DateTimeFormatItem>();
            foreach (EDateFormat eItem in Enum.GetValues(typeof(EDateFormat)))
            {
                dates.Add(new DateTimeFormatItem(eItem, DateFormatConverter.Convert(eItem)));
            }

            return dates;
        }

        /// <summary>
        /// Exactly two items, false first and then true. The text for each comes from
        /// BoolTo24HourTimeConverter, so the combo and the converter agree on which entry means
        /// 24-hour time.
        /// </summary>
        private IEnumerable<DateTimeFormatItem> GetListOfTimes()
        {
            return new List<DateTimeFormatItem>
            {
                new DateTimeFormatItem(false,BoolTo24HourTimeConverter.Convert(false)),
                new DateTimeFormatItem(true,BoolTo24HourTimeConverter.Convert(true))
            };
        }

        #endregion

        #region event Handlers.

        /// <summary>
        /// Attaches the toggle and combo handlers, the VM popup events and the window mouse event.
        /// Each one has a matching detach in UnSubscribeEventsChanged, which Dispose calls, so the
        /// two lists must be kept in step.
        /// </summary>
        private void SubscribeEventsChanged()
        {

            this._tgShowDate.OnValueChanged += ShowDateOnValueChanged;
            this._tgShowTime.OnValueChanged += ShowTimeOnValueChanged;
            this._tgswitchPrefix.OnValueChanged += SwitchPrefixOnValueChanged;
            this._tgswitchPostfix.OnValueChanged += SwitchPostfixOnValueChanged;
           
            _cbDates.OnValueChanged += DateFormat_OnValueChanged;
            _cbTimes.OnValueChanged += TimeFormat_OnValueChanged;

            VM.DatePopupSelectionChanged += ViewModel_DatePopupSelectionChanged;
            VM.TimePopupSelectionChanged += ViewModel_TimePopupSelectionChanged;

            _windowMouseEventTicket = EventService.GetEvent<Mac.DYMOEvents.WindowMouseEvent>().Subscribe(OnMainWindowMouseEvent);
        }

        /// <summary>
        /// Mirror of SubscribeEventsChanged. VM is dereferenced again, so it must still be set at
        /// dispose time, and the mouse ticket is released only if one was taken.
        /// </summary>
        private void UnSubscribeEventsChanged()
        {
            _tgShowDate.OnValueChanged -= ShowDateOnValueChanged;
            this._tgShowTime.OnValueChanged -= ShowTimeOnValueChanged;
            this._tgswitchPrefix.OnValueChanged -= SwitchPrefixOnValueChanged;
            this._tgswitchPostfix.OnValueChanged -= SwitchPostfixOnValueChanged;
            _cbDates.OnValueChanged -= DateFormat_OnValueChanged;
            _cbTimes.OnValueChanged -= TimeFormat_OnValueChanged;

            VM.DatePopupSelectionChanged -= ViewModel_DatePopupSelectionChanged;
            VM.TimePopupSelectionChanged -= ViewModel_TimePopupSelectionChanged;

            if (_windowMouseEventTicket != null)
            {
                EventService.GetEvent<Mac.DYMOEvents.WindowMouseEvent>().Unsubscribe(_windowMouseEventTicket);
                _windowMouseEventTicket = null;
            }
        }

        private void TimeFormat_OnValueChanged(object sender, EventArgs e)
        {
            if (sender is DateFormatComboBox)
            {
                var selectedFormat = (sender as DateFormatComboBox).SelectedItem as DateTimeFormatItem;
            }
        }

        private void DateFormat_OnValueChanged(object sender, EventArgs e)
        {
            if (sender is DateFormatComboBox)
            {
                var selectedFormat = (sender as DateFormatComboBox).SelectedItem as DateTimeFormatItem;
            }
        }

        private void OnMainWindowMouseEvent(NSEvent theEvent)
        { 
            if (theEvent.Type == NSEventType.LeftMouseDown)
            {

            }
        }

        /// <summary>
        /// Turning Show Date off forces Show Time on and unhides the time combo and caption
        /// directly. The date and time switches therefore cannot both end up off. Example: date off
        /// with time already on leaves time on; turning date off while time is off turns time back
        /// on.
        /// </summary>
        private void ShowDateOnValueChanged(object sender, EventArgs e)
        {
            if (!_tgShowDate.Checked)
            {
                this._tgShowTime.Checked = true;
                _cbTimes.Hidden=false;
                this._lblTimeFormat.Hidden=false;              
            }
        }

        /// <summary>
        /// Mirror of the date handler: turning Show Time off forces Show Date on and unhides the
        /// date combo and its caption.
        /// </summary>
        private void ShowTimeOnValueChanged(object sender, EventArgs e)
        {
            if (!_tgShowTime.Checked)
            {
                this._tgShowDate.Checked = true;
                _cbDates.Hidden=false;
                this._lblDateFormat.Hidden=false;
            }
        }

        /// <summary>
        /// Switching the prefix off empties the label object's Prefix, so turning the switch back
        /// on starts with blank text rather than restoring the old text.
        /// </summary>
        private void SwitchPrefixOnValueChanged(object sender, EventArgs e)
        {
            if (!_tgswitchPrefix.Checked)
            {
                CurrentLabelObject.Prefix = string.Empty;
            }
        }

        /// <summary>
        /// Same rule as the prefix switch: switching the suffix off empties the label object's
        /// Postfix.
        /// </summary>
        private void SwitchPostfixOnValueChanged(object sender, EventArgs e)
        {
            if (!_tgswitchPostfix.Checked)
            {
                CurrentLabelObject.Postfix = string.Empty;
            }
        }

        /// <summary>
        /// Pushes current object and VM state into the controls that the bindings alone do not set
        /// up. Both CurrentLabelObject and VM must be non-null here.
        /// </summary>
        private void RefreshCheckedItems()
        {
            // Switch state comes from whether text exists. Example: a Prefix of "No. " gives a
            // checked switch, a visible field and that text. A null Prefix gives an unchecked
            // switch, an empty string in the field and a hidden field.
            _tgswitchPrefix.Checked = !string.IsNullOrEmpty(CurrentLabelObject.Prefix);
            _textfieldAddPrefix.StringValue = CurrentLabelObject.Prefix ?? string.Empty;
            _textfieldAddPrefix.Hidden = string.IsNullOrEmpty(CurrentLabelObject.Prefix);

            _tgswitchPostfix.Checked = !string.IsNullOrEmpty(CurrentLabelObject.Postfix);
            _textfieldAddPostfix.StringValue = CurrentLabelObject.Postfix ?? string.Empty;
            _textfieldAddPostfix.Hidden = string.IsNullOrEmpty(CurrentLabelObject.Postfix);

            _tgShowDate.Checked = VM.ShowDate; 
            _tgShowTime.Checked = VM.ShowTime;

            // A combo is re-selected only if it already has a selection; an empty combo stays
            // empty. If no item matches the object's Format, FirstOrDefault returns null and the
            // selection is cleared.
            if (_cbDates.SelectedItem != null)
            {
                _cbDates.SelectedItem = dateItems.FirstOrDefault(f => f.DateFormat == CurrentLabelObject.Format);
            }

            if (_cbTimes.SelectedItem != null)
            {
                // Matches on the 24-hour flag; because timeItems covers both false and true, a
                // match is always found here.
                _cbTimes.SelectedItem = timeItems.FirstOrDefault(f => f.Is24Hrs == CurrentLabelObject.Use24HourTime);
            }
        }

        /// <summary>
        /// Exported under this selector so an action connected in the nib can reach it.
        /// </summary>
        [Export ("DatePickerAction:")]
        private void DatePickerAction (NSDatePicker picker)
        {
            var obtainedValue = picker.DateValue;
            SetLabelObjectSelectedDateTime (picker.DateValue);
        }

        /// <summary>
        /// Exported under this selector so an action connected in the nib can reach it.
        /// </summary>
        [Export ("TimePickerAction:")]
        private void TimePickerAction (NSDatePicker picker)
        {
            SetLabelObjectSelectedDateTime (picker.DateValue);
        }

        private void SetLabelObjectSelectedDateTime(NSDate dateValue)
        {
        }

        #endregion

        #region ViewModel event Handlers

        private void ViewModel_DatePopupSelectionChanged(object sender, EventArgs e)
        {

        }

        private void ViewModel_TimePopupSelectionChanged(object sender, EventArgs e)
        {
        
        }

        #endregion


        /// <summary>
        /// Detaches handlers only for a managed dispose and only if they were attached. Clearing
        /// the flag makes a second dispose skip unsubscribing. The base dispose runs in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) 
            {
                if (EventsCheckSubcribed)
                {
                    UnSubscribeEventsChanged();
                    EventsCheckSubcribed = false;
                }
            }

            base.Dispose(disposing);
        }

        #region Outlets

        /// <summary>
        /// Outlets are filled in by the nib loader when the view loads and stay null before that,
        /// which is why the binding and styling code waits for ViewLoaded.
        /// </summary>
        [Outlet]
        private NSLayoutConstraint _cbdateHeightConst { get; set; }

        [Outlet]
        private DateFormatComboBox _cbDates { get; set; }

        [Outlet]
        private NSLayoutConstraint _cbtimeHeightConst { get; set; }

        [Outlet]
        private DateFormatComboBox _cbTimes { get; set; }

        [Outlet]
        private NSLayoutConstraint _datePickerHeightConst { get; set; }

        [Outlet]
        private NSTextField _datePickerTextField { get; set; }

        [Outlet]
        private NSTextField _lblDateFormat { get; set; }

        [Outlet]
        private NSLayoutConstraint _lblDateFormatHeightConst { get; set; }

        [Outlet]
        private NSTextField _lblSelectDate { get; set; }

        [Outlet]
        private NSLayoutConstraint _lblSelectDateHeightConst { get; set; }

        [Outlet]
        private NSTextField _lblSelectTime { get; set; }

        [Outlet]
        private NSLayoutConstraint _lblSelectTimeHeightConst { get; set; }

        [Outlet]
        private NSTextField _lblShowPostfix { get; set; }

        [Outlet]
        private NSTextField _lblShowPrefix { get; set; }

        [Outlet]
        private NSTextField _lblStaticDate { get; set; }

        [Outlet]
        private NSTextField _lblStaticDateTime { get; set; }

        [Outlet]
        private NSTextField _lblStaticTime { get; set; }

        [Outlet]
        private NSTextField _lblTimeFormat { get; set; }

        [Outlet]
        private NSLayoutConstraint _lblTimeFormatHeightConst { get; set; }

        [Outlet]
        private NSTextField _lbShowDate { get; set; }

        [Outlet]
        private NSTextField _lbShowtime { get; set; }

        [Outlet]
        private NSLayoutConstraint _postfixHeightConst { get; set; }

        [Outlet]
        private NSLayoutConstraint _prefixHeightConst { get; set; }

        [Outlet]
        private NSDatePicker _staticDatePicker { get; set; }

        [Outlet]
        private NSDatePicker _staticTimePicker { get; set; }

        [Outlet]
        private NSTextField _textfieldAddPostfix { get; set; }

        [Outlet]
        private NSTextField _textfieldAddPrefix { get; set; }

        [Outlet]
        private ToggleSwitch _tgShowDate { get; set; }

        [Outlet]
        private ToggleSwitch _tgShowTime { get; set; }

        [Outlet]
        private ToggleSwitch _tgStaticDateTime { get; set; }

        [Outlet]
        private ToggleSwitch _tgswitchPostfix { get; set; }

        [Outlet]
        private ToggleSwitch _tgswitchPrefix { get; set; }

        [Outlet]
        private NSLayoutConstraint _timePickerHeightConst { get; set; }

        [Outlet]
        private NSTextField _timePickerTextField { get; set; }

        /// <summary>
        /// Disposes each connected outlet and sets its reference to null. An outlet that is already
        /// null is skipped, so calling this twice does no harm.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_lblStaticTime != null)
            {
                _lblStaticTime.Dispose();
                _lblStaticTime = null;
            }

            if (_lblStaticDate != null)
            {
                _lblStaticDate.Dispose();
                _lblStaticDate = null;
            }

            if (_cbdateHeightConst != null)
            {
                _cbdateHeightConst.Dispose();
                _cbdateHeightConst = null;
            }

            if (_cbDates != null)
            {
                _cbDates.Dispose();
                _cbDates = null;
            }

            if (_cbtimeHeightConst != null)
            {
                _cbtimeHeightConst.Dispose();
                _cbtimeHeightConst = null;
            }

            if (_cbTimes != null)
            {
                _cbTimes.Dispose();
                _cbTimes = null;
            }

            if (_datePickerHeightConst != null)
            {
                _datePickerHeightConst.Dispose();
                _datePickerHeightConst = null;
            }

            if (_datePickerTextField != null)
            {
                _datePickerTextField.Dispose();
                _datePickerTextField = null;
            }

            if (_lblDateFormat != null)
            {
                _lblDateFormat.Dispose();
                _lblDateFormat = null;
            }

            if (_lblDateFormatHeightConst != null)
            {
                _lblDateFormatHeightConst.Dispose();
                _lblDateFormatHeightConst = null;
            }

            if (_lblSelectDate != null)
            {
                _lblSelectDate.Dispose();
                _lblSelectDate = null;
            }

            if (_lblSelectDateHeightConst != null)
            {
                _lblSelectDateHeightConst.Dispose();
                _lblSelectDateHeightConst = null;
            }

            if (_lblSelectTime != null)
            {
                _lblSelectTime.Dispose();
                _lblSelectTime = null;
            }

            if (_lblSelectTimeHeightConst != null)
            {
                _lblSelectTimeHeightConst.Dispose();
                _lblSelectTimeHeightConst = null;
            }

            if (_lblShowPostfix != null)
            {
                _lblShowPostfix.Dispose();
                _lblShowPostfix = null;
            }

            if (_lblShowPrefix != null)
            {
                _lblShowPrefix.Dispose();
                _lblShowPrefix = null;
            }

            if (_lblStaticDateTime != null)
            {
                _lblStaticDateTime.Dispose();
                _lblStaticDateTime = null;
            }

            if (_lblTimeFormat != null)
            {
                _lblTimeFormat.Dispose();
                _lblTimeFormat = null;
            }

            if (_lblTimeFormatHeightConst != null)
            {
                _lblTimeFormatHeightConst.Dispose();
                _lblTimeFormatHeightConst = null;
            }

            if (_lbShowDate != null)
            {
                _lbShowDate.Dispose();
                _lbShowDate = null;
            }

            if (_lbShowtime != null)
            {
                _lbShowtime.Dispose();
                _lbShowtime = null;
            }

            if (_postfixHeightConst != null)
            {
                _postfixHeightConst.Dispose();
                _postfixHeightConst = null;
            }

            if (_prefixHeightConst != null)
            {
                _prefixHeightConst.Dispose();
                _prefixHeightConst = null;
            }

            if (_staticDatePicker != null)
            {
                _staticDatePicker.Dispose();
                _staticDatePicker = null;
            }

            if (_staticTimePicker != null)
            {
                _staticTimePicker.Dispose();
                _staticTimePicker = null;
            }

            if (_textfieldAddPostfix != null)
            {
                _textfieldAddPostfix.Dispose();
                _textfieldAddPostfix = null;
            }

            if (_textfieldAddPrefix != null)
            {
                _textfieldAddPrefix.Dispose();
                _textfieldAddPrefix = null;
            }

            if (_tgShowDate != null)
            {
                _tgShowDate.Dispose();
                _tgShowDate = null;
            }

            if (_tgShowTime != null)
            {
                _tgShowTime.Dispose();
                _tgShowTime = null;
            }

            if (_tgStaticDateTime != null)
            {
                _tgStaticDateTime.Dispose();
                _tgStaticDateTime = null;
            }

            if (_tgswitchPostfix != null)
            {
                _tgswitchPostfix.Dispose();
                _tgswitchPostfix = null;
            }

            if (_tgswitchPrefix != null)
            {
                _tgswitchPrefix.Dispose();
                _tgswitchPrefix = null;
            }

            if (_timePickerHeightConst != null)
            {
                _timePickerHeightConst.Dispose();
                _timePickerHeightConst = null;
            }

            if (_timePickerTextField != null)
            {
                _timePickerTextField.Dispose();
                _timePickerTextField = null;
            }
        }

        #endregion
    }
}
