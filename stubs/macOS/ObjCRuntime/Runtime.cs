// Stand-in for the Apple platform's ObjCRuntime classes and runtime library (see README.md):
// a class handle is a number handed out per type, and the code's imports of the Objective-C
// runtime load the message-send stand-in built from native/objc.c.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Loader;

namespace ObjCRuntime
{
	public class Class
	{
		static readonly List<Type> Types = new List<Type> ();

		public Class (Type type)
		{
			Type = type;
		}

		/// <summary>The class registered under the name, in any loaded assembly.</summary>
		public Class (string name)
		{
			Type = AppKit.NSStoryboard.FindRegisteredType (name, null);
		}

		internal Type Type { get; }

		public static NativeHandle GetHandle (Type type)
		{
			lock (Types) {
				var index = Types.IndexOf (type);
				if (index < 0) {
					Types.Add (type);
					index = Types.Count - 1;
				}
				return new NativeHandle ((IntPtr) (index + 1));
			}
		}
	}

	static class Runtime
	{
		const string ObjCLibrary = "libobjc.dylib";

		[ModuleInitializer]
		internal static void Init ()
		{
			AssemblyLoadContext.Default.ResolvingUnmanagedDll += (assembly, name) =>
				Path.GetFileName (name) == ObjCLibrary
					? NativeLibrary.Load (Path.Combine (Path.GetDirectoryName (typeof (Runtime).Assembly.Location), ObjCLibrary))
					: IntPtr.Zero;
		}
	}
}
