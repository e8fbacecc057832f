// Stand-in for the Apple platform's NSApplication (see stubs/README.md). Main does the host's
// part of a start: it creates the delegate, runs its launch methods, opens the main storyboard
// that Info.plist names, and runs the main queue until Terminate.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
	public class NSApplication : NSResponder
	{
		static NSApplication _sharedApplication;
		readonly List<NSWindow> _windows = new List<NSWindow> ();

		public static NSApplication SharedApplication => _sharedApplication ??= new NSApplication ();

		nint? _modalResponse;

		public NSApplication () { }

		/// <summary>The wrapper of the shared application's handle: it becomes the shared application.</summary>
		public NSApplication (NativeHandle handle) : base (handle)
		{
			_sharedApplication = this;
		}

		public NSApplicationActivationPolicy ActivationPolicy { get; set; }

		public NSApplicationDelegate Delegate { get; set; }

		public NSAppearance Appearance { get; set; }

		public NSWindow [] Windows {
			get {
				lock (_windows)
					return _windows.ToArray ();
			}
		}

		public NSWindow KeyWindow => Windows.LastOrDefault ();

		public NSWindow MainWindow => Windows.LastOrDefault (w => w.CanBecomeMainWindow);

		/// <summary>The window that RunModalForWindow is running, else null.</summary>
		public NSWindow ModalWindow { get; private set; }

		public NSMenu HelpMenu { get; set; }

		public void ActivateIgnoringOtherApps (bool flag) { }

		public virtual void SendEvent (NSEvent theEvent)
		{
			theEvent.Window?.SendEvent (theEvent);
		}

		public static void Init ()
		{
			_sharedApplication = null;
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public static void Main (string [] args)
		{
			var app = SharedApplication;
			// The application's bundle is the one of its delegate, else of the caller.
			NSBundle.SetMainAssembly (app.Delegate?.GetType ().Assembly ?? Assembly.GetCallingAssembly ());
			// Stopping the process (Ctrl+C, SIGTERM) quits the application, as quitting it does.
			Action<PosixSignalContext> quit = context => {
				context.Cancel = true;
				MainQueue.Post (() => app.Terminate (app));
			};
			using var interrupt = PosixSignalRegistration.Create (PosixSignal.SIGINT, quit);
			using var terminate = PosixSignalRegistration.Create (PosixSignal.SIGTERM, quit);
			try {
				MainQueue.Run (app.Launch);
			} finally {
				if (_sharedApplication == app)
					_sharedApplication = null;
			}
		}

		void Launch ()
		{
			var name = NSBundle.MainBundle.InfoValue ("NSMainStoryboardFile");
			var storyboard = name != null ? NSStoryboard.FromName (name, null) : null;
			if (Delegate == null) {
				var type = NSBundle.MainBundle.Assembly.GetTypes ()
					.FirstOrDefault (t => typeof (NSApplicationDelegate).IsAssignableFrom (t) && RegisteredName (t) == "AppDelegate");
				if (type != null) {
					// The delegate is an object of the main storyboard's application scene: its outlets (the main menu's) are filled.
					Delegate = (NSApplicationDelegate) Activator.CreateInstance (type);
					Outlets.Fill (Delegate, null, storyboard?.SceneOf ("AppDelegate"));
					Delegate.AwakeFromNib ();
				}
			}
			// The main storyboard's initial controller exists before the launch, and shows after its first part.
			var controller = storyboard?.InstantiateInitialController () as NSWindowController;
			var notification = new NSNotification ("NSApplicationWillFinishLaunchingNotification", this);
			Delegate?.WillFinishLaunching (notification);
			controller?.ShowWindow (this);
			Delegate?.DidFinishLaunching (new NSNotification ("NSApplicationDidFinishLaunchingNotification", this));
		}

		bool _terminating;

		/// <summary>Tells the delegate and ends the main queue; a terminate while terminating does nothing.</summary>
		public void Terminate (NSObject sender)
		{
			if (_terminating)
				return;
			_terminating = true;
			Delegate?.WillTerminate (new NSNotification ("NSApplicationWillTerminateNotification", this));
			MainQueue.Stop ();
		}

		/// <summary>Shows the window and runs the main queue until StopModal; returns the code it was stopped with.</summary>
		public nint RunModalForWindow (NSWindow theWindow)
		{
			_modalResponse = null;
			var outer = ModalWindow;
			ModalWindow = theWindow;
			theWindow.MakeKeyAndOrderFront (this);
			MainQueue.RunUntil (() => _modalResponse.HasValue);
			ModalWindow = outer;
			var response = _modalResponse ?? StopResponse;
			_modalResponse = null;
			return response;
		}

		const nint StopResponse = -1000;

		public void StopModalWithCode (nint returnCode)
		{
			_modalResponse = returnCode;
			MainQueue.Post (() => { });
		}

		public void StopModal () => StopModalWithCode (StopResponse);

		/// <summary>
		/// Calls the method of <paramref name="theTarget"/> exported under the action's selector;
		/// without a target, that of the first object up the responder chain that has one.
		/// </summary>
		public bool SendAction (Selector theAction, NSObject theTarget, NSObject sender)
		{
			var target = theTarget ?? ResponderChain ().FirstOrDefault (r => ExportedMethod (r, theAction.Name) != null);
			var method = ExportedMethod (target, theAction.Name);
			if (method == null)
				return false;
			method.Invoke (target, method.GetParameters ().Length == 0 ? null : new object [] { sender });
			return true;
		}

		/// <summary>
		/// The key window's first responder (the field being edited for its field editor) and the
		/// views above it, each followed by its controller, then the window, its delegate and
		/// controller, then the application and its delegate.
		/// </summary>
		IEnumerable<NSObject> ResponderChain ()
		{
			var window = KeyWindow;
			if (window != null) {
				var first = window.FirstResponder == window.FieldEditor ? window.EditedField : window.FirstResponder;
				for (var view = first as NSView; view != null; view = view.Superview) {
					yield return view;
					if (view.ViewController != null)
						yield return view.ViewController;
				}
				yield return window;
				if (window.Delegate is NSObject windowDelegate)
					yield return windowDelegate;
				if (window.WindowController != null)
					yield return window.WindowController;
			}
			yield return this;
			if (Delegate != null)
				yield return Delegate;
		}

		/// <summary>The method of <paramref name="target"/> exported under <paramref name="selector"/>, or null.</summary>
		internal static MethodInfo ExportedMethod (NSObject target, string selector)
		{
			return target?.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault (m => m.GetCustomAttribute<ExportAttribute> ()?.Selector == selector);
		}

		internal void WindowShown (NSWindow window)
		{
			var previousKey = KeyWindow;
			lock (_windows) {
				if (_windows.Contains (window))
					return;
				_windows.Add (window);
			}
			previousKey?.ResignKey ();
			window.WriteLine ();
		}

		internal void WindowClosed (NSWindow window)
		{
			if (window == KeyWindow)
				window.ResignKey ();
			bool last;
			lock (_windows)
				last = _windows.Remove (window) && _windows.Count == 0;
			if (last && Delegate != null && Delegate.ApplicationShouldTerminateAfterLastWindowClosed (this))
				Terminate (this);
		}

		/// <summary>The name a class is registered under: its [Register] name, else its own.</summary>
		internal static string RegisteredName (Type type)
		{
			return type.GetCustomAttribute<RegisterAttribute> (false)?.Name ?? type.Name;
		}
	}

	public enum NSApplicationActivationPolicy : long
	{
		Regular,
		Accessory,
		Prohibited
	}

	public class NSApplicationDelegate : NSObject
	{
		public virtual void WillFinishLaunching (NSNotification notification) { }
		public virtual void DidFinishLaunching (NSNotification notification) { }
		public virtual void WillTerminate (NSNotification notification) { }
		public virtual bool ApplicationShouldTerminateAfterLastWindowClosed (NSApplication sender) => false;
		public virtual bool OpenFile (NSApplication sender, string filename) => false;
	}

	public class NSAppearance : NSObject
	{
		public const string NameAqua = "NSAppearanceNameAqua";
		public const string NameVibrantLight = "NSAppearanceNameVibrantLight";

		NSAppearance (string name)
		{
			Name = name;
		}

		public string Name { get; }

		public static NSAppearance GetAppearance (string name) => new NSAppearance (name);
	}
}
