/*
 * Copies a drag event's data, key state, position and effects, and adds an integer Index chosen by
 * the caller.
 */
using System;
using System.Windows.Forms;

public sealed class IndexedDragEventArgs2 : System.Windows.Forms.DragEventArgs
{
    public int Index;
    public IndexedDragEventArgs2(DragEventArgs de, int control):
        base(de.Data, de.KeyState, de.X, de.Y, de.AllowedEffect, de.Effect)
    {
        Index = control;
    }
}
