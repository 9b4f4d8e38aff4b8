/* Stand-in for Windows' user32.dll under Mono on Linux, mapped in with dllmap (LimeLight.exe.config).
 * It holds only the functions LimeLight calls, with the plain answers of a window that has no
 * native frame: no frame metrics, no device context, messages accepted, rectangles empty. Key
 * names come from the virtual-key codes the hot-key code passes, on a US keyboard layout. */
#include <stdint.h>
#include <string.h>

typedef struct { int left, top, right, bottom; } RECT;

int GetSystemMetrics(int index) { (void)index; return 0; }
int ShowWindow(void *hwnd, int cmd) { (void)hwnd; (void)cmd; return 1; }
void *GetWindowDC(void *hwnd) { (void)hwnd; return 0; }
void *GetDC(void *hwnd) { (void)hwnd; return 0; }
void *GetDCEx(void *hwnd, void *clip, unsigned flags) { (void)hwnd; (void)clip; (void)flags; return 0; }
int ReleaseDC(void *hwnd, void *hdc) { (void)hwnd; (void)hdc; return 1; }
intptr_t SendMessage(void *hwnd, unsigned msg, intptr_t wp, intptr_t lp) { (void)hwnd; (void)msg; (void)wp; (void)lp; return 0; }
intptr_t SendMessageW(void *hwnd, unsigned msg, intptr_t wp, intptr_t lp) { return SendMessage(hwnd, msg, wp, lp); }
intptr_t SendMessageA(void *hwnd, unsigned msg, intptr_t wp, intptr_t lp) { return SendMessage(hwnd, msg, wp, lp); }
int SendNotifyMessage(int hwnd, int msg, int wp, int lp) { (void)hwnd; (void)msg; (void)wp; (void)lp; return 1; }
int SendNotifyMessageW(int hwnd, int msg, int wp, int lp) { return SendNotifyMessage(hwnd, msg, wp, lp); }
int SetWindowPos(void *hwnd, void *after, int x, int y, int cx, int cy, unsigned flags)
{ (void)hwnd; (void)after; (void)x; (void)y; (void)cx; (void)cy; (void)flags; return 1; }
static int empty_rect(RECT *r) { if (r) memset(r, 0, sizeof *r); return 0; }
int GetClientRect(void *hwnd, RECT *r) { (void)hwnd; empty_rect(r); return 1; }
int GetWindowRect(void *hwnd, RECT *r) { (void)hwnd; empty_rect(r); return 1; }
int GetUpdateRect(void *hwnd, RECT *r, int erase) { (void)hwnd; (void)erase; return empty_rect(r); }
int ClientToScreen(void *hwnd, void *point) { (void)hwnd; (void)point; return 1; }
/* PAINTSTRUCT: the device context comes first; there is none. */
void *BeginPaint(void *hwnd, void *ps) { (void)hwnd; if (ps) memset(ps, 0, sizeof(void *)); return 0; }
int EndPaint(void *hwnd, void *ps) { (void)hwnd; (void)ps; return 1; }

unsigned GetWindowThreadProcessId(void *hwnd, unsigned *pid) { (void)hwnd; if (pid) *pid = 0; return 1; }
/* US English, the one layout this stand-in knows. */
void *GetKeyboardLayout(unsigned thread) { (void)thread; return (void *)(intptr_t)0x04090409; }
/* The state array is filled with "no key down". */
int GetKeyboardState(int *state) { if (!state) return 0; memset(state, 0, 256 * sizeof(int)); return 1; }

/* The character a virtual key gives on a US layout, shifted or not; 0 for a key with none. */
static int key_char(unsigned vk, int shift)
{
    static const char *oem = ";=,-./`", *oem_shift = ":+<_>?~";
    static const char *oem2 = "[\\]'", *oem2_shift = "{|}\"";
    static const char *digits_shift = ")!@#$%^&*(";
    if (vk >= 'A' && vk <= 'Z') return shift ? (int)vk : (int)vk + 32;
    if (vk >= '0' && vk <= '9') return shift ? digits_shift[vk - '0'] : (int)vk;
    if (vk >= 0x60 && vk <= 0x69) return '0' + (int)(vk - 0x60); /* numeric pad */
    switch (vk) {
    case 0x20: return ' ';
    case 0x0D: return '\r';
    case 0x09: return '\t';
    case 0x08: return '\b';
    case 0x1B: return 0x1B;
    case 0x6A: return '*';
    case 0x6B: return '+';
    case 0x6D: return '-';
    case 0x6E: return '.';
    case 0x6F: return '/';
    }
    if (vk >= 0xBA && vk <= 0xC0) return shift ? oem_shift[vk - 0xBA] : oem[vk - 0xBA];
    if (vk >= 0xDB && vk <= 0xDE) return shift ? oem2_shift[vk - 0xDB] : oem2[vk - 0xDB];
    return 0;
}

static int shifted(const void *state, int wide)
{
    if (!state) return 0;
    return wide ? (((const int *)state)[0x10] & 0x80) != 0 : (((const unsigned char *)state)[0x10] & 0x80) != 0;
}

int ToUnicodeEx(unsigned vk, unsigned scan, const int *state, uint16_t *buf, int size, unsigned flags, void *hkl)
{
    (void)scan; (void)flags; (void)hkl;
    int c = key_char(vk, shifted(state, 1));
    if (!c || size < 1 || !buf) return 0;
    buf[0] = (uint16_t)c;
    if (size > 1) buf[1] = 0;
    return 1;
}

int ToAscii(int vk, int scan, const unsigned char *state, int *chars, int flags)
{
    (void)scan; (void)flags;
    int c = key_char((unsigned)vk, shifted(state, 0));
    if (!c || !chars) return 0;
    *chars = c;
    return 1;
}
