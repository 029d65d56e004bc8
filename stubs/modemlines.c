/* Stand-in for the modem lines of a serial port, loaded with LD_PRELOAD.
 * Mono's SerialPort sets RTS and DTR with ioctl TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC, which a
 * pseudo-terminal refuses. For a pty this answers those four from a remembered line state;
 * every other call is passed on. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

static int lines[1024];

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real) real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int r = real(fd, request, arg);
    if (r < 0 && errno == ENOTTY && fd >= 0 && fd < 1024 && isatty(fd)) {
        int *v = arg;
        switch (request) {
        case TIOCMGET: *v = lines[fd]; return 0;
        case TIOCMSET: lines[fd] = *v; return 0;
        case TIOCMBIS: lines[fd] |= *v; return 0;
        case TIOCMBIC: lines[fd] &= ~*v; return 0;
        }
    }
    return r;
}
