/*
 * Puts a custom view inside a Cocoa menu item and keeps a typed tag object on the item. When the
 * view is clicked, the item sends its own Action to its Target and then closes the menu. The view
 * is wired up through DymoView, and views marked as dummy never get the click handler.
 */
using System;
using AppKit;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    public class BaseMenuItem<T> : NSMenuItem, IDymoTagMenuItem<T>
    {
        public BaseMenuItem(NativeHandle handle) 
            :  base(handle)
        { }

        public BaseMenuItem(T dymoTag)
        {
            DymoTag = dymoTag;
        }

        public BaseMenuItem(string header, T dymoTag) 
            : base(header, "")
        {
            DymoTag = dymoTag;
        }

        void MenuItem_Clicked(object sender, EventArgs e)
        {
            // When user selects the item, invoke the action procedure.
            if (!NSApplication.SharedApplication.SendAction(Action, Target, this))
            {
                NSControl control = Target as NSControl;
                control?.TryToPerformwith(Action, this);
            }

            // Closes the open menu once the action has been dispatched.
            Menu?.CancelTracking();


        }

        public BaseSelectableMenuItemView DymoView
        {
            get {return View as BaseSelectableMenuItemView;}
            set
            {
                // The old view is unhooked before the new one is hooked, so swapping views never
                // leaves two Clicked handlers attached.
                var oldView = View as BaseSelectableMenuItemView;
                if (oldView != null && !oldView.IsDummy)
                    oldView.Clicked -= MenuItem_Clicked;
                View = value;
                var view = View as BaseSelectableMenuItemView;
                if (view != null && !view.IsDummy)
                    view.Clicked += MenuItem_Clicked;
            }
        }

        public T DymoTag { get; private set; }
    }
}
