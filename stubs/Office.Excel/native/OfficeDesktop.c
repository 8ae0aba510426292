/*
 * Stand-in for the part of the Windows desktop (user32.dll) that the add-ins call about windows:
 * which window is in the foreground and its title. Built by gcc into libOfficeDesktop.so
 * (Office.Excel.csproj); an add-in's <assembly>.dll.config maps "user32.dll" to it for mono.
 *
 * The host stand-ins own the windows: they register each of their windows' handle and title
 * (OfficeDesktop_SetWindow) and say which one the user brought to the front
 * (OfficeDesktop_SetForeground); an add-in's SetForegroundWindow does the same for a registered
 * window. Strings are UTF-16, as user32's W functions take them.
 *
 *   intptr_t GetForegroundWindow(void)                         0 when no window is in front
 *   int      SetForegroundWindow(int hwnd)                     nonzero when hwnd is a window
 *   int      GetWindowTextLength[W](intptr_t hwnd)             title length, 0 for no window
 *   int      GetWindowText[W](intptr_t hwnd, uint16_t *buf, int max)   copies, returns the length
 */
#include <stdint.h>
#include <string.h>

#define MAX_WINDOWS 64
#define MAX_TITLE 512

static struct { intptr_t hwnd; uint16_t title[MAX_TITLE]; } g_windows[MAX_WINDOWS];
static int g_count = 0;
static intptr_t g_foreground = 0;

static int find(intptr_t hwnd)
{
    int i;
    for (i = 0; i < g_count; i++)
        if (g_windows[i].hwnd == hwnd) return i;
    return -1;
}

/* Registers a window or changes its title; a NULL title removes it. */
void OfficeDesktop_SetWindow(intptr_t hwnd, const uint16_t *title)
{
    int i = find(hwnd), n = 0;
    if (title == NULL) {
        if (i >= 0) g_windows[i] = g_windows[--g_count];
        if (g_foreground == hwnd) g_foreground = 0;
        return;
    }
    if (i < 0) {
        if (g_count == MAX_WINDOWS) return;
        i = g_count++;
        g_windows[i].hwnd = hwnd;
    }
    while (title[n] && n < MAX_TITLE - 1) { g_windows[i].title[n] = title[n]; n++; }
    g_windows[i].title[n] = 0;
}

void OfficeDesktop_SetForeground(intptr_t hwnd) { g_foreground = hwnd; }

intptr_t GetForegroundWindow(void) { return g_foreground; }

int SetForegroundWindow(int hwnd)
{
    if (find((intptr_t)hwnd) < 0) return 0;
    g_foreground = (intptr_t)hwnd;
    return 1;
}

static int title_length(intptr_t hwnd)
{
    int i = find(hwnd), n = 0;
    if (i < 0) return 0;
    while (g_windows[i].title[n]) n++;
    return n;
}

static int window_text(intptr_t hwnd, uint16_t *buf, int max)
{
    int n = title_length(hwnd), i = find(hwnd);
    if (buf == NULL || max <= 0) return 0;
    if (n > max - 1) n = max - 1;
    if (i >= 0) memcpy(buf, g_windows[i].title, (size_t)n * sizeof(uint16_t));
    buf[n] = 0;
    return n;
}

int GetWindowTextLength(intptr_t hwnd) { return title_length(hwnd); }
int GetWindowTextLengthW(intptr_t hwnd) { return title_length(hwnd); }
int GetWindowText(intptr_t hwnd, uint16_t *buf, int max) { return window_text(hwnd, buf, max); }
int GetWindowTextW(intptr_t hwnd, uint16_t *buf, int max) { return window_text(hwnd, buf, max); }
