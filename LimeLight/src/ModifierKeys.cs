using System;

/// <summary>
/// The modifier keys HotKeyHandler holds down while it turns key events into hotkeys.
/// </summary>
[Flags]
public enum ModifierKeys
{
    None = 0,
    Shift = 1,
    Control = 2,
    Alt = 4,
}
