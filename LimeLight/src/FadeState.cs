using System;

/// <summary>
/// What a Fader is doing: nothing, fading up or down, stepping up or down, or holding the level an
/// Up fade reached. The moving states are tested together as flags.
/// </summary>
[Flags]
public enum FadeState
{
    None = 0,
    Up = 1,
    Down = 2,
    StepUp = 4,
    StepDown = 8,
    Held = 16,
}
