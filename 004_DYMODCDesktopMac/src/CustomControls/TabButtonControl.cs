/*
 * Makes an NSButton act as one tab in a group in which only one tab is selected at a time.
 * SetTabButton gives each tab its image name, a value, and the shared array of tabs in the group.
 * A mouse down on an unselected tab sets IsSelected, which first clears every other selected tab
 * through ResetIsSected and then applies the selected fill and image. Mouse enter and exit events
 * arrive through a tracking area. They record the last event in mouseEvent, which drives both the
 * layer border color and the lines DrawRect paints. Optional text is shown in an overlaid,
 * non-editable text field rather than the button title.
 */
using System;
using Foundation;
using AppKit;
using System.Linq;
using DYMO.DCDesktop.Mac.Styles;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("TabButtonControl")]
    public class TabButtonControl : NSButton
    {
        #region Inner Class 

        /// <summary>
        /// Last mouse event seen. DrawRect chooses which edge lines to paint from it when the tab
        /// is not selected.
        /// </summary>
        public enum MouseEventEnum
        {
            Entered,
            Exited,
            Down
        }

        #endregion 

        #region Properties 
        public NSColor BorderColor { get; set; }
        public NSColor TextColor { get; set; }
        /// <summary>
        /// These colors are virtual, so subclasses can restyle the tab. The entered-border color is
        /// also used for every line drawn in DrawRect.
        /// </summary>
        protected virtual NSColor MouseEnteredBorderColor { get { return Application.Mac.Styles.UIColors.Disabled; } }
        protected virtual NSColor MouseOverFillColor { get { return Application.Mac.Styles.UIColors.BorderBrush; } }
        protected virtual NSColor SelectedFillColor { get { return Application.Mac.Styles.UIColors.UIDetailColor; } }
        protected virtual NSColor NormalFillColor { get { return Application.Mac.Styles.UIColors.UIMain; } }
        private NSTextField _textField;
        private TabButtonControl[] tabs;
        private string _buttonImageName;
        /// <summary>
        /// Example: for ButtonImageName "tab", it looks for "tab-selected" and falls back to "tab"
        /// when no image with that name exists.
        /// </summary>
        private string selectedButtonImageName
        {
            get
            {
                string selectedImgName = string.Empty;

                selectedImgName = ButtonImageName + "-selected";

                if (NSImage.ImageNamed(selectedImgName) == null)
                {
                    selectedImgName = ButtonImageName;
                }

                return selectedImgName;
            }
        }

        public string ButtonImageName
        {
            get
            {
                return _buttonImageName;
            }
            set
            {
                _buttonImageName = value;
                // The image is replaced right away, even if the tab is selected, so a selected tab
                // shows the unselected image until it is selected again.
                Image = NSImage.ImageNamed(_buttonImageName);
            }
        }

        /// <summary>
        /// This is stored by SetTabButton or the setter; nothing in this class reads it.
        /// </summary>
        string _selectedValue;
        public string SelectedValue
        {
            get
            {
                return _selectedValue;
            }
            set
            {
                _selectedValue = value;
            }
        }

        bool _isSelected;
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // Work happens only on a real change. Deselecting restores the normal style.
                // Selecting first clears the siblings while this tab's _isSelected is still false,
                // so ResetIsSected never touches this tab itself.
                if (_isSelected != value)
                {
                    if (value == false)
                    {
                        UpdateButtonStyle();
                    }
                    else
                    {

                        ResetIsSected();

                        Layer.BorderColor = SelectedFillColor.CGColor;
                        Cell.BackgroundColor = SelectedFillColor;
                        Image = NSImage.ImageNamed(selectedButtonImageName);
                    }

                    _isSelected = value;
                }
            }
        }

        string _text;
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;

                // A null or empty string hides the text field instead of showing blank text.
                if (!string.IsNullOrEmpty(value))
                {
                    _textField.StringValue = value;
                    _textField.Hidden = false;
                }
                else
                {
                    _textField.Hidden = true;
                }


            }
        }

        #endregion 

        #region Initialization Methods 

        public TabButtonControl() { Initialize(); }
        public TabButtonControl(ObjCRuntime.NativeHandle handle) : base(handle) { Initialize(); }
        [Export("initWithFrame:")]
        public TabButtonControl(CoreGraphics.CGRect frameRect) : base(frameRect)
        {
            Initialize();
        }

        /// <summary>
        /// Starts as Exited, so an unselected tab draws its right edge line before it is first
        /// hovered.
        /// </summary>
        MouseEventEnum mouseEvent = MouseEventEnum.Exited;

        /// <summary>
        /// Thickness, in points, of each edge line painted in DrawRect.
        /// </summary>
        nfloat linethickness = 1;
        private void Initialize()
        {

            WantsLayer = true;

            // Replaces the default cell, so the background color and image are set on this plain
            // NSButtonCell.
            Cell = new NSButtonCell();
            Bordered = false;
            // Limits the event types that send the button's action to right mouse down; left
            // clicks are handled in MouseDown.
            SendActionOn(NSEventType.RightMouseDown);
            // The tracking area follows the visible rect, so it keeps up with frame changes.
            // SetFrameSize resizes only the text field.
            NSTrackingArea trackingArea = new NSTrackingArea(Bounds, NSTrackingAreaOptions.MouseEnteredAndExited | NSTrackingAreaOptions.ActiveAlways | NSTrackingAreaOptions.InVisibleRect, this, null);

            AddTrackingArea(trackingArea);


            _textField = new NSTextField(new CoreGraphics.CGRect(0, 0, Frame.Width, Frame.Height))
            {
                Bezeled = false,
                DrawsBackground = false,
                Editable = false,
                Selectable = false
            };

            // Alignment is set after replacing the cell, because the new cell starts with its own
            // defaults.
            _textField.Cell = new VerticallyCenteredTextFieldCell();
            _textField.Cell.Alignment = NSTextAlignment.Center;
            _textField.Hidden = true;

            _textField.SetStyle(NSTextFieldExtension.EStyles.Body);

            AddSubview(_textField);

            // An empty title keeps NSButton from drawing text; any text comes from _textField.
            Title = "";

            // Applies the normal, unselected colors and image as the starting look.
            UpdateButtonStyle();
        }

        /// <summary>
        /// tabList should contain every tab in the group. ResetIsSected iterates it, so it must be
        /// set before any tab in the group is selected.
        /// </summary>
        public void SetTabButton(string imgName, string selectedValue, TabButtonControl[] tabList)
        {
            ButtonImageName = imgName;
            _selectedValue = selectedValue;
            tabs = tabList;
        }

        /// <summary>
        /// Keeps the text field covering the whole button after a resize.
        /// </summary>
        public override void SetFrameSize(CoreGraphics.CGSize newSize)
        {
            base.SetFrameSize(newSize);

            _textField.Frame = new CoreGraphics.CGRect(0, 0, Frame.Width, Frame.Height);
        }

        /// <summary>
        /// A selected tab ignores hover styling, but mouseEvent is still recorded for DrawRect.
        /// </summary>
        public override void MouseEntered(NSEvent theEvent)
        {
            mouseEvent = MouseEventEnum.Entered;
            if (IsSelected) return;

            UpdateButtonStyle();

            Layer.BorderColor = MouseEnteredBorderColor.CGColor;
        }
        /// <summary>
        /// Leaving resets the style and sets the border back to the normal fill color, again only
        /// for unselected tabs.
        /// </summary>
        public override void MouseExited(NSEvent theEvent)
        {
            mouseEvent = MouseEventEnum.Exited;

            if (IsSelected) return;

            UpdateButtonStyle();

            Layer.BorderColor = NormalFillColor.CGColor;
        }

        public override void MouseDown(NSEvent theEvent)
        {

            // A click on the already selected tab does nothing, and mouseEvent is not updated.
            if (IsSelected) return;

            mouseEvent = MouseEventEnum.Down;

            base.MouseDown(theEvent);

            // Selection is set only after the base handler returns.
            IsSelected = true;
        }


        public override bool Enabled
        {
            get => base.Enabled;
            set
            {
                base.Enabled = value;

                // The guard covers any Enabled assignment made before Initialize has created the
                // text field.
                if (_textField != null)
                {
                    _textField.Enabled = value;
                }
            }
        }

        /// <summary>
        /// A selected tab gets lines at y = 0 and y = Frame.Height - linethickness. For an
        /// unselected tab, Entered paints both of those lines plus a line on the right edge, Exited
        /// paints only the right edge, and Down paints nothing.
        /// </summary>
        public override void DrawRect(CoreGraphics.CGRect dirtyRect)
        {
            base.DrawRect(dirtyRect);

            using (CoreGraphics.CGContext context = NSGraphicsContext.CurrentContext.CGContext)
            {
                if (IsSelected == true)
                {
                    CoreGraphics.CGRect topLine = new CoreGraphics.CGRect(0, 0, Frame.Width, linethickness);
                    context.SetFillColor(MouseEnteredBorderColor.CGColor);
                    context.FillRect(topLine);

                    CoreGraphics.CGRect bottomLine = new CoreGraphics.CGRect(0, Frame.Height - linethickness, Frame.Width, linethickness);
                    context.SetFillColor(MouseEnteredBorderColor.CGColor);
                    context.FillRect(bottomLine);
                }
                else
                {
                    CoreGraphics.CGRect topLine = new CoreGraphics.CGRect(0, 0, Frame.Width, linethickness);
                    context.SetFillColor(MouseEnteredBorderColor.CGColor);

                    CoreGraphics.CGRect bottomLine = new CoreGraphics.CGRect(0, Frame.Height - linethickness, Frame.Width, linethickness);
                    context.SetFillColor(MouseEnteredBorderColor.CGColor);


                    CoreGraphics.CGRect rightLine = new CoreGraphics.CGRect(Frame.Width - linethickness, 0, linethickness, Frame.Height);
                    context.SetFillColor(MouseEnteredBorderColor.CGColor);
                    switch (mouseEvent)
                    {
                        case MouseEventEnum.Entered:
                            context.FillRect(topLine);
                            context.FillRect(bottomLine);
                            context.FillRect(rightLine);
                            break;
                        case MouseEventEnum.Exited:
                            context.FillRect(rightLine);
                            break;
                        case MouseEventEnum.Down:
                            break;
                        default:
                            break;
                    }



                }

            }
        }

        /// <summary>
        /// Clears every selected tab in the shared array. It throws if SetTabButton has not
        /// supplied the array.
        /// </summary>
        public void ResetIsSected()
        {
            foreach (TabButtonControl tabButton in tabs.Where(t => t.IsSelected))
            {
                tabButton.IsSelected = false;
            }
        }

        /// <summary>
        /// Restores the normal look: zero border width and corner radius, the normal fill, the text
        /// color, and the unselected image.
        /// </summary>
        private void UpdateButtonStyle()
        {
            Layer.BorderWidth = 0;
            Layer.CornerRadius = 0;


            Layer.BorderColor = NormalFillColor.CGColor;
            Cell.BackgroundColor = NormalFillColor;

            // The text color is applied only when Text is non-empty. A TextColor assigned later
            // takes effect at the next call of this method.
            if (!string.IsNullOrEmpty(Text))
            {
                if (TextColor != null)
                {
                    _textField.TextColor = TextColor;
                }
                else
                {
                    _textField.TextColor = Application.Mac.Styles.UIColors.TextColor;
                }
            }

            if (!string.IsNullOrEmpty(ButtonImageName))
            {
                Image = NSImage.ImageNamed(ButtonImageName);
            }
        }

        #endregion 
    }
}
