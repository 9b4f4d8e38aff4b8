/*
 * Turns Keys values into readable text. GetKeyName prefixes the held modifiers, then names the
 * key. Digits and numpad keys are numbered directly, a few keys come from a fixed table, and OEM
 * keys are asked of the keyboard layout through user32 interop. Every other key uses its enum name
 * split at capital letters.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;

public static class KeyNames
{
    #region User32 Keystroke Functions
    [DllImport("user32.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
    static extern int ToUnicodeEx(uint wVirtKey, uint wScanCode, Keys[] lpKeyState,
      StringBuilder pwszBuff, int cchBuff, uint wFlags, IntPtr dwhkl);

    [DllImport("user32.dll", ExactSpelling = true)]
    internal static extern IntPtr GetKeyboardLayout(uint idThread);

    [DllImport("user32.dll", ExactSpelling = true)]
    internal static extern bool GetKeyboardState(Keys[] lpKeyState);

    [DllImport("user32.dll", ExactSpelling = true)]
    internal static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

    [DllImport("user32")]
    public static extern int ToAscii(
      int wVirtKey, int wScanCode, ref byte lpKeyState,
      ref int lpChar, int flags);
    #endregion


    /// <summary>
    /// Returns the text the key produces under the keyboard layout of the main window's thread,
    /// using the current keyboard state with the modifier keys released. If the layout or the state cannot be read, it falls back
    /// to the spaced enum name.
    /// </summary>
    static string GetCharsFromKeys(Keys keys)
    {
        int virtualKeyCode = (int)keys;
        uint processID;
        // The layout used is that of the thread owning this process's main window.
        uint threadID =
          GetWindowThreadProcessId(Process.GetCurrentProcess().MainWindowHandle,
                                   out processID);

        IntPtr hkl = GetKeyboardLayout(threadID);
        if (hkl == IntPtr.Zero) return AddSpacesToSentence(keys);

        Keys[] keyboardState = new Keys[256];
        if (!GetKeyboardState(keyboardState)) return AddSpacesToSentence(keys);
        foreach (Keys modifier in new[] { Keys.ShiftKey, Keys.LShiftKey, Keys.RShiftKey,
                                          Keys.ControlKey, Keys.LControlKey, Keys.RControlKey,
                                          Keys.Menu, Keys.LMenu, Keys.RMenu })
            keyboardState[(int)modifier] = Keys.None;

        StringBuilder sb = new StringBuilder(10);
        int rc = ToUnicodeEx((uint)virtualKeyCode, (uint)virtualKeyCode,
                             keyboardState, sb, sb.Capacity, 0, hkl);
        // Returns whatever characters the call wrote into the buffer, which is an empty string if
        // it wrote none.
        return sb.ToString();
    }
    public static string GetKeyName(Keys keys)
    {   
        // Keys.KeyCode masks away the modifier bits; the modifiers themselves are tested on the
        // original value below.
        Keys key = keys & Keys.KeyCode;
        string str = string.Empty;

        // The prefix order is always Ctrl, Alt, Shift. For example, Shift | Control | A gives
        // "Ctrl + Shift + A".
        if ((keys & Keys.Control) != 0)
            str += "Ctrl + ";
        if ((keys & Keys.Alt) != 0)
            str += "Alt + ";
        if ((keys & Keys.Shift) != 0)
            str += "Shift + ";
        // D0 to D9 and NumPad0 to NumPad9 are contiguous ranges, so subtracting the first gives
        // the digit. For example, D7 gives "7" and NumPad4 gives "Num 4".
        if (key >= Keys.D0 && key <= Keys.D9)
            return str + ((int)key - (int)Keys.D0).ToString();
        else if (key >= Keys.NumPad0 && key <= Keys.NumPad9)
            return str + "Num " + ((int)key - (int)Keys.NumPad0).ToString();

        switch (key)
        {
            case Keys.PageDown:
                return str + "Page Down";
            case Keys.PageUp:
                return str + "Page Up";
            case Keys.CapsLock:
                return str + "Caps Lock";
            case Keys.Scroll:
                return str + "Scroll Lock";
            case Keys.Multiply:
                return str + "Num *";
            case Keys.Add:
                return str + "Num +";
            case Keys.Subtract:
                return str + "Num -";
            case Keys.Divide:
                return str + "Num /";
            case Keys.Back:
                return str + "Backspace";
            default:
                // OEM keys, such as OemMinus, produce different characters on different layouts,
                // so their text comes from the keyboard rather than the enum name.
                if (key.ToString().ToLower().StartsWith("oem"))
                    return str + GetCharsFromKeys(key);            
                // For example, PrintScreen becomes "Print Screen", while F12 stays "F12".
                return str + AddSpacesToSentence(key);
        }
    }
    private static string AddSpacesToSentence(Keys key)
    {
        string str = key.ToString();
        StringBuilder builder = new StringBuilder(30);
        for (int i = 0; i < str.Length; i++) 
        {
            // A space goes before every capital letter except the first character; digits and
            // lowercase letters never start a new word.
            if ((i > 0) && char.IsUpper(str[i])) 
            {
                builder.Append(' ');
            }
            builder.Append(str[i]);
        }
        return builder.ToString();
    }
}
