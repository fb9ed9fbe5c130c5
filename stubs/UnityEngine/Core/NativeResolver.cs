// Stand-in for the engine's native plug-in loading: DllImport("__Internal") and ("native") resolve to libnative.so beside the Stubs assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	internal static class NativeResolver
	{
		static readonly HashSet<Assembly> hooked = new HashSet<Assembly>();
		static IntPtr library;
		static bool installed;

		// Called once by Host's static constructor: hooks every assembly loaded now and later.
		internal static void Install()
		{
			lock (hooked) {
				if (installed) return;
				installed = true;
				AppDomain.CurrentDomain.AssemblyLoad += (sender, e) => Hook(e.LoadedAssembly);
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) Hook(a);
				Host.Resetting += () => { if (library != IntPtr.Zero) NativeRecords.Clear(); };   // no records unless the library was loaded
			}
		}

		static void Hook(Assembly assembly)
		{
			lock (hooked) {
				if (assembly.IsDynamic || !hooked.Add(assembly)) return;
				try { NativeLibrary.SetDllImportResolver(assembly, Resolve); }
				catch (InvalidOperationException) {}   // the assembly set its own resolver
			}
		}

		static IntPtr Resolve(string name, Assembly assembly, DllImportSearchPath? path)
		{
			if (name != "__Internal" && name != "native") return IntPtr.Zero;   // everything else loads as usual
			if (library == IntPtr.Zero)
				library = NativeLibrary.Load(Path.Combine(Path.GetDirectoryName(typeof(NativeResolver).Assembly.Location), "libnative.so"));
			return library;
		}
	}
}
