using System;

/// <summary>
/// Outcome of CommandParser.ParseModifier: a plain value (ok), a closing, a flood or a state
/// modifier, or an error.
/// </summary>
public enum SeparatorKind
{
    ok = 0,
    returned_closing = 1,
    returned_flood = 2,
    returned_state = 3,
    err = 4,
}
