/* Stand-in for the Winamp player, for the WinampTime time source (004) under Mono on Linux: its
 * user32 calls are mapped here with dllmap (WinampTime.dll.config). FindWindow finds the player's
 * window (class "Winamp v1.x"), and IPC_GETOUTPUTTIME gives the milliseconds the player has been
 * playing (whatever wParam asks): the track runs from the moment this library was loaded. */
#include <stdint.h>
#include <string.h>
#include <time.h>

#define WM_WA_IPC 1024
#define IPC_GETOUTPUTTIME 105
#define PLAYER_WINDOW ((void *)(intptr_t)0x57A3)

static struct timespec started;
__attribute__((constructor)) static void start_playing(void) { clock_gettime(CLOCK_MONOTONIC, &started); }

static int is_player_class(const void *name, int wide)
{
    static const char cls[] = "Winamp v1.x";
    if (!name) return 0;
    for (size_t i = 0; i <= sizeof cls - 1; i++) {
        int c = wide ? ((const uint16_t *)name)[i] : ((const unsigned char *)name)[i];
        if (c != (unsigned char)cls[i]) return 0;
    }
    return 1;
}

void *FindWindowW(const uint16_t *cls, const uint16_t *title) { (void)title; return is_player_class(cls, 1) ? PLAYER_WINDOW : 0; }
void *FindWindowA(const char *cls, const char *title) { (void)title; return is_player_class(cls, 0) ? PLAYER_WINDOW : 0; }
/* Mono passes the plug-in's LPTStr strings as 8-bit text on this platform. */
void *FindWindow(const char *cls, const char *title) { return FindWindowA(cls, title); }

int SendMessageA(void *hwnd, int msg, int wp, unsigned lp)
{
    if (hwnd != PLAYER_WINDOW || msg != WM_WA_IPC || lp != IPC_GETOUTPUTTIME) return 0;
    struct timespec now;
    clock_gettime(CLOCK_MONOTONIC, &now);
    long long ms = ((now.tv_sec - started.tv_sec) * 1000000000LL + (now.tv_nsec - started.tv_nsec)) / 1000000;
    (void)wp;
    return (int)ms;
}
