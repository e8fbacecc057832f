/*
 * Toolbar button that flips a lock state on each press. It shows a lock or unlock image with a
 * tooltip naming the action the next press will take, and raises IsLockedChanged whenever the
 * state actually changes.
 */
using System;
using AppKit;
using DYMO.DCDesktop.Resources.Localization;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("LockedButton")]
    public class LockedButton : NSButton
    {
        private bool _isLocked;

        public event EventHandler IsLockedChanged;

        public LockedButton(NativeHandle handle) : base(handle)
        {
            Initialize();
        }


        [Export("initWithCoder:")]
        public LockedButton(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        void Initialize()
        {
            // Starts unlocked: the unlocked image and the lock tooltip match the default false
            // value of _isLocked.
            Cell = new NSButtonCell();
            ToolTip = ActionBarLoc.LockLayout;
            Image = UnLockedImage;

            SetButtonType(NSButtonType.MomentaryPushIn);

            BezelStyle = NSBezelStyle.ShadowlessSquare;
            Bordered = false;
            ImagePosition = NSCellImagePosition.ImageOnly;

            Transparent = false;
            Title = "";


            Activated += LockedButton_Activated;
        }

        private void LockedButton_Activated(object sender, EventArgs e)
        {
            IsLocked = !IsLocked;
        }

        private NSImage LockedImage
        {
            get
            {
                // The image is looked up by name on each access.
                return NSImage.ImageNamed("locked");
            }
        }

        private NSImage UnLockedImage
        {
            get
            {
                return NSImage.ImageNamed("Unlocked");
            }
        }

        public bool IsLocked
        {
            get => _isLocked;
            set
            {
                // Assigning the current value does nothing, so images, tooltip and event change
                // only on a real toggle, whether it comes from a click or from code.
                if (value != IsLocked)
                {
                    _isLocked = value;

                    if (_isLocked)
                    {
                        Image = LockedImage;
                        ToolTip = ActionBarLoc.UnlockLayout;
                    }
                    else
                    {
                        Image = UnLockedImage;
                        ToolTip = ActionBarLoc.LockLayout;
                    }



                    IsLockedChanged?.Invoke(this, EventArgs.Empty);
                }

            }
        }
    }
}
