/*
 * Lays out a day-of-the-week picker: a title text field, then one clickable DowButtonView per
 * EDayOfTheWeek value in rows of four. Each button holds a coloured 16-point square or, for NoDay,
 * a "close" image. Clicking a button assigns SelectedDow, which sets the title to the localized
 * day name and highlights the chosen button. SelectedDowChanged fires only for a change made by a
 * click: DowButtonClicked raises a flag around the assignment and SetSelectedDow checks it.
 * Setting SelectedDow from code therefore updates the display without raising the event.
 */
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.LabelAPI;
using System;
using System.Collections.Generic;
using DYMO.DCDesktop.Resources.Localization;

namespace DYMO.DCDesktop.Mac.CustomControls
{
	[Foundation.Register("DowSelectionControl")]
    public class DowSelectionControl : NSControl
    {
        #region Private fields

        /// <summary>
        /// Shows the localized name of the selected day; empty for NoDay.
        /// </summary>
        private NSTextField _dowTextField;
        /// <summary>
        /// True only while DowButtonClicked assigns SelectedDow, marking the change as made by the
        /// user.
        /// </summary>
        private bool _dowButtonIsClicked;

        private EDayOfTheWeek _selectedDow;

        /// <summary>
        /// Transparent fill used for the NoDay indicator and for any day without a colour of its
        /// own.
        /// </summary>
        private CGColor _dowDefaultColor = DYMOColor.Transparent.ToCGColor();
        private float _dowImageSize = 16f;

		#endregion

		#region Private Properties

		/// <summary>
		/// Maps each day to its button for highlighting, and doubles as the built-once flag:
		/// LocalInitialize adds views only while it is null.
		/// </summary>
		private Dictionary<EDayOfTheWeek, NSView> DowDictionary { get; set; }

		#endregion

		#region CTor

		public DowSelectionControl()
        {
            LocalInitialize();
        }

        public DowSelectionControl(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            LocalInitialize();
        }

        //Called when created from unmanaged code
        [Foundation.Export("initWithCoder:")]
        public DowSelectionControl(Foundation.NSCoder coder) : base(coder)
        {
            LocalInitialize();
        }
        #endregion

        void LocalInitialize()
        {
            var i = 0;
            // Initial x,y Position
            nfloat pointX = 1;
            // AppKit y grows upward, so the title sits 30 points below the top and each later row
            // moves down by subtraction; positions come from Frame at construction and this class
            // does not recompute them on resize.
            nfloat pointY = Frame.Height - 30;

            // DOWSelectionControls Size
            nfloat dowSelectionControlWidth = 54;
            nfloat dowSelectionControlHeight = 40;

            // Spacing between DOWSelectionControls
            nfloat dowSelectionControlSpacing = 10;

            if (DowDictionary == null)
            {

                CreateDowTextField(pointY);
                AddSubview(_dowTextField);
                // Example with Frame.Height 200: the title is at y 170, the first row of buttons
                // at y 120 and the second at y 70.
                pointY -= dowSelectionControlHeight + dowSelectionControlSpacing;

                DowDictionary = new Dictionary<EDayOfTheWeek, NSView>();

                // Position Calculation
                var frameViewX = ((float)dowSelectionControlWidth - _dowImageSize) * 0.5f;
                // Centres the 16-point indicator inside each 54x40 button: offset (54-16)/2 = 19
                // across and (40-16)/2 = 12 up.
                var frameViewY = ((float)dowSelectionControlHeight - _dowImageSize) * 0.5f;
                var localCGRect = new CGRect(frameViewX, frameViewY, _dowImageSize, _dowImageSize);

	            // Enum.GetValues returns values in ascending order of their underlying numbers,
	            // which fixes the left-to-right, top-to-bottom order of the buttons.
	            foreach (EDayOfTheWeek dow in Enum.GetValues(typeof(EDayOfTheWeek)))
	            {
		            CGRect frameView = new CGRect(pointX, pointY, dowSelectionControlWidth, dowSelectionControlHeight);
                    var dowButtonView = CreateDowButtonView(dow, frameView);

		            NSView dowIndicatorView = dow == EDayOfTheWeek.NoDay
													? (NSView)CreateDowNoDayView(localCGRect)
													: CreateDowColorRectView(dow, localCGRect);

		            dowButtonView.AddSubview(dowIndicatorView);
                    AddSubview(dowButtonView);

		            DowDictionary.Add(dow, dowButtonView);

		            // x advances by 64 per button, giving columns at 1, 65, 129 and 193 before the
		            // reset after every fourth button.
		            pointX += dowSelectionControlWidth + dowSelectionControlSpacing;
		            i++;

		            // Have 4 dowSelectorsViews per row
		            if (i % 4 == 0)
		            {
			            pointX = 1;
			            pointY -= dowSelectionControlHeight + dowSelectionControlSpacing;
		            }
	            }
            }
        }

        void CreateDowTextField(nfloat pointY)
        {
            _dowTextField = new NSTextField();
            _dowTextField.Frame = new CGRect(5, pointY, 120, 20);
            _dowTextField.SetLabelStyle(NSTextFieldExtension.EStyles.Title, UIColors.Transparent, UIColors.TextColor);
            _dowTextField.Cell = new VerticallyCenteredTextFieldCell();
			_dowTextField.StringValue = string.Empty;
			_dowTextField.Editable = false;
			_dowTextField.Enabled = true;
        }

        #region Private Methods

        NSView CreateDowColorRectView(EDayOfTheWeek dow, CGRect cGRect)
        {
            var dowView = new NSView(cGRect);
            dowView.WantsLayer = true;
            if (dowView.Layer != null)
            {
                dowView.Layer.BackgroundColor = GetDowColor(dow);
                dowView.Layer.BorderColor = NSColor.Black.CGColor;
                dowView.Layer.BorderWidth = 1;
            }
            return dowView;
        }

        NSImageView CreateDowNoDayView(CGRect cGRect)
        {
            var dowView = new NSImageView(cGRect);
            dowView.WantsLayer = true;
            // The NoDay indicator shows the named "close" image on a transparent, black-bordered
            // square.
            dowView.Image = NSImage.ImageNamed("close");
            if (dowView.Layer != null)
            {
                dowView.Layer.BackgroundColor = _dowDefaultColor;
                dowView.Layer.BorderColor = NSColor.Black.CGColor;
                dowView.Layer.BorderWidth = 1;
            }
            return dowView;
        }

        DowButtonView CreateDowButtonView(EDayOfTheWeek dow, CGRect frameView)
        {
	        var dowButton = new DowButtonView(EShapeType.Rectangular, frameView, dow);
	        dowButton.Clicked += DowButtonClicked;
			return dowButton;
        }

        CGColor GetDowColor(EDayOfTheWeek dow)
        {
            switch (dow)
            {
                case EDayOfTheWeek.Monday:
                    return DYMOColor.DowMondayColor.ToCGColor();
                    
                case EDayOfTheWeek.Tuesday:
                    return DYMOColor.DowTuesdayColor.ToCGColor();
                    
                case EDayOfTheWeek.Wednesday:
                    return DYMOColor.DowWednesdayColor.ToCGColor();
                    
                case EDayOfTheWeek.Thursday:
                    return DYMOColor.DowThursdayColor.ToCGColor();
                    
                case EDayOfTheWeek.Friday:
                    return DYMOColor.DowFridayColor.ToCGColor();
                    
                case EDayOfTheWeek.Saturday:
                    return DYMOColor.DowSaturdayColor.ToCGColor();
                    
                case EDayOfTheWeek.Sunday:
                    return DYMOColor.DowSundayColor.ToCGColor();
                    
                case EDayOfTheWeek.NoDay:
                default:
                    return _dowDefaultColor;
            }
        }

        void DowButtonClicked(object sender, EventArgs e)
        {
            // Senders other than DowButtonView are ignored.
            var dowButtonBase = sender as DowButtonView;

            if (dowButtonBase == null)
                return;

            // The flag is set only around this assignment so SetSelectedDow raises
            // SelectedDowChanged for the click, and cleared right after so assignments from code
            // stay silent.
            _dowButtonIsClicked = true;
            SelectedDow = dowButtonBase.DayOfTheWeek;
            _dowButtonIsClicked = false;
        }

        void UpdateDowSelected()
        {
            // Highlights the button of SelectedDow with DymoColor and clears the rest; the
            // indicator subviews keep their own colours. Each button view must have a layer.
            foreach (KeyValuePair<EDayOfTheWeek, NSView> item in DowDictionary)
            {
                // set BackgroundColor to item with value == SelectedDOW
                if (item.Key == SelectedDow)
                {
                    item.Value.Layer.BackgroundColor = DYMOColor.DymoColor.ToCGColor();
                }
                else
                {
                    item.Value.Layer.BackgroundColor = DYMOColor.Transparent.ToCGColor();
                }
            }
        }

        void ShowDowDisplayName(EDayOfTheWeek? dowValue)
        {
            _dowTextField.StringValue = GetDisplayName(dowValue);
        }

        /// <summary>
        /// NoDay and null map to an empty title; any value outside the listed cases throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static string GetDisplayName(EDayOfTheWeek? dowValue)
        {
            switch (dowValue)
            {
                case EDayOfTheWeek.Monday:
                    return EditPropertiesLoc.Monday;

                case EDayOfTheWeek.Tuesday:
                    return EditPropertiesLoc.Tuesday;

                case EDayOfTheWeek.Wednesday:
                    return EditPropertiesLoc.Wednesday;

                case EDayOfTheWeek.Thursday:
                    return EditPropertiesLoc.Thursday;

                case EDayOfTheWeek.Friday:
                    return EditPropertiesLoc.Friday;

                case EDayOfTheWeek.Saturday:
                    return EditPropertiesLoc.Saturday;

                case EDayOfTheWeek.Sunday:
                    return EditPropertiesLoc.Sunday;

                case EDayOfTheWeek.NoDay:
                case null:
                    return string.Empty;
            }

			throw new System.ArgumentOutOfRangeException(nameof(dowValue), dowValue, null);
        }

		#endregion
		#region Public Properties

		public EDayOfTheWeek SelectedDow
        {
            get { return _selectedDow; }
            set
            {
                // The event path runs only when the value differs, so clicking the already
                // selected day raises no event, yet the title and highlight are refreshed on every
                // assignment.
                if (!value.Equals(_selectedDow))
                {
                    SetSelectedDow(value);
                }
                ShowDowDisplayName(value);
                UpdateDowSelected();
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Stores the value without touching the title or highlight; called directly, it raises
        /// SelectedDowChanged only if a click is in progress.
        /// </summary>
        public void SetSelectedDow(EDayOfTheWeek value)
        {
            _selectedDow = value;
            if (_dowButtonIsClicked)
            {
                SelectedDowChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised after _selectedDow is updated, for click-driven changes only.
        /// </summary>
        public event EventHandler SelectedDowChanged;

		#endregion
	}
}
