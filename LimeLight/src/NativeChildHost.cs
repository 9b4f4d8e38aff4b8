/*
 * Owns a ClickNotifyWindow and drives it through Win32 messages carrying a marshalled
 * ChildWindowInfo. The caller first sets the parent control, title, status text, alignment and row
 * height. These values are only stored, and reach the native window when RecreateWindow destroys
 * any current window, creates a new one and activates it. The info sent describes the parent's
 * client area in screen coordinates, and a click on the window destroys it. Dispose or the
 * finalizer destroys the handle once.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

public sealed class NativeChildHost : IDisposable
{
	[DllImport("User32", EntryPoint = "SetWindowPos", SetLastError = true)]
	private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int width, int height, int flags);

	[DllImport("User32", EntryPoint = "GetClientRect", SetLastError = true)]
	private static extern int GetClientRect(IntPtr hWnd, ref NativeChildHost.ClientRect r);

	[DllImport("User32", EntryPoint = "ClientToScreen", SetLastError = true)]
	private static extern int ClientToScreen(IntPtr hWnd, ref NativeChildHost.ClientRect r);

	[DllImport("User32", EntryPoint = "SendMessage", SetLastError = true)]
	private static extern int SendMessage(IntPtr hWnd, int msg, int wp, IntPtr lp);

	public NativeChildHost()
	{
		this.window = new ClickNotifyWindow();
		// Clicking the native window tears it down through DestroyWindow.
		this.window.AddClickHandler(new EventHandler(this.OnHandleDestroyed));
	}

	~NativeChildHost()
	{
		this.ReleaseResources(false);
	}

	public void Dispose()
	{
		this.ReleaseResources(true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// isDisposed stops the handle from being destroyed twice. The disposing argument does not
	/// change what runs.
	/// </summary>
	protected void ReleaseResources(bool disposing)
	{
		if (!this.isDisposed)
		{
			this.window.DestroyHandle();
		}
		this.isDisposed = true;
	}

	private void OnHandleDestroyed(object o, EventArgs e)
	{
		this.DestroyWindow();
	}

	public bool IsHandleCreated()
	{
		return this.window.Handle != IntPtr.Zero;
	}

	/// <summary>
	/// The old window is deactivated and destroyed before Create replaces both the handle and the
	/// info struct. Activation then sends the new info.
	/// </summary>
	public void RecreateWindow()
	{
		this.DestroyWindow();
		this.Create();
		this.Activate(-1);
	}

	public void DestroyWindow()
	{
		this.Activate(0);
		this.window.DestroyHandle();
	}

	/// <summary>
	/// Marshals the current info into unmanaged memory for the message. The finally frees it, and
	/// FreeHGlobal on a zero pointer, left when allocation fails, does nothing.
	/// </summary>
	private void Activate(int active)
	{
		IntPtr intPtr = IntPtr.Zero;
		try
		{
			intPtr = Marshal.AllocHGlobal(Marshal.SizeOf(this.info));
			Marshal.StructureToPtr(this.info, intPtr, false);
			NativeChildHost.SendMessage(this.window.Handle, 1041, active, intPtr);
		}
		finally
		{
			Marshal.FreeHGlobal(intPtr);
		}
	}

	/// <summary>
	/// Needs parentControl set and holding a live handle. The struct is read back after it is sent,
	/// so any fields the native side filled in replace the managed copy.
	/// </summary>
	private void Create()
	{
		CreateParams cp = new CreateParams();
		cp.ClassName = StringDecoder.DecryptString(-580238757);
		cp.Style = -2147483581;
		this.window.CreateHandle(cp);
		this.info = default(NativeChildHost.ChildWindowInfo);
		this.info.StructSize = Marshal.SizeOf(this.info);
		this.info.Flags = 4401;
		this.info.WindowHandle = this.window.Handle;
		this.info.Text = this.windowTitle;
		this.info.OwnerHandle = this.parentControl.Handle;
		// GetClientRect yields 0, 0, width, height. ClientToScreen takes a point, so only Left and
		// Top become screen coordinates and the size stays unchanged.
		NativeChildHost.GetClientRect(this.parentControl.Handle, ref this.info.Bounds);
		NativeChildHost.ClientToScreen(this.parentControl.Handle, ref this.info.Bounds);
		// Moves the window into the topmost z-order band; the position and size arguments are all
		// zero.
		NativeChildHost.SetWindowPos(this.window.Handle, NativeChildHost.HWND_TOPMOST, 0, 0, 0, 0, 19);
		IntPtr intPtr = Marshal.AllocHGlobal(Marshal.SizeOf(this.info));
		Marshal.StructureToPtr(this.info, intPtr, false);
		NativeChildHost.SendMessage(this.window.Handle, 1074, 0, intPtr);
		this.info = (NativeChildHost.ChildWindowInfo)Marshal.PtrToStructure(intPtr, typeof(NativeChildHost.ChildWindowInfo));
		NativeChildHost.SendMessage(this.window.Handle, 1048, 0, new IntPtr(this.rowHeight));
		// The status text is copied to unmanaged memory in the platform's default character set
		// and freed at the end of Create.
		IntPtr intPtr2 = Marshal.StringToHGlobalAuto(this.statusText);
		NativeChildHost.SendMessage(this.window.Handle, 1057, (int)this.alignment, intPtr2);
		this.SetPosition();
		Marshal.FreeHGlobal(intPtr);
		Marshal.FreeHGlobal(intPtr2);
	}

	private void CreateTrackable()
	{
		CreateParams cp = new CreateParams();
		cp.ClassName = StringDecoder.DecryptString(-580238757);
		cp.Style = -2147483453;
		cp.Parent = this.parentControl.Handle;
		this.window.CreateHandle(cp);
		this.CreateMatchingInfo();
	}

	private void CreateMatchingInfo()
	{
		this.CheckWindow();
		this.info = default(NativeChildHost.ChildWindowInfo);
		this.info.StructSize = Marshal.SizeOf(this.info);
		this.info.Flags = 4401;
		this.info.WindowHandle = this.window.Handle;
		this.info.OwnerHandle = this.parentControl.Handle;
		this.info.Text = this.windowTitle;
		NativeChildHost.GetClientRect(this.parentControl.Handle, ref this.info.Bounds);
		NativeChildHost.ClientToScreen(this.parentControl.Handle, ref this.info.Bounds);
		NativeChildHost.SetWindowPos(this.window.Handle, NativeChildHost.HWND_TOPMOST, 0, 0, 0, 0, 19);
		IntPtr intPtr = Marshal.AllocHGlobal(Marshal.SizeOf(this.info));
		Marshal.StructureToPtr(this.info, intPtr, false);
		NativeChildHost.SendMessage(this.window.Handle, 1074, 0, intPtr);
		this.info = (NativeChildHost.ChildWindowInfo)Marshal.PtrToStructure(intPtr, typeof(NativeChildHost.ChildWindowInfo));
		this.SetDurationInternal();
		this.SetTextInternal();
		this.SetPosition();
		Marshal.FreeHGlobal(intPtr);
	}

	/// <summary>
	/// Packs the centre of Bounds into one lParam, with y in the high 16 bits and x in the low 16.
	/// Example: Left 100, Width 200, Top 50, Height 100 gives x 200, y 100, and 100&lt;&lt;16 | 200
	/// = 6553800.
	/// </summary>
	private void SetPosition()
	{
		int num = this.info.Bounds.Left + this.info.Bounds.Width / 2;
		int num2 = this.info.Bounds.Top + this.info.Bounds.Height / 2;
		int lp = num2 << 16 | (num & 65535);
		NativeChildHost.SendMessage(this.window.Handle, 1042, 0, new IntPtr(lp));
	}

	private void SetDurationInternal()
	{
		this.CheckWindow();
		NativeChildHost.SendMessage(this.window.Handle, 1048, 0, new IntPtr(this.rowHeight));
	}

	private void SetTextInternal()
	{
		this.CheckWindow();
		if (this.statusText != null && this.statusText != string.Empty)
		{
			IntPtr intPtr = Marshal.StringToHGlobalAuto(this.statusText);
			NativeChildHost.SendMessage(this.window.Handle, 1057, (int)this.alignment, intPtr);
			Marshal.FreeHGlobal(intPtr);
		}
	}

	/// <summary>
	/// Throws before any message is sent when the window has no handle yet or has been destroyed.
	/// </summary>
	private void CheckWindow()
	{
		if (this.window.Handle == IntPtr.Zero)
		{
			throw new LightingException(StringDecoder.DecryptString(-580238732));
		}
	}

	public int GetRowHeight()
	{
		return this.rowHeight;
	}

	/// <summary>
	/// Only stored; the new value takes effect at the next Create.
	/// </summary>
	public void SetRowHeight(int rowHeightIn)
	{
		this.rowHeight = rowHeightIn;
	}

	public string GetWindowTitle()
	{
		return this.windowTitle;
	}

	public void SetWindowTitle(string titleIn)
	{
		this.windowTitle = titleIn;
	}

	public string GetStatusText()
	{
		return this.statusText;
	}

	public void SetStatusText(string textIn)
	{
		this.statusText = textIn;
	}

	public TooltipPlacement GetAlignment()
	{
		return this.alignment;
	}

	public void SetAlignment(TooltipPlacement alignmentIn)
	{
		this.alignment = alignmentIn;
	}

	public Control GetParentControl()
	{
		return this.parentControl;
	}

	public void SetParentControl(Control parentIn)
	{
		this.parentControl = parentIn;
	}

	private static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);

	private int rowHeight = 250;

	private string windowTitle = string.Empty;

	private string statusText = string.Empty;

	private TooltipPlacement alignment;

	private Control parentControl;

	private NativeChildHost.ChildWindowInfo info;

	private ClickNotifyWindow window;

	private bool isDisposed;

	/// <summary>
	/// Laid out like a Win32 RECT, but the last two fields hold width and height because
	/// GetClientRect always reports a zero origin.
	/// </summary>
	private struct ClientRect
	{
		public int Left;

		public int Top;

		public int Width;

		public int Height;
	}

	/// <summary>
	/// Marshalled sequentially into unmanaged memory. StructSize is filled with its marshalled size
	/// before sending, and Text is passed as a platform-default string pointer.
	/// </summary>
	private struct ChildWindowInfo
	{
		public int StructSize;

		public int Flags;

		public IntPtr OwnerHandle;

		public IntPtr WindowHandle;

		public NativeChildHost.ClientRect Bounds;

		public IntPtr Reserved;

		[MarshalAs(UnmanagedType.LPTStr)]
		public string Text;

		public uint Extra;
	}
}
