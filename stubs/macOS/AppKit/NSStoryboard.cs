// Stand-in for the Apple platform's NSStoryboard (see stubs/README.md). A storyboard that the
// app embeds as "<name>.storyboard" gives its scenes (customClass, title), their embed and window
// content segues, and the objects that outlets and actions connect (a view with its frame); no
// view hierarchy or layout is read.
// A controller it lacks is the class registered under its identifier (or that identifier with
// "Controller" added). Outlets are filled with plain controls.
using System;
using System.Collections.Generic;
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

		/// <summary>The scene that holds an object of that class (the application scene holds the app delegate and main menu), or null.</summary>
		internal XElement SceneOf (string customClass) => Scene ("customClass", customClass)?.Ancestors ("scene").FirstOrDefault ();

		/// <summary>Creates the scene's controller: its customClass, with its title.</summary>
		NSObject Instantiate (XElement scene)
		{
			var type = Outlets.ElementType (scene)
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
			Outlets.Fill (controller, null, scene);
			if (controller is not NSWindowController windowController)
				return controller;
			// The window is of the class its element (key "window") gives.
			var window = scene?.Elements ("window").FirstOrDefault ();
			windowController.WithWindow (window != null ? (NSWindow) Create (Outlets.ElementType (window)) : null);
			// The window's content is the scene its content segue leads to.
			var content = scene?.Descendants ("segue").FirstOrDefault (s => (string) s.Attribute ("relationship") == "window.shadowedContentViewController");
			if (content != null)
				windowController.ContentViewController = (NSViewController) Instantiate (Scene ("id", (string) content.Attribute ("destination")));
			return windowController;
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

		/// <summary>
		/// The storyboard's initial controller (a view controller comes in a window); without one, its
		/// window controller (registered as its name with "WindowController" added), else a window
		/// around the template's view controller.
		/// </summary>
		public NSObject InstantiateInitialController ()
		{
			var initial = (string) Document?.Root?.Attribute ("initialViewController");
			if (initial != null) {
				var made = Instantiate (Scene ("id", initial));
				return made is NSViewController scene ? new NSWindowController (new NSWindow { ContentViewController = scene }) : made;
			}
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
	/// document) gives, these are read: an object's customClass, a view's frame, a button's type
	/// ("check", "radio"…), whether a table view allows multiple selection and its columns (with
	/// their identifiers), a collection view's layout, a menu item's view (key "view"), a menu's
	/// items, and the action of a control or menu item. A control with an action that no outlet
	/// holds is made too, in the container.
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
			var objects = new Dictionary<XElement, NSObject> ();
			// A menu is made with its items, so an item's outlet is the item in its menu.
			foreach (var menu in description?.Descendants ("menu") ?? Enumerable.Empty<XElement> ())
				Make (menu, ElementType (menu), objects);
			foreach (var property in owner.GetType ().GetProperties (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (property.GetCustomAttribute<OutletAttribute> () == null || !property.CanWrite || property.GetValue (owner) != null)
					continue;
				var element = Connected (description, property.Name);
				if (element == null || !objects.TryGetValue (element, out var control)) {
					var type = ElementType (element) is Type custom && property.PropertyType.IsAssignableFrom (custom) ? custom : property.PropertyType;
					if (type.IsAbstract || !typeof (NSObject).IsAssignableFrom (type) || !Decodable (type))
						continue;
					// Outlets are decoded as the scene's objects are.
					control = Make (element, type, objects);
					// Interface Builder places a collection view in a scroll view.
					var shown = control is NSCollectionView ? new NSScrollView { DocumentView = (NSView) control } : control as NSView;
					if (container != null && shown != null)
						container.AddSubview (shown);
				}
				property.SetValue (owner, control);
			}
			// An outlet to a property that is no [Outlet] (a menu item's "view") is set by its key, as key-value coding does.
			foreach (var outlet in description?.Descendants ("outlet").ToList () ?? Enumerable.Empty<XElement> ()) {
				var key = (string) outlet.Attribute ("property");
				var property = owner.GetType ().GetProperty (char.ToUpperInvariant (key [0]) + key.Substring (1), BindingFlags.Instance | BindingFlags.Public);
				var element = Connected (description, key);
				if (property?.GetCustomAttribute<OutletAttribute> () == null && property?.CanWrite == true && property.GetValue (owner) == null && element != null)
					property.SetValue (owner, objects.TryGetValue (element, out var made) ? made : Make (element, ElementType (element), objects));
			}
			var unheld = description?.Descendants ("action").Select (a => a.Parent.Parent).Where (e => !objects.ContainsKey (e) && typeof (NSView).IsAssignableFrom (ElementType (e)));
			foreach (var element in unheld?.ToList () ?? Enumerable.Empty<XElement> ())
				container?.AddSubview ((NSView) Make (element, ElementType (element), objects));
			foreach (var (element, made) in objects)
				Connect (made, element, owner as NSObject, objects);
		}

		/// <summary>Makes the object an element describes (an outlet's, without one), with its frame, layout, view or menu items.</summary>
		static NSObject Make (XElement element, Type type, Dictionary<XElement, NSObject> objects)
		{
			var made = NSStoryboard.Create (type);
			if (element == null)
				return made;
			objects [element] = made;
			var layout = element.Elements ().FirstOrDefault (e => (string) e.Attribute ("key") == "collectionViewLayout");
			if (made is NSCollectionView collectionView && layout != null)
				collectionView.CollectionViewLayout = (NSCollectionViewLayout) NSStoryboard.Create (ElementType (layout));
			var frame = element.Elements ("rect").FirstOrDefault (e => (string) e.Attribute ("key") == "frame");
			if (made is NSView view && frame != null)
				view.Frame = new CoreGraphics.CGRect ((double) frame.Attribute ("x"), (double) frame.Attribute ("y"), (double) frame.Attribute ("width"), (double) frame.Attribute ("height"));
			if (made is NSButton button && element.Attribute ("buttonType") != null)
				button.SetButtonType ((string) element.Attribute ("buttonType") == "check" ? NSButtonType.Switch : Enum.Parse<NSButtonType> ((string) element.Attribute ("buttonType"), true));
			if (made is NSTableView table) {
				table.AllowsMultipleSelection = (string) element.Attribute ("allowsMultipleSelection") == "YES";
				foreach (var column in element.Elements ("tableColumns").Elements ("tableColumn"))
					table.AddColumn ((NSTableColumn) (objects.TryGetValue (column, out var madeColumn) ? madeColumn : Make (column, typeof (NSTableColumn), objects)));
			}
			if (made is NSTableColumn tableColumn)
				tableColumn.Identifier = (string) element.Attribute ("identifier");
			if (made is NSMenuItem menuItem && element.Elements ().Any (e => (string) e.Attribute ("key") == "view"))
				menuItem.View = new NSView ();
			if (made is NSMenu menu)
				foreach (var item in element.Elements ("items").Elements ("menuItem"))
					menu.AddItem ((NSMenuItem) Make (item, ElementType (item), objects));
			return made;
		}

		/// <summary>
		/// Joins a control or menu item to the action its element gives: sent to its target, the
		/// owner or another object of the description, or with the first responder as target (id
		/// "-1") up the responder chain.
		/// </summary>
		static void Connect (NSObject sender, XElement element, NSObject owner, Dictionary<XElement, NSObject> objects)
		{
			var action = element.Element ("connections")?.Element ("action");
			if (action == null)
				return;
			var id = (string) action.Attribute ("target");
			var target = element.Document.Descendants ().FirstOrDefault (e => (string) e.Attribute ("id") == id);
			var to = id == "-1" || (string) target?.Attribute ("sceneMemberID") == "firstResponder" ? null
				: target != null && objects.TryGetValue (target, out var other) ? other : owner;
			var selector = new Selector ((string) action.Attribute ("selector"));
			if (sender is NSControl control) {
				control.Target = to;
				control.Action = selector;
			} else if (sender is NSMenuItem item) {
				item.Target = to;
				item.Action = selector;
			}
		}

		/// <summary>The description of the object the outlet connects to, or null.</summary>
		static XElement Connected (XElement description, string outlet)
		{
			var id = (string) description?.Descendants ("outlet").FirstOrDefault (o => (string) o.Attribute ("property") == outlet)?.Attribute ("destination");
			return id == null ? null : description.Descendants ().FirstOrDefault (e => (string) e.Attribute ("id") == id);
		}

		/// <summary>The class an element describes: its customClass, else the AppKit class it names (a "button" is an NSButton); null for neither.</summary>
		internal static Type ElementType (XElement element)
		{
			var customClass = (string) element?.Attribute ("customClass");
			var name = element?.Name.LocalName;
			return customClass != null ? NSStoryboard.FindRegisteredType (customClass, NSBundle.MainBundle.Assembly)
				: name != null ? typeof (NSView).Assembly.GetType ("AppKit.NS" + char.ToUpperInvariant (name [0]) + name.Substring (1)) : null;
		}
	}
}
