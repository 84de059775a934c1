/*
 * Stand-in for the Windows DLL rasapi32.dll, so that DialUpTools and UtilityTool.ResetDialUp run
 * under Mono (built as librasapi32.so). No modem is dialled: a connection is an entry name kept
 * in memory from RasDial until RasHangUp.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define ERROR_INVALID_HANDLE 6
#define ERROR_PORT_ALREADY_OPEN 602
#define ERROR_BUFFER_TOO_SMALL 603
#define ERROR_INVALID_SIZE 632

typedef struct {
    int dwSize;
    void *hrasconn;
    char szEntryName[257];
    char szDeviceType[17];
    char szDeviceName[129];
} RASCONN;

typedef struct {
    int dwSize;
    char szEntryName[257];
    char szPhoneNumber[129];
    char szCallbackNumber[129];
    char szUserName[257];
    char szPassword[257];
    char szDomain[16];
} RASDIALPARAMS;

typedef struct Conn {
    char entry[257];
    struct Conn *next;
} Conn;

static Conn *conns;

static int count_conns(void)
{
    int n = 0;
    Conn *c;
    for (c = conns; c; c = c->next)
        n++;
    return n;
}

int RasDial(void *extensions, const char *phonebook, RASDIALPARAMS *params, int notifierType,
            void *notifier, void **lphRasConn)
{
    Conn *c;
    for (c = conns; c; c = c->next)
        if (strcmp(c->entry, params->szEntryName) == 0)
            return ERROR_PORT_ALREADY_OPEN;
    c = calloc(1, sizeof(Conn));
    strncpy(c->entry, params->szEntryName, sizeof(c->entry) - 1);
    c->next = conns;
    conns = c;
    *lphRasConn = c;
    return 0;
}

int RasEnumConnections(RASCONN *lprasconn, int *lpcb, int *lpcConnections)
{
    int n = count_conns(), i;
    Conn *c;
    if (!lprasconn || *lpcb < (int)sizeof(RASCONN))
        return ERROR_INVALID_SIZE;
    for (i = 0; i < *lpcb / (int)sizeof(RASCONN); i++)
        if (lprasconn[i].dwSize != sizeof(RASCONN))
            return ERROR_INVALID_SIZE;
    *lpcConnections = n;
    if (*lpcb < n * (int)sizeof(RASCONN)) {
        *lpcb = n * (int)sizeof(RASCONN);
        return ERROR_BUFFER_TOO_SMALL;
    }
    for (c = conns, i = 0; c; c = c->next, i++) {
        lprasconn[i].hrasconn = c;
        strcpy(lprasconn[i].szEntryName, c->entry);
        strcpy(lprasconn[i].szDeviceType, "modem");
        strcpy(lprasconn[i].szDeviceName, "Stand-in modem");
    }
    *lpcb = n * (int)sizeof(RASCONN);
    return 0;
}

int RasHangUp(void *hrasconn)
{
    Conn **p;
    for (p = &conns; *p; p = &(*p)->next) {
        if (*p == hrasconn) {
            Conn *c = *p;
            *p = c->next;
            free(c);
            return 0;
        }
    }
    return ERROR_INVALID_HANDLE;
}
