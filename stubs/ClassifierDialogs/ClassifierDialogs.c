/*
 * Stand-in for the classifier's native dialog helper DLL that the four add-ins P/Invoke
 * (label selection, menus, justification, blocked and mislabelled boxes, the OS timestamp, and
 * Outlook's attachment checks). Built by gcc into libClassifierDialogs.so (ClassifierDialogs.csproj),
 * which mono finds for [DllImport("ClassifierDialogs")].
 *
 * Nothing here answers a dialog by itself: every dialog call is handed to the callback that
 * whoever plays the user registered (OfficeHost from its script/console, or a test), through
 * ClassifierDialogs_SetCallback (the managed side is ClassifierDialogs.UserDialogs.Register).
 * With no callback registered a dialog counts as cancelled and a line goes to stderr.
 *
 * ---- Entry points, as the add-ins declare them ------------------------------------------------
 * Declare with CharSet = CharSet.Unicode (strings are UTF-16, as the Windows helper's); bool is
 * the default 4-byte BOOL; returned and out strings are malloc'ed here and freed by the marshaller.
 * Each function exists as <Name>32 and <Name>64 (the add-ins choose by IntPtr.Size), except the
 * Outlook ones, which have a single name.
 *
 *   int    SelectFileClassification32/64(string list)          list "A\0B\0\0"; index chosen, <0 none
 *   int    SelectEmailClassification(string list)              same, for mail (017)
 *   int    ShowMenu32/64(string header, string list, string prompt, string okName, string cancelName)
 *   void   MislabeledMessageBox32/64(string patterns)          patterns "%FILE%\0name\0%KEY%\0value\0"
 *   void   FileClassificationBlockedMessageBox32/64(string patterns)
 *   bool   GetOverrideClassifyJustification32/64(string patterns, out string justification)
 *                                                              true = the user cancelled
 *   void   ShowSimpleMessageBox32/64(string header, string prompt, string patterns, string okName)
 *   string GetOSTimestamp32/64()                               local time "yyyy-MM-dd HH:mm:ss"
 *   bool   IsAttachmentSupportedAndClassified(string path, string cfgXml, out string label)
 *   bool   IsOPCMislabeled(string path, string cfgXml, out string reason)
 *   bool   IsCompoundMislabeled(string path, string cfgXml, out string reason)
 *
 * user32's window calls, for the screen watermark and 008's cell-edit exit (an add-in maps
 * user32.dll here with a mono dllmap in its <assembly>.dll.config). The hosts own the windows: a
 * host registers each window's handle and title and says which one the user brought to the front
 * (ClassifierDialogs_SetWindow / ClassifierDialogs_SetForeground, Excel's OfficeStandIn.Desktop),
 * or, without handles of its own, only names the title in front
 * (ClassifierDialogs_SetForegroundWindow(title), UserDialogs.SetForegroundWindow: window 1;
 * NULL/empty title = no foreground window).
 *   IntPtr GetForegroundWindow()                               0 when no window is in front
 *   bool   SetForegroundWindow(int hWnd)                       true when hWnd is a window
 *   int    GetWindowTextLength[W](IntPtr hWnd)                 the title's length, 0 for no window
 *   int    GetWindowText[W](IntPtr hWnd, StringBuilder text, int count)   copies the title
 *   bool   EnumWindows(EnumWindowsProc cb, IntPtr lParam)      calls cb(hWnd, lParam) for each window
 *
 * List and pattern arguments are NUL-separated fields ending in an empty field (a double NUL);
 * other strings end at their first NUL.
 *
 * The attachment checks only read what an add-in stored in the file (an Office stand-in file,
 * OfficeStandIn.DocumentStore: a ZIP with one stored XML entry): the label is the text of the
 * first <attrValue> element of its custom XML parts. Supported = the file is such a document.
 * IsAttachmentSupportedAndClassified gives the label ("" when unlabelled). Is*Mislabeled is true
 * when the file's label is not a value of the configuration XML (cfgXml, <ClassificationCfg>
 * with <value><name>..</name></value> entries), the reason naming the label; an unlabelled or unreadable file is not mislabelled.
 *
 * ---- Callback protocol -------------------------------------------------------------------------
 *   typedef int (*ClassifierDialogs_Callback)(const uint16_t *function, const uint16_t *args,
 *                                             int argsLength, uint16_t *answer, int answerCapacity);
 *   void ClassifierDialogs_SetCallback(ClassifierDialogs_Callback cb);   NULL unregisters
 *
 *   function   the entry point's name without 32/64 ("SelectFileClassification", ...)
 *   args       the arguments in order, each with its own NUL separators kept, joined by U+001E;
 *              argsLength is the number of UTF-16 units (no terminator counted)
 *   answer     buffer for a text answer (justification), NUL-terminated, at most answerCapacity units
 *   return     Select... and ShowMenu: the index chosen, <0 for none; GetOverrideClassifyJustification:
 *              nonzero when cancelled; message boxes: ignored.
 */
#define _GNU_SOURCE
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

typedef int (*ClassifierDialogs_Callback)(const uint16_t *function, const uint16_t *args,
                                          int argsLength, uint16_t *answer, int answerCapacity);

static ClassifierDialogs_Callback g_callback = NULL;

void ClassifierDialogs_SetCallback(ClassifierDialogs_Callback cb)
{
    g_callback = cb;
}

#define ANSWER_CAPACITY 4096
#define SEP 0x1E

/* Length of a plain string (to its NUL) or of a field list (to its double NUL, which is kept). */
static size_t arg_length(const uint16_t *s, int list)
{
    size_t n = 0;
    if (s == NULL) return 0;
    if (!list) {
        while (s[n]) n++;
        return n;
    }
    if (s[0] == 0) return 0;
    while (!(s[n] == 0 && s[n + 1] == 0)) n++;
    return n + 1; /* keep the NUL that ends the last field */
}

static uint16_t *ascii_to_utf16(const char *s)
{
    size_t n = strlen(s), i;
    uint16_t *w = malloc((n + 1) * sizeof(uint16_t));
    for (i = 0; i <= n; i++) w[i] = (uint16_t)(unsigned char)s[i];
    return w;
}

/* Joins up to five arguments; lists[i] says whether argument i is a field list. */
static int call_user(const char *function, int argc, const uint16_t **argv, const int *lists, uint16_t *answer)
{
    size_t total = 0, pos = 0;
    int i, result;
    uint16_t *joined, *name;

    for (i = 0; i < argc; i++) total += arg_length(argv[i], lists[i]) + 1;
    joined = calloc(total + 1, sizeof(uint16_t));
    for (i = 0; i < argc; i++) {
        size_t n = arg_length(argv[i], lists[i]);
        if (i > 0) joined[pos++] = SEP;
        if (n) memcpy(joined + pos, argv[i], n * sizeof(uint16_t));
        pos += n;
    }
    answer[0] = 0;
    if (g_callback == NULL) {
        fprintf(stderr, "ClassifierDialogs: %s asked, but nobody plays the user; taken as cancelled\n", function);
        free(joined);
        return -1;
    }
    name = ascii_to_utf16(function);
    result = g_callback(name, joined, (int)pos, answer, ANSWER_CAPACITY);
    answer[ANSWER_CAPACITY - 1] = 0;
    free(name);
    free(joined);
    return result;
}

static uint16_t *dup_utf16(const uint16_t *s)
{
    size_t n = 0;
    uint16_t *d;
    while (s[n]) n++;
    d = malloc((n + 1) * sizeof(uint16_t));
    memcpy(d, s, (n + 1) * sizeof(uint16_t));
    return d;
}

/* ------------------------------------------------------------------------------ dialogs */
static int select_file_classification(const uint16_t *list)
{
    uint16_t answer[ANSWER_CAPACITY];
    const uint16_t *argv[1] = { list };
    const int lists[1] = { 1 };
    return call_user("SelectFileClassification", 1, argv, lists, answer);
}
int SelectFileClassification32(const uint16_t *list) { return select_file_classification(list); }
int SelectFileClassification64(const uint16_t *list) { return select_file_classification(list); }

int SelectEmailClassification(const uint16_t *list)
{
    uint16_t answer[ANSWER_CAPACITY];
    const uint16_t *argv[1] = { list };
    const int lists[1] = { 1 };
    return call_user("SelectEmailClassification", 1, argv, lists, answer);
}

static int show_menu(const uint16_t *header, const uint16_t *list, const uint16_t *prompt, const uint16_t *ok, const uint16_t *cancel)
{
    uint16_t answer[ANSWER_CAPACITY];
    const uint16_t *argv[5] = { header, list, prompt, ok, cancel };
    const int lists[5] = { 0, 1, 0, 0, 0 };
    return call_user("ShowMenu", 5, argv, lists, answer);
}
int ShowMenu32(const uint16_t *h, const uint16_t *l, const uint16_t *p, const uint16_t *o, const uint16_t *c) { return show_menu(h, l, p, o, c); }
int ShowMenu64(const uint16_t *h, const uint16_t *l, const uint16_t *p, const uint16_t *o, const uint16_t *c) { return show_menu(h, l, p, o, c); }

static void pattern_box(const char *function, const uint16_t *patterns)
{
    uint16_t answer[ANSWER_CAPACITY];
    const uint16_t *argv[1] = { patterns };
    const int lists[1] = { 1 };
    call_user(function, 1, argv, lists, answer);
}
void MislabeledMessageBox32(const uint16_t *p) { pattern_box("MislabeledMessageBox", p); }
void MislabeledMessageBox64(const uint16_t *p) { pattern_box("MislabeledMessageBox", p); }
void FileClassificationBlockedMessageBox32(const uint16_t *p) { pattern_box("FileClassificationBlockedMessageBox", p); }
void FileClassificationBlockedMessageBox64(const uint16_t *p) { pattern_box("FileClassificationBlockedMessageBox", p); }

static int justification(const uint16_t *patterns, uint16_t **text)
{
    uint16_t answer[ANSWER_CAPACITY];
    const uint16_t *argv[1] = { patterns };
    const int lists[1] = { 1 };
    int cancelled = call_user("GetOverrideClassifyJustification", 1, argv, lists, answer) != 0;
    *text = dup_utf16(answer);
    return cancelled;
}
int GetOverrideClassifyJustification32(const uint16_t *p, uint16_t **t) { return justification(p, t); }
int GetOverrideClassifyJustification64(const uint16_t *p, uint16_t **t) { return justification(p, t); }

static void simple_box(const uint16_t *header, const uint16_t *prompt, const uint16_t *patterns, const uint16_t *ok)
{
    uint16_t answer[ANSWER_CAPACITY];
    const uint16_t *argv[4] = { header, prompt, patterns, ok };
    const int lists[4] = { 0, 0, 1, 0 };
    call_user("ShowSimpleMessageBox", 4, argv, lists, answer);
}
void ShowSimpleMessageBox32(const uint16_t *h, const uint16_t *p, const uint16_t *pt, const uint16_t *o) { simple_box(h, p, pt, o); }
void ShowSimpleMessageBox64(const uint16_t *h, const uint16_t *p, const uint16_t *pt, const uint16_t *o) { simple_box(h, p, pt, o); }

/* ------------------------------------------------------------------------------ timestamp */
static uint16_t *os_timestamp(void)
{
    char buf[32];
    time_t now = time(NULL);
    struct tm local;
    localtime_r(&now, &local);
    strftime(buf, sizeof buf, "%Y-%m-%d %H:%M:%S", &local);
    return ascii_to_utf16(buf);
}
uint16_t *GetOSTimestamp32(void) { return os_timestamp(); }
uint16_t *GetOSTimestamp64(void) { return os_timestamp(); }

/* ------------------------------------------------------------------------------ attachment checks */
/* UTF-16 path to UTF-8 (BMP only, as file names here are). */
static char *utf16_to_utf8(const uint16_t *w)
{
    size_t n = 0, i, o = 0;
    char *s;
    if (w == NULL) return NULL;
    while (w[n]) n++;
    s = malloc(n * 3 + 1);
    for (i = 0; i < n; i++) {
        uint16_t c = w[i];
        if (c < 0x80) s[o++] = (char)c;
        else if (c < 0x800) { s[o++] = (char)(0xC0 | (c >> 6)); s[o++] = (char)(0x80 | (c & 0x3F)); }
        else { s[o++] = (char)(0xE0 | (c >> 12)); s[o++] = (char)(0x80 | ((c >> 6) & 0x3F)); s[o++] = (char)(0x80 | (c & 0x3F)); }
    }
    s[o] = 0;
    return s;
}

static uint16_t *utf8_to_utf16(const char *s, size_t n)
{
    uint16_t *w = malloc((n + 1) * sizeof(uint16_t));
    size_t i = 0, o = 0;
    while (i < n) {
        unsigned char c = (unsigned char)s[i];
        if (c < 0x80) { w[o++] = c; i++; }
        else if ((c & 0xE0) == 0xC0 && i + 1 < n) { w[o++] = (uint16_t)(((c & 0x1F) << 6) | (s[i + 1] & 0x3F)); i += 2; }
        else if (i + 2 < n) { w[o++] = (uint16_t)(((c & 0x0F) << 12) | ((s[i + 1] & 0x3F) << 6) | (s[i + 2] & 0x3F)); i += 3; }
        else i++;
    }
    w[o] = 0;
    return w;
}

static char *read_file(const char *path, long *size)
{
    FILE *f = fopen(path, "rb");
    long n;
    char *buf;
    if (f == NULL) return NULL;
    fseek(f, 0, SEEK_END);
    n = ftell(f);
    fseek(f, 0, SEEK_SET);
    buf = malloc((size_t)n + 1);
    if (fread(buf, 1, (size_t)n, f) != (size_t)n) { free(buf); fclose(f); return NULL; }
    buf[n] = 0;
    fclose(f);
    *size = n;
    return buf;
}

/* Decodes the five predefined XML entities in place. */
static void xml_unescape(char *s)
{
    static const char *ent[] = { "&lt;", "&gt;", "&amp;", "&quot;", "&apos;" };
    static const char rep[] = { '<', '>', '&', '"', '\'' };
    char *r = s, *w = s;
    int k;
    while (*r) {
        int done = 0;
        if (*r == '&') {
            for (k = 0; k < 5; k++) {
                size_t l = strlen(ent[k]);
                if (strncmp(r, ent[k], l) == 0) { *w++ = rep[k]; r += l; done = 1; break; }
            }
        }
        if (!done) *w++ = *r++;
    }
    *w = 0;
}

/* Reads an Office stand-in file. Returns 0 when it is not one; else 1, with *label the stored label
   (malloc'ed UTF-8, "" when unlabelled). */
static int read_label(const uint16_t *path, char **label)
{
    char *p = utf16_to_utf8(path), *text, *start, *end;
    long size = 0;
    *label = NULL;
    text = p ? read_file(p, &size) : NULL;
    free(p);
    /* The package is a ZIP whose single entry is stored uncompressed, so its XML is in the bytes. */
    start = text ? memmem(text, (size_t)size, "<officeStandIn", 14) : NULL;
    if (start == NULL) { free(text); return 0; }
    start = memmem(start, (size_t)(text + size - start), "<customXmlPart", 14);
    start = start ? memmem(start, (size_t)(text + size - start), "<attrValue", 10) : NULL;
    end = start ? memchr(start, '>', (size_t)(text + size - start)) : NULL;
    /* An <attrValue .../> element is an empty label. */
    if (end == NULL || end[-1] == '/') { *label = strdup(""); free(text); return 1; }
    start = end + 1;
    end = memmem(start, (size_t)(text + size - start), "</attrValue>", 12);
    if (end == NULL) end = start;
    *label = strndup(start, (size_t)(end - start));
    xml_unescape(*label);
    free(text);
    return 1;
}

int IsAttachmentSupportedAndClassified(const uint16_t *path, const uint16_t *cfgXml, uint16_t **label)
{
    char *l;
    int supported = read_label(path, &l);
    *label = utf8_to_utf16(l ? l : "", l ? strlen(l) : 0);
    free(l);
    return supported;
}

/* True when the label (its "name:value" or bare value) is not among the <name> entries of the
   configuration XML. */
static int mislabeled(const uint16_t *path, const uint16_t *cfgXml, uint16_t **reason)
{
    char *label, *cfg, *value, msg[1024];
    int result = 0;
    *reason = NULL;
    if (read_label(path, &label) && label[0]) {
        char needle[600];
        cfg = utf16_to_utf8(cfgXml);
        value = strrchr(label, ':');
        value = value ? value + 1 : label;
        snprintf(needle, sizeof needle, "<name>%s</name>", value);
        if (cfg == NULL || strstr(cfg, needle) == NULL) {
            snprintf(msg, sizeof msg, "The label '%s' is not in the classification configuration", label);
            *reason = utf8_to_utf16(msg, strlen(msg));
            result = 1;
        }
        free(cfg);
    }
    free(label);
    if (*reason == NULL) *reason = utf8_to_utf16("", 0);
    return result;
}
int IsOPCMislabeled(const uint16_t *path, const uint16_t *cfgXml, uint16_t **reason) { return mislabeled(path, cfgXml, reason); }
int IsCompoundMislabeled(const uint16_t *path, const uint16_t *cfgXml, uint16_t **reason) { return mislabeled(path, cfgXml, reason); }

/* ------------------------------------------------------------------------------------- windows */
#define MAX_WINDOWS 64
#define MAX_TITLE 1024

static struct { intptr_t hwnd; uint16_t title[MAX_TITLE]; } g_windows[MAX_WINDOWS];
static int g_window_count = 0;
static intptr_t g_foreground = 0;

static int find_window(intptr_t hwnd)
{
    int i;
    for (i = 0; i < g_window_count; i++)
        if (g_windows[i].hwnd == hwnd) return i;
    return -1;
}

/* Registers a window or changes its title; a NULL title removes it. */
void ClassifierDialogs_SetWindow(intptr_t hwnd, const uint16_t *title)
{
    int i = find_window(hwnd), n = 0;
    if (title == NULL) {
        if (i >= 0) g_windows[i] = g_windows[--g_window_count];
        if (g_foreground == hwnd) g_foreground = 0;
        return;
    }
    if (i < 0) {
        if (g_window_count == MAX_WINDOWS) return;
        i = g_window_count++;
        g_windows[i].hwnd = hwnd;
    }
    while (title[n] && n < MAX_TITLE - 1) { g_windows[i].title[n] = title[n]; n++; }
    g_windows[i].title[n] = 0;
}

void ClassifierDialogs_SetForeground(intptr_t hwnd) { g_foreground = hwnd; }

void ClassifierDialogs_SetForegroundWindow(const uint16_t *title)
{
    if (title == NULL || title[0] == 0) {
        ClassifierDialogs_SetWindow(1, NULL);
        return;
    }
    ClassifierDialogs_SetWindow(1, title);
    g_foreground = 1;
}

void *GetForegroundWindow(void) { return (void *)g_foreground; }

int SetForegroundWindow(int hwnd)
{
    if (find_window((intptr_t)hwnd) < 0) return 0;
    g_foreground = (intptr_t)hwnd;
    return 1;
}

int GetWindowTextLengthW(void *hwnd)
{
    int i = find_window((intptr_t)hwnd), n = 0;
    if (i < 0) return 0;
    while (g_windows[i].title[n]) n++;
    return n;
}
int GetWindowTextLength(void *hwnd) { return GetWindowTextLengthW(hwnd); }

int GetWindowTextW(void *hwnd, uint16_t *text, int count)
{
    int i = find_window((intptr_t)hwnd), n = 0;
    if (text == NULL || count <= 0) return 0;
    if (i >= 0)
        while (g_windows[i].title[n] && n < count - 1) { text[n] = g_windows[i].title[n]; n++; }
    text[n] = 0;
    return n;
}
int GetWindowText(void *hwnd, uint16_t *text, int count) { return GetWindowTextW(hwnd, text, count); }

typedef int (*EnumWindowsProc)(void *hwnd, void *lParam);

int EnumWindows(EnumWindowsProc cb, void *lParam)
{
    int i;
    if (cb != NULL)
        for (i = 0; i < g_window_count; i++)
            if (!cb((void *)g_windows[i].hwnd, lParam)) break;
    return 1;
}
