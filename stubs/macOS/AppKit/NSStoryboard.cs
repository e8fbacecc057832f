// Stand-in for the Apple platform's NSStoryboard (see stubs/README.md). A storyboard that the
// app embeds as "<name>.storyboard" gives its scenes (customClass, title) and their embed segues;
// no views or layout are read. A controller it lacks is the class registered under its
// identifier (or that identifier with "Controller" added). Outlets are filled with plain controls.
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
	public class NSStoryboard : NSObject
	{
		/// <summary>As in the app template, a storyboard's initial controller shows this one, unless the storyboard has its own window controller.</summary>
		const string InitialControllerIdentifier = "ViewController";

		readonly Assembly _assembly;

		NSStoryboard (string name, Assembly assembly)
		{
			Name = name;
			_assembly = assembly;
		}

		public string Name { get; }

		XDocument _document;

		/// <summary>The embedded storyboard document, or null when the app ships none under this name.</summary>
		XDocument Document {
			get {
				if (_document == null && _assembly != null) {
					var resource = _assembly.GetManifestResourceNames ().FirstOrDefault (n => n == Name + ".storyboard");
					using var stream = resource != null ? _assembly.GetManifestResourceStream (resource) : null;
					_document = stream != null ? XDocument.Load (stream) : new XDocument ();
				}
				return _document;
			}
		}

		XElement Scene (string attribute, string value) => Document?.Descendants ().FirstOrDefault (e => (string) e.Attribute (attribute) == value);

		/// <summary>Creates the scene's controller: its customClass, with its title.</summary>
		NSObject Instantiate (XElement scene)
		{
			var type = FindRegistered ((string) scene.Attribute ("customClass") ?? scene.Name.LocalName)
				?? throw new ArgumentException ($"Storyboard {Name} names class {scene.Attribute ("customClass")}, which is not registered");
			return Instantiate (type, scene);
		}

		/// <summary>
		/// Creates a controller of the type; a view controller of a scene remembers it for its embed
		/// segues and takes its title, any other controller gets its outlets (and a window controller its window).
		/// </summary>
		NSObject Instantiate (Type type, XElement scene)
		{
			var controller = Create (type);
			if (controller is NSViewController viewController) {
				if (scene != null) {
					viewController.Storyboard = this;
					viewController.Scene = scene;
					if (scene.Attribute ("title") != null)
						viewController.Title = (string) scene.Attribute ("title");
				}
				return controller;
			}
			Outlets.Fill (controller, null);
			return controller is NSWindowController windowController ? windowController.WithWindow () : controller;
		}

		/// <summary>
		/// Runs the embed segues of the controller's scene while its view loads: each destination is
		/// created, handed to PrepareForSegue, added as a child and its view as a subview.
		/// </summary>
		internal void PerformEmbedSegues (NSViewController source)
		{
			foreach (var segue in source.Scene.Descendants ("segue").Where (s => (string) s.Attribute ("kind") == "embed")) {
				var destination = (NSViewController) Instantiate (Scene ("id", (string) segue.Attribute ("destination")));
				source.PrepareForSegue (new NSStoryboardSegue ((string) segue.Attribute ("identifier"), source, destination), source);
				source.AddChildViewController (destination);
				source.View.AddSubview (destination.View);
			}
		}

		public static NSStoryboard FromName (string name, NSBundle storyboardBundleOrNil)
		{
			return new NSStoryboard (name, (storyboardBundleOrNil ?? NSBundle.MainBundle).Assembly);
		}

		/// <summary>
		/// The controller of the storyboard's scene with that identifier; without one, the
		/// controller registered under the identifier, else under the identifier with
		/// "Controller" added; a "…Window" identifier with neither is a window controller whose
		/// content is the "…ViewController".
		/// </summary>
		public NSObject InstantiateControllerWithIdentifier (string identifier)
		{
			var scene = Scene ("storyboardIdentifier", identifier);
			if (scene != null)
				return Instantiate (scene);
			var type = FindRegistered (identifier) ?? FindRegistered (identifier + "Controller");
			if (type == null && identifier.EndsWith (WindowSuffix, StringComparison.Ordinal)) {
				var content = InstantiateControllerWithIdentifier (identifier.Substring (0, identifier.Length - WindowSuffix.Length) + "ViewController");
				return new NSWindowController (new NSWindow { ContentViewController = (NSViewController) content });
			}
			if (type == null)
				throw new ArgumentException ($"Storyboard {Name} has no controller with identifier {identifier}");
			return Instantiate (type, null);
		}

		/// <summary>The storyboard's window controller (registered as its name with "WindowController" added), else a window around the template's view controller.</summary>
		public NSObject InstantiateInitialController ()
		{
			if (_assembly?.GetTypes ().Any (t => Registered (t, Name + "WindowController")) == true)
				return InstantiateControllerWithIdentifier (Name + "WindowController");
			var controller = InstantiateControllerWithIdentifier (InitialControllerIdentifier);
			return controller is NSViewController content ? new NSWindowController (new NSWindow { ContentViewController = content }) : controller;
		}

		const string WindowSuffix = "Window";

		/// <summary>
		/// Creates an object of a storyboard or nib as decoding it does: through its constructor
		/// exported as initWithCoder:, else its handle constructor (IntPtr in older code), else its
		/// parameterless one.
		/// </summary>
		internal static NSObject Create (Type type)
		{
			const BindingFlags Constructors = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			var coderConstructor = type.GetConstructor (Constructors, new [] { typeof (NSCoder) });
			if (coderConstructor?.GetCustomAttribute<ExportAttribute> ()?.Selector == "initWithCoder:")
				return (NSObject) coderConstructor.Invoke (new object [] { new NSCoder () });
			var handleConstructor = type.GetConstructor (Constructors, new [] { typeof (NativeHandle) });
			var intPtrConstructor = type.GetConstructor (Constructors, new [] { typeof (IntPtr) });
			return (NSObject) (handleConstructor != null ? handleConstructor.Invoke (new object [] { NativeHandle.Zero })
				: intPtrConstructor != null ? intPtrConstructor.Invoke (new object [] { IntPtr.Zero })
				: Activator.CreateInstance (type, true));
		}

		/// <summary>The class registered under <paramref name="identifier"/>, looked up as a storyboard does.</summary>
		internal static Type FindRegisteredType (string identifier, Assembly assembly) => new NSStoryboard (null, assembly).FindRegistered (identifier);

		Type FindRegistered (string identifier)
		{
			return _assembly?.GetTypes ().FirstOrDefault (t => Registered (t, identifier))
				?? AppDomain.CurrentDomain.GetAssemblies ().SelectMany (LoadableTypes).FirstOrDefault (t => Registered (t, identifier));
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

	/// <summary>
	/// Fills a controller's [Outlet] properties, as loading its storyboard scene would; a collection
	/// view comes in its scroll view. Of the objects its description (the scene, or a nib's plain
	/// document) gives, only a collection view's layout and a menu item's view (key "view") are read:
	/// an outlet connected to such an object gets them.
	/// </summary>
	internal static class Outlets
	{
		/// <summary>Whether <see cref="NSStoryboard.Create"/> finds a constructor for the type.</summary>
		static bool Decodable (Type type)
		{
			const BindingFlags Constructors = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			return type.GetConstructor (Constructors, new [] { typeof (NSCoder) })?.GetCustomAttribute<ExportAttribute> ()?.Selector == "initWithCoder:"
				|| new [] { Type.EmptyTypes, new [] { typeof (NativeHandle) }, new [] { typeof (IntPtr) } }.Any (parameters => type.GetConstructor (Constructors, parameters) != null);
		}

		public static void Fill (object owner, NSView container, XElement description = null)
		{
			foreach (var property in owner.GetType ().GetProperties (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (property.GetCustomAttribute<OutletAttribute> () == null || !property.CanWrite || property.GetValue (owner) != null)
					continue;
				var type = property.PropertyType;
				if (type.IsAbstract || !typeof (NSObject).IsAssignableFrom (type) || !Decodable (type))
					continue;
				// Outlets are decoded as the scene's objects are.
				var control = NSStoryboard.Create (type);
				if (control is NSCollectionView collectionView && description != null)
					collectionView.CollectionViewLayout = Layout (description, property.Name);
				if (control is NSMenuItem menuItem && Connected (description, property.Name)?.Elements ().Any (e => (string) e.Attribute ("key") == "view") == true)
					menuItem.View = new NSView ();
				property.SetValue (owner, control);
				// Interface Builder places a collection view in a scroll view.
				var shown = control is NSCollectionView ? new NSScrollView { DocumentView = (NSView) control } : control as NSView;
				if (container != null && shown != null)
					container.AddSubview (shown);
			}
		}

		/// <summary>The description of the object the outlet connects to, or null.</summary>
		static XElement Connected (XElement description, string outlet)
		{
			var id = (string) description?.Descendants ("outlet").FirstOrDefault (o => (string) o.Attribute ("property") == outlet)?.Attribute ("destination");
			return id == null ? null : description.Descendants ().FirstOrDefault (e => (string) e.Attribute ("id") == id);
		}

		/// <summary>
		/// The layout (key "collectionViewLayout") of the object the outlet connects to: its
		/// customClass, else a grid or flow layout by its element; null when none is given.
		/// </summary>
		static NSCollectionViewLayout Layout (XElement description, string outlet)
		{
			var layout = Connected (description, outlet)?.Elements ().FirstOrDefault (e => (string) e.Attribute ("key") == "collectionViewLayout");
			if (layout == null)
				return null;
			var customClass = (string) layout.Attribute ("customClass");
			var type = customClass != null ? NSStoryboard.FindRegisteredType (customClass, NSBundle.MainBundle.Assembly)
				: layout.Name.LocalName == "collectionViewGridLayout" ? typeof (NSCollectionViewGridLayout) : typeof (NSCollectionViewFlowLayout);
			return (NSCollectionViewLayout) NSStoryboard.Create (type);
		}
	}
}
