/*
 * ScrollEventArgs with an extra float Position. One constructor copies type, old and new values
 * and orientation from an existing event. The other sets only the type, with new value 0.
 */
using System;
using System.Windows.Forms;

public sealed class PositionedScrollEventArgs : ScrollEventArgs
{
    public float Position;

    public PositionedScrollEventArgs(ScrollEventArgs source,  float position)
        : base(source.Type, source.OldValue, source.NewValue, source.ScrollOrientation)
    {
        this.Position = position;
    }

    public PositionedScrollEventArgs(ScrollEventType type,  float position)
        : base(type, 0)
    {
        this.Position = position;
    }
}
