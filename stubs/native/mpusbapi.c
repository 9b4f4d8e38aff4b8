/* Stand-in for the USB DMX interface driver (mpusbapi.dll) under Mono on Linux, mapped in with
 * dllmap (LimeLight.exe.config). No device is attached: the scan finds none, nothing opens, and
 * every transfer fails, so the licence gate that hangs on the hardware stays in force. */
#include <stddef.h>
#define INVALID_HANDLE ((void *)(ptrdiff_t)-1)
#define MPUSB_FAIL 0

unsigned _MPUSBGetDLLVersion(void) { return 0x01000000; }
unsigned _MPUSBGetDeviceCount(const char *vid_pid) { (void)vid_pid; return 0; }
void *_MPUSBOpen(unsigned instance, const char *vid_pid, const char *endpoint, unsigned dir, unsigned reserved)
{ (void)instance; (void)vid_pid; (void)endpoint; (void)dir; (void)reserved; return INVALID_HANDLE; }
unsigned _MPUSBRead(void *h, void *data, unsigned len, unsigned *got, unsigned ms)
{ (void)h; (void)data; (void)len; (void)ms; if (got) *got = 0; return MPUSB_FAIL; }
unsigned _MPUSBWrite(void *h, void *data, unsigned len, unsigned *sent, unsigned ms)
{ (void)h; (void)data; (void)len; (void)ms; if (sent) *sent = 0; return MPUSB_FAIL; }
unsigned _MPUSBReadInt(void *h, void *data, unsigned len, unsigned *got, unsigned ms)
{ (void)h; (void)data; (void)len; (void)ms; if (got) *got = 0; return MPUSB_FAIL; }
int _MPUSBClose(void *h) { (void)h; return 0; }
