/* Stand-in for the system clock call of Windows' kernel32: SetLocalTime prints the date and
 * time that it was asked to set and reports success. It never changes this machine's clock.
 * Mono maps kernel32.dll to its own process, so preloading this library (LD_PRELOAD) is what
 * lets the program's DllImport find the function. */
#include <stdio.h>

typedef struct {
    unsigned short wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
} SYSTEMTIME;

int SetLocalTime(const SYSTEMTIME *time)
{
    printf("SetLocalTime: %04u-%02u-%02u %02u:%02u:%02u.%03u\n", time->wYear, time->wMonth,
           time->wDay, time->wHour, time->wMinute, time->wSecond, time->wMilliseconds);
    fflush(stdout);
    return 1;
}
