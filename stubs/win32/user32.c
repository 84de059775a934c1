/*
 * Stand-in for the Windows DLL user32.dll, so that APIsMenu and APIsWndProc run under Mono
 * (built as libuser32.so). Popup menus and window procedures are kept in memory; only the
 * functions that the library declares are exported, with the Windows signatures and results.
 * TrackPopupMenu shows nothing: with nobody to pick an item it returns 0, as a dismissed menu does.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define MF_BYPOSITION 0x400
#define MF_POPUP 0x10
#define MIIM_STATE 0x1
#define MIIM_ID 0x2
#define MIIM_SUBMENU 0x4
#define MIIM_TYPE 0x10
#define MIIM_STRING 0x40
#define MIIM_FTYPE 0x100

typedef struct {
    unsigned cbSize, fMask, fType, fState, wID;
    void *hSubMenu, *hbmpChecked, *hbmpUnchecked;
    uintptr_t dwItemData;
    char *dwTypeData;
    unsigned cch;
    void *hbmpItem;
} MENUITEMINFO;

typedef struct {
    unsigned id, type, state;
    char *text;
    struct Menu *sub;
} Item;

typedef struct Menu {
    int count;
    Item *items;
    struct Menu *next;
} Menu;

static Menu *menus;

static Menu *find_menu(void *h)
{
    Menu *m;
    for (m = menus; m; m = m->next)
        if (m == h)
            return m;
    return NULL;
}

/* The position of an item given by position or by command id, or -1. */
static int find_item(Menu *m, int item, int byPosition)
{
    int i;
    if (!m)
        return -1;
    if (byPosition)
        return item >= 0 && item < m->count ? item : -1;
    for (i = 0; i < m->count; i++)
        if (!m->items[i].sub && m->items[i].id == (unsigned)item)
            return i;
    return -1;
}

void *CreatePopupMenu(void)
{
    Menu *m = calloc(1, sizeof(Menu));
    m->next = menus;
    menus = m;
    return m;
}

int InsertMenuItem(void *hMenu, int item, int fByPosition, MENUITEMINFO *mi)
{
    Menu *m = find_menu(hMenu);
    Item it = {0};
    int pos;
    if (!m)
        return 0;
    pos = fByPosition ? (item < 0 || item > m->count ? m->count : item) : find_item(m, item, 0);
    if (pos < 0)
        return 0;
    if (mi->fMask & MIIM_ID)
        it.id = mi->wID;
    if (mi->fMask & MIIM_STATE)
        it.state = mi->fState;
    if (mi->fMask & (MIIM_FTYPE | MIIM_TYPE))
        it.type = mi->fType;
    if (mi->fMask & MIIM_SUBMENU)
        it.sub = find_menu(mi->hSubMenu);
    if ((mi->fMask & (MIIM_STRING | MIIM_TYPE)) && mi->dwTypeData)
        it.text = strdup(mi->dwTypeData);
    m->items = realloc(m->items, (m->count + 1) * sizeof(Item));
    memmove(&m->items[pos + 1], &m->items[pos], (m->count - pos) * sizeof(Item));
    m->items[pos] = it;
    m->count++;
    return 1;
}

int GetMenuItemCount(void *hMenu)
{
    Menu *m = find_menu(hMenu);
    return m ? m->count : -1;
}

int GetMenuItemID(void *hMenu, int pos)
{
    Menu *m = find_menu(hMenu);
    int i = find_item(m, pos, 1);
    return i < 0 || m->items[i].sub ? -1 : (int)m->items[i].id;
}

int GetMenuString(void *hMenu, int item, char *buf, int max, unsigned flags)
{
    Menu *m = find_menu(hMenu);
    int i = find_item(m, item, flags & MF_BYPOSITION);
    const char *text;
    int n;
    if (i < 0)
        return 0;
    text = m->items[i].text ? m->items[i].text : "";
    n = (int)strlen(text);
    if (!buf || max <= 0)
        return n;
    if (n > max - 1)
        n = max - 1;
    memcpy(buf, text, n);
    buf[n] = 0;
    return n;
}

unsigned GetMenuState(void *hMenu, int item, unsigned flags)
{
    Menu *m = find_menu(hMenu);
    int i = find_item(m, item, flags & MF_BYPOSITION);
    if (i < 0)
        return (unsigned)-1;
    return m->items[i].type | m->items[i].state | (m->items[i].sub ? MF_POPUP : 0);
}

int GetMenuItemInfo(void *hMenu, int item, int fByPosition, MENUITEMINFO *mi)
{
    Menu *m = find_menu(hMenu);
    int i = find_item(m, item, fByPosition);
    Item *it;
    if (i < 0)
        return 0;
    it = &m->items[i];
    if (mi->fMask & MIIM_ID)
        mi->wID = it->id;
    if (mi->fMask & MIIM_STATE)
        mi->fState = it->state;
    if (mi->fMask & (MIIM_FTYPE | MIIM_TYPE))
        mi->fType = it->type;
    if (mi->fMask & MIIM_SUBMENU)
        mi->hSubMenu = it->sub;
    if (mi->fMask & (MIIM_STRING | MIIM_TYPE)) {
        unsigned len = it->text ? (unsigned)strlen(it->text) : 0;
        if (mi->dwTypeData && mi->cch > 0) {
            unsigned n = len < mi->cch - 1 ? len : mi->cch - 1;
            memcpy(mi->dwTypeData, it->text, n);
            mi->dwTypeData[n] = 0;
        }
        mi->cch = len;
    }
    return 1;
}

int DestroyMenu(void *hMenu);

int DeleteMenu(void *hMenu, int item, unsigned flags)
{
    Menu *m = find_menu(hMenu);
    int i = find_item(m, item, flags & MF_BYPOSITION);
    if (i < 0)
        return 0;
    if (m->items[i].sub)
        DestroyMenu(m->items[i].sub);
    free(m->items[i].text);
    memmove(&m->items[i], &m->items[i + 1], (m->count - i - 1) * sizeof(Item));
    m->count--;
    return 1;
}

int DestroyMenu(void *hMenu)
{
    Menu **p;
    Menu *m = find_menu(hMenu);
    if (!m)
        return 0;
    while (m->count > 0)
        DeleteMenu(m, 0, MF_BYPOSITION);
    for (p = &menus; *p != m; p = &(*p)->next)
        ;
    *p = m->next;
    free(m->items);
    free(m);
    return 1;
}

int TrackPopupMenu(void *hMenu, unsigned flags, int x, int y, int res, void *hwnd, void *rect)
{
    return 0;
}

/* Window values set through SetWindowLong, by window and index. */
typedef struct Long {
    void *hwnd;
    int index;
    intptr_t value;
    struct Long *next;
} Long;

static Long *longs;

static Long *find_long(void *hwnd, int index, int create)
{
    Long *l;
    for (l = longs; l; l = l->next)
        if (l->hwnd == hwnd && l->index == index)
            return l;
    if (!create)
        return NULL;
    l = calloc(1, sizeof(Long));
    l->hwnd = hwnd;
    l->index = index;
    l->next = longs;
    longs = l;
    return l;
}

intptr_t SetWindowLong(void *hwnd, int index, intptr_t value)
{
    Long *l = find_long(hwnd, index, 1);
    intptr_t old = l->value;
    l->value = value;
    return old;
}

int GetWindowLong(void *hwnd, int index)
{
    Long *l = find_long(hwnd, index, 0);
    return l ? (int)l->value : 0;
}

typedef int (*WNDPROC)(void *, int, void *, void *);

int CallWindowProc(WNDPROC proc, void *hwnd, int msg, void *wParam, void *lParam)
{
    return proc ? proc(hwnd, msg, wParam, lParam) : 0;
}

int DefWindowProc(void *hwnd, int msg, void *wParam, void *lParam)
{
    return 0;
}
