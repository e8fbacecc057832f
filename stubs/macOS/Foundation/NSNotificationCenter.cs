// Stand-in for the Apple platform's notification center (see stubs/README.md): observers are
// called, in the order they were added, for the notifications posted to them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Foundation
{
	public class NSNotificationCenter : NSObject
	{
		sealed class Observer : NSObject
		{
			public string Name;
			public NSObject Object;
			public Action<NSNotification> Handler;
		}

		readonly List<Observer> _observers = new List<Observer> ();

		public static NSNotificationCenter DefaultCenter { get; } = new NSNotificationCenter ();

		/// <summary>Calls <paramref name="notify"/> for each notification of that name from that object (any object if null).</summary>
		public NSObject AddObserver (NSString aName, Action<NSNotification> notify, NSObject fromObject = null)
		{
			var observer = new Observer { Name = aName?.ToString (), Object = fromObject, Handler = notify };
			lock (_observers)
				_observers.Add (observer);
			return observer;
		}

		public void RemoveObserver (NSObject observer)
		{
			lock (_observers)
				_observers.Remove (observer as Observer);
		}

		public void PostNotificationName (string aName, NSObject anObject)
		{
			Observer [] observers;
			lock (_observers)
				observers = _observers.Where (o => (o.Name == null || o.Name == aName) && (o.Object == null || o.Object == anObject)).ToArray ();
			var notification = new NSNotification (aName, anObject);
			foreach (var observer in observers)
				observer.Handler (notification);
		}
	}

	public class NSUserDefaults : NSObject
	{
		readonly Dictionary<string, object> _values = new Dictionary<string, object> ();

		public static NSUserDefaults StandardUserDefaults { get; } = new NSUserDefaults ();

		public void SetBool (bool value, string defaultName) => _values [defaultName] = value;

		public bool BoolForKey (string defaultName) => _values.TryGetValue (defaultName, out var value) && (bool) value;
	}
}
