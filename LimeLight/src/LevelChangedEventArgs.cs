/*
 * Event data bundling status flags, a source HSV colour and a colour-mix target; HasFlag tests
 * single bits of the flags.
 */
using System;

public sealed partial class LevelChangedEventArgs : EventArgs
{
    public LevelChangedEventArgs.StatusFlags Flags;
    public HsvColor Source;
    public ColorMixerPanel.ColorMixMode Target;

    public LevelChangedEventArgs(LevelChangedEventArgs.StatusFlags t, HsvColor a, ColorMixerPanel.ColorMixMode b)
    {
        Flags = t;
        Source = a;
        Target = b;
    }

    public bool HasFlag(int i)
    {
        // The mask is 2 to the power i; for example, i = 3 gives 8.
        int m = (int)Math.Pow(2, i);
        return (((int)Flags & m) > 0);
    }
}
