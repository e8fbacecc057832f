/*
 * Draws a pill-shaped on/off switch and flips its state on mouse release while enabled. The state
 * lives in Checked; any change to it, from a click or from code, schedules a redraw and raises
 * OnCommandInitiated, OnValueChanged and the control's target-action in that order. DrawRect
 * paints the pill fill, an inset border and a knob at the left or right end, with colors chosen
 * from Enabled and Checked.
 */
using System;
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using Foundation;
using ObjCRuntime;


namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("ToggleSwitch")]
    public class ToggleSwitch : NSControl, INSAccessibilitySwitch, ICommandInitiated, IPropertyChangedNotification
    {
        private const float STROKE_WIDTH = 2.0f;        

        bool _checked;

        /// <summary>
        /// Setting the current value again returns early with no redraw and no events, which stops
        /// loops when a handler writes the same value back.
        /// </summary>
        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (value == _checked)
                    return;

                _checked = value;
                NeedsDisplay = true;
                RaiseEvents();
            }
        }

        #region -----  Accessibility  -----

        /// <summary>
        /// Reports the state as the text bool.ToString gives, "True" or "False".
        /// </summary>
        string INSAccessibilitySwitch.AccessibilityValue => Checked.ToString();

        #endregion

        #region -----  Constructor & Initializtion  -----

        public ToggleSwitch()
        {
            Initialize();
        }

        public ToggleSwitch(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithFrame:")]
        public ToggleSwitch(CGRect frameRect) : base(frameRect)
        {
            Initialize();
        }

        void Initialize()
        {
            Enabled = true;

            // Layer-backed view that redraws only when NeedsDisplay is set, which the Checked
            // setter does.
            WantsLayer = true;
            LayerContentsRedrawPolicy = NSViewLayerContentsRedrawPolicy.OnSetNeedsDisplay;

            // Tracks mouse enter and exit over Bounds as they are when Initialize runs, so the
            // cursor can change over the switch.
            NSTrackingArea trackingArea = new NSTrackingArea(Bounds, NSTrackingAreaOptions.MouseEnteredAndExited | NSTrackingAreaOptions.ActiveInKeyWindow | NSTrackingAreaOptions.ActiveAlways, this, null);
            AddTrackingArea(trackingArea);
        }

        #endregion

        #region -----  DrawRect  -----

        public override void DrawRect(CGRect dirtyRect)
        {
            base.DrawRect(dirtyRect);

            // Converts the frame into this view's own coordinates to get the drawing area; a
            // Superview is needed here.
            CGRect toggleRect = Superview.ConvertRectToView(Frame, this);
            using (var context = NSGraphicsContext.CurrentContext.CGContext)
            {
                context.SaveState();

                GetPillFillColor().SetFill();

                nfloat cornerRadius = toggleRect.Height / 2;
                NSBezierPath fillPath = NSBezierPath.FromRoundedRect(toggleRect, cornerRadius, cornerRadius);
                fillPath.Fill();

                GetPillStrokeColor().SetStroke();

                var strokeDiff = 1.0f;
                // Insets the border path by 1 point per side and shrinks it by STROKE_WIDTH, so
                // the 2-point line, centered on the path, stays inside the view; for a 44×20
                // switch the path is 42×18 at (1,1) with corner radius 9.
                CGRect strokeRect = new CGRect(toggleRect.X + strokeDiff, toggleRect.Y + strokeDiff, toggleRect.Width - STROKE_WIDTH, toggleRect.Height - STROKE_WIDTH);

                nfloat strokeCornerRadius = (toggleRect.Height - STROKE_WIDTH) / 2;
                NSBezierPath strokePath = NSBezierPath.FromRoundedRect(strokeRect, strokeCornerRadius, strokeCornerRadius);
                strokePath.LineWidth = STROKE_WIDTH;
                strokePath.Stroke();

                GetCircleColor().SetFill();

                nfloat diameter = toggleRect.Height / 2;
                // Knob diameter is half the height, centered one corner radius in from the chosen
                // end. For a 44×20 switch at origin zero, radius 10 and diameter 10 give x = 44 -
                // 10 - 5 = 29 when checked and x = 5 when unchecked, both at y = 5.
                CGRect circleRect = Checked ? new CGRect(toggleRect.Width - cornerRadius - diameter / 2, toggleRect.Height / 2 - diameter / 2, diameter, diameter)
                                            : new CGRect(toggleRect.X + cornerRadius - diameter / 2, toggleRect.Height / 2 - diameter / 2, diameter, diameter);

                NSBezierPath circlePath = NSBezierPath.FromOvalInRect(circleRect);
                circlePath.Fill();

                context.RestoreState();
            }
        }

        /// <summary>
        /// Enabled and checked uses UIColors.DYMOColor, enabled and unchecked uses UIMain, and
        /// disabled uses UIDetailColor whatever the state.
        /// </summary>
        NSColor GetPillFillColor()
        {
            if (Enabled)
            {
                if (Checked)
                {
                    return UIColors.DYMOColor;
                }
                return UIColors.UIMain;
            }

            // Disabled
            return UIColors.UIDetailColor;
        }

        /// <summary>
        /// Only an enabled, checked switch gets the DYMOColor border; every other case uses
        /// BorderBrush.
        /// </summary>
        NSColor GetPillStrokeColor()
        {
            if (Enabled)
            {
                if (Checked)
                {
                    return UIColors.DYMOColor;
                }
                else
                {
                    return UIColors.BorderBrush;
                }
            }

            // Disabled
            return UIColors.BorderBrush;
        }

        NSColor GetCircleColor()
        {
            if (Enabled)
            {
                if (Checked)
                {
                    return UIColors.Dark;
                }
                else
                {
                    return UIColors.Icon;
                }
            }

            // Disabled
            return UIColors.Disabled;
        }

        #endregion

        #region -----  Mouse events  -----

        public override void MouseEntered(NSEvent theEvent)
        {
            base.MouseEntered(theEvent);

            // The hand cursor is shown only for an enabled switch; MouseExited restores the arrow
            // under the same condition.
            if(Enabled)
            {
                NSCursor.PointingHandCursor.Set();
            }
        }

        public override void MouseExited(NSEvent theEvent)
        {
            base.MouseExited(theEvent);

            if (Enabled)
            {
                NSCursor.ArrowCursor.Set();
            }
        }

        /// <summary>
        /// Every mouse-up the view receives while enabled flips the state through Checked, which
        /// redraws and raises the events.
        /// </summary>
        public override void MouseUp(NSEvent theEvent)
        {
            base.MouseUp(theEvent);

            if (!Enabled)
            {
                return;
            }

            Checked = !Checked;
        }

        #endregion

        #region -----  Event handling  -----

        /// <summary>
        /// Order is command notification, then value change, then target-action through the shared
        /// application; the action is sent only when one is set.
        /// </summary>
        private void RaiseEvents()
        {
            RaiseCommandInitiated();
            RaiseValueChanged();

            if (Action != null)
            {
                NSApplication.SharedApplication.SendAction(Action, Target, this);
            }
        }

        public event EventHandler OnCommandInitiated;

        private void RaiseCommandInitiated()
        {
            if (OnCommandInitiated != null)
            {
                OnCommandInitiated(this, EventArgs.Empty);
            }
        }

        public event EventHandler OnValueChanged;

        private void RaiseValueChanged()
        {
            if (OnValueChanged != null)
            {
                OnValueChanged(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
