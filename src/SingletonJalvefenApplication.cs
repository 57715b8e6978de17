using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace SingletonJalvefenApplication
{
	public class SingletonJalvefenApplication
	{
		public const int MAX_ATTEMPTS_NUMBER_STANDARD = 5;		// default value for max_attempts_number parameter

		// type of message that signals to the running instance of application that it has been run again
		public enum SendWinTopMsgTypeEnum
		{
			SwitchToThisWindow = 0,
			PostMessage = 1,
			None = 2
		}


		// if this software is already running than close new process
		// if resume flag is set than check if the new instance may be closed after 
		// max_attempts_number times
		public static bool CheckSingletonApplication(string event_name, out IntPtr handle)
		{
			return CheckSingletonApplication(event_name, out handle, false, 0);
		}
		public static bool CheckSingletonApplication(string event_name, out IntPtr handle, 
				bool resume, int max_attempts_number)
		{
			return CheckSingletonApplication(event_name, out handle, resume, 
					max_attempts_number, SendWinTopMsgTypeEnum.None);
		}
		public static bool CheckSingletonApplication(string event_name, out IntPtr handle, 
			bool resume, int max_attempts_number, SendWinTopMsgTypeEnum sendWinTopMsgType)
		{
			// Auto-reset, initially unset event; when the name already exists the call still
			// returns a handle to the existing event, and the error code tells the two cases
			// apart.
			handle = Win32.CreateEvent(IntPtr.Zero, false, false, event_name);
			// Must be read straight after CreateEvent, before any other call can overwrite the
			// last error.
			int err = Marshal.GetLastWin32Error();
			if (err == Win32.ERROR_ALREADY_EXISTS)
			{
				if (!resume)
				{
					// The handle here refers to the other instance's event, so it is released
					// before reporting that this copy should close.
					Win32.CloseHandle(handle);
					return false;
				}
				else
				{
					// Waits about one second per attempt, so the delay is at most
					// max_attempts_number seconds; zero or negative means no retry.
					for (int i = 0; i < max_attempts_number; i++)
					{
						// instance was closed
						if (err != Win32.ERROR_ALREADY_EXISTS)
							break;
						
						// check again
						Thread.Sleep(1000);
						// The old handle is closed before recreating, otherwise this process
						// itself would keep the event alive and every retry would see it as
						// existing.
						Win32.CloseHandle(handle);
						handle = Win32.CreateEvent(IntPtr.Zero, false, false, event_name);
						err = Marshal.GetLastWin32Error();
					}

					string jalvefen_sw_name = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
					int current_process_id = System.Diagnostics.Process.GetCurrentProcess().Id;
					// this software is still running after max_attempts_number delay
					if (err == Win32.ERROR_ALREADY_EXISTS)
					{
						// find window handle of running instance and send message to it
						// to show the window
						IntPtr win_handle = IntPtr.Zero;
						WindowMessagingHandler.Win32.CheckForInstance(jalvefen_sw_name, current_process_id, out win_handle);
						
						// None, or any other value, sends nothing; unlike the GUID overload,
						// win_handle is not checked for zero here.
						switch (sendWinTopMsgType)
						{
							case SendWinTopMsgTypeEnum.SwitchToThisWindow:
							{
								WindowMessagingHandler.Win32.SwitchToThisWindow(win_handle, true);
								break;
							}
							case SendWinTopMsgTypeEnum.PostMessage:
							{
								WindowMessagingHandler.Win32.SINGLEINSTANCE_SEND_WIN_TOP(win_handle);
								break;
							}
						}
						
						Win32.CloseHandle(handle);
						return false;
					}
				}
			}

			// On success the caller owns the handle and must keep it open for as long as this
			// instance should count as running.
			return true;
		}


		// same as before, RESUME function in this application class is not allowed
		// in this overload method, where GUID is send instead of event name
		public static bool CheckSingletonApplication(string guid, out IntPtr handle, 
			SendWinTopMsgTypeEnum sendWinTopMsgType)
		{
			string jalvefen_sw_name = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
			int current_process_id = System.Diagnostics.Process.GetCurrentProcess().Id;

			handle = Win32.CreateEvent(IntPtr.Zero, false, false, guid);
			int err = Marshal.GetLastWin32Error();
			if (err == Win32.ERROR_ALREADY_EXISTS)
			{
				// find window handle of running instance and send message to it
				// to show the window
				IntPtr win_handle = IntPtr.Zero;
				WindowMessagingHandler.Win32.CheckForInstance(jalvefen_sw_name, current_process_id, out win_handle);

				// No message is sent when no window of the other instance was found.
				if (win_handle != IntPtr.Zero)
				{
					switch (sendWinTopMsgType)
					{
						case SendWinTopMsgTypeEnum.SwitchToThisWindow:
						{
							WindowMessagingHandler.Win32.SwitchToThisWindow(win_handle, true);
							break;
						}
						case SendWinTopMsgTypeEnum.PostMessage:
						{
							WindowMessagingHandler.Win32.SINGLEINSTANCE_SEND_WIN_TOP(win_handle);
							break;
						}
					}
				}
				
				
				Win32.CloseHandle(handle);
				return false;
			}

			return true;
		}
		

	}
}
