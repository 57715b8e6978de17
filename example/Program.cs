/*
 * Checks from the command line whether this process is the only holder of a name, using the
 * library call chosen by the argument count, and keeps that name held until input ends. Exit codes
 * are 0 for the only instance, 1 when another holds the name, and 2 for a bad argument count.
 */
using System;
using App = SingletonJalvefenApplication.SingletonJalvefenApplication;

namespace SingletonExample
{
	// Starts the library's checks: NAME (plain), NAME ATTEMPTS TYPE (with resume), GUID TYPE.
	class Program
	{
		static int Main(string[] args)
		{
			IntPtr handle;
			bool only;
			// int.Parse and Enum.Parse throw on text they cannot read, so a bad ATTEMPTS or TYPE
			// ends the program with an exception rather than with the usage message.
			if (args.Length == 1)
				only = App.CheckSingletonApplication(args[0], out handle);
			else if (args.Length == 3)
				only = App.CheckSingletonApplication(args[0], out handle, true, int.Parse(args[1]),
						Enum.Parse<App.SendWinTopMsgTypeEnum>(args[2]));
			else if (args.Length == 2)
				only = App.CheckSingletonApplication(args[0], out handle, Enum.Parse<App.SendWinTopMsgTypeEnum>(args[1]));
			else
			{
				Console.Error.WriteLine("usage: SingletonExample NAME | NAME ATTEMPTS TYPE | GUID TYPE\n" +
						"TYPE: SwitchToThisWindow, PostMessage or None");
				return 2;
			}

			if (!only)
			{
				Console.WriteLine("Another instance is running.");
				return 1;
			}
			Console.WriteLine("This is the only instance; Enter or end of input closes it.");
			// ReadLine returns null at end of input, so piped or closed input also ends the wait.
			Console.ReadLine();
			// Closing the handle gives the name up, so a later run can become the only instance.
			SingletonJalvefenApplication.Win32.CloseHandle(handle);
			return 0;
		}
	}
}
