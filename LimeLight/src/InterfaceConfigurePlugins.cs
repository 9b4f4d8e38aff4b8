/*
 * Defines event argument types: one carries a selected cue, one carries an interface device with
 * two indices, and one carries a mouse event plus a scale factor.
 */
using System;
using System.Windows.Forms;
using LimeLight.LLDataStructure;

public sealed class CueSelectedEventArgs : EventArgs
{
    public Fixture2 Cue;

    public CueSelectedEventArgs(Fixture2 cue)
    {
        Cue = cue;
    }
}

public sealed class InterfaceEventArgs : EventArgs
{
    public LimeLight.LLDataStructure.Interface Device;
    public int ChannelIndex;
    public int SubIndex;

    public InterfaceEventArgs(LimeLight.LLDataStructure.Interface i, int rx, int io)
    {
        Device = i;
        ChannelIndex = rx;
        SubIndex = io;
    }
}

public sealed class ScaledMouseEventArgs : MouseEventArgs
{
    public float Scale;

    /// <summary>
    /// Copies the button, click count, position and wheel delta from the source event, and stores
    /// the scale factor unchanged beside them.
    /// </summary>
    public ScaledMouseEventArgs(MouseEventArgs mouseEvent, float scale) : base(mouseEvent.Button, mouseEvent.Clicks, mouseEvent.X, mouseEvent.Y, mouseEvent.Delta)
    {
        this.Scale = scale;
    }
}
