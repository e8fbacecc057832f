/*
 * Asks the Objective-C class behind this NSApplication subclass for sharedApplication by calling
 * objc_msgSend directly, then wraps the returned handle in a managed DYMOWebAPIApplication; AppKit
 * is initialised first.
 */
using AppKit;
using ObjCRuntime;
using System;
using System.Runtime.InteropServices;

namespace DYMO.WebApi.Mac.Host
{
    public class DYMOWebAPIApplication : NSApplication
    {
        public DYMOWebAPIApplication(IntPtr handle) : base(handle)
        {
        }

        public static void Init()
        {
            NSApplication.Init();

            var classHandle = Class.GetHandle(typeof(DYMOWebAPIApplication));
            var sharedApplicationSelector = new Selector("sharedApplication").Handle;

            var response = IntPtr_objc_msgSend(classHandle, sharedApplicationSelector);
            var nsApplication = new DYMOWebAPIApplication(response);
        }

        /// <summary>
        /// Binding of objc_msgSend for a message with no arguments that returns an object pointer.
        /// </summary>
        [DllImport("/usr/lib/libobjc.dylib", EntryPoint = "objc_msgSend")]
        public static extern nint IntPtr_objc_msgSend(nint receiver, nint selector);
       

    }
}
