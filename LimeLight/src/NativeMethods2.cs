/*
 * P/Invoke declarations for User32 painting and window-rectangle calls, plus the RECT and
 * PAINTSTRUCT layouts they use. The structs are passed by ref so the native calls can fill them
 * in.
 */
using System;
using System.Runtime.InteropServices;

internal sealed class NativeMethods2
{
    /// <summary>
    /// Returns nonzero when the window has an update region; passing true for erase asks Windows to
    /// erase the background first.
    /// </summary>
    [DllImport ( "User32.dll", EntryPoint = "GetUpdateRect")]
    public static extern int GetUpdateRect(IntPtr window, ref NativeMethods2.NativeRect rect, bool erase);

    /// <summary>
    /// SetLastError lets Marshal.GetLastWin32Error report why a false result happened.
    /// </summary>
    [DllImport ( "User32.dll", EntryPoint = "GetWindowRect",  SetLastError = true)]
    public static extern bool GetWindowRect(IntPtr window, ref NativeMethods2.NativeRect rect);

    /// <summary>
    /// A BeginPaint call must be matched by EndPaint on the same window and the same struct.
    /// </summary>
    [DllImport ( "User32.dll", EntryPoint = "BeginPaint")]
    public static extern IntPtr BeginPaint(IntPtr hWnd, ref NativeMethods2.PaintStruct lpPaint);

    [DllImport ( "User32.dll", EntryPoint = "EndPaint")]
    public static extern bool EndPaint(IntPtr hWnd, ref NativeMethods2.PaintStruct lpPaint);

    /// <summary>
    /// Field order and int widths match the Win32 RECT; Right and Bottom are exclusive edges.
    /// </summary>
    public struct NativeRect
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    /// <summary>
    /// Matches PAINTSTRUCT: hdc, fErase, rcPaint, fRestore, fIncUpdate, then 32 reserved bytes as
    /// eight ints. The sequential field order is what marshals correctly, so it must not change.
    /// </summary>
    public struct PaintStruct
    {
        public IntPtr Hdc;
        public int Erase;
        public NativeMethods2.NativeRect Rect;
        public int Restore;
        public int IncUpdate;
        public int Reserved1;
        public int Reserved2;
        public int Reserved3;
        public int Reserved4;
        public int Reserved5;
        public int Reserved6;
        public int Reserved7;
        public int Reserved8;
    }
}
