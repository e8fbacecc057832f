/*
 * Text field that acts like a hyperlink. Hover or keyboard focus underlines the text, and a
 * mouse-down or Return runs the bound ICommand with CommandParameter. The underline stays while
 * the field is first responder, even after the pointer leaves, and is removed when focus moves
 * away. Tab asks the window for the next key view.
 */
using CoreGraphics;
using DYMO.DCDesktop.Mac.Styles;
using Foundation;
using System;
using System.Windows.Input;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("ButtonTextField")]
    public class ButtonTextField : AppKit.NSTextField
    {
        public ButtonTextField(CGRect rect) : base(rect)
        {
            LocalInitialize();
        }


        public ButtonTextField(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            LocalInitialize();
        }

        [Export("initWithCoder:")]
        public ButtonTextField(NSCoder coder) : base(coder)
        {
            LocalInitialize();
        }

        private void LocalInitialize()
        {
            // The tracking area covers the bounds at construction and delivers the MouseEntered
            // and MouseExited calls below.
            var trackingArea = new AppKit.NSTrackingArea(Bounds, AppKit.NSTrackingAreaOptions.ActiveAlways | AppKit.NSTrackingAreaOptions.MouseEnteredAndExited, this, null);
            AddTrackingArea(trackingArea);
        }


        public ICommand Command { get; set; }

        public object CommandParameter { get; set; }


        public override void ResetCursorRects()
        {
            // Shows the pointing-hand cursor over the whole field, as for a link.
            AddCursorRect(Bounds, AppKit.NSCursor.PointingHandCursor);
        }

        public override void MouseEntered(AppKit.NSEvent theEvent)
        {
            Underline();
        }

        public override void MouseExited(AppKit.NSEvent theEvent)
        {
            // Keeps the underline while the field has keyboard focus, so hover and focus styling
            // don't clash.
            if (Window?.FirstResponder != this)
            {
                RemoveUnderline();
            }
        }

        public override void MouseDown(AppKit.NSEvent theEvent)
        {
            ExecuteCommand();
        }

        /// <summary>
        /// Only Return and Tab are handled. Other keys are not passed to the base class.
        /// </summary>
        public override void KeyDown(AppKit.NSEvent theEvent)
        {
            if (theEvent.KeyCode == (int)AppKit.NSKey.Return)
            {
                ExecuteCommand();
                return;
            }

            if (theEvent.KeyCode == (int)AppKit.NSKey.Tab)
            {
                Window?.SelectNextKeyView(this);
                return;
            }
        }

        public override bool AcceptsFirstResponder()
        {
            return true;
        }

        public override bool BecomeFirstResponder()
        {
            Underline();
            return base.BecomeFirstResponder();
        }

        /// <summary>
        /// Removes the underline and accepts the change of focus without calling the base method.
        /// </summary>
        public override bool ResignFirstResponder()
        {
            RemoveUnderline();

            return true;
        }

        /// <summary>
        /// Nothing happens when no command is bound or CanExecute returns false.
        /// </summary>
        private void ExecuteCommand()
        {
            if (Command != null)
            {
                if (Command.CanExecute(CommandParameter))
                {
                    Command.Execute(CommandParameter);
                }
            }
        }

        /// <summary>
        /// Rebuilds the attributed text from the current StringValue with a single underline.
        /// RemoveUnderline does the same with no underline.
        /// </summary>
        private void Underline()
        {
            this.AttributedStringValue = new Foundation.NSAttributedString(this.StringValue, new AppKit.NSStringAttributes()
            {
                UnderlineStyle = (int)Foundation.NSUnderlineStyle.Single
            });
        }

        private void RemoveUnderline()
        {
            this.AttributedStringValue = new Foundation.NSAttributedString(this.StringValue, new AppKit.NSStringAttributes()
            {
                UnderlineStyle = (int)Foundation.NSUnderlineStyle.None
            });
        }
    }
}
