/*
 * Replaces the native window title with a custom centered text field placed in the title bar. It
 * also publishes left mouse clicks to the event service. Setting Title blanks the base title and
 * pushes the text into that field. SetFrame re-lays out the field for the new width, and
 * ToggleFullScreen swaps its color. The field is created lazily on the first title update made
 * after a content view exists, and is added to the close button's superview.
 */
using System;
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Mac.CustomControls.LabelEditControl;
using DYMO.DCDesktop.Mac.DYMOEvents;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("DYMOWindow")]
    public class DYMOWindow : NSWindow
    {
        private NSTextField _customTitle = null;

        private NSView _titleSuperview = null;

        private IDYMOEventService _eventService;
        protected IDYMOEventService EventService
        {
            get
            {
                if (_eventService == null)
                {
                    // Resolved through the service locator on first access, then cached for later
                    // calls.
                    _eventService = ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value;
                }
                return _eventService;
            }
        }

        public DYMOWindow(NativeHandle handle) : base(handle)
        {
        }

        public override string Title
        {
            get
            {
                // Always empty, so reading Title never returns the text shown in the custom field.
                return "";
            }

            set
            {
                // The base title is cleared so the native title is not drawn underneath the custom
                // field.
                base.Title = "";
                UpdateTitle(value);
            }
        }

        public override void SetFrame(CGRect frameRect, bool display)
        {
            base.SetFrame(frameRect, display);

            // Passing null keeps the current text and only recomputes the field's frame for the
            // new window size.
            UpdateTitle(null);
        }

        public override void MouseDown(NSEvent theEvent)
        {
            // A click on the window itself hands keyboard focus to the current label edit control,
            // and base MouseDown is never called.
            MakeFirstResponder(LabelEditControl.LabelEditControl.CurrentLabelEditControl);
        }

        private void UpdateTitle(string title)
        {
            // Without a content view nothing is created, and a title passed in at that point is
            // dropped.
            if (ContentView != null)
            {
                if (_customTitle == null)
                {
                    _customTitle = new NSTextField();

                    _customTitle.Cell = new VerticallyCenteredTextFieldCell();

                    _customTitle.Alignment = NSTextAlignment.Center;

                    _customTitle.TextColor = UIColors.UIMain;

                    _titleSuperview = StandardWindowButton(NSWindowButton.CloseButton).Superview;

                    _titleSuperview.AddSubview(_customTitle);
                }

                if (_titleSuperview != null)
                {
                    // A null title, as sent from SetFrame, leaves the existing text unchanged.
                    _customTitle.StringValue = title ?? _customTitle.StringValue;

                    // The field is inset 200 points from each side of the title bar. For example,
                    // a 1000-point-wide bar gives x=200 and width 600.
                    _customTitle.Frame = new CGRect(200, 0, _titleSuperview.Frame.Width - 400, _titleSuperview.Frame.Height);
                }
            }
        }

        public override void ToggleFullScreen(NSObject sender)
        {
            base.ToggleFullScreen(sender);
            // Each toggle flips between the two colors, so the color follows the number of
            // full-screen transitions.
            _customTitle.TextColor = _customTitle.TextColor == UIColors.UIMain ? UIColors.TextColor : UIColors.UIMain;
        }

        public override void SendEvent(NSEvent theEvent)
        {
            // Only left-button down and up events are published. They go out before base dispatch,
            // so subscribers see the click before the window processes it.
            if (theEvent.Type == NSEventType.LeftMouseUp || theEvent.Type == NSEventType.LeftMouseDown)
            {
                EventService.GetEvent<WindowMouseEvent>().Publish(theEvent);
            }
            base.SendEvent(theEvent);
        }
    }
}
