/* Stand-in for Windows' User32.dll on Linux, where there is no window manager to ask: the calls
   WindowMessagingHandler.Win32 makes, each writing one line with its arguments to standard error. */
#include <stdint.h>
#include <stdio.h>

void SwitchToThisWindow(intptr_t hwnd, int alt_tab)
{
	fprintf(stderr, "User32 stand-in: SwitchToThisWindow(%ld, %d)\n", (long)hwnd, alt_tab);
}

int PostMessage(intptr_t hwnd, unsigned msg, intptr_t wparam, intptr_t lparam)
{
	fprintf(stderr, "User32 stand-in: PostMessage(%ld, 0x%X, %ld, %ld)\n", (long)hwnd, msg, (long)wparam, (long)lparam);
	return 1;
}
