/*
 * Stand-in helper for the GPS receiver's serial port: lets a pseudo-terminal (the pty that socat
 * makes and feeds with NMEA lines) be opened as a serial port by Mono 6.8's SerialPort.
 * SerialPort.Open sets the DTR/RTS modem lines (ioctl TIOCMGET/TIOCMSET), which a pty does not have,
 * so the call fails with ENOTTY or EINVAL; later Mono versions ignore those two errors, and so does
 * this library. Loaded with LD_PRELOAD; every other ioctl passes through unchanged.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real_ioctl)(int, unsigned long, ...);
	va_list ap;
	void *arg;
	int result;

	va_start(ap, request);
	arg = va_arg(ap, void *);
	va_end(ap);
	if (real_ioctl == 0)
		real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
	result = real_ioctl(fd, request, arg);
	if (result == -1 && (errno == ENOTTY || errno == EINVAL)
		&& (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
	{
		/* No modem lines: none is set, and setting one does nothing. */
		if (request == TIOCMGET && arg != 0) *(int *)arg = 0;
		errno = 0;
		return 0;
	}
	return result;
}
