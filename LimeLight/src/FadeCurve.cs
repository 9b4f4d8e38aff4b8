using System;

/// <summary>
/// How a position fade runs round its 0 to 1 range: straight from start to end (Direct), the
/// shorter way round (Shortest), or always one way round. A cue entry of a wrapping channel takes
/// Yes (the shorter way), any other No (straight).
/// </summary>
public enum FadeCurve
{
    Direct = 0,
    No = Direct,
    Shortest = 1,
    Yes = Shortest,
    Clockwise = 2,
    CounterClockwise = 3,
}
