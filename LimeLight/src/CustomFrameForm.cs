/*
 * Gives a Windows Forms form a self-drawn frame: it takes over the non-client area through
 * WndProc, shrinking the window rectangle by borderSize, painting the caption, title, icon, border
 * lines and caption buttons itself, and mapping pointer positions to hit-test codes. A mouse-down
 * on a caption button paints it pressed and stores it in pressedButton, and the mouse-up performs
 * close, maximize, minimize or the pin toggle. The pin toggle switches between an MDI child of the
 * main window and a free, topmost window. With animation on, activation expands the form to
 * expandedSize and deactivation collapses it to the caption strip, either at once or through
 * timer-driven interpolation. The static customFrameSuppressed flag makes the overrides fall back
 * to plain base behaviour for every instance.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using LimeLight;

public partial class CustomFrameForm : System.Windows.Forms.Form, INamed
{

    /// <summary>
    /// Returns system metrics; used here for SM_CXFRAME and SM_CYFRAME, the sizing-frame thickness
    /// that is trimmed away when the form is maximized.
    /// </summary>
    [DllImport("user32", EntryPoint = "GetSystemMetrics")]
    private static extern int GetSystemMetrics(SystemMetric index);

    /// <summary>
    /// Win32 window and device-context imports; GetWindowDC gives a DC covering the whole window,
    /// including the non-client area that PaintFrame draws into.
    /// </summary>
    [DllImport("user32", EntryPoint = "ShowWindow")]
    private static extern long ShowWindow(IntPtr hWnd, long ncmdShow);
    [DllImport("user32.dll", EntryPoint = "GetWindowDC", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    public static extern IntPtr GetWindowDC(IntPtr hwnd);
    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    static extern IntPtr GetDCEx(IntPtr hwnd, IntPtr hrgnClip, uint flags);
    [DllImport("user32.dll", EntryPoint = "GetDC", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    private static extern IntPtr GetDC(IntPtr hwnd);
    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    static extern int ReleaseDC(IntPtr hwnd, IntPtr hDC);
    [DllImport("gdi32", EntryPoint = "CombineRgn")]
    private static extern long CombineRgn(IntPtr hRgnDest, IntPtr hRgnSrc1, IntPtr hRgnSrc2, long nCombineMode);
    /// <summary>
    /// Used by the Text setter to post a synchronous WM_NCPAINT so a new title is drawn at once.
    /// </summary>
    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    static extern int SendMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);

    /// <summary>
    /// WM_NCPAINT is the Win32 non-client paint message; SC_MINIMIZE and SC_MAXIMIZE are
    /// system-command codes, and WVR_REDRAW is the WM_NCCALCSIZE result returned when the client
    /// area is recalculated.
    /// </summary>
    private const uint WM_NCPAINT = 0x85;
    private const int SC_MINIMIZE = 0xF020;
    private const int SC_MAXIMIZE = 0xF030;
    private const int WVR_REDRAW = 0x400;

    /// <summary>
    /// Standard Win32 hit-test codes returned from HitTest. HTBORDER is reused here for the pin
    /// caption button, so the mouse handlers treat an HTBORDER hit in the caption strip as a pin
    /// click.
    /// </summary>
    private const int HTNOWHERE = 0;
    private const int HTCLIENT = 1;
    private const int HTCAPTION = 2;
    private const int HTSYSMENU = 3;
    private const int HTMINBUTTON = 8;
    private const int HTMAXBUTTON = 9;
    private const int HTLEFT = 10;
    private const int HTRIGHT = 11;
    private const int HTTOP = 12;
    private const int HTTOPLEFT = 13;
    private const int HTTOPRIGHT = 14;
    private const int HTBOTTOM = 15;
    private const int HTBOTTOMLEFT = 16;
    private const int HTBOTTOMRIGHT = 17;
    private const int HTBORDER = 18;
    private const int HTCLOSE = 20;

    public int[] Offsets;

    public static IntPtr Sentinel = (IntPtr)100;
    /// <summary>
    /// Shared by all instances; when true, SetBoundsCore, OnSizeChanged, WndProc and the
    /// restored-size accessors all defer to standard form behaviour.
    /// </summary>
    private static bool customFrameSuppressed = false;

    /// <summary>
    /// Multicast delegates filled only through the synchronized Add/Remove methods and raised by
    /// UpdateLayout, the animation timer, ToggleCustomFrame and RaiseValueChanged.
    /// </summary>
    private EventHandler animationFinished;
    private AbzEventHandler valueChanged;
    private PairStatusHandler stateChanged;

    /// <summary>
    /// Renders the caption background as a tile; its Shape follows activation, and its TileSize is
    /// reset on every WM_NCCALCSIZE.
    /// </summary>
    private TileRenderer titleRenderer;

    /// <summary>
    /// isAnimated enables the expand/collapse sizing in SetBoundsCore, and isExpanded records which
    /// of the two sizes currently applies.
    /// </summary>
    private bool isAnimated;
    private bool isExpanded;
    private AnchorEdge anchorEdge;
    private bool smoothResizing;
    /// <summary>
    /// Caption button currently held down; WM_NCHITTEST clears it and repaints the button unpressed
    /// once the pointer leaves that button's hit code.
    /// </summary>
    private CaptionButton pressedButton;
    private int startupMode;
    private Font titleFont;
    private bool isActive; // Activation flag

    /// <summary>
    /// Start and end geometry plus the step counter for the transition run by animationTimer_Tick;
    /// AnimateTo sets all of them before enabling the timer.
    /// </summary>
    private Size startSize;
    private Size endSize;
    private Point startingLoc;
    private Point endingLoc;
    private int timestep;
    private int timesteps;

    /// <summary>
    /// Size to report while the form is minimized or maximized; captured from Size when a minimize
    /// or maximize system command arrives.
    /// </summary>
    private Size restoredSize;

    /// <summary>
    /// Pens for the left, right and bottom border lines drawn by PaintFrame when the whole frame is
    /// painted.
    /// </summary>
    private Pen penHighlight;
    private Pen penLightShadow;
    private Pen penDarkShadow;
    private Pen penOutline;

    /// <summary>
    /// Location and TopMost saved when the custom frame is turned off, so ApplyCustomFrame can
    /// restore them when it is turned back on.
    /// </summary>
    private Point restoredLocation;
    private bool topMost; // Stores a settings on whether we were #topmost before becoming non-topmost 

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Timer animationTimer;   // The timer that drives animation

    /// <summary>
    /// clientBounds holds the client area in window coordinates as last computed by WM_NCCALCSIZE,
    /// while clientRect is the same size placed at the origin.
    /// </summary>
    private Rectangle clientBounds = new Rectangle(1, 10, 298, 289);
    private Rectangle clientRect = new Rectangle(0, 0, 298, 289);
    /// <summary>
    /// Left, top, right and bottom thickness in pixels; the 22-pixel top is the caption strip,
    /// which is also the collapsed height of an animated form.
    /// </summary>
    private EdgeRect borderSize = new EdgeRect(2, 22, 2, 2); // Frame border thickness
    /// <summary>
    /// Distances measured back from the right frame edge: index 3 is the close button, 2 is
    /// maximize (or minimize when it is the only other box), 1 is minimize, and 0 is the pin when
    /// both boxes are shown. With Width 300, close starts at x 279.
    /// </summary>
    private int[] captionButtonOffsets = { 81, 61, 42, 21 }; // Caption button offsets from the right edge
    private Rectangle iconRect = new Rectangle(4, 3, 16, 16);
    /// <summary>
    /// expandedSize and anchorLocation are captured in SetAnimated and define the expanded size and
    /// the horizontal position kept while collapsed.
    /// </summary>
    private Size expandedSize = default(Size);
    private int expandedWidth = 300;
    private Point anchorLocation = default(Point);
    private BorderFlags borderFlags = BorderFlags.All;
    /// <summary>
    /// Frame thickness left visible when maximized; the rest of the system frame (SM_CXFRAME minus
    /// this) is trimmed by region and by the non-client calculation.
    /// </summary>
    private int frameInsetX = 2;
    private int frameInsetY = 1;
    /// <summary>
    /// Unmanaged block released by the finalizer when it is non-zero.
    /// </summary>
    private IntPtr regionBackup = IntPtr.Zero;
    private bool isResizable = true; // Resizable Window flag
    protected bool isCustomFrame = true;

    public CustomFrameForm() : this(0)
    {
    }

    /// <summary>
    /// The order matters: fonts, the title renderer and the pens are set up before
    /// InitializeComponent, because that call runs SetClientSize and sets Text, and those may
    /// trigger frame painting. TopMost is read last as the value to restore when toggling.
    /// </summary>
    public CustomFrameForm(int startupMode)
    {
        this.startupMode = startupMode;

        ButtonPainter.EnsureInitialized(true);

        this.Font = ButtonPainter.GetRegularFont();
        titleFont = ButtonPainter.GetBoldFont();

        titleRenderer.Shape = FrameStyle.Inactive;
        titleRenderer.FillColor = Color.Transparent;
        BackColor = ButtonPainter.GetSeparatorColor();

        penHighlight = new Pen(ButtonPainter.GetHighlightWhite());
        penLightShadow = new Pen(ButtonPainter.GetBorderLightColor());
        penDarkShadow = new Pen(ButtonPainter.GetBorderMidColor());
        penOutline = new Pen(ButtonPainter.GetBorderDarkColor());

        InitializeComponent();

        topMost = TopMost;
    }

    /// <summary>
    /// Synchronized methods lock on the instance, so concurrent subscribe and unsubscribe calls on
    /// these delegates do not interleave.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddAnimationFinished(EventHandler Event)
    {
        animationFinished += Event;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveAnimationFinished(EventHandler Event)
    {
        animationFinished -= Event;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddValueChanged(AbzEventHandler Event)
    {
        valueChanged += Event;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveValueChanged(AbzEventHandler Event)
    {
        valueChanged -= Event;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddStateChanged(PairStatusHandler Event)
    {
        stateChanged += Event;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveStateChanged(PairStatusHandler Event)
    {
        stateChanged -= Event;
    }

    ~CustomFrameForm()
    {
        if (regionBackup != IntPtr.Zero)
        {
            Marshal.FreeHGlobal(regionBackup);
        }
    }

    // Accessor functions
    public void SetBorderStyle(System.Windows.Forms.FormBorderStyle borderStyle)
    {
        this.FormBorderStyle = borderStyle;
    }

    public System.Windows.Forms.FormBorderStyle GetBorderStyle()
    {
        return this.FormBorderStyle;
    }

    public void SetBorderFlags(BorderFlags flags)
    {
        borderFlags = flags;
    }

    public BorderFlags GetBorderFlags()
    {
        return borderFlags;
    }

    public bool IsResizable()
    {
        return isResizable;
    }

    public void SetResizable(bool val)
    {
        isResizable = val;
    }

    public int GetStartupMode()
    {
        return startupMode;
    }

    /// <summary>
    /// Client area size placed at (0,0), as opposed to GetContentBounds, which offsets it by the
    /// left and top frame thickness.
    /// </summary>
    public Rectangle GetBoundsAtOrigin()
    {
        return new Rectangle(new Point(0, 0), GetClientSize());
    }

    public Rectangle GetContentBounds()
    {
        return new Rectangle(borderSize.Left, borderSize.Top, clientBounds.Width, clientBounds.Height);
    }

    public Size GetClientSize()
    {
        return clientBounds.Size;
    }

    /// <summary>
    /// Treats the argument as the client size and grows the window by the frame: 292x273 becomes
    /// 296x297 with borders of 2, 22, 2 and 2.
    /// </summary>
    public void SetClientSize(Size windowSize)
    {
        clientBounds.Size = windowSize;
        UpdateClientRect();
        this.Size = GetAdornedSize(clientBounds.Size);
    }

    public AnchorEdge GetAnchorEdge()
    {
        return anchorEdge;
    }

    public void SetAnchorEdge(AnchorEdge edge)
    {
        anchorEdge = edge;
    }

    public void SetExpandedWidth(int width)
    {
        expandedWidth = width;
    }

    public int GetExpandedWidth()
    {
        return expandedWidth;
    }

    public EdgeRect GetFrameInsets()
    {
        return borderSize;
    }

    public bool IsAnimated()
    {
        return isAnimated;
    }

    /// <summary>
    /// Records the current size and location as the expanded target and anchor, then applies the
    /// layout at once, so a collapsed animated form immediately shrinks to its caption strip.
    /// </summary>
    public void SetAnimated(bool animate)
    {
        isAnimated = animate;
        expandedSize = Size;
        anchorLocation = Location;
        UpdateLayout();
    }

    public bool IsSmoothResizing()
    {
        return smoothResizing;
    }

    public void SetSmoothResizing(bool smooth)
    {
        smoothResizing = smooth;
    }

    public static bool IsCustomFrameSuppressed()
    {
        return customFrameSuppressed;
    }

    public static void SetCustomFrameSuppressed(bool suppressed)
    {
        customFrameSuppressed = suppressed;
    }

    /// <summary>
    /// Wraps SetParentForm and logs any exception message instead of letting it propagate, for
    /// example when MdiParent cannot be assigned.
    /// </summary>
    public void SetParentSafely(Form parentWindow)
    {
        try
        {
            SetParentForm(parentWindow);
        }
        catch (Exception ex)
        {
            AppController.LogMessage(LogDetail.Normal, this, ex.Message);
        }
    }

    public bool HasCustomFrame()
    {
        return isCustomFrame;
    }

    /// <summary>
    /// Returns the MDI parent only in custom-frame mode; in floating mode the form has no parent by
    /// construction.
    /// </summary>
    public Form GetParentForm()
    {
        if (isCustomFrame)
        {
            return MdiParent;
        }
        return null;
    }

    /// <summary>
    /// Only custom-frame mode attaches to a parent; in floating mode the argument is ignored and
    /// MdiParent is cleared.
    /// </summary>
    public void SetParentForm(Form parentWindow)
    {
        if (isCustomFrame)
        {
            MdiParent = parentWindow;
            return;
        }
        MdiParent = null;
    }

    /// <summary>
    /// Every external bounds change passes through here; unless suppressed, it is routed to the
    /// private overload with force false, so the animated size rules override what the caller asked
    /// for.
    /// </summary>
    protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
    {
        if (customFrameSuppressed)
        {
            base.SetBoundsCore(x, y, width, height, specified);
            return;
        }
        SetBoundsCore(x, y, width, height, specified, false);
    }

    /// <summary>
    /// When animated and not forced, the requested size is replaced. Collapsed: width expandedWidth
    /// and height borderSize.Top at anchorLocation.X. Expanded with a right anchor: x is shifted so
    /// the right edge stays put, e.g. x 500, width 300, expanded width 400 gives x 400. The
    /// animation timer passes force true so its interpolated bounds are applied as given.
    /// </summary>
    private void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified, bool force)
    {
        if (isAnimated && !force)
        {
            if (!isExpanded)
            {
                base.SetBoundsCore(anchorLocation.X, y, expandedWidth, borderSize.Top, specified);
                return;
            }
            if (anchorEdge == AnchorEdge.Left)
            {
                base.SetBoundsCore(x, y, expandedSize.Width, expandedSize.Height, specified);
                return;
            }
            base.SetBoundsCore(x - (expandedSize.Width - width), y, expandedSize.Width, expandedSize.Height, specified);
            return;
        }
        base.SetBoundsCore(x, y, width, height, specified);
    }

    protected override void OnResizeBegin(EventArgs e)
    {
        base.OnResizeBegin(e);
    }

    /// <summary>
    /// Keeps the window region matched to the state: a rounded region in normal state, or, when
    /// maximized, a rectangle that trims SM_CXFRAME and SM_CYFRAME from every side so only the
    /// drawn frame is visible.
    /// </summary>
    protected override void OnSizeChanged(EventArgs e)
    {
        if (customFrameSuppressed)
        {
            base.OnSizeChanged(e);
            return;
        }
        AppController.LogMessage(LogDetail.Debug, this, StringDecoder.DecryptString(-580239076));
        if (WindowState != FormWindowState.Maximized)
        {
            ButtonPainter.ApplyRoundedRegion(this);
        }
        else
        {
            int frameX = GetSystemMetrics(SystemMetric.SM_CXFRAME);
            int frameY = GetSystemMetrics(SystemMetric.SM_CYFRAME);
            this.Region = new Region(new Rectangle(frameX, frameY, this.Width - frameX * 2, this.Height - frameY * 2));
        }
        base.OnSizeChanged(e);
    }

    /// <summary>
    /// Clears the 0x200 extended style bit and leaves the 0x800000 style bit set on the created
    /// window.
    /// </summary>
    protected override CreateParams CreateParams
    {
        get
        {
            CreateParams cp = base.CreateParams;
            cp.ExStyle &= ~0x200;
            cp.Style &= ~0x800000;
            cp.Style |= 0x800000;
            return cp;
        }
    }

    /// <summary>
    /// While minimized or maximized, Size no longer reflects the normal-state size, so the value
    /// captured on WM_SYSCOMMAND is returned instead; SetRestoredSize follows the same split.
    /// </summary>
    public Size GetRestoredSize()
    {
        if (customFrameSuppressed || WindowState == FormWindowState.Normal)
        {
            return Size;
        }
        return restoredSize;
    }

    public void SetRestoredSize(Size windowSize)
    {
        if (customFrameSuppressed || WindowState == FormWindowState.Normal)
        {
            Size = windowSize;
            return;
        }
        restoredSize = windowSize;
    }

    public override string Text
    {
        get
        {
            return base.Text;
        }
        // The caption is self-drawn, so a title change is painted by sending WM_NCPAINT directly;
        // before the handle exists there is nothing to paint.
        set
        {
            base.Text = value;
            if (this.IsHandleCreated)
            {
                SendMessage(this.Handle, WM_NCPAINT, (IntPtr)1, IntPtr.Zero);
            }
        }
    }

    /// <summary>
    /// Handles only messages for this form's own handle; all others go to the base with their
    /// exceptions logged. Any exception in the custom handling is caught and logged with the
    /// message number, so a painting or hit-test failure does not escape the message loop.
    /// </summary>
    protected override void WndProc(ref Message m)
    {
        if (customFrameSuppressed)
        {
            base.WndProc(ref m);
            return;
        }
        try
        {
            if (this.IsDisposed)
            {
                return;
            }
            if (this.IsHandleCreated && m.HWnd == this.Handle)
            {
                switch ((WindowMessage)m.Msg)
                {
                    case WindowMessage.WM_ACTIVATE:
                        // The low word of wParam is the activation state; zero means the form is
                        // being deactivated.
                        int activation = (int)((long)m.WParam & 0xFFFF);
                        SetActive(ref m, activation != 0);
                        m.Result = IntPtr.Zero;
                        break;
                    case WindowMessage.WM_MOUSEACTIVATE:
                        // Result 1 asks the system to activate the window on the click.
                        this.Focus();
                        m.Result = (IntPtr)1;
                        break;
                    case WindowMessage.WM_GETMINMAXINFO:
                        OnGetMinMaxInfo(ref m);
                        break;
                    case WindowMessage.WM_NCACTIVATE:
                        // Result -1 is non-zero, which lets the non-client activation change
                        // proceed without the default caption repaint, since SetActive paints the
                        // caption itself.
                        SetActive(ref m, m.WParam != IntPtr.Zero);
                        m.Result = (IntPtr)(-1);
                        break;
                    case WindowMessage.WM_NCPAINT:
                        // Draws the whole frame with the stored activation state instead of
                        // letting the system paint its frame.
                        PaintNonClient(ref m, false, isActive);
                        m.Result = (IntPtr)(-1);
                        break;
                    case WindowMessage.WM_NCCALCSIZE:
                        OnNcCalcSize(ref m);
                        break;
                    case WindowMessage.WM_NCHITTEST:
                        // After the hit test, a held button whose code no longer matches the
                        // pointer is released and repainted unpressed; the pin button is matched
                        // by HTBORDER.
                        HitTest(ref m);
                        switch (pressedButton)
                        {
                            case CaptionButton.Close:
                                if (m.Result != (IntPtr)HTCLOSE)
                                {
                                    pressedButton = CaptionButton.None;
                                    DrawCaptionButton(ref m, true, CaptionButton.Close, false);
                                }
                                break;
                            case CaptionButton.Maximize:
                                if (m.Result != (IntPtr)HTMAXBUTTON)
                                {
                                    pressedButton = CaptionButton.None;
                                    DrawCaptionButton(ref m, true, CaptionButton.Maximize, false);
                                }
                                break;
                            case CaptionButton.Minimize:
                                if (m.Result != (IntPtr)HTMINBUTTON)
                                {
                                    pressedButton = CaptionButton.None;
                                    DrawCaptionButton(ref m, true, CaptionButton.Minimize, false);
                                }
                                break;
                            case CaptionButton.Pin:
                                if (m.Result != (IntPtr)HTBORDER)
                                {
                                    pressedButton = CaptionButton.None;
                                    DrawCaptionButton(ref m, true, CaptionButton.Pin, false);
                                }
                                break;
                        }
                        break;
                    case WindowMessage.WM_NCLBUTTONDOWN:
                        // wParam carries the hit-test code from WM_NCHITTEST. Disabled maximize or
                        // minimize boxes swallow the click with result zero, and HTBORDER goes to
                        // OnPinButton to check it was really the pin.
                        switch ((int)m.WParam)
                        {
                            case HTCLOSE:
                                pressedButton = CaptionButton.Close;
                                DrawCaptionButton(ref m, true, CaptionButton.Close, true);
                                break;
                            case HTMAXBUTTON:
                                if (MaximizeBox)
                                {
                                    pressedButton = CaptionButton.Maximize;
                                    DrawCaptionButton(ref m, true, CaptionButton.Maximize, true);
                                }
                                else
                                {
                                    m.Result = IntPtr.Zero;
                                }
                                break;
                            case HTMINBUTTON:
                                if (MinimizeBox)
                                {
                                    pressedButton = CaptionButton.Minimize;
                                    DrawCaptionButton(ref m, true, CaptionButton.Minimize, true);
                                }
                                else
                                {
                                    m.Result = IntPtr.Zero;
                                }
                                break;
                            case HTBORDER:
                                OnPinButton(ref m, false);
                                break;
                            default:
                                base.WndProc(ref m);
                                break;
                        }
                        break;
                    case WindowMessage.WM_NCLBUTTONUP:
                        // Button actions run on release. Maximize and minimize toggle between
                        // their state and Normal, and after minimizing, the main window is
                        // refreshed.
                        switch ((int)m.WParam)
                        {
                            case HTCLOSE:
                                pressedButton = CaptionButton.None;
                                DrawCaptionButton(ref m, true, CaptionButton.Close, false);
                                Close();
                                break;
                            case HTMAXBUTTON:
                                pressedButton = CaptionButton.None;
                                if (MaximizeBox)
                                {
                                    DrawCaptionButton(ref m, true, CaptionButton.Maximize, false);
                                    if (WindowState == FormWindowState.Maximized)
                                    {
                                        WindowState = FormWindowState.Normal;
                                    }
                                    else
                                    {
                                        WindowState = FormWindowState.Maximized;
                                    }
                                }
                                break;
                            case HTMINBUTTON:
                                pressedButton = CaptionButton.None;
                                if (MinimizeBox)
                                {
                                    DrawCaptionButton(ref m, true, CaptionButton.Minimize, false);
                                    if (WindowState == FormWindowState.Minimized)
                                    {
                                        WindowState = FormWindowState.Normal;
                                    }
                                    else
                                    {
                                        WindowState = FormWindowState.Minimized;
                                        if (FormManager.GetMainWindow() != null)
                                        {
                                            FormManager.GetMainWindow().Refresh();
                                        }
                                    }
                                }
                                break;
                            case HTBORDER:
                                OnPinButton(ref m, true);
                                break;
                            default:
                                base.WndProc(ref m);
                                break;
                        }
                        break;
                    case WindowMessage.WM_SYSCOMMAND:
                        // The low four bits of a system-command wParam are reserved by the system,
                        // so they are masked before comparison. The size is saved before the base
                        // changes the window state.
                        int command = (int)((long)m.WParam & 0xFFF0);
                        if (command == SC_MINIMIZE || command == SC_MAXIMIZE)
                        {
                            restoredSize = Size;
                        }
                        base.WndProc(ref m);
                        break;
                    default:
                        base.WndProc(ref m);
                        break;
                }
            }
            else
            {
                try
                {
                    base.WndProc(ref m);
                }
                catch (Exception e)
                {
                    AppController.Log(LogDetail.Normal, StringDecoder.DecryptString(-580239056), StringDecoder.DecryptString(-580239150) + m.Msg.ToString() + StringDecoder.DecryptString(-580239230) + e.Message, e.StackTrace);
                }
            }
        }
        catch (Exception ex)
        {
            AppController.TryLog(StringDecoder.DecryptString(-580239216), StringDecoder.DecryptString(-580239150) + m.Msg.ToString() + StringDecoder.DecryptString(-580239230) + ex.Message, ex.StackTrace);
        }
    }

    /// <summary>
    /// Unpacks screen coordinates as signed 16-bit values so positions left of or above the primary
    /// monitor stay negative, e.g. low word 0xFFF6 gives -10.
    /// </summary>
    private static Point GetPointFromLParam(IntPtr lParam)
    {
        int value = (int)lParam;
        return new Point((short)(value & 0xFFFF), (short)((value >> 16) & 0xFFFF));
    }

    /// <summary>
    /// Acts only when the click lies inside the pin button's horizontal span in the caption strip;
    /// other HTBORDER clicks go to the base. With three buttons and Width 300, the span is x 218 to
    /// 236, between offsets[0] and offsets[1] each plus 2.
    /// </summary>
    private void OnPinButton(ref Message m, bool released)
    {
        if (!IsResizable())
        {
            base.WndProc(ref m);
            return;
        }

        Point pt = ScreenToClientOffset(GetPointFromLParam(m.LParam));
        int offsetX = 0;
        int offsetY = 0;
        if (WindowState == FormWindowState.Maximized)
        {
            offsetX = GetSystemMetrics(SystemMetric.SM_CXFRAME) - frameInsetX;
            offsetY = GetSystemMetrics(SystemMetric.SM_CYFRAME) - frameInsetY;
        }

        // The pin sits just left of the visible system buttons, so the count of those buttons
        // selects which pair of captionButtonOffsets bounds it, matching DrawCaptionButtons.
        byte buttonCount = 1;
        if (MinimizeBox && MaximizeBox)
        {
            buttonCount = 3;
        }
        else if (MinimizeBox || MaximizeBox)
        {
            buttonCount = 2;
        }

        if (pt.Y < offsetY + borderSize.Top)
        {
            int left = this.Width - 2 * offsetX - captionButtonOffsets[3 - buttonCount] - 2;
            int right = this.Width - 2 * offsetX - captionButtonOffsets[4 - buttonCount] - 2;
            if (pt.X > left && pt.X < right)
            {
                // A press shows the pin pressed; the release repaints it normal and toggles the
                // frame mode.
                pressedButton = released ? CaptionButton.None : CaptionButton.Pin;
                DrawCaptionButton(ref m, true, CaptionButton.Pin, !released);
                if (released)
                {
                    ToggleCustomFrame();
                }
                return;
            }
        }
        base.WndProc(ref m);
    }

    /// <summary>
    /// Expansion applies only to animated forms with an anchor edge; otherwise isExpanded is left
    /// unchanged.
    /// </summary>
    private void Expand()
    {
        if (isAnimated && anchorEdge != AnchorEdge.None)
        {
            isExpanded = true;
            UpdateLayout();
            this.Focus();
        }
    }

    private void Collapse()
    {
        isExpanded = false;
        if (isAnimated)
        {
            UpdateLayout();
        }
    }

    /// <summary>
    /// With smooth resizing, the target bounds are animated over 100 ms using the same rules as
    /// SetBoundsCore. Otherwise SetBoundsCore is re-applied with the current bounds, so those rules
    /// snap the form to its target at once, and animationFinished is raised immediately.
    /// </summary>
    private void UpdateLayout()
    {
        if (smoothResizing)
        {
            if (isAnimated && anchorEdge != AnchorEdge.None)
            {
                if (!isExpanded)
                {
                    AnimateTo(new Size(expandedWidth, GetFrameInsets().Top), new Point(anchorLocation.X, this.Top), 100);
                    return;
                }
                if (anchorEdge == AnchorEdge.Left)
                {
                    AnimateTo(expandedSize, Location, 100);
                    return;
                }
                AnimateTo(expandedSize, new Point(this.Left - (expandedSize.Width - this.Width), this.Top), 100);
            }
        }
        else
        {
            SetBoundsCore(this.Bounds.X, this.Bounds.Y, this.Bounds.Width, this.Bounds.Height, BoundsSpecified.All);
            if (animationFinished != null)
            {
                animationFinished(this, new EventArgs());
            }
        }
    }

    /// <summary>
    /// Restarts any running transition from the current bounds. timesteps is the number of timer
    /// intervals in the duration: 100 ms at the 20 ms interval gives 5.
    /// </summary>
    private void AnimateTo(Size size, Point location, int duration)
    {
        animationTimer.Enabled = false;
        endSize = size;
        endingLoc = location;
        startSize = Size;
        startingLoc = Location;
        timestep = 0;
        timesteps = duration / animationTimer.Interval;
        animationTimer.Enabled = true;
    }

    /// <summary>
    /// Classifies the pointer in window coordinates from top to bottom: the top 3-pixel resize
    /// strip, the caption strip with its buttons, icon and corners, the side borders, the lower
    /// corner band and the bottom strip. When maximized, offsets skip the trimmed system frame.
    /// Caption buttons are tested right to left using captionButtonOffsets, so with Width 300 close
    /// is x 277 and up and maximize is x 257 to 276.
    /// </summary>
    private void HitTest(ref Message m)
    {
        Point pt = ScreenToClientOffset(GetPointFromLParam(m.LParam));
        int x = pt.X;
        int y = pt.Y;
        int offsetX = 0;
        int offsetY = 0;
        if (WindowState == FormWindowState.Maximized)
        {
            offsetX = GetSystemMetrics(SystemMetric.SM_CXFRAME) - frameInsetX;
            offsetY = GetSystemMetrics(SystemMetric.SM_CYFRAME) - frameInsetY;
        }
        int corner = borderSize.Top;
        int right = this.Width - 2 * offsetX;
        int hit;

        // Top-edge resizing: without horizontal resizing only HTTOP is returned; with both
        // directions the first and last borderSize.Top pixels become diagonal corners.
        if (y < offsetY + 3 && CanResize(BorderEdge.Any))
        {
            if (!CanResize(BorderEdge.Horizontal))
            {
                hit = HTTOP;
            }
            else if (CanResize(BorderEdge.Vertical))
            {
                hit = x < corner + offsetX ? HTTOPLEFT : (x >= right - corner ? HTTOPRIGHT : HTTOP);
            }
            else
            {
                hit = x < corner + offsetX ? HTLEFT : (x >= right - corner ? HTRIGHT : HTNOWHERE);
            }
        }
        else if (y < offsetY + borderSize.Top)
        {
            if (x >= right - borderSize.Right && CanResize(BorderEdge.Corner))
            {
                hit = HTTOPRIGHT;
            }
            else if (x >= right - captionButtonOffsets[3] - 2)
            {
                hit = HTCLOSE;
            }
            else if (x >= right - captionButtonOffsets[2] - 1)
            {
                // This column holds maximize, or minimize when it is the only box; if neither box
                // is shown, it is the pin on resizable forms.
                if (MaximizeBox)
                {
                    hit = HTMAXBUTTON;
                }
                else if (MinimizeBox)
                {
                    hit = HTMINBUTTON;
                }
                else
                {
                    hit = IsResizable() ? HTBORDER : HTCAPTION;
                }
            }
            else if (x >= right - captionButtonOffsets[1] - 1)
            {
                if (MinimizeBox && MaximizeBox)
                {
                    hit = HTMINBUTTON;
                }
                else
                {
                    hit = MinimizeBox && IsResizable() ? HTBORDER : HTCAPTION;
                }
            }
            else if (x >= right - captionButtonOffsets[0] - 1)
            {
                hit = MinimizeBox && MaximizeBox && IsResizable() ? HTBORDER : HTCAPTION;
            }
            else if (x < borderSize.Left + offsetX && CanResize(BorderEdge.Corner))
            {
                hit = HTTOPLEFT;
            }
            else if (x < iconRect.Right + offsetX && ShowIcon)
            {
                hit = HTSYSMENU;
            }
            else
            {
                hit = HTCAPTION;
            }
        }
        else if (y < this.Height - 2 * offsetY - corner)
        {
            if (x < borderSize.Left + offsetX)
            {
                hit = CanResize(BorderEdge.Horizontal) ? HTLEFT : HTNOWHERE;
            }
            else if (x >= right - borderSize.Right)
            {
                hit = CanResize(BorderEdge.Horizontal) ? HTRIGHT : HTNOWHERE;
            }
            else
            {
                hit = HTCLIENT;
            }
        }
        else if (y < this.Height - 2 * offsetY - borderSize.Bottom)
        {
            if (x < borderSize.Left + offsetX)
            {
                hit = CanResize(BorderEdge.Corner) ? HTBOTTOMLEFT : HTNOWHERE;
            }
            else if (x >= right - borderSize.Right)
            {
                hit = CanResize(BorderEdge.Corner) ? HTBOTTOMRIGHT : HTNOWHERE;
            }
            else
            {
                hit = HTCLIENT;
            }
        }
        else if (CanResize(BorderEdge.Any))
        {
            if (!CanResize(BorderEdge.Horizontal))
            {
                hit = HTBOTTOM;
            }
            else if (CanResize(BorderEdge.Vertical))
            {
                hit = x < corner + offsetX ? HTBOTTOMLEFT : (x >= right - corner ? HTBOTTOMRIGHT : HTBOTTOM);
            }
            else
            {
                hit = x < corner + offsetX ? HTLEFT : (x >= right - corner ? HTRIGHT : HTNOWHERE);
            }
        }
        else
        {
            hit = HTNOWHERE;
        }

        m.Result = (IntPtr)hit;
    }

    /// <summary>
    /// Resizing is allowed only in Normal state with a sizable border style. Corners require every
    /// border flag; other edges test their bits against borderFlags.
    /// </summary>
    private bool CanResize(BorderEdge edge)
    {
        if (WindowState == FormWindowState.Normal)
        {
            switch (GetBorderStyle())
            {
                case FormBorderStyle.None:
                case FormBorderStyle.FixedSingle:
                case FormBorderStyle.Fixed3D:
                case FormBorderStyle.FixedDialog:
                case FormBorderStyle.FixedToolWindow:
                    return false;
                default:
                    if (edge != BorderEdge.Corner)
                    {
                        return ((int)borderFlags & (int)edge) != 0;
                    }
                    return borderFlags == BorderFlags.All;
            }
        }
        return false;
    }

    private FrameStyle GetFrameStyle(bool active)
    {
        if (!active)
        {
            return FrameStyle.Inactive;
        }
        return FrameStyle.Active;
    }

    /// <summary>
    /// Returns zero without changing the MINMAXINFO structure, so the system's default size limits
    /// stay in effect.
    /// </summary>
    private void OnGetMinMaxInfo(ref Message m)
    {
        m.Result = IntPtr.Zero;
    }

    /// <summary>
    /// Acts only on an actual change: updates the caption tile style, repaints the caption only,
    /// then expands on activation or collapses on deactivation.
    /// </summary>
    private void SetActive(ref Message m, bool active)
    {
        if (active != isActive)
        {
            isActive = active;
            titleRenderer.Shape = GetFrameStyle(isActive);
            titleRenderer.Render();
            PaintNonClient(ref m, true, isActive);
            if (active)
            {
                Expand();
                return;
            }
            Collapse();
        }
    }

    /// <summary>
    /// Converts a screen point to coordinates relative to the window's outer top-left corner by
    /// adding the left and top frame thickness to the client position, which is the space HitTest
    /// and OnPinButton measure in.
    /// </summary>
    public Point ScreenToClientOffset(Point screenPoint)
    {
        Point pt = this.PointToClient(screenPoint);
        pt.X = pt.X + GetContentBounds().X;
        pt.Y = pt.Y + GetContentBounds().Y;
        return pt;
    }

    /// <summary>
    /// When wParam is non-zero, lParam points to three rectangles; the first two are set to the
    /// client edges and WVR_REDRAW is returned. Otherwise lParam points to a single rectangle.
    /// Either way the window rectangle is first trimmed when maximized and then shrunk by
    /// borderSize, so (100,100,400,400) becomes (102,122,398,398).
    /// </summary>
    private unsafe void OnNcCalcSize(ref Message m)
    {
        EdgeRect clientEdges;
        EdgeRect adjusted;
        if (m.WParam != IntPtr.Zero)
        {
            PointerTriple* parameters = (PointerTriple*)(void*)m.LParam;
            EdgeRect windowEdges = parameters->First;
            EdgeRect third = parameters->Third;
            adjusted = AdjustForMaximized(windowEdges);
            clientEdges = GetClientEdges(adjusted);
            parameters->First = clientEdges;
            parameters->Second = clientEdges;
            parameters->Third = third;
            m.Result = (IntPtr)WVR_REDRAW;
        }
        else
        {
            EdgeRect* rect = (EdgeRect*)(void*)m.LParam;
            adjusted = AdjustForMaximized(*rect);
            clientEdges = GetClientEdges(adjusted);
            *rect = clientEdges;
            m.Result = IntPtr.Zero;
        }
        // The computed client edges become clientBounds, and the caption tile is resized to the
        // full frame width and the caption height minus its bottom separator line.
        clientBounds = clientEdges.ToRectangle();
        titleRenderer.TileSize = new Size(adjusted.GetWidth(), borderSize.Top - 1);
        titleRenderer.Render();
        UpdateClientRect();
    }

    /// <summary>
    /// When maximized, shrinks each side by SM_CXFRAME or SM_CYFRAME minus the frame inset, e.g. a
    /// frame of 4 and an inset of 2 remove 2 pixels per side.
    /// </summary>
    private Rectangle AdjustForMaximized(Rectangle bounds)
    {
        if (WindowState == FormWindowState.Maximized)
        {
            int frameX = GetSystemMetrics(SystemMetric.SM_CXFRAME);
            int frameY = GetSystemMetrics(SystemMetric.SM_CYFRAME);
            bounds.Inflate(frameInsetX - frameX, frameInsetY - frameY);
        }
        return bounds;
    }

    private EdgeRect AdjustForMaximized(EdgeRect bounds)
    {
        if (WindowState == FormWindowState.Maximized)
        {
            int frameX = GetSystemMetrics(SystemMetric.SM_CXFRAME);
            int frameY = GetSystemMetrics(SystemMetric.SM_CYFRAME);
            bounds.Inflate(frameInsetX - frameX, frameInsetY - frameY);
        }
        return bounds;
    }

    private Rectangle GetInnerRectangle(EdgeRect outer, EdgeRect insets)
    {
        EdgeRect inner = new EdgeRect(outer.Left + insets.Left, outer.Top + insets.Top, outer.Right - insets.Right, outer.Bottom - insets.Bottom);
        return inner.ToRectangle();
    }

    private void UpdateClientRect()
    {
        clientRect = new Rectangle(new Point(0, 0), clientBounds.Size);
    }

    private Rectangle GetClientRectangle(Rectangle bounds)
    {
        return new Rectangle(bounds.Left + borderSize.Left, bounds.Top + borderSize.Top, bounds.Width - borderSize.Left - borderSize.Right, bounds.Height - borderSize.Top - borderSize.Bottom);
    }

    private EdgeRect GetClientEdges(EdgeRect bounds)
    {
        return new EdgeRect(bounds.Left + borderSize.Left, bounds.Top + borderSize.Top, bounds.Right - borderSize.Right, bounds.Bottom - borderSize.Bottom);
    }

    private Size GetAdornedSize(Size size)
    {
        return new Size(size.Width + borderSize.Left + borderSize.Right, size.Height + borderSize.Top + borderSize.Bottom);
    }

    /// <summary>
    /// Repaints the caption with one button shown pressed or released; the button argument makes
    /// PaintFrame redraw only the buttons.
    /// </summary>
    private void DrawCaptionButton(ref Message m, bool active, CaptionButton button, bool pressed)
    {
        PaintFrame(ref m, true, active, button, pressed);
    }

    /// <summary>
    /// Paints the whole frame, or only the caption, with no button pressed; an
    /// InvalidOperationException from painting is logged at important level.
    /// </summary>
    private void PaintNonClient(ref Message m, bool captionOnly, bool active)
    {
        try
        {
            PaintFrame(ref m, captionOnly, active, CaptionButton.None, false);
        }
        catch (InvalidOperationException ex)
        {
            AppController.Log(LogDetail.Important, this, ex.Message, StringDecoder.DecryptString(-580239191));
        }
    }

    /// <summary>
    /// Must run on the form's UI thread and throws otherwise. Drawing goes to the window DC, whose
    /// origin is the outer window corner, so when maximized everything is shifted by the trimmed
    /// frame. The DC is released after the Graphics object is disposed, and other failures are
    /// logged rather than thrown.
    /// </summary>
    private void PaintFrame(ref Message m, bool captionOnly, bool active, CaptionButton button, bool pressed)
    {
        if (this.InvokeRequired)
        {
            throw new LightingException(StringDecoder.DecryptString(-580239276));
        }
        try
        {
            lock (this)
            {
                IntPtr hdc = GetWindowDC(m.HWnd);
                if (hdc != IntPtr.Zero)
                {
                    using (Graphics g = Graphics.FromHdc(hdc))
                    {
                        g.Flush(FlushIntention.Sync);
                        int width = this.Width;
                        int height = this.Height;
                        int offsetX = 0;
                        int offsetY = 0;
                        if (WindowState == FormWindowState.Maximized)
                        {
                            int frameX = GetSystemMetrics(SystemMetric.SM_CXFRAME);
                            int frameY = GetSystemMetrics(SystemMetric.SM_CYFRAME);
                            width += 2 * frameInsetX - frameX * 2;
                            height += 2 * frameInsetY - frameY * 2;
                            offsetX = frameX - frameInsetX;
                            offsetY = frameY - frameInsetY;
                        }
                        // With no button given, the caption tile, separator line, buttons, clipped
                        // title text and icon are drawn, plus the side and bottom border lines
                        // unless only the caption is wanted.
                        if (button == CaptionButton.None)
                        {
                            titleRenderer.DrawAt(g, new Point(offsetX, offsetY));
                            g.DrawLine(ButtonPainter.GetLightPen(), offsetX, offsetY + borderSize.Top - 1, offsetX + width - 1, offsetY + borderSize.Top - 1);
                            DrawCaptionButtons(g, active, button, width, offsetX, offsetY);

                            Brush textBrush = active ? ButtonPainter.GetWhiteBrush() : ButtonPainter.GetShadowBrush();
                            float textLeft = ShowIcon ? (float)(iconRect.Right + 2) : (float)(iconRect.Left + 2);
                            // The title starts after the icon, or near the left edge without one,
                            // and stops before offsets[0] from the right, which is the left edge
                            // of the leftmost caption button; text that does not fit is trimmed
                            // with an ellipsis.
                            RectangleF textRect = new RectangleF(offsetX + textLeft, (float)(offsetY + 3), width - captionButtonOffsets[0] - textLeft, (float)(borderSize.Top - 3));
                            StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
                            format.Trimming = StringTrimming.EllipsisCharacter;
                            g.DrawString(Text, titleFont, textBrush, textRect, format);

                            if (ShowIcon)
                            {
                                Rectangle iconBounds = iconRect;
                                iconBounds.Offset(offsetX, offsetY);
                                g.DrawIcon(Icon, iconBounds);
                            }
                            if (!captionOnly)
                            {
                                g.DrawLine(penLightShadow, offsetX, offsetY + borderSize.Top, offsetX, offsetY + height - 2);
                                g.DrawLine(penHighlight, offsetX + 1, offsetY + borderSize.Top, offsetX + 1, offsetY + height - 3);
                                g.DrawLine(penDarkShadow, offsetX + width - 2, offsetY + borderSize.Top, offsetX + width - 2, offsetY + height - 2);
                                g.DrawLine(penOutline, offsetX + width - 1, offsetY + borderSize.Top, offsetX + width - 1, offsetY + height - 1);
                                g.DrawLine(penDarkShadow, offsetX + 2, offsetY + height - 2, offsetX + width - 3, offsetY + height - 2);
                                g.DrawLine(penOutline, offsetX + 1, offsetY + height - 1, offsetX + width - 2, offsetY + height - 1);
                            }
                        }
                        else
                        {
                            DrawCaptionButtons(g, active, button, width, offsetX, offsetY);
                        }
                    }
                    m.Result = IntPtr.Zero;
                    ReleaseDC(m.HWnd, hdc);
                }
            }
        }
        catch (Exception ex)
        {
            AppController.Log(LogDetail.Normal, this, StringDecoder.DecryptString(-580239334) + ex.Message, StringDecoder.DecryptString(-580239316) + ex.TargetSite);
        }
    }

    /// <summary>
    /// Draws close, maximize and minimize from the right using the same offsets as HitTest. A
    /// minimized form shows a restore icon in the minimize slot, and a resizable form gets a pin
    /// just left of the last button drawn, with its icon depending on the frame mode.
    /// </summary>
    private void DrawCaptionButtons(Graphics g, bool active, CaptionButton button, int width, int offsetX, int offsetY)
    {
        byte buttonCount = 1;
        ButtonPainter.DrawButtonIcon(ButtonPainter.ButtonIcon.Close, offsetX + width - captionButtonOffsets[3], offsetY + 2, active, button == CaptionButton.Close, g);
        ButtonPainter.ButtonIcon minimizeIcon = WindowState == FormWindowState.Minimized ? ButtonPainter.ButtonIcon.Restore : ButtonPainter.ButtonIcon.Minimize;
        if (MaximizeBox)
        {
            ButtonPainter.DrawButtonIcon(ButtonPainter.ButtonIcon.Maximize, offsetX + width - captionButtonOffsets[2], offsetY + 2, active, button == CaptionButton.Maximize, g);
        }
        if (MinimizeBox && MaximizeBox)
        {
            ButtonPainter.DrawButtonIcon(minimizeIcon, offsetX + width - captionButtonOffsets[1], offsetY + 2, active, button == CaptionButton.Minimize, g);
            buttonCount = 3;
        }
        else if (MinimizeBox)
        {
            ButtonPainter.DrawButtonIcon(minimizeIcon, offsetX + width - captionButtonOffsets[2], offsetY + 2, active, button == CaptionButton.Minimize, g);
            buttonCount = 2;
        }
        if (IsResizable())
        {
            ButtonPainter.ButtonIcon pinIcon = isCustomFrame ? ButtonPainter.ButtonIcon.Dock : ButtonPainter.ButtonIcon.Undock;
            ButtonPainter.DrawButtonIcon(pinIcon, offsetX + width - captionButtonOffsets[3 - buttonCount], offsetY + 2, active, button == CaptionButton.Pin, g);
        }
    }

    /// <summary>
    /// Flips the frame mode, notifies stateChanged with the new value, then reparents and
    /// repositions the form.
    /// </summary>
    protected virtual void ToggleCustomFrame()
    {
        isCustomFrame = !isCustomFrame;
        if (stateChanged != null)
        {
            stateChanged(this, new FlagEventArgs(isCustomFrame));
        }
        ApplyCustomFrame();
    }

    public void SetCustomFrame(bool customFrame)
    {
        isCustomFrame = customFrame;
        ApplyCustomFrame();
    }

    /// <summary>
    /// Custom mode makes the form an MDI child of the main window at its saved location with its
    /// saved TopMost. Floating mode first saves location and TopMost, then detaches the form, hides
    /// it from the taskbar and forces it topmost.
    /// </summary>
    private void ApplyCustomFrame()
    {
        if (isCustomFrame)
        {
            SetParentForm(FormManager.GetMainWindow());
            Location = restoredLocation;
            ShowInTaskbar = true;
            TopMost = topMost;
            return;
        }
        restoredLocation = Location;
        ShowInTaskbar = false;
        SetParentForm(null);
        topMost = TopMost;
        TopMost = true;
    }

    /// <summary>
    /// Both overloads wrap a payload and message type in ObjectIndexEventArgs and raise
    /// valueChanged only when it has subscribers.
    /// </summary>
    protected void RaiseValueChanged(int messageType, int wordCode)
    {
        if (valueChanged != null)
        {
            valueChanged(this, new ObjectIndexEventArgs((object)wordCode, messageType));
        }
    }

    protected void RaiseValueChanged(int messageType, object arguments)
    {
        if (valueChanged != null)
        {
            valueChanged(this, new ObjectIndexEventArgs(arguments, messageType));
        }
    }

    public virtual void HandleHostMessage(object[] args) { }

    public virtual string GetName()
    {
        return string.Empty;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Sets up the 20 ms animation timer and gives the form its initial client size through
    /// SetClientSize, so the window size includes the frame.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.animationTimer = new System.Windows.Forms.Timer(this.components);
        this.SuspendLayout();
        // 
        // animationTimer
        // 
        this.animationTimer.Interval = 20;
        this.animationTimer.Tick += new System.EventHandler(this.animationTimer_Tick);
        // 
        // CustomFrameForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.SetClientSize(new System.Drawing.Size(292, 273));
        this.Name = "BaseForm";
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = "BaseForm";
        this.ResumeLayout(false);
    }

    // Executes the animation of the next frame of the transition
    private void animationTimer_Tick(System.Object sender, System.EventArgs e)
    {
        // p runs from 0 to 1 over timesteps + 1 ticks, interpolating linearly, e.g. with width 300
        // to 500, timestep 2 of 5 gives 0.4 × 500 + 0.6 × 300 = 380. Forced bounds bypass the
        // animated size rules.
        float p = (float)timestep / (float)timesteps;
        float q = 1.0f - p;

        SetBoundsCore((int)(p * endingLoc.X + q * startingLoc.X), (int)(p * endingLoc.Y + q * startingLoc.Y),
                    (int)(p * endSize.Width + q * startSize.Width), (int)(p * endSize.Height + q * startSize.Height), System.Windows.Forms.BoundsSpecified.All, true);

        timestep++;
        // The timer stops after the tick with p of 1, which places the form at the exact target;
        // then animationFinished is raised.
        if (timestep > timesteps)
        {
            animationTimer.Enabled = false;
            if (animationFinished != null)
            {
                animationFinished(this, new System.EventArgs());
            }
        }
    }

    public delegate void FormCallback(Form form);
}
