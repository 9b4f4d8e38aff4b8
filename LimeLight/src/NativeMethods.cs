using System.Runtime.InteropServices;

/// <summary>
/// P/Invoke declaration for user32 SendNotifyMessage with handles and parameters passed as int.
/// </summary>
internal sealed class NativeMethods
{
	[DllImport("user32", EntryPoint="SendNotifyMessage")]
	public static extern int
		SendNotifyMessage(int hwnd,    // handle to destination window
		                  int wMsg,    // message
		                  int wParam,  // first message parameter
		                  int lParam   // second message parameter
		                 );
}
