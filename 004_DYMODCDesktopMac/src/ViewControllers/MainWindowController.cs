/*
 * Window controllers for the main window and for modal dialogs. MainWindowController records the
 * most recently constructed instance in a static field so other code can reach its window through
 * SharedInstance. That field stays null until one of the three constructors has run.
 * ModalWindowController puts a view controller into a ModalWindow sized to that view and runs the
 * window as an application modal session on the main thread. Dismiss ends the session.
 */
using System;
using System.Linq;
using AppKit;
using Foundation;
using ObjCRuntime;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Mac.ViewControllers;
using System.Threading.Tasks;
using DYMO.CrossPlatform.Common.ServiceLocator;

namespace DYMO.DCDesktop.Mac.ViewControllers
{
    [Register("MainWindowController")]
    public class MainWindowController : NSWindowController
    {
        private static MainWindowController _sharedInstance;

        #region Constructors

        // Called when created from unmanaged code
        public MainWindowController(NativeHandle handle)
            : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public MainWindowController(NSCoder coder)
            : base(coder)
        {
            Initialize();
        }

        // Call to load from the XIB/NIB file
        public MainWindowController()
            : base("MainView", NSBundle.MainBundle)
        {
            Initialize();
        }

        #endregion

        private void Initialize()
        {
            // Each construction overwrites the static field, so a second controller replaces the
            // first as the shared instance.
            _sharedInstance = this;
        }

        public static MainWindowController SharedInstance()
        {
            return _sharedInstance;
        }

        public NSWindow CurrentWindow
        {
            get
            {
                return this.Window;
            }
        }
    }

    public class ModalWindowController : NSWindowController
    {
        public ModalWindowController(NSViewController viewController)
            : base(new DYMO.DCDesktop.Mac.CustomControls.ModalWindow())
        {
            Window.ContentViewController = viewController;
            // The window takes the content view's current bounds, so the view must already be laid
            // out at the size the dialog should have.
            Window.SetContentSize(viewController.View.Bounds.Size);
            
            Window.DidResignKey += DidWindowResignKey;
        }

        public  void Show()
        {
            // Show returns at once. The background task only hands the modal run to the main
            // thread, where RunModalForWindow keeps running its modal loop until StopModal is
            // sent.
            Task.Run(
                   () => 
                   {
                       var threadHelper = ServiceLocator.Instance.CreateTypeFromInterface<IThreadHelper>();


                       threadHelper.InvokeOnMainThread(() =>
                       {
                           Window.MakeKeyAndOrderFront(null);
                           NSApplication.SharedApplication.RunModalForWindow(Window);
                           return;
                       }
                       ); 
                       return ;
                   });
        }
        public void Dismiss()
        {
            // StopModal is sent only when this window is the active modal window. A window that
            // was never shown modally is just closed.
            if(NSApplication.SharedApplication.ModalWindow == Window)
            {
                NSApplication.SharedApplication.StopModal();
            }
            Window.Close(); 
        }

        private void DidWindowResignKey(object sender, EventArgs e)
        {
            // Only a PrinterStatusController content reacts to the window losing key status; other
            // content controllers ignore the event.
            if(Window.ContentViewController is Dialogs.PrinterStatusController pVC)
            {
                pVC.ModalWindowResignedKey();
            }
        }
    }
}
