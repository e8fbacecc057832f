/*
 * Installs a custom NSApplication subclass as the process's shared application and then runs the
 * Cocoa event loop. Main calls Init first, which sends sharedApplication to the subclass's
 * Objective-C class through a direct objc_msgSend call and wraps the returned handle. Once the
 * loop runs, every event passes through SendEvent. SendEvent turns Command+X/C/V/A key-downs into
 * cut:, copy:, paste: and selectAll: actions sent along the responder chain. Unhandled managed
 * exceptions are routed to the log.
 */
using System;
using System.Runtime.InteropServices;
using AppKit;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Mac.DYMOEvents;
using DYMO.DCDesktop.Mac.ViewModels;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac
{
    public class DYMOApplication : NSApplication
    {
        #region private methods

        // It is used to call object methods and ObjC.Selector using results.
        [DllImport("/usr/lib/libobjc.dylib", EntryPoint = "objc_msgSend")]
        public static extern IntPtr IntPtr_objc_msgSend(IntPtr receiver, IntPtr selector);

        #endregion

        #region construct and destruct

        public DYMOApplication(NativeHandle handle)
            : base(handle)
        {
        }

        public static void Init()
        {
            NSApplication.Init();
			// The receiver is this subclass's class handle, not NSApplication's, so
			// sharedApplication is sent to the DYMOApplication class.
			var classHandle = Class.GetHandle(typeof(DYMOApplication));
            var selector = new Selector("sharedApplication");
            var handle = IntPtr_objc_msgSend(classHandle, selector.Handle);
            // Constructing the wrapper ties the returned native handle to this managed type; the
            // instance itself is not kept in a variable.
            new DYMOApplication(handle);
        }

        #endregion

        #region public methods

        public override void SendEvent(NSEvent e)
        {
            // Needed for Select All/Cut/Copy/Paste text field button-command support on Mac
            // Per https://stackoverflow.com/questions/970707/cocoa-keyboard-shortcuts-in-dialog-without-an-edit-menu

            //implement key-command (manual here)	
            if (
              (e.Type == NSEventType.KeyDown) && //just keydown
              ((e.ModifierFlags & NSEventModifierMask.DeviceIndependentModifierFlagsMask) == NSEventModifierMask.CommandKeyMask) //command key
              )
            {
                // This block is reached only for Command with no other device-independent
                // modifier, so Shift+Command+V does not match. CharactersIgnoringModifiers gives
                // the bare key, for example "v".
                if (e.CharactersIgnoringModifiers == "x")
                { //CMD + X
                    // With a null target, the action goes to the first responder and up the
                    // responder chain. True means a responder handled it and the event is
                    // consumed; false falls through to normal dispatch.
                    if (SendAction(new Selector("cut:"), null,
                        this)) return;
                }
                else if (e.CharactersIgnoringModifiers == "c")
                { //CMD + C
                    if (SendAction(new Selector("copy:"), null,
                        this)) return;
                }
                else if (e.CharactersIgnoringModifiers == "v")
                { //CMD + V
                    if (SendAction(new Selector("paste:"), null,
                        this)) return;
                }
                else if (e.CharactersIgnoringModifiers == "a")
                { //CMD + A
                    if (SendAction(new Selector("selectAll:"), null,
                        this)) return;
                }
            }
            // Every event that is not one of the four handled shortcuts takes the normal
            // NSApplication dispatch path.
            base.SendEvent(e);
        }
        #endregion
    }
    static class MainClass
    {
        #region private methods

        static void Main(string[] args)
        {
            // This must run before anything reads NSApplication.SharedApplication, so that the
            // subclass instance is the shared one.
            DYMOApplication.Init();
            var version = new NSOperatingSystemVersion(10, 14, 0);
            // The vibrant light appearance is forced only on macOS 10.14 or later; older systems
            // keep their default appearance.
            if (NSProcessInfo.ProcessInfo.IsOperatingSystemAtLeastVersion(version))
            {
                NSApplication.SharedApplication.Appearance = NSAppearance.GetAppearance(NSAppearance.NameVibrantLight);
            }

            // The handler is attached before NSApplication.Main, because Main runs the event loop
            // and does not return while the app is running.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            NSApplication.Main(args);

        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Using "as Exception" yields null when the thrown object is not an Exception, so the
            // logger then receives null.
            DYMOLog.Error(e.ExceptionObject as Exception);
        }
        #endregion
    }
}
