/*
 * Turns a storyboard-sized view into a button that opens an NSMenu when clicked or pressed through
 * accessibility. The content view is wrapped in a ButtonBox, whose Clicked event runs
 * PerformBoxClick. That method sets IsOpen, then posts the menu display to the current
 * SynchronizationContext and clears IsOpen once the menu returns. IsOpen keeps a chevron in step
 * through PopupVisibilityChanged and raises OnValueChanged. A ClosePopupButtonsEvent from the
 * shared event service cancels menu tracking on every instance.
 */
using AppKit;
using CoreGraphics;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Mac.DYMOEvents;
using DYMO.DCDesktop.Mac.Helpers;
using Foundation;
using System;
using System.Threading;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    /// <summary>
    /// Base class to create a button that behaves like a popup menu thingy
    /// The button size is set when the control is loaded from the storyboard
    /// The button content areay will match the bounds of the button
    /// The popup menu area can be set via the properties
    /// </summary>
    public class BasePopUpButton : NSControl, INSAccessibilityButton, IPropertyChangedNotification
    {
        /// <summary>
        /// Resolved on first use through the EventService property, because Initialize runs from
        /// every constructor and needs it right away.
        /// </summary>
        private IDYMOEventService _eventService;
        private bool _isOpen;
        private EPopUpLocation _popupLocation;
        private NSView _buttonView;

        public event EventHandler OnValueChanged;

        public BasePopUpButton(CGRect frame)
        {
            Frame = frame;
            Initialize();
        }



        public BasePopUpButton(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public BasePopUpButton(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        /// <summary>
        /// Runs from all three constructors. Setting PopUpLocation here also sets IsOpen = false,
        /// which changes nothing because _isOpen already starts false. The subscription is
        /// registered with the Strong event type.
        /// </summary>
        protected virtual void Initialize()
        {
            WantsLayer = true;
            Enabled = true;
            PopUpLocation = EPopUpLocation.Bottom;
            PopUpMenu = new NSMenu();

            EventService.GetEvent<ClosePopupButtonsEvent>().Subscribe(OnClosePopup, DYMO.CrossPlatform.Services.ServiceImplementations.EventService.EDYMOEventType.Strong);
        }

        /// <summary>
        /// Lazily asks the ServiceLocator for the event service once and caches it in
        /// _eventService.
        /// </summary>
        private IDYMOEventService EventService
        {
            get
            {
                if (_eventService == null)
                {
                    _eventService = ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value;
                }

                return _eventService;
            }
        }


        public bool IsOpen
        {
            get { return _isOpen; }
            set
            {
                // The equality check means repeated assignments raise neither the chevron update
                // nor OnValueChanged.
                if (_isOpen == value) return;

                _isOpen = value;
                PopupVisibilityChanged(value);

                // Closing from code also dismisses a menu that is still tracking.
                if (!value) PopUpMenu?.CancelTracking();
                OnValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public EPopUpLocation PopUpLocation
        {
            get { return _popupLocation; }
            // Any change of location closes an open popup, so a menu is never left shown at the
            // old position.
            set
            {
                _popupLocation = value;
                IsOpen = false;
            }
        }

        public NSView ButtonView
        {
            get { return _buttonView; }
            // Wraps the assigned view in a new ButtonBox that fills Bounds and resizes with this
            // control, so clicks anywhere on the view reach ButtonBox_Clicked.
            set
            {
                _buttonView = value;
                ButtonBox = new ButtonBox(new CGRect(new CGPoint(), new CGSize(Frame.Width, Frame.Height)), _buttonView);
                ButtonBox.Frame = Bounds;
                ButtonBox.AutoresizingMask = NSViewResizingMask.WidthSizable | NSViewResizingMask.HeightSizable;
                AddSubview(ButtonBox);
                ButtonBox.Clicked += ButtonBox_Clicked;
            }
        }

        public void AddMenuItem(NSMenuItem item)
        {
            PopUpMenu.AddItem(item);
        }

        public bool DisablePopUpMenu { get; set; }

        public bool PublishFocusEvent { get; set; }

        protected IViewSupportsChevron ViewSupportsChevron
        {
            get { return ButtonView as IViewSupportsChevron; }
        }


        /// <summary>
        /// Subclasses can override this to react to opening and closing. The default only flips the
        /// chevron, and only when ButtonView implements IViewSupportsChevron.
        /// </summary>
        protected virtual void PopupVisibilityChanged(bool isOpen)
        {
            if (ViewSupportsChevron != null)
                ViewSupportsChevron.PopupVisible = isOpen;
        }

        protected NSMenu PopUpMenu { get; set; }
        protected ButtonBox ButtonBox { get; set; }


        public override bool AccessibilityPerformPress()
        {
            return PerformBoxClick();
        }

        protected virtual void ButtonBox_Clicked(object sender, EventArgs e)
        {
            PerformBoxClick();
        }

        /// <summary>
        /// Returns true only when the menu is shown. The focus-event mode, a disabled ButtonView,
        /// and DisablePopUpMenu each stop earlier and return false; DisablePopUpMenu still lets the
        /// control take first responder first.
        /// </summary>
        private bool PerformBoxClick()
        {
            if (PublishFocusEvent)
            {
                EventService.GetEvent<AddressMapEditBoxLostFocusEvent>().Publish(true);
                return false;
            }

            var supportsEnabled = ButtonView as ISupportsEnabled;
            if (supportsEnabled != null && !supportsEnabled.Enabled)
            {
                return false;
            }

            Window.MakeFirstResponder(this);
            if (DisablePopUpMenu)
                return false;

            IsOpen = true;

            // Bottom placement uses the origin. For Top, a 30-point-high control with a 100-point
            // menu gives y = 30 + 100 - 5 = 125.
            CGPoint loc = new CGPoint(0, 0);

            if (PopUpLocation == EPopUpLocation.Top)
                loc = new CGPoint(0, Frame.Height + PopUpMenu.Size.Height - 5);

            // Posting defers the menu until the click handling has finished. PopUpMenu blocks
            // while the menu is open, so IsOpen is reset to false only after it closes. At least
            // one item is needed because Items[0] is the item placed at loc.
            SynchronizationContext.Current.Post((state) =>
            {
                PopUpMenu.PopUpMenu(PopUpMenu.Items[0], loc, this);
                IsOpen = false;
            }, null);

            return true;
        }

        private void OnClosePopup(object o)
        {
            PopUpMenu?.CancelTracking();
        }
    }
}
