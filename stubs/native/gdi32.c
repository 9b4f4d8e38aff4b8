/* Stand-in for Windows' gdi32.dll under Mono on Linux, mapped in with dllmap (LimeLight.exe.config).
 * LimeLight calls only CombineRgn, on the regions of a native window frame, which this platform
 * does not have: there is nothing to combine, and the answer is NULLREGION (1). */
long CombineRgn(void *dest, void *src1, void *src2, long mode) { (void)dest; (void)src1; (void)src2; (void)mode; return 1; }
