// Stand-in for the Apple platform's NSApplication (see stubs/README.md). Main does the host's
// part of a start: it creates the delegate, runs its launch methods, opens the main storyboard
// that Info.plist names, and runs the main queue until Terminate.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
	public class NSApplication : NSResponder
	{
		static NSApplication _sharedApplication;
		readonly List<NSWindow> _windows = new List<NSWindow> ();

		public static NSApplication SharedApplication => _sharedApplication ??= new NSApplication ();

		public NSApplicationDelegate Delegate { get; set; }

		public NSAppearance Appearance { get; set; }

		public NSWindow [] Windows {
			get {
				lock (_windows)
					return _windows.ToArray ();
			}
		}

		public NSWindow KeyWindow => Windows.LastOrDefault ();

		public static void Init ()
		{
			_sharedApplication = null;
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public static void Main (string [] args)
		{
			NSBundle.SetMainAssembly (Assembly.GetCallingAssembly ());
			var app = SharedApplication;
			try {
				MainQueue.Run (app.Launch);
			} finally {
				if (_sharedApplication == app)
					_sharedApplication = null;
			}
		}

		void Launch ()
		{
			if (Delegate == null) {
				var type = NSBundle.MainBundle.Assembly.GetTypes ()
					.FirstOrDefault (t => typeof (NSApplicationDelegate).IsAssignableFrom (t) && RegisteredName (t) == "AppDelegate");
				if (type != null)
					Delegate = (NSApplicationDelegate) Activator.CreateInstance (type);
			}
			var notification = new NSNotification ("NSApplicationWillFinishLaunchingNotification", this);
			Delegate?.WillFinishLaunching (notification);
			var storyboard = NSBundle.MainBundle.InfoValue ("NSMainStoryboardFile");
			if (storyboard != null && NSStoryboard.FromName (storyboard, null).InstantiateInitialController () is NSWindowController controller)
				controller.ShowWindow (this);
			Delegate?.DidFinishLaunching (new NSNotification ("NSApplicationDidFinishLaunchingNotification", this));
		}

		public void Terminate (NSObject sender)
		{
			Delegate?.WillTerminate (new NSNotification ("NSApplicationWillTerminateNotification", this));
			MainQueue.Stop ();
		}

		/// <summary>Calls the method of <paramref name="target"/> exported under the action's selector.</summary>
		public bool SendAction (Selector theAction, NSObject theTarget, NSObject sender)
		{
			var method = theTarget?.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault (m => m.GetCustomAttribute<ExportAttribute> ()?.Selector == theAction.Name);
			if (method == null)
				return false;
			method.Invoke (theTarget, method.GetParameters ().Length == 0 ? null : new object [] { sender });
			return true;
		}

		internal void WindowShown (NSWindow window)
		{
			lock (_windows) {
				if (_windows.Contains (window))
					return;
				_windows.Add (window);
			}
			Console.WriteLine ($"window: {window.Title}");
		}

		internal void WindowClosed (NSWindow window)
		{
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

	public class NSApplicationDelegate : NSObject
	{
		public virtual void WillFinishLaunching (NSNotification notification) { }
		public virtual void DidFinishLaunching (NSNotification notification) { }
		public virtual void WillTerminate (NSNotification notification) { }
		public virtual bool ApplicationShouldTerminateAfterLastWindowClosed (NSApplication sender) => false;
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
