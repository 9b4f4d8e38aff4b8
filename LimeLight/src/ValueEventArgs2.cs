/*
 * Event data carrying a single float value in a public mutable field.
 */
using System;

public sealed class ValueEventArgs2 : EventArgs
{
    public float Value;

    public ValueEventArgs2(float value)
    {
        this.Value = value;
    }
}
