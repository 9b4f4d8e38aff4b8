/* Stand-in for Windows' winmm.dll MIDI functions under Mono on Linux, mapped in with dllmap
 * (LimeLight.exe.config). There is one MIDI output device and one MIDI input device, joined as a
 * loopback: what is sent to the output arrives, once the input is started, through the input's
 * callback (MIM_DATA for short messages, MIM_LONGDATA into the buffers the input added for system
 * exclusive messages), on the sender's thread. Handles are small numbers; only CALLBACK_FUNCTION
 * callbacks are made. midiConnect accepts a thru connection but forwards nothing: on a loopback
 * the output would feed itself. */
#define _GNU_SOURCE
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <pthread.h>
#include <time.h>

#define MMSYSERR_NOERROR 0
#define MMSYSERR_BADDEVICEID 2
#define MMSYSERR_ALLOCATED 4
#define MMSYSERR_INVALHANDLE 5
#define MMSYSERR_INVALPARAM 11
#define MIDIERR_UNPREPARED 64
#define MIDIERR_STILLPLAYING 65
#define CALLBACK_TYPEMASK 0x70000
#define CALLBACK_FUNCTION 0x30000
#define MIM_OPEN 0x3C1
#define MIM_CLOSE 0x3C2
#define MIM_DATA 0x3C3
#define MIM_LONGDATA 0x3C4
#define MOM_OPEN 0x3C7
#define MOM_CLOSE 0x3C8
#define MOM_DONE 0x3C9
#define MHDR_DONE 1
#define MHDR_PREPARED 2
#define MHDR_INQUEUE 4
#define OUT_HANDLE 0x4D4F
#define IN_HANDLE 0x4D49
#define MAX_BUFFERS 64

typedef void (*midi_proc)(intptr_t handle, unsigned msg, intptr_t instance, intptr_t p1, intptr_t p2);

typedef struct midihdr {
    char *lpData;
    uint32_t dwBufferLength;
    uint32_t dwBytesRecorded;
    intptr_t dwUser;
    uint32_t dwFlags;
    struct midihdr *lpNext;
    intptr_t reserved;
    uint32_t dwOffset;
    intptr_t dwReserved[8];
} MIDIHDR;

typedef struct { uint16_t wMid, wPid; uint32_t vDriverVersion; char szPname[32];
                 uint16_t wTechnology, wVoices, wNotes, wChannelMask; uint32_t dwSupport; } MIDIOUTCAPSA;
typedef struct { uint16_t wMid, wPid; uint32_t vDriverVersion; char szPname[32]; uint32_t dwSupport; } MIDIINCAPSA;

static pthread_mutex_t lock = PTHREAD_RECURSIVE_MUTEX_INITIALIZER_NP;
static struct { int open; midi_proc proc; intptr_t instance; } out;
static struct { int open, started; midi_proc proc; intptr_t instance; struct timespec start;
                MIDIHDR *buffers[MAX_BUFFERS]; int count; } in;

static void call(midi_proc proc, intptr_t h, unsigned msg, intptr_t inst, intptr_t p1, intptr_t p2)
{
    if (proc) proc(h, msg, inst, p1, p2);
}

static intptr_t since_start(void)
{
    struct timespec now;
    clock_gettime(CLOCK_MONOTONIC, &now);
    return (intptr_t)(((now.tv_sec - in.start.tv_sec) * 1000000000LL + (now.tv_nsec - in.start.tv_nsec)) / 1000000);
}

static midi_proc callback_of(void *cb, unsigned flags)
{
    return (flags & CALLBACK_TYPEMASK) == CALLBACK_FUNCTION ? (midi_proc)cb : 0;
}

static void error_text(unsigned err, char *text, unsigned size)
{
    if (text && size) snprintf(text, size, "MIDI error %u", err);
}

/* ---- output ---- */
unsigned midiOutGetNumDevs(void) { return 1; }

unsigned midiOutGetDevCaps(uintptr_t id, MIDIOUTCAPSA *caps, unsigned size)
{
    if (id != 0 && id != (uintptr_t)-1) return MMSYSERR_BADDEVICEID;
    if (!caps || size < sizeof *caps) return MMSYSERR_INVALPARAM;
    memset(caps, 0, sizeof *caps);
    strcpy(caps->szPname, "Loopback MIDI Out");
    caps->wTechnology = 1; /* MOD_MIDIPORT */
    caps->wChannelMask = 0xFFFF;
    return MMSYSERR_NOERROR;
}
unsigned midiOutGetDevCapsA(uintptr_t id, MIDIOUTCAPSA *caps, unsigned size) { return midiOutGetDevCaps(id, caps, size); }

unsigned midiOutOpen(int *handle, unsigned id, void *cb, intptr_t instance, unsigned flags)
{
    if (id != 0 && id != (unsigned)-1) return MMSYSERR_BADDEVICEID;
    if (!handle) return MMSYSERR_INVALPARAM;
    pthread_mutex_lock(&lock);
    if (out.open) { pthread_mutex_unlock(&lock); return MMSYSERR_ALLOCATED; }
    out.open = 1; out.proc = callback_of(cb, flags); out.instance = instance;
    *handle = OUT_HANDLE;
    pthread_mutex_unlock(&lock);
    call(out.proc, OUT_HANDLE, MOM_OPEN, instance, 0, 0);
    return MMSYSERR_NOERROR;
}

unsigned midiOutClose(int h)
{
    if (h != OUT_HANDLE || !out.open) return MMSYSERR_INVALHANDLE;
    midi_proc proc = out.proc;
    intptr_t instance = out.instance;
    out.open = 0; out.proc = 0;
    call(proc, OUT_HANDLE, MOM_CLOSE, instance, 0, 0);
    return MMSYSERR_NOERROR;
}

unsigned midiOutReset(int h) { return h == OUT_HANDLE && out.open ? MMSYSERR_NOERROR : MMSYSERR_INVALHANDLE; }

unsigned midiOutShortMsg(int h, uint32_t msg)
{
    if (h != OUT_HANDLE || !out.open) return MMSYSERR_INVALHANDLE;
    pthread_mutex_lock(&lock);
    if (in.open && in.started) call(in.proc, IN_HANDLE, MIM_DATA, in.instance, (intptr_t)msg, since_start());
    pthread_mutex_unlock(&lock);
    return MMSYSERR_NOERROR;
}

static unsigned prepare(MIDIHDR *hdr, unsigned size)
{
    if (!hdr || size < sizeof(MIDIHDR) - sizeof hdr->dwReserved) return MMSYSERR_INVALPARAM;
    hdr->dwFlags |= MHDR_PREPARED;
    return MMSYSERR_NOERROR;
}

static unsigned unprepare(MIDIHDR *hdr, unsigned size)
{
    if (!hdr || size < sizeof(MIDIHDR) - sizeof hdr->dwReserved) return MMSYSERR_INVALPARAM;
    if (hdr->dwFlags & MHDR_INQUEUE) return MIDIERR_STILLPLAYING;
    hdr->dwFlags &= ~MHDR_PREPARED;
    return MMSYSERR_NOERROR;
}

unsigned midiOutPrepareHeader(int h, MIDIHDR *hdr, unsigned size) { return h == OUT_HANDLE ? prepare(hdr, size) : MMSYSERR_INVALHANDLE; }
unsigned midiOutUnprepareHeader(int h, MIDIHDR *hdr, unsigned size) { return h == OUT_HANDLE ? unprepare(hdr, size) : MMSYSERR_INVALHANDLE; }

unsigned midiOutLongMsg(int h, MIDIHDR *hdr, unsigned size)
{
    if (h != OUT_HANDLE || !out.open) return MMSYSERR_INVALHANDLE;
    if (!hdr || size < sizeof(MIDIHDR) - sizeof hdr->dwReserved) return MMSYSERR_INVALPARAM;
    if (!(hdr->dwFlags & MHDR_PREPARED)) return MIDIERR_UNPREPARED;
    pthread_mutex_lock(&lock);
    if (in.open && in.started && in.count > 0) {
        MIDIHDR *buf = in.buffers[0];
        memmove(in.buffers, in.buffers + 1, (size_t)(--in.count) * sizeof *in.buffers);
        uint32_t n = hdr->dwBufferLength < buf->dwBufferLength ? hdr->dwBufferLength : buf->dwBufferLength;
        memcpy(buf->lpData, hdr->lpData, n);
        buf->dwBytesRecorded = n;
        buf->dwFlags = (buf->dwFlags & ~MHDR_INQUEUE) | MHDR_DONE;
        call(in.proc, IN_HANDLE, MIM_LONGDATA, in.instance, (intptr_t)buf, since_start());
    }
    pthread_mutex_unlock(&lock);
    hdr->dwFlags |= MHDR_DONE;
    call(out.proc, OUT_HANDLE, MOM_DONE, out.instance, (intptr_t)hdr, 0);
    return MMSYSERR_NOERROR;
}

unsigned midiOutGetErrorText(unsigned err, char *text, unsigned size) { error_text(err, text, size); return MMSYSERR_NOERROR; }
unsigned midiOutGetErrorTextA(unsigned err, char *text, unsigned size) { return midiOutGetErrorText(err, text, size); }

/* ---- input ---- */
unsigned midiInGetNumDevs(void) { return 1; }

unsigned midiInGetDevCaps(uintptr_t id, MIDIINCAPSA *caps, unsigned size)
{
    if (id != 0) return MMSYSERR_BADDEVICEID;
    if (!caps || size < sizeof *caps) return MMSYSERR_INVALPARAM;
    memset(caps, 0, sizeof *caps);
    strcpy(caps->szPname, "Loopback MIDI In");
    return MMSYSERR_NOERROR;
}
unsigned midiInGetDevCapsA(uintptr_t id, MIDIINCAPSA *caps, unsigned size) { return midiInGetDevCaps(id, caps, size); }

unsigned midiInOpen(int *handle, unsigned id, void *cb, intptr_t instance, unsigned flags)
{
    if (id != 0) return MMSYSERR_BADDEVICEID;
    if (!handle) return MMSYSERR_INVALPARAM;
    pthread_mutex_lock(&lock);
    if (in.open) { pthread_mutex_unlock(&lock); return MMSYSERR_ALLOCATED; }
    in.open = 1; in.started = 0; in.count = 0; in.proc = callback_of(cb, flags); in.instance = instance;
    *handle = IN_HANDLE;
    pthread_mutex_unlock(&lock);
    call(in.proc, IN_HANDLE, MIM_OPEN, instance, 0, 0);
    return MMSYSERR_NOERROR;
}

unsigned midiInStart(int h)
{
    if (h != IN_HANDLE || !in.open) return MMSYSERR_INVALHANDLE;
    pthread_mutex_lock(&lock);
    if (!in.started) { in.started = 1; clock_gettime(CLOCK_MONOTONIC, &in.start); }
    pthread_mutex_unlock(&lock);
    return MMSYSERR_NOERROR;
}

unsigned midiInStop(int h)
{
    if (h != IN_HANDLE || !in.open) return MMSYSERR_INVALHANDLE;
    in.started = 0;
    return MMSYSERR_NOERROR;
}

/* Stops input and hands every queued buffer back, marked done, with nothing recorded. */
unsigned midiInReset(int h)
{
    if (h != IN_HANDLE || !in.open) return MMSYSERR_INVALHANDLE;
    pthread_mutex_lock(&lock);
    in.started = 0;
    while (in.count > 0) {
        MIDIHDR *buf = in.buffers[0];
        memmove(in.buffers, in.buffers + 1, (size_t)(--in.count) * sizeof *in.buffers);
        buf->dwBytesRecorded = 0;
        buf->dwFlags = (buf->dwFlags & ~MHDR_INQUEUE) | MHDR_DONE;
        call(in.proc, IN_HANDLE, MIM_LONGDATA, in.instance, (intptr_t)buf, 0);
    }
    pthread_mutex_unlock(&lock);
    return MMSYSERR_NOERROR;
}

unsigned midiInClose(int h)
{
    if (h != IN_HANDLE || !in.open) return MMSYSERR_INVALHANDLE;
    if (in.count > 0) return MIDIERR_STILLPLAYING;
    midi_proc proc = in.proc;
    intptr_t instance = in.instance;
    in.open = 0; in.started = 0; in.proc = 0;
    call(proc, IN_HANDLE, MIM_CLOSE, instance, 0, 0);
    return MMSYSERR_NOERROR;
}

unsigned midiInPrepareHeader(int h, MIDIHDR *hdr, unsigned size) { return h == IN_HANDLE ? prepare(hdr, size) : MMSYSERR_INVALHANDLE; }
unsigned midiInUnprepareHeader(int h, MIDIHDR *hdr, unsigned size) { return h == IN_HANDLE ? unprepare(hdr, size) : MMSYSERR_INVALHANDLE; }

unsigned midiInAddBuffer(int h, MIDIHDR *hdr, unsigned size)
{
    if (h != IN_HANDLE || !in.open) return MMSYSERR_INVALHANDLE;
    if (!hdr || size < sizeof(MIDIHDR) - sizeof hdr->dwReserved) return MMSYSERR_INVALPARAM;
    if (!(hdr->dwFlags & MHDR_PREPARED)) return MIDIERR_UNPREPARED;
    pthread_mutex_lock(&lock);
    if (in.count == MAX_BUFFERS) { pthread_mutex_unlock(&lock); return MMSYSERR_INVALPARAM; }
    hdr->dwFlags = (hdr->dwFlags & ~MHDR_DONE) | MHDR_INQUEUE;
    hdr->dwBytesRecorded = 0;
    in.buffers[in.count++] = hdr;
    pthread_mutex_unlock(&lock);
    return MMSYSERR_NOERROR;
}

unsigned midiInGetErrorText(unsigned err, char *text, unsigned size) { error_text(err, text, size); return MMSYSERR_NOERROR; }
unsigned midiInGetErrorTextA(unsigned err, char *text, unsigned size) { return midiInGetErrorText(err, text, size); }

/* ---- thru ---- */
unsigned midiConnect(intptr_t source, intptr_t dest, intptr_t reserved)
{
    (void)reserved;
    return source == IN_HANDLE && dest == OUT_HANDLE ? MMSYSERR_NOERROR : MMSYSERR_INVALHANDLE;
}
unsigned midiDisconnect(intptr_t source, intptr_t dest, intptr_t reserved) { return midiConnect(source, dest, reserved); }
