/*
 * Stand-in for a real serial port's modem lines, preloaded (LD_PRELOAD) into the tests under Mono.
 * Mono's SerialPort sets and reads the modem lines (RTS, DTR) when it opens a port; a pseudo-terminal
 * has none and refuses those ioctls with ENOTTY. Here they succeed with all lines low, so a socat
 * pty pair can stand in for a serial cable. Every other ioctl goes to the C library unchanged.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list args;
    void *argument;
    int result;

    va_start(args, request);
    argument = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *)) dlsym(RTLD_NEXT, "ioctl");
    result = real_ioctl(fd, request, argument);
    if (result == -1 && errno == ENOTTY &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        if (request == TIOCMGET)
            *(int *) argument = 0;
        return 0;
    }
    return result;
}
