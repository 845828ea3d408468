/* Stand-in for a serial line: lets Mono's SerialPort open a pseudo-terminal.
 * Loaded with LD_PRELOAD. A pty has no modem lines, so TIOCMGET/TIOCMSET and
 * friends fail with ENOTTY, and tcsetattr reports EINVAL when the pty drops
 * settings it can't hold (such as the parity bit): on a pty only, those cases
 * are answered as done. Everything else goes to the C library unchanged. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <string.h>
#include <sys/ioctl.h>
#include <termios.h>
#include <unistd.h>

static int is_pty(int fd)
{
	char *name = ttyname(fd);
	return name != NULL && strncmp(name, "/dev/pts/", 9) == 0;
}

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real_ioctl)(int, unsigned long, void *);
	va_list ap;
	void *arg;
	int ret, saved;

	va_start(ap, request);
	arg = va_arg(ap, void *);
	va_end(ap);
	if (!real_ioctl)
		real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
	ret = real_ioctl(fd, request, arg);
	saved = errno;
	if (ret == -1 && saved == ENOTTY && is_pty(fd) &&
	    (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
		if (request == TIOCMGET)
			*(int *)arg = 0;
		return 0;
	}
	errno = saved;
	return ret;
}

int tcsetattr(int fd, int actions, const struct termios *t)
{
	static int (*real_tcsetattr)(int, int, const struct termios *);
	int ret, saved;

	if (!real_tcsetattr)
		real_tcsetattr = (int (*)(int, int, const struct termios *))dlsym(RTLD_NEXT, "tcsetattr");
	ret = real_tcsetattr(fd, actions, t);
	saved = errno;
	if (ret == -1 && saved == EINVAL && is_pty(fd))
		return 0;
	errno = saved;
	return ret;
}
