using System;
using System.Runtime.InteropServices;

namespace SingletonJalvefenApplication
{
	/// <summary>
	/// Thin P/Invoke wrappers over Kernel32 used by the singleton check; callers must read
	/// Marshal.GetLastWin32Error right after each call.
	/// </summary>
	public class Win32
	{
		// This is what we will compare with GetLastError return value to check if the specified event already exists
		public static int ERROR_ALREADY_EXISTS = 183;

		// note that the corresponding structure SECURITY_ATTRIBUTES is currently not a managed structure, so we'll just pass IntPtr.Zero as the corresponding argument
		[DllImport("Kernel32.dll", EntryPoint = "CreateEvent", SetLastError = true)]
		public static extern IntPtr CreateEvent(IntPtr lpEventAttributes, 
												[In(), MarshalAs(UnmanagedType.Bool)] bool bManualReset, 
												[In(), MarshalAs(UnmanagedType.Bool)] bool bInitialState,
												string lpName);

		/// <summary>
		/// Releases a handle from CreateEvent; closing the last handle lets the named event be
		/// created afresh.
		/// </summary>
		[DllImport("Kernel32.dll", EntryPoint = "CloseHandle", SetLastError = true)]
		public static extern bool CloseHandle(IntPtr hObject);
	}
}
