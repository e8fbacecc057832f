/*
 * Declares an NSWindow subclass that always agrees to become the key window, so it can take
 * keyboard input even when its style would otherwise make AppKit refuse.
 */
using AppKit;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    public class ModalWindow
        : NSWindow
    {
        #region Constructors

        public ModalWindow()
        {
            Initialize();
        }

        public ModalWindow(NativeHandle handle)
            : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public ModalWindow(NSCoder coder)
            : base(coder)
        {
            Initialize();
        }

        #endregion Constructors

        #region Methods

        void Initialize()
        {
        }

        #endregion Methods

        #region Overrides

        /// <summary>
        /// Returning true replaces NSWindow's default, which is false for windows with no title bar
        /// or resize bar.
        /// </summary>
        public override bool CanBecomeKeyWindow
        {
            get { return true; }
        }

        #endregion Overrides
    }
}
