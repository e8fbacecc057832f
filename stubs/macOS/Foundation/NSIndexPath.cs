// Stand-in for the Apple platform's index paths and index sets (see stubs/README.md): plain values.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Foundation
{
	public class NSIndexPath : NSObject
	{
		readonly nint [] _indexes;

		NSIndexPath (nint [] indexes)
		{
			_indexes = indexes;
		}

		public static NSIndexPath Create (params nint [] indexes) => new NSIndexPath (indexes);

		public nint Section => _indexes.Length > 0 ? _indexes [0] : 0;

		public nint Item => _indexes.Length > 1 ? _indexes [1] : 0;

		public override bool Equals (object obj) => obj is NSIndexPath other && other._indexes.SequenceEqual (_indexes);

		public override int GetHashCode () => _indexes.Aggregate (17, (h, i) => h * 31 + i.GetHashCode ());
	}

	public class NSIndexSet : NSObject, IEnumerable<nuint>
	{
		protected readonly SortedSet<nuint> Indexes = new SortedSet<nuint> ();

		public NSIndexSet () { }

		public NSIndexSet (nint index) : this ((nuint) index) { }

		public NSIndexSet (nuint index)
		{
			Indexes.Add (index);
		}

		internal NSIndexSet (IEnumerable<nuint> indexes)
		{
			Indexes.UnionWith (indexes);
		}

		public nuint Count => (nuint) Indexes.Count;

		public bool Contains (nuint index) => Indexes.Contains (index);

		public IEnumerator<nuint> GetEnumerator () => Indexes.GetEnumerator ();

		IEnumerator IEnumerable.GetEnumerator () => GetEnumerator ();
	}

	public class NSMutableIndexSet : NSIndexSet
	{
		public void Add (nuint index) => Indexes.Add (index);
	}
}
