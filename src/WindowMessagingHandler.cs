using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WindowMessagingHandler
{
	/// <summary>
	/// Finds the running instance's window and asks it, through User32, to come to the top.
	/// </summary>
	public class Win32
	{
		// Message id posted by SINGLEINSTANCE_SEND_WIN_TOP; in the WM_APP range (0x8000 - 0xBFFF),
		// so the running program's WndProc can recognise it and bring its window to the top
		public const int WM_SINGLEINSTANCE_WIN_TOP = 0x8000 + 1;

		[DllImport("User32.dll", EntryPoint = "SwitchToThisWindow", SetLastError = true)]
		public static extern void SwitchToThisWindow(IntPtr hWnd, [MarshalAs(UnmanagedType.Bool)] bool fAltTab);

		[DllImport("User32.dll", EntryPoint = "PostMessage", SetLastError = true)]
		private static extern bool PostMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// Finds a running process named process_name other than current_process_id; win_handle is its
		/// main window, IntPtr.Zero where it has none.
		/// </summary>
		public static bool CheckForInstance(string process_name, int current_process_id, out IntPtr win_handle)
		{
			win_handle = IntPtr.Zero;
			foreach (Process process in Process.GetProcessesByName(process_name))
			{
				if (process.Id != current_process_id)
				{
					win_handle = process.MainWindowHandle;
					return true;
				}
			}
			return false;
		}

		// asks the window to come to the top; true when the message was posted
		public static bool SINGLEINSTANCE_SEND_WIN_TOP(IntPtr hWnd)
		{
			return PostMessage(hWnd, WM_SINGLEINSTANCE_WIN_TOP, IntPtr.Zero, IntPtr.Zero);
		}
	}
}
