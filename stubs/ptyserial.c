/*
 * Stand-in for a serial adapter without modem lines (stubs/).
 * The line here is a pair of pseudo-terminals made by socat. Mono's SerialPort sets and reads
 * DTR and RTS through TIOCMGET, TIOCMSET, TIOCMBIS and TIOCMBIC, which a pty refuses with ENOTTY.
 * Preloaded (LD_PRELOAD) into mono, this wraps ioctl and, for those four requests only, turns
 * that refusal into success, as a UART without modem lines would: TIOCMGET reports no lines set.
 * Every other request, and every other error, goes to the real ioctl unchanged.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    void *argp;
    int ret;

    va_start(args, request);
    argp = va_arg(args, void *);
    va_end(args);

    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

    ret = real_ioctl(fd, request, argp);
    if (ret == -1 && errno == ENOTTY &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET && argp)
            *(int *)argp = 0;
        errno = 0;
        return 0;
    }
    return ret;
}
