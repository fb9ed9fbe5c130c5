// Stand-in for the device side of the native plug-ins: the host reads back what libnative.so recorded.
using System;
using System.Runtime.InteropServices;

public static class NativeRecords
{
	[DllImport("native")] static extern IntPtr native_printed_files();
	[DllImport("native")] static extern void native_clear_printed();
	[DllImport("native")] static extern int native_stylus_listener_starts();
	[DllImport("native")] static extern void native_clear_stylus();

	// The files _etceteraPrintFile was asked to print, oldest first.
	public static string[] PrintedFiles
	{
		get { return Marshal.PtrToStringUTF8(native_printed_files()).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries); }
	}

	// How many times _startStylusListener was called.
	public static int StylusListenerStarts { get { return native_stylus_listener_starts(); } }

	// Host.Reset clears the records (through NativeResolver).
	internal static void Clear() { native_clear_printed(); native_clear_stylus(); }
}
