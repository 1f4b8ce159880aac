/*
 * Stand-in for a serial port's modem lines (LD_PRELOAD library).
 *
 * Mono's SerialPort.Open sets DTR and RTS, which a pseudo-terminal refuses with ENOTTY
 * ("Inappropriate ioctl for device"). Where the real call fails so, the modem-line requests
 * (TIOCMBIS, TIOCMBIC, TIOCMSET, TIOCMGET) are answered with success, TIOCMGET with no line
 * set; every other call goes to the real ioctl unchanged.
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
    void *arg;
    int result;

    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

    result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY &&
        (request == TIOCMBIS || request == TIOCMBIC || request == TIOCMSET || request == TIOCMGET)) {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        return 0;
    }
    return result;
}
