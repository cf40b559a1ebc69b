/* Stand-in for ftMscLib.dll, the ROBO TX Controller's native library, and for the controllers
   behind it; not the real library. The attached controllers come from the environment variable
   ROBOTX_DEVICES: space-separated PORT:KIND, KIND USB or BT, e.g. "COM4:USB COM7:BT".
   The motor outputs are printed on stderr, as a user would watch them on a real controller. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef unsigned int DWORD;
typedef void *HANDLE;

#define MAXDEV 16
#define PORTLEN 112

static char found[MAXDEV][PORTLEN];
static DWORD nFound;

/* Ports attached by selectMode: 0 all, 1 USB, 2 Bluetooth; any other mode finds none. */
static DWORD scan(int selectMode, char ports[MAXDEV][PORTLEN])
{
    static const char *kinds[] = { NULL, "USB", "BT" };
    const char *env = getenv("ROBOTX_DEVICES");
    char list[MAXDEV * PORTLEN], *dev, *kind;
    DWORD n = 0;
    if (selectMode < 0 || selectMode > 2)
        return 0;
    snprintf(list, sizeof list, "%s", env ? env : "");
    for (dev = strtok(list, " "); dev && n < MAXDEV; dev = strtok(NULL, " ")) {
        kind = strchr(dev, ':');
        if (!kind)
            continue;
        *kind++ = '\0';
        if (selectMode == 0 || strcmp(kind, kinds[selectMode]) == 0)
            snprintf(ports[n++], PORTLEN, "%s", dev);
    }
    return n;
}

DWORD GetAvailableComPorts(int selectMode)
{
    return nFound = scan(selectMode, found);
}

DWORD EnumComPorts(DWORD idx, char *comStr, DWORD maxlen)
{
    if (idx >= nFound || maxlen == 0)
        return 1;
    snprintf(comStr, maxlen, "%s", found[idx]);
    return 0;
}

HANDLE ftxOpenComDevice(char *comPort, DWORD baud, DWORD *errCode)
{
    char ports[MAXDEV][PORTLEN];
    DWORD i, n = scan(0, ports);
    for (i = 0; i < n; i++)
        if (strcmp(ports[i], comPort) == 0) {
            *errCode = 0;
            return strdup(comPort);
        }
    *errCode = 1;
    return NULL;
}

DWORD ftxStartTransferArea(HANDLE h)
{
    return 0;
}

DWORD ftxCloseDevice(HANDLE h)
{
    free(h);
    return 0;
}

DWORD SetOutMotorValues(HANDLE h, int shmId, int motorIdx, int duty_p, int duty_m)
{
    fprintf(stderr, "%s M%d %d %d\n", (char *)h, motorIdx + 1, duty_p, duty_m);
    return 0;
}
