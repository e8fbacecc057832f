// Stand-in for the Apple platform's ObjCRuntime (see stubs/README.md): a handle is a plain
// number here, since no native object stands behind a managed one.
using System;

namespace ObjCRuntime
{
	public readonly struct NativeHandle : IEquatable<NativeHandle>
	{
		public static readonly NativeHandle Zero = default;

		readonly IntPtr _handle;

		public NativeHandle (IntPtr handle)
		{
			_handle = handle;
		}

		public IntPtr Handle => _handle;

		public static implicit operator IntPtr (NativeHandle value) => value._handle;
		public static implicit operator NativeHandle (IntPtr value) => new NativeHandle (value);

		public bool Equals (NativeHandle other) => _handle == other._handle;
		public override bool Equals (object obj) => obj is NativeHandle other && Equals (other);
		public override int GetHashCode () => _handle.GetHashCode ();
	}

	/// <summary>An Objective-C selector: the name an action or export is found by.</summary>
	public class Selector
	{
		public Selector (string name)
		{
			Name = name;
		}

		public string Name { get; }

		public NativeHandle Handle => new NativeHandle ((IntPtr) Name.GetHashCode ());
	}

	/// <summary>Math on the platform's native floats.</summary>
	public static class NMath
	{
		public static nfloat Max (nfloat x, nfloat y) => x > y ? x : y;

		public static nfloat Min (nfloat x, nfloat y) => x < y ? x : y;
	}
}
