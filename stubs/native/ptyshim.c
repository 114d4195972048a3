/* Stand-in: LD_PRELOAD shim for serial ports that are pseudo-terminals (socat pty pairs).
 * Replaces the modem-line support of a real serial port: Mono's SerialPort sets DTR/RTS with
 * TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC, which a pty refuses with ENOTTY. Here those calls succeed
 * on a terminal (TIOCMGET reports no lines set); every other ioctl is passed through.
 * Use: LD_PRELOAD=/path/libptyshim.so mono Program.exe */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

int ioctl(int fd, unsigned long req, ...)
{
	static int (*real)(int, unsigned long, ...);
	va_list ap;
	void *arg;
	int r;

	va_start(ap, req);
	arg = va_arg(ap, void *);
	va_end(ap);
	if (!real)
		real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
	r = real(fd, req, arg);
	if (r == -1 && errno == ENOTTY &&
	    (req == TIOCMGET || req == TIOCMSET || req == TIOCMBIS || req == TIOCMBIC) && isatty(fd)) {
		if (req == TIOCMGET && arg)
			*(int *)arg = 0;
		return 0;
	}
	return r;
}
