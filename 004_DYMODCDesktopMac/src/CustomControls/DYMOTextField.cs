/*
 * Text field with a rounded layer border whose colour follows the state: the highlight colour
 * while Highlighted, the brand colour while focused, and the border brush otherwise. With undo
 * notification on, each editing session is wrapped in one undo transaction. The transaction is
 * opened when editing begins and committed when editing ends, and focus then goes back to the
 * current label edit control. OnValueChanged fires on programmatic StringValue sets and on each
 * keystroke, unless ChangeOnEnterLostFocusOnly is set. When IsMultiline is set, Return and Tab
 * insert characters instead of ending editing.
 */
using System;
using System.Windows.Input;
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Mac.CustomControls.LabelEditControl;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("DYMOTextField")]
    public class DYMOTextField : NSTextField, IPropertyChangedNotification
    {
        public event EventHandler OnValueChanged;

        /// <summary>
        /// When true, typing does not raise OnValueChanged, although StringValue assignments still
        /// do.
        /// </summary>
        public bool ChangeOnEnterLostFocusOnly { get; set; }

        private bool _enableUndoServiceNotification = true;

        /// <summary>
        /// Non-null only between DidBeginEditing and DidEndEditing.
        /// </summary>
        private ITransaction _undoTransaction;

        public bool IsMultiline
        {
            get => _isMultiline;
            set
            {
                _isMultiline = value;

                // The command delegate is installed only for multiline fields. Clearing the flag
                // removes it.
                DoCommandBySelector = _isMultiline ? new NSControlCommand(OnDoCommandBySelector) : null;
            }
        }

        private bool _isMultiline;

        public ICommand EndEditingCommand { get; set; }
        
        public DYMOTextField()
        {
            Initialize();
        }

        public DYMOTextField(NativeHandle handle) : base(handle)
        {
            Initialize();
        }
        [Export("initWithFrame:")]
        public DYMOTextField(CGRect frameRect) : base(frameRect)
        {
            Initialize();
        }

        private void Initialize()
        {
            HighlightedColor = UIColors.BorderBrush;
            BezelStyle = NSTextFieldBezelStyle.Rounded;
            WantsLayer = true;
            Layer.CornerRadius = 3;
            Layer.BorderWidth = 1;
            Layer.BorderColor = UIColors.BorderBrush.CGColor;            
            ClipsToBounds = true;
        }

        /// <summary>
        /// The focus colour is shown only when focus was granted and no highlight is active,
        /// because the highlight colour takes precedence.
        /// </summary>
        public override bool BecomeFirstResponder()
        {
            var result = base.BecomeFirstResponder();
            if (result && !Highlighted)
            {
                Layer.BorderColor = UIColors.DYMOColor.CGColor;
            }

            return result;
        }

        public override void DidBeginEditing(NSNotification notification)
        {
            if (EnableUndoServiceNotification)
            {
                _undoTransaction =
                    ServiceLocator.Instance.CreateServiceFromInterface<IUndoService>().Value.CreateTransaction();
            }

            base.DidBeginEditing(notification);
        }

        /// <summary>
        /// The order is: finish the base editing, restore the border if focus has left, run
        /// EndEditingCommand with the final text, commit the transaction, then move focus to the
        /// label edit control.
        /// </summary>
        public override void DidEndEditing(NSNotification notification)
        {
            base.DidEndEditing(notification);

            // If the field editor is no longer first responder, editing has lost focus.
            if (CurrentEditor != Window.FirstResponder && !Highlighted)
            {
                Layer.BorderColor = UIColors.BorderBrush.CGColor;
            }

            if (EndEditingCommand != null && EndEditingCommand.CanExecute(null))
            {
                EndEditingCommand.Execute(StringValue);
            }

            if (EnableUndoServiceNotification)
            {
                _undoTransaction?.Commit();
                _undoTransaction = null;
                Window?.MakeFirstResponder(LabelEditControl.LabelEditControl.CurrentLabelEditControl);
            }
        }

        public override void DidChange(NSNotification notification)
        {
            base.DidChange(notification);
            if (!ChangeOnEnterLostFocusOnly)
            {
                OnValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Throws while an editing session's transaction is open, so a session cannot switch modes
        /// between begin and commit.
        /// </summary>
        public bool EnableUndoServiceNotification
        {
            get { return _enableUndoServiceNotification; }
            set
            {
                if (_undoTransaction != null)
                {
                    throw new InvalidOperationException(
                        $"Property {nameof(EnableUndoServiceNotification)} can be changed only by initialization flow.");
                }

                if (_enableUndoServiceNotification == value)
                {
                    return;
                }

                _enableUndoServiceNotification = value;
            }
        }
        
        /// <summary>
        /// Raises OnValueChanged on every assignment, including an unchanged value.
        /// </summary>
        public override string StringValue
        {
            get { return base.StringValue; }
            set
            {
                base.StringValue = value;
                OnValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        
         public NSColor HighlightedColor { get; set; }

        /// <summary>
        /// Setting the same value does nothing. When the highlight is cleared, the border goes back
        /// to the focus colour if the field editor still has focus, and to the border brush
        /// otherwise.
        /// </summary>
        public override bool Highlighted
        { 
            get
            { 
                return base.Highlighted; 
            }
            set
            {
                if (base.Highlighted == value)
                {
                    return;
                }
                
                base.Highlighted = value;
                if (value)
                {
                    Layer.BorderColor = HighlightedColor.CGColor;
                }
                else
                {
                    Layer.BorderColor = (CurrentEditor == Window?.FirstResponder ? UIColors.DYMOColor : UIColors.BorderBrush).CGColor;
                }
            }
        }
        
        /// <summary>
        /// Returning true tells AppKit that the command was handled. Return and Tab then insert a
        /// literal newline or tab instead of ending editing or moving focus; every other command is
        /// left to AppKit.
        /// </summary>
        private bool OnDoCommandBySelector(NSControl control, NSTextView textView, Selector commandSelector)
        {
            if (!IsMultiline)
            {
                return false;
            }

            var result = false;
            if (commandSelector.Name == "insertNewline:")
            {
                textView.PerformSelector(new Selector("insertNewlineIgnoringFieldEditor:"));
                result = true;
            }
            else if (commandSelector.Name == "insertTab:")
            {
                textView.PerformSelector(new Selector("insertTabIgnoringFieldEditor:"));
                result = true;
            }

            return result;
        }
    }
}
