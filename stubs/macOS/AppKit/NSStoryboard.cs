// Stand-in for the Apple platform's NSStoryboard (see stubs/README.md). No storyboard is
// written: a controller is the class registered under its identifier, and its outlets are
// filled with plain controls of their declared types.
using System;
using System.Linq;
using System.Reflection;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
	public class NSStoryboard : NSObject
	{
		/// <summary>As in the app template, a storyboard's initial controller shows this one.</summary>
		const string InitialControllerIdentifier = "ViewController";

		readonly Assembly _assembly;

		NSStoryboard (string name, Assembly assembly)
		{
			Name = name;
			_assembly = assembly;
		}

		public string Name { get; }

		public static NSStoryboard FromName (string name, NSBundle storyboardBundleOrNil)
		{
			return new NSStoryboard (name, (storyboardBundleOrNil ?? NSBundle.MainBundle).Assembly);
		}

		public NSObject InstantiateControllerWithIdentifier (string identifier)
		{
			var type = _assembly?.GetTypes ().FirstOrDefault (t => Registered (t, identifier))
				?? AppDomain.CurrentDomain.GetAssemblies ().SelectMany (LoadableTypes).FirstOrDefault (t => Registered (t, identifier));
			if (type == null)
				throw new ArgumentException ($"Storyboard {Name} has no controller with identifier {identifier}");
			var handleConstructor = type.GetConstructor (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, new [] { typeof (NativeHandle) });
			var controller = (NSObject) (handleConstructor != null
				? handleConstructor.Invoke (new object [] { NativeHandle.Zero })
				: Activator.CreateInstance (type, true));
			if (!(controller is NSViewController))
				Outlets.Fill (controller, null);
			return controller;
		}

		public NSObject InstantiateInitialController ()
		{
			var controller = InstantiateControllerWithIdentifier (InitialControllerIdentifier);
			return controller is NSViewController content ? new NSWindowController (new NSWindow { ContentViewController = content }) : controller;
		}

		static bool Registered (Type type, string identifier)
		{
			return typeof (NSObject).IsAssignableFrom (type) && !type.IsAbstract && NSApplication.RegisteredName (type) == identifier;
		}

		static Type [] LoadableTypes (Assembly assembly)
		{
			try {
				return assembly.GetTypes ();
			} catch (ReflectionTypeLoadException e) {
				return e.Types.Where (t => t != null).ToArray ();
			}
		}
	}

	/// <summary>Fills a controller's [Outlet] properties, as loading its storyboard scene would.</summary>
	internal static class Outlets
	{
		public static void Fill (object owner, NSView container)
		{
			foreach (var property in owner.GetType ().GetProperties (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (property.GetCustomAttribute<OutletAttribute> () == null || !property.CanWrite || property.GetValue (owner) != null)
					continue;
				var type = property.PropertyType;
				if (type.IsAbstract || type.GetConstructor (Type.EmptyTypes) == null)
					continue;
				var control = Activator.CreateInstance (type);
				property.SetValue (owner, control);
				if (container != null && control is NSView view)
					container.AddSubview (view);
			}
		}
	}
}
