// Stand-in for the Apple platform's NSSet and NSArray (see stubs/README.md): they keep their objects.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Foundation
{
	public class NSSet : NSObject, IEnumerable<NSObject>
	{
		readonly NSObject [] _objects;

		public NSSet (params NSObject [] objs)
		{
			_objects = objs.Distinct ().ToArray ();
		}

		public nuint Count => (nuint) _objects.Length;

		public IEnumerator<NSObject> GetEnumerator () => ((IEnumerable<NSObject>) _objects).GetEnumerator ();

		IEnumerator IEnumerable.GetEnumerator () => GetEnumerator ();
	}

	public class NSArray : NSObject, IEnumerable<NSObject>
	{
		readonly NSObject [] _objects;

		public NSArray (params NSObject [] objs)
		{
			_objects = objs;
		}

		public nuint Count => (nuint) _objects.Length;

		public IEnumerator<NSObject> GetEnumerator () => ((IEnumerable<NSObject>) _objects).GetEnumerator ();

		IEnumerator IEnumerable.GetEnumerator () => GetEnumerator ();
	}
}
