/* Stand-in for Windows' Kernel32.dll on Linux: CreateEvent and CloseHandle only.
   A named event is a file per name in the temp folder and a handle an open descriptor holding
   a shared flock on it, so the event lives while any handle, in any process, is open. */
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <sys/file.h>
#include <unistd.h>

#define ERROR_ALREADY_EXISTS 183

intptr_t CreateEvent(void *attributes, int manual_reset, int initial_state, const char *name)
{
	const char *tmp = getenv("TMPDIR");
	char path[4096], guard_path[4200];
	snprintf(path, sizeof path, "%s/kernel32-event-%s", tmp && *tmp ? tmp : "/tmp", name);
	snprintf(guard_path, sizeof guard_path, "%s.guard", path);
	int fd = open(path, O_RDWR | O_CREAT | O_CLOEXEC, 0666);
	int guard = open(guard_path, O_RDWR | O_CREAT | O_CLOEXEC, 0666);
	if (fd < 0 || guard < 0)
		return 0;
	/* the guard keeps others from testing while this handle turns its exclusive lock shared */
	flock(guard, LOCK_EX);
	int exists = flock(fd, LOCK_EX | LOCK_NB) != 0;
	flock(fd, LOCK_SH);
	close(guard);
	errno = exists ? ERROR_ALREADY_EXISTS : 0;
	return fd + 1;
}

int CloseHandle(intptr_t handle)
{
	return close((int)handle - 1) == 0;
}
