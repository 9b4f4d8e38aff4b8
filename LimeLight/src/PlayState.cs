using System;

/// <summary>
/// Play state of a CueTracker. Stopped is 0, so callers can test a state against 0.
/// </summary>
public enum PlayState
{
    Stopped = 0,
    Playing = 1,
    Paused = 2,
}
