/*
 * Event data carrying a single on/off flag.
 */
using System;

public sealed class FlagEventArgs : EventArgs
{
    public bool IsActive;

    public FlagEventArgs(bool _is_active)
    {
        this.IsActive = _is_active;
    }
}
