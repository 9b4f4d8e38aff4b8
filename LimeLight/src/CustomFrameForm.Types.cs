using System;

public partial class CustomFrameForm
{
    /// <summary>
    /// The edge an animated window is anchored to: a left anchor keeps the left edge in place
    /// while it expands, a right anchor keeps the right edge; None never expands.
    /// </summary>
    public enum AnchorEdge
    {
        None,
        Left,
        Right
    }

    /// <summary>
    /// The frame edges the user may drag to resize the window. A corner can be dragged only when
    /// every edge is set (All).
    /// </summary>
    [Flags]
    public enum BorderFlags
    {
        None = 0,
        left = 1,
        Top = 2,
        Right = 4,
        Bottom = 8,
        /// <summary>Only the height changes: the top and bottom edges.</summary>
        ClientSizer = Top | Bottom,
        /// <summary>Only the height changes: the top and bottom edges.</summary>
        NoControlBox = Top | Bottom,
        All = left | Top | Right | Bottom,
        Resizable = All
    }

    /// <summary>
    /// The edges a hit test asks about, matched bit by bit against BorderFlags; Corner is asked
    /// on its own and needs every edge.
    /// </summary>
    private enum BorderEdge
    {
        Horizontal = (int)(BorderFlags.left | BorderFlags.Right),
        Vertical = (int)(BorderFlags.Top | BorderFlags.Bottom),
        Any = (int)BorderFlags.All,
        Corner = 16
    }

    /// <summary>The caption button held down, drawn pressed until it is released or left.</summary>
    private enum CaptionButton
    {
        None,
        Close,
        Maximize,
        Minimize,
        Pin
    }

    /// <summary>The GetSystemMetrics indexes used for the frame of a maximized window.</summary>
    private enum SystemMetric
    {
        SM_CXFRAME = 32,
        SM_CYFRAME = 33
    }

    /// <summary>The window messages WndProc handles itself.</summary>
    private enum WindowMessage
    {
        WM_ACTIVATE = 0x0006,
        WM_MOUSEACTIVATE = 0x0021,
        WM_GETMINMAXINFO = 0x0024,
        WM_NCCALCSIZE = 0x0083,
        WM_NCHITTEST = 0x0084,
        WM_NCPAINT = 0x0085,
        WM_NCACTIVATE = 0x0086,
        WM_NCLBUTTONDOWN = 0x00A1,
        WM_NCLBUTTONUP = 0x00A2,
        WM_SYSCOMMAND = 0x0112
    }
}
